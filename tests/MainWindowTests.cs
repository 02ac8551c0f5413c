/*
 * Drives frmMainForm as a user would, while Alerts answers every modal alert. The form's private
 * controls are fetched by reflection. Source stores are written with the Stores helpers. The tests
 * check which alerts appeared, which files the split wrote, and when the Split button is enabled.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrabeLor;
using PrinoVex.Gadgets;
using Xunit;
using Message = BrabeLor.Message;
using static SplitPST.Tests.Stores;

namespace SplitPST.Tests
{
    /// <summary>
    /// The start and the main window, driven through its own controls.
    /// </summary>
    public class MainWindowTests : SplitTest
    {
        private static T Control<T>(frmMainForm f_form, string f_name)
        {
            // Reads a private instance field by its exact name. A misspelled name makes GetField
            // return null, so GetValue then throws; a wrong T fails the cast.
            return (T)typeof(frmMainForm).GetField(f_name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f_form);
        }

        [Fact]
        public void ASingleInstanceFindsNoPreviousOne()
        {
            // Only one test process is running, so no earlier instance should be found.
            Assert.False(Util.checkPrevInstance());
        }

        [Fact]
        public void SplitSaysWhatIsMissingAndWritesNothing()
        {
            using (Alerts alerts = new Alerts())
            using (frmMainForm form = new frmMainForm())
            {
                form.Show();
                // No source or destination is set yet, so the first click should only raise
                // SourceFileSelect.
                Control<Button>(form, "btnSplit").PerformClick();
                Control<TextBox>(form, "txtSource").Text = Write(Path.Combine(m_dir, "source.pst"), Folder("Inbox", 0, Mail("m", "2021-01-01 00:00:00")));
                // The source is now set but the destination is still empty, so the second click
                // should raise DestFileSelect.
                Control<Button>(form, "btnSplit").PerformClick();

                Assert.Equal(new[] { Message.SourceFileSelect, Message.DestFileSelect }, alerts.Texts);
                // Only the source file is left in the folder: neither click created a destination
                // folder or a report.
                Assert.Equal(new[] { Path.Combine(m_dir, "source.pst") }, Directory.GetFileSystemEntries(m_dir));
                form.Close();
            }
        }

        [Fact]
        public void TheCloseQuestionAnsweredNoKeepsTheWindowOpen()
        {
            using (Alerts alerts = new Alerts())
            using (frmMainForm form = new frmMainForm())
            {
                form.Show();
                // Answering No to the close question must leave the window shown.
                alerts.Answer = "No";
                Control<Button>(form, "btnClose").PerformClick();
                Assert.Equal(new[] { Message.CloseMessage }, alerts.Texts);
                Assert.True(form.Visible);

                // Answer goes back to Yes before Close, so any question that Close raises is
                // answered Yes and the window can close.
                alerts.Answer = "Yes";
                form.Close();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void ASplitByFolderStartedFromTheWindowWritesItsFilesAndEnablesTheButtonsAgain()
        {
            string source = Write(Path.Combine(m_dir, "source.pst"), Folder("Inbox", 0, Mail("m1", "2021-01-01 00:00:00"), Mail("m2", "2021-01-02 00:00:00")), Folder("Calendar", 1));
            using (Alerts alerts = new Alerts())
            using (frmMainForm form = new frmMainForm())
            {
                form.Show();
                Control<TextBox>(form, "txtSource").Text = source;
                Control<TextBox>(form, "txtDestination").Text = m_dir;
                Control<RadioButton>(form, "rbByFolder").Checked = true;
                Button split = Control<Button>(form, "btnSplit");
                split.PerformClick();
                // The split runs off the UI thread: the button is disabled right after the click
                // and is enabled again when the split ends.
                Assert.False(split.Enabled);
                DateTime end = DateTime.Now.AddMinutes(1);
                while (!split.Enabled && DateTime.Now < end)
                {
                    // DoEvents pumps the window's messages for up to one minute, so any work the
                    // split sends to the UI thread can run while the test waits.
                    Application.DoEvents();
                    Thread.Sleep(10);
                }

                Assert.True(split.Enabled);
                // A by-folder run shows the demo alert first, then the completion alert.
                Assert.Equal(new[] { Message.DemoMsg, "The splitting process is completed." }, alerts.Texts);
                Assert.Equal(Message.SelectSubFolder, Message.selectedSplit);
                // Each output file is named from a fixed prefix plus the source folder's name.
                Assert.Equal(new[] { "m1", "m2" }, Read(Output("PrinoVex_SplitPST_Inbox.pst"))["Inbox"]);
                Assert.True(File.Exists(Output("PrinoVex_SplitPST_Calendar.pst")));
                Assert.True(File.Exists(Output("ComparePST.csv")));
                form.Close();
            }
        }
    }
}
