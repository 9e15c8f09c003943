/*
 * Converts a resource file between its in-memory item list and text with one quoted key-value
 * entry per line. ToText writes the entries with escaped values, and FromText parses text line by
 * line with a regex, replacing the file's items only once every line has parsed. Read and Write
 * add UTF-8 file access around these. Escape and Unescape form the pair that lets quotes,
 * backslashes and newlines survive the quoted form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using com.quavanex.alsavel.codegen.Dialog.Model;

namespace com.quavanex.alsavel.codegen.Dialog.Resources
{
    /// <summary>
    /// Reading and writing of CATNls/CATRsc files: one `Key = "Value";` per line, `//` comments.
    /// </summary>
    public static class DLGResourceFileFormat
    {
        /// <summary>
        /// The key has no whitespace, '=' or quote; the value allows any non-quote character or a
        /// backslash pair, so an escaped quote does not end it; the line must end with ';'.
        /// </summary>
        private static readonly Regex _line = new Regex("^([^\\s=\"]+)\\s*=\\s*\"((?:[^\"\\\\]|\\\\.)*)\"\\s*;$");

        public static string ToText(DLGResourceFile iFile)
        {
            StringBuilder text = new StringBuilder();
            foreach (DLGResourceItem item in iFile.Items)
            {
                // Only key items are written; any other item kind is skipped.
                DLGResourceKey value = item as DLGResourceKey;
                if (value == null)
                    continue;
                text.Append(item.Key).Append(" = \"").Append(Escape(value.Value)).Append("\";").Append("\n");
            }
            return text.ToString();
        }

        /// <summary>
        /// Replaces the content of ioFile by the entries of iText; FormatException on a line that is no entry.
        /// </summary>
        public static void FromText(string iText, DLGResourceFile ioFile)
        {
            List<DLGResourceItem> items = new List<DLGResourceItem>();
            // CRLF is normalised first, so a Windows file leaves no stray '\r' in the split lines.
            string[] lines = iText.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line == "" || line.StartsWith("//"))
                    continue;
                Match match = _line.Match(line);
                if (!match.Success)
                    throw new FormatException("Syntax error line " + (i + 1) + ": " + line);
                DLGResourceDialogValue item = new DLGResourceDialogValue(match.Groups[1].Value);
                item.Value = Unescape(match.Groups[2].Value);
                items.Add(item);
            }
            // Clearing happens after all lines are parsed, so a FormatException leaves ioFile
            // untouched.
            ioFile.Clear();
            foreach (DLGResourceItem item in items)
                ioFile.AddItem(item);
        }

        /// <summary>
        /// Reads the file at iPath into ioFile (empty when there is no file).
        /// </summary>
        public static void Read(string iPath, DLGResourceFile ioFile)
        {
            // A missing file parses as empty text, which still clears ioFile.
            FromText(File.Exists(iPath) ? File.ReadAllText(iPath, Encoding.UTF8) : "", ioFile);
        }

        /// <summary>
        /// Writes iText (the ToText of a file) at iPath.
        /// </summary>
        public static void Write(string iPath, string iText)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(iPath));
            // Writes UTF-8 without a byte order mark.
            File.WriteAllText(iPath, iText, new UTF8Encoding(false));
        }

        private static string Escape(string iValue)
        {
            // Backslashes are doubled first so the backslashes added for quotes are not doubled
            // again; '\r' is dropped and '\n' becomes the two characters \n.
            return (iValue ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n");
        }

        private static string Unescape(string iValue)
        {
            StringBuilder value = new StringBuilder();
            for (int i = 0; i < iValue.Length; i++)
            {
                char c = iValue[i];
                if (c == '\\' && i + 1 < iValue.Length)
                {
                    // The character after a backslash is kept literally, so \" gives " and \\
                    // gives \, except n, which becomes a newline.
                    c = iValue[++i];
                    if (c == 'n')
                        c = '\n';
                }
                value.Append(c);
            }
            return value.ToString();
        }
    }
}
