/*
 * Splits an Outlook PST store, opened through Redemption, into separate PST files, one per folder
 * directly under the root, and spreads any folder above the size limit over several numbered
 * files. splitByFolder starts a background thread. That thread queues one pool work item for the
 * root and one for each folder below it, then waits until a shared static counter of busy items
 * drops to zero. Each work item either copies its folder whole into a file of its own, or walks
 * the folder's items with splitFolder, which opens the next file through createPST and rebuilds
 * the folder path with findFolder whenever the remaining size runs out. A DataTable keyed by
 * folder path is built once by InitialiseDatatable, gets one item-count column per output file,
 * and is handed to the status control with a ComparePST.csv path when the run ends. Progress,
 * labels and per-item counts reach the SplitStatus control through events that the constructor
 * wires to this object's own handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PrinoVex.Gadgets;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using log4net;
using Redemption;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace BrabeLor
{
    /// <summary>
    /// One instance drives one split run. Its fields carry the size limit, the Unicode choice, the
    /// progress counters and the comparison table across the background thread and every pool work
    /// item, so several of them are written from more than one thread.
    /// </summary>
    class SplitByFolder
    {
        public string sourcePstName = "";
        public string sourcePstPath = "";
        /// <summary>
        /// Running total raised by determineSize at each recursion level by that level's full byte
        /// total.
        /// </summary>
        public long pstSize = 0;
        public long folderSize = 0;
        /// <summary>
        /// Holds the size in kilobytes of the folder most recently measured by any work item.
        /// </summary>
        public long folderCounter = 0;
        public string folderName = "";
        public string defaultStoreName = "";
        public string destFolderPath = "";
        public string pstName = "";
        public int percent = 0;
        public bool deleteFlag = false;
        public string parentText = "";
        public string foldParentText = "";

        /// <summary>
        /// Caps the thread pool in startSplitByFolder. In the trial build it also caps the items
        /// copied per folder by copyDemoItems and splitFolder, whose counters start at 1 and stop
        /// once they pass this value, so at most 10 items are copied.
        /// </summary>
        private const int MAX_THREADS = 10;

        // Default item types of a folder
        private const int ITEM_TYPE_MAIL = 0;
        private const int ITEM_TYPE_APPOINTMENT = 1;
        private const int ITEM_TYPE_CONTACT = 2;
        private const int ITEM_TYPE_TASK = 3;
        /// <summary>
        /// Journal and note folders are matched only in copyDemoItems; findFolder creates them,
        /// like mail folders, through its default branch.
        /// </summary>
        private const int ITEM_TYPE_JOURNAL = 4;
        private const int ITEM_TYPE_NOTE = 5;

        private string m_destFolderPath = "";
        /// <summary>
        /// m_iFoldCnt, m_folderName and m_pstName are what updateLabels sends to the status
        /// control; threadFunc sets them just before it raises labelEvent.
        /// </summary>
        private int m_iFoldCnt = 0;
        private string m_folderName = "";
        private string m_pstName = "";

        private ArrayList m_subFolderList = new ArrayList();
        private ArrayList m_pstList = new ArrayList();

        public bool m_bIsDemo = false;
        /// <summary>
        /// Size limit per output file, in kilobytes: threadFunc and splitFolder compare it with
        /// byte sizes divided by 1024. threadFolderFunc sets it from the thread data before any
        /// work item starts.
        /// </summary>
        public long m_lngSizeToSplit = 0;
        /// <summary>
        /// Chooses the Unicode or ANSI PST format for every output file, in threadFunc and through
        /// createPST.
        /// </summary>
        public bool m_bIsUnicode = false;
        private SplitStatus SplitStatusControl;
        UtilFunctions m_UtilFunctionControl;
        /// <summary>
        /// m_icnt counts finished work items and m_itotalNoFolders is the number queued; threadFunc
        /// divides the first by the second for the progress percentage.
        /// </summary>
        public int m_icnt = 0;
        public int m_itotalNoFolders = 0;
        /// <summary>
        /// Last computed progress. updateProgressBarValue reads it when percentEvent fires, and the
        /// end of the run sets it to 100.
        /// </summary>
        int m_percent = 0;
        private int m_demoCnt = 1;
        public int m_iyearCnt = 0;
        public int m_itotalYearCnt = 0;
        public int m_itotalSelFolderCount = 0;
        public string singleThreadYearQuery = "CreationTime";
        /// <summary>
        /// Guards every change and lookup in m_objCompareTable, whose columns and cells are written
        /// from several pool threads.
        /// </summary>
        private object m_LockObject = new object();
        private int m_ItemCnt = 0;

        /// <summary>
        /// Work items not yet finished. It is static, so all instances share it. threadFolderFunc
        /// sets it to the number of items to be queued, each threadFunc lowers it in its finally
        /// block, and the one that brings it to zero sets folderSingleEvent.
        /// </summary>
        private static int m_siNumBusy;
        /// <summary>
        /// startSplitByFolder blocks on this event until the busy counter reaches zero.
        /// </summary>
        private ManualResetEvent folderSingleEvent;

        // Create Delegate 
        public delegate void EnableHelp();
        // Create Event
        public event EnableHelp EnableHelpDelegate;

        /// <summary>
        /// Keeps the status control and subscribes this object's own handlers to percentEvent,
        /// labelEvent, hideProgressBarEvent and itemCntByDateEvent. The rest of the class raises
        /// these events without a null check and relies on these subscriptions.
        /// </summary>
        public SplitByFolder(SplitStatus f_splitStatusControl)
        {
            SplitStatusControl = f_splitStatusControl;
            m_UtilFunctionControl = new UtilFunctions();
            percentEvent += new PercentIncrement(updateProgressBarValue);
            labelEvent += new LabelUpdate(updateLabels);
            hideProgressBarEvent += new OnHideProgressBar(SplitByFolder_hideProgressBarEvent);
            itemCntByDateEvent += new UpdateItemCountByDate(incrementItemCountByDate);
        }

        // Create Delegate 
        public delegate void UpdateItemCountByDate(long itemCount, string folderName, string pstName);
        // Create Event 
        public event UpdateItemCountByDate itemCntByDateEvent;

        // Create a method for a delegate.
        public void incrementItemCountByDate(long itemCnt, string folderName, string pstName)
        {
            // Forwards a running item count together with the folder and output file it belongs
            // to, so the status view can show per-folder progress.
            SplitStatusControl.UpdateItemCntByDate(itemCnt, folderName, pstName);
        }
        // Create Delegate 
        public delegate void OnHideProgressBar();
        //Create Delegate 
        public delegate void PercentIncrement();
        // Create Event 
        public event PercentIncrement percentEvent;
        //Create Delegate 
        public delegate void LabelUpdate();
        // Create Event 
        public event LabelUpdate labelEvent;


        // Create Event 
        public event OnHideProgressBar hideProgressBarEvent;

        /// <summary>
        /// threadFunc clears subFolderList after each single-file copy.
        /// </summary>
        public ArrayList subFolderList = new ArrayList();
        public ArrayList pstList = new ArrayList();

        // Create a method for a delegate. 
        private void SplitByFolder_hideProgressBarEvent()
        {
            try
            {
                // Hands the filled comparison table and the report path inside the output folder
                // to the status control; a failure here is only logged.
                SplitStatusControl.HideProgressBar(m_objCompareTable, destFolderPath + "ComparePST.csv");
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  SplitByFolder_hideProgressBarEvent    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        // Create a method for a delegate. 
        public void updateProgressBarValue()
        {
            try
            {
                // Serialises progress updates from the pool threads. The value sent is whatever
                // m_percent holds at that moment, not a value captured when the event was raised.
                lock (this)
                {
                    SplitStatusControl.UpdateProgressBarValue(m_percent);
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitBySize    ->  updateProgressBarValue    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }

        }

        // Create a method for a delegate. 
        public void updateLabels()
        {
            try
            {
                // Sends the latest file name, folder count and folder name. These are shared
                // fields, so while several items run, the label shows whichever thread wrote last.
                SplitStatusControl.UpdateLabelText(m_pstName, m_iFoldCnt, m_folderName);
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitBySize    ->  updateLabels    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Holds one row per source folder, keyed by its normalised path, with the source item
        /// count. Each output file adds an Int32 column holding how many items that folder has in
        /// that file. Cells that are never written stay DBNull.
        /// </summary>
        internal DataTable m_objCompareTable = new DataTable();

        /// <summary>
        /// Returns at once: the whole split runs on a new thread, and completion is reported
        /// through the alert and EnableHelpDelegate at the end of threadFolderFunc.
        /// </summary>
        internal void splitByFolder(string f_destPSTPath, long f_selSize, bool f_bIsUnicode, RDOPstStore f_objSourceStore, RDOSession f_rdoSession)
        {
            try
            {
                // Bundles the arguments into one object, because a ParameterizedThreadStart thread
                // receives a single parameter.
                ThreadDataFol threadData = new ThreadDataFol(f_destPSTPath, f_selSize, f_bIsUnicode, f_objSourceStore, f_rdoSession);
                Thread t = new Thread(new ParameterizedThreadStart(threadFolderFunc));
                t.Start(threadData);
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder--> threadFolderFunc" + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        public void threadFolderFunc(object Obj)
        {
            try
            {
                // Unpacks the values from splitByFolder into the fields and locals used by every
                // later step.
                ThreadDataFol syncData = (ThreadDataFol)Obj;

                Application.DoEvents();

                m_lngSizeToSplit = syncData.m_selSize;
                string destPSTPath = syncData.m_destPSTPath;
                m_bIsUnicode = syncData.m_bIsUnicode;
                RDOPstStore objSourceStore = syncData.m_objSourceStore;
                RDOSession rDOSession = syncData.m_rdoSession;

                // Must equal the number of work items startSplitByFolder queues: one for the root
                // plus one per direct subfolder of the IPM root. threadFunc signals completion
                // only when this counter falls to zero.
                m_siNumBusy = objSourceStore.IPMRootFolder.Folders.Count + 1;

                // The report name is joined to this path directly, so it ends with a backslash.
                this.destFolderPath = destPSTPath.EndsWith("\\") ? destPSTPath : destPSTPath + "\\";

                Application.DoEvents();

                // Blocks until every folder's work item has finished.
                startSplitByFolder(objSourceStore, objSourceStore.IPMRootFolder);

                if (objSourceStore != null)
                {
                    if (Marshal.IsComObject(objSourceStore)) Marshal.ReleaseComObject(objSourceStore);
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder--> threadFolderFunc" + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                Application.DoEvents();
                // The finally block runs even when the split threw, so the progress bar is always
                // closed and the completion alert and help event are always raised.
                m_percent = 100;
                percentEvent();
                hideProgressBarEvent();
                Message.objLogFile.Debug("Split done.................." + DateTime.Now);
                Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "The splitting process is completed.", Choice.OK, IconType.INFORMATION);
                if (EnableHelpDelegate != null)
                {
                    EnableHelpDelegate();
                }
            }
        }

        private void StartSplitFolder(string destPSTPath, long p_lngSize, bool p_bIsUnicode, RDOPstStore objSourceStore, RDOSession rDOSession)
        {
        }

        /// <summary>
        /// Queues one pool work item for startFolder and one for each of its direct subfolders,
        /// builds the comparison table, then waits on folderSingleEvent until all of them are done.
        /// </summary>
        private void startSplitByFolder(RDOPstStore objSourceStore, RDOFolder startFolder)
        {
            try
            {
                Application.DoEvents();

                // Allows at most ten pool workers, so at most ten folders are processed at the
                // same time.
                ThreadPool.SetMaxThreads(MAX_THREADS, MAX_THREADS);
                // The root plus its direct subfolders is the denominator of the progress
                // percentage.
                m_itotalNoFolders = startFolder.Folders.Count + 1;
                int iCnt = 0;

                folderSingleEvent = new ManualResetEvent(false);
                // This first item handles the start folder itself; threadFunc recognises it
                // because its name matches the IPM root.
                ThreadPoolData t = new ThreadPoolData(objSourceStore, startFolder, "", iCnt);
                iCnt++;

                // addCountInCompareTable only fills rows that already exist, so the table must
                // hold every row before any work item can write to it. That is why it is built
                // before the first item is queued.
                InitialiseDatatable(objSourceStore.IPMRootFolder, m_objCompareTable);

                WaitCallback callback = new WaitCallback(threadFunc);
                ThreadPool.QueueUserWorkItem(callback, t);

                foreach (RDOFolder folder in startFolder.Folders)
                {
                    // A new event replaces the field before each item is queued. threadFunc reads
                    // the field only when the counter hits zero, which cannot happen before the
                    // last item is queued, so the Set reaches the event waited on below.
                    folderSingleEvent = new ManualResetEvent(false);
                    t = new ThreadPoolData(objSourceStore, folder, "", iCnt);
                    iCnt++;
                    callback = new WaitCallback(threadFunc);
                    ThreadPool.QueueUserWorkItem(callback, t);
                    Application.DoEvents();
                }
                // Returns once the last work item's finally block has set the event.
                folderSingleEvent.WaitOne();

                if (objSourceStore != null)
                {
                    if (Marshal.IsComObject(objSourceStore)) Marshal.ReleaseComObject(objSourceStore);
                }

                if (startFolder != null)
                {
                    if (Marshal.IsComObject(startFolder)) Marshal.ReleaseComObject(startFolder);
                }

                Application.DoEvents();
                // Forces the bar to full once all folders are done, whatever rounding the per-item
                // percentages left.
                m_percent = 100;
                percentEvent();

                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  startSplitByFolder    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }


        /// <summary>
        /// Pool work item for one folder. A folder within the limit is copied into a file of its
        /// own; a larger one goes to splitFolder. The item then updates progress. The finally block
        /// always lowers the busy counter, so an exception here still lets startSplitByFolder stop
        /// waiting.
        /// </summary>
        public void threadFunc(Object obj)
        {
            ThreadPoolData threadObj = (ThreadPoolData)obj;
            RDOFolder folder = threadObj.objFolder;
            RDOPstStore rdoDestStore = null;
            RDOSession rdoTempSession = null;
            // Read once into a local, so the whole folder is judged against one limit.
            long lngSizeToSplit = this.m_lngSizeToSplit;
            long folderSize = 0;

            try
            {
                Application.DoEvents();



                // folderName is shared with the other work items, so by the time it is read it may
                // hold another thread's folder.
                folderName = folder.Name;


                // The root folder's size is never measured, so folderSize stays 0; each work item
                // keeps its own folderSize.
                if (!threadObj.objSourceStore.IPMRootFolder.Name.Equals(folder.Name))
                {
                    folderSize = determineSize(folder);
                }
                // Converts bytes to kilobytes by integer division, so 5000 bytes gives 4. The root
                // keeps 0 and therefore always takes the single-file branch below.
                folderSize /= 1024;
                folderCounter = folderSize;

                // Counts folders for the status label; several threads increment it.
                this.m_iFoldCnt++;
                m_folderName = folder.Name;
                RDOItems folderItems = folder.Items;

                int cntMail = 0;

                // Taken by the root or by a folder of at most the limit, and produces one output
                // file. Only the root's own items are copied here; its subfolders are handled by
                // their own work items.
                if (threadObj.objSourceStore.IPMRootFolder.Name.Equals(folder.Name) || folderSize <= lngSizeToSplit)
                {
                    Application.DoEvents();

                    string pstName = "PrinoVex_SplitPST_" + folder.Name;
                    // Characters not allowed in file names are turned into underscores, so "A/B"
                    // gives "PrinoVex_SplitPST_A_B".
                    char[] PSTinvalids = Path.GetInvalidFileNameChars();
                    String strUnsafePSTPathChars = Regex.Escape(new string(PSTinvalids));
                    pstName = Regex.Replace(pstName, "[" + strUnsafePSTPathChars + "]", "_");
                    this.pstName = pstName;
                    threadObj.parentText = pstName;
                    // Output files go straight into the chosen destination folder.
                    string pstPath = this.destFolderPath + "\\" + pstName + ".pst";

                    m_pstName = this.pstName + ".pst";
                    // Updates the label before the file is created, showing the name as first
                    // built.
                    labelEvent();

                    Application.DoEvents();

                    FileInfo pstFile = new FileInfo(pstPath);
                    // Name probing and store creation run under one lock, so two work items cannot
                    // settle on the same free name. Each probe appends the next number to the name
                    // built so far: if 'PrinoVex_SplitPST_Inbox' exists the next try is
                    // '...Inbox1', then '...Inbox12'.
                    lock (this)
                    {
                        int i = 1;
                        while (pstFile.Exists)
                        {
                            pstName = pstName + i.ToString();
                            pstPath = this.destFolderPath + "\\" + pstName + ".pst";
                            pstFile = new FileInfo(pstPath);
                            i++;
                        }

                        // Every file gets its own session; the finally block of this method
                        // releases the session and the store.
                        if (m_bIsUnicode)
                        {
                            rdoTempSession = new RDOSession();
                            rdoDestStore = rdoTempSession.LogonPstStore(pstPath, rdoStoreType.olStoreUnicode, pstName);
                        }
                        else
                        {
                            rdoTempSession = new RDOSession();
                            rdoDestStore = rdoTempSession.LogonPstStore(pstPath, rdoStoreType.olStoreANSI, pstName);
                        }
                    }
                    // Every destination file adds one Int32 column named after it; adding a name
                    // that is already a column throws, and that lands in the outer catch of this
                    // method. Work items change the table under m_LockObject, one at a time.
                    lock (m_LockObject)
                    {
                        // The column carries the probed name, the same one given to the store.
                        m_objCompareTable.Columns.Add(pstName, typeof(int));
                    }

                    Application.DoEvents();

                    Application.DoEvents();

                    // Delete the folders already present in the blank.pst, from the last one back
                    for (int iFolder = rdoDestStore.IPMRootFolder.Folders.Count; iFolder >= 1; iFolder--)
                    {
                        // Counting down keeps the indexes of the folders still to delete
                        // unchanged, since each delete shifts the folders after it.
                        rdoDestStore.IPMRootFolder.Folders[iFolder].Delete();
                    }

                    // Trial build: copies the folder tree with at most ten items per folder, then
                    // records counts from the copies.
                    if (!Util.IsFullVersion())
                    {
                        copyDemoItems(folder, rdoDestStore.IPMRootFolder);

                        if (pstName != "PrinoVex_SplitPST_Top of Personal Folders")
                        {
                            // Counts are read from the new file's root and every folder below it,
                            // so they show what the trial copy really holds.
                            addCountOfSubFolderForSingleCopy((RDOFolder2)rdoDestStore.IPMRootFolder, pstName);
                        }
                    }
                    else
                    {
                        // Full build, root folder: only the root's own items are copied, one at a
                        // time, into the new file's root.
                        if (threadObj.objSourceStore.IPMRootFolder.Name.Equals(folder.Name))
                        {
                            try
                            {
                                Application.DoEvents();
                                lock (m_LockObject)
                                {
                                    // \RootFolder is the key that InitialiseDatatable gives the
                                    // root row. The cell is filled with the source root's item
                                    // count before the copy starts.
                                    DataRow newRow = m_objCompareTable.Rows.Find(@"\RootFolder");
                                    if (newRow != null)
                                    {
                                        newRow[pstName] = threadObj.objSourceStore.IPMRootFolder.Items.Count;
                                    }
                                }

                                if (folder.Items.Count > 0)
                                {
                                    // Items.Count is read again on every pass, and each copied
                                    // item raises a count event so the status view follows along.
                                    for (int itemCnt = 1; itemCnt <= folder.Items.Count; itemCnt++)
                                    {
                                        folder.Items[itemCnt].CopyTo(rdoDestStore.IPMRootFolder);
                                        Application.DoEvents();
                                        cntMail++;
                                        folderName = folder.Name;
                                        this.itemCntByDateEvent(cntMail, folderName, this.pstName);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder  --> threadFunc" + ex.StackTrace + Environment.NewLine + ex.Message);
                            }
                        }
                        else
                        {
                            Application.DoEvents();
                            // A single CopyTo copies the folder into the destination root. Its
                            // counts are then recorded against the source folder's own rows and
                            // those of its subfolders.
                            folder.CopyTo(rdoDestStore.IPMRootFolder);
                            addCountOfSubFolderForSingleCopy((RDOFolder2)folder, pstName);

                            
                            // This loop copies nothing; it only raises one count event per item so
                            // the status view reaches the folder's item total.
                            if (folder.Items.Count > 0)
                            {
                                for (int cnt = 1; cnt <= folder.Items.Count; cnt++)
                                {
                                    Application.DoEvents();
                                    cntMail++;
                                    folderName = folder.Name;
                                    this.itemCntByDateEvent(cntMail, folderName, this.pstName);
                                }
                            }

                            if (folder != null)
                            {
                                if (Marshal.IsComObject(folder)) Marshal.ReleaseComObject(folder);
                            }

                            if (threadObj.objFolder != null)
                            {
                                if (Marshal.IsComObject(threadObj.objFolder)) Marshal.ReleaseComObject(threadObj.objFolder);
                            }
                        }
                    }

                    subFolderList.Clear();
                }
                else if (!threadObj.objSourceStore.IPMRootFolder.Name.Equals(folder.Name) && folderSize > lngSizeToSplit)
                {
                    Application.DoEvents();

                    // This name only feeds the label and parentText; the files written for this
                    // folder get numbered names from createPST.
                    string pstName = "PrinoVex_SplitPST_" + folder.Name;
                    char[] PSTinvalids = Path.GetInvalidFileNameChars();
                    String strUnsafePSTPathChars = Regex.Escape(new string(PSTinvalids));
                    pstName = Regex.Replace(pstName, "[" + strUnsafePSTPathChars + "]", "_");
                    this.pstName = pstName;
                    threadObj.parentText = pstName;
                    string pstPath = this.destFolderPath + "\\" + pstName + ".pst";

                    m_pstName = this.pstName + ".pst";
                    labelEvent();

                    // Create PSt, ,again split folder.
                    RDOFolder2 folderDest = (RDOFolder2)folder;

                    // One tracking object is shared by every recursive splitFolder call, so the
                    // remaining size and the file counter carry over from a folder to its
                    // subfolders.
                    SplitFolderReturnData splitFolderReturnData = new SplitFolderReturnData(lngSizeToSplit, 0, true, false, null);

                    // Passing null means no file is open yet, so the first item reached anywhere
                    // in this folder tree has to create one.
                    CreatePstReturnData lastPstReturnData = splitFolder(folder, lngSizeToSplit, m_bIsUnicode, splitFolderReturnData, null);
                    // The session of the last numbered file is logged off once the folder is done.
                    if (lastPstReturnData != null)
                    {
                        lastPstReturnData.objRDOTempSession.Logoff();
                    }

                    if (folder != null)
                    {
                        if (Marshal.IsComObject(folder)) Marshal.ReleaseComObject(folder);
                    }

                    if (threadObj.objFolder != null)
                    {
                        if (Marshal.IsComObject(threadObj.objFolder)) Marshal.ReleaseComObject(threadObj.objFolder);
                    }
                }

                threadObj = null;
                // Counted atomically, because several pool threads finish items at the same time.
                Interlocked.Increment(ref m_icnt);
                // Progress is the share of finished work items: 3 of 12 gives (3/12)*100 = 25. The
                // shared counter is raised atomically, as several threads finish items.
                m_percent = (int)(((float)m_icnt / (float)m_itotalNoFolders) * 100);
                Application.DoEvents();
                labelEvent();
                percentEvent();
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  threadFunc    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            finally
            {
                // The destination session and store are released whether or not the copy threw.
                if (rdoTempSession != null)
                {
                    if (Marshal.IsComObject(rdoTempSession)) Marshal.ReleaseComObject(rdoTempSession);
                }

                if (rdoDestStore != null)
                {
                    if (Marshal.IsComObject(rdoDestStore)) Marshal.ReleaseComObject(rdoDestStore);
                }

                // The last work item to finish wakes startSplitByFolder.
                if (Interlocked.Decrement(ref m_siNumBusy) == 0) 
                    folderSingleEvent.Set(); 
            }
        }

        /// <summary>
        /// Adds the item sizes in bytes for the folder and, recursively, for every subfolder.
        /// pstSize is raised at each level by that level's full total, so a folder with 100 bytes
        /// of its own and a 50-byte subfolder adds 50 and then 150 to it.
        /// </summary>
        public long determineSize(RDOFolder folder)
        {
            long i;
            long folderBytes = 0;

            Application.DoEvents();

            // Find the bytes of each message in the folder
            for (i = 1; i <= folder.Items.Count; i++)
            {
                // Items.Count is read again on every pass of the loop.
                folderBytes += folder.Items.Item(i).Size;
            }

            // first loop until we find no more subfolders
            for (i = 1; i <= folder.Folders.Count; i++)
            {
                folderBytes += determineSize(folder.Folders.Item(i));
            }

            pstSize += folderBytes;

            return folderBytes;
        }

        /// <summary>
        /// Trial copy: recreates objFolder under objParentFolder as a new folder of the matching
        /// default kind and copies at most MAX_THREADS items into it. It then recurses into each
        /// subfolder with the new folder as parent.
        /// </summary>
        private void copyDemoItems(RDOFolder objFolder, RDOFolder objParentFolder)
        {
            try
            {
                RDOFolder2 objDestFolder = null;
                int iItemCnt = 0;
                int itemType = 0;

                int lstCnt = 1;
                string str = "";

                // Each item type maps to a Redemption default-folder kind; a type with no match
                // leaves itemType at 0.
                if (objFolder.DefaultItemType == ITEM_TYPE_MAIL)
                {
                    itemType = (int)rdoDefaultFolders.olFolderInbox;
                }
                if (objFolder.DefaultItemType == ITEM_TYPE_APPOINTMENT)
                {
                    itemType = (int)rdoDefaultFolders.olFolderCalendar;
                }
                if (objFolder.DefaultItemType == ITEM_TYPE_CONTACT)
                {
                    itemType = (int)rdoDefaultFolders.olFolderContacts;
                }
                if (objFolder.DefaultItemType == ITEM_TYPE_JOURNAL)
                {
                    itemType = (int)rdoDefaultFolders.olFolderJournal;
                }
                if (objFolder.DefaultItemType == ITEM_TYPE_NOTE)
                {
                    itemType = (int)rdoDefaultFolders.olFolderNotes;
                }
                if (objFolder.DefaultItemType == ITEM_TYPE_TASK)
                {
                    itemType = (int)rdoDefaultFolders.olFolderTasks;
                }

                try
                {
                    str = objFolder.Name;
                    // The %25 and %2F escapes in the source name are turned back into % and /
                    // before the folder is created.
                    str = str.Replace("%25", "%");
                    str = str.Replace("%2F", "/");
                    objDestFolder = (RDOFolder2)objParentFolder.Folders.Add(str);
                    objDestFolder.SetAsDefaultFolder(itemType);
                }
                catch (Exception ex)
                {
                    Message.objLogFile.Error("Error in creating folder due to Special characters" + objFolder.Name);
                    Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  copyDemoItems    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                }

                for (int itemCnt = 1; itemCnt <= objFolder.Items.Count; itemCnt++)
                {
                    // lstCnt starts at 1, so after ten copies it reaches 11 and the loop stops.
                    if (!Util.IsFullVersion())
                    {
                        if (lstCnt > MAX_THREADS)
                            break;
                    }
                    lstCnt++;
                    iItemCnt++;
                    objFolder.Items[itemCnt].CopyTo(objDestFolder);
                }

                if (objFolder.Folders.Count > 0)
                {
                    foreach (RDOFolder folder in objFolder.Folders)
                    {
                        // Each subfolder is created under the folder just made, so the tree shape
                        // is kept.
                        copyDemoItems(folder, objDestFolder);
                    }
                }

            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  copyDemoItems    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Records the item count of objFolder and of every folder below it against the column
        /// folderPSTName. A subfolder that has children of its own is written twice, once in this
        /// loop and once at the start of the recursive call, and both writes store the same count.
        /// </summary>
        public void addCountOfSubFolderForSingleCopy(RDOFolder2 objFolder, string folderPSTName)
        {
            Application.DoEvents();

            addCountInCompareTable(objFolder, folderPSTName);

            foreach (RDOFolder2 folder in objFolder.Folders)
            {
                addCountInCompareTable(folder, folderPSTName);

                if (folder.Folders.Count > 0)
                {
                    addCountOfSubFolderForSingleCopy(folder, folderPSTName);
                }
            }
        }

        /// <summary>
        /// Copies objFolder's items into the current numbered file until the remaining size runs
        /// out, then opens the next file and carries on. Subfolders follow recursively, sharing
        /// splitFolderReturnData and handing the current file's session and store on through the
        /// return value. Each call returns the file in use when it finishes, which the caller
        /// either keeps using or logs off.
        /// </summary>
        private CreatePstReturnData splitFolder(RDOFolder objFolder, long p_lngSizeLimit, bool p_bIsUnicode, SplitFolderReturnData splitFolderReturnData, CreatePstReturnData createPstReturnData)
        {
            try
            {
                Application.DoEvents();
                RDOFolder2 objDestFolder = null;
                RDOPstStore objDestStore = null;
                int itemCnt = 0;

                long size;
                long mailSize = 0;
                int lstCnt = 1;

                Application.DoEvents();

                if (objFolder.Items.Count != 0)
                {
                    for (size = 1; size <= objFolder.Items.Count; size++)
                    {
                        Application.DoEvents();

                        if (!Util.IsFullVersion())
                        {
                            if (lstCnt > MAX_THREADS)
                                break;
                        }
                        lstCnt++;
                        // A false flag means this call has not yet chosen its destination folder.
                        // The first item chooses it, either by opening the next file when
                        // createNewPst asks for one, or by finding or creating the same folder
                        // path inside the file already open.
                        if (!splitFolderReturnData.flag)
                        {
                            Application.DoEvents();

                            splitFolderReturnData.flag = true;

                            if (splitFolderReturnData.createNewPst)
                            {
                                splitFolderReturnData.pstCnt = splitFolderReturnData.pstCnt + 1;
                            }

                            if (splitFolderReturnData.createNewPst)
                            {

                                // The counter was raised just above, so the first file created for
                                // the folder is number 1 when the counter starts at 0.
                                createPstReturnData = createPST(objFolder, splitFolderReturnData.pstCnt, p_bIsUnicode, splitFolderReturnData.createNewPst);

                                splitFolderReturnData.folderPSTName = createPstReturnData.folderPSTName;
                                splitFolderReturnData.createNewPst = false;
                                objDestFolder = createPstReturnData.objDestFolder;

                            }
                            else
                            {
                                // Reuses the open file: findFolder returns the folder at this
                                // source path in that store, creating any levels that are missing.
                                objDestFolder = (RDOFolder2)findFolder(createPstReturnData.objRDOTempSession, createPstReturnData.objDestFolderStore, (RDOFolder2)objFolder, createPstReturnData.objDestFolderStore.Name);
                            }
                        }
                        itemCnt++;
                        folderName = objFolder.Name;
                        // Reports every item reached, including ones skipped below for size.
                        this.itemCntByDateEvent(itemCnt, folderName, createPstReturnData.folderPSTName);
                        if (splitFolderReturnData.flag && splitFolderReturnData.createNewPst)
                        {
                            objDestFolder = (RDOFolder2)findFolder(createPstReturnData.objRDOTempSession, createPstReturnData.objDestFolderStore, (RDOFolder2)objFolder, createPstReturnData.objDestFolderStore.Name);
                        }

                        // The loop variable doubles as the 1-based item index.
                        RDOMail objMail = objFolder.Items.Item(size);
                        mailSize = objMail.Size;
                        mailSize /= 1024;

                        Application.DoEvents();

                        // An item bigger than a whole file can never fit, so it is skipped. The
                        // alert runs under lock(this), one at a time across threads, and divides
                        // by 1024 again to show megabytes.
                        if (mailSize > p_lngSizeLimit)
                        {
                            lock (this)
                            {
                                string strMessage = "Found Mail Size is " + (mailSize / 1024) + " MB.\nFolder Name is " + objFolder.Name + "\nWhich is more than the specified PST size.\nSplit PST will ignore this mail and will continue split.";
                                Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", strMessage, Choice.OK, IconType.WARNING);
                                Message.objLogFile.Info(strMessage);
                            }

                            continue;
                        }
                        // The item fits in what is left, so it is copied and its size charged.
                        // With a 1000 KB limit, after items of 600 and 300 KB only 100 KB remain,
                        // so a 150 KB item goes to the else branch.
                        if (mailSize <= splitFolderReturnData.sizeLimit)
                        {
                            try
                            {
                                objMail.CopyTo(objDestFolder);
                            }
                            catch
                            {
                                // When a direct copy fails, the item is moved by saving it as a
                                // .msg file in a Temp folder of this thread's own under the
                                // program folder and importing that into a new item of the
                                // destination's default type.
                                try
                                {
                                    string tempPath = Application.StartupPath + "\\Temp" + Thread.CurrentThread.ManagedThreadId;
                                    Directory.CreateDirectory(tempPath);
                                    tempPath = tempPath + "\\import.msg";
                                    objMail.SaveAs(tempPath, rdoSaveAsType.olMSG);

                                    // create the item in the specified folder
                                    RDOMail objNewMail = objDestFolder.Items.Add(objDestFolder.DefaultItemType);

                                    // import all the MAPI properties from original item using RDO file format specification
                                    objNewMail.Import(tempPath, rdoSaveAsType.olMSG);

                                    objNewMail.Save();

                                    FileInfo t = new FileInfo(tempPath);
                                    if (t.Exists)
                                    {
                                        t.Delete();
                                    }
                                    tempPath = Application.StartupPath + "\\Temp" + Thread.CurrentThread.ManagedThreadId;
                                    // Directory.Delete without recursion throws if anything is
                                    // left in the folder; that exception is logged as a failed
                                    // item even though the import has already been saved.
                                    Directory.Delete(tempPath);
                                }
                                catch (Exception ex)
                                {
                                    Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  splitFolder    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                                }
                            }

                            if (objMail != null)
                            {
                                if (Marshal.IsComObject(objMail)) Marshal.ReleaseComObject(objMail);
                            }

                            // The remaining size counts down only for items that were attempted; a
                            // failed fallback is still charged.
                            splitFolderReturnData.sizeLimit = splitFolderReturnData.sizeLimit - mailSize;
                        }
                        else
                        {
                            // Not enough room: the count of the folder in the full file is
                            // recorded, the remaining size is reset to the full limit and the next
                            // number is used. Continuing the example, the 150 KB item opens file 2
                            // and leaves 850 KB.
                            Application.DoEvents();
                            addCountInCompareTable(objDestFolder, splitFolderReturnData.folderPSTName);
                            splitFolderReturnData.sizeLimit = p_lngSizeLimit;
                            splitFolderReturnData.flag = true;
                            splitFolderReturnData.pstCnt = splitFolderReturnData.pstCnt + 1;
                            // A full file always leads to a new one with the next number, and the
                            // same folder path is rebuilt in it via createPST and findFolder; the
                            // full file's session is logged off first.
                            createPstReturnData.objRDOTempSession.Logoff();
                            createPstReturnData = createPST(objFolder, splitFolderReturnData.pstCnt, p_bIsUnicode, true);
                            splitFolderReturnData.createNewPst = false;
                            splitFolderReturnData.folderPSTName = createPstReturnData.folderPSTName;
                            objDestFolder = createPstReturnData.objDestFolder;
                            Application.DoEvents();

                            // Always true here, because items above the full limit were skipped
                            // earlier.
                            if (mailSize <= splitFolderReturnData.sizeLimit)
                            {
                                objFolder.Items.Item(size).CopyTo(objDestFolder);
                                splitFolderReturnData.sizeLimit = splitFolderReturnData.sizeLimit - mailSize;
                            }
                        }
                    }
                }

                // Records this folder's final count in the file in use. objDestFolder is null when
                // no item was reached, and addCountInCompareTable then returns without writing.
                addCountInCompareTable(objDestFolder, splitFolderReturnData.folderPSTName);

                if (objFolder.Folders.Count > 0)
                {
                    foreach (RDOFolder folder in objFolder.Folders)
                    {
                        Application.DoEvents();

                        // Each subfolder resets the flag, so its first item looks up its own
                        // destination folder in whichever file is current at that point.
                        splitFolderReturnData.flag = false;
                        // The returned file data replaces the local one, so a file opened deep in
                        // a subfolder goes on being used for the next sibling.
                        createPstReturnData = splitFolder(folder, p_lngSizeLimit, p_bIsUnicode, splitFolderReturnData, createPstReturnData);

                        if (folder != null)
                        {
                            if (Marshal.IsComObject(folder)) Marshal.ReleaseComObject(folder);
                        }
                    }

                    if (objFolder != null)
                    {
                        if (Marshal.IsComObject(objFolder)) Marshal.ReleaseComObject(objFolder);
                    }
                }

                if (objFolder != null)
                {
                    if (Marshal.IsComObject(objFolder)) Marshal.ReleaseComObject(objFolder);
                }

                if (objDestFolder != null)
                {
                    if (Marshal.IsComObject(objDestFolder)) Marshal.ReleaseComObject(objDestFolder);
                }

                if (objDestStore != null)
                {
                    if (Marshal.IsComObject(objDestStore)) Marshal.ReleaseComObject(objDestStore);
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  splitFolder    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }

            // On an exception this returns the file data as last assigned, which may be the one
            // passed in.
            return createPstReturnData;
        }

        /// <summary>
        /// Turns a folder's FolderPath into the comparison-table key and stores the folder's item
        /// count in column folderPSTName of that row.
        /// </summary>
        public void addCountInCompareTable(RDOFolder2 objfolder, string folderPSTName)
        {
            try
            {
                if (objfolder == null)
                {
                    return;
                }
                Application.DoEvents();

                string strFolderPath = objfolder.FolderPath;
                char[] charSeparators = new char[] { '\\' };
                // A path such as \\Store\Inbox\Sub becomes Store\Inbox\Sub here, then \\\Inbox
                // becomes the key with the folder's own name appended, giving \\\Inbox\Sub: the
                // store segment is dropped and the last segment is replaced by Name.
                strFolderPath = strFolderPath.TrimStart(charSeparators);
                if (strFolderPath.IndexOf('\\') > 0)
                {
                    strFolderPath = strFolderPath.Substring(strFolderPath.IndexOf('\\'));
                    strFolderPath = @"\\" + strFolderPath;
                    strFolderPath = strFolderPath.Substring(0, strFolderPath.LastIndexOf(@"\"));
                    strFolderPath = strFolderPath + @"\" + objfolder.Name;
                }
                else
                {
                    // A path with no backslash after trimming is the store root itself, which
                    // matches the root row's key.
                    strFolderPath = @"\RootFolder";
                }

                if (strFolderPath != string.Empty)
                {
                    // Line breaks and commas become "_", the same replacements as
                    // addCompareTableColumns, so the keys match.
                    if (strFolderPath.Contains("\n"))
                    {
                        strFolderPath = strFolderPath.Replace("\n", @"_");
                    }
                    if (strFolderPath.Contains(@","))
                    {
                        strFolderPath = strFolderPath.Replace(@",", @"_");
                    }
                    if (strFolderPath.Contains("\r"))
                    {
                        strFolderPath = strFolderPath.Replace("\r", @"_");
                    }
                }

                lock (m_LockObject)
                {
                    // A missing row leaves the table unchanged; a missing column makes the indexer
                    // throw, which is logged below.
                    DataRow oRow = m_objCompareTable.Rows.Find(strFolderPath);

                    if (oRow != null)
                    {
                        oRow[folderPSTName] = objfolder.Items.Count;
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  addCountInCompareTable    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Opens a new output file for one folder and returns its session, store, names and the
        /// destination folder that matches objFolder's path inside it.
        /// </summary>
        public CreatePstReturnData createPST(RDOFolder objFolder, int p_iPSTCnt, bool p_bIsUnicode, bool createNewPst)
        {
            CreatePstReturnData returnData = null;
            try
            {
                Application.DoEvents();

                RDOSession objDestSession = null;
                RDOPstStore objDestStore = null;
                RDOFolder2 objDestFolder = null;

                string strFolName = objFolder.Name;

                string strFolNameFirst = ((RDOFolder2)objFolder).FolderPath;
                char[] charSeparators = new char[] { '\\' };
                // The file is named after the top folder below the store. For example,
                // \\Store\Inbox\Sub becomes Store\Inbox\Sub, then Inbox\Sub, then Inbox; a folder
                // directly under the store keeps its single segment.
                strFolNameFirst = strFolNameFirst.TrimStart(charSeparators);
                strFolNameFirst = strFolNameFirst.Substring(strFolNameFirst.IndexOf('\\') + 1);
                if (strFolNameFirst.IndexOf('\\') > 0)
                {
                    strFolNameFirst = strFolNameFirst.Substring(0, strFolNameFirst.IndexOf('\\'));
                }

                // Characters not allowed in file names are turned into underscores, as for the
                // unnumbered files.
                strFolNameFirst = Regex.Replace(strFolNameFirst, "[" + Regex.Escape(new string(Path.GetInvalidFileNameChars())) + "]", "_");
                // File number 2 for a folder under Inbox is named 'PrinoVex_SplitPST_Inbox_2'.
                string strPSTName = "PrinoVex_SplitPST_" + strFolNameFirst + "_" + p_iPSTCnt;
                string strPSTNameFinal = strPSTName;

                string strPath = destFolderPath + "\\" + strPSTName + ".pst";

                FileInfo t = new FileInfo(strPath);
                lock (this)
                {
                    // When the numbered name is taken, the probe switches to a "Split_" name with
                    // its own counter; the name actually used is returned as folderPSTName, the
                    // name first built as parentText.
                    if (createNewPst)
                    {
                        int iPSTCnt = 1;
                        while (t.Exists)
                        {
                            strPSTName = "Split_" + strFolNameFirst + "_" + iPSTCnt;
                            strPath = destFolderPath + "\\" + strPSTName + ".pst";
                            t = new FileInfo(strPath);
                            iPSTCnt++;
                        }
                    }
                    // Same format choice and one session per file as in threadFunc; splitFolder or
                    // threadFunc logs the session off when the file is done.
                    if (p_bIsUnicode)
                    {
                        objDestSession = new RDOSession();
                        objDestStore = objDestSession.LogonPstStore(strPath, rdoStoreType.olStoreUnicode, strPSTName);
                    }
                    else
                    {
                        objDestSession = new RDOSession();
                        objDestStore = objDestSession.LogonPstStore(strPath, rdoStoreType.olStoreANSI, strPSTName);
                    }
                }

                // One column per new file, named with the name actually used. If that name is
                // already a column the add throws, the exception is logged, and the method returns
                // null.
                if (createNewPst)
                {
                    lock (m_LockObject)
                    {
                        m_objCompareTable.Columns.Add(strPSTName, typeof(int));
                    }
                }
                Application.DoEvents();

                // Recreates the source folder's path under this store, so the copies land at the
                // same place in the tree.
                objDestFolder = (RDOFolder2)findFolder(objDestSession, objDestStore, (RDOFolder2)objFolder, strPSTName);
                returnData = new CreatePstReturnData(objDestSession, objDestStore, strPSTNameFinal, objDestFolder, strPSTName);
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  createPST    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }

            return returnData;
        }

        /// <summary>
        /// Walks the source folder's path level by level in the destination store, looking each
        /// level up through the session and creating any missing one under the level before it.
        /// Returns the folder for the last level.
        /// </summary>
        internal RDOFolder findFolder(RDOSession rdoSession, RDOPstStore destStore, RDOFolder2 rdoSourceFolder, string destStoreName)
        {
            RDOFolder folder = null;
            RDOFolder parentFolder = null;
            try
            {
                Application.DoEvents();

                string strPath = @"\\";
                string[] folderArray = null;

                string strSourceStorePath = rdoSourceFolder.FolderPath;
                char[] strsplitStore = new char[] { '\\' };

                strSourceStorePath = strSourceStorePath.TrimStart(strsplitStore);
                // A path with no backslash after trimming is a store root and maps to the
                // destination store alone. Otherwise the store segment is replaced:
                // \\Store\Inbox\Sub with destStoreName X gives X\Inbox\Sub and the levels X, Inbox
                // and Sub.
                if (strSourceStorePath.IndexOf('\\') < 0)
                {
                    strSourceStorePath = destStoreName;
                }
                else
                {
                    strSourceStorePath = strSourceStorePath.Substring(strSourceStorePath.IndexOf('\\'));
                    strSourceStorePath = destStoreName + strSourceStorePath;
                }

                char[] charSeparators = new char[] { '\\' };
                folderArray = strSourceStorePath.Split(charSeparators);

                for (int i = 0; i < folderArray.Length; i++)
                {
                    Application.DoEvents();

                    folder = null;
                    // The lookup path grows one level per pass: \\X\, then \\X\Inbox\, then
                    // \\X\Inbox\Sub\.
                    strPath = strPath + folderArray[i] + @"\";
                    try
                    {
                        strPath = strPath.Replace("%25", "%");
                        strPath = strPath.Replace("%2F", "/");
                        folder = rdoSession.GetFolderFromPath(strPath);
                    }
                    catch
                    {
                        // Only a failed lookup of the store level falls back to the IPM root. A
                        // failed lookup of a deeper level leaves folder null, so that level is
                        // created below.
                        if (i == 0)
                        {
                            parentFolder = destStore.IPMRootFolder;
                            folder = parentFolder;
                        }
                    }

                    if (folder == null)
                    {
                        // Every missing level is created with the kind of the source folder, not
                        // of the level itself. Mail, journal and note folders fall to the default
                        // branch and are created without a kind.
                        switch (rdoSourceFolder.DefaultItemType)
                        {
                            case ITEM_TYPE_APPOINTMENT:
                                folder = parentFolder.Folders.Add(folderArray[i], (int)rdoDefaultFolders.olFolderCalendar);
                                break;
                            case ITEM_TYPE_CONTACT:
                                folder = parentFolder.Folders.Add(folderArray[i], (int)rdoDefaultFolders.olFolderContacts);
                                break;
                            case ITEM_TYPE_TASK:
                                folder = parentFolder.Folders.Add(folderArray[i], (int)rdoDefaultFolders.olFolderTasks);
                                break;
                            default:
                                // Only the default branch turns the escapes back into /, % and \
                                // before creating the folder.
                                string str = folderArray[i].Replace("%2F", "/");
                                str = str.Replace("%25", "%");
                                str = str.Replace("%5C", @"\");
                                try
                                {
                                    folder = parentFolder.Folders.Add(str);
                                }
                                catch(Exception ex)
                                {
                                    Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  findFolder    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                                }
                                break;
                        }
                    }
                    // A level that could be neither found nor created keeps the previous parent
                    // for the next level. The method returns null only if that happens at the last
                    // level.
                    if (folder != null)
                    {
                        parentFolder = folder;
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  findFolder    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
            rdoSourceFolder = null;
            return folder;
        }

        /// <summary>
        /// Adds the fixed columns and the root row, makes FolderPath the primary key so Rows.Find
        /// works, then adds one row per folder below the root. Adding the fixed columns a second
        /// time throws, so this runs once per table.
        /// </summary>
        public void InitialiseDatatable(RDOFolder rootFolder, DataTable f_objCompareTable)
        {
            try
            {
                Application.DoEvents();
                f_objCompareTable.Columns.Add("FolderName", typeof(string));
                f_objCompareTable.Columns.Add("FolderPath", typeof(string));
                f_objCompareTable.Columns.Add("Source PST", typeof(int));

                f_objCompareTable.Rows.Add("RootFolder", @"\RootFolder", rootFolder.Items.Count);

                // Column 1 is FolderPath; keys must be unique, and the lookups in
                // addCountInCompareTable depend on this key.
                f_objCompareTable.PrimaryKey = new DataColumn[] { f_objCompareTable.Columns[1] };

                Application.DoEvents();
                addCompareTableColumns(rootFolder, ref f_objCompareTable);
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  InitialiseDatatable    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Adds one row per folder below f_objFolder, recursively, holding the folder's cleaned
        /// name, its key built the same way as in addCountInCompareTable, and its source item
        /// count.
        /// </summary>
        private void addCompareTableColumns(RDOFolder f_objFolder, ref DataTable f_objCompareTable)
        {
            try
            {
                string sFolderName, strFolderPath1;
                foreach (RDOFolder folder in f_objFolder.Folders)
                {
                    try
                    {
                        Application.DoEvents();

                        strFolderPath1 = ((RDOFolder2)folder).FolderPath;
                        sFolderName = folder.Name;

                        char[] charSeparators = new char[] { '\\' };
                        strFolderPath1 = strFolderPath1.TrimStart(charSeparators);
                        // Every folder here lies below the store root, so a backslash always
                        // follows the trimmed store name and no root case is needed.
                        strFolderPath1 = strFolderPath1.Substring(strFolderPath1.IndexOf('\\'));
                        strFolderPath1 = @"\\" + strFolderPath1;
                        strFolderPath1 = strFolderPath1.Substring(0, strFolderPath1.LastIndexOf(@"\"));
                        strFolderPath1 = strFolderPath1 + @"\" + folder.Name;

                        if (sFolderName != string.Empty)
                        {
                            if (sFolderName.Contains("\n"))
                            {
                                sFolderName = sFolderName.Replace("\n", @"_");
                            }
                            if (sFolderName.Contains(@","))
                            {
                                sFolderName = sFolderName.Replace(@",", @"_");
                            }
                            if (sFolderName.Contains("\r"))
                            {
                                sFolderName = sFolderName.Replace("\r", @"_");
                            }
                        }
                        if (strFolderPath1 != string.Empty)
                        {
                            if (strFolderPath1.Contains("\n"))
                            {
                                strFolderPath1 = strFolderPath1.Replace("\n", @"_");
                            }
                            if (strFolderPath1.Contains(@","))
                            {
                                strFolderPath1 = strFolderPath1.Replace(@",", @"_");
                            }
                            if (strFolderPath1.Contains("\r"))
                            {
                                strFolderPath1 = strFolderPath1.Replace("\r", @"_");
                            }
                        }

                        Application.DoEvents();

                        // A duplicate key throws a ConstraintException. It is caught for this
                        // folder alone, so the other folders still get rows and the recursion
                        // below still runs.
                        f_objCompareTable.Rows.Add(sFolderName, strFolderPath1, folder.Items.Count);
                    }
                    catch (Exception ex)
                    {
                        Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  addCompareTableColumns    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                    }

                    if (folder.Folders.Count > 0)
                    {
                        addCompareTableColumns(folder, ref f_objCompareTable);

                        if (folder != null)
                        {
                            // A folder is released only after its subfolders are done, and only
                            // when it has any.
                            if (Marshal.IsComObject(folder)) Marshal.ReleaseComObject(folder);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByFolder    ->  addCompareTableColumns    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }
    }
}
