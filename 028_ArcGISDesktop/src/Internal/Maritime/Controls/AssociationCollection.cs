/*
 * A tree node whose four properties each store through the base class's SetProperty with their own
 * name, so a view bound to the node can follow Name, Items, the parent relationship and
 * MemberType.
 */
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// Tree node holding the feature or information associations of one feature relationship;
    /// MemberType tells which kind Items holds.
    /// </summary>
    internal class AssociationCollection : TreeViewItemBase
    {
        public enum AssociationType
        {
            eUnknown,
            eInformation,
            eFeature
        }

        private string _name;
        private ObservableCollection<AssociationBase> _items;
        private FeatureRelationship _parentFeatureRelationship;
        /// <summary>
        /// Starts as eUnknown, so a node whose kind is never set claims neither information nor
        /// feature members.
        /// </summary>
        private AssociationType _memberType = AssociationType.eUnknown;

        public string Name
        {
            get { return _name; }
            set { SetProperty(ref _name, value, nameof(Name)); }
        }

        public ObservableCollection<AssociationBase> Items
        {
            get { return _items; }
            // Items starts null, and only replacing the whole collection passes through this
            // setter; adding to it does not.
            set { SetProperty(ref _items, value, nameof(Items)); }
        }

        public FeatureRelationship ParentFeatureRelationship
        {
            get { return _parentFeatureRelationship; }
            set { SetProperty(ref _parentFeatureRelationship, value, nameof(ParentFeatureRelationship)); }
        }

        public AssociationType MemberType
        {
            get { return _memberType; }
            set { SetProperty(ref _memberType, value, nameof(MemberType)); }
        }

        public override string ToString()
        {
            // Uses the runtime type name, so a node named Lights shows as "AssociationCollection:
            // Lights".
            return $"{GetType().Name}: {Name}";
        }
    }
}
