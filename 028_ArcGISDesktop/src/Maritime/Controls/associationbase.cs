/*
 * Holds the data for one association node under a FeatureRelationship in a tree view. That data is
 * the relationship row it came from, its definition and code, its role, and the destination
 * feature, identified by class name, map member, LNAM, GUID and object ID. Every property except
 * Role goes through SetProperty with its own name, so bound views refresh when it changes.
 * FeatureAssociation and InformationAssociation derive from it without adding members.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class AssociationBase : TreeViewItemBase
    {
        /// <summary>
        /// Back-link to the owning relationship node, through which an association reaches the
        /// source feature it hangs from.
        /// </summary>
        FeatureRelationship _parentFeatureRelationship;
        long _relationshipRowOID;
        string _definition;
        string _code;
        string _destinationFeatureClass;
        MapMember _destinationMapMember;
        /// <summary>
        /// The destination is kept in several forms (LNAM, GUID and object ID), so callers can use
        /// whichever key they hold. Nothing here keeps these values in step with one another.
        /// </summary>
        string _destinationLNAM;
        System.Guid _destinationGUID;
        long _destinationOID;

        public FeatureRelationship ParentFeatureRelationship
        {
            get
            {
                return _parentFeatureRelationship;
            }
            set
            {
                SetProperty(ref _parentFeatureRelationship, value, "ParentFeatureRelationship");
            }
        }

        public long RelationshipRowOID
        {
            get
            {
                return _relationshipRowOID;
            }
            set
            {
                SetProperty(ref _relationshipRowOID, value, "RelationshipRowOID");
            }
        }

        public string Definition
        {
            get
            {
                return _definition;
            }
            set
            {
                SetProperty(ref _definition, value, "Definition");
            }
        }

        /// <summary>
        /// Plain auto-property: unlike the other properties it raises no change notification, so
        /// views bound to it are not told when it is reassigned.
        /// </summary>
        public Role Role { get; set; }

        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                SetProperty(ref _code, value, "Code");
            }
        }

        public string DestinationFeatureClass
        {
            get
            {
                return _destinationFeatureClass;
            }
            set
            {
                SetProperty(ref _destinationFeatureClass, value, "DestinationFeatureClass");
            }
        }

        public MapMember DestinationMapMember
        {
            get
            {
                return _destinationMapMember;
            }
            set
            {
                SetProperty(ref _destinationMapMember, value, "DestinationMapMember");
            }
        }

        public string DestinationLNAM
        {
            get
            {
                return _destinationLNAM;
            }
            set
            {
                SetProperty(ref _destinationLNAM, value, "DestinationLNAM");
            }
        }

        public System.Guid DestinationGUID
        {
            get
            {
                return _destinationGUID;
            }
            set
            {
                SetProperty(ref _destinationGUID, value, "DestinationGUID");
            }
        }

        public long DestinationOID
        {
            get
            {
                return _destinationOID;
            }
            set
            {
                SetProperty(ref _destinationOID, value, "DestinationOID");
            }
        }
    }
}
