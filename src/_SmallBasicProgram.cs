/// <summary>
/// Shows a password prompt in the graphics window with Unlock and End Program buttons, and sends
/// every button click through one handler. Unlock reads the text box and compares it with a fixed
/// code. A match wipes the window and leaves a lone End Program button; a mismatch empties the box
/// and shows a message. Every attempt, right or wrong, adds a line with the typed text, date and
/// time to log.txt in the program's directory. All state lives in static fields shared by _Main and
/// the handlers, so _Main sets the controls and log path before any click can arrive.
/// </summary>
internal sealed class _SmallBasicProgram
{
    internal static void _Main()
    {
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.BeginProgram();
        Microsoft.SmallBasic.Library.GraphicsWindow.DrawText(
                20d,
                20d,
                "Password:");
        passcodeinput = Microsoft.SmallBasic.Library.Controls.AddTextBox(
                20d,
                40d);
        unlock1 = Microsoft.SmallBasic.Library.Controls.AddButton(
                "Unlock",
                20d,
                70d);
        end1 = Microsoft.SmallBasic.Library.Controls.AddButton(
                "End Program",
                20d,
                100d);
        // The path is built once here and reused for every attempt; the backslash puts log.txt
        // inside the program's directory.
        logfile =
                Microsoft.SmallBasic.Library.Program.Directory +
                "\\log.txt";
        // One callback serves every button, so check tells them apart by LastClickedButton; it is
        // attached only after the controls and logfile exist.
        Microsoft.SmallBasic.Library.Controls.ButtonClicked +=
                new Microsoft.SmallBasic.Library.SmallBasicCallback(check);
        Microsoft.SmallBasic.Library.GraphicsWindow.Title =
                "Password";
        Microsoft.SmallBasic.Library.TextWindow.PauseIfVisible();
        Microsoft.SmallBasic.Library.Internal.SmallBasicApplication.EndProgram();
    }

    private static Microsoft.SmallBasic.Library.Primitive passcodeinput;
    private static Microsoft.SmallBasic.Library.Primitive unlock1;
    private static Microsoft.SmallBasic.Library.Primitive logfile;

    internal static void check()
    {
        // Clicks on any button other than the two stored ones fall through both tests and do
        // nothing.
        if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((
                Microsoft.SmallBasic.Library.Controls.LastClickedButton == unlock1)))
        {
            _SmallBasicProgram.unlock();
        }
        else if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((
                Microsoft.SmallBasic.Library.Controls.LastClickedButton == end1)))
        {
            _SmallBasicProgram.end();
        }
    }

    private static Microsoft.SmallBasic.Library.Primitive passcodetry;
    private static Microsoft.SmallBasic.Library.Primitive newdate;
    private static Microsoft.SmallBasic.Library.Primitive newtime;
    private static Microsoft.SmallBasic.Library.Primitive notword;
    private static Microsoft.SmallBasic.Library.Primitive lineforlog;

    internal static void unlock()
    {
        // The text is kept in a field because unlocklog and interface2incorrect both read it after
        // this method returns.
        passcodetry =
                Microsoft.SmallBasic.Library.Controls.GetTextBoxText(
                        global::_SmallBasicProgram.passcodeinput);
        _SmallBasicProgram.unlocklog();
    }

    private static Microsoft.SmallBasic.Library.Primitive end1;

    internal static void end()
    {
        Microsoft.SmallBasic.Library.TextWindow.Title =
                "Exiting Window";
        Microsoft.SmallBasic.Library.TextWindow.WriteLine(
                "Exiting...");
        // The 3000 ms pause keeps "Exiting..." readable for three seconds before the program ends.
        Microsoft.SmallBasic.Library.Program.Delay(
                3000d);
        Microsoft.SmallBasic.Library.Program.End();
    }

    internal static void unlocklog()
    {
        // Date and time are read before the branch, so the log line carries the moment of the
        // attempt.
        global::_SmallBasicProgram.newdate = Microsoft.SmallBasic.Library.Clock.Date;
        global::_SmallBasicProgram.newtime = Microsoft.SmallBasic.Library.Clock.Time;
        // Only text equal to the fixed code counts as correct; anything else, including an empty
        // box, takes the else branch.
        if (global::Microsoft.SmallBasic.Library.Primitive.ConvertToBoolean((
                global::_SmallBasicProgram.passcodetry == 42012d)))
        {
            global::_SmallBasicProgram.notword = " ";
            Microsoft.SmallBasic.Library.GraphicsWindow.Clear();
            _SmallBasicProgram.interface2correct();
        }
        else
        {
            global::_SmallBasicProgram.notword =
                    " not ";
            _SmallBasicProgram.interface2incorrect();
        }

        // The spaces are held in notword, so the line reads "did get" or "did not get" without
        // doubled spaces.
        global::_SmallBasicProgram.lineforlog =
                "A user put in the code '" +
                global::_SmallBasicProgram.passcodetry +
                "' on " +
                global::_SmallBasicProgram.newdate +
                " and at " +
                global::_SmallBasicProgram.newtime +
                "." +
                " He did" +
                global::_SmallBasicProgram.notword +
                "get the code correct.";
        // Each attempt adds one line after the earlier ones, so the file keeps a running history.
        Microsoft.SmallBasic.Library.File.AppendContents(
                global::_SmallBasicProgram.logfile,
                global::_SmallBasicProgram.lineforlog);
    }

    internal static void interface2correct()
    {
        // Reassigning end1 lets check's second test match this button after the window was wiped.
        end1 = Microsoft.SmallBasic.Library.Controls.AddButton(
                "End Program",
                20d,
                20d);
        _SmallBasicProgram.interfacecontrolcorrect();
    }

    internal static void interfacecontrolcorrect()
    {
    }

    internal static void interface2incorrect()
    {
        // The box is emptied before the message, so the next try starts from blank text.
        Microsoft.SmallBasic.Library.Controls.SetTextBoxText(
                global::_SmallBasicProgram.passcodeinput,
                "");
        Microsoft.SmallBasic.Library.GraphicsWindow.ShowMessage(
                "You put an incorrect password. You put in " +
                global::_SmallBasicProgram.passcodetry +
                ".",
                "Incorrect");
        _SmallBasicProgram.interfacecontrolincorrect();
    }

    internal static void interfacecontrolincorrect()
    {
    }
}
