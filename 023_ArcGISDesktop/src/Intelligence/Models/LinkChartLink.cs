/*
 * Holds one link between two link chart nodes: its origin and destination, an optional id and map
 * URI, whether it is selected and whether the user drew it; every property can still be set after
 * construction.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Intelligence.Models
{
    /// <summary>
    /// Internal link class
    /// </summary>
    internal class LinkChartLink 
    {
        public object Id { get; set; }
        public bool IsSelected { get; set; }
        public LinkChartNode Origin { get; set; }
        public LinkChartNode Destination { get; set; }
        public string EntityRelationshipMapUri { get; set; }
        public bool IsUserDrawn { get; set; }

        /// <summary>
        /// Only origin and destination are required; id and URI default to null, and the link
        /// starts unselected and not user drawn.
        /// </summary>
        internal LinkChartLink(LinkChartNode origin, LinkChartNode destination, object id = null, string entityRelationshipMapUri = null, bool isUserDrawn = false) {
            Id = id;
            Origin = origin;
            Destination = destination;
            EntityRelationshipMapUri = entityRelationshipMapUri;
            IsUserDrawn = isUserDrawn;
        }
    }
}
