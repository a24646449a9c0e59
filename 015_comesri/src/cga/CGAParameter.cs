/*
 * Holds one typed, named rule parameter and its annotations; the annotation list is created once
 * and can be filled through Annotations but not replaced.
 */
using com.esri.util;
using System.Collections.Generic;

namespace com.esri.cga
{
    internal sealed class CGAParameter
    {
        private readonly RuleFileInfo.Type type;
        private readonly string name;
        private readonly List<CGAAnnot> annotations = new List<CGAAnnot>();

        internal CGAParameter(RuleFileInfo.Type type, string name)
        {
            this.type = type;
            this.name = name;
        }

        internal List<CGAAnnot> Annotations => annotations;

        internal string Name => name;

        internal RuleFileInfo.Type Type => type;

        public override string ToString()
        {
            return " type=" + type?.ToString() + " annots=" + TextUtilities.ToString(annotations);
        }
    }
}
