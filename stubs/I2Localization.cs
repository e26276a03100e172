// Stands in for the I2 Localization plug-in (I2.Loc). Terms come from the game's terms file
// Resources/I2Languages.csv beside the program (header `Key,English,Russian`, RFC 4180 quoting),
// read once when first needed. A term the file lacks translates to null, as in I2.

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static string currentLanguage = "English";

        // Language name -> (term -> text); null until the terms file has been read.
        private static Dictionary<string, Dictionary<string, string>> languages;

        // Localize components that have a term, refreshed when the language changes (as I2 does).
        private static readonly List<Localize> localizedComponents = new List<Localize>();

        public static string CurrentLanguage
        {
            get
            {
                return currentLanguage;
            }
            set
            {
                currentLanguage = value;
                RefreshLocalizedComponents();
            }
        }

        public static string GetTermTranslation(string term)
        {
            if (term == null)
            {
                return null;
            }
            Dictionary<string, string> terms;
            if (currentLanguage == null || !Languages.TryGetValue(currentLanguage, out terms))
            {
                return null;
            }
            string text;
            return terms.TryGetValue(term, out text) ? text : null;
        }

        internal static void Register(Localize component)
        {
            localizedComponents.RemoveAll(c => c == null);
            if (!localizedComponents.Contains(component))
            {
                localizedComponents.Add(component);
            }
        }

        private static void RefreshLocalizedComponents()
        {
            localizedComponents.RemoveAll(c => c == null);
            foreach (Localize component in localizedComponents.ToArray())
            {
                component.ApplyTranslation();
            }
        }

        private static Dictionary<string, Dictionary<string, string>> Languages
        {
            get
            {
                if (languages == null)
                {
                    languages = ReadTermsFile(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"));
                }
                return languages;
            }
        }

        private static Dictionary<string, Dictionary<string, string>> ReadTermsFile(string path)
        {
            Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
            if (!File.Exists(path))
            {
                return result;
            }
            List<List<string>> rows = ParseCsv(File.ReadAllText(path, Encoding.UTF8));
            if (rows.Count == 0)
            {
                return result;
            }
            List<string> header = rows[0];
            for (int column = 1; column < header.Count; column++)
            {
                result[header[column].Trim()] = new Dictionary<string, string>();
            }
            for (int r = 1; r < rows.Count; r++)
            {
                List<string> row = rows[r];
                if (row.Count == 0 || string.IsNullOrEmpty(row[0]))
                {
                    continue;
                }
                for (int column = 1; column < header.Count; column++)
                {
                    string text = column < row.Count ? row[column] : string.Empty;
                    result[header[column].Trim()][row[0]] = text;
                }
            }
            return result;
        }

        // RFC 4180: fields separated by commas, records by CRLF or LF; a field in double quotes
        // may hold commas, line breaks and "" for one quote.
        private static List<List<string>> ParseCsv(string content)
        {
            List<List<string>> rows = new List<List<string>>();
            List<string> row = new List<string>();
            StringBuilder field = new StringBuilder();
            bool inQuotes = false;
            bool rowHasContent = false;
            int i = 0;
            if (content.Length > 0 && content[0] == '\uFEFF')
            {
                i = 1;
            }
            for (; i < content.Length; i++)
            {
                char c = content[i];
                if (inQuotes)
                {
                    if (c == '"')
                    {
                        if (i + 1 < content.Length && content[i + 1] == '"')
                        {
                            field.Append('"');
                            i++;
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                }
                else if (c == '"')
                {
                    inQuotes = true;
                    rowHasContent = true;
                }
                else if (c == ',')
                {
                    row.Add(field.ToString());
                    field.Clear();
                    rowHasContent = true;
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < content.Length && content[i + 1] == '\n')
                    {
                        i++;
                    }
                    if (rowHasContent || field.Length > 0)
                    {
                        row.Add(field.ToString());
                        rows.Add(row);
                    }
                    row = new List<string>();
                    field.Clear();
                    rowHasContent = false;
                }
                else
                {
                    field.Append(c);
                    rowHasContent = true;
                }
            }
            if (rowHasContent || field.Length > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }
    }

    /// <summary>
    /// Puts a term's translation into the Text on the same GameObject.
    /// </summary>
    public class Localize : MonoBehaviour
    {
        private string term;

        public void SetTerm(string primary)
        {
            term = primary;
            LocalizationManager.Register(this);
            ApplyTranslation();
        }

        internal void ApplyTranslation()
        {
            if (term == null)
            {
                return;
            }
            Text text = GetComponent<Text>();
            string translation = LocalizationManager.GetTermTranslation(term);
            // A term without a translation leaves the text as it was.
            if (text != null && translation != null)
            {
                text.text = translation;
            }
        }
    }
}
