/*
 * Defines the JSON shapes Newtonsoft.Json writes for a web layer entry, its popup and each field
 * shown in that popup. Field defaults make a new layer visible with opacity 1 and an empty style
 * URL and item id. A new popup starts with an empty field list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Sharing.Base
{
    internal class WebLayerStub : WebLayerStubBase
    {
        [JsonProperty("type")] public string Type;

        [JsonProperty("url")] public string Url;

        [JsonProperty("showLabels")] public bool ShowLabels;

        /// <summary>
        /// JsonIgnore takes precedence over the property name, so the spatial reference is never
        /// written to or read from JSON.
        /// </summary>
        [JsonProperty("spatialReference")][JsonIgnore] public ArcGIS.Core.Geometry.SpatialReference SpatialReference;

        [JsonProperty("popupInfo")] public PopupInfo PopupInfo;

        [JsonProperty("visibility")] public bool Visibility = true;

        [JsonProperty("opacity")] public int Opacity = 1;

        [JsonProperty("styleUrl")] public string StyleUrl = string.Empty;

        [JsonProperty("itemId")] public string ItemId = string.Empty;
    }

    internal class PopupInfo
    {
        #region serialized
        [JsonProperty("description")] public string Description;

        [JsonProperty("title")] public string Title;

        [JsonProperty("showAttachments")] public bool ShowAttachments;

        /// <summary>
        /// Starts as an empty list, so field entries can be added without a null check.
        /// </summary>
        [JsonProperty("fieldInfos")] public IList<FieldInfo> FieldInfos = new List<FieldInfo>();
        #endregion
    }

    internal class FieldInfo
    {
        [JsonProperty("fieldName")] public string FieldName;

        [JsonProperty("isEditable")] public bool IsEditable;

        [JsonProperty("label")] public string Label;

        [JsonProperty("visible")] public bool Visible;
    }
}
