/*
 * Copies items from a source PST store into one PST file per year, named pst_ plus the year,
 * keeping the source folder layout. SplitYear loops over the chosen years and walks the whole
 * source folder tree for each one, filtering every folder's items to that calendar year. On the
 * first folder with matches it copies the full folder tree into the year's file and adds that
 * year's column to the compare table. Each matching item then goes into the destination folder
 * that findFolderThreadPool finds or creates by path. Progress, labels and item counts reach the
 * SplitStatus control through events that the constructor wires to forwarding handlers, while
 * shared fields carry the current year's store, file name and folder between the methods.
 */
using Redemption;
using PrinoVex.Gadgets;
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace BrabeLor
{
    /// <summary>
    /// Keeps its run state in fields. The year and demo counters hold their starting values only
    /// when the object is built, while the folder counter, the destination store and the
    /// folder-added flag are reset at the start of each year.
    /// </summary>
    public class SplitByYear
    {
        #region delegates and events
        /// <summary>
        /// Raised after m_percent changes; the constructor subscribes updateProgressBarValue to it.
        /// </summary>
        public delegate void PercentIncrement();
        public event PercentIncrement percentEvent;

        /// <summary>
        /// Raised when the current file or folder changes; its handler reads m_pstName,
        /// m_FolderCounter and m_FolderName.
        /// </summary>
        public delegate void LabelUpdate();
        public event LabelUpdate labelUpdate;

        /// <summary>
        /// Raised once, from SplitYear's finally block.
        /// </summary>
        public delegate void OnHideProgressBar();
        public event OnHideProgressBar HideProgressBarEvent;

        /// <summary>
        /// Carries the running item count for the folder being copied, the destination folder name
        /// and the year file name.
        /// </summary>
        public delegate void UpdateItemCountByYear(long itemCount, string folderName, string pstName);
        public event UpdateItemCountByYear itemCountByYearEvent;

        /// <summary>
        /// The constructor does not subscribe this one, so SplitYear checks it for null before
        /// raising it.
        /// </summary>
        public delegate void EnableHelp();
        public event EnableHelp EnableHelpDelegate; 
        #endregion

        Redemption.RDOPstStore  m_ObjSourceStore = null;
        Redemption.RDOSession m_objSourceRDOSession = null;
        private const int MAX_THREADS = 10;
        private string m_FolderName;
        /// <summary>
        /// Number of folders visited in the current year, shown in the labels; reset to zero before
        /// each year.
        /// </summary>
        private long m_FolderCounter;
        /// <summary>
        /// Number of years in the range, used as the denominator of the reported percent.
        /// </summary>
        private int m_itotalYearCnt;
        private int m_siNumBusy;
        private Redemption.RDOFolder2 m_ObjDestFolder;
        /// <summary>
        /// Each year file gets one Int32 column here, added the first time that year has items. The
        /// table and a ComparePST.csv path go to SplitStatus when the run ends.
        /// </summary>
        public DataTable m_objCompareTable = null;
        /// <summary>
        /// Year file name such as pst_2019, used as the store display name, the file name and the
        /// compare table column.
        /// </summary>
        private string m_pstName;
        private string m_DestinationPath;
        /// <summary>
        /// Session for the destination file; it is replaced for each folder that has items in the
        /// year.
        /// </summary>
        private Redemption.RDOSession m_objRDOSession = null;
        /// <summary>
        /// Whether the current year's file already has the copied folder tree and its compare table
        /// column.
        /// </summary>
        private bool m_isFolderAdded;
        /// <summary>
        /// Store of the year file. If it is still null when a year ends, no folder had items for
        /// that year and nothing is saved.
        /// </summary>
        private Redemption.RDOPstStore m_DestPstStore = null;
        /// <summary>
        /// Total number of folders below the source root, counted by getFolderCount.
        /// </summary>
        private int m_iTotalFoldCnt;
        /// <summary>
        /// Counts items across the whole run for the limit in splitBySelYearOldFormatExec. Because
        /// it starts at 1, it allows 50 items when Util.IsFullVersion is false.
        /// </summary>
        private int m_demoCnt = 1;
        UtilFunctions m_UtilFunctionControl = null;
        SplitStatus SplitStatusControl = null;
        /// <summary>
        /// Last percent to report, read by updateProgressBarValue.
        /// </summary>
        private int m_percent;
        /// <summary>
        /// Years finished so far, divided by m_itotalYearCnt to get the percent.
        /// </summary>
        private int m_iyearCnt;

        /// <summary>
        /// Constructor of the SplitByYear class.
        /// </summary>
        /// <param name="f_SplitStatusControl"></param>
        public SplitByYear(SplitStatus f_SplitStatusControl)
        {
            m_objCompareTable = new DataTable();
            Application.DoEvents();
            // Loads log4net settings from the application configuration.
            log4net.Config.XmlConfigurator.Configure();
            m_UtilFunctionControl = new UtilFunctions();
            SplitStatusControl = f_SplitStatusControl;
            // Each event is wired to a method of this class that forwards to SplitStatusControl,
            // so raising an event updates the status control.
            this.percentEvent += new PercentIncrement(this.updateProgressBarValue);
            this.labelUpdate += new LabelUpdate(this.updateLabels);
            this.HideProgressBarEvent += new OnHideProgressBar(this.SplitByYear_hideProgressBarEvent);
            this.itemCountByYearEvent += new UpdateItemCountByYear(this.incrementItemCountByYear);
        }

        public void incrementItemCountByYear(long itemCount, string folderName, string pstName)
        {
            // Lets the form process pending messages before the status control is updated.
            Application.DoEvents();
            SplitStatusControl.UpdateItemCntByDate(itemCount, folderName, pstName);
        }

        public void SplitByYear_hideProgressBarEvent()
        {
            try
            {
                Application.DoEvents();
                // The report file name is appended directly; SplitYear makes the destination path
                // end with a backslash.
                SplitStatusControl.HideProgressBar(m_objCompareTable, m_DestinationPath + "ComparePST.csv");
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByYear    ->  SplitByYear_hideProgressBarEvent    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        public void updateLabels()
        {
            try
            {
                Application.DoEvents();
                // Reads the shared fields, so it shows whichever file, folder count and folder
                // name were set last.
                SplitStatusControl.UpdateLabelText(m_pstName, m_FolderCounter, m_FolderName);
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByYear    ->  updateLabels    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        public void updateProgressBarValue()
        {
            try
            {
                // Locks this instance so that two progress updates cannot run the forwarding call
                // at the same time.
                lock (this)
                {
                    Application.DoEvents();
                    SplitStatusControl.UpdateProgressBarValue(m_percent);
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByYear   -> updateProgressBarValue   -> " + ex.StackTrace + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Splits store/folder based on Year.
        /// </summary>
        /// <param name="f_destPSTPath"></param>
        /// <param name="f_bIsUnicode"></param>
        /// <param name="f_maxYear"></param>
        /// <param name="f_minYear"></param>
        /// <param name="f_objSourceStore"></param>
        /// <param name="objrdoSession"></param>
        public void SplitYear(string f_destPSTPath, bool f_bIsUnicode, string f_maxYear, string f_minYear, Redemption.RDOPstStore f_objSourceStore, Redemption.RDOSession objrdoSession)
        {
            int MinimumYear = 0;
            int MaximumYear = 0;

            try
            {
                try
                {
                    m_ObjSourceStore = f_objSourceStore;
                    m_objSourceRDOSession = objrdoSession;
                    Application.DoEvents();
                    // Parsing fails on empty or non-numeric text, and the catch then shows an
                    // alert and returns.
                    MaximumYear = Int32.Parse(f_maxYear);
                    MinimumYear = Int32.Parse(f_minYear);
                }
                catch (Exception)
                {
                    Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "Please select years for Split.", Choice.OK, IconType.ERROR);
                    return;
                }

                // Both counts include both ends of the range, so a minimum of 2018 and a maximum
                // of 2021 give 4. A minimum above the maximum gives zero or less, and the year
                // loop then runs no times.
                m_siNumBusy = ((MaximumYear - MinimumYear) + 1);
                m_itotalYearCnt = (MaximumYear - MinimumYear) + 1;
                m_DestinationPath = f_destPSTPath.EndsWith("\\") ? f_destPSTPath : f_destPSTPath + "\\";
                // Creates the destination folder, including any missing parents, before any year
                // file is opened in it.
                if (!Directory.Exists(m_DestinationPath))
                {
                    Directory.CreateDirectory(m_DestinationPath);
                }
                // Adds the number of folders below the root to m_iTotalFoldCnt.
                getFolderCount(m_ObjSourceStore.IPMRootFolder);
                // Prepares the compare table from the source tree before the year loop adds a
                // column for each year that has items.
                m_UtilFunctionControl.InitialiseDatatable(m_ObjSourceStore.IPMRootFolder, ref m_objCompareTable);
                Application.DoEvents();
                for (int i = MinimumYear; i <= MaximumYear; i++)
                {
                    // Reset per year so the folder tree and report column are created once for
                    // each year's file, on the first folder that has items for that year, and a
                    // year without items opens no store.
                    m_isFolderAdded = false;
                    m_DestPstStore = null;
                    m_FolderCounter = 0;
                    // The root folder is split on its own first, then each top-level folder
                    // together with its whole subtree, so each folder of the store is visited for
                    // each year, root included.
                    splitBySelYearOldFormatExec(m_ObjSourceStore.IPMRootFolder, m_ObjSourceStore.Name, f_bIsUnicode, Convert.ToString(i));

                    Redemption.RDOFolder startFolder = null;
                    // Redemption folder and item collections are indexed from 1, so the loops here
                    // run from 1 to Count inclusive.
                    for (int itr = 1; itr <= m_ObjSourceStore.IPMRootFolder.Folders.Count; itr++)
                    {
                        startFolder = m_ObjSourceStore.IPMRootFolder.Folders[itr];
                        splitBySelYearOldFormat(startFolder, m_ObjSourceStore.Name, f_bIsUnicode, Convert.ToString(i));

                    }
                    // Only a year that found items has a store to finish: the year's compare table
                    // column is filled from the destination tree, and then the store is saved.
                    if (m_DestPstStore != null)
                    {
                        m_UtilFunctionControl.AddCountOfSubFolderForSingleCopy((Redemption.RDOFolder2)m_DestPstStore.IPMRootFolder, m_pstName, ref m_objCompareTable);
                        m_DestPstStore.Save();
                        // Remove has its own guard, so a failure there is only logged and the year
                        // still counts toward progress.
                        try
                        {
                            m_DestPstStore.Remove();
                        }
                        catch (Exception ex)
                        {
                            Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByYear   ->  findFolderThreadPool    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                        }
                    }
                    // For example, with 4 years, finishing the first gives 1 / 4 * 100 = 25,
                    // truncated to an int.
                    m_iyearCnt++;
                    float Percent = ((float)m_iyearCnt / (float)m_itotalYearCnt) * 100;
                    m_percent = (int)Percent;
                    this.percentEvent();
                }
                // Closes the destination session opened for the last folder with items; earlier
                // sessions are logged off in splitBySelYearOldFormatExec when the next one opens.
                m_objRDOSession.Logoff();
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByYear    ->  splitByYearlyOldFormat    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
            finally
            {
                // The finally block runs on success, after a logged exception and after the early
                // return on a bad year. In each case the bar is set to 100 percent, the hide event
                // hands the compare table and report path to SplitStatus, and the completion alert
                // is shown.
                m_percent = 100;
                this.percentEvent();
                HideProgressBarEvent();
                Util.ShowAlert("PrinoVex Software", "PrinoVex Split PST", "The splitting process is completed.", Choice.OK, IconType.INFORMATION);
                if (EnableHelpDelegate != null)
                    EnableHelpDelegate();
            }
        }

        /// <summary>
        /// Counts every folder below startFolder depth first, excluding the start folder itself,
        /// and adds the total to m_iTotalFoldCnt. An exception is logged and stops the count only
        /// at the level where it happened.
        /// </summary>
        private void getFolderCount(Redemption.RDOFolder startFolder)
        {
            try
            {
                Application.DoEvents();
                foreach (Redemption.RDOFolder Folder in startFolder.Folders)
                {
                    m_iTotalFoldCnt++;
                    if (Folder.Folders.Count > 0)
                    {
                        getFolderCount(Folder);
                    }
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByYear    ->  getFolderCount    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Split mail by selected year. 
        /// </summary>
        /// <param name="f_startFolder">Start folder value</param>
        /// <param name="f_storeName">Current Store Name</param>
        /// <param name="f_bIsUnicode">Output PST type</param>
        /// <param name="f_currYear">Year to split</param>
        private void splitBySelYearOldFormatExec(Redemption.RDOFolder f_startFolder, string f_storeName, bool f_bIsUnicode, string f_currYear)
        {
            // Handles one folder for one year. It filters the folder's items to that calendar
            // year; when any match, it opens the year file, copies the source folder tree into it
            // the first time in that year, finds the matching destination folder and copies each
            // matching item there. Folders without matches only update the label. Both try levels
            // log and swallow exceptions, so a failing folder does not stop the walk over the rest
            // of the tree.
            try
            {
                string destm = "";
                int i = 0;

                try
                {
                    string yStartDate = null;
                    string yEndDate = null;
                    Redemption.RDOFolder folder;
                    // Covers the whole calendar year, with both ends included.
                    yStartDate = f_currYear + "-01-01 00:00:00";
                    yEndDate = f_currYear + "-12-31 23:59:59";

                    folder = f_startFolder;
                    // Counted before any filtering, so folders without items for the year are
                    // counted too.
                    m_FolderCounter++;

                    m_FolderName = folder.Name;

                    Redemption.RDOItems objItems = folder.Items;
                    Redemption.RDOItems restricted;
                    Redemption.RDOMail objRDOMail = null;
                    string fieldName = null;
                    int j;
                    // The date field depends on the folder's default item type so that the filter
                    // fits what the folder holds; any type not listed, such as mail or notes, is
                    // filtered by ReceivedTime.
                    switch (folder.DefaultItemType)
                    {
                        case (int)rdoItemType.olAppointmentItem:
                            fieldName = "Start";
                            break;
                        case (int)rdoItemType.olTaskItem:
                            fieldName = "StartDate";
                            break;
                        case (int)rdoItemType.olContactItem:
                            fieldName = "CreationTime";
                            break;
                        case (int)rdoItemType.olJournalItem:
                            fieldName = "Start";
                            break;

                        default:
                            fieldName = "ReceivedTime";
                            break;
                    }
                    // For 2019 on a mail folder, the filter is ReceivedTime >= '2019-01-01
                    // 00:00:00' and ReceivedTime <= '2019-12-31 23:59:59'.
                    restricted = objItems.Restrict(fieldName + " >= '" + yStartDate + "' and " + fieldName + " <= '" + yEndDate + "'");
                    if (restricted.Count > 0)
                    {
                        m_pstName = "pst_" + f_currYear;
                        destm = m_DestinationPath + m_pstName + ".pst";
                        // A new session and store are opened for each folder that has items, all
                        // pointing at the same year's file; the previous session is logged off
                        // first.
                        if (m_objRDOSession != null)
                        {
                            m_objRDOSession.Logoff();
                        }
                        m_objRDOSession = new RDOSessionClass();

                        // The Unicode flag chooses the store format passed to LogonPstStore for
                        // the year file.
                        if (f_bIsUnicode)
                        {
                            m_DestPstStore = m_objRDOSession.LogonPstStore(destm, Redemption.rdoStoreType.olStoreUnicode, m_pstName, null, null);
                        }
                        else
                        {
                            m_DestPstStore = m_objRDOSession.LogonPstStore(destm, Redemption.rdoStoreType.olStoreANSI, m_pstName, null, null);
                        }

                        // This step must run before findFolderThreadPool below, because addFolders
                        // overwrites m_ObjDestFolder while it builds the tree, and the lookup then
                        // sets the field to this folder's copy.
                        if (!m_isFolderAdded)
                        {
                            addFolders(m_ObjSourceStore.IPMRootFolder, (Redemption.RDOFolder2)m_DestPstStore.IPMRootFolder);
                            m_objCompareTable.Columns.Add(m_pstName, typeof(System.Int32));
                            m_isFolderAdded = true;
                        }
                        // Raised here with the new file name and again after the branch, so the
                        // label shows the file before copying starts.
                        this.labelUpdate();
                        Redemption.RDOFolder2 queueFolder = (Redemption.RDOFolder2)folder;
                        // Maps the source folder path into the year file, creating any missing
                        // folders, and keeps the result in m_ObjDestFolder for the copies below.
                        m_ObjDestFolder = (Redemption.RDOFolder2)findFolderThreadPool(m_objRDOSession, queueFolder, m_DestPstStore.Name, m_pstName, queueFolder.FolderPath, m_objSourceRDOSession);

                        for (j = 1; j <= restricted.Count; j++)
                        {
                            // m_demoCnt starts at 1 and grows before each copy, so without the
                            // full version only 50 items are copied in the whole run, across all
                            // years and folders. After that, each folder's loop stops at its first
                            // item.
                            if (!Util.IsFullVersion() && m_demoCnt > 50)
                            {
                                break;
                            }
                            else
                            {
                                m_demoCnt++;
                            }
                            try
                            {
                                // If the lookup fails, the item is logged and skipped.
                                objRDOMail = restricted[j];
                            }
                            catch (Exception ex)
                            {
                                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByyear    ->  splitBySelYearOldFormatExec" + ex.StackTrace + Environment.NewLine + ex.Message);
                                continue;
                            }
                            copyMail(objRDOMail, m_ObjDestFolder);
                            // i is the running count for this folder only and is sent with the
                            // destination folder name and the file name.
                            i = i + 1;
                            this.itemCountByYearEvent(i, m_ObjDestFolder.Name, m_pstName);
                        }
                    }
                    else
                    {
                        // Still sets the file name so the label names the year being searched, and
                        // marks the folder as having no items for that year.
                        m_pstName = "pst_" + f_currYear;
                        m_FolderName = "No Mails For " + m_FolderName;
                    }
                    this.labelUpdate();
                }
                catch (Exception e)
                {
                    Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByyear    ->  splitBySelDateOldFormat    ->  " + e.StackTrace + Environment.NewLine + e.Message);
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByYear    ->  splitBySelYearOldFormat    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Method is used to recursively call method to split store on selected year.
        /// </summary>
        /// <param name="f_startFolder">Start folder value</param>
        /// <param name="f_storeName">Current Store Name</param>
        /// <param name="f_bIsUnicode">Output PST type</param>
        /// <param name="f_currYear">Year to split</param>
        private void splitBySelYearOldFormat(Redemption.RDOFolder f_startFolder, string f_storeName, bool f_bIsUnicode, string f_currYear)
        {
            // Walks the tree in pre-order: the folder itself is split first, then each subfolder
            // with its own subtree, all for the same year. An exception here is logged and ends
            // the walk over only this folder's remaining subfolders; callers go on with their next
            // folder.
            try
            {
                Redemption.RDOFolder objSubFolder = null;
                splitBySelYearOldFormatExec(f_startFolder, f_storeName, f_bIsUnicode, f_currYear);
                for (int itr = 1; itr <= f_startFolder.Folders.Count; itr++)
                {
                    objSubFolder = f_startFolder.Folders[itr];
                    splitBySelYearOldFormat(objSubFolder, f_storeName, f_bIsUnicode, f_currYear);
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByyear    ->  splitBySelyearOldFormat    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }

        }

        /// <summary>
        /// Method is used to import the Root folder of destination PST file recursively from source PST file.
        /// </summary>
        /// <param name="f_startFolder">Start folder value from source</param>
        /// <param name="f_destRootFolder">Start folder value from destination</param>
        public void addFolders(Redemption.RDOFolder f_startFolder, Redemption.RDOFolder2 f_destRootFolder)
        {
            // Copies the folder structure, without items, from the source folder into the
            // destination folder and recurses into any folder that has children. Each created
            // folder is stored in m_ObjDestFolder and then serves as the parent for its own
            // children, so the field holds the last folder created when the method returns.
            try
            {
                string folderName;
                // Removes any folders already in the destination root, from the last one back, so
                // the copied tree does not add to an earlier one.
                for (int itr = f_destRootFolder.Folders.Count; itr >= 1; itr--)
                {
                    // Deleting from the end keeps the lower 1-based indices valid while the count
                    // shrinks.
                    f_destRootFolder.Folders[itr].Delete();
                }
                foreach (Redemption.RDOFolder subFolder in f_startFolder.Folders)
                {
                    folderName = subFolder.Name;
                    // Names are decoded with the same three replacements that findFolderThreadPool
                    // uses when it creates a missing folder.
                    folderName = folderName.Replace("%25", "%");
                    folderName = folderName.Replace("%2F", "/");
                    folderName = folderName.Replace("%5C", "\\");
                    // The kind of folder created follows the source folder's default item type, so
                    // the copy can hold the same items; any other type gets an Inbox-kind folder.
                    switch (subFolder.DefaultItemType)
                    {
                        case (int)rdoItemType.olMailItem:
                            m_ObjDestFolder = (Redemption.RDOFolder2)f_destRootFolder.Folders.Add(folderName, Redemption.rdoDefaultFolders.olFolderInbox);
                            break;
                        case (int)rdoItemType.olAppointmentItem:
                            m_ObjDestFolder = (Redemption.RDOFolder2)f_destRootFolder.Folders.Add(folderName, Redemption.rdoDefaultFolders.olFolderCalendar);

                            break;
                        case (int)rdoItemType.olContactItem:
                            m_ObjDestFolder = (Redemption.RDOFolder2)f_destRootFolder.Folders.Add(folderName, Redemption.rdoDefaultFolders.olFolderContacts);
                            break;
                        case (int)rdoItemType.olTaskItem:
                            m_ObjDestFolder = (Redemption.RDOFolder2)f_destRootFolder.Folders.Add(folderName, Redemption.rdoDefaultFolders.olFolderTasks);
                            break;
                        case (int)rdoItemType.olJournalItem:
                            m_ObjDestFolder = (Redemption.RDOFolder2)f_destRootFolder.Folders.Add(folderName, Redemption.rdoDefaultFolders.olFolderJournal);
                            break;
                        case (int)rdoItemType.olNoteItem:
                            m_ObjDestFolder = (Redemption.RDOFolder2)f_destRootFolder.Folders.Add(folderName, Redemption.rdoDefaultFolders.olFolderNotes);
                            break;
                        default:
                            // Only this branch is guarded: if its Add fails, the failure is logged
                            // and the loop goes on with the next source folder.
                            try
                            {
                                m_ObjDestFolder = (Redemption.RDOFolder2)f_destRootFolder.Folders.Add(folderName, Redemption.rdoDefaultFolders.olFolderInbox);
                            }
                            catch (Exception exadd)
                            {
                                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByYear   ->  addFolders    ->  " + exadd.StackTrace + Environment.NewLine + exadd.Message);
                            }

                            break;
                    }
                    // Recurses with m_ObjDestFolder, the folder just created, as the new
                    // destination parent.
                    if (subFolder.Folders.Count > 0)
                    {
                        addFolders(subFolder, m_ObjDestFolder);
                    }
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByDate    ->  addFolders    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }

        /// <summary>
        /// Find/Create folder path based on destination store provided.
        /// </summary>
        /// <param name="rdoSession"></param>
        /// <param name="rdoSourceFolder"></param>
        /// <param name="sourceStoreName"></param>
        /// <param name="destStoreName"></param>
        /// <param name="folderPath"></param>
        /// <param name="rdoSourceSession"></param>
        /// <returns></returns>
        internal Redemption.RDOFolder findFolderThreadPool(Redemption.RDOSession rdoSession, Redemption.RDOFolder2 rdoSourceFolder, string sourceStoreName, string destStoreName, string folderPath, Redemption.RDOSession rdoSourceSession)
        {
            // Resolves a source folder path inside the destination session one segment at a time,
            // creating each missing folder under the previous one, and returns the last folder.
            // The store name in the path is replaced by destStoreName, and
            // splitBySelYearOldFormatExec passes the year file name there. For example, the source
            // path \\Store\Inbox\Work with pst_2019 gives the segments pst_2019, Inbox and Work,
            // looked up as \\pst_2019\, \\pst_2019\Inbox\ and \\pst_2019\Inbox\Work\.
            Redemption.RDOFolder folder = null;
            Redemption.RDOFolder startFolder = null;
            string sourceFolderPath = null;
            string temp = null;
            int type = 0;
            try
            {
                Application.DoEvents();
                Redemption.RDOFolder parentFolder = null;
                string path = @"\\";
                string[] subFolders = null;
                // Leading backslashes are removed so the first segment is the store name; a path
                // with no further backslash maps to the store root alone.
                folderPath = folderPath.TrimStart(new char[] { '\\' });
                sourceFolderPath = folderPath;
                if (folderPath.IndexOf('\\') > 0)
                {
                    // Keeps everything from the first backslash on, so only the store name is
                    // swapped.
                    folderPath = destStoreName + folderPath.Substring(folderPath.IndexOf('\\'));
                }
                else
                {
                    folderPath = destStoreName;
                }
                subFolders = folderPath.Split(new char[] { '\\' });

                for (int i = 0; i < subFolders.Length; i++)
                {
                    Application.DoEvents();
                    folder = null;
                    // path grows by one segment on each pass and ends with a backslash, as in
                    // \\pst_2019\Inbox\.
                    path = path + subFolders[i] + @"\";
                    try
                    {
                        Application.DoEvents();
                        // Rebuilds the same folder level under the source store's name, so that
                        // \\pst_2019\Inbox\ becomes \\ plus the source store name plus \Inbox.
                        // This is used to read the default item type for a folder that may have to
                        // be created.
                        temp = path.TrimStart(new char[] { '\\' });
                        if (temp.IndexOf('\\') < 0)
                        {
                            sourceFolderPath = @"\\" + m_ObjSourceStore.Name;
                        }
                        else
                        {
                            temp = temp.Substring(temp.IndexOf('\\'));
                            sourceFolderPath = @"\\" + m_ObjSourceStore.Name + temp;
                        }
                        sourceFolderPath = sourceFolderPath.TrimEnd(new char[] { '\\' });
                        Application.DoEvents();
                        // If this lookup or the type read fails, the catch falls back to the
                        // default item type of the folder being copied.
                        startFolder = rdoSourceSession.GetFolderFromPath(sourceFolderPath);
                        type = startFolder.DefaultItemType;
                    }
                    catch
                    { type = rdoSourceFolder.DefaultItemType; }
                    try
                    {
                        // Whether the lookup throws, which is logged, or returns null, folder
                        // stays null and is created below.
                        folder = rdoSession.GetFolderFromPath(path);
                    }
                    catch (Exception ex)
                    {
                        Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByDate    ->  findFolderThreadPool    ->  " + ex.StackTrace + Environment.NewLine + ex.Message);
                    }

                    // parentFolder is still null at the first segment, so the store root has to be
                    // found by path there; later segments are created under the folder resolved
                    // one step before.
                    if (folder == null)
                    {
                        string tempFolderName = subFolders[i].Replace("%2F", "/");
                        tempFolderName = tempFolderName.Replace("%25", "%");
                        tempFolderName = tempFolderName.Replace("%5C", "\\");
                        // The created folder's kind follows the type found above; an unlisted type
                        // passes null as the kind.
                        switch (type)
                        {
                            case (int)rdoItemType.olMailItem:
                                folder = parentFolder.Folders.Add(tempFolderName, Redemption.rdoDefaultFolders.olFolderInbox);
                                break;
                            case (int)rdoItemType.olAppointmentItem:
                                folder = parentFolder.Folders.Add(tempFolderName, Redemption.rdoDefaultFolders.olFolderCalendar);
                                break;
                            case (int)rdoItemType.olContactItem:
                                folder = parentFolder.Folders.Add(tempFolderName, Redemption.rdoDefaultFolders.olFolderContacts);
                                break;
                            case (int)rdoItemType.olTaskItem:
                                folder = parentFolder.Folders.Add(tempFolderName, Redemption.rdoDefaultFolders.olFolderTasks);
                                break;
                            case (int)rdoItemType.olJournalItem:
                                folder = parentFolder.Folders.Add(tempFolderName, Redemption.rdoDefaultFolders.olFolderJournal);
                                break;
                            case (int)rdoItemType.olNoteItem:
                                folder = parentFolder.Folders.Add(tempFolderName, Redemption.rdoDefaultFolders.olFolderNotes);
                                break;
                            default:
                                folder = parentFolder.Folders.Add(tempFolderName, null);
                                break;
                        }
                    }
                    // Each resolved or created folder becomes the parent for the next segment, and
                    // the last one is returned.
                    parentFolder = folder;
                }
            }
            catch (Exception e)
            {
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByDate    ->  findFolderThreadPool    ->  " + e.StackTrace + Environment.NewLine + e.Message);
                // Unlike the other methods here, this one rethrows the error, so the catch in
                // splitBySelYearOldFormatExec logs it and skips that folder's items.
                throw e;
            }
            return folder;
        }

        /// <summary>
        /// Method is used to copy a single mail from source to destination available in destination PST file.
        /// </summary>
        /// <param name="rdoMail">Source RDO Mail</param>
        /// <param name="objDestFolder">Destination Folder</param>
        private void copyMail(Redemption.RDOMail rdoMail, Redemption.RDOFolder2 objDestFolder)
        {
            // Items of the listed classes are copied directly with CopyTo. Any other class,
            // including a listed class with a suffix such as IPM.Note.SMIME, goes through an MSG
            // file: it is saved, then imported into a new item of the destination folder's default
            // type and saved there.
            try
            {
                if ((rdoMail.MessageClass != "IPM.Note") && (rdoMail.MessageClass != "IPM.Appointment") && (rdoMail.MessageClass != "IPM.Task") && (rdoMail.MessageClass != "IPM.TaskRequest.Accept") && (rdoMail.MessageClass != "IPM.TaskRequest.Decline") && (rdoMail.MessageClass != "IPM.TaskRequest") && (rdoMail.MessageClass != "IPM.TaskRequest.Update") && (rdoMail.MessageClass != "IPM.Contact"))
                {
                    // The same temporary file in the startup folder is overwritten for each item,
                    // and deleted once imported.
                    string strTemporaryPath = Application.StartupPath + "\\import.msg";
                    rdoMail.SaveAs(strTemporaryPath, Redemption.rdoSaveAsType.olMSG);
                    Redemption.RDOMail rdCopyMail;
                    rdCopyMail = objDestFolder.Items.Add(objDestFolder.DefaultItemType);
                    rdCopyMail.Import(strTemporaryPath, Redemption.rdoSaveAsType.olMSG);
                    rdCopyMail.Save();
                    File.Delete(strTemporaryPath);
                }
                else
                {
                    rdoMail.CopyTo(objDestFolder);
                }
            }
            catch (Exception e)
            {
                // Any failure is logged and not rethrown, so the caller moves on to the next item.
                Message.objLogFile.Error(DateTime.Now.ToString() + "SplitByDate    ->  copyMail    ->  " + e.StackTrace + Environment.NewLine + e.Message);
            }
        }
    }
}
