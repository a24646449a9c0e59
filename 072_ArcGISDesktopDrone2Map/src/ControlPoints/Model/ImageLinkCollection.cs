/*
 * Keeps a project's image links in a private list that JSON fills through "points" and shows only
 * as read-only, so every change passes through Add or Remove, which set the dirty flag; only
 * ClearDirtyFlag resets it.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ArcGIS.Desktop.Drone2Map.ControlPoints.Model
{
    /// <summary>
    /// The image links of a project; it remembers whether it changed since it was last saved.
    /// </summary>
    internal class ImageLinkCollection
    {
        [JsonProperty("points")]
        private List<ImageLink> _imagePoints = new List<ImageLink>();

        [JsonIgnore]
        public IReadOnlyList<ImageLink> ImagePoints => _imagePoints;

        [JsonIgnore]
        public int Count => _imagePoints.Count;

        [JsonIgnore]
        public bool IsCollectionDirty { get; private set; }

        public void ClearDirtyFlag() => IsCollectionDirty = false;

        public void Add(ImageLink link)
        {
            // A null link is ignored and leaves the flag as it was.
            if (link == null)
                return;
            _imagePoints.Add(link);
            IsCollectionDirty = true;
        }

        public bool Remove(IEnumerable<ImageLink> links)
        {
            var remove = links?.Where(x => x != null).ToList() ?? new List<ImageLink>();
            // ImageLink does not override Equals, so links match by reference: an equal copy
            // removes nothing.
            int removed = _imagePoints.RemoveAll(x => remove.Contains(x));
            if (removed > 0)
                IsCollectionDirty = true;
            return removed > 0;
        }
    }
}
