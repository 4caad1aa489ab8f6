// Replaces the Microsoft.SmallBasic.Library that no package registry serves: the members that
// src/_SmallBasicProgram.cs calls, on Windows Forms.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Microsoft.SmallBasic.Library
{
    public delegate void SmallBasicCallback();

    // Every value is text; == compares as numbers when both sides parse as numbers.
    public struct Primitive
    {
        private string text;

        public static implicit operator Primitive(string text) => new Primitive { text = text };

        public static implicit operator Primitive(double number) => number.ToString(CultureInfo.InvariantCulture);

        public static implicit operator string(Primitive value) => value.text;

        /// <summary>
        /// This always joins the two texts, so "1" + "2" gives "12". The Small Basic Primitive adds
        /// the values when both sides are numbers, which would give 3.
        /// </summary>
        public static Primitive operator +(Primitive left, Primitive right) => left.text + right.text;

        public static Primitive operator ==(Primitive left, Primitive right)
        {
            double a, b;
            bool equal = TryNumber(left, out a) && TryNumber(right, out b)
                    ? a == b
                    : left.text == right.text;
            return equal ? "True" : "False";
        }

        public static Primitive operator !=(Primitive left, Primitive right) =>
                ConvertToBoolean(left == right) ? "False" : "True";

        public static bool ConvertToBoolean(Primitive value) => value.text == "True";

        private static bool TryNumber(Primitive value, out double number) =>
                double.TryParse(value.text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }

    public static class GraphicsWindow
    {
        private static Form window;

        internal static Form Window
        {
            get
            {
                if (window == null)
                {
                    window = new Form();
                    window.Show();
                }

                return window;
            }
        }

        public static Primitive Title
        {
            set { Window.Text = value; }
        }

        public static void DrawText(double x, double y, Primitive text) =>
                Window.Controls.Add(new Label { Left = (int)x, Top = (int)y, Text = text, AutoSize = true });

        public static void Clear() => Window.Controls.Clear();

        public static void ShowMessage(Primitive text, Primitive title) => MessageBox.Show(text, title);

        internal static void Run()
        {
            if (window != null)
            {
                Application.Run(window);
            }
        }
    }

    public static class Controls
    {
        private static int count;

        public static event SmallBasicCallback ButtonClicked;

        public static Primitive LastClickedButton { get; private set; }

        public static Primitive AddTextBox(double left, double top) => Add(new TextBox(), "TextBox", left, top);

        public static Primitive AddButton(Primitive caption, double left, double top)
        {
            Button button = new Button { Text = caption, AutoSize = true };
            Primitive name = Add(button, "Button", left, top);
            button.Click += delegate
            {
                LastClickedButton = name;
                ButtonClicked?.Invoke();
            };
            return name;
        }

        public static Primitive GetTextBoxText(Primitive name) => GraphicsWindow.Window.Controls[name].Text;

        public static void SetTextBoxText(Primitive name, Primitive text) =>
                GraphicsWindow.Window.Controls[name].Text = text;

        // Names count up for the whole run, so a name is never given twice, even after Clear.
        private static Primitive Add(Control control, string kind, double left, double top)
        {
            control.Name = kind + ++count;
            control.Left = (int)left;
            control.Top = (int)top;
            GraphicsWindow.Window.Controls.Add(control);
            return control.Name;
        }
    }

    public static class TextWindow
    {
        private static bool shown;

        public static Primitive Title
        {
            set
            {
                shown = true;
                Console.Title = value;
            }
        }

        public static void WriteLine(Primitive text)
        {
            shown = true;
            Console.WriteLine(text);
        }

        public static void PauseIfVisible()
        {
            if (shown)
            {
                Console.ReadKey(true);
            }
        }
    }

    public static class Program
    {
        public static Primitive Directory =>
                AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

        public static void Delay(double milliseconds) => System.Threading.Thread.Sleep((int)milliseconds);

        public static void End() => Application.Exit();
    }

    public static class Clock
    {
        public static Primitive Date => DateTime.Now.ToShortDateString();

        public static Primitive Time => DateTime.Now.ToLongTimeString();
    }

    public static class File
    {
        /// <summary>
        /// This returns nothing and lets any IO exception escape, unlike Small Basic's
        /// File.AppendContents, which returns "SUCCESS" or "FAILED". Each call adds a line break
        /// after the text.
        /// </summary>
        public static void AppendContents(Primitive path, Primitive contents) =>
                System.IO.File.AppendAllText(path, contents + Environment.NewLine);
    }
}

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        public static void BeginProgram()
        {
        }

        // Keeps the program answering clicks after _Main's last line, until the window closes.
        public static void EndProgram() => GraphicsWindow.Run();
    }
}
