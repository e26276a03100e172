// Stands in for the I2 Localization plug-in (I2.Loc). Terms come from the game's terms file
// Resources/I2Languages.csv beside the program (header `Key,English,Russian`, one term a line,
// RFC 4180 quoting), read once when first needed. A term the file lacks translates to null, as in I2.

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
        // (language, term) -> text; null until the terms file has been read.
        private static Dictionary<(string, string), string> texts;

        public static string CurrentLanguage { get; set; } = "English";

        public static string GetTermTranslation(string term)
        {
            if (texts == null)
            {
                texts = new Dictionary<(string, string), string>();
                string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.csv"));
                List<string> languages = Fields(lines[0]);
                for (int i = 1; i < lines.Length; i++)
                {
                    List<string> row = Fields(lines[i]);
                    for (int column = 1; column < row.Count && column < languages.Count; column++)
                    {
                        texts[(languages[column], row[0])] = row[column];
                    }
                }
            }
            string text;
            texts.TryGetValue((CurrentLanguage, term), out text);
            return text;
        }

        // The fields of a line: a field in double quotes may hold commas and "" for one quote.
        private static List<string> Fields(string line)
        {
            List<string> fields = new List<string>();
            StringBuilder field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (line[i] == '"')
                {
                    quoted = !quoted;
                }
                else if (line[i] == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                {
                    field.Append(line[i]);
                }
            }
            fields.Add(field.ToString());
            return fields;
        }
    }

    /// <summary>
    /// Puts a term's translation into the Text on the same GameObject.
    /// </summary>
    public class Localize : MonoBehaviour
    {
        public void SetTerm(string primary)
        {
            string translation = LocalizationManager.GetTermTranslation(primary);
            // A term without a translation leaves the text as it was.
            if (translation != null)
            {
                GetComponent<Text>().text = translation;
            }
        }
    }
}
