using System;
using System.IO;
using BrabeLor;
using Redemption;
using Xunit;

// The program keeps its split settings in static fields and shows modal alerts: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SplitPST.Tests
{
    /// <summary>
    /// A temporary folder for a test's stores, and the destination path as the main window builds it.
    /// </summary>
    public abstract class SplitTest : IDisposable
    {
        protected readonly string m_dir = Path.Combine(Path.GetTempPath(), "splitpst-" + Guid.NewGuid().ToString("N"));

        protected SplitTest()
        {
            Directory.CreateDirectory(m_dir);
        }

        /// <summary>
        /// Destination folder joined as frmMainForm joins it; the Split classes add file names to it.
        /// </summary>
        internal string Dest
        {
            get { return m_dir + "\\" + Message.DestinationFolderName + "\\"; }
        }

        internal string Output(string f_name)
        {
            return Path.Combine(m_dir, Message.DestinationFolderName, f_name);
        }

        internal static RDOPstStore Open(string f_path, out RDOSession f_session)
        {
            f_session = new RDOSession();
            return f_session.LogonPstStore(f_path);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }
    }
}
