// Stand-in for the Redemption COM library (MAPI access to Outlook .pst files), which these
// machines cannot run: items and item collections.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace Redemption
{
    /// <summary>
    /// An item of any kind: its properties by name (MessageClass, Subject, SenderEmailAddress,
    /// ReceivedByName and the dates ReceivedTime, Start, StartDate, CreationTime) and its body.
    /// </summary>
    public class RDOMail
    {
        #region Variables

        private RDOFolder m_folder;
        private Dictionary<string, string> m_properties = new Dictionary<string, string>();
        private string m_body = "";

        #endregion

        #region Properties

        public string MessageClass
        {
            get { return GetProperty("MessageClass"); }
        }

        public string Subject
        {
            get { return GetProperty("Subject"); }
        }

        public string SenderEmailAddress
        {
            get { return GetProperty("SenderEmailAddress"); }
        }

        public string ReceivedByName
        {
            get { return GetProperty("ReceivedByName"); }
        }

        /// <summary>
        /// Received date; DateTime.MinValue when the item has none.
        /// </summary>
        public DateTime ReceivedTime
        {
            get { return GetDate("ReceivedTime") ?? DateTime.MinValue; }
        }

        /// <summary>
        /// Size in bytes of the item's properties and body in its store's encoding.
        /// </summary>
        public int Size
        {
            get
            {
                Encoding encoding = m_folder.m_store.TextEncoding;
                int iSize = encoding.GetByteCount(m_body);
                foreach (KeyValuePair<string, string> property in m_properties)
                {
                    iSize += encoding.GetByteCount(property.Key) + encoding.GetByteCount(property.Value);
                }
                return iSize;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// An empty item in f_folder, of message class f_messageClass when given.
        /// </summary>
        internal RDOMail(RDOFolder f_folder, string f_messageClass)
        {
            m_folder = f_folder;
            if (f_messageClass != null)
            {
                m_properties["MessageClass"] = f_messageClass;
            }
        }

        #endregion

        #region Function(s)

        /// <summary>
        /// Copies the item into the folder.
        /// </summary>
        /// <param name="f_folder">RDOFolder to copy into</param>
        public void CopyTo(object f_folder)
        {
            RDOFolder objFolder = (RDOFolder)f_folder;
            lock (objFolder.m_items)
            {
                objFolder.m_items.Add(Clone(objFolder));
            }
            objFolder.m_store.Write();
        }

        /// <summary>
        /// Writes the item alone to a file, which Import reads.
        /// </summary>
        public void SaveAs(string Path, object Type)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(RDOPstStore.LocalPath(Path), settings))
            {
                Write(writer);
            }
        }

        /// <summary>
        /// Replaces the item's class, properties and body with those of a file SaveAs wrote.
        /// </summary>
        public void Import(string Path, object Type)
        {
            XmlDocument document = new XmlDocument();
            document.Load(RDOPstStore.LocalPath(Path));
            m_properties = new Dictionary<string, string>();
            Read(document.DocumentElement);
        }

        /// <summary>
        /// Stores the item in its folder.
        /// </summary>
        public void Save()
        {
            lock (m_folder.m_items)
            {
                if (!m_folder.m_items.Contains(this))
                {
                    m_folder.m_items.Add(this);
                }
            }
            m_folder.m_store.Write();
        }

        /// <summary>
        /// A copy of the item belonging to f_folder, not yet added to it.
        /// </summary>
        internal RDOMail Clone(RDOFolder f_folder)
        {
            RDOMail objCopy = new RDOMail(f_folder, null);
            objCopy.m_properties = new Dictionary<string, string>(m_properties);
            objCopy.m_body = m_body;
            return objCopy;
        }

        /// <summary>
        /// Property value, or "" when the item has none.
        /// </summary>
        private string GetProperty(string f_name)
        {
            string value;
            return m_properties.TryGetValue(f_name, out value) ? value : "";
        }

        /// <summary>
        /// Date property, or null when the item has none.
        /// </summary>
        internal DateTime? GetDate(string f_name)
        {
            string value;
            if (!m_properties.TryGetValue(f_name, out value))
            {
                return null;
            }
            return DateTime.ParseExact(value, RDOPstStore.DateFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Writes the item as an element: properties as attributes, body as text.
        /// </summary>
        internal void Write(XmlWriter f_writer)
        {
            f_writer.WriteStartElement("item");
            foreach (KeyValuePair<string, string> property in m_properties)
            {
                f_writer.WriteAttributeString(property.Key, property.Value);
            }
            f_writer.WriteString(m_body);
            f_writer.WriteEndElement();
        }

        /// <summary>
        /// Reads properties and body from an item element.
        /// </summary>
        internal void Read(XmlElement f_element)
        {
            foreach (XmlAttribute attribute in f_element.Attributes)
            {
                m_properties[attribute.Name] = attribute.Value;
            }
            m_body = f_element.InnerText;
        }

        #endregion
    }

    /// <summary>
    /// The items of a folder, or those of them that a Restrict filter kept; 1-based.
    /// </summary>
    public class RDOItems
    {
        private readonly RDOFolder m_folder;
        private readonly List<RDOMail> m_items;

        /// <summary>
        /// A clause of a Restrict filter: Property op 'yyyy-MM-dd HH:mm:ss'.
        /// </summary>
        private static readonly Regex s_clause = new Regex(@"^\s*(\w+)\s*(<=|>=|<|>|=)\s*'([^']*)'\s*$");

        internal RDOItems(RDOFolder f_folder, List<RDOMail> f_items)
        {
            m_folder = f_folder;
            m_items = f_items;
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        [System.Runtime.CompilerServices.IndexerName("Index")]
        public RDOMail this[object index]
        {
            get { return Item(index); }
        }

        public RDOMail Item(object index)
        {
            lock (m_items)
            {
                return m_items[Convert.ToInt32(index) - 1];
            }
        }

        /// <summary>
        /// A new empty item of that item type (none: the folder's) in the folder; Save stores it.
        /// </summary>
        public RDOMail Add(object Type = null)
        {
            string[] arrClasses = { "IPM.Note", "IPM.Appointment", "IPM.Contact", "IPM.Task", "IPM.Activity", "IPM.StickyNote" };
            int iType = Type == null ? m_folder.DefaultItemType : Convert.ToInt32(Type);
            return new RDOMail(m_folder, iType >= 0 && iType < arrClasses.Length ? arrClasses[iType] : arrClasses[0]);
        }

        /// <summary>
        /// The items whose dates meet every clause of the filter: clauses Property op
        /// 'yyyy-MM-dd HH:mm:ss' joined by "and", op one of &lt; &lt;= &gt; &gt;= =. An item
        /// without that date does not match.
        /// </summary>
        public RDOItems Restrict(string Filter)
        {
            List<Match> clauses = new List<Match>();
            foreach (string clause in Regex.Split(Filter, @"\s+and\s+", RegexOptions.IgnoreCase))
            {
                Match match = s_clause.Match(clause);
                if (!match.Success)
                {
                    throw new ArgumentException("Unsupported filter: " + Filter);
                }
                clauses.Add(match);
            }
            List<RDOMail> kept = new List<RDOMail>();
            lock (m_items)
            {
                foreach (RDOMail objMail in m_items)
                {
                    if (clauses.TrueForAll(p_clause => Meets(objMail, p_clause)))
                    {
                        kept.Add(objMail);
                    }
                }
            }
            return new RDOItems(m_folder, kept);
        }

        private static bool Meets(RDOMail f_mail, Match f_clause)
        {
            DateTime? value = f_mail.GetDate(f_clause.Groups[1].Value);
            if (value == null)
            {
                return false;
            }
            int iCompare = value.Value.CompareTo(DateTime.ParseExact(f_clause.Groups[3].Value, RDOPstStore.DateFormat, CultureInfo.InvariantCulture));
            switch (f_clause.Groups[2].Value)
            {
                case "<":
                    return iCompare < 0;
                case "<=":
                    return iCompare <= 0;
                case ">":
                    return iCompare > 0;
                case ">=":
                    return iCompare >= 0;
                default:
                    return iCompare == 0;
            }
        }
    }
}
