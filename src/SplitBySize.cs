using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using PrinoVex.Gadgets;
using Redemption;
using log4net;
using System.Text.RegularExpressions;
using System.Threading;

namespace BrabeLor
{
    class SplitBySize
    {
        #region --Variable Declaration--
        private string m_destFolderPath = string.Empty;
        private long m_lCurrentPSTSize = 0;
        private long m_lSizeToSplit = 0;
        private int m_iPstCnt = 1;
        Redemption.RDOPstStore m_objSourceStore = null;
        Redemption.RDOPstStore m_objDestFolderStore = null;
        Redemption.RDOFolder2 m_objDestFolder = null;
        Redemption.RDOSession m_objRDOSession = null;
        Redemption.RDOSession m_objSourceRDOSession = null;
        int m_iTotalFoldCnt = 0;
        int m_iFoldCnt = 0;
        string m_folderName = string.Empty;
        string m_pstName = string.Empty;
        string m_foldParentText = string.Empty;
        System.Collections.ArrayList m_subFolderList = new System.Collections.ArrayList();
        System.Collections.ArrayList m_pstList = new System.Collections.ArrayList();
        string m_CurrentPSTPath = string.Empty;
        SplitStatus SplitStatusControl = null;
        UtilFunctions m_UtilFunctionControl = null;
        int m_percent = 0;
        public bool rootflag = false;

        //needed for demo purpose
        int m_demoCnt = 1;

        /// <summary>
        /// Number of max number of threads which we wish to 
        /// run simultaneously picked from the configuration
        /// </summary>
        int MAX_THREADS = 5;

        /// <summary>
        /// This object will be used for locking the 
        /// critical section of this code when multiple 
        /// threads are accessing it simultaneously
        /// </summary>
        readonly object m_LockObject = new object();
        private int itemCount;

        internal DataTable m_objCompareTable = new DataTable();

        #region Events

        public delegate void PercentIncrement();
        public event PercentIncrement percentEvent;

        public delegate void LabelUpdate();
        public event LabelUpdate labelEvent;

        public delegate void OnHideProgressBar();
        public event OnHideProgressBar hideProgressBarEvent;

        public delegate void UpdateItemCountByDate(long itemCount, string folderName, string pstName);
        public event UpdateItemCountByDate itemCntByDateEvent;

        public delegate void EnableHelp();
        public event EnableHelp EnableHelpDelegate;

        #endregion

        #endregion

        #region -- Constructor --

        public SplitBySize(SplitStatus f_SplitStatusControl)
        {
            SplitStatusControl = f_SplitStatusControl;
            m_UtilFunctionControl = new UtilFunctions();
            // The constructor subscribes the class's own handlers to its events. This means
            // raising them here never hits an empty event.
            percentEvent += new PercentIncrement(updateProgressBarValue);
            labelEvent += new LabelUpdate(updateLabels);
            hideProgressBarEvent += new OnHideProgressBar(SplitBySize_hideProgressBarEvent);
            itemCntByDateEvent += new UpdateItemCountByDate(incrementItemCountByDate);
        } 

        #endregion

        #region Events

        ///<summary>
        /// This function increments the label of item count by date.
        ///<param name='itemCnt'>Item count in particular Date</param>
        ///<param name='folderName'>Folder Name</param>
        ///<param name='pstName'>PST File Name</param>
        ///</summary>
        public void incrementItemCountByDate(long itemCnt, string folderName, string pstName)
        {
            SplitStatusControl.UpdateItemCntByDate(itemCnt, folderName, pstName);
        }

        void SplitBySize_hideProgressBarEvent()
        {
            try
            {
                // The compare table is saved as ComparePST.csv, directly under the destination
                // path.
                SplitStatusControl.HideProgressBar(m_objCompareTable, m_destFolderPath + "ComparePST.csv");
            }
            catch (System.Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBySize    ->  " + "SplitBySize_hideProgressBarEvent    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }

        ///<summary>
        /// This function updates the Progress Bar control.
        /// Call only using Delegate.
        ///</summary>
        public void updateProgressBarValue()
        {
            try
            {
                // The lock keeps progress updates one at a time.
                lock (this)
                {
                    SplitStatusControl.UpdateProgressBarValue(m_percent);
                }
            }
            catch (System.Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBySize    ->  " + "updateProgressBarValue    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }

        ///<summary>
        /// This function updates the label controls.
        /// Call only using Delegate.
        ///</summary>
        public void updateLabels()
        {
            try
            {
                SplitStatusControl.UpdateLabelText(m_pstName, m_iFoldCnt, m_folderName);
            }
            catch (System.Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBySize    ->  " + "updateLabels    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }   

        #endregion

        #region -- Split By Size Function --

        ///<summary>
        /// This is central function that is called for Split by Specified Size 
        /// of the Source PST File.
        /// Parameters:
        /// f_destPSTPath - Destination PST Path. e.g.  c:\\data\\Output
        /// f_selSize     - Specified Size by user on the UI. e.g.  10 MB or 20 MB
        /// f_bIsUnicode  - Specifies the File is Unicode or Non-Unicode.
        /// f_sourceStore - Redemption Source Store Object or store opened by interface. e.g.  Store1 or Store2
        ///</summary>
        internal void splitBySize(string f_destPSTPath, long f_selSize, bool f_bIsUnicode, RDOPstStore f_objSourceStore, RDOSession f_rdoSession)
        {
            try
            {
                // MaxThread from app settings overrides the default of 5. A missing, empty or
                // non-numeric value leaves the default, because the exception is swallowed.
                if(System.Configuration.ConfigurationManager.AppSettings["MaxThread"] != null && System.Configuration.ConfigurationManager.AppSettings["MaxThread"].Length > 0)
                MAX_THREADS = Convert.ToInt32(System.Configuration.ConfigurationManager.AppSettings["MaxThread"]);
                ThreadPool.SetMaxThreads(MAX_THREADS, MAX_THREADS);
            }
            catch (Exception)
            {
            }

            // The split runs on the calling thread.
            ThreadDataFol objSingleThread = new ThreadDataFol(f_destPSTPath, f_selSize, f_bIsUnicode, f_objSourceStore, f_rdoSession);
            //Splitting PST Functionality Calls
            splitBySizeSingleThread(objSingleThread);
        }

        ///<summary>
        /// This function splits the Source PST to N different PST files based on the specified Size.
        /// Called only within the function    -       splitBySize().
        ///</summary>
        private void splitBySizeSingleThread(Object obj)
        {
            long f_selSize;
            string f_destPSTPath;
            bool f_bIsUnicode;
            RDOPstStore f_objSourceStore;
            RDOSession m_rdoSession;
            try
            {
                ThreadDataFol state = (ThreadDataFol)obj;

                f_destPSTPath = state.m_destPSTPath;
                f_selSize = state.m_selSize;
                f_bIsUnicode = state.m_bIsUnicode;
                f_objSourceStore = state.m_objSourceStore;
                m_rdoSession = state.m_rdoSession;

                //Long value for total size required for splitting Folder by Size.
                long lSizeToSplit = f_selSize;
                
                // The destination path is later joined to file names with no separator added, so
                // a backslash is added when it has none: "c:\data\Output" and "c:\data\Output\"
                // both give "c:\data\Output\PST_1.pst".
                m_destFolderPath = f_destPSTPath.EndsWith("\\") ? f_destPSTPath : f_destPSTPath + "\\";
                
                //For creating Directory in the specified path if not exists
                if (!Directory.Exists(f_destPSTPath))
                {
                    Directory.CreateDirectory(f_destPSTPath);
                }

                Application.DoEvents();

                m_lSizeToSplit = f_selSize;

                m_objSourceStore = f_objSourceStore;
                m_objSourceRDOSession = m_rdoSession;

                //Retrieves the total count of folders in a Source PST File
                getFolderCount(m_objSourceStore.IPMRootFolder);

                // The compare table rows are built from the source structure before the first
                // file's column is added.
                m_UtilFunctionControl.InitialiseDatatable(m_objSourceStore.IPMRootFolder, ref m_objCompareTable);

                //Create a new file depends upon the user's specified size.
                createNewPst("PST_" + m_iPstCnt.ToString(), f_bIsUnicode);

                // The column for the first file is added after the file is created, and uses the
                // same "PST_n" name.
                m_objCompareTable.Columns.Add("PST_" + m_iPstCnt.ToString(), typeof(int));

                Application.DoEvents();

                //Processing folder with it's structure. Parameter explanation 
                //1. m_objSourceStore.IPMRootFolder - Source folder from which all the items are copied for splitted file.
                //2. m_destFolderPath - Destination folder where all the splitted files will be created.

                splitBySizeWithStructure(m_objSourceStore.IPMRootFolder, m_destFolderPath, lSizeToSplit, f_bIsUnicode);

                //loops all the sub-folders of root Folder and calls member function recursively.
                for (int index = 1; index <= m_objSourceStore.IPMRootFolder.Folders.Count; index++)
                {
                    RDOFolder rdoFolder = m_objSourceStore.IPMRootFolder.Folders[index];
                    // The value returned from each top-level folder is passed on to the next one.
                    lSizeToSplit = splitBySizeWithStructure(rdoFolder, m_destFolderPath, lSizeToSplit, f_bIsUnicode);
                }
                // The last file's session is logged off once every folder is done.
                m_objRDOSession.Logoff();

                Application.DoEvents();
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBySize    ->  " + "splitBySize    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
            //The below expression executes after splitting is performed
            finally
            {
                Application.DoEvents();
                m_percent = 100;
                percentEvent();
                hideProgressBarEvent();

                Message.objLogFile.Debug("Split Done.................." + DateTime.Now);

                //Show AlertBox to ensure done.
              Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "The splitting process is completed.", Choice.OK, IconType.INFORMATION);

                // EnableHelpDelegate is not wired in the constructor, so it may have no handler.
                if (EnableHelpDelegate != null)
                {
                    EnableHelpDelegate();
                }
            }
        }

        /// <summary>
        /// This function Creates PST File based on the given PST Name.
        /// </summary>
        /// <param name="f_strPSTName">New Name of the PST File</param>
        /// <param name="f_bIsUnicode">True/False Specifies the PST File is Unicode/Non-Unicode</param>
        private void createNewPst(string f_strPSTName, bool f_bIsUnicode)
        {
            try
            {
                Application.DoEvents();
                // The unsanitised name is kept as the parent label. The sanitised name below is
                // used for the file.
                m_foldParentText = f_strPSTName;
                char[] invalidFileChars = Path.GetInvalidFileNameChars();
                string regex = Regex.Escape(new string(invalidFileChars));
                // Characters not allowed in file names are replaced with "_", so "a:b" becomes
                // "a_b".
                f_strPSTName = Regex.Replace(f_strPSTName, "[" + regex + "]", "_");
                string strDestPSTPath = m_destFolderPath + f_strPSTName + ".pst";
                m_pstName = f_strPSTName + ".pst";
                m_CurrentPSTPath = strDestPSTPath;

                // The previous file's session is logged off before the next file is opened.
                if (m_objRDOSession != null)
                {
                    m_objRDOSession.Logoff();
                }

                if (f_bIsUnicode)
                {
                    // Each new file gets its own Redemption session. m_objRDOSession then points
                    // at the newest file, and later findFolder calls use it.
                    m_objRDOSession = new RDOSessionClass();
                    m_objDestFolderStore = m_objRDOSession.LogonPstStore(strDestPSTPath, Redemption.rdoStoreType.olStoreUnicode, "Split_" + f_strPSTName, null, null);
                }
                else
                {
                    m_objRDOSession = new RDOSessionClass();
                    m_objDestFolderStore = m_objRDOSession.LogonPstStore(strDestPSTPath, Redemption.rdoStoreType.olStoreANSI, "Split_" + f_strPSTName, null, null);
                }

                Application.DoEvents();

                // The setup below runs only the first time a file name is seen. A name already in
                // m_pstList is opened as it is.
                if (!(m_pstList.Contains(f_strPSTName)))
                {
                    rootflag = true;
                    m_subFolderList.Clear();
                    rootflag = false;

                    m_pstList.Add(f_strPSTName);

                    // The default folders a new store creates under its root are deleted, from the
                    // last one back. findFolder then recreates only the source's structure.
                    for (int index = m_objDestFolderStore.IPMRootFolder.Folders.Count; index >= 1; index--)
                    {
                        m_objDestFolderStore.IPMRootFolder.Folders[index].Delete();
                    }

                    Application.DoEvents();
                }
           }
            catch (Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBySize    ->  " + "createNewPst    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// This function splits the Source PST to N different PST files based on the specified Size depends upon User's File Structure.
        /// Called only within the function    -       splitBySize().
        /// </summary>
        /// <param name="f_objFolder">Redemption Object folder retrieved from Redemption Source Object</param>
        /// <param name="f_destFolderPath">Destination folder path where new files will be created</param>
        /// <param name="f_sizeToSplit">Specified Size for Splitting PST</param>
        /// <param name="f_bIsUnicode">True/False Specifies the PST File is Unicode/Non-Unicode</param>
        /// <returns></returns>
        private long splitBySizeWithStructure(RDOFolder f_objFolder, string f_destFolderPath, long f_sizeToSplit, bool f_bIsUnicode)
        {
            try
            {
                Application.DoEvents();

                m_iFoldCnt++;

                //Fetching Folder Name from Source Object folder
                m_folderName = f_objFolder.Name;

                //Searches for Folder and Create it if not found by the specified Path in 'FolderPath' variable
                m_objDestFolder = (RDOFolder2)findFolder(m_objRDOSession, null, (RDOFolder2)f_objFolder, m_objDestFolderStore.Name);

                itemCount = f_objFolder.Items.Count;
                labelEvent();

                //executes if structure is to be maintained
                for (int intCurrentItem = 1; intCurrentItem <= f_objFolder.Items.Count; intCurrentItem++)
                {
                    // m_demoCnt starts at 1 and the check runs before the increment. In the demo
                    // edition, at most 50 items are copied across all folders and files.
                    if (!PrinoVex.Gadgets.Util.IsFullVersion() && m_demoCnt > 50)
                    {
                        break;
                    }
                    m_demoCnt++;
                    // Items are handled one at a time on this thread. The index is 1-based, as the
                    // folder's Items collection expects.
                    ThreadDataBySize objSingleThread = new ThreadDataBySize(f_objFolder, f_sizeToSplit, f_bIsUnicode, intCurrentItem);
                    SplitBySizeThreadPool(objSingleThread);
                }
                Application.DoEvents();

                // After each folder is finished, counts for the whole current file are refreshed
                // into its column.
                m_UtilFunctionControl.AddCountOfSubFolderForSingleCopy((RDOFolder2)m_objDestFolderStore.IPMRootFolder, "PST_" + m_iPstCnt.ToString(), ref m_objCompareTable);

                // Progress is the number of folders visited over the total from getFolderCount
                // plus the root folder. For example, 3 of 12 gives 25.
                float per = (float)m_iFoldCnt / (m_iTotalFoldCnt + 1) * 100;
                m_percent = (int)per;

                percentEvent();
                Application.DoEvents();

                //executes if other sub-folders are found.
                if (!f_objFolder.Name.Equals(m_objSourceStore.IPMRootFolder.Name) && f_objFolder.Folders.Count > 0)
                {
                    //loops all the sub-folders of root Folder and calls member function recursively.
                    for (int index = 1; index <= f_objFolder.Folders.Count; index++)
                    {
                        RDOFolder folder = f_objFolder.Folders[index];
                        // The running size is passed on so that sibling folders continue from the
                        // same value.
                        f_sizeToSplit = splitBySizeWithStructure(folder, f_destFolderPath, f_sizeToSplit, f_bIsUnicode);
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBysize    ->  " + "splitBySizeWithStrucutre    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
            //returns size
            return f_sizeToSplit;
        }

        /// <summary>
        /// This function copies source folder from source PST to target PST by checking size of PST file and splits it if size
        /// exceeds more than the specified size by the user.
        /// Called only within the function -   splitBySizeWithStructure()
        /// </summary>
        /// <param name="obj">ThreadDataBySize object holding the folder, size, format and item index</param>
        private void SplitBySizeThreadPool(Object obj)
        {
            int intCurrentItem  = 0;
            string strSaveDest;
            RDOMail objSourceMail = null;
            RDOMail objCopyMail = null;
            long f_size = 0, f_sizeToSplit = 0;
            RDOFolder f_objFolder = null;
            bool f_bIsUnicode = false;
            int intIndex = 0;

            try
            {
                ThreadDataBySize state = (ThreadDataBySize)obj;

                f_objFolder = state.m_objFolder;
                f_sizeToSplit = state.m_sizeToSplit;
                f_bIsUnicode = state.m_bIsUnicode;
                intIndex = state.m_Index;

                Application.DoEvents(); 

                // Items are addressed from 1, so the position reported to the status view is the
                // index itself. Item 3 is reported as 3.
                intCurrentItem = intIndex;
                //Getting size of the Source Mail
                f_size = f_objFolder.Items[intIndex].Size;
                // Redemption gives the size in bytes. From here on all size values are in KB, and
                // m_lSizeToSplit must be in KB too. For example, 5,242,880 bytes becomes 5120 KB.
                f_size = f_size / 1024;

                FileInfo fileInfoTarget = new FileInfo(m_CurrentPSTPath);
                if (File.Exists(m_CurrentPSTPath))
                {
                    fileInfoTarget.Refresh();
                }

                // An item larger than the whole target size could never fit in any file. It is
                // skipped with an alert, and nothing is added to the running size.
                if (f_size > m_lSizeToSplit)
                {
                    // f_size is already in KB, so a second division by 1024 gives MB. 5120 KB is
                    // shown as 5 MB.
                    string strMessage = "Found Mail Size is " + (f_size / 1024) + " MB.\nFolder Name is " + f_objFolder.Name + "\nWhich is more than the specified PST size.\nSplit PST will ignore this mail and will continue split.";

                    PrinoVex.Gadgets.Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", strMessage, Choice.OK, IconType.WARNING);
                    Message.objLogFile.Info(strMessage);

                    return;
                }

                // The limit is checked before the item is added. A file can therefore end up over
                // the limit by up to one item before the next item starts a new file.
                if (m_lCurrentPSTSize <= m_lSizeToSplit)
                {
                    objSourceMail = f_objFolder.Items[intIndex];

                    try
                    {
                        // Only the message classes listed here are copied directly. Every other
                        // class is saved to an MSG file and imported into a new item of the
                        // destination folder's default type.
                        if (objSourceMail.MessageClass != "IPM.Note" && objSourceMail.MessageClass != "IPM.Appointment" && objSourceMail.MessageClass != "IPM.Task" && objSourceMail.MessageClass != "IPM.TaskRequest.Accept" && objSourceMail.MessageClass != "IPM.TaskRequest.Decline" && objSourceMail.MessageClass != "IPM.TaskRequest" && objSourceMail.MessageClass != "IPM.TaskRequest.Update" && objSourceMail.MessageClass != "IPM.Contact")
                        {
                            // Every item uses the same temporary file under the startup folder, so
                            // each save overwrites the one before; it is deleted once imported.
                            strSaveDest = Application.StartupPath + "\\import.msg";
                            objSourceMail.SaveAs(strSaveDest, Redemption.rdoSaveAsType.olMSG);

                            // Adding, importing and saving is done under the lock so that the
                            // shared destination folder and temp file are used by one item at a
                            // time.
                            lock (m_LockObject)
                            {
                                objCopyMail = m_objDestFolder.Items.Add(m_objDestFolder.DefaultItemType);
                                objCopyMail.Import(strSaveDest, Redemption.rdoSaveAsType.olMSG);
                                // Save the mail
                                objCopyMail.Save();
                            }
                            File.Delete(strSaveDest);
                        }
                        else
                            objSourceMail.CopyTo(m_objDestFolder);

                        // This line runs only when the copy above did not throw. A failed item is
                        // logged and not counted towards the file size.
                        lock (m_LockObject)
                        {
                            m_lCurrentPSTSize += f_size;
                        }
                    }
                    catch (Exception ex)
                    {
                        Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBySize    ->  " + "splitBySizeWithStrucutre    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
                        Message.objLogFile.Debug("Subject::" + objSourceMail.Subject + " Received  date::" + objSourceMail.ReceivedTime + " From::" + objSourceMail.SenderEmailAddress + " Receiver Email Address:: " + objSourceMail.ReceivedByName);
                    }
                    f_sizeToSplit = f_sizeToSplit - f_size;

                    Application.DoEvents();
                    itemCntByDateEvent(intCurrentItem, m_objDestFolder.Name, m_pstName);
                    Application.DoEvents();
                }
                //executes if the current size of PST file is greater than the size to be splitted.
                else if (m_lCurrentPSTSize > m_lSizeToSplit)
                {
                    try
                    {
                        Application.DoEvents();
                        lock (m_LockObject)
                        {
                            // The counts for the file being closed are written to the compare
                            // table before a new file replaces m_objDestFolderStore.
                            m_UtilFunctionControl.AddCountOfSubFolderForSingleCopy((RDOFolder2)m_objDestFolderStore.IPMRootFolder, "PST_" + m_iPstCnt.ToString(), ref m_objCompareTable);
                            // The size is checked again inside the lock, so only one caller rolls
                            // over to the next file for the same overflow.
                            if (m_lCurrentPSTSize > m_lSizeToSplit)
                            {
                                // Item numbering restarts for the new file.
                                intCurrentItem = 0;
                                m_iPstCnt += 1;

                                createNewPst("PST_" + m_iPstCnt.ToString(), f_bIsUnicode);
                                // Each new file gets a matching "PST_n" column. The name must
                                // match the one used when counts are added.
                                m_objCompareTable.Columns.Add("PST_" + m_iPstCnt.ToString(), typeof(int));

                                m_lCurrentPSTSize = 0;
                            }
                            // The destination folder is looked up again because the store may have
                            // changed. In a new file, this rebuilds the source folder's path.
                            m_objDestFolder = (RDOFolder2)this.findFolder(m_objRDOSession, null, (RDOFolder2)f_objFolder, m_objDestFolderStore.Name);
                            labelEvent();
                            Application.DoEvents();
                            f_sizeToSplit = m_lSizeToSplit;
                            f_objFolder.Items[intIndex].CopyTo(m_objDestFolder);
                            f_sizeToSplit = f_sizeToSplit - f_size;
                            itemCntByDateEvent(intCurrentItem, m_objDestFolder.Name, m_pstName);
                            Application.DoEvents();
                            // After a rollover the size was reset to 0, so the new file's size
                            // starts with this item.
                            if (m_lCurrentPSTSize == 0)
                            {
                                m_lCurrentPSTSize = f_size;
                            }
                            else
                            {
                                m_lCurrentPSTSize += f_size;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBysize    ->  " + "splitBySizeWithStrucutre    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
                    }

                    Application.DoEvents();
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBysize    ->  " + "SplitBySizeThreadPool    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Takes Redemption Source and Destination Object and add sub folders for Done order copy
        /// </summary>
        /// <param name="startFolder"></param>
        /// <param name="destRootFolder"></param>
        public void addFolders(RDOFolder startFolder, RDOFolder2 destRootFolder)
        {
            try
            {
                foreach (RDOFolder objFolder in startFolder.Folders)
                {
                    // Folder names are unescaped: %2F becomes "/", %25 becomes "%" and %5C becomes
                    // "\".
                    string sName = objFolder.Name.Replace("%2F", "/");
                    sName = sName.Replace("%25", "%");
                    sName = sName.Replace("%5C", @"\");
                    m_objDestFolder = (RDOFolder2)destRootFolder.Folders.Add(sName, null);
                    //mail items
                    if (objFolder.DefaultItemType == (int)rdoItemType.olMailItem)
                    {
                        m_objDestFolder.SetAsDefaultFolder((int)rdoDefaultFolders.olFolderInbox);
                    }
                    //appointment items
                    if (objFolder.DefaultItemType == (int)rdoItemType.olAppointmentItem)
                    {
                        m_objDestFolder.SetAsDefaultFolder((int)rdoDefaultFolders.olFolderCalendar);
                    }
                    //contact items
                    if (objFolder.DefaultItemType == (int)rdoItemType.olContactItem)
                    {
                        m_objDestFolder.SetAsDefaultFolder((int)rdoDefaultFolders.olFolderContacts);
                    }
                    //task items
                    if (objFolder.DefaultItemType == (int)rdoItemType.olTaskItem)
                    {
                        m_objDestFolder.SetAsDefaultFolder((int)rdoDefaultFolders.olFolderTasks);
                    }
                    //journal items
                    if (objFolder.DefaultItemType == (int)rdoItemType.olJournalItem)
                    {
                        m_objDestFolder.SetAsDefaultFolder((int)rdoDefaultFolders.olFolderJournal);
                    }
                    //note items
                    if (objFolder.DefaultItemType == (int)rdoItemType.olNoteItem)
                    {
                        m_objDestFolder.SetAsDefaultFolder((int)rdoDefaultFolders.olFolderNotes);
                    }

                    if (objFolder.Folders.Count > 0)
                    {
                        addFolders(objFolder, m_objDestFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error("Redemption class addFolders() : " + ex.Message);
            }
        }

        /// <summary>
        /// Takes Redemption Folder Object and match for Destination Folder
        /// </summary>
        /// <param name="p_objRootFolder"></param>
        /// <param name="p_objFolderToAssign"></param>
        private void assignDestFolder(RDOFolder p_objRootFolder, RDOFolder p_objFolderToAssign)
        {
            try
            {
                foreach (RDOFolder objRDOFolder in p_objRootFolder.Folders)
                {
                    // A folder matches only if both its name and its item type are the same. The
                    // search is depth first.
                    if (objRDOFolder.Name == p_objFolderToAssign.Name && objRDOFolder.DefaultItemType == p_objFolderToAssign.DefaultItemType)
                    {
                        m_objDestFolder = (RDOFolder2)objRDOFolder;
                        break;
                    }
                    else
                    {
                        if (objRDOFolder.Folders.Count > 0)
                        {
                            assignDestFolder(objRDOFolder, p_objFolderToAssign);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error("Redemption class assignDestFolder() : " + ex.Message);
            }
        }

        /// <summary>
        /// This function locate the Redemption Folder Object(source object) according to the source PST File and create a folder in a .pst file.
        /// </summary>
        /// <param name="f_rdoSession">Redemption Session Object which is created from Interface Assembly. e.g. rdoSession = new Redemption.RDOSession(rdoInitMode.olInitMode_AddinScope);</param>
        /// <param name="f_destStore">Redemption Destination Store Object. e.g. Store1 or Store2</param>
        /// <param name="f_rdoSourceFolder">Redemption Source Object mainly containing the source folder.</param>
        /// <param name="f_destStoreName">Destination Store name. e.g. Destination PST File name</param>
        /// <returns>rdoFolder Object</returns>
        private RDOFolder findFolder(RDOSession f_rdoSession, RDOPstStore f_destStore, RDOFolder2 f_rdoSourceFolder, string f_destStoreName)
        {
            RDOFolder objDestFolder = null;
            RDOFolder objNewFolder = null;
            RDOFolder objSrcFolder = null;
            string sPath = null;
            string sPath2 = null;
            int iDefaultFolderType = 0;
            try
            {
                Application.DoEvents();

                //'Construct the entire path of destination database 
                string strNeedPath = @"\\";
                string[] FolderNames = null;
                // The source store name is swapped for the destination store name.
                // "\\Src\Inbox\Sub" becomes "Dest\Inbox\Sub". A top-level path becomes just
                // "Dest".
                sPath = f_rdoSourceFolder.FolderPath;
                sPath = sPath.TrimStart(new char[] { '\\' });
                if (sPath.IndexOf('\\') < 0)
                {
                    sPath = f_destStoreName;
                }
                else
                {
                    sPath = sPath.Substring(sPath.IndexOf('\\'));
                    sPath = f_destStoreName + sPath;
                }
                // The folders are walked one level at a time, creating any level that is missing.
                FolderNames = sPath.Split(new char[] { '\\' });

                for (int intIndex = 0; intIndex < FolderNames.Length; intIndex++)
                {
                    Application.DoEvents();

                    objDestFolder = null;
                    // strNeedPath grows with each level: "\\Dest\", then "\\Dest\Inbox\", and so
                    // on.
                    strNeedPath = strNeedPath + FolderNames[intIndex] + "\\";
                    try
                    {
                        try
                        {
                            // The same prefix is mapped back onto the source store to read that
                            // level's item type. If the source lookup fails, the given folder's
                            // type is used instead.
                            sPath2 = strNeedPath.TrimStart(new char[] { '\\' });
                            if (sPath2.IndexOf('\\') < 0)
                            {
                                sPath = "\\\\" + m_objSourceStore.Name;
                            }
                            else
                            {
                                sPath2 = sPath2.Substring(sPath2.IndexOf('\\'));
                                sPath = "\\\\" + m_objSourceStore.Name + sPath2;
                            }
                            sPath = sPath.TrimEnd(new char[] { '\\' });
                            objSrcFolder = m_objSourceRDOSession.GetFolderFromPath(sPath);
                            iDefaultFolderType = objSrcFolder.DefaultItemType;
                        }
                        catch
                        {
                            iDefaultFolderType = f_rdoSourceFolder.DefaultItemType;
                        }

                        // If this lookup throws, objDestFolder stays null and the level is created
                        // below.
                        objDestFolder = f_rdoSession.GetFolderFromPath(strNeedPath);
                    }
                    catch
                    {
                        if (intIndex == 0)
                        {
                            objNewFolder = f_destStore.IPMRootFolder;
                            objDestFolder = objNewFolder;
                        }
                    }

                    // A missing level is created under the last level found or created. That level
                    // is held in objNewFolder.
                    if (objDestFolder == null)
                    {
                        string sName = FolderNames[intIndex].Replace("%2F", "/");
                        sName = sName.Replace("%25", "%");
                        sName = sName.Replace("%5C", @"\");
                        switch (iDefaultFolderType)
                        {
                            case (int)rdoItemType.olMailItem:
                                objDestFolder = objNewFolder.Folders.Add(sName, rdoDefaultFolders.olFolderInbox);
                                break;
                            case (int)rdoItemType.olAppointmentItem:
                                objDestFolder = objNewFolder.Folders.Add(sName, rdoDefaultFolders.olFolderCalendar);
                                break;
                            case (int)rdoItemType.olContactItem:
                                objDestFolder = objNewFolder.Folders.Add(sName, rdoDefaultFolders.olFolderContacts);
                                break;
                            case (int)rdoItemType.olTaskItem:
                                objDestFolder = objNewFolder.Folders.Add(sName, rdoDefaultFolders.olFolderTasks);
                                break;
                            case (int)rdoItemType.olJournalItem:
                                objDestFolder = objNewFolder.Folders.Add(sName, rdoDefaultFolders.olFolderJournal);
                                break;
                            case (int)rdoItemType.olNoteItem:
                                objDestFolder = objNewFolder.Folders.Add(sName, rdoDefaultFolders.olFolderNotes);
                                break;
                            // An unknown item type falls back to a mail folder. A failure here
                            // leaves this level null.
                            default:
                                try
                                {
                                    objDestFolder = objNewFolder.Folders.Add(sName, rdoDefaultFolders.olFolderInbox);
                                }
                                catch (Exception)
                                {
                                }
                                break;
                        }
                    }

                    // Only a folder that was found or created becomes the parent for the next
                    // level.
                    if (objDestFolder != null)
                    {
                        objNewFolder = objDestFolder;
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBySize    ->  " + "findFolder    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }

            f_rdoSourceFolder = null;

            return objDestFolder;
        }

        /// <summary>
        /// This function gets the total Number of folders in source PST File recursively for determining the time in Add 
        /// </summary>
        /// <param name="f_startFolder">Redemption Source Object Starting Folder</param>
        private void getFolderCount(RDOFolder f_startFolder)
        {
            try
            {
                Application.DoEvents();

                // Only subfolders are counted, not the starting folder itself.
                foreach (RDOFolder objRDOFolder in f_startFolder.Folders)
                {
                    m_iTotalFoldCnt++;

                    if (objRDOFolder.Folders.Count > 0)
                    {
                        getFolderCount(objRDOFolder);
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "    ->  " + "SplitBySize    ->  " + "getFolderCount    ->  " + ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }
        #endregion
    }
}
