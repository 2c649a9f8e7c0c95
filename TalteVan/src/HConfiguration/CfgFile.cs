using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace HConfiguration
{
    /// <summary>
    /// INI file: "[section]" headers and "key=value" lines. Section "" holds the keys before the first
    /// header. Section and key names are compared without regard to case; a line is split at its
    /// first '='. Values are kept in memory until Save() writes the whole file back to its path.
    /// </summary>
    public class CfgFile
    {
        private readonly string path;
        private readonly Dictionary<string, Dictionary<string, string>> sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public CfgFile(string path)
        {
            this.path = path;
            Dictionary<string, string> current = Section("");   // first, so that Save writes it before any header
            if (!File.Exists(path)) return;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    current = Section(line.Substring(1, line.Length - 2));
                else if (line.IndexOf('=') > 0)
                    current[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1);
            }
        }

        private Dictionary<string, string> Section(string name)
        {
            Dictionary<string, string> s;
            if (!sections.TryGetValue(name, out s))
                sections[name] = s = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return s;
        }

        /// <summary>The value, or "" where the section or key is missing.</summary>
        public string getValue_String(string section, string key)
        {
            string value;
            return Section(section).TryGetValue(key, out value) ? value : "";
        }

        /// <summary>Throws where the value is missing or no number.</summary>
        public int getValue_INT32(string section, string key)
        {
            return int.Parse(getValue_String(section, key));
        }

        /// <summary>Throws where the value is missing or no bool.</summary>
        public bool getValue_Bool(string section, string key)
        {
            return bool.Parse(getValue_String(section, key));
        }

        /// <summary>Reads a value written as View.ToString(); throws where it is missing.</summary>
        public View getValue_ListView(string section, string key)
        {
            return (View)Enum.Parse(typeof(View), getValue_String(section, key), true);
        }

        public void setValue(string section, string key, string value)
        {
            Section(section)[key] = value;
        }

        public void Save()
        {
            using (StreamWriter w = new StreamWriter(path, false))
            {
                foreach (KeyValuePair<string, Dictionary<string, string>> s in sections)
                {
                    if (s.Value.Count == 0) continue;
                    if (s.Key != "") w.WriteLine("[" + s.Key + "]");
                    foreach (KeyValuePair<string, string> kv in s.Value)
                        w.WriteLine(kv.Key + "=" + kv.Value);
                }
            }
        }
    }
}
