/*
 * Builds swatch images and a representative color for rows drawn by a layer's renderer, and for
 * override symbols given as symbol reference XML, and caches them in two thread-safe tables.
 * GetImageSource picks an overload by renderer type. Each overload builds a cache key from the
 * layer URI plus a value taken from the row, returns a cached entry when there is one, and
 * otherwise chooses a symbol and renders it through GetImageSourceFromSymbol. That method builds a
 * SymbolStyleItem, generates a large and a small preview, freezes both and averages the symbol's
 * colors. The XML paths first query the symbol's patch size and render on the queued task, and the
 * Reset methods drop entries by URI or clear whole tables.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Intelligence.Configuration.Helpers;
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using ArcGIS.Desktop.Intelligence.Configuration.Services;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Mapping;
using Newtonsoft.Json;
using INativePropertySet = ArcGIS.Desktop.Intelligence.Configuration.Models.ImageSourceUtilities.PatchSizePropertySet;

namespace ArcGIS.Desktop.Intelligence.Configuration.Models
{
    internal partial class ImageSourceUtilities : IImageSourceUtilities
    {
        /// <summary>
        /// Fallback color: the color part of DefaultImageSource, and what GetAverageColor returns
        /// when its arithmetic throws.
        /// </summary>
        internal static CIMColor DefaultCimColor = CIMColor.CreateRGBColor(230, 230, 230);

        #region Layer-based symbology lookup table

        /// <summary>
        /// The second key part depends on the renderer. It is null for a simple renderer, the JSON
        /// of the mapped attributes for a dictionary renderer, the field value as a string for a
        /// unique value renderer, and a boxed double for class breaks and proportional renderers.
        /// Boxed values compare by value, so equal doubles share an entry, but the double 5 and the
        /// string "5" do not.
        /// </summary>
        private readonly ConcurrentDictionary<(string LayerUri, object FieldValueOrNull), (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color)> _imageSourcesDictionary = new ConcurrentDictionary<(string LayerUri, object FieldValueOrNull), (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color)>();

        #endregion

        #region Override symbology lookup table

        /// <summary>
        /// Keyed by URI alone, so each URI holds one override entry, written by
        /// UpdateOverrideSymbologyCache or GetOrAddOverrideSymbologyCacheAsync.
        /// </summary>
        private readonly ConcurrentDictionary<string, (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color)> _overrideImageSourceDictionary = new ConcurrentDictionary<string, (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color)>();

        /// <summary>
        /// Each read builds a new tuple whose two images are null, so callers that get the default
        /// must cope with null swatches.
        /// </summary>
        internal static (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) DefaultImageSource => (null, null, DefaultCimColor);

        #endregion

        #region Reset / Clear lookup tables

        /// <summary>
        /// With the default blank URI, both tables are emptied completely.
        /// </summary>
        public void Reset(string uri = "")
        {
            ResetLayerBasedSymbologyCache(uri);
            ResetOverrideSymbologyCache(uri);
        }

        /// <summary>
        /// An empty list leaves both tables unchanged, unlike a blank single URI, which clears
        /// them.
        /// </summary>
        public void Reset(List<string> uris)
        {
            ResetLayerBasedSymbologyCache(uris);
            ResetOverrideSymbologyCache(uris);
        }

        public void ResetLayerBasedSymbologyCache(string uri = "")
        {
            // Null, empty and whitespace URIs all mean "clear the whole table".
            if (string.IsNullOrWhiteSpace(uri))
            {
                _imageSourcesDictionary.Clear();
                return;
            }

            // Wrapping the URI in a list removes every entry for that layer, whatever field value
            // it was cached under.
            ResetLayerBasedSymbologyCache(new List<string>() { uri });
        }

        public void ResetLayerBasedSymbologyCache(List<string> uris)
        {
            // An empty list removes nothing. It is not treated like the blank-URI case.
            if (uris.Count == 0)
            {
                return;
            }

            // The matching keys are copied with ToList before any removal, so the loop runs over a
            // fixed snapshot. URIs must match exactly under default string equality, and the cost
            // grows with keys times URIs.
            var keysToRemove = _imageSourcesDictionary.Keys.Where(x => uris.Contains(x.LayerUri)).ToList();
            for (int index = 0; index < keysToRemove.Count; index++)
            {
                var key = keysToRemove[index];
                // TryRemove simply returns false if another thread already removed the key.
                _imageSourcesDictionary.TryRemove(key, out _);
            }
        }

        public void ResetOverrideSymbologyCache(string uri = "")
        {
            if (string.IsNullOrWhiteSpace(uri))
            {
                _overrideImageSourceDictionary.Clear();
                return;
            }

            ResetOverrideSymbologyCache(new List<string>() { uri });
        }

        public void ResetOverrideSymbologyCache(List<string> uris)
        {
            if (uris.Count == 0)
            {
                return;
            }

            // The method group uris.Contains matches whole URIs exactly.
            var keysToRemove = _overrideImageSourceDictionary.Keys.Where(uris.Contains).ToList();
            for (int index = 0; index < keysToRemove.Count; index++)
            {
                var key = keysToRemove[index];
                _overrideImageSourceDictionary.TryRemove(key, out _);
            }
        }

        #endregion

        #region Get Imagesource and Large and Small Swatches

        public (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetOverrideSymbology(string uri)
        {
            // A missing URI returns DefaultImageSource, so callers cannot tell "no override" from
            // an override that rendered as the default.
            return _overrideImageSourceDictionary.TryGetValue(uri, out var imageSource) ? imageSource : DefaultImageSource;
        }

        public void UpdateOverrideSymbologyCache(string uri, (ImageSource, ImageSource, CIMColor) newOverrideSymbology)
        {
            // The update delegate ignores the old value, so an existing entry is always replaced.
            _overrideImageSourceDictionary.AddOrUpdate(uri, newOverrideSymbology, (s, tuple) => newOverrideSymbology);
        }

        public async Task<(ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color)> GetOrAddOverrideSymbologyCacheAsync(string uri, string newOverrideSymbolReference)
        {
            // A hit returns without reading the XML, so a new symbol reference for a cached URI is
            // ignored until the entry is updated or reset.
            if (_overrideImageSourceDictionary.TryGetValue(uri, out var cachedTuple))
            {
                return cachedTuple;
            }

            (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) addedImageSource = await GetSymbolImageSourceFromSymbolReferenceXmlForIntelAsyncImpl(newOverrideSymbolReference) ?? DefaultImageSource;
            // A null render result (blank XML or failed patch-size query) is stored as
            // DefaultImageSource, so later calls keep getting it until reset. If another caller
            // stored this URI during the await, GetOrAdd returns that stored value and discards
            // this rendering.
            return _overrideImageSourceDictionary.GetOrAdd(uri, addedImageSource);
        }

        /// <summary>
        /// A null renderer, or a renderer type not handled below, returns DefaultImageSource
        /// without touching the cache.
        /// </summary>
        public (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetImageSource(Row row, CIMRenderer renderer, string layerURI)
        {
            if (renderer == null)
            {
                return DefaultImageSource;
            }

            if (renderer is CIMSimpleRenderer simple)
            {
                return GetImageSource(simple, layerURI);
            }

            if (renderer is CIMDictionaryRenderer dictionary)
            {
                return GetImageSource(row, dictionary, layerURI);
            }

            if (renderer is CIMUniqueValueRenderer uniqueValue)
            {
                return GetImageSource(row, uniqueValue, layerURI);
            }

            if (renderer is CIMClassBreaksRenderer classBreaks)
            {
                return GetImageSource(row, classBreaks, layerURI);
            }

            if (renderer is CIMProportionalRenderer proportional)
            {
                return GetImageSource(row, proportional, layerURI);
            }

            return DefaultImageSource;
        }

        private (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetImageSource(CIMSimpleRenderer simpleRenderer, string layerURI)
        {
            // A simple renderer draws every row with one symbol, so there is one entry per layer
            // with a null value part and the row is not read.
            var key = ValueTuple.Create(layerURI, (object)null);
            if (_imageSourcesDictionary.TryGetValue(key, out var imageSource))
            {
                return imageSource;
            }

            var addedImageSource = GetImageSourceFromSymbol(simpleRenderer.Symbol.Symbol);
            // If a concurrent caller added the key first, TryAdd leaves that entry in place while
            // this call still returns its own rendering.
            _imageSourcesDictionary.TryAdd(key, addedImageSource);
            return addedImageSource;
        }

        private (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetImageSource(Row row, CIMDictionaryRenderer dictionaryRenderer, string layerURI)
        {
            // Each field-map entry maps a dictionary attribute name (Key) to a row field name
            // (Value). The resulting attribute set selects the symbol and also forms the cache
            // key.
            var dictionaryAttributes = new Dictionary<string, object>();
            for (var index = 0; index < dictionaryRenderer.FieldMap.Length; index++)
            {
                CIMStringMap cimStringMap = dictionaryRenderer.FieldMap[index];
                // Entries with a blank key or field name are skipped.
                if (string.IsNullOrWhiteSpace(cimStringMap.Key) || string.IsNullOrWhiteSpace(cimStringMap.Value))
                {
                    continue;
                }

                // A result of -1 means the mapped field is absent from the row, so it
                // contributes no attribute.
                if (row.FindField(cimStringMap.Value) < 0)
                {
                    continue;
                }

                // Keys must be distinct across the field map, since Dictionary.Add throws
                // ArgumentException on a repeated key.
                dictionaryAttributes.Add(cimStringMap.Key, row[cimStringMap.Value]);
            }

            // The dictionary itself compares by reference, so it is serialized to a JSON string
            // that compares by value. Rows with the same mapped values in the same order then
            // share one cache entry.
            var dictionaryAttributesString = JsonConvert.SerializeObject(dictionaryAttributes);

            var key = ValueTuple.Create(layerURI, (object)dictionaryAttributesString);
            if (_imageSourcesDictionary.TryGetValue(key, out var imageSource))
            {
                return imageSource;
            }

            try
            {
                // The dictionary name is resolved from the renderer, then the symbol is built from
                // the collected attributes.
                string dictionaryName = CoreService.GetDictionaryName(dictionaryRenderer);
                var addedImageSource = GetImageSourceFromSymbol(SymbolFactory.Instance.GetDictionarySymbol(dictionaryName, dictionaryAttributes));
                _imageSourcesDictionary.TryAdd(key, addedImageSource);
                return addedImageSource;
            }
            catch (Exception e) //In some cases, the GetDictionaryName fails because the renderer is not a valid one.
            {
                // The exception is logged and the default point symbol is rendered and cached
                // under this key. That attribute combination is not retried until the layer's
                // entries are reset.
                ModuleICAP.Instance.EventLogger.EventLogException(e, nameof(GetImageSource));
                var addedImageSource = GetImageSourceFromSymbol(SymbolFactory.Instance.DefaultPointSymbol);
                _imageSourcesDictionary.TryAdd(key, addedImageSource);
                return addedImageSource;
            }
        }

        private (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetImageSource(Row row, CIMUniqueValueRenderer uniqueValueRenderer, string layerURI)
        {
            // A null renderer or an empty field list returns the default without caching.
            if (uniqueValueRenderer?.Fields == null || !uniqueValueRenderer.Fields.Any())
            {
                return DefaultImageSource;
            }

            // Only the first field is read, so classes are matched on that field's value alone.
            var fieldName = uniqueValueRenderer.Fields[0];
            var fieldIndex = row.FindField(fieldName);

            if (fieldIndex < 0)
            {
                return DefaultImageSource;
            }

            var rowValue = row[fieldIndex];
            // A null value becomes the empty string, so null rows share the "" key and match
            // classes that list "". The string is taken before the value is released below.
            var fieldValue = rowValue?.ToString() ?? String.Empty;

            // The value is no longer needed after conversion, so streams are closed, disposables
            // disposed and COM objects released. Otherwise repeated row reads would keep those
            // resources alive.
            if (rowValue != null)
            {
                // memory leak fix
                if (rowValue is MemoryStream memStream)
                {
                    memStream.Close();
                }

                if (rowValue is IDisposable disposable)
                {
                    disposable.Dispose();
                }

                if (Marshal.IsComObject(rowValue))
                {
                    Marshal.ReleaseComObject(rowValue);
                }
            }

            var key = ValueTuple.Create(layerURI, (object)fieldValue);
            if (_imageSourcesDictionary.TryGetValue(key, out var imageSource))
            {
                return imageSource;
            }

            // With no groups, the default symbol is rendered but not cached, so every such call
            // renders again.
            if (uniqueValueRenderer.Groups == null || !uniqueValueRenderer.Groups.Any())
            {
                var defaultSymbol = uniqueValueRenderer.DefaultSymbol?.Symbol ?? SymbolFactory.Instance.DefaultPointSymbol;
                return GetImageSourceFromSymbol(defaultSymbol);
            }

            for (var groupIndex = 0; groupIndex < uniqueValueRenderer.Groups.Length; groupIndex++)
            {
                var group = uniqueValueRenderer.Groups[groupIndex];
                for (var classIndex = 0; classIndex < group.Classes.Length; classIndex++)
                {
                    var uniqueValueClass = group.Classes[classIndex];
                    // Matching is exact string comparison against each value's FieldValues, and
                    // the first matching class, in group order and then class order, wins.
                    if (uniqueValueClass.Values.Any(v => v.FieldValues.Contains(fieldValue)))
                    {
                        var addedImageSource = GetImageSourceFromSymbol(uniqueValueClass.Symbol?.Symbol ?? SymbolFactory.Instance.DefaultPointSymbol);
                        _imageSourcesDictionary.TryAdd(key, addedImageSource);
                        return addedImageSource;
                    }
                }
            }

            // No class matched: the renderer's default symbol, or the default point symbol, is
            // rendered and cached for this value.
            var cimSymbol = uniqueValueRenderer.DefaultSymbol?.Symbol ??  SymbolFactory.Instance.DefaultPointSymbol;
            var defaultImageSource = GetImageSourceFromSymbol(cimSymbol);
            _imageSourcesDictionary.TryAdd(key, defaultImageSource);

            return defaultImageSource;
        }

        private (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetImageSource(Row row, CIMClassBreaksRenderer classBreaksRenderer, string layerURI)
        {
            var valuePropertyName = classBreaksRenderer.Field;
            if (string.IsNullOrWhiteSpace(valuePropertyName))
            {
                return DefaultImageSource;
            }

            var value = Convert.ToDouble(row[valuePropertyName]);
            if (classBreaksRenderer.Breaks == null || !classBreaksRenderer.Breaks.Any())
            {
                return DefaultImageSource;
            }

            // Each distinct double gets its own entry, so continuous data can add many entries per
            // layer.
            var key = ValueTuple.Create(layerURI, (object)value);
            if (_imageSourcesDictionary.TryGetValue(key, out var imageSource))
            {
                return imageSource;
            }

            // The loop picks the break with the smallest upper bound not below the value, in any
            // break order. For bounds 10, 30, 20 and value 15, 10 is skipped, 30 is taken first
            // and 20 replaces it. A value of 35 matches nothing.
            CIMClassBreak classBreak = null;
            for (var index = 0; index < classBreaksRenderer.Breaks.Length; index++)
            {
                CIMClassBreak cimClassBreak = classBreaksRenderer.Breaks[index];
                if (value > cimClassBreak.UpperBound)
                {
                    continue;
                }

                if (classBreak == null)
                {
                    classBreak = cimClassBreak;
                }

                if (classBreak.UpperBound > cimClassBreak.UpperBound)
                {
                    classBreak = cimClassBreak;
                }
            }

            // If no break covers the value, the renderer's default symbol is used, then the
            // default point symbol.
            var cimSymbol = classBreak != null ? classBreak.Symbol?.Symbol : classBreaksRenderer.DefaultSymbol?.Symbol;
            cimSymbol = cimSymbol ?? SymbolFactory.Instance.DefaultPointSymbol;

            // Graduated-symbol breaks keep their own patch size so the swatch shows symbol size.
            // Every other break type uses the overriding patch size.
            bool overridePatchWidthAndHeight = classBreaksRenderer.ClassBreakType != ClassBreakType.GraduatedSymbol;
            var addedImageSource = GetImageSourceFromSymbol(cimSymbol, overridePatchWidthAndHeight);
            _imageSourcesDictionary.TryAdd(key, addedImageSource);
            return addedImageSource;
        }

        private (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetImageSource(Row row, CIMProportionalRenderer proportionalRenderer, string layerURI)
        {
            var valuePropertyName = proportionalRenderer.Field;
            if (string.IsNullOrWhiteSpace(valuePropertyName))
            {
                return DefaultImageSource;
            }

            // The value only spreads the cache key, since the same minimum symbol is rendered for
            // every value.
            var value = Convert.ToDouble(row[valuePropertyName]);

            var key = ValueTuple.Create(layerURI, (object)value);
            if (_imageSourcesDictionary.TryGetValue(key, out var imageSource))
            {
                return imageSource;
            }

            var minSymbol = proportionalRenderer.MinSymbol?.Symbol ?? SymbolFactory.Instance.DefaultPointSymbol;
            // Passing false keeps the style item's own patch size instead of the -128 defaults.
            var addedImageSource = GetImageSourceFromSymbol(minSymbol, false);
            _imageSourcesDictionary.TryAdd(key, addedImageSource);

            return addedImageSource;
        }

        /// <summary>
        /// When overridePatchWidthAndHeight is false, patchWidth and patchHeight are ignored. A
        /// null symbol becomes an empty point symbol, so a rendering is always produced.
        /// </summary>
        private static (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) GetImageSourceFromSymbol(CIMSymbol symbol, bool overridePatchWidthAndHeight = true, int patchWidth = -128, int patchHeight = -128)
        {
            symbol ??= new CIMPointSymbol();

            var symbolStyleItem = GetSymbolStyleItem(symbol, overridePatchWidthAndHeight, patchWidth, patchHeight);
            // Both previews use PatchHeight for width and height, so they are square and
            // patchWidth does not affect their size. The small preview is drawn with the module's
            // default color.
            var imageSource = StyleItem.GeneratePreview(symbolStyleItem, symbolStyleItem.PatchHeight, symbolStyleItem.PatchHeight);
            var imageSourceSmall = StyleItem.GenerateSymbolPreview(symbolStyleItem, ModuleICAP.Instance.DefaultColor, symbolStyleItem.PatchHeight, symbolStyleItem.PatchHeight);

            var color = GetAverageColor(symbol);

            // Frozen images can be read from threads other than the one that built them. That
            // matters because entries are cached and the XML path builds them on the queued task.
            if (imageSource is {CanFreeze: true, IsFrozen: false})
            {
                imageSource.Freeze();
            }

            if (imageSourceSmall is {CanFreeze: true, IsFrozen: false})
            {
                imageSourceSmall.Freeze();
            }

            return (imageSource, imageSourceSmall, color);
        }

        /// <summary>
        /// Each channel is averaged as a root mean square. For red (255,0,0) and black (0,0,0), r
        /// is 65025 over n = 2, sqrt(32512.5) ≈ 180.3, giving (180,0,0).
        /// </summary>
        private static CIMColor GetAverageColor(CIMSymbol symbol)
        {
            var r = 0;
            var g = 0;
            var b = 0;
            var n = 0;
            var colors = new List<CIMColor>();
            SymbolUtil.GetSymbolColor(symbol, false, colors);
            for (var index = 0; index < colors.Count; index++)
            {
                var cimColor = colors[index];
                var color = cimColor.GetColorFromCIMColor();
                r += color.R * color.R;
                g += color.G * color.G;
                b += color.B * color.B;
                ++n;
            }

            // With no colors all sums stay 0, so the result is black (0,0,0), not DefaultCimColor.
            if (n < 1) // don't divide by zero
            {
                n = 1;
            }
            try
            {
                var rr = Math.Sqrt((double)r / (double)n);
                var gg = Math.Sqrt((double)g / (double)n);
                var bb = Math.Sqrt((double)b / (double)n);
                // Each root is at most 255, and the byte cast truncates it, so 180.3 becomes 180.
                return CIMColor.CreateRGBColor((byte)rr, (byte)gg, (byte)bb);
            }
            catch (Exception) //An intermittent error occurs here. Couldn't reproduce. fallback to near white;
            {
                return DefaultCimColor;
            }
        }

        /// <summary>
        /// Returns null when the size query throws or yields nothing. A null mapping module also
        /// lands in the catch, because awaiting the null task throws inside the try. Missing WIDTH
        /// or HEIGHT entries default to 32.
        /// </summary>
        private static async Task<(int Width, int Height)?> GetPatchWidthAndHeightFromSymbolReferenceXmlAsync(string symbolReferenceXml)
        {
            INativePropertySet patchWidthHeight = null;
            try
            {
                patchWidthHeight = await ModuleICAP.InternalMappingModule?.QuerySymbolPatchSizeAsync(symbolReferenceXml, false, Progressor.None);
            }
            catch (Exception e)
            {
                ModuleICAP.Instance.EventLogger.EventLogException(e, nameof(GetPatchWidthAndHeightFromSymbolReferenceXmlAsync));
            }

            if (patchWidthHeight == null)
            {
                return null;
            }

            int width = 32;
            int height = 32;
            if (patchWidthHeight.ContainsKey("WIDTH"))
            {
                // The stored value must be a boxed int; the unboxing cast throws otherwise, and
                // this is outside the try.
                width = (int)patchWidthHeight.GetValue("WIDTH");
            }

            if (patchWidthHeight.ContainsKey("HEIGHT"))
            {
                height = (int)patchWidthHeight.GetValue("HEIGHT");
            }

            return (width, height);
        }

        /// <summary>
        /// Returns one frozen bitmap for the symbol picker, or null for blank XML or a failed size
        /// query.
        /// </summary>
        internal static async Task<ImageSource> GetSymbolImageSourceFromSymbolReferenceXmlForSymbolPickerAsync(string symbolReferenceXml)
        {
            if (string.IsNullOrWhiteSpace(symbolReferenceXml))
            {
                return null;
            }

            (int Width, int Height)? maybePatchWidthAndHeight = await GetPatchWidthAndHeightFromSymbolReferenceXmlAsync(symbolReferenceXml);
            if (maybePatchWidthAndHeight == null)
            {
                return null;
            }

            // Both dimensions grow by 1 when both are positive, and otherwise both shrink by 1.
            // For example, 32×32 becomes 33×33 and 0×32 becomes -1×31. The buffer call takes
            // height before width.
            var bufferAdjustment = maybePatchWidthAndHeight.Value.Height > 0 && maybePatchWidthAndHeight.Value.Width > 0 ? 1 : -1;
            var buffer = SymbolUtil.GenerateStyleItemPreviewBuffer(symbolReferenceXml,
                maybePatchWidthAndHeight.Value.Height + bufferAdjustment,
                maybePatchWidthAndHeight.Value.Width + bufferAdjustment,
                ArcGIS.Desktop.Internal.Mapping.Utilities.CreateColorSettingsArgFromActiveView(false),
                false);

            var bitmapFromBuffer = BitmapUtil.CreateBitmapFromBuffer(buffer.GetBuffer(), buffer.GetSize());
            if (bitmapFromBuffer is { CanFreeze: true, IsFrozen: false })
            {
                bitmapFromBuffer.Freeze();
            }

            return bitmapFromBuffer;
        }

        /// <summary>
        /// Gives callers in the same assembly the XML rendering path that
        /// GetOrAddOverrideSymbologyCacheAsync uses. Nothing from this path is cached here.
        /// </summary>
        internal static Task<(ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color)?> GetSymbolImageSourceFromSymbolReferenceXmlForIntelAsync(string symbolReferenceXml)
        {
            return GetSymbolImageSourceFromSymbolReferenceXmlForIntelAsyncImpl(symbolReferenceXml);
        }

        private static async Task<(ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color)?> GetSymbolImageSourceFromSymbolReferenceXmlForIntelAsyncImpl(string symbolReferenceXml)
        {
            if (string.IsNullOrWhiteSpace(symbolReferenceXml))
            {
                return null;
            }

            (int Width, int Height)? maybePatchWidthAndHeight = await GetPatchWidthAndHeightFromSymbolReferenceXmlAsync(symbolReferenceXml);
            if (maybePatchWidthAndHeight == null)
            {
                return null;
            }

            // Width and height get the same ±1 adjustment as the picker path, and the XML is
            // parsed and rendered inside QueuedTask.Run. A reference with no symbol renders as an
            // empty point symbol.
            var bufferAdjustment = maybePatchWidthAndHeight.Value.Height > 0 && maybePatchWidthAndHeight.Value.Width > 0 ? 1 : -1;
            (ImageSource LargeSwatch, ImageSource SmallSwatch, CIMColor Color) imageSource
                = await QueuedTask.Run(() => GetImageSourceFromSymbol(CIMSymbolReference.FromXml(symbolReferenceXml)?.Symbol,
                    true,
                    maybePatchWidthAndHeight.Value.Width + bufferAdjustment,
                    maybePatchWidthAndHeight.Value.Height + bufferAdjustment));

            return imageSource;
        }

        /// <summary>
        /// Without the override flag, the style item keeps whatever patch size SymbolStyleItem
        /// starts with.
        /// </summary>
        private static SymbolStyleItem GetSymbolStyleItem(CIMSymbol symbol, bool overridePatchWidthAndHeight, int patchWidth, int patchHeight)
        {
            var symbolStyleItem = new SymbolStyleItem
            {
                Symbol = symbol
            };
            if (overridePatchWidthAndHeight)
            {
                symbolStyleItem.PatchWidth = patchWidth;
                symbolStyleItem.PatchHeight = patchHeight;
            }

            return symbolStyleItem;
        }

        #endregion
    }
}
