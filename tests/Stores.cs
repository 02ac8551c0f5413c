using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Xml.Linq;

namespace SplitPST.Tests
{
    /// <summary>
    /// Writes source stores in the Redemption stand-in's file format and reads the stores a split
    /// wrote, straight from their files.
    /// </summary>
    internal static class Stores
    {
        /// <summary>
        /// Writes a store whose root holds the given items and folders; returns its path.
        /// </summary>
        public static string Write(string f_path, params string[] f_content)
        {
            File.WriteAllText(f_path, "<store name=\"Source\" format=\"unicode\"><folder name=\"Top of Personal Folders\" type=\"0\">" + string.Concat(f_content) + "</folder></store>");
            return f_path;
        }

        public static string Folder(string f_name, int f_type, params string[] f_content)
        {
            return "<folder name=\"" + SecurityElement.Escape(f_name) + "\" type=\"" + f_type + "\">" + string.Concat(f_content) + "</folder>";
        }

        /// <summary>
        /// An item with one date property ("yyyy-MM-dd HH:mm:ss") and a body of f_bodySize characters.
        /// </summary>
        public static string Item(string f_messageClass, string f_subject, string f_dateProperty, string f_date, int f_bodySize = 0)
        {
            return "<item MessageClass=\"" + f_messageClass + "\" Subject=\"" + f_subject + "\" " + f_dateProperty + "=\"" + f_date + "\">" + new string('x', f_bodySize) + "</item>";
        }

        public static string Mail(string f_subject, string f_date, int f_bodySize = 0)
        {
            return Item("IPM.Note", f_subject, "ReceivedTime", f_date, f_bodySize);
        }

        /// <summary>
        /// Subjects by folder path below the root ("Inbox/Sub"; the root itself is "").
        /// </summary>
        public static Dictionary<string, List<string>> Read(string f_path)
        {
            Dictionary<string, List<string>> folders = new Dictionary<string, List<string>>();
            readFolder(XDocument.Load(f_path).Root.Element("folder"), "", folders);
            return folders;
        }

        private static void readFolder(XElement f_folder, string f_path, Dictionary<string, List<string>> f_folders)
        {
            f_folders[f_path] = f_folder.Elements("item").Select(p_item => (string)p_item.Attribute("Subject")).ToList();
            foreach (XElement child in f_folder.Elements("folder"))
            {
                readFolder(child, (f_path == "" ? "" : f_path + "/") + (string)child.Attribute("name"), f_folders);
            }
        }
    }
}
