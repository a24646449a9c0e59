/*
 * Plain data node describing an LRS entity, whose Children form a tree of nested entities.
 */
using System;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.LocationReferencing
{
    public class LrsEntityModel
    {
        public string Name { get; set; }
        public string DatasetName { get; set; }
        internal LrsEntityType EntityType { get; set; }
        public Object BaseObject { get; set; }
        public ObservableCollection<LrsEntityModel> Children { get; set; }
        internal string UserSchemaPrefix { get; set; }
        /// <summary>
        /// Derived rather than stored: true whenever ServiceLayerPath is non-null and non-empty, so
        /// setting any non-empty path marks the entity as a feature service.
        /// </summary>
        internal bool IsFeatureService { get { return !String.IsNullOrEmpty(ServiceLayerPath); } }
        internal bool IsLocalEvent { get; set; }
        internal bool CanAddExternalEventToMap { get; set; }
        public string ServiceLayerPath { get; set; }
    }
}
