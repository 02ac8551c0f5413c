/*
 * Splits an Outlook PST store by a chosen date into two new PST files: one for items dated on or
 * before the date and one for items dated after it. SplitOld is the entry point. It counts the
 * folders, prepares a comparison table, then walks the source folder tree, parents before
 * children. For each folder, splitBySelDateOldFormatExec filters the items with Restrict on a date
 * property chosen by the folder's item type. The first folder with items on a side opens that
 * side's output store in its own RDOSession and copies the whole folder tree into it;
 * findFolderThreadPool then finds or creates each matching destination folder, and copyMail copies
 * the items. Progress, labels and item counts reach a SplitStatus control through events the
 * constructor wires to local handlers, and a finally block in SplitOld always finishes the run
 * with 100 percent, the comparison table and a completion alert.
 */
using System;
using System.Collections.Generic;
using Redemption;
using System.IO;
using System.Windows.Forms;
using System.Data;
using log4net;
using System.Diagnostics;
using PrinoVex.Gadgets;

namespace BrabeLor
{
    /// <summary>
    /// SplitByDate class extract outlook data file with before or after the selected date.
    /// </summary>
    public class SplitByDate
    {

        #region Data Member
        #region private members

        /// <summary>
        /// Name and running count of the folder being processed. splitBySelDateOldFormatExec sets
        /// both at its start; updateLabels shows them, and the count also drives the percentage.
        /// </summary>
        string m_FolderName;
        long m_FolderCounter;
        UtilFunctions m_UtilFunctionsControl;

        /// <summary>
        /// Store being split. Its IPMRootFolder is the tree that is walked, and its Name is the
        /// root used to rebuild source folder paths in findFolderThreadPool and findSimilarFoldObj.
        /// </summary>
        RDOPstStore m_ObjSourceStore;
        private string m_DestinationPath;
        /// <summary>
        /// Variable containing value of the total number of folders present in selected PST file.
        /// </summary>
        int m_iTotalFoldCnt;
        /// <summary>
        /// Whole-number progress from 0 to 100. It is written just before each raise of
        /// percentEvent, whose handler reads it.
        /// </summary>
        int m_percent;
        /// <summary>
        /// Counts items attempted across the whole run, including ones whose indexer throws. When
        /// Util.IsFullVersion returns false, copying stops once this passes 50.
        /// </summary>
        int m_demoCnt;
        /// <summary>
        /// Name of the output file currently being written, without extension. It is also the
        /// display name given to LogonPstStore, which is why it is used as the root name of paths
        /// inside that store. It also names the table column and goes into the label text.
        /// </summary>
        string m_pstName;
        /// <summary>
        /// Shared current destination folder. addFolders sets it to each folder it creates,
        /// findFolderRecur sets it to the folder it finds, and the split code sets it to the folder
        /// that items are copied into.
        /// </summary>
        RDOFolder2 m_ObjDestFolder;

        /// <summary>
        /// Sessions and stores for the two output files. Each side's session and store are created
        /// together the first time that side has items; otherwise both stay null.
        /// </summary>
        RDOSession m_objRDOSession;
        RDOSession m_objAfterRDOSession;
        RDOPstStore m_rdoBeforeDestPstStore;
        RDOPstStore m_rdoAfterDestPstStore;

        /// <summary>
        /// Session of the source store, used to look up source folders by path.
        /// </summary>
        RDOSession m_RDOSourceSession;
        /// <summary>
        /// Set once a side's folder tree has been copied and its table column added, so both happen
        /// only once per file. Adding a DataTable column whose name already exists would throw.
        /// </summary>
        bool m_isBeforeFolderAdded;
        bool m_isAfterFolderAdded;

        /// <summary>
        /// Names of the two output files. SplitOld passes them to AddCountOfSubFolderForSingleCopy
        /// after m_pstName has been overwritten by later folders.
        /// </summary>
        string m_aftDatePSTName;
        string m_befDatePSTName;

        /// <summary>
        /// Status control that receives every progress, label and item-count update from the
        /// handlers below.
        /// </summary>
        SplitStatus SplitStatusControl;
        /// <summary>
        /// Variable to hold count of folder and subfolder present in destination file.
        /// </summary>
        internal DataTable m_objCompareTable = new DataTable();
        #endregion
        public delegate void PercentIncrement();
        public delegate void LabelUpdate();
        public delegate void OnHideProgressBar();
        public delegate void UpdateItemCountByDate(long itemCount, string folderName, string pstName);
        public delegate void EnableHelp();

        /// <summary>
        /// The constructor subscribes a handler in this class to the first four events, so they are
        /// raised without a null check. EnableHelpDelegate gets no handler here and is checked
        /// before it is raised.
        /// </summary>
        public event PercentIncrement percentEvent;
        public event LabelUpdate labelEvent;
        public event OnHideProgressBar hideProgressBarEvent;
        public event UpdateItemCountByDate itemCntByDateEvent;
        public event EnableHelp EnableHelpDelegate;

        #endregion

        /// <summary>
        /// Constructor to initialize basic object and set logger.
        /// </summary>
        /// <param name="f_SplitStatusControl"></param>
        public SplitByDate(SplitStatus f_SplitStatusControl)
        {
            // Starts at 1, so after k attempted items it holds k + 1. The check in the copy loops
            // therefore lets exactly 50 attempts through.
            m_demoCnt = 1;
            // Application.DoEvents processes pending window messages. It is called throughout the
            // class so the form keeps responding while the split runs on the calling thread.
            Application.DoEvents();
            // Loads log4net settings from the application configuration file before this class
            // logs anything.
            log4net.Config.XmlConfigurator.Configure();
            m_UtilFunctionsControl = new UtilFunctions();
            SplitStatusControl = f_SplitStatusControl;
            // Each handler forwards current field values to SplitStatusControl, so raising an
            // event is how the split code updates the UI.
            percentEvent += new PercentIncrement(updateProgressBarValue);
            labelEvent += new LabelUpdate(updateLabels);
            hideProgressBarEvent += new OnHideProgressBar(SplitByDate_hideProgressBarEvent);
            itemCntByDateEvent += new UpdateItemCountByDate(incrementItemCountByDate);
        }

        /// <summary>
        /// Update the item count by folder and file wise.
        /// </summary>
        /// <param name="itemCnt"></param>
        /// <param name="folderName"></param>
        /// <param name="pstName"></param>
        public void incrementItemCountByDate(long itemCnt, string folderName, string pstName)
        {
            Application.DoEvents();
            // itemCnt is a running count of items copied into one destination folder of one output
            // file. It restarts for each folder and for each side.
            SplitStatusControl.UpdateItemCntByDate(itemCnt, folderName, pstName);
        }


        /// <summary>
        /// Export destination file content into CSV file.
        /// Call hide progress bar.
        /// </summary>
        private void SplitByDate_hideProgressBarEvent()
        {
            try
            {                
                Application.DoEvents();
                // Raised from SplitOld's finally block after all table columns and counts are in
                // place. The control receives the finished table together with a ComparePST.csv
                // path inside the destination folder.
                SplitStatusControl.HideProgressBar(m_objCompareTable, m_DestinationPath + "ComparePST.csv");
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "SplitByDate_hideProgressBarEvent    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }


        /// <summary>
        /// Update the Progress Bar 
        /// </summary>
        public void updateProgressBarValue()
        {
            try
            {
                // lock(this) lets only one caller at a time forward m_percent. No other code in
                // this file takes the same lock.
                lock (this)
                {
                    Application.DoEvents();
                    SplitStatusControl.UpdateProgressBarValue(m_percent);
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "updateProgressBarValue    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Update the label text.
        /// </summary>
        public void updateLabels()
        {
            try
            {
                Application.DoEvents();
                // All three values are set by splitBySelDateOldFormatExec before it raises
                // labelEvent, so the label shows the current file, folder number and folder name.
                SplitStatusControl.UpdateLabelText(m_pstName, m_FolderCounter, m_FolderName);
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "updateLabels    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }
        /// <summary>
        /// Search the folder
        /// </summary>
        /// <param name="rdoSession"></param>
        /// <param name="rdoSourceFolder"></param>
        /// <param name="sourceStoreName"></param>
        /// <param name="destStoreName"></param>
        /// <param name="folderPath"></param>
        /// <param name="rdoSourceSession"></param>
        /// <returns></returns>
        internal RDOFolder findFolderThreadPool(RDOSession rdoSession, RDOFolder2 rdoSourceFolder, string sourceStoreName, string destStoreName, string folderPath, RDOSession rdoSourceSession)
        {
            // Rebuilds the source folder's path inside the destination store one level at a time,
            // looking up each level and creating it when missing, and returns the deepest one.
            RDOFolder rdoFolderDest = null;
            RDOFolder rdoSourceFolderItr = null;
            string sourceFolderPath = null;
            int iFolderType = 0;
            string[] arrFoldPath;
            try
            {
                Application.DoEvents();
                RDOFolder rdoCurFolder = null;
                // Holds the destination path built so far. It starts as two backslashes, and each
                // pass adds one folder name and a trailing backslash.
                string FolderPath = "\\\\";
                // Replaces the source store name with destStoreName. For example, with source path
                // \\S\Inbox\Sub and destStoreName D, the trim gives S\Inbox\Sub and the result is
                // D\Inbox\Sub. A root path \\S becomes just D.
                folderPath = folderPath.TrimStart('\\');
                sourceFolderPath = folderPath;
                if (folderPath.IndexOf('\\') > 0)
                {
                    folderPath = destStoreName + folderPath.Substring(folderPath.IndexOf('\\'));
                }
                else
                {
                    folderPath = destStoreName;
                }
                // Continuing the example, the segments are D, Inbox and Sub. FolderPath becomes
                // \\D\, then \\D\Inbox\, then \\D\Inbox\Sub\.
                arrFoldPath = folderPath.Split('\\');
                for (int i = 0; i < arrFoldPath.Length; i++)
                {
                    Application.DoEvents();
                    rdoFolderDest = null;
                    FolderPath = FolderPath + arrFoldPath[i] + "\\";
                    try
                    {
                        try
                        {
                            Application.DoEvents();
                            // Maps the destination prefix back to the source store. For
                            // \\D\Inbox\, the trim gives D\Inbox\, the part from the first
                            // backslash is \Inbox\, and the result is \\S\Inbox\, trimmed below to
                            // \\S\Inbox.
                            sourceFolderPath = FolderPath.TrimStart('\\');
                            if (sourceFolderPath.IndexOf('\\') < 0)
                            {
                                sourceFolderPath = "\\\\" + m_ObjSourceStore.Name;
                            }
                            else
                            {
                                sourceFolderPath = sourceFolderPath.Substring(sourceFolderPath.IndexOf('\\'));
                                sourceFolderPath = "\\\\" + m_ObjSourceStore.Name + sourceFolderPath;
                            }
                            sourceFolderPath = sourceFolderPath.TrimEnd('\\');
                            Application.DoEvents();
                            rdoSourceFolderItr = rdoSourceSession.GetFolderFromPath(sourceFolderPath);
                            // The matching source folder's item type decides what kind of folder
                            // is created if this level is missing.
                            iFolderType = rdoSourceFolderItr.DefaultItemType;
                        }
                        catch
                        {
                            // If the source lookup throws, the type of the folder being split is
                            // used instead.
                            iFolderType = rdoSourceFolder.DefaultItemType;
                        }
                        // If this lookup throws, the error is logged and rdoFolderDest stays null,
                        // which leads to creating the folder below.
                        rdoFolderDest = rdoSession.GetFolderFromPath(FolderPath);
                    }
                    catch (Exception ex)
                    {
                        Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "findFolderThreadPool    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                    }
                    if (rdoFolderDest == null)
                    {
                        // Folder names in paths carry an escaped slash, percent sign and
                        // backslash. They are turned back into those characters before the name is
                        // used to create a folder.
                        string strFolderName = arrFoldPath[i].Replace("%2F", "/");
                        strFolderName = strFolderName.Replace("%25", "%");
                        strFolderName = strFolderName.Replace("%5C", "\\");
                        // Each item type maps to the matching default folder kind, so the new
                        // folder holds the same kind of item as its source. Other types get a
                        // folder with no kind given.
                        switch (iFolderType)
                        {
                            case (int)rdoItemType.olMailItem:
                                rdoFolderDest = rdoCurFolder.Folders.Add(strFolderName, (int)rdoDefaultFolders.olFolderInbox);
                                break;
                            case (int)rdoItemType.olAppointmentItem:
                                rdoFolderDest = rdoCurFolder.Folders.Add(strFolderName, (int)rdoDefaultFolders.olFolderCalendar);
                                break;
                            case (int)rdoItemType.olContactItem:
                                rdoFolderDest = rdoCurFolder.Folders.Add(strFolderName, (int)rdoDefaultFolders.olFolderContacts);
                                break;
                            case (int)rdoItemType.olTaskItem:
                                rdoFolderDest = rdoCurFolder.Folders.Add(strFolderName, (int)rdoDefaultFolders.olFolderTasks);
                                break;
                            case (int)rdoItemType.olJournalItem:
                                rdoFolderDest = rdoCurFolder.Folders.Add(strFolderName, (int)rdoDefaultFolders.olFolderJournal);
                                break;
                            case (int)rdoItemType.olNoteItem:
                                rdoFolderDest = rdoCurFolder.Folders.Add(strFolderName, (int)rdoDefaultFolders.olFolderNotes);
                                break;
                            default:
                                rdoFolderDest = rdoCurFolder.Folders.Add(strFolderName, null);
                                break;
                        }
                    }
                    // The folder found or created at this level becomes the parent for the next
                    // segment.
                    rdoCurFolder = rdoFolderDest;
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "findFolderThreadPool    ->  " + e.StackTrace + Environment.NewLine + e.Message);
                // After logging, the exception goes back to splitBySelDateOldFormatExec, whose
                // catch logs it again and stops work on that folder.
                throw e;
            }
            // After the loop this is the folder for the last segment, which is the full path.
            return rdoFolderDest;
        }

        /// <summary>
        /// Split the PST file based on the date with Unicode and ANSI Format.
        /// </summary>
        /// <param name="f_dtSelectedDate"></param>
        /// <param name="f_objSourceStore"></param>
        /// <param name="f_destPath"></param>
        /// <param name="f_isUnicode"></param>
        /// <param name="f_rdoSourceSession"></param>
        internal void SplitOld(DateTime f_dtSelectedDate, RDOPstStore f_objSourceStore, string f_destPath, bool f_isUnicode, RDOSession f_rdoSourceSession)
        {
            string strSelDate = null;
            try
            {
                Application.DoEvents();
                m_ObjSourceStore = f_objSourceStore;
                m_DestinationPath = f_destPath.EndsWith("\\") ? f_destPath : f_destPath + "\\";
                m_RDOSourceSession = f_rdoSourceSession;

                // The selected date is turned into the string used inside every Restrict filter.
                // It is built once here and passed down to each folder.
                strSelDate = m_UtilFunctionsControl.createDateTime(f_dtSelectedDate.Day, f_dtSelectedDate.Month, f_dtSelectedDate.Second, f_dtSelectedDate.Minute, f_dtSelectedDate.Hour, f_dtSelectedDate.Year);

                // The destination path is joined to file names by plain string concatenation, for
                // example m_DestinationPath + "ComparePST.csv". It therefore ends with a
                // backslash, added above when it has none.
                if (!Directory.Exists(m_DestinationPath))
                {
                    Directory.CreateDirectory(m_DestinationPath);
                }
                Application.DoEvents();
                // Counts every folder below the root into m_iTotalFoldCnt. The percentage in
                // splitBySelDateOldFormatExec divides by this count.
                getFolderCount(m_ObjSourceStore.IPMRootFolder);

                // The comparison table is prepared from the source tree before any output column
                // is added to it.
                m_UtilFunctionsControl.InitialiseDatatable(m_ObjSourceStore.IPMRootFolder, ref m_objCompareTable);
                Application.DoEvents();

                // The root is processed on its own first, then each top-level folder together with
                // its subtree. Each folder is therefore visited at most once, parents before
                // children.
                splitBySelDateOldFormatExec(m_ObjSourceStore.IPMRootFolder, m_ObjSourceStore.Name, f_isUnicode, f_dtSelectedDate, strSelDate);

                RDOFolder objStartFolder = null;

                // RDO folder collections are walked here with indexes from 1 to Count.
                for (int i = 1; i <= m_ObjSourceStore.IPMRootFolder.Folders.Count; i++)
                {
                    objStartFolder = m_ObjSourceStore.IPMRootFolder.Folders[i];
                    splitBySelDateOldFormat(objStartFolder, m_ObjSourceStore.Name, f_isUnicode, f_dtSelectedDate, strSelDate);
                }

                // A store is non-null only if some folder had items on that side. A side with no
                // items leaves no file, column or session to close.
                if (m_rdoBeforeDestPstStore != null)
                {
                    // The finished file's folder counts are added to the comparison table before
                    // the store is saved and closed.
                    m_UtilFunctionsControl.AddCountOfSubFolderForSingleCopy((RDOFolder2)m_rdoBeforeDestPstStore.IPMRootFolder, m_befDatePSTName, ref m_objCompareTable);
                    m_rdoBeforeDestPstStore.Save();
                    try
                    {
                        // A failed removal is only logged, so the After file is still finished and
                        // the sessions are still logged off.
                        m_rdoBeforeDestPstStore.Remove();
                    }
                    catch (Exception e)
                    {
                        Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "SplitOld  ->  " + e.StackTrace + Environment.NewLine + e.Message);
                    }
                }
                if (m_rdoAfterDestPstStore != null)
                {
                    Application.DoEvents();
                    m_UtilFunctionsControl.AddCountOfSubFolderForSingleCopy((RDOFolder2)m_rdoAfterDestPstStore.IPMRootFolder, m_aftDatePSTName, ref m_objCompareTable);
                    m_rdoAfterDestPstStore.Save();
                    try
                    {
                        m_rdoAfterDestPstStore.Remove();
                    }
                    catch (Exception e)
                    {
                        Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "SplitOld  ->  " + e.StackTrace + Environment.NewLine + e.Message);
                    }
                    // m_objAfterRDOSession is created together with the After store, so it exists
                    // exactly when this branch runs.
                    m_objAfterRDOSession.Logoff();
                }
                // If no folder had items before the date, m_objRDOSession is still null and there
                // is no session to log off.
                if (m_objRDOSession != null)
                {
                    m_objRDOSession.Logoff();
                }
                
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "SplitOld    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
            finally
            {
                // Runs whether or not an exception was logged, so the UI always reaches 100
                // percent, receives the comparison table and shows the completion alert.
                m_percent = 100;
                percentEvent();
                hideProgressBarEvent();

                Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "The splitting process is completed.", Choice.OK, IconType.INFORMATION);
                // Raised only if some caller subscribed, since the constructor adds no handler to
                // this event.
                if (EnableHelpDelegate != null)
                    EnableHelpDelegate();
            }

        }        
        /// <summary>
        /// Split pst file based on the date with old format data file.
        /// </summary>
        /// <param name="f_startFolder"></param>
        /// <param name="f_storeName"></param>
        /// <param name="f_bIsUnicode"></param>
        /// <param name="f_dtSelectedDate"></param>
        private void splitBySelDateOldFormat(RDOFolder f_startFolder, string f_storeName, bool f_bIsUnicode, DateTime f_dtSelectedDate, string f_strSelDate)
        {
            try
            {
                Application.DoEvents();
                RDOFolder rdoFolder = null;
                // Processes this folder, then recurses into each child in index order. An
                // exception is logged and ends only this folder's subtree, so the caller's loop
                // continues with the next sibling.
                splitBySelDateOldFormatExec(f_startFolder, f_storeName, f_bIsUnicode, f_dtSelectedDate, f_strSelDate);
                for (int n = 1; n <= f_startFolder.Folders.Count; n++)
                {
                    rdoFolder = f_startFolder.Folders[n];
                    splitBySelDateOldFormat(rdoFolder, f_storeName, f_bIsUnicode, f_dtSelectedDate, f_strSelDate);
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "splitBySelDateOldFormat    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Execute the Split pst file based on the date with old format data file.
        /// </summary>
        /// <param name="f_startFolder"></param>
        /// <param name="f_storeName"></param>
        /// <param name="f_bIsUnicode"></param>
        /// <param name="f_dtSelectedDate"></param>
        private void splitBySelDateOldFormatExec(RDOFolder f_startFolder, string f_storeName, bool f_bIsUnicode, DateTime f_dtSelectedDate, string f_strSelDate)
        {
            string strFileName = "";
            int iCnt = 0;
            RDOItems mitemBeforeDate, mitemAfterDate;
            RDOMail mRDOMail = null;
            RDOFolder rdoStartFolder;
            string dateParam = null;            
            try
            {
                Application.DoEvents();
                rdoStartFolder = f_startFolder;
                // Counted before any work, so a folder that fails part way still counts toward the
                // percentage computed by later folders.
                m_FolderCounter++;
                m_FolderName = rdoStartFolder.Name;

                RDOItems objItems = rdoStartFolder.Items;
                // Picks the date property each kind of item is split on: ReceivedTime for mail and
                // any unlisted type, Start for appointments and journal entries, and CreationTime
                // for tasks and contacts.
                switch (rdoStartFolder.DefaultItemType)
                {
                    case (int)rdoItemType.olMailItem:
                        dateParam = "ReceivedTime";
                        break;
                    case (int)rdoItemType.olAppointmentItem:
                        dateParam = "Start";
                        break;
                    case (int)rdoItemType.olTaskItem:
                        dateParam = "CreationTime";
                        break;
                    case (int)rdoItemType.olContactItem:
                        dateParam = "CreationTime";
                        break;
                    case (int)rdoItemType.olJournalItem:
                        dateParam = "Start";
                        break;
                    default:
                        dateParam = "ReceivedTime";
                        break;
                }
                // The Before filter includes the selected moment (<=) and the After filter
                // excludes it (>), so an item dated exactly at that moment goes only to the Before
                // file.
                mitemBeforeDate = objItems.Restrict(dateParam + " <= '" + f_strSelDate + "'");
                mitemAfterDate = objItems.Restrict(dateParam + "  > '" + f_strSelDate + "'");
                Application.DoEvents();

                RDOFolder2 objSourceFolder = (RDOFolder2)rdoStartFolder;
                // A side with no matching items in this folder does no work for this folder.
                if (mitemBeforeDate.Count > 0)
                {
                    // Month and day are not zero-padded, so month 3 appears as 3, not 03.
                    m_pstName = "Before_" + f_dtSelectedDate.Year.ToString() + "-" + f_dtSelectedDate.Month.ToString() + "-" + f_dtSelectedDate.Day.ToString();
                    strFileName = m_DestinationPath + m_pstName + ".pst";
                    m_befDatePSTName = m_pstName;

                    
                    // The "Before" file name depends only on the selected date, so the first
                    // folder with matching items opens it in its own session, m_objRDOSession,
                    // and later folders reuse that store. SplitOld logs the session off.
                    if (m_rdoBeforeDestPstStore == null)
                    {
                        m_objRDOSession = new RDOSession();
                        if (f_bIsUnicode)
                        {
                            Application.DoEvents();
                            m_rdoBeforeDestPstStore = m_objRDOSession.LogonPstStore(strFileName, rdoStoreType.olStoreUnicode, m_pstName);
                        }
                        else
                        {
                            m_rdoBeforeDestPstStore = m_objRDOSession.LogonPstStore(strFileName, rdoStoreType.olStoreANSI, m_pstName);
                        }
                    }

                    if (!m_isBeforeFolderAdded)
                    {
                        Application.DoEvents();
                        // Recreates the whole source folder tree in the new file, not just this
                        // folder, so later folders usually find their destination already in
                        // place.
                        addFolders(m_ObjSourceStore.IPMRootFolder, (RDOFolder2)m_rdoBeforeDestPstStore.IPMRootFolder);
                        m_objCompareTable.Columns.Add(this.m_pstName, typeof(Int32));
                        m_isBeforeFolderAdded = true;
                    }
                    // Shows the new file name together with the current folder.
                    labelEvent();
                    
                    objSourceFolder = (RDOFolder2)rdoStartFolder;
                    // The destination store was opened with m_pstName as its display name, so
                    // m_pstName is passed as the root of paths inside it.
                    m_ObjDestFolder = (RDOFolder2)findFolderThreadPool(m_objRDOSession, objSourceFolder, m_rdoBeforeDestPstStore.Name, m_pstName, objSourceFolder.FolderPath, m_RDOSourceSession);
                    Message.objLogFile.Debug("To be find Folder Path::" + objSourceFolder.FolderPath);
                    Message.objLogFile.Debug("Destination Folder Path found::" + m_ObjDestFolder.FolderPath );
                    for (int i = 1; i <= mitemBeforeDate.Count; i++)
                    {
                        // When the full version check fails, at most 50 items are attempted over
                        // the whole run, counted by m_demoCnt across both sides and all folders.
                        if (!Util.IsFullVersion())
                        {
                            // break moves on to the After section, whose first check then returns
                            // at once.
                            if (m_demoCnt > 50) break;
                        }
                        m_demoCnt++;
                        try
                        {
                            // If the indexer throws, the item is logged and skipped. If the "as"
                            // cast gives null, copyMail's null dereference is caught and logged
                            // inside copyMail.
                            mRDOMail = mitemBeforeDate[i] as RDOMail;
                        }
                        catch (Exception e)
                        {
                            Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "splitBySelDateOldFormat    ->  " + e.StackTrace + Environment.NewLine + e.Message);
                            continue;
                        }
                        // copyMail catches and logs its own errors, so a failed copy still
                        // advances iCnt and the reported count.
                        copyMail(mRDOMail, m_ObjDestFolder);
                        iCnt++;
                        // iCnt counts the items copied from this folder into this file; the
                        // "After" section starts it again from 0.
                        itemCntByDateEvent(iCnt, m_ObjDestFolder.Name, m_pstName);
                    }
                }

                // Follows the same steps as the Before section, with the After store, session and
                // flags.
                if (mitemAfterDate.Count > 0)
                {
                    Application.DoEvents();
                    m_pstName = "After_" + f_dtSelectedDate.Year.ToString() + "-" + f_dtSelectedDate.Month.ToString() + "-" + f_dtSelectedDate.Day.ToString();
                    strFileName = m_DestinationPath + m_pstName + ".pst";
                    m_aftDatePSTName = m_pstName;
                    iCnt = 0;


                    // Opened once, like the "Before" file, in its own session.
                    if (m_rdoAfterDestPstStore == null)
                    {
                        m_objAfterRDOSession = new RDOSession();
                        if (f_bIsUnicode)
                        {
                            m_rdoAfterDestPstStore = m_objAfterRDOSession.LogonPstStore(strFileName, rdoStoreType.olStoreUnicode, m_pstName);
                        }
                        else
                        {
                            m_rdoAfterDestPstStore = m_objAfterRDOSession.LogonPstStore(strFileName, rdoStoreType.olStoreANSI, m_pstName);
                        }
                    }

                    if (!m_isAfterFolderAdded)
                    {
                        Application.DoEvents();
                        addFolders(m_ObjSourceStore.IPMRootFolder, (RDOFolder2)m_rdoAfterDestPstStore.IPMRootFolder);
                        m_objCompareTable.Columns.Add(this.m_pstName, typeof(Int32));
                        m_isAfterFolderAdded = true;
                    }
                    labelEvent();
                    
                    objSourceFolder = (RDOFolder2)rdoStartFolder;
                    // Uses the After session, because only that session can see the After store's
                    // paths.
                    m_ObjDestFolder = (RDOFolder2)findFolderThreadPool(m_objAfterRDOSession, objSourceFolder, m_rdoAfterDestPstStore.Name, m_pstName, objSourceFolder.FolderPath, m_RDOSourceSession);
                    Message.objLogFile.Debug("To be find Folder Path::" + objSourceFolder.FolderPath);
                    Message.objLogFile.Debug("Destination Folder Path found::" + m_ObjDestFolder.FolderPath);

                    for (int i = 1; i <= mitemAfterDate.Count; i++)
                    {
                        if (!Util.IsFullVersion())
                        {
                            // Returning here leaves the method before the label and percentage
                            // updates at its end.
                            if (m_demoCnt > 50) return;
                        }
                        m_demoCnt++;
                        try
                        {
                            mRDOMail = mitemAfterDate[i] as RDOMail;
                        }
                        catch (Exception e)
                        {
                            Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "splitBySelDateOldFormat    ->  " + e.StackTrace + Environment.NewLine + e.Message);
                            continue;
                        }
                        copyMail(mRDOMail, m_ObjDestFolder);
                        iCnt++;
                        itemCntByDateEvent(iCnt, m_ObjDestFolder.Name, m_pstName);
                    }
                }
                Application.DoEvents();
                // Refreshes the label before the percentage changes.
                labelEvent();
                // The percentage is the number of folders processed over the number of folders
                // counted by getFolderCount plus the root, which is processed but not counted
                // there. For example, the root and 10 subfolders give 11/11, which is 100%.
                float num = ((float)m_FolderCounter / (m_iTotalFoldCnt + 1)) * 100;
                m_percent = (int)num;
                percentEvent();
               
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "splitBySelDateOldFormat    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Copies one item into a destination folder. Any exception, including one caused by a null
        /// item, is logged, and that item is skipped.
        /// </summary>
        private void copyMail(RDOMail rdoMail,RDOFolder2 objDestFolder)
        {
            Application.DoEvents();
            try
            {
                // These message classes are copied directly with CopyTo. Every other class is
                // first saved to a temporary .msg file and then imported into a new item of the
                // destination folder's default type. All items share one fixed file under the
                // application's startup folder, so each save overwrites the previous one; it is
                // deleted once imported.
                if (rdoMail.MessageClass != "IPM.Note" && rdoMail.MessageClass != "IPM.Appointment" && rdoMail.MessageClass!="IPM.Task" && rdoMail.MessageClass!="IPM.TaskRequest.Accept" && rdoMail.MessageClass != "IPM.TaskRequest.Decline" && rdoMail.MessageClass != "IPM.TaskRequest" && rdoMail.MessageClass != "IPM.TaskRequest.Update" && rdoMail.MessageClass != "IPM.Contact")
                {
                    string path = Application.StartupPath + "\\import.msg";
                    rdoMail.SaveAs(path, rdoSaveAsType.olMSG);
                    // The new item is created with the destination folder's default type, then
                    // filled from the saved .msg file and saved.
                    RDOMail rdoCopyMail = objDestFolder.Items.Add(objDestFolder.DefaultItemType);
                    rdoCopyMail.Import(path, rdoSaveAsType.olMSG);
                    rdoCopyMail.Save();
                    // Deleted only after a successful import; if an earlier step throws, the file
                    // stays until the next save overwrites it.
                    File.Delete(path);
                }                    
                else
                    rdoMail.CopyTo(objDestFolder);
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "copyMail    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }
        
        /// <summary>
        /// Recursive Method to get total folders present in a pst file.
        /// </summary>
        /// <param name="startFolder">Rdo Folder whose subfolders are to be counted</param>
        private void getFolderCount(RDOFolder startFolder)
        {
            // Counts every folder below startFolder, but not startFolder itself. For example, a
            // root with 3 subfolders, one of which has 2 children, adds 5. The count adds to any
            // value the field already holds.
            try
            {
                Application.DoEvents();
                foreach (RDOFolder MapiFolder in startFolder.Folders)
                {
                    m_iTotalFoldCnt++;
                    // Leaves are not recursed into, because they have no subfolders to count.
                    if (MapiFolder.Folders.Count > 0)
                    {
                        getFolderCount(MapiFolder);
                    }
                }
            }
            catch (System.Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "getFolderCount    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }


        /// <summary>
        /// Rewrites a path's leading store name to the source store's name, then searches
        /// p_objDestFolder's tree for a folder with that exact path. The result is returned only
        /// through m_ObjDestFolder.
        /// </summary>
        public void findSimilarFoldObj(RDOFolder p_objDestFolder, string pstFolderPath)//src folder Path
        {
            Application.DoEvents();
            string sourceFolderPath = null;
            string temp = null;
            try
            {
                // For example, \\X\Inbox\Sub becomes \Inbox\Sub after the store name, and the
                // search path is \\S\Inbox\Sub for source store S. A bare \\X becomes \\S.
                temp = pstFolderPath.TrimStart('\\');
                if (temp.IndexOf('\\') < 0)
                {
                    sourceFolderPath = "\\\\" + m_ObjSourceStore.Name;
                }
                else
                {
                    temp = temp.Substring(temp.IndexOf('\\'));
                    sourceFolderPath = "\\\\" + m_ObjSourceStore.Name + temp;
                }

                sourceFolderPath = sourceFolderPath.TrimEnd('\\');
                Application.DoEvents();
                findFolderRecur(p_objDestFolder, sourceFolderPath);
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "findSimilarFoldObj    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Depth-first search that compares full folder paths. When nothing matches,
        /// m_ObjDestFolder keeps whatever value it held before.
        /// </summary>
        private void findFolderRecur(RDOFolder p_objDestFolder, string sourceFolderPath)
        {
            try
            {
                RDOFolder2 curFolder = p_objDestFolder as RDOFolder2;
                Application.DoEvents();
                // If p_objDestFolder is not an RDOFolder2, curFolder is null, and the resulting
                // exception is caught and logged below.
                if (curFolder.FolderPath == sourceFolderPath)
                {
                    m_ObjDestFolder = curFolder;
                    return;
                }
                else
                {
                    // Checks each child's path first and recurses only into children that have
                    // subfolders.
                    foreach (RDOFolder2 folder in p_objDestFolder.Folders)
                    {
                        if (folder.FolderPath == sourceFolderPath)
                        {
                            m_ObjDestFolder = folder;
                            break;
                        }
                        else
                        {
                            if (folder.Folders.Count > 0)
                            {
                                findFolderRecur(folder, sourceFolderPath);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "findFolderRecur    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Add folders into destination file.
        /// </summary>
        /// <param name="f_startFolder"></param>
        /// <param name="f_destRootFolder"></param>
        public void addFolders(RDOFolder f_startFolder, RDOFolder2 f_destRootFolder)
        {
            // Copies the folder structure, without items, from f_startFolder into
            // f_destRootFolder, recursing through all levels.
            Application.DoEvents();
            try
            {
                // Any top-level folders already in the destination root are deleted first, from
                // the last one back, so the copied tree does not sit next to the folders a new
                // file starts with.
                for (int n = f_destRootFolder.Folders.Count; n >= 1; n--)
                {
                    f_destRootFolder.Folders[n].Delete();
                }

                // Each created folder is stored in m_ObjDestFolder and serves as the parent passed
                // to the recursive call below.
                foreach (RDOFolder folder in f_startFolder.Folders)
                {
                    // Escaped slash, percent and backslash in the name are turned back into those
                    // characters before the folder is created.
                    string FolderName = folder.Name;
                    FolderName = FolderName.Replace("%25", "%");
                    FolderName = FolderName.Replace("%2F", "/");
                    FolderName = FolderName.Replace("%5C", "\\");
                    // Each item type maps to the matching default folder kind, so destination
                    // folders hold the same kind of items as their sources.
                    switch (folder.DefaultItemType)
                    {
                        case (int)rdoItemType.olMailItem:
                            m_ObjDestFolder = (RDOFolder2)f_destRootFolder.Folders.Add(FolderName, rdoDefaultFolders.olFolderInbox);
                            break;
                        case (int)rdoItemType.olAppointmentItem:
                            m_ObjDestFolder = (RDOFolder2)f_destRootFolder.Folders.Add(FolderName, rdoDefaultFolders.olFolderCalendar);
                            break;
                        case (int)rdoItemType.olContactItem:
                            m_ObjDestFolder = (RDOFolder2)f_destRootFolder.Folders.Add(FolderName, rdoDefaultFolders.olFolderContacts);
                            break;
                        case (int)rdoItemType.olTaskItem:
                            m_ObjDestFolder = (RDOFolder2)f_destRootFolder.Folders.Add(FolderName, rdoDefaultFolders.olFolderTasks);
                            break;
                        case (int)rdoItemType.olJournalItem:
                            m_ObjDestFolder = (RDOFolder2)f_destRootFolder.Folders.Add(FolderName, rdoDefaultFolders.olFolderJournal);
                            break;
                        case (int)rdoItemType.olNoteItem:
                            m_ObjDestFolder = (RDOFolder2)f_destRootFolder.Folders.Add(FolderName, rdoDefaultFolders.olFolderNotes);
                            break;
                        // Any other item type gets a mail-type folder. A failure here is logged,
                        // and the loop continues with the next source folder.
                        default:
                            {
                                try
                                {
                                    m_ObjDestFolder = (RDOFolder2)f_destRootFolder.Folders.Add(FolderName, rdoDefaultFolders.olFolderInbox);
                                }
                                catch (Exception e)
                                {
                                    Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "addFolders    ->  " + e.StackTrace + Environment.NewLine + e.Message);
                                }
                                break;
                            }
                    }
                    // Recursion passes the folder just created as the new destination root. Its
                    // Folders collection is cleared first by the loop at the top.
                    if (folder.Folders.Count > 0)
                        addFolders(folder, m_ObjDestFolder);
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "    ->  " + this.GetType().Name + "    ->  " + "addFolders    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }
    }
}
