/*
 * Loads one help script XML file, preferring a copy in a folder named for the locale. It counts as
 * valid only when the file exists, parses, and its root has a title attribute, which becomes its
 * ID.
 */
using System.IO;
using System.Xml.Linq;

namespace ArcGIS.Pro.Help
{
    internal class Script
    {
        private string m_fullFileName;
        private string m_id;
        private XDocument m_doc;
        private bool m_valid;

        internal Script(string path, string localeName = null)
        {
            // A missing file leaves the script invalid, with ID and FilePath null.
            if (!File.Exists(path))
                return;
            FileInfo fi = new FileInfo(path);
            var fileName = fi.Name;
            m_fullFileName = fi.FullName;

            if (ReadFile(fileName, localeName))
                Init();
        }

        private bool ReadFile(string fileName, string localeName)
        {
            try
            {
                if (!string.IsNullOrEmpty(localeName))
                {
                    // test for localized script
                    string locFullName = System.IO.Path.Combine(localeName, fileName);
                    if (File.Exists(locFullName))
                    {
                        m_doc = XDocument.Load(locFullName);
                        return true;
                    }
                }
                m_doc = XDocument.Load(m_fullFileName);
                return true;
            }
            catch
            {
                return false;
            }
        }
        private void Init()
        {
            var rootAttr = m_doc.Root.Attribute("title");
            // Without a root title the document stays loaded, but IsValid returns false.
            if (rootAttr == null)
                return;
            m_id = rootAttr.Value;
            m_valid = true;
        }
        internal bool IsValid()
        {
            return m_valid;
        }
        internal string ID
        {
            get
            {
                return m_id;
            }
        }
        internal XDocument XMLDoc()
        {
            return m_doc;
        }

        internal string FilePath
        {
            get
            {
                return m_fullFileName;
            }
        }
    }
}
