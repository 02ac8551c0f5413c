// Stand-in for the Redemption COM library (MAPI access to Outlook .pst files), which these
// machines cannot run: a session holds the stores it logged on to.

using System;
using System.Collections.Generic;

namespace Redemption
{
    /// <summary>
    /// A MAPI session: opens store files and finds folders by path among its own stores.
    /// </summary>
    public class RDOSession
    {
        #region Variables

        /// <summary>
        /// Stores this session logged on to; Logoff empties it and RDOPstStore.Remove hides one.
        /// </summary>
        private readonly List<RDOPstStore> m_stores = new List<RDOPstStore>();

        #endregion

        #region Function(s)

        /// <summary>
        /// Opens the store file at Path, or writes a new empty one there when it is missing. A file
        /// already open in this process gives the same store.
        /// </summary>
        /// <param name="Path">Store file path</param>
        /// <param name="Format">rdoStoreType of a new file; null is Unicode</param>
        /// <param name="DisplayName">Name the store takes when given</param>
        /// <param name="Password">Not used</param>
        /// <param name="Encryption">Not used</param>
        /// <returns>The open store</returns>
        public RDOPstStore LogonPstStore(string Path, object Format = null, string DisplayName = null, object Password = null, object Encryption = null)
        {
            RDOPstStore objStore = RDOPstStore.Open(Path, Format, DisplayName);
            lock (m_stores)
            {
                m_stores.Add(objStore);
            }
            return objStore;
        }

        /// <summary>
        /// Resolves a path such as \\Store\Inbox\Sub, with or without a trailing backslash, where
        /// the first part is the name of a store of this session.
        /// </summary>
        /// <param name="Path">Folder path as RDOFolder2.FolderPath writes it</param>
        /// <returns>The folder; throws when there is none</returns>
        public RDOFolder GetFolderFromPath(string Path)
        {
            string[] arrParts = Path.Trim('\\').Split('\\');
            RDOFolder objFolder = null;
            lock (m_stores)
            {
                RDOPstStore objStore = m_stores.Find(p_store => !p_store.m_bRemoved && p_store.Name == RDOFolder.DecodeName(arrParts[0]));
                if (objStore != null)
                {
                    objFolder = objStore.IPMRootFolder;
                }
            }
            for (int i = 1; i < arrParts.Length && objFolder != null; i++)
            {
                objFolder = objFolder.FindChild(RDOFolder.DecodeName(arrParts[i]));
            }
            if (objFolder == null)
            {
                throw new ArgumentException("MAPI_E_NOT_FOUND: no folder " + Path);
            }
            return objFolder;
        }

        /// <summary>
        /// Ends the session: its stores can no longer be found through it.
        /// </summary>
        public void Logoff()
        {
            lock (m_stores)
            {
                m_stores.Clear();
            }
        }

        #endregion
    }

    /// <summary>
    /// The creatable session class.
    /// </summary>
    public class RDOSessionClass : RDOSession
    {
    }
}
