/*
 * Writes a DataTable to a text file as comma-separated lines: a header line of column names, then
 * one line per row, with DBNull cells left empty and %2F, %25 and %5C turned back into /, % and \
 * before each value is written.
 */
using System;
using System.Data;
using System.IO;

namespace BrabeLor
{
    public class CSVReport
    {
        public void CreateCSVfile(DataTable dtable, string strFilePath)
        {
            string v_strValue = null;
            // Opening with append set to false overwrites any file already at strFilePath.
            StreamWriter sw = new StreamWriter(strFilePath, false);
            // The writer is closed even when a write throws, so the report file is not left locked.
            try
            {
                int iColCount = dtable.Columns.Count;
                for (int i = 0; i < iColCount; i++)
                {
                    sw.Write(dtable.Columns[i]);

                    if (i < iColCount - 1)
                    {
                        sw.Write(",");
                    }
                }
                sw.Write(sw.NewLine);

                foreach (DataRow dr in dtable.Rows)
                {
                    for (int i = 0; i < iColCount; i++)
                    {
                        // A DBNull cell writes nothing, but the comma after it is still written,
                        // so every line keeps the header's field count.
                        if (!Convert.IsDBNull(dr[i]))
                        {
                            v_strValue = dr[i].ToString();
                            // %25 is decoded after %2F, so an input of "%252F" comes out as "%2F",
                            // not "/".
                            v_strValue = v_strValue.Replace("%2F", "/");
                            v_strValue = v_strValue.Replace("%25", "%");
                            v_strValue = v_strValue.Replace("%5C", "\\");
                            sw.Write(v_strValue);
                        }
                        if (i < iColCount - 1)
                        {
                            sw.Write(",");
                        }
                    }
                    sw.Write(sw.NewLine);
                }
            }
            finally
            {
                sw.Close();
            }
        }
    }
}
