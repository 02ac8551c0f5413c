// Stand-in for the Redemption COM library (MAPI access to Outlook .pst files), which these
// machines cannot run. A store is one XML file of this stand-in's own (README.md shows its
// shape); every change is written to it at once, as MAPI does.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Redemption
{
    /// <summary>
    /// One open store file, shared by every session that logs on to the same path.
    /// </summary>
    public class RDOPstStore
    {
        #region Variables

        /// <summary>
        /// Date format of the file and of RDOItems.Restrict filters.
        /// </summary>
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        /// <summary>
        /// Stores open in this process, by full path; shared by worker threads.
        /// </summary>
        private static readonly Dictionary<string, RDOPstStore> s_openStores = new Dictionary<string, RDOPstStore>();

        private readonly string m_path;
        internal readonly bool m_bIsUnicode;
        internal bool m_bRemoved;

        #endregion

        #region Properties

        /// <summary>
        /// Display name; the first part of every folder path in the store.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Root of the store's folder tree.
        /// </summary>
        public RDOFolder IPMRootFolder { get; private set; }

        /// <summary>
        /// Parent of the store's search folders.
        /// </summary>
        public RDOFolder SearchRootFolder { get; private set; }

        /// <summary>
        /// Text encoding of the file: UTF-8 for Unicode stores, Windows-1252 for ANSI ones.
        /// </summary>
        internal Encoding TextEncoding
        {
            get { return m_bIsUnicode ? Encoding.UTF8 : Encoding.GetEncoding(1252); }
        }

        #endregion

        #region Constructor

        private RDOPstStore(string f_path, bool f_bIsUnicode, string f_name)
        {
            m_path = f_path;
            m_bIsUnicode = f_bIsUnicode;
            Name = f_name;
            IPMRootFolder = new RDOFolder2(this, null, "Top of Personal Folders", 0);
            SearchRootFolder = new RDOFolder2(this, null, "Search Root", 0);
        }

        #endregion

        #region Function(s)

        /// <summary>
        /// Gives the store open at f_path, or reads the file, or writes a new empty one.
        /// </summary>
        internal static RDOPstStore Open(string f_path, object f_format, string f_displayName)
        {
            string fullPath = Path.GetFullPath(LocalPath(f_path));
            lock (s_openStores)
            {
                RDOPstStore objStore;
                bool bChanged = false;
                if (!s_openStores.TryGetValue(fullPath, out objStore) || !File.Exists(fullPath))
                {
                    if (File.Exists(fullPath))
                    {
                        objStore = Read(fullPath);
                    }
                    else
                    {
                        bool bIsUnicode = f_format == null || Convert.ToInt32(f_format) != (int)rdoStoreType.olStoreANSI;
                        objStore = new RDOPstStore(fullPath, bIsUnicode, Path.GetFileNameWithoutExtension(fullPath));
                        bChanged = true;
                    }
                    s_openStores[fullPath] = objStore;
                }
                if (f_displayName != null && f_displayName != objStore.Name)
                {
                    objStore.Name = f_displayName;
                    bChanged = true;
                }
                if (bChanged)
                {
                    objStore.Write();
                }
                return objStore;
            }
        }

        /// <summary>
        /// The path with the program's "\" separators turned into this system's.
        /// </summary>
        internal static string LocalPath(string f_path)
        {
            return f_path.Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Writes the store to its file. Changes are written as they happen, so this only writes again.
        /// </summary>
        public void Save()
        {
            Write();
        }

        /// <summary>
        /// Closes the store: sessions no longer find it, and the next logon reads the file again.
        /// </summary>
        public void Remove()
        {
            lock (s_openStores)
            {
                RDOPstStore objStore;
                if (s_openStores.TryGetValue(m_path, out objStore) && objStore == this)
                {
                    s_openStores.Remove(m_path);
                }
                m_bRemoved = true;
            }
        }

        /// <summary>
        /// Writes the whole store to its file.
        /// </summary>
        internal void Write()
        {
            lock (this)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = TextEncoding;
                using (XmlWriter writer = XmlWriter.Create(m_path, settings))
                {
                    writer.WriteStartElement("store");
                    writer.WriteAttributeString("name", Name);
                    writer.WriteAttributeString("format", m_bIsUnicode ? "unicode" : "ansi");
                    IPMRootFolder.Write(writer, "folder");
                    SearchRootFolder.Write(writer, "search");
                    writer.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Reads a store file: its name and format, the root folder and the search root.
        /// </summary>
        private static RDOPstStore Read(string f_path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(f_path);
            XmlElement storeElement = document.DocumentElement;
            string name = storeElement.HasAttribute("name") ? storeElement.GetAttribute("name") : Path.GetFileNameWithoutExtension(f_path);
            RDOPstStore objStore = new RDOPstStore(f_path, storeElement.GetAttribute("format") != "ansi", name);
            if (storeElement["folder"] != null)
            {
                objStore.IPMRootFolder.Read(storeElement["folder"]);
            }
            if (storeElement["search"] != null)
            {
                objStore.SearchRootFolder.Read(storeElement["search"]);
            }
            return objStore;
        }

        #endregion
    }
}
