/*
 * Holds a project's control points in one list that the JSON serializer reads and writes directly,
 * with the spatial reference stored beside them. Each change made through Add, Remove, the
 * coordinate system setter or the type setter raises a dirty flag that only ClearDirtyFlag lowers,
 * so callers save and then clear it. When the list is read, each point goes through
 * ControlPointJsonConverter, which picks the point's class from its stored control type before
 * filling it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// The control points of a project (ground control points, check points and point sets) in one
    /// spatial reference; it remembers whether it changed since it was last saved.
    /// </summary>
    internal class ControlPointCollection
    {
        /// <summary>
        /// The private list carries the JsonProperty so the serializer fills it directly; Points
        /// and Count are read-only views of it and are ignored in JSON.
        /// </summary>
        [JsonProperty("points", ItemConverterType = typeof(ControlPointJsonConverter))]
        private List<ControlPoint> _points = new List<ControlPoint>();

        [JsonConverter(typeof(Json.Converters.SpatialReferenceJsonConverter))]
        [JsonProperty("sr")]
        public SpatialReference SpatialReference { get; private set; }

        [JsonIgnore]
        public IReadOnlyList<ControlPoint> Points => _points;

        [JsonIgnore]
        public int Count => _points.Count;

        [JsonIgnore]
        public bool IsCollectionDirty { get; private set; }

        [JsonIgnore]
        public bool HasGCPs => _points.Any(x => x.ControlType?.Type == ControlType.Gcp);

        [JsonIgnore]
        public bool HasCheckPoints => _points.Any(x => x.ControlType?.Type == ControlType.CheckPoint);

        /// <summary>
        /// A point counts as linked when its ImageLinks count is above zero; a point with no
        /// control type matches neither kind.
        /// </summary>
        [JsonIgnore]
        public bool HasLinkedGCPs => _points.Any(x => x.ControlType?.Type == ControlType.Gcp && x.ImageLinks > 0);

        [JsonIgnore]
        public bool HasLinkedCheckPoints => _points.Any(x => x.ControlType?.Type == ControlType.CheckPoint && x.ImageLinks > 0);

        public void ClearDirtyFlag() => IsCollectionDirty = false;

        public void Add(ControlPoint point)
        {
            // Null points and points whose Id is already present are skipped without marking the
            // collection dirty, so ids stay unique.
            if (point == null || _points.Any(x => x.Id == point.Id))
                return;
            _points.Add(point);
            IsCollectionDirty = true;
        }

        public bool Remove(IEnumerable<ControlPoint> points)
        {
            // A null sequence or null items become an empty removal list, so the method returns
            // false and leaves the flag as it was.
            var remove = points?.Where(x => x != null).ToList() ?? new List<ControlPoint>();
            int removed = _points.RemoveAll(x => remove.Contains(x));
            if (removed > 0)
                IsCollectionDirty = true;
            return removed > 0;
        }

        /// <summary>
        /// Projects every point to the spatial reference, which the collection then has. Points that
        /// can't be projected keep their coordinates.
        /// </summary>
        public async Task SetCoordinateSystemAsync(SpatialReference spatialReference)
        {
            if (spatialReference == null)
                return;
            // Only spatial control points are projected, one after another; the reference is
            // assigned after the loop, so a projection that throws leaves the old reference in
            // place.
            foreach (var point in _points.OfType<SpatialControlPoint>())
                await point.ProjectAsync(spatialReference);
            SpatialReference = spatialReference;
            IsCollectionDirty = true;
        }

        /// <summary>
        /// Gives the points the control type.
        /// </summary>
        public Task SetSpatialControlPointTypesAsync(IEnumerable<SpatialControlPoint> points, ControlType type)
        {
            foreach (var point in points ?? Enumerable.Empty<SpatialControlPoint>())
            {
                // A point without a control type counts as different; for example, setting Gcp on
                // two Gcp points and one check point changes and flags only the check point.
                if (point.ControlType?.Type != type)
                {
                    point.ControlType = new ControlPointType(type);
                    IsCollectionDirty = true;
                }
            }
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Reads a control point as the class of its control type (point sets, else ground control).
    /// </summary>
    internal class ControlPointJsonConverter : JsonConverter
    {
        public override bool CanConvert(System.Type objectType) => typeof(ControlPoint).IsAssignableFrom(objectType);

        /// <summary>
        /// With CanWrite false, Newtonsoft writes points with its default serialization, so
        /// WriteJson is never reached.
        /// </summary>
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new System.NotSupportedException();

        public override object ReadJson(JsonReader reader, System.Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var obj = Newtonsoft.Json.Linq.JObject.Load(reader);
            var type = obj["ct"]?["type"]?.ToObject<ControlType>(serializer);
            // A missing or unrecognised "ct.type" falls back to GroundControlPoint; only PointSet
            // picks the other class.
            ControlPoint point = type == Model.ControlType.PointSet ? new PointSet() : new GroundControlPoint();
            // Populate fills the chosen instance from a reader over the buffered object, so the
            // point keeps the class picked above while its properties are set.
            using (var objectReader = obj.CreateReader())
                serializer.Populate(objectReader, point);
            return point;
        }
    }
}
