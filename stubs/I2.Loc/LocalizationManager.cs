// Stand-in for I2 Localization: LocalizationManager reads the game's English terms file
// Resources/Localization.csv (rows "Term,English", a header row first; fields with commas or quotes quoted).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> s_Terms;

        // A missing term answers the term itself and warns, so the fault shows on screen and in the log.
        public static string GetTermTranslation(string term)
        {
            if (s_Terms == null)
                s_Terms = Load(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.csv"));
            string translation;
            if (s_Terms.TryGetValue(term, out translation))
                return translation;
            Debug.LogWarning("[I2] missing term " + term);
            return term;
        }

        static Dictionary<string, string> Load(string path)
        {
            var terms = new Dictionary<string, string>();
            string data = File.ReadAllText(path);
            var row = new List<string>();
            var field = new StringBuilder();
            bool bQuoted = false, bHeader = true;
            for (int i = 0; i <= data.Length; i++)
            {
                char c = i < data.Length ? data[i] : '\n';
                if (bQuoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < data.Length && data[i + 1] == '"') { field.Append(c); i++; }
                    else bQuoted = false;
                }
                else if (c == '"') bQuoted = true;
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\n')
                {
                    row.Add(field.ToString()); field.Clear();
                    if (!bHeader && row.Count >= 2 && row[0].Length > 0) terms[row[0]] = row[1];
                    bHeader = false;
                    row.Clear();
                }
                else if (c != '\r') field.Append(c);
            }
            return terms;
        }
    }
}
