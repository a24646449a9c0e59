using System;
using System.IO;
using System.Resources;
using System.Collections;

namespace ArcGIS.Desktop.Metadata.Editor
{
    class CodelistResourceSet : ResourceSet
    {
        // The base constructor keeps the reader and reads every one of its entries into the set's table.
        public CodelistResourceSet(string fileName) : base(new CodelistResourceReader(fileName))
        {
        }

        public CodelistResourceSet(Stream steam) : base(new CodelistResourceReader(steam))
        {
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
