using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Product
{
    using Geometry = ArcGIS.Core.Geometry.Geometry;

    /// <summary>
    /// A feature to add to an output's feature class: its geometry and the values of its fields by
    /// name.
    /// </summary>
    internal class FeatureClassOutputFeature<T> where T : Geometry
    {
        private readonly Dictionary<string, object> _attributes = new Dictionary<string, object>();

        public T Geometry { get; set; }

        public IReadOnlyDictionary<string, object> Attributes => _attributes;

        public void SetAttribute(string fieldName, object value) => _attributes[fieldName] = value;
    }
}
