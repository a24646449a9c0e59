/*
 * Describes one rule: its return type, fully qualified name, parameters and annotations. The
 * constructor splits the name into style and short name, and assigning Annotations derives the
 * local and root flags from the new list.
 */
using com.esri.util;
using System.Collections.Generic;

namespace com.esri.cga
{
    internal sealed class CGAEntry
    {
        private readonly RuleFileInfo.Type returnType;
        private readonly string name;
        private readonly string cgaName;
        private readonly string style;
        private readonly RuleFileInfo info;
        private bool isRoot;
        private List<CGAAnnot> annotations = new List<CGAAnnot>();

        internal CGAEntry(RuleFileInfo info, RuleFileInfo.Type returnType, string name)
        {
            this.info = info;
            this.returnType = returnType;
            this.name = name;
            // The name must contain '$'. The part before the first '$' is the style and the rest
            // is the short name, so "Default$Lot" gives style "Default" and name "Lot". Without
            // '$', Substring throws ArgumentOutOfRangeException.
            style = name.Substring(0, name.IndexOf('$'));
            cgaName = name.Substring(style.Length + 1, name.Length - (style.Length + 1));
        }

        internal List<CGAAnnot> Annotations
        {
            get => annotations;
            set
            {
                annotations = value;
                // The flags follow only the assignment of a new list, not later edits to its
                // contents.
                IsLocal = GetAnnotation("_$LOCAL") != null;
                isRoot = GetAnnotation("@_ROOT_RULE") != null;
            }
        }

        internal CGAAnnot GetAnnotation(string annotation)
        {
            // Both sides are lower-cased with TextUtilities.EN_US, so "@_root_rule" finds
            // "@_ROOT_RULE"; the first match is returned, or null if there is none.
            string annot = annotation.ToLower(TextUtilities.EN_US);
            foreach (CGAAnnot ga in Annotations)
            {
                if (ga.Name.ToLower(TextUtilities.EN_US).Equals(annot))
                {
                    return ga;
                }
            }
            return null;
        }

        internal List<CGAParameter> Parameters { get; set; }

        internal string Name => cgaName;

        internal string FQName => name;

        internal double SortKey { get; set; }

        internal RuleFileInfo.Type ReturnType => returnType;

        internal string Style => style;

        internal bool IsLocal { get; set; }

        internal RuleFileInfo Info => info;

        internal bool IsRootRule => isRoot;

        /// <summary>
        /// True when the qualified name has a '.' after its first character.
        /// </summary>
        internal bool IsImport => FQName.IndexOf('.') > 0;

        public override string ToString()
        {
            return "\nret=" + returnType?.ToString() + " name=" + name + " params=" + TextUtilities.ToString(Parameters) +
                   " annots=" + TextUtilities.ToString(annotations);
        }
    }
}
