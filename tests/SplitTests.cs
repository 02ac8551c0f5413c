/*
 * Runs each split class directly with a real SplitStatus, in the order the main window uses. Each
 * test writes a source store with the Stores helpers and opens it through a session. It then runs
 * one split while Alerts answers its alerts. Finally it reads the output stores and the
 * ComparePST.csv report straight from their files. Output lands under Dest, in the destination
 * folder inside the test's temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrabeLor;
using Redemption;
using Xunit;
using static SplitPST.Tests.Stores;

namespace SplitPST.Tests
{
    /// <summary>
    /// Each split run through its own class with a real SplitStatus, as the main window runs it, in
    /// the demo edition.
    /// </summary>
    public class SplitTests : SplitTest
    {
        /// <summary>
        /// Text of the last alert that each finished split shows.
        /// </summary>
        private const string Completed = "The splitting process is completed.";

        [Fact]
        public void ByDateSplitsEachFolderAtTheDateAndReportsTheCounts()
        {
            // The items sit around the 2021-03-05 cut. The mails and the note are dated by
            // ReceivedTime, and the appointments by Start.
            string source = Write(Path.Combine(m_dir, "source.pst"),
                Folder("Inbox", 0, Mail("old", "2021-03-04 10:00:00"), Mail("at", "2021-03-05 00:00:00"), Mail("new", "2021-03-06 08:00:00"),
                    Folder("Sub", 0, Mail("subOld", "2020-01-01 00:00:00"), Mail("subNew", "2022-01-01 00:00:00"))),
                Folder("Calendar", 1, Item("IPM.Appointment", "meetOld", "Start", "2021-03-01 09:00:00"), Item("IPM.Appointment", "meetNew", "Start", "2021-04-01 09:00:00")),
                Folder("Notes", 5, Item("IPM.StickyNote", "note", "ReceivedTime", "2021-02-01 09:00:00")));
            RDOSession session;
            RDOPstStore store = Open(source, out session);

            using (Alerts alerts = new Alerts())
            {
                // Runs in the calling thread: the alerts and files are checked as soon as the call
                // returns.
                new SplitByDate(new SplitStatus()).SplitOld(new DateTime(2021, 3, 5), store, Dest, true, session);
                Assert.Equal(new[] { Completed }, alerts.Texts);
            }

            // The file names use the month and day without padding: 2021-3-5.
            Dictionary<string, List<string>> before = Read(Output("Before_2021-3-5.pst"));
            Dictionary<string, List<string>> after = Read(Output("After_2021-3-5.pst"));
            // "at" is exactly midnight on the cut date and lands in Before, together with the
            // older item.
            Assert.Equal(new[] { "old", "at" }, before["Inbox"]);
            Assert.Equal(new[] { "subOld" }, before["Inbox/Sub"]);
            Assert.Equal(new[] { "meetOld" }, before["Calendar"]);
            Assert.Equal(new[] { "note" }, before["Notes"]);
            Assert.Equal(new[] { "new" }, after["Inbox"]);
            Assert.Equal(new[] { "subNew" }, after["Inbox/Sub"]);
            Assert.Equal(new[] { "meetNew" }, after["Calendar"]);
            // Each row shows the folder's own item count in the source, then the counts copied to
            // Before and After. For example Inbox has 3 = 2 + 1. The root holds no items, so its
            // row is all zeros.
            Assert.Equal(new[]
            {
                "FolderName,FolderPath,Source PST,Before_2021-3-5,After_2021-3-5",
                "RootFolder,\\RootFolder,0,0,0",
                "Inbox,\\\\\\Inbox,3,2,1",
                "Sub,\\\\\\Inbox\\Sub,2,1,1",
                "Calendar,\\\\\\Calendar,2,1,1",
                "Notes,\\\\\\Notes,1,1,0"
            }, File.ReadAllLines(Output("ComparePST.csv")));
        }

        [Fact]
        public void BySizeFillsNumberedFilesAndSkipsAnItemLargerThanTheLimit()
        {
            // Items of about 8 KB against a 20 KB limit: a file takes items until it is past the limit.
            string source = Write(Path.Combine(m_dir, "source.pst"),
                Folder("Inbox", 0, Mail("m1", "2021-01-01 00:00:00", 8192), Mail("m2", "2021-01-02 00:00:00", 8192), Mail("huge", "2021-01-03 00:00:00", 40000),
                    Mail("m3", "2021-01-04 00:00:00", 8192), Mail("m4", "2021-01-05 00:00:00", 8192), Mail("m5", "2021-01-06 00:00:00", 8192)));
            RDOSession session;
            RDOPstStore store = Open(source, out session);

            using (Alerts alerts = new Alerts())
            {
                // 20 is the limit in KB. The 40000-character item is over it on its own and gets
                // an alert instead of being copied.
                new SplitBySize(new SplitStatus()).splitBySize(Dest, 20, true, store, session);
                Assert.Equal(2, alerts.Texts.Count);
                // 40000 bytes shows as 0 MB in the alert text.
                Assert.StartsWith("Found Mail Size is 0 MB.", alerts.Texts[0]);
                Assert.Contains("Folder Name is Inbox", alerts.Texts[0]);
                Assert.Equal(Completed, alerts.Texts[1]);
            }

            // m1 brings the file to 8 KB, m2 to 16 KB and m3 to 24 KB, which passes 20 KB. So
            // PST_2 starts with m4, and the last two items do not need a PST_3.
            Assert.Equal(new[] { "m1", "m2", "m3" }, Read(Output("PST_1.pst"))["Inbox"]);
            Assert.Equal(new[] { "m4", "m5" }, Read(Output("PST_2.pst"))["Inbox"]);
            Assert.False(File.Exists(Output("PST_3.pst")));
            Assert.Equal("Inbox,\\\\\\Inbox,6,3,2", File.ReadAllLines(Output("ComparePST.csv"))[2]);

            // A destination without a closing backslash, as in the method's example, gets one.
            string plain = Path.Combine(m_dir, "plain");
            using (new Alerts())
            {
                new SplitBySize(new SplitStatus()).splitBySize(plain, 20, true, store, session);
            }
            Assert.Equal(new[] { "m1", "m2", "m3" }, Read(Path.Combine(plain, "PST_1.pst"))["Inbox"]);
            Assert.True(File.Exists(Path.Combine(plain, "ComparePST.csv")));
        }

        [Fact]
        public void ByYearWritesOneAnsiFilePerYearThatHasItems()
        {
            string source = Write(Path.Combine(m_dir, "source.pst"),
                Folder("Inbox", 0, Mail("y2018", "2018-05-01 00:00:00"), Mail("y2019", "2019-12-31 23:59:59"), Mail("y2021", "2021-01-01 00:00:00")),
                Folder("Calendar", 1, Item("IPM.Appointment", "meet2019", "Start", "2019-06-01 09:00:00")));
            RDOSession session;
            RDOPstStore store = Open(source, out session);

            using (Alerts alerts = new Alerts())
            {
                // false gives ANSI files, as the last assertion checks. The years run from 2018 to
                // 2021. 2020 has no items, so no file is written for it.
                new SplitByYear(new SplitStatus()).SplitYear(Dest, false, "2021", "2018", store, session);
                Assert.Equal(new[] { Completed }, alerts.Texts);
            }

            Assert.Equal(new[] { "y2018" }, Read(Output("pst_2018.pst"))["Inbox"]);
            Dictionary<string, List<string>> year2019 = Read(Output("pst_2019.pst"));
            // 2019-12-31 23:59:59 still counts as 2019, and the 2019 appointment joins that file
            // by its Start date.
            Assert.Equal(new[] { "y2019" }, year2019["Inbox"]);
            Assert.Equal(new[] { "meet2019" }, year2019["Calendar"]);
            Assert.Equal(new[] { "y2021" }, Read(Output("pst_2021.pst"))["Inbox"]);
            Assert.False(File.Exists(Output("pst_2020.pst")));
            Assert.Contains("format=\"ansi\"", File.ReadAllText(Output("pst_2019.pst")));
        }

        [Fact]
        public void ByYearWithAYearLeftEmptyAsksForYearsAndWritesNoFile()
        {
            string source = Write(Path.Combine(m_dir, "source.pst"), Folder("Inbox", 0, Mail("y2019", "2019-05-01 00:00:00")));
            RDOSession session;
            RDOPstStore store = Open(source, out session);
            string currentDirectory = Environment.CurrentDirectory;
            // The report of the aborted run goes to the current folder.
            Environment.CurrentDirectory = m_dir;
            try
            {
                using (Alerts alerts = new Alerts())
                {
                    new SplitByYear(new SplitStatus()).SplitYear(Dest, true, "", "2019", store, session);
                    Assert.Equal("Please select years for Split.", alerts.Texts[0]);
                }
            }
            finally
            {
                Environment.CurrentDirectory = currentDirectory;
            }
            // The destination folder itself was never created.
            Assert.False(Directory.Exists(Output("")));
        }

        [Fact]
        public void ByFolderWritesAFileAFolderAndNumberedFilesForAFolderOverTheLimit()
        {
            // A 10 KB limit: Small fits, Big's four items of about 4 KB need two files.
            string source = Write(Path.Combine(m_dir, "source.pst"),
                Folder("Small", 0, Mail("s1", "2021-01-01 00:00:00", 1000)),
                Folder("Big", 0, Mail("b1", "2021-01-01 00:00:00", 4096), Mail("b2", "2021-01-02 00:00:00", 4096), Mail("b3", "2021-01-03 00:00:00", 4096), Mail("b4", "2021-01-04 00:00:00", 4096)));
            RDOSession session;
            RDOPstStore store = Open(source, out session);
            // Unlike the by-date and by-size tests, this one creates the destination folder before
            // the run.
            Directory.CreateDirectory(Dest);

            using (Alerts alerts = new Alerts())
            using (ManualResetEvent ended = new ManualResetEvent(false))
            {
                SplitByFolder split = new SplitByFolder(new SplitStatus());
                // The split finishes on another thread. EnableHelpDelegate is raised at the end,
                // so the test waits for it for up to one minute before it reads the alerts and
                // files.
                split.EnableHelpDelegate += () => ended.Set();
                split.splitByFolder(Dest, 10, true, store, session);
                Assert.True(ended.WaitOne(TimeSpan.FromMinutes(1)));
                Assert.Equal(new[] { Completed }, alerts.Texts);
            }

            Assert.Equal(new[] { "s1" }, Read(Output("PrinoVex_SplitPST_Small.pst"))["Small"]);
            // Small's single 1000-character item gets one file named after the folder. Big's four
            // 4096-character items exceed 10 KB, so they go to files numbered _1 and _2, two items
            // each, and no unnumbered Big file is written.
            Assert.Equal(new[] { "b1", "b2" }, Read(Output("PrinoVex_SplitPST_Big_1.pst"))["Big"]);
            Assert.Equal(new[] { "b3", "b4" }, Read(Output("PrinoVex_SplitPST_Big_2.pst"))["Big"]);
            Assert.False(File.Exists(Output("PrinoVex_SplitPST_Big.pst")));
            Assert.Contains("Big,\\\\\\Big,4,", File.ReadAllText(Output("ComparePST.csv")));
        }

        [Fact]
        public void TheDemoEditionCopiesFiftyItemsByDateAndTenAFolderByFolder()
        {
            // Both folders hold the same 30 items dated 2020, 60 items in all. All of them fall
            // before the 2021-01-01 cut.
            string[] mails = Enumerable.Range(1, 30).Select(p_index => Mail("m" + p_index, "2020-01-01 00:00:00")).ToArray();
            string source = Write(Path.Combine(m_dir, "source.pst"), Folder("Inbox", 0, mails), Folder("Other", 0, mails));
            RDOSession session;
            RDOPstStore store = Open(source, out session);
            Directory.CreateDirectory(Dest);

            using (new Alerts())
            using (ManualResetEvent ended = new ManualResetEvent(false))
            {
                new SplitByDate(new SplitStatus()).SplitOld(new DateTime(2021, 1, 1), store, Dest, true, session);
                SplitByFolder split = new SplitByFolder(new SplitStatus());
                split.EnableHelpDelegate += () => ended.Set();
                split.splitByFolder(Dest, 10240, true, store, session);
                Assert.True(ended.WaitOne(TimeSpan.FromMinutes(1)));
            }

            Dictionary<string, List<string>> before = Read(Output("Before_2021-1-1.pst"));
            // The demo date split copies 50 of the 60 items, counted across both folders.
            Assert.Equal(50, before["Inbox"].Count + before["Other"].Count);
            // With a limit far above the folder's size, the demo folder split still copies only 10
            // of Inbox's 30 items.
            Assert.Equal(10, Read(Output("PrinoVex_SplitPST_Inbox.pst"))["Inbox"].Count);
        }
    }
}
