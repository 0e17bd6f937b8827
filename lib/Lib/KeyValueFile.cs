/*
 * Reads and writes UTF-8 files of key=value lines, the form Settings stores component settings in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Galbemex.Services.GalbemexUpdate.Lib
{
    /// <summary>
    /// A plain settings file, one "key=value" a line.
    /// </summary>
    internal static class KeyValueFile
    {
        public static Dictionary<string, string> Read(string path)
        {
            var values = new Dictionary<string, string>();
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    int separator = line.IndexOf('=');
                    // Splitting at the first '=' keeps later ones in the value: "7=a=b" gives key
                    // "7" and value "a=b". Lines without a key are skipped, and a repeated key
                    // keeps its last value.
                    if (separator > 0)
                    {
                        values[line.Substring(0, separator)] = line.Substring(separator + 1);
                    }
                }
            }
            return values;
        }

        public static void Write(string path, IDictionary<string, string> values)
        {
            // Creating the folder first lets the first save succeed.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value), Encoding.UTF8);
        }
    }
}
