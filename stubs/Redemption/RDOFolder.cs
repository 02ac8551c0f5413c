// Stand-in for the Redemption COM library (MAPI access to Outlook .pst files), which these
// machines cannot run: folders of a store and their collections.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Redemption
{
    /// <summary>
    /// A folder: its items, its subfolders and the kind of item it holds.
    /// </summary>
    public class RDOFolder
    {
        #region Variables

        internal readonly RDOPstStore m_store;
        internal RDOFolder m_parent;
        internal readonly List<RDOFolder> m_folders = new List<RDOFolder>();
        internal readonly List<RDOMail> m_items = new List<RDOMail>();

        #endregion

        #region Properties

        /// <summary>
        /// Folder name as the user sees it.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Kind of item the folder holds (rdoItemType).
        /// </summary>
        public int DefaultItemType { get; internal set; }

        /// <summary>
        /// Subfolders, 1-based.
        /// </summary>
        public RDOFolders Folders
        {
            get { return new RDOFolders(this); }
        }

        /// <summary>
        /// Items, 1-based.
        /// </summary>
        public RDOItems Items
        {
            get { return new RDOItems(this, m_items); }
        }

        #endregion

        #region Constructor

        internal RDOFolder(RDOPstStore f_store, RDOFolder f_parent, string f_name, int f_itemType)
        {
            m_store = f_store;
            m_parent = f_parent;
            Name = f_name;
            DefaultItemType = f_itemType;
        }

        #endregion

        #region Function(s)

        /// <summary>
        /// Deletes the folder with its items and subfolders.
        /// </summary>
        public void Delete()
        {
            lock (m_parent.m_folders)
            {
                m_parent.m_folders.Remove(this);
            }
            m_store.Write();
        }

        /// <summary>
        /// Copies the folder, its items and its subfolders into the destination folder.
        /// </summary>
        /// <param name="f_destination">RDOFolder to copy into</param>
        public void CopyTo(object f_destination)
        {
            RDOFolder objDestination = (RDOFolder)f_destination;
            CopyInto(objDestination);
            objDestination.m_store.Write();
        }

        private void CopyInto(RDOFolder f_destination)
        {
            RDOFolder objCopy = f_destination.AddFolder(Name, DefaultItemType);
            foreach (RDOMail objMail in m_items.ToArray())
            {
                objCopy.m_items.Add(objMail.Clone(objCopy));
            }
            foreach (RDOFolder objFolder in m_folders.ToArray())
            {
                objFolder.CopyInto(objCopy);
            }
        }

        /// <summary>
        /// Adds a subfolder; a name already there is a collision, as in MAPI.
        /// </summary>
        internal RDOFolder AddFolder(string f_name, int f_itemType)
        {
            lock (m_folders)
            {
                if (FindChild(f_name) != null)
                {
                    throw new InvalidOperationException("MAPI_E_COLLISION: " + f_name);
                }
                RDOFolder objFolder = new RDOFolder2(m_store, this, f_name, f_itemType);
                m_folders.Add(objFolder);
                return objFolder;
            }
        }

        /// <summary>
        /// Subfolder of that name, or null.
        /// </summary>
        internal RDOFolder FindChild(string f_name)
        {
            lock (m_folders)
            {
                return m_folders.Find(p_folder => p_folder.Name == f_name);
            }
        }

        /// <summary>
        /// Path of the folder: \\ and the store name, then \ and each folder name below the root,
        /// with %, / and \ in a name written %25, %2F and %5C.
        /// </summary>
        internal string GetPath()
        {
            if (m_parent == null)
            {
                return "\\\\" + m_store.Name;
            }
            return m_parent.GetPath() + "\\" + Name.Replace("%", "%25").Replace("/", "%2F").Replace("\\", "%5C");
        }

        /// <summary>
        /// Reverses the escapes of GetPath in one part of a path.
        /// </summary>
        internal static string DecodeName(string f_part)
        {
            return f_part.Replace("%2F", "/").Replace("%5C", "\\").Replace("%25", "%");
        }

        /// <summary>
        /// Item type of a default folder kind (rdoDefaultFolders); anything else is mail.
        /// </summary>
        internal static int ItemTypeOf(object f_defaultFolder)
        {
            switch (f_defaultFolder == null ? 0 : Convert.ToInt32(f_defaultFolder))
            {
                case (int)rdoDefaultFolders.olFolderCalendar:
                    return (int)rdoItemType.olAppointmentItem;
                case (int)rdoDefaultFolders.olFolderContacts:
                    return (int)rdoItemType.olContactItem;
                case (int)rdoDefaultFolders.olFolderTasks:
                    return (int)rdoItemType.olTaskItem;
                case (int)rdoDefaultFolders.olFolderJournal:
                    return (int)rdoItemType.olJournalItem;
                case (int)rdoDefaultFolders.olFolderNotes:
                    return (int)rdoItemType.olNoteItem;
                default:
                    return (int)rdoItemType.olMailItem;
            }
        }

        /// <summary>
        /// Writes the folder as an element with its items and subfolders.
        /// </summary>
        internal void Write(XmlWriter f_writer, string f_elementName)
        {
            f_writer.WriteStartElement(f_elementName);
            f_writer.WriteAttributeString("name", Name);
            f_writer.WriteAttributeString("type", DefaultItemType.ToString());
            foreach (RDOMail objMail in m_items.ToArray())
            {
                objMail.Write(f_writer);
            }
            foreach (RDOFolder objFolder in m_folders.ToArray())
            {
                objFolder.Write(f_writer, "folder");
            }
            f_writer.WriteEndElement();
        }

        /// <summary>
        /// Reads the folder's name, type, items and subfolders from its element.
        /// </summary>
        internal void Read(XmlElement f_element)
        {
            if (f_element.HasAttribute("name"))
            {
                Name = f_element.GetAttribute("name");
            }
            if (f_element.HasAttribute("type"))
            {
                DefaultItemType = Convert.ToInt32(f_element.GetAttribute("type"));
            }
            foreach (XmlNode node in f_element.ChildNodes)
            {
                if (node.Name == "item")
                {
                    RDOMail objMail = new RDOMail(this, null);
                    objMail.Read((XmlElement)node);
                    m_items.Add(objMail);
                }
                else if (node.Name == "folder")
                {
                    RDOFolder objFolder = new RDOFolder2(m_store, this, "", 0);
                    objFolder.Read((XmlElement)node);
                    m_folders.Add(objFolder);
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// A folder with its path. Every folder the stand-in hands out is one.
    /// </summary>
    public class RDOFolder2 : RDOFolder
    {
        internal RDOFolder2(RDOPstStore f_store, RDOFolder f_parent, string f_name, int f_itemType)
            : base(f_store, f_parent, f_name, f_itemType)
        {
        }

        /// <summary>
        /// Path such as \\Store\Inbox\Sub; the root's is \\Store.
        /// </summary>
        public string FolderPath
        {
            get { return GetPath(); }
        }

        /// <summary>
        /// Makes the folder hold the item type of that default folder kind.
        /// </summary>
        /// <param name="f_defaultFolder">rdoDefaultFolders value</param>
        public void SetAsDefaultFolder(int f_defaultFolder)
        {
            DefaultItemType = ItemTypeOf(f_defaultFolder);
            m_store.Write();
        }
    }

    /// <summary>
    /// A search folder under the store's search root.
    /// </summary>
    public class RDOSearchFolder : RDOFolder2
    {
        internal RDOSearchFolder(RDOPstStore f_store, RDOFolder f_parent, string f_name)
            : base(f_store, f_parent, f_name, 0)
        {
        }
    }

    /// <summary>
    /// The subfolders of a folder. Enumeration walks a copy, so folders may be deleted meanwhile.
    /// </summary>
    public class RDOFolders : IEnumerable
    {
        private readonly RDOFolder m_folder;

        internal RDOFolders(RDOFolder f_folder)
        {
            m_folder = f_folder;
        }

        /// <summary>
        /// Number of subfolders.
        /// </summary>
        public int Count
        {
            get { return m_folder.m_folders.Count; }
        }

        /// <summary>
        /// Subfolder by 1-based index.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Index")]
        public RDOFolder this[object index]
        {
            get { return Item(index); }
        }

        /// <summary>
        /// Subfolder by 1-based index.
        /// </summary>
        public RDOFolder Item(object index)
        {
            lock (m_folder.m_folders)
            {
                return m_folder.m_folders[Convert.ToInt32(index) - 1];
            }
        }

        /// <summary>
        /// Adds a subfolder holding the item type of the default folder kind Type (none: mail).
        /// </summary>
        public RDOFolder Add(string Name, object Type = null)
        {
            RDOFolder objFolder = m_folder.AddFolder(Name, RDOFolder.ItemTypeOf(Type));
            m_folder.m_store.Write();
            return objFolder;
        }

        /// <summary>
        /// Adds a search folder.
        /// </summary>
        public RDOSearchFolder AddSearchFolder(string Name, object Type = null)
        {
            RDOSearchFolder objFolder = new RDOSearchFolder(m_folder.m_store, m_folder, Name);
            lock (m_folder.m_folders)
            {
                m_folder.m_folders.Add(objFolder);
            }
            m_folder.m_store.Write();
            return objFolder;
        }

        public IEnumerator GetEnumerator()
        {
            lock (m_folder.m_folders)
            {
                return m_folder.m_folders.ToArray().GetEnumerator();
            }
        }
    }
}
