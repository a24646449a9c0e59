using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
    /// <summary>
    /// The selection of a knowledge graph view as its details pages read it: the selected entities,
    /// relationships and provenance sources, each by type name.
    /// </summary>
    public class SelectionChangedInViewEventArgs : EventArgs
    {
        public Dictionary<string, List<QueryResultValue_NamedObject>> EntitiesSelected { get; set; } = new Dictionary<string, List<QueryResultValue_NamedObject>>();

        public Dictionary<string, List<QueryResultValue_NamedObject>> RelationshipsSelected { get; set; } = new Dictionary<string, List<QueryResultValue_NamedObject>>();

        public Dictionary<string, List<QueryResultValue_NamedObject>> ProvenanceSourceTypeSelected { get; set; } = new Dictionary<string, List<QueryResultValue_NamedObject>>();

        /// <summary>
        /// True when a provenance source is among the selected items.
        /// </summary>
        public bool IsProvenanceSourceTypeSelected => ProvenanceSourceTypeSelected?.Any() == true;

        /// <summary>
        /// The selected entities and then the selected relationships, a type at a time.
        /// </summary>
        public IEnumerable<SelectedTypeInstances> SelectedInstances =>
            (EntitiesSelected ?? new Dictionary<string, List<QueryResultValue_NamedObject>>()).Select(kvp => new SelectedTypeInstances(kvp.Key, kvp.Value, true))
            .Concat((RelationshipsSelected ?? new Dictionary<string, List<QueryResultValue_NamedObject>>()).Select(kvp => new SelectedTypeInstances(kvp.Key, kvp.Value, false)));

        /// <summary>
        /// The selected instances of one entity or relationship type.
        /// </summary>
        public class SelectedTypeInstances
        {
            public SelectedTypeInstances(string instanceTypeName, List<QueryResultValue_NamedObject> instances, bool isEntity)
            {
                InstanceTypeName = instanceTypeName;
                Instances = instances;
                IsEntity = isEntity;
            }

            public string InstanceTypeName { get; }

            public List<QueryResultValue_NamedObject> Instances { get; }

            public bool IsEntity { get; }
        }
    }
}
