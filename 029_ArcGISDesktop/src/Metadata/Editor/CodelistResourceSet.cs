using System;
using System.IO;
using System.Resources;
using System.Collections;

namespace ArcGIS.Desktop.Metadata.Editor
{
    class CodelistResourceSet : ResourceSet
    {
        public CodelistResourceSet(string fileName)
        {
            // Reader and Table must be set before ReadResources, which copies every reader entry
            // into Table.
            Reader = new CodelistResourceReader(fileName);
            Table = new Hashtable();
            ReadResources();
        }

        public CodelistResourceSet(Stream steam)
        {
            Reader = new CodelistResourceReader(steam);
            Table = new Hashtable();
            ReadResources();
        }

        /// <summary>
        /// Lets ResourceManager create this reader type when it opens codelist resources.
        /// </summary>
        public override Type GetDefaultReader()
        {
            return typeof(CodelistResourceReader);
        }
    }
}
