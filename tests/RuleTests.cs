/*
 * Checks the helpers that the splits rely on, one at a time. These are the wrapping and answers of
 * alerts, the date text used by filters, the keys and counts of the comparison table, the CSV
 * report, and the progress control driven from a worker thread. Tests that raise alerts use Alerts
 * to answer them.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using BrabeLor;
using PrinoVex.Gadgets;
using Redemption;
using Xunit;
using static SplitPST.Tests.Stores;

namespace SplitPST.Tests
{
    /// <summary>
    /// The rules the splits rest on: alert text and answers, the filter dates, the compare-table
    /// keys, the report and the status control.
    /// </summary>
    public class RuleTests : SplitTest
    {
        [Fact]
        public void SetMessageBreaksPast80CharactersAtTheLastSpaceBeforeThe79th()
        {
            using (QUARENOR_AlertMessage alert = new QUARENOR_AlertMessage("PrinoVex Software", Choice.OK, IconType.ERROR))
            {
                // 70 a's, a space and 29 b's make 100 characters, which is past 80. The last space
                // before the 79th character is at index 70, so that space becomes a line break.
                alert.SetMessage(new string('a', 70) + " " + new string('b', 29));
                Assert.Equal(new string('a', 70) + Environment.NewLine + new string('b', 29), alert.Message.Text);

                // The only space is at index 85, past the 79th character, so there is nowhere to
                // break and the text stays whole.
                string noSpaceToBreakAt = new string('c', 85) + " d";
                alert.SetMessage(noSpaceToBreakAt);
                Assert.Equal(noSpaceToBreakAt, alert.Message.Text);
            }
        }

        [Fact]
        public void ShowAlertReturnsTheButtonPressed()
        {
            using (Alerts alerts = new Alerts())
            {
                alerts.Answer = "No";
                // Alerts presses No, then Yes. The OK-only alert has no Yes button and falls back
                // to OK. ShowAlert should return the DialogResult of whichever button was pressed.
                Assert.Equal(DialogResult.No, Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "Close?", Choice.YESNO, IconType.QUESTION));
                alerts.Answer = "Yes";
                Assert.Equal(DialogResult.Yes, Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "Close?", Choice.YESNO, IconType.QUESTION));
                Assert.Equal(DialogResult.OK, Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "Done.", Choice.OK, IconType.INFORMATION));
            }
        }

        [Fact]
        public void CreateDateTimePadsToTwoDigitsAndWritesSecondsOneLower()
        {
            UtilFunctions utilFunctions = new UtilFunctions();
            // The arguments are in the order day, month, second, minute, hour, year. The seconds
            // come out one lower: 45 gives 44 and 1 gives 00, while 0 stays 00.
            Assert.Equal("2021-03-05 09:07:00", utilFunctions.createDateTime(5, 3, 0, 7, 9, 2021));
            Assert.Equal("2021-12-25 23:59:44", utilFunctions.createDateTime(25, 12, 45, 59, 23, 2021));
            Assert.Equal("2021-01-01 00:00:00", utilFunctions.createDateTime(1, 1, 1, 0, 0, 2021));
        }

        [Fact]
        public void CompareTableKeysOfTheSourceFindTheFoldersOfAnotherStore()
        {
            // The root's key is "\RootFolder". Every other key starts with three backslashes and
            // nests with single ones. The name "A,B" is stored as "A_B".
            string[] keys = { "\\RootFolder", "\\\\\\Inbox", "\\\\\\Inbox\\Sub", "\\\\\\A_B" };
            RDOSession session;
            RDOPstStore source = Open(Write(Path.Combine(m_dir, "source.pst"), Mail("r", "2021-01-01 00:00:00"),
                Folder("Inbox", 0, Mail("i", "2021-01-01 00:00:00"), Folder("Sub", 0)), Folder("A,B", 0)), out session);
            RDOPstStore copy = Open(Write(Path.Combine(m_dir, "copy.pst"),
                Folder("Inbox", 0, Folder("Sub", 0, Mail("s1", "2021-01-01 00:00:00"), Mail("s2", "2021-01-01 00:00:00"))), Folder("A,B", 0, Mail("a", "2021-01-01 00:00:00"))), out session);

            DataTable table = new DataTable();
            UtilFunctions utilFunctions = new UtilFunctions();
            // Rows and Source PST counts come from the source store. The copy's counts are then
            // matched into those rows by key.
            utilFunctions.InitialiseDatatable(source.IPMRootFolder, ref table);
            table.Columns.Add("copy", typeof(int));
            utilFunctions.AddCountOfSubFolderForSingleCopy((RDOFolder2)copy.IPMRootFolder, "copy", ref table);

            SplitByFolder splitByFolder = new SplitByFolder(new SplitStatus());
            splitByFolder.InitialiseDatatable(source.IPMRootFolder, splitByFolder.m_objCompareTable);
            splitByFolder.m_objCompareTable.Columns.Add("copy", typeof(int));
            splitByFolder.addCountOfSubFolderForSingleCopy((RDOFolder2)copy.IPMRootFolder, "copy");

            foreach (DataTable compareTable in new[] { table, splitByFolder.m_objCompareTable })
            {
                Assert.Equal(keys, compareTable.Rows.Cast<DataRow>().Select(p_row => (string)p_row["FolderPath"]));
                Assert.Equal(new[] { "RootFolder", "Inbox", "Sub", "A_B" }, compareTable.Rows.Cast<DataRow>().Select(p_row => (string)p_row["FolderName"]));
                // Items directly in each folder: root 1 (r), Inbox 1 (i), Sub 0, A_B 0. Items in
                // subfolders are not counted.
                Assert.Equal(new[] { 1, 1, 0, 0 }, compareTable.Rows.Cast<DataRow>().Select(p_row => (int)p_row["Source PST"]));
                // The copy has items only in Sub (2) and A,B (1). These counts land in the
                // source's rows, so the keys from both stores must match.
                Assert.Equal(new[] { 0, 0, 2, 1 }, compareTable.Rows.Cast<DataRow>().Select(p_row => (int)p_row["copy"]));
            }
        }

        [Fact]
        public void CsvReportLeavesADbNullCellEmptyAndDecodesEscapedNames()
        {
            DataTable table = new DataTable();
            table.Columns.Add("FolderName", typeof(string));
            table.Columns.Add("Source PST", typeof(int));
            table.Columns.Add("PST_1", typeof(int));
            // The percent escapes %2F, %25 and %5C should be written as /, % and \ in the report.
            table.Rows.Add("a%2Fb%25c%5Cd", 3, DBNull.Value);
            string path = Path.Combine(m_dir, "report.csv");

            new CSVReport().CreateCSVfile(table, path);

            // The DBNull cell in the last column leaves an empty field after the final comma.
            Assert.Equal(new[] { "FolderName,Source PST,PST_1", "a/b%c\\d,3," }, File.ReadAllLines(path));
        }

        [Fact]
        public void SplitStatusShowsAFullBarPast100AndWritesTheReportFromAWorkerThread()
        {
            DataTable table = new DataTable();
            table.Columns.Add("FolderName", typeof(string));
            table.Rows.Add("Inbox");
            string path = Path.Combine(m_dir, "ComparePST.csv");
            using (Form form = new Form())
            {
                SplitStatus splitStatus = new SplitStatus();
                form.Controls.Add(splitStatus);
                form.Show();
                // Both calls are made from a worker thread, as a split makes them.
                Task task = Task.Run(() =>
                {
                    splitStatus.UpdateProgressBarValue(110);
                    splitStatus.HideProgressBar(table, path);
                });
                // The UI thread keeps pumping messages while the worker runs, so calls the control
                // sends to its own thread can complete.
                while (!task.IsCompleted)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                Assert.Null(task.Exception);

                ProgressBar progressBar = (ProgressBar)typeof(SplitStatus).GetField("progressBar_Split", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(splitStatus);
                // The value 110 should be capped at the bar's maximum of 100.
                Assert.Equal(100, progressBar.Value);
                Assert.False(progressBar.Visible);
                // The report has the header line followed by one line per row.
                Assert.Equal(new[] { "FolderName", "Inbox" }, File.ReadAllLines(path));
            }
        }
    }
}
