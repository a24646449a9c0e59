/*
 * Describes a link chart node identified by object id, source map URI and key. It carries field
 * values, related ids, preview images and an overview color that can be overridden. A
 * TypeConverter turns a node into a markup extension holding its identity and data, and the
 * extension rebuilds a node with a null image source. Symbology flags, overview color and preview
 * images are not carried through that round trip.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Windows.Markup;

using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Intelligence.Common.Models;

namespace ArcGIS.Desktop.Intelligence.Models
{
    /// <summary>
    /// Internal node class
    /// </summary>
    [TypeConverterAttribute(typeof(LinkChartNodeConverter))]
    public class LinkChartNode
    {
        /// <summary>
        /// Holds the color given to the setter; the getter ignores it while the override flag is
        /// false.
        /// </summary>
        private CIMColor _overviewSymbolColor;

        internal ImageSourceCacheItem PreviewImages { get; set; }

        internal CIMColor OverviewSymbolColor
        {
            get
            {
                // Until the override flag is set, the color follows the preview images' average
                // color, so PreviewImages must be non-null here.
                if (!NodeOverviewSymbologyColorOverriden)
                {
                    return PreviewImages.AverageColor;
                }
                return _overviewSymbolColor;
            }
            set
            {
                _overviewSymbolColor = value;
            }
        }

        internal bool NodeSymbologyOverriden { get; set; } = false;
        internal bool NodeOverviewSymbologyColorOverriden { get; set; } = false;

        public long Oid { get; } = -1;
        public string EntitySourceMapUri { get; } = string.Empty;
        public ConcurrentDictionary<string, List<object>> BackingFieldValues { get; set; } = new ConcurrentDictionary<string, List<object>>();
        public string Key { get; } = string.Empty;
        public string FullName { get; internal set; } = "<enter name>";
        public List<long> RelatedOIDCollection { get; internal set; } = new List<long>();

        /// <summary>
        /// previewImages must be non-null because its AverageColor seeds the stored color; turning
        /// the override flag on without setting a color therefore yields the average from
        /// construction time.
        /// </summary>
        internal LinkChartNode(long oid, string entitySourceMapUri, ConcurrentDictionary<string, List<object>> backingFieldValues, string key, string fullName, List<long> relatedOIDCollection, ImageSourceCacheItem previewImages, bool nodeSymbologyOverriden = false, bool nodeOverviewSymbologyColorOverriden = false)
        {
            Oid = oid;
            EntitySourceMapUri = entitySourceMapUri;
            BackingFieldValues = backingFieldValues;
            Key = key;
            FullName = fullName;
            RelatedOIDCollection = relatedOIDCollection;
            PreviewImages = previewImages;
            NodeSymbologyOverriden = nodeSymbologyOverriden;
            NodeOverviewSymbologyColorOverriden = nodeOverviewSymbologyColorOverriden;
            _overviewSymbolColor = previewImages.AverageColor;
        }

        /// <summary>
        /// Two nodes are equal when object id, source map URI and key all match; name, field
        /// values, related ids and images are ignored, and this node's URI and key must be
        /// non-null.
        /// </summary>
        public override bool Equals(object obj)
        {
            LinkChartNode node = obj as LinkChartNode;
            return node != null
                && Oid == node.Oid
                && EntitySourceMapUri.Equals(node.EntitySourceMapUri)
                && Key.Equals(node.Key);
        }

        /// <summary>
        /// Hashes the same three values Equals compares, so equal nodes share a hash and work as
        /// dictionary keys.
        /// </summary>
        public override int GetHashCode() => (Oid, EntitySourceMapUri, Key).GetHashCode();
    }

    public sealed class LinkChartNodeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
            destinationType == typeof(MarkupExtension) || base.CanConvertTo(context, destinationType);

        /// <summary>
        /// Only a LinkChartNode converted to MarkupExtension is handled here, and the extension
        /// shares the node's dictionary and list instances; other requests go to the base
        /// converter.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(MarkupExtension)) && (value is LinkChartNode))
            {
                LinkChartNode node = (LinkChartNode)value;
                return new LinkChartNodeExtension
                {
                    Oid = node.Oid,
                    EntitySourceMapUri = node.EntitySourceMapUri,
                    BackingFieldValues = node.BackingFieldValues,
                    Key = node.Key,
                    FullName = node.FullName,
                    RelatedOIDCollection = node.RelatedOIDCollection,
                };
            }
            
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    [MarkupExtensionReturnType(typeof(LinkChartNode))]
    public sealed class LinkChartNodeExtension : MarkupExtension
    {
        /// <summary>
        /// Each call builds a new node with ImageSourceUtilities.NullImageSource and both override
        /// flags false.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
            => new LinkChartNode(Oid, EntitySourceMapUri, BackingFieldValues, Key, FullName, RelatedOIDCollection, ImageSourceUtilities.NullImageSource);

        /// <summary>
        /// Defaults match the node's own, so values missing from markup give -1, empty strings, a
        /// placeholder name and empty collections.
        /// </summary>
        public long Oid { get; set; } = -1;
        public string EntitySourceMapUri { get; set; } = string.Empty;
        public ConcurrentDictionary<string, List<object>> BackingFieldValues { get; set; } = new ConcurrentDictionary<string, List<object>>();
        public string Key { get; set; } = string.Empty;
        public string FullName { get; set; } = "<enter name>";
        public List<long> RelatedOIDCollection { get; set; } = new List<long>();
    }
}
