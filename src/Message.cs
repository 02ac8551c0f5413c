using System.Windows.Forms;
using log4net;

namespace BrabeLor
{
    /// <summary>
    /// A class to hold general messages Splitting Pst.
    /// </summary>
    class Message
    {
        #region constants

        /// <summary>
        /// Company name.
        /// </summary>
        internal const string CompanyName = "PrinoVex Software";

        /// <summary>
        /// Product Name.
        /// </summary>       
        internal const string ProductName = "PrinoVex Split PST";

        /// <summary>
        /// Product version
        /// </summary>
        internal const string ProductVersion = "v4.1";
       
        /// <summary>
        /// Close message
        /// </summary>
        internal const string CloseMessage = "Are you sure, you want to close this wizard?";

        /// <summary>
        /// PST OPEN FILE FILTER.
        /// </summary>
        internal const string OpenFileFilter = @"Outlook Files .pst|*.pst";

        /// <summary>
        /// SELECT DATE TEXT
        /// </summary>
        internal const string SelectDate = "Select Date:";

        /// <summary>
        /// SUB SELECT DATE TEXT
        /// </summary>
        internal const string SelectSubDate = "By Date";

        /// <summary>
        /// SELECT SIZE TEXT
        /// </summary>
        internal const string SelectSize = "Select Size:";

        /// <summary>
        /// SUB SELECT SIZE TEXT
        /// </summary>
        internal const string SelectSubSize = "By Size";


        /// <summary>
        /// SELECT YEAR TEXT
        /// </summary>
        internal const string SelectYear = "Select Year:";

        /// <summary>
        /// SUB SELECT YEAR TEXT
        /// </summary>
        internal const string SelectSubYear = "By Year";

        /// <summary>
        /// SELECT SIZE TEXT
        /// </summary>
        internal const string SelectFolder = "Select Size:";

        /// <summary>
        /// SUB SELECT SIZE TEXT
        /// </summary>
        internal const string SelectSubFolder = "By Folder";

        /// <summary>
        /// For Outlook 2000/2002
        /// </summary>
        internal const string OldOutlookFormat = "MS Outlook 2000/2002";

        /// <summary>
        /// For Outlook 2003 and above
        /// </summary>
        internal const string NewOutlookFormat = "MS Outlook 2003/2007/2010";

        /// <summary>
        /// Open File
        /// </summary>
        internal const string SourceFileSelect = @"Please select PST file for split.";
           
        /// <summary>
        /// Destination File
        /// </summary>
        internal const string DestFileSelect = @"Please select destination folder to store result.";

        /// <summary>
        /// Demo Message
        /// </summary>
        internal const string DemoMsg = @"Demo version will split first 50 mails.";

        /// <summary>
        /// Outlook version error
        /// </summary>
        internal const string OutlookVersionError = @"Please install higher version of MS Outlook(2003/2007/2010) to use this feature";

        /// <summary>
        /// Destination path
        /// </summary>
        internal static string destinationPath = null;

        /// <summary>
        /// Split option
        /// </summary>
        internal static string splitOption = null;

        /// <summary>
        /// Split option label
        /// </summary>
        internal static string subSplitOptionLabel = null;

        /// <summary>
        /// Split option text
        /// </summary>
        internal static string subSplitOptionText = null;
    
        /// <summary>
        /// Folder name
        /// </summary>
        internal const string DestinationFolderName = "PrinoVex_SplitPST";
                
        /// <summary>
        /// CSV Report file
        /// </summary>
        internal const string CSVFile = "ComparePST.csv";              

        /// <summary>
        /// BEFORE DATE SEARCH FOLDER
        /// </summary>
        internal const string BeforeDateSearchFolder = "PrinoVex BeforeDate Search";

        /// <summary>
        /// AFTER DATE SEARCH FOLDER
        /// </summary>
        internal const string AfterDateSearchFolder = "PrinoVex AftereDate Search";  

        /// <summary>
        /// DemoVersion emails count
        /// </summary>
        internal const int DemoCount = 50;

        /// <summary>
        /// DemoVersion emails count with folder
        /// </summary>
        internal const int DemoCountForFolder = 10;

        /// <summary>
        /// Selected Split Option
        /// </summary>

        internal static string selectedSplit = null;

        /// <summary>
        ///  Log (Log4net)
        /// </summary>
        internal static ILog objLogFile = log4net.LogManager.GetLogger("FrmMain");

        /// <summary>
        /// To maintain the message info after split PST
        /// </summary>
        internal const string TempMailFolder = "Temp Mail";

        /// <summary>
        /// Date Message - Split by date
        /// </summary>
        internal const string DateMessage = "Allows the user to split the PST file by Specified Date.";

        /// <summary>
        /// Date Message - Split by year
        /// </summary>
        internal const string YearMessage = "Allows the user to split the PST file by Specified Year.";

        /// <summary>
        /// Date Message - Split by size
        /// </summary>
        internal const string SizeMessage = "Allows the user to split the PST file by Size(5MB to 10240MB(10GB)).";

        /// <summary>
        /// Date Message - Split by folder
        /// </summary>
        internal const string FolderMessage = "Splits the PST file by Folder.\nEach Folder is converted to a new PST file.";

        #endregion constants
    }
}
