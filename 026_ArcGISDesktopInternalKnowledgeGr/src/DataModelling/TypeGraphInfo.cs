/*
 * Holds the entity types and relationship type groups of one data model. Both lists are returned
 * live, so callers add and remove entries directly, and list edits raise no change notification.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
    public class TypeGraphInfo : PropertyChangedBase
    {
        public TypeGraphInfo()
        {

        }

        #region Members

        private List<EntityTypeInfo> _entityTypes = new List<EntityTypeInfo>();
        private List<RelationshipTypeGroupInfo> _relationshipTypeGroups = new List<RelationshipTypeGroupInfo>();

        #endregion

        #region Properties

        public List<EntityTypeInfo> EntityTypes
        {
            get { return _entityTypes; }
        }

        public List<RelationshipTypeGroupInfo> RelationshipTypeGroups
        {
            get { return _relationshipTypeGroups; }
        }

        #endregion
    }
}
