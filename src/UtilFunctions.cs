/*
 * Helpers over Redemption RDO objects for PST folder trees, plus a date-time formatter. The
 * compare table is shared state: InitialiseDatatable gives it FolderName, FolderPath and Source
 * PST columns and one row per source folder keyed on a normalized path.
 * AddCountOfSubFolderForSingleCopy later walks another tree and writes item counts into the column
 * named by folderPSTName on rows with matching keys, so both sides must build keys alike.
 * GetFolderCount adds into m_iTotalFoldCnt, and DeleteAndCreateSearchFolder rebuilds a search
 * folder. Errors are logged through Message.objLogFile, not thrown, and Application.DoEvents lets
 * pending UI messages run during long walks.
 */
#region Namespace Declaration

using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

using Redemption;
using log4net;

#endregion

namespace BrabeLor
{
    /// <summary>
    /// This Class provides all the Redemption Linked general usable functions
    /// </summary>
    public class UtilFunctions
    {

        #region VARIABLE(S)
        /// <summary>
        /// Running total for GetFolderCount. This class never resets it, so a caller counting a
        /// second store must set it to 0 first.
        /// </summary>
        internal int m_iTotalFoldCnt = 0;
        #endregion
        
           #region Public Function(s)

        /// <summary>
        /// default constructor
        /// </summary>
        public UtilFunctions()
        {
            // Loads log4net settings from the application configuration each time an instance is
            // created.
            log4net.Config.XmlConfigurator.Configure();
        }

        #endregion

        #region Internal Function(s)

        /// <summary>
        /// Method to create date-time string according to the format supplied.
        /// </summary>
        /// <param name="p_iDay">The Day</param>
        /// <param name="p_iMonth">The Month</param>
        /// <param name="p_iSec">The Second</param>
        /// <param name="p_iMin">The Minute</param>
        /// <param name="p_iHr">The Hour</param>
        /// <param name="p_iYear">The Year</param>
        /// <returns>The resulting date-time string</returns>
        internal string createDateTime(int p_iDay, int p_iMonth, int p_iSec, int p_iMin, int p_iHr, int p_iYear)
        {
            // Arguments arrive in day, month, second, minute, hour, year order and come out as
            // year-month-day hour:minute:second. Month, day, hour and minute below 10 get a
            // leading zero; the year is written unpadded.
            int iDay = 0;
            int iMonth = 0;
            int iHr = 0;
            int iMin = 0;
            int iSec = 0;
            int iDec = 0;
            string sSec = "";
            string sDay = "";
            string sMonth = "";
            string sHr = "";
            string sMin = "";
            string sYear = string.Empty;
            string sRetStr = "";

            try
            {
                iDay = p_iDay;
                iMonth = p_iMonth;
                iSec = p_iSec;
                iMin = p_iMin;
                iHr = p_iHr;
                sYear = p_iYear.ToString();
                Application.DoEvents();
                if (iHr < 10)
                {
                    sHr = "0" + iHr.ToString();
                }
                else
                {
                    sHr = iHr.ToString();
                }
                if (iMin < 10)
                {
                    sMin = "0" + iMin.ToString();
                }
                else
                {
                    sMin = iMin.ToString();
                }
                // Seconds are written one lower than given: 30 becomes "29", 10 becomes "09", and
                // both 1 and 0 become "00".
                if (iSec > 0)
                {
                    iDec = iSec - 1;
                    if (iDec < 10)
                    {
                        sSec = "0" + iDec.ToString();
                    }
                    else
                    {
                        sSec = iDec.ToString();
                    }
                }
                else
                {
                    iDec = iSec;
                    sSec = "0" + iDec.ToString();
                }

                if (iDay < 10)
                {
                    sDay = "0" + iDay.ToString();
                }
                else
                {
                    sDay = iDay.ToString();
                }
                if (iMonth < 10)
                {
                    sMonth = "0" + iMonth.ToString();
                }
                else
                {
                    sMonth = iMonth.ToString();
                }
                Application.DoEvents();

                sRetStr = string.Format("{0}-{1}-{2} {3}:{4}:{5}", sYear, sMonth, sDay, sHr, sMin, sSec);
            }
            catch (Exception ex)
            {
                // On any exception the error is logged and the empty string set at the start is
                // returned.
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "UtilFunctions    ->  createDateTime    ->  " +
                              ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
            return sRetStr;
        }

        /// <summary>
        /// Gets the total number of folders in the open PST File
        /// </summary>
        /// <param name="startFolder">The starting/base folder in the store</param>
        internal void GetFolderCount(RDOFolder startFolder)
        {

            try
            {
                Application.DoEvents();
                // Counts every descendant of startFolder but not startFolder itself; a root with
                // two children, one of which has three children, adds 5.
                foreach (RDOFolder folderObj in startFolder.Folders)
                {
                    m_iTotalFoldCnt++;
                    if (folderObj.Folders.Count > 0)
                    {
                        // An exception ends only the loop at that level, after logging, and counts
                        // already added stay in the total.
                        this.GetFolderCount(folderObj);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "UtilFunctions    ->  GetFolderCount    ->  " +
                              ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// This method deletes any existing search folder by the given name and
        /// create a new one for searchua
        /// </summary>
        /// <param name="searchFolderName">The name for search folder</param>
        /// <param name="objSourceStore">PST Store in which the search folder needs to be created</param>
        /// <returns>Returns a Search Folder Object if success otherwise null</returns>
        internal RDOSearchFolder DeleteAndCreateSearchFolder(string searchFolderName, RDOPstStore objSourceStore)
        {
            RDOSearchFolder searchFolderObj = null;
            try
            {
                //  Delete all existing search folders
                foreach (RDOFolder objFolder in objSourceStore.SearchRootFolder.Folders)
                {
                    try
                    {
                        // Contains is a substring test, so a name of "Results" also deletes a
                        // folder named "Old Results 2". A folder that fails to delete is skipped
                        // silently.
                        if (objFolder.Name.Contains(searchFolderName))
                        {
                            objFolder.Delete();
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                //  Create Search folder and return, only works with PST stores
                RDOFolder objRootFolderSearch = objSourceStore.SearchRootFolder;
                Application.DoEvents();

                // The second argument is passed as null. On any failure in this method the result
                // is null, so callers must check it.
                searchFolderObj = objRootFolderSearch.Folders.AddSearchFolder(searchFolderName, null);
            }
            catch (Exception objException)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "UtilFunctions    ->  DeleteAndCreateSearchFolder    ->  " +
                              objException.StackTrace + System.Environment.NewLine + objException.Message);
                searchFolderObj = null;
            }

            return searchFolderObj;
        }

        /// <summary>
        /// This function adds the folder item count to Compare Datatable
        /// </summary>
        /// <param name="objFolder">Outlook Folder object</param>
        /// <param name="folderPSTName">Name of the PST File associated with Outlook Folder</param>
        /// <param name="f_objCompareTable">Reference Compare Datatable Object</param>
        internal void AddCountOfSubFolderForSingleCopy(RDOFolder2 objFolder, string folderPSTName, ref DataTable f_objCompareTable)
        {
            try
            {
                Application.DoEvents();
                // The starting folder is recorded first, then each child. A child with subfolders
                // is recorded again at the start of its own recursive call, which overwrites its
                // cell.
                addCountInCompareTable(objFolder, folderPSTName, ref f_objCompareTable);

                foreach (RDOFolder2 fold in objFolder.Folders)
                {
                    addCountInCompareTable(fold, folderPSTName, ref f_objCompareTable);
                    Application.DoEvents();
                    if (fold.Folders.Count > 0)
                    {
                        this.AddCountOfSubFolderForSingleCopy(fold, folderPSTName, ref f_objCompareTable);
                    }
                }
            }
            catch (Exception objException)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "SplitByYear    ->  addCountOfSubFolderForSingleCopy    ->  " +
                              objException.StackTrace + System.Environment.NewLine + objException.Message);
            }
        }

        /// <summary>
        /// This function adds the folder item count in the compare table to compare the result
        /// From source PST with the created target PSTs
        /// </summary>
        /// <param name="objfolder">Outlook Folder Object</param>
        /// <param name="folderPSTName">PST File Name</param>
        internal void addCountInCompareTable(RDOFolder2 objfolder, string folderPSTName, ref DataTable f_objCompareTable)
        {
            try
            {
                Application.DoEvents();

                // A null folder is ignored.
                if (objfolder == null)
                {
                    return;
                }
                Application.DoEvents();

                // Rebuilds the key that addCompareTableColumns uses: the leading store segment of
                // FolderPath is dropped, two backslashes are prefixed, and the last segment is
                // replaced with Name. FolderPath "\\Archive\Inbox\Clients" with Name "Clients"
                // becomes "\\\Inbox\Clients".
                string folderPath = objfolder.FolderPath;
                folderPath = folderPath.TrimStart('\\');
                string name = objfolder.Name;
                if (folderPath.IndexOf('\\') > 0)
                {
                    folderPath = folderPath.Substring(folderPath.IndexOf('\\'));
                    folderPath = "\\\\" + folderPath;
                    folderPath = folderPath.Substring(0, folderPath.LastIndexOf("\\"));
                    folderPath = folderPath + "\\" + name;
                }
                else
                {
                    // A path with no segment after the store name is the store root, keyed
                    // "\RootFolder" to match the row InitialiseDatatable adds.
                    folderPath = "\\RootFolder";
                }
                if (folderPath != string.Empty)
                {
                    // Newlines, commas and carriage returns become underscores, as in
                    // addCompareTableColumns, so keys built on both sides still match.
                    if (folderPath.Contains("\n"))
                    {
                        folderPath = folderPath.Replace("\n", "_");
                    }
                    if (folderPath.Contains(","))
                    {
                        folderPath = folderPath.Replace(",", "_");
                    }
                    if (folderPath.Contains("\r"))
                    {
                        folderPath = folderPath.Replace("\r", "_");
                    }
                }
                // Find needs the primary key set by InitialiseDatatable, and a folder with no
                // matching row is skipped. Assigning to a column named folderPSTName that does not
                // exist throws, which is caught and logged.
                DataRow Rw_currentRow = f_objCompareTable.Rows.Find(folderPath);
                if (Rw_currentRow != null)
                {
                    Rw_currentRow[folderPSTName] = objfolder.Items.Count;
                }
            }
            catch (Exception ex1)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "UtilFunction    ->  addCountInCompareTable    ->  " +
                              ex1.StackTrace + System.Environment.NewLine + ex1.Message);
            }
        }

        /// <summary>
        /// This function initialises the compare datatable before starting the process
        /// </summary>
        /// <param name="rootFolder">Root folder of source pst file</param>
        internal void InitialiseDatatable(RDOFolder rootFolder, ref DataTable f_objCompareTable)
        {
            try
            {
                Application.DoEvents();
                // The table must start without these columns. Adding a duplicate name throws, and
                // the rest of the initialisation is skipped after logging.
                f_objCompareTable.Columns.Add("FolderName", typeof(string));
                f_objCompareTable.Columns.Add("FolderPath", typeof(string));
                f_objCompareTable.Columns.Add("Source PST", typeof(int));
                // The root row is keyed "\RootFolder", the same key addCountInCompareTable builds
                // for a store root.
                f_objCompareTable.Rows.Add("RootFolder", "\\RootFolder", rootFolder.Items.Count);
                //  Create Primary Key so we do not add duplicates and we can search easily

                f_objCompareTable.PrimaryKey = new System.Data.DataColumn[] { f_objCompareTable.Columns[1] };
                Application.DoEvents();
                // Rows for all descendant folders are added only after the key is set, so a second
                // folder with the same normalized path throws instead of being added.
                addCompareTableColumns(rootFolder, ref f_objCompareTable);
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "UtilFunction    ->  populateTree    ->  " +
                              ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }
        #endregion

        #region Private Function(s)
        /// <summary>
        /// This function adds columns to the DataTable for checking
        ///     the result of System Search.
        /// </summary>
        /// <param name="f_objFolder">Redemption Folder to add columns for</param>
        private void addCompareTableColumns(RDOFolder f_objFolder, ref DataTable f_objCompareTable)
        {
            try
            {
                string folderPath, name;
                foreach (RDOFolder folder in f_objFolder.Folders)
                {
                    try
                    {
                        Application.DoEvents();
                        // The cast to RDOFolder2 exposes FolderPath. The key is built as in
                        // addCountInCompareTable but without its root check, so a path with no
                        // backslash after trimming makes Substring throw and that folder gets no
                        // row.
                        folderPath = ((RDOFolder2)folder).FolderPath;
                        name = folder.Name;
                        folderPath = folderPath.TrimStart('\\');
                        folderPath = folderPath.Substring(folderPath.IndexOf('\\'));
                        folderPath = "\\\\" + folderPath;
                        folderPath = folderPath.Substring(0, folderPath.LastIndexOf("\\"));
                        folderPath = folderPath + "\\" + folder.Name;
                        // The FolderName value gets the same underscore replacements as the key.
                        if (name != string.Empty)
                        {
                            if (name.Contains("\n"))
                            {
                                name = name.Replace("\n", "_");
                            }
                            if (name.Contains(","))
                            {
                                name = name.Replace(",", "_");
                            }
                            if (name.Contains("\r"))
                            {
                                name = name.Replace("\r", "_");
                            }
                        }
                        if (folderPath != string.Empty)
                        {
                            if (folderPath.Contains("\n"))
                            {
                                folderPath = folderPath.Replace("\n", "_");
                            }
                            if (folderPath.Contains(","))
                            {
                                folderPath = folderPath.Replace(",", "_");
                            }
                            if (folderPath.Contains("\r"))
                            {
                                folderPath = folderPath.Replace("\r", "_");
                            }
                        }
                        Application.DoEvents();

                        // A key clash, such as sibling folders named "a,b" and "a_b" that both
                        // normalize to "a_b", throws ConstraintException; the inner catch logs it
                        // and the walk goes on.
                        f_objCompareTable.Rows.Add(name, folderPath, folder.Items.Count);
                    }
                    catch (Exception ex)
                    {
                        Message.objLogFile.Error(System.DateTime.Now.ToString() + "UtilFunction    ->  addCompareTableColumns    ->  " +
                              ex.StackTrace + System.Environment.NewLine + ex.Message);
                    }
                    // Recursion runs outside the inner try, so subfolders are still visited when
                    // their parent's row could not be added.
                    if (folder.Folders.Count > 0)
                    {
                        addCompareTableColumns(folder, ref f_objCompareTable);
                        if (folder != null)
                        {
                            // Once its subtree is done, the runtime wrapper of a folder that had
                            // children is released; that folder object must not be used after this
                            // line.
                            if (System.Runtime.InteropServices.Marshal.IsComObject(folder)) System.Runtime.InteropServices.Marshal.ReleaseComObject(folder);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Message.objLogFile.Error(System.DateTime.Now.ToString() + "UtilFunction    ->  addCompareTableColumns    ->  " +
                              ex.StackTrace + System.Environment.NewLine + ex.Message);
            }
        }

        #endregion
    }
}
