// Server stand-in: the rows of the client's data tables (src/Resources/Data/<name>.xml, the files the
// client's loaders read), for the answers that follow the tables. Each row is the root's child
// element, read as its elements' names and texts.
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;

namespace Server
{
    public static class Tables
    {
        static readonly Dictionary<string, List<Dictionary<string, string>>> s_Tables = new Dictionary<string, List<Dictionary<string, string>>>();

        /// <summary>Every row of the table, in the file's order.</summary>
        public static List<Dictionary<string, string>> Rows(string name)
        {
            lock (s_Tables)
            {
                List<Dictionary<string, string>> rows;
                if (s_Tables.TryGetValue(name, out rows)) return rows;
                XmlDocument doc = new XmlDocument();
                doc.Load(Path.Combine(EnginePaths.ResourcesPath, "Data", name + ".xml"));
                rows = new List<Dictionary<string, string>>();
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.NodeType != XmlNodeType.Element) continue;
                    Dictionary<string, string> row = new Dictionary<string, string>();
                    foreach (XmlNode field in node.ChildNodes)
                        if (field.NodeType == XmlNodeType.Element) row[field.Name] = field.InnerText;
                    rows.Add(row);
                }
                s_Tables[name] = rows;
                return rows;
            }
        }

        /// <summary>The first row whose element key holds id; null when there is none.</summary>
        public static Dictionary<string, string> Row(string name, string key, long id)
        {
            foreach (Dictionary<string, string> row in Rows(name))
                if (Num(row, key) == id) return row;
            return null;
        }

        /// <summary>An element of a row as a number; 0 when the row, the element or its text is missing.</summary>
        public static double Num(Dictionary<string, string> row, string field)
        {
            string text;
            double value;
            if (row == null || !row.TryGetValue(field, out text)) return 0;
            return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        /// <summary>An element of a row as text; empty when the row or the element is missing.</summary>
        public static string Text(Dictionary<string, string> row, string field)
        {
            string text;
            return row != null && row.TryGetValue(field, out text) ? text : string.Empty;
        }
    }
}
