// Stand-in for the Redemption COM library (MAPI access to Outlook .pst files), which these
// machines cannot run: the constants that the program passes to it.

namespace Redemption
{
    /// <summary>
    /// Kinds of item a folder holds by default (RDOFolder.DefaultItemType).
    /// </summary>
    public enum rdoItemType
    {
        olMailItem = 0,
        olAppointmentItem = 1,
        olContactItem = 2,
        olTaskItem = 3,
        olJournalItem = 4,
        olNoteItem = 5
    }

    /// <summary>
    /// Default folder kinds; RDOFolders.Add and RDOFolder2.SetAsDefaultFolder turn them into the
    /// folder's item type.
    /// </summary>
    public enum rdoDefaultFolders
    {
        olFolderInbox = 6,
        olFolderCalendar = 9,
        olFolderContacts = 10,
        olFolderJournal = 11,
        olFolderNotes = 12,
        olFolderTasks = 13
    }

    /// <summary>
    /// Store formats for RDOSession.LogonPstStore.
    /// </summary>
    public enum rdoStoreType
    {
        olStoreUnicode = 2,
        olStoreANSI = 3
    }

    /// <summary>
    /// File type for RDOMail.SaveAs and RDOMail.Import.
    /// </summary>
    public enum rdoSaveAsType
    {
        olMSG = 3
    }
}
