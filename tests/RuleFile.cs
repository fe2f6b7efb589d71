/*
 * Creates uniquely named temporary folders and writes rule files as XML. Each file has a Types
 * root with the set's name, a fixed description and class, and one Rule per item list, numbered
 * from 1.
 */
using System;
using System.IO;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Writes rule files in the format every reader expects; a rule is a list of
    /// "key=value:datatype:direction[:derived]" items.
    /// </summary>
    static class RuleFile
    {
        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "belnebex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Write(string dir, string name, params string[][] rules)
        {
            StringBuilder sb = new StringBuilder("<Types><RuleSetName text=\"" + name + "\"/><RuleSetDescription text=\"d\"/><RuleSetClass name=\"C\"><Declaration><Fields/></Declaration><RuleSet>");
            for (int i = 0; i < rules.Length; i++)
            {
                sb.Append("<Rule ID=\"" + (i + 1) + "\">");
                foreach (string item in rules[i])
                {
                    int eq = item.IndexOf('=');
                    // Splits at the first '=' for the key, then splits the rest at every colon, so
                    // "Quantity=5:int:Input" gives key Quantity, value 5, datatype int and
                    // direction Input; any fourth part sets derived to true. An item without '='
                    // or with fewer than two colons throws, and a colon inside a value shifts the
                    // parts.
                    string[] parts = item.Substring(eq + 1).Split(':');
                    sb.AppendFormat("<data key=\"{0}\" operator=\"EQUALS\" value=\"{1}\" datatype=\"{2}\" direction=\"{3}\" derived=\"{4}\" allownull=\"true\"/>",
                        item.Substring(0, eq), System.Security.SecurityElement.Escape(parts[0]), System.Security.SecurityElement.Escape(parts[1]), parts[2], parts.Length > 3 ? "true" : "false");
                }
                sb.Append("</Rule>");
            }
            sb.Append("</RuleSet></RuleSetClass></Types>");
            string path = Path.Combine(dir, name + ".belnebex");
            File.WriteAllText(path, sb.ToString());
            return path;
        }
    }
}
