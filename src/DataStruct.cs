/*
 * Plain data holders that bundle Redemption session, PST store and folder references with sizes,
 * flags, names and indexes, so each group can be passed or returned as one object; every
 * constructor only copies its arguments into fields, with no validation or other logic.
 */
using Redemption;

namespace BrabeLor
{
    /// <summary>
    /// Pairs a source PST store and folder with parent text and a thread index; null references are
    /// stored as given.
    /// </summary>
    class ThreadPoolData
    {
        public RDOFolder objFolder = null;
        public RDOPstStore objSourceStore = null;
        public int m_ithreadIndex;
        public string parentText = "";

        public ThreadPoolData(RDOPstStore objSourceStore, RDOFolder objFolder, string p_parentText, int p_ithreadIndex)
        {
            parentText = p_parentText;
            this.objSourceStore = objSourceStore;
            this.objFolder = objFolder;
            this.m_ithreadIndex = p_ithreadIndex;
        }
    }

    /// <summary>
    /// Groups five values so they can be returned together; the fields stay public and writable
    /// after construction.
    /// </summary>
    class SplitFolderReturnData
    {
        public long sizeLimit;
        public int pstCnt;
        public bool createNewPst;
        public bool flag;
        public string folderPSTName;

        /// <summary>
        /// createNewPst and flag are adjacent bool parameters, so passing them in swapped order
        /// still compiles and silently changes the result.
        /// </summary>
        public SplitFolderReturnData(long sizeLimit, int pstCnt, bool createNewPst, bool flag, string folderPSTName)
        {
            this.sizeLimit = sizeLimit;
            this.pstCnt = pstCnt;
            this.createNewPst = createNewPst;
            this.flag = flag;
            this.folderPSTName = folderPSTName;
        }
    }

    class CreatePstReturnData
    {
        public RDOPstStore objDestFolderStore = null;
        public RDOFolder2 objDestFolder = null;
        public string parentText = "";
        public RDOSession objRDOTempSession;
        public string folderPSTName;

        /// <summary>
        /// The parameter order (session, store, parentText, folder, folderPSTName) differs from the
        /// field order, and both strings can be swapped without a compile error, so callers must
        /// match this signature exactly.
        /// </summary>
        public CreatePstReturnData(RDOSession objRDOTempSession, RDOPstStore objDestFolderStore, string parentText, RDOFolder2 objDestFolder, string folderPSTName)
        {
            this.folderPSTName = folderPSTName;
            this.objRDOTempSession = objRDOTempSession;
            this.parentText = parentText;
            this.objDestFolderStore = objDestFolderStore;
            this.objDestFolder = objDestFolder;
        }
    }

    /// <summary>
    /// Holds a destination PST path, selected size, Unicode flag, source store and session; its
    /// fields are internal and set once by the constructor.
    /// </summary>
    class ThreadDataFol
    {
        internal string m_destPSTPath;
        internal long m_selSize;
        internal bool m_bIsUnicode;
        internal Redemption.RDOPstStore m_objSourceStore;
        internal Redemption.RDOSession m_rdoSession;

        public ThreadDataFol(string f_destPSTPath, long f_selSize, bool f_bIsUnicode, Redemption.RDOPstStore f_objSourceStore, Redemption.RDOSession f_rdoSession)
        {
            m_destPSTPath = f_destPSTPath;
            m_selSize = f_selSize;
            m_bIsUnicode = f_bIsUnicode;
            m_objSourceStore = f_objSourceStore;
            m_rdoSession = f_rdoSession;
        }
    }

    /// <summary>
    /// Carries one item's job in a size split: the source folder, the size to split at, the
    /// output format and the item's 1-based index in the folder.
    /// </summary>
    class ThreadDataBySize
    {
        internal Redemption.RDOFolder m_objFolder;
        internal long m_sizeToSplit;
        internal bool m_bIsUnicode;
        internal int m_Index;

        public ThreadDataBySize(Redemption.RDOFolder f_objFolder, long f_sizeToSplit, bool f_bIsUnicode, int f_Index)
        {
            m_objFolder = f_objFolder;
            m_sizeToSplit = f_sizeToSplit;
            m_bIsUnicode = f_bIsUnicode;
            m_Index = f_Index;
        }
    }
}
