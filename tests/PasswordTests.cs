// Runs the program once on a thread of the test and goes through it as a user would: start screen,
// wrong codes, correct code, End Program. Its state is static, so the tests run in the order written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: TestCaseOrderer("InWrittenOrder", "Password.Tests")]

public class InWrittenOrder : ITestCaseOrderer
{
    public IEnumerable<T> OrderTestCases<T>(IEnumerable<T> testCases) where T : ITestCase =>
            testCases.OrderBy(test => test.TestMethod.Method.ToRuntimeMethod().MetadataToken);
}

public class PasswordTests
{
    private static readonly string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log.txt");
    private static readonly Thread program = Start();
    private static readonly Form window = Find("Password");

    private static Thread Start()
    {
        File.Delete(log);
        Thread thread = new Thread(_SmallBasicProgram._Main) { IsBackground = true };
        thread.Start();
        return thread;
    }

    // Reads the open forms by index, as the program's thread may add one meanwhile.
    private static Form Find(string title)
    {
        for (int i = 0; i < 100; i++, Thread.Sleep(100))
        {
            for (int j = 0; j < Application.OpenForms.Count; j++)
            {
                if (Application.OpenForms[j].Text == title)
                {
                    return Application.OpenForms[j];
                }
            }
        }

        throw new TimeoutException(title);
    }

    private static T On<T>(Func<T> read) => (T)window.Invoke(read);

    private static void Click(int index) => window.BeginInvoke((Action)((Button)window.Controls[index]).PerformClick);

    private static string[] Items() =>
            On(() => window.Controls.Cast<Control>().Select(c => c.GetType().Name + ":" + c.Text).ToArray());

    // Types the code, clicks Unlock and closes the message box; returns its text and the box's text.
    private static string[] TryWrong(string code, int attempt)
    {
        On(() => window.Controls[1].Text = code);
        Click(2);
        Form message = Find("Incorrect");
        string text = (string)message.GetType()
                .GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(message);
        string box = On(() => window.Controls[1].Text);
        On(() => { message.Close(); return 0; });
        // The program logs the attempt once the message box has closed.
        for (int i = 0; i < 100 && (!File.Exists(log) || File.ReadAllLines(log).Length < attempt); i++)
        {
            Thread.Sleep(100);
        }

        return new[] { text, box };
    }

    [Fact]
    public void StartScreenShowsTheBoxAndButtons()
    {
        Assert.Equal(new[] { "Label:Password:", "TextBox:", "Button:Unlock", "Button:End Program" }, Items());
    }

    [Fact]
    public void WrongCodesAreRefusedThenCorrectCodeUnlocks()
    {
        Assert.Equal(new[] { "You put an incorrect password. You put in .", "" }, TryWrong("", 1));
        Assert.Equal(new[] { "You put an incorrect password. You put in abc.", "" }, TryWrong("abc", 2));
        On(() => window.Controls[1].Text = "042012");
        Click(2);
        On(() => 0);
        Assert.Equal(new[] { "Button:End Program" }, Items());
        string[] lines = File.ReadAllLines(log);
        Assert.Equal(3, lines.Length);
        Assert.StartsWith("A user put in the code '' on ", lines[0]);
        Assert.EndsWith(". He did not get the code correct.", lines[0]);
        Assert.StartsWith("A user put in the code 'abc' on ", lines[1]);
        Assert.StartsWith("A user put in the code '042012' on ", lines[2]);
        Assert.EndsWith(". He did get the code correct.", lines[2]);
    }

    [Fact]
    public void EndProgramSaysExitingAndEnds()
    {
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Click(0);
        Assert.True(program.Join(10000));
        Assert.Contains("Exiting...", output.ToString());
    }
}
