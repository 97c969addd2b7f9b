// Stand-in for cs_net_lib, the maker's shared library, which these machines don't have: its
// licence check (which always refuses), its localization (English only, as there are no
// translation files), its reader of Tekla's template attribute files, and the parser handle that
// the dialogs pass on. Only the members that the program calls are here.
using System;
using System.IO;
using System.Windows.Forms;

namespace cs_net_lib
{
    /// <summary>
    /// The licence check. A stand-in for a licence server always refuses: no key, setting, date or
    /// environment variable passes it.
    /// </summary>
    public class Security
    {
        private static Security instance;

        public string SecretProgramNameString { get; set; }
        public string SecretVersionNumberString { get; set; }

        public static Security GetInstance()
        {
            if (instance == null)
            {
                instance = new Security();
            }
            return instance;
        }

        public bool ObtainPermission(bool showMessage)
        {
            return false;
        }
    }

    public class CSLocalization
    {
        /// <summary>
        /// Returns the program's own English text.
        /// </summary>
        public string GetText(string text)
        {
            return text;
        }

        /// <summary>
        /// Passes the Text of the control and of all its children through GetText.
        /// </summary>
        public void Localize(Control control)
        {
            control.Text = GetText(control.Text);
            foreach (Control child in control.Controls)
            {
                Localize(child);
            }
        }
    }

    /// <summary>
    /// Reads the types of template attributes from contentattributes_global.lst and
    /// contentattributes_userdefined.lst in the folder that XS_TEMPLATE_DIRECTORY names. Each line
    /// that isn't a // comment holds an attribute's name, then its type: CHARACTER, INTEGER or
    /// FLOAT.
    /// </summary>
    public class ContentAttributesReader
    {
        public enum TargetTypes
        {
            STRING,
            INTEGER,
            DOUBLE
        }

        private static readonly string[] fileNames =
        {
            "contentattributes_global.lst", "contentattributes_userdefined.lst"
        };

        /// <summary>
        /// A name found in no file, or no folder, gives STRING.
        /// </summary>
        public TargetTypes GetTargetType(string templateName)
        {
            string folder = Environment.GetEnvironmentVariable("XS_TEMPLATE_DIRECTORY");
            if (string.IsNullOrEmpty(folder))
            {
                return TargetTypes.STRING;
            }
            foreach (string fileName in fileNames)
            {
                string path = Path.Combine(folder, fileName);
                if (!File.Exists(path))
                {
                    continue;
                }
                foreach (string line in File.ReadAllLines(path))
                {
                    string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length < 2 || words[0].StartsWith("//") || words[0] != templateName)
                    {
                        continue;
                    }
                    if (words[1] == "INTEGER")
                    {
                        return TargetTypes.INTEGER;
                    }
                    return words[1] == "FLOAT" ? TargetTypes.DOUBLE : TargetTypes.STRING;
                }
            }
            return TargetTypes.STRING;
        }
    }

    /// <summary>
    /// The parser handle that the main window creates and hands on; nothing calls a member of it.
    /// </summary>
    public class ParserInp
    {
    }
}
