/*
 * Represents one source feature in the association tree. It sits under a GdbRelationships parent,
 * names its feature class and map member, identifies the feature by GUID and object ID, and owns a
 * fixed pair of AssociationCollection groups. The constructor creates both groups with back-links
 * to this node, and the index constants tell callers which group is which.
 */
using System;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class FeatureRelationship : TreeViewItemBase
    {
        /// <summary>
        /// The enum values default to 0 and 1, so the two constants below equal the positions of
        /// the feature and information groups in Associations. Reordering either the enum or the
        /// constructor list would break that match.
        /// </summary>
        public enum AssociationType { Feature, Information };
        public const int FeatureAssociationIndex = (int)AssociationType.Feature;
        public const int InformationAssociationIndex = (int)AssociationType.Information;

        GdbRelationships _parentGdbRelationships;
        string _featureClassName;
        MapMember _sourceFeatureMapMember;
        /// <summary>
        /// Guid.Empty and -1 are the starting values until a source feature is assigned.
        /// </summary>
        System.Guid _sourceGuid = Guid.Empty;
        long _sourceOid = -1;
        ObservableCollection<AssociationCollection> _associations;

        public FeatureRelationship()
        {
            // The feature group comes first and the information group second, matching
            // FeatureAssociationIndex and InformationAssociationIndex. Each group gets its own
            // typed item collection and points back to this relationship.
            _associations = new ObservableCollection<AssociationCollection>()
            {
                new AssociationCollection
                {
                    Name = Maritime.Resources.AssociationManagerRes.FeatureAssociations,
                    MemberType = AssociationCollection.AssociationType.eFeature,
                    Items = new ObservableCollection<FeatureAssociation>(),
                    ParentFeatureRelationship = this
                },
                new AssociationCollection
                {
                    Name = Maritime.Resources.AssociationManagerRes.InformationAssociations,
                    MemberType = AssociationCollection.AssociationType.eInformation,
                    Items = new ObservableCollection<InformationAssociation>(),
                    ParentFeatureRelationship = this
                }
            };
        }

        public GdbRelationships ParentGdbRelationships
        {
            get
            {
                return _parentGdbRelationships;
            }
            set
            {
                SetProperty(ref _parentGdbRelationships, value, "ParentGdbRelationships");
            }
        }

        public string FeatureClassName
        {
            get 
            {
                return _featureClassName;
            }
            set
            {
                SetProperty(ref _featureClassName, value, "FeatureClassName");
            }
        }

        public MapMember SourceFeatureMapMember
        {
            get
            {
                return _sourceFeatureMapMember;
            }
            set
            {
                SetProperty(ref _sourceFeatureMapMember, value, "SourceFeatureMapMember");
            }
        }

        public System.Guid SourceGUID
        {
            get
            {
                return _sourceGuid;
            }
            set
            {
                SetProperty(ref _sourceGuid, value, "SourceGUID");
            }
        }

        public long SourceOID
        {
            get
            {
                return _sourceOid;
            }
            set
            {
                SetProperty(ref _sourceOid, value, "SourceOID");
            }
        }

        /// <summary>
        /// Always returns the list built in the constructor, because the private setter stores
        /// nothing.
        /// </summary>
        public ObservableCollection<AssociationCollection> Associations
        {
            get
            {
                return _associations;
            }
            private set
            {
            }
        }        
    }
}
