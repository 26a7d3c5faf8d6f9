/*
 * Reads and writes single key=value entries in one section of a text INI file. Read and Write each
 * load the whole file and use find to locate the key within the current Section. Write then
 * replaces the matching line, inserts a new line at the end of the section, or appends a new
 * section, and saves the whole file back. Section must be set before either call. Section and key
 * names match without regard to case, and spaces around them are ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace POSLink
{
    class NIniFile
    {
        private string m_fileName;
        private string m_section;

        public NIniFile(string fileName)
        {
            m_fileName = fileName;
        }

        public string Section
        {
            get { return m_section; }
            set { m_section = value; }
        }

        // Index of the key's line in the section, or -1; sectionEnd is where a new key of the section goes.
        private int find(List<string> lines, string key, out int sectionEnd)
        {
            // Example: with lines "[A]", "x=1", "[COMMUNICATE]", "IP=1", "" and key PORT,
            // sectionEnd becomes 3 at the header and 4 after "IP=1", while the blank line leaves
            // it at 4, so the new key is placed right after "IP=1".
            bool inSection = false;
            sectionEnd = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("["))
                {
                    // Any line that starts with '[' changes the state, so the section ends at the
                    // next header; if the same header appears twice, sectionEnd follows the later
                    // block, while the first key match is the one returned.
                    inSection = String.Equals(line.Trim('[', ']').Trim(), m_section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        sectionEnd = i + 1;
                    }
                    continue;
                }
                if (inSection)
                {
                    int eq = line.IndexOf('=');
                    // The check eq > 0 skips lines that have no '=' or start with '='; such lines
                    // still move sectionEnd when they are not blank.
                    if (eq > 0 && String.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                    if (line != "")
                    {
                        sectionEnd = i + 1;
                    }
                }
            }
            return -1;
        }

        public string Read(string key, string def)
        {
            if (!File.Exists(m_fileName))
            {
                return def;
            }
            List<string> lines = new List<string>(File.ReadAllLines(m_fileName));
            int end;
            int i = find(lines, key, out end);
            if (i < 0)
            {
                return def;
            }
            // The value is everything after the first '=', trimmed, so the line "A = b=c " reads
            // as "b=c".
            return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
        }

        public void Write(string key, string value)
        {
            // A missing file is treated as empty, so the first Write creates it with the section
            // header and the key.
            List<string> lines = File.Exists(m_fileName) ? new List<string>(File.ReadAllLines(m_fileName)) : new List<string>();
            int end;
            int i = find(lines, key, out end);
            if (i >= 0)
            {
                // Replacing rewrites the whole line as key=value, which drops the original spacing
                // and the stored casing of the key.
                lines[i] = key + "=" + value;
            }
            else if (end >= 0)
            {
                lines.Insert(end, key + "=" + value);
            }
            else
            {
                // This branch runs only when no header for the section exists, and it appends the
                // header and the key at the end of the file.
                lines.Add("[" + m_section + "]");
                lines.Add(key + "=" + value);
            }
            File.WriteAllLines(m_fileName, lines.ToArray());
        }

        public void Write(string key, int value)
        {
            Write(key, value.ToString());
        }
    }
}
