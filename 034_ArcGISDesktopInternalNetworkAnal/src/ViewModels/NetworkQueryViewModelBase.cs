using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels
{
    /// <summary>
    /// Base class for all types of Network Query TreeView items
    /// </summary>
    public abstract class NetworkQueryViewModelBase : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
    {
        /// <summary>
        /// Name of this item, which is what should appear in the Tree view
        /// </summary>
        public string Name { get; protected set; }

        /// <summary>
        /// Hierarchical, ordered list of names specifying the location of this item
        /// </summary>
        public string[] NameParts
        {
            get
            {
                var nameParts = new List<string>();

                NetworkQueryViewModelBase nextAncestor = this;
                do
                {
                    // Names are prepended while climbing, so the array runs from the root down to
                    // this item.
                    nameParts.Insert(0, nextAncestor.Name);

                    // Stops at the root even when the root itself has a parent, so parts above the
                    // root never appear.
                    nextAncestor = (nextAncestor is RootNetworkQueryViewModel) ? null : nextAncestor.Parent;
                }
                while (nextAncestor != null);

                return nameParts.ToArray();
            }
        }

        static char NamePartEscapeSurroundChar = '"';
        static char NamePartDelimiterChar { get { return '.'; } }
        static string NamePartDelimiterString { get { return NamePartDelimiterChar.ToString(); } }

        /// <summary>
        /// Hierarchical, ordered list of names specifying the location of this item.
        /// The same as NameParts, but adorned such that each name containing any delimiter characters "."
        /// has that string surrounded by double-quotes '"'.
        /// </summary>
        public string[] AdornedNameParts
        {
            get
            {
                // Only names containing '.' are quoted, so for parts Root, a.b, c the qualified
                // name is Root."a.b".c; quotes already inside a name are not escaped.
                return NameParts
                    .Select((n) => (n.IndexOf(NamePartDelimiterChar) < 0) ? n : String.Format("{0}{1}{2}", NamePartEscapeSurroundChar, n, NamePartEscapeSurroundChar))
                    .ToArray()
                    ;
            }
        }

        /// <summary>
        /// Hierarchical, ordered string specifying the location of this item, with each
        /// level being separated via the NamePartDelimiterChar ('.'), with quotation
        /// marks placed around any level name that contains a NamePartDelimiterChar within it.
        /// </summary>
        public string QualifiedName { get { return String.Join(NamePartDelimiterString, this.AdornedNameParts); } }

        /// <summary>
        /// Parent TreeView item of this one; could be null for the root item
        /// </summary>
        public NetworkQueryViewModelBase Parent { get; protected set; }

        public RootNetworkQueryViewModel Root
        {
            get
            {
                NetworkQueryViewModelBase ancestor = this;
                // Returns null when there is no root among the ancestors.
                while (ancestor != null && !(ancestor is RootNetworkQueryViewModel)) { ancestor = ancestor.Parent; }
                return ancestor as RootNetworkQueryViewModel;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent">Parent of this instance; null if it's the root item</param>
        public NetworkQueryViewModelBase(NetworkQueryViewModelBase parent)
        {
            this.Parent = parent;
        }
    }

    /// <summary>
    /// Implementation of IEqualityComparer intended for instances of NetworkQueryViewModelBase
    /// in order to determine structural equality (i.e., are the 2 instances both at the same
    /// location within the tree, and have the same type).
    /// </summary>
    internal sealed class NetworkQueryViewModelStructuralEqualityComparer : IEqualityComparer<NetworkQueryViewModelBase>
    {
        public NetworkQueryViewModelStructuralEqualityComparer() { }

        public static IEqualityComparer<NetworkQueryViewModelBase> Factory { get { return new NetworkQueryViewModelStructuralEqualityComparer(); } }

        public bool Equals(NetworkQueryViewModelBase a, NetworkQueryViewModelBase b)
        {
            if (a == null && b == null) { return true; }
            if (a == null || b == null) { return false; }
            // The type checks below need both sides to be the same kind; mixed kinds, or kinds not
            // listed, compare unequal.
            if ((object)a == (object)b) { return true; }

            // Element types
            if (a is NetworkDatasetElementViewModel && b is NetworkDatasetElementViewModel)
            {
                var ael = a as NetworkDatasetElementViewModel;
                var bel = b as NetworkDatasetElementViewModel;
                return ((ael.EID == bel.EID) && (ael.ElementType == bel.ElementType));
            }

            // Sources
            if (a is SourceNetworkQueryViewModel && b is SourceNetworkQueryViewModel)
            {
                var asrc = a as SourceNetworkQueryViewModel;
                var bsrc = b as SourceNetworkQueryViewModel;
                return (asrc.Name == bsrc.Name);
            }

            // Element type groups
            if (a is ElementTypeNetworkQueryViewModel && b is ElementTypeNetworkQueryViewModel)
            {
                var anetel = a as ElementTypeNetworkQueryViewModel;
                var bnetel = b as ElementTypeNetworkQueryViewModel;
                return (anetel.ElementType == bnetel.ElementType);
            }

            // Root
            if (a is RootNetworkQueryViewModel && b is RootNetworkQueryViewModel)
            { return true; }

            // Anything else, they're not equal
            return false;
        }

        public int GetHashCode(NetworkQueryViewModelBase item)
        {
            // Hashes only on the type name, so structurally equal items always share a hash; every
            // item of one type falls into the same bucket.
            return ((object)item)?.GetType().Name.GetHashCode() ?? 0;
        }
    }
}
