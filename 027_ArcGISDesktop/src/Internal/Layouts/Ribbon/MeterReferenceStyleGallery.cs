/*
 * Ribbon style galleries for topographic guide elements, map grids and frame border, background
 * and shadow symbols. Most galleries keep an item only when Applies accepts the root element name
 * of its XML. Their SortItems drops rejected items and orders the rest by name, descending.
 * IsEnabled joins an inline-context check with license or selection checks, and each InLine
 * subclass only passes true to its base's isInLine constructor. The map grid gallery also hides
 * reference grids while the default map frame is not rectangular, keeping them by position so a
 * later Initialize can put them back. Its ApplyAsync builds a grid from the chosen style on the
 * queued task and either applies it through the inline path or appends it to the default map
 * frame.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Xml;
using LicenseUtil = ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseUtil;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
    /// <summary>
    /// Lists meter reference guide styles, limited by the product specification in each item's XML
    /// and by the installed topographic licenses.
    /// </summary>
    internal class MeterReferenceStyleGallery : ArcGIS.Desktop.Internal.Layouts.Ribbon.LayoutStyleGalleryBase
    {
        /// <summary>
        /// Ribbon form of the gallery: it sets _staticImage and uses 64-unit patches. The isInLine
        /// constructor below leaves _staticImage at its base value.
        /// </summary>
        public MeterReferenceStyleGallery() : base(StyleItemType.LayoutElement, true, "", false, true, false)
        {
            _staticImage = true;
            _patchSize = 64;
        }

        public MeterReferenceStyleGallery(bool isInLine) : base(StyleItemType.LayoutElement, false, "", isInLine, false, false)
        {
            _patchSize = 64;
        }

        /// <summary>
        /// The getter yields null when InsertDefaults is null, while the setter writes straight
        /// through to InsertDefaults.
        /// </summary>
        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultMeterReferenceGuideStyleXml; set => LayoutsModule.InsertDefaults.DefaultMeterReferenceGuideStyleXml = value; }

        /// <summary>
        /// Applies only when the root is CIMMeterReferenceGuide and the ProductSpecification
        /// element has text that the current licenses allow.
        /// </summary>
        protected override bool Applies(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return false;

            string rootName = String.Empty;
            // A parse failure is swallowed, so rootName stays empty and the root check below
            // rejects the item.
            try
            {
                rootName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception)
            {
            }
            if (rootName != "CIMMeterReferenceGuide")
                return false;

            string productSpecification = string.Empty;
            // A missing ProductSpecification node makes SelectSingleNode return null. InnerText
            // then throws, the catch swallows it, and the empty value rejects the item.
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.LoadXml(xml);
                productSpecification = doc.SelectSingleNode("/CIMMeterReferenceGuide/ProductSpecification").InnerText;
            }
            catch
            {
            }
            if (string.IsNullOrEmpty(productSpecification))
                return false;

            // The TopographicMapping license accepts any product specification.
            if (LicenseUtil.IsLicensed(LicenseCode.TopographicMapping))
                return true;

            // Without TopographicMapping, "USTOPO" asks for that same license again and so fails.
            // Any other specification needs TopographicMappingEurope. For example, spec "USTOPO"
            // with only the Europe license gives false, and any other spec with the Europe license
            // gives true.
            return LicenseUtil.IsLicensed(productSpecification == "USTOPO" ? LicenseCode.TopographicMapping : LicenseCode.TopographicMappingEurope);
        }

        /// <summary>
        /// The ribbon form only needs the topographic license. The inline form also needs
        /// Element.IsShapeStyleEnabled for layout elements.
        /// </summary>
        public override bool IsEnabled()
        {
            return (!_isInLine || Element.IsShapeStyleEnabled(StyleItemType.LayoutElement))
                     && LicenseUtil.IsTopographicLicensed();
        }

        /// <summary>
        /// Filtering happens before sorting, so the list passed by ref is changed in place. The
        /// comparer swaps its operands to sort by name descending, so "B" comes before "A".
        /// </summary>
        public override void SortItems(ref List<StyleItemInternal> items)
        {
            if (items == null)
                return;

            items.RemoveAll(item => !Applies(item.ItemXml));

            items.Sort((i1, i2) => { return i2.Name.CompareTo(i1.Name); });
        }
    }

    internal class ElevationGuideBarStyleGalleryInLine : ElevationGuideBarStyleGallery
    {
        public ElevationGuideBarStyleGalleryInLine() : base(true) { }
    }

    /// <summary>
    /// Lists elevation guide bar styles, accepted by exact root name alone, with no product
    /// specification check.
    /// </summary>
    internal class ElevationGuideBarStyleGallery : ArcGIS.Desktop.Internal.Layouts.Ribbon.LayoutStyleGalleryBase
    {
        /// <summary>
        /// Unlike the other guide galleries, the ribbon form sets _staticImage to false.
        /// </summary>
        public ElevationGuideBarStyleGallery() : base(StyleItemType.LayoutElement, true, "", false, true, false)
        {
            _staticImage = false;
            _patchSize = 64;
        }

        /// <summary>
        /// The inline form uses 32-unit patches, half the ribbon size.
        /// </summary>
        public ElevationGuideBarStyleGallery(bool isInLine) : base(StyleItemType.LayoutElement, false, "", isInLine, false, false)
        {
            _patchSize = 32;
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultElevationGuideBarStyleXml; set => LayoutsModule.InsertDefaults.DefaultElevationGuideBarStyleXml = value; }

        protected override bool Applies(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return false;

            string rootName = String.Empty;
            try
            {
                rootName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception)
            {
            }

            return rootName == "CIMTMElevationGuideBarElement";
        }

        /// <summary>
        /// Passes both TopographicMapping and Defense to LicenseUtil.IsLicensed instead of the
        /// topographic check the other guide galleries use.
        /// </summary>
        public override bool IsEnabled()
        {
            return (!_isInLine || Element.IsShapeStyleEnabled(StyleItemType.LayoutElement))
                     && LicenseUtil.IsLicensed(LicenseCode.TopographicMapping,
                 LicenseCode.Defense);
        }

        /// <summary>
        /// Makes the framework's current tool the one registered under this id.
        /// </summary>
        protected override void SetCurrentTool()
        {
            ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_newElevationGuideBarTool";
        }

        public override void SortItems(ref List<StyleItemInternal> items)
        {
            if (items == null)
                return;

            items.RemoveAll(item => !Applies(item.ItemXml));

            items.Sort((i1, i2) => { return i2.Name.CompareTo(i1.Name); });
        }
    }

    /// <summary>
    /// Lists slope guide styles, matched only by the CIMSlopeGuide root name.
    /// </summary>
    internal class SlopeGuideStyleGallery : ArcGIS.Desktop.Internal.Layouts.Ribbon.LayoutStyleGalleryBase
    {
        public SlopeGuideStyleGallery() : base(StyleItemType.LayoutElement, true, "", false, true, false)
        {
            _staticImage = true;
            _patchSize = 64;
        }

        public SlopeGuideStyleGallery(bool isInLine) : base(StyleItemType.LayoutElement, false, "", isInLine, false, false)
        {
            _patchSize = 64;
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultSlopeGuideStyleXml; set => LayoutsModule.InsertDefaults.DefaultSlopeGuideStyleXml = value; }

        /// <summary>
        /// An empty, null or unparsable XML gives an empty root name and is rejected.
        /// </summary>
        protected override bool Applies(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return false;

            string rootName = String.Empty;
            try
            {
                rootName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception)
            {
            }

            if (rootName != "CIMSlopeGuide")
                return false;

            return true;
        }

        public override bool IsEnabled()
        {
            return (!_isInLine || Element.IsShapeStyleEnabled(StyleItemType.LayoutElement))
                     && LicenseUtil.IsTopographicLicensed();
        }

        protected override void SetCurrentTool()
        {
            ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_newSlopeGuideTool";
        }

        /// <summary>
        /// Same filter-then-descending-name order as the other guide galleries.
        /// </summary>
        public override void SortItems(ref List<StyleItemInternal> items)
        {
            if (items == null)
                return;

            items.RemoveAll(item => !Applies(item.ItemXml));

            items.Sort((i1, i2) => { return i2.Name.CompareTo(i1.Name); });
        }
    }

    internal class SlopeGuideStyleGalleryInLine : SlopeGuideStyleGallery
    {
        public SlopeGuideStyleGalleryInLine() : base(true) { }
    }

    /// <summary>
    /// Lists map product feature guide styles, matched only by the CIMMapProductFeatureGuide root
    /// name.
    /// </summary>
    internal class ProductFeatureGuideStyleGallery : ArcGIS.Desktop.Internal.Layouts.Ribbon.LayoutStyleGalleryBase
    {
        public ProductFeatureGuideStyleGallery() : base(StyleItemType.LayoutElement, true, "", false, true, false)
        {
            _staticImage = true;
            _patchSize = 64;
        }

        public ProductFeatureGuideStyleGallery(bool isInLine) : base(StyleItemType.LayoutElement, false, "", isInLine, false, false)
        {
            _patchSize = 64;
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultProductFeatureGuideStyleXml; set => LayoutsModule.InsertDefaults.DefaultProductFeatureGuideStyleXml = value; }

        protected override bool Applies(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return false;

            string rootName = String.Empty;
            try
            {
                rootName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception)
            {
            }

            if (rootName != "CIMMapProductFeatureGuide")
                return false;

            return true;
        }

        public override bool IsEnabled()
        {
            return (!_isInLine || Element.IsShapeStyleEnabled(StyleItemType.LayoutElement))
                     && LicenseUtil.IsTopographicLicensed();
        }

        /// <summary>
        /// Makes the framework's current tool the feature guide tool, selected by its id string.
        /// </summary>
        protected override void SetCurrentTool()
        {
            ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_newProductFeatureGuideTool";
        }

        public override void SortItems(ref List<StyleItemInternal> items)
        {
            if (items == null)
                return;

            items.RemoveAll(item => !Applies(item.ItemXml));

            items.Sort((i1, i2) => { return i2.Name.CompareTo(i1.Name); });
        }
    }

    internal class ProductFeatureGuideStyleGalleryInLine : ProductFeatureGuideStyleGallery
    {
        public ProductFeatureGuideStyleGalleryInLine() : base(true) { }
    }

    /// <summary>
    /// Lists street index styles whose XML root is CIMMapProductGridStreetIndex.
    /// </summary>
    internal class ProductGridStreetIndexStyleGallery : ArcGIS.Desktop.Internal.Layouts.Ribbon.LayoutStyleGalleryBase
    {
        public ProductGridStreetIndexStyleGallery() : base(StyleItemType.LayoutElement, true, "", false, true, false)
        {
            _staticImage = true;
            _patchSize = 64;
        }

        public ProductGridStreetIndexStyleGallery(bool isInLine) : base(StyleItemType.LayoutElement, false, "", isInLine, false, false)
        {
            _patchSize = 64;
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultProductGridStreetIndexStyleXml; set => LayoutsModule.InsertDefaults.DefaultProductGridStreetIndexStyleXml = value; }

        protected override bool Applies(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return false;

            string rootName = String.Empty;
            try
            {
                rootName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception)
            {
            }

            if (rootName != "CIMMapProductGridStreetIndex")
                return false;

            return true;
        }

        /// <summary>
        /// Needs the topographic license, plus shape-style enablement when inline.
        /// </summary>
        public override bool IsEnabled()
        {
            return (!_isInLine || Element.IsShapeStyleEnabled(StyleItemType.LayoutElement))
                     && LicenseUtil.IsTopographicLicensed();
        }

        protected override void SetCurrentTool()
        {
            ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_newProductGridStreetIndexTool";
        }

        public override void SortItems(ref List<StyleItemInternal> items)
        {
            if (items == null)
                return;

            items.RemoveAll(item => !Applies(item.ItemXml));

            items.Sort((i1, i2) => { return i2.Name.CompareTo(i1.Name); });
        }
    }

    internal class ProductGridStreetIndexStyleGalleryInLine : ProductGridStreetIndexStyleGallery
    {
        public ProductGridStreetIndexStyleGalleryInLine() : base(true) { }
    }

    /// <summary>
    /// Lists glossary table styles whose XML root is CIMGlossaryTable.
    /// </summary>
    internal class GlossaryTableStyleGallery : ArcGIS.Desktop.Internal.Layouts.Ribbon.LayoutStyleGalleryBase
    {
        public GlossaryTableStyleGallery() : base(StyleItemType.LayoutElement, true, "", false, true, false)
        {
            _staticImage = true;
            _patchSize = 64;
        }

        public GlossaryTableStyleGallery(bool isInLine) : base(StyleItemType.LayoutElement, false, "", isInLine, false, false)
        {
            _patchSize = 64;
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultGlossaryTableStyleXml; set => LayoutsModule.InsertDefaults.DefaultGlossaryTableStyleXml = value; }

        protected override bool Applies(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return false;

            string rootName = String.Empty;
            try
            {
                rootName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception)
            {
            }

            if (rootName != "CIMGlossaryTable")
                return false;

            return true;
        }

        public override bool IsEnabled()
        {
            return (!_isInLine || Element.IsShapeStyleEnabled(StyleItemType.LayoutElement))
                     && LicenseUtil.IsTopographicLicensed();
        }

        protected override void SetCurrentTool()
        {
            ArcGIS.Desktop.Framework.FrameworkApplication.CurrentTool = "esri_layouts_newGlossaryTableTool";
        }

        /// <summary>
        /// Filters out items whose XML root is not CIMGlossaryTable, then sorts the rest by name,
        /// descending.
        /// </summary>
        public override void SortItems(ref List<StyleItemInternal> items)
        {
            if (items == null)
                return;

            items.RemoveAll(item => !Applies(item.ItemXml));

            items.Sort((i1, i2) => { return i2.Name.CompareTo(i1.Name); });
        }
    }

    internal class GlossaryTableStyleGalleryInLine : GlossaryTableStyleGallery
    {
        public GlossaryTableStyleGalleryInLine() : base(true) { }
    }

    internal class MapGridStyleGalleryInLine : MapGridStyleGallery
    {
        public MapGridStyleGalleryInLine() : base(true) { }
    }

    /// <summary>
    /// Lists graticule, measured, reference and custom grid styles for the default map frame of the
    /// active layout view.
    /// </summary>
    internal class MapGridStyleGallery : ArcGIS.Desktop.Internal.Layouts.Ribbon.LayoutStyleGalleryBase
    {
        /// <summary>
        /// Maps an item's original position in ItemCollection to a reference grid item that
        /// Initialize removed, so it can be reinserted at that position.
        /// </summary>
        private Dictionary<int, StyleItemInternal> _restoreItems = new Dictionary<int, StyleItemInternal>();
        public MapGridStyleGallery() : base(StyleItemType.MapGridSymbol, true, "", false, true, false)
        {
            _staticImage = true;
            // Map grid patches are 170 units, far larger than the 64-unit patches of the element
            // galleries.
            _patchSize = 170;
            _selectOnRefresh = false;
        }

        public MapGridStyleGallery(bool isInLine) : base(StyleItemType.MapGridSymbol, false, "", isInLine, false, false)
        {
            _patchSize = 170;
            _selectOnRefresh = false;
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultMapGridStyleXml; set => LayoutsModule.InsertDefaults.DefaultMapGridStyleXml = value; }

        /// <summary>
        /// Returns the XML root element name. It returns an empty string for null, empty or
        /// unparsable XML, so callers can compare it without checks.
        /// </summary>
        private string GridType(string xml)
        {
            if (string.IsNullOrEmpty(xml))
                return string.Empty;

            string rootName = string.Empty;
            try
            {
                rootName = XmlUtil.GetRootElementName(xml);
            }
            catch (Exception)
            {
            }
            return rootName;
        }

        protected override bool Applies(string xml)
        {
            string rootName = GridType(xml);
            // Any of the four grid root names qualifies an item.
            return (rootName == "CIMGraticule") || (rootName == "CIMMeasuredGrid") || (rootName == "CIMReferenceGrid") || (rootName == "CIMCustomGrid");
        }

        private bool IsReferenceGrid(string xml)
        {
            string rootName = GridType(xml);

            return (rootName == "CIMReferenceGrid");
        }

        /// <summary>
        /// Checks whether the frame's CIM definition holds any CIMReferenceGrid. A null frame, a
        /// non-map-frame element or a null Grids array gives false.
        /// </summary>
        private bool ContainsReferenceGrid(MapFrame mapFrame)
        {
            var xx = mapFrame?.CIMElement as CIMMapFrame;
            if (xx == null || xx.Grids == null)
                return false;
            foreach (var x in xx.Grids)
            {
                if (x is CIMReferenceGrid)
                    return true;
            }
            return false;

        }
        /// <summary>
        /// Runs after base initialization. It stops early when there is no active layout or default
        /// map frame name.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
            var lvi = LayoutsModule.ActiveLayoutView;
            var layout = lvi?.Layout;
            var mapFrameName = LayoutsModule.ActiveLayoutView?.DefaultMapFrame?.Name;
            if (layout == null || string.IsNullOrEmpty(mapFrameName))
                return;


            bool isRectangular = false;
            try
            {
                // The layout service is queried on the queued task. Any failure ends Initialize
                // and leaves the item list as it is.
                isRectangular = await QueuedTask.Run(() =>
                {
                    return LayoutsModule.LayoutService.IsMapFrameRectangular(layout.ProjectID, layout.URI, mapFrameName);
                });
            }
            catch
            {
                return;
            }
            
            if (isRectangular)
            {
                // Saved items are reinserted in ascending key order, so each earlier insert shifts
                // the list just enough for the next key to land at its original index. For
                // example, [A, R1, B, R2] was reduced to [A, B] with keys 1 and 3. Inserting at 1
                // gives [A, R1, B], and inserting at 3 gives [A, R1, B, R2].
                if (_restoreItems != null && _restoreItems.Any())
                {
                    var keys = new List<int>();
                    foreach (var item in _restoreItems)
                        keys.Add(item.Key);
                    keys.Sort();
                    foreach (var key in keys)
                    {
                        Insert(key, _restoreItems[key]);
                    }
                }
                // Clearing the saved items stops a later Initialize on a rectangular frame from
                // inserting them again.
                _restoreItems.Clear();
                return;
            }
            // remove RRingReferenceGrids since we are not rectangular
            bool anyRemoved = false;
            var styleItemsToAdd = new List<StyleItemInternal>();
            int index = 0;
            // index counts every StyleItemInternal row, kept or removed, so the saved keys are
            // positions in the full list.
            foreach (var row in ItemCollection)
            {
                var sii = row as StyleItemInternal;
                if (sii != null)
                {
                    if (IsReferenceGrid(sii.ItemXml))
                    {
                        _restoreItems[index] = sii;
                        anyRemoved = true;
                    }
                    else
                    {
                        styleItemsToAdd.Add(sii);
                    }
                    index++;
                }
            }

            // The list is rebuilt only when a reference grid was found, which avoids a needless
            // Clear and reload.
            if (anyRemoved)
            {
                Clear();
                if (styleItemsToAdd != null && styleItemsToAdd.Any())
                {
                    foreach (var si in styleItemsToAdd)
                    {
                        Add(si);
                    }
                }
            }

        }

        /// <summary>
        /// Enabled only when the active layout view's selection is non-empty and holds only map
        /// frames that have maps. A default map frame must also exist and be in Map viewing mode.
        /// The inline form also needs shape-style enablement for map grid symbols.
        /// </summary>
        public override bool IsEnabled()
        {
            var lvi = LayoutsModule.ActiveLayoutView;
            if (lvi == null)
                return false;
            if (lvi.Layout?.SelectedElements == null)
                return false;
            if (!lvi.Layout.SelectedElements.Any())
                return false;
            if (lvi.Layout.SelectedElements.Any(item => !(item is MapFrame)))
                return false;

            if (lvi.Layout.SelectedElements.Any(item => (item as MapFrame).Map == null))
                return false;
            if (!lvi.DefaultMapFrameExists)
                return false;
            if (lvi.DefaultMapFrame.ViewingMode != MapViewingMode.Map)
                return false;
            return (!_isInLine || Element.IsShapeStyleEnabled(StyleItemType.MapGridSymbol));
        }

        /// <summary>
        /// Replaces the text between the first "&lt;Name&gt;" and the first "&lt;/Name&gt;". For
        /// example, "&lt;X&gt;&lt;Name&gt;Old&lt;/Name&gt;&lt;/X&gt;" with "New" becomes
        /// "&lt;X&gt;&lt;Name&gt;New&lt;/Name&gt;&lt;/X&gt;". Without a "&lt;/Name&gt;", Substring
        /// throws, and ApplyAsync's catch shows that error in a message box.
        /// </summary>
        private string ChangeNameInXml(string inXml, string newName)
        {
            int indexOfNameStart = inXml.IndexOf("<Name>");
            string xmlStart = inXml.Substring(0, indexOfNameStart + "<Name>".Length);
            int indexOfNameEnd = inXml.IndexOf("</Name>");
            string xmlEnd = inXml.Substring(indexOfNameEnd, inXml.Length - indexOfNameEnd);
            var returnXml = xmlStart + newName + xmlEnd;
            return returnXml;
        }

        /// <summary>
        /// Only the ribbon form with a non-static image makes the button's large and small images
        /// follow the applied item.
        /// </summary>
        public override async Task ApplyAsync(StyleItemInternal item)
        {
            if (!_isInLine && !_staticImage)
            {
                ImageSource bigImg = item.Image;
                ImageSource smallImage = bigImg;
                LargeImage = bigImg;
                SmallImage = smallImage;
            }

            var layout = LayoutsModule.ActiveLayoutView.Layout;
            if (layout == null)
                return;
            var mapFrame = LayoutsModule.ActiveLayoutView.DefaultMapFrame;
            if (mapFrame == null)
                return;

            CIMMapGrid mapGrid = null;
            try
            {
                // The item's display name is written into its XML before the layout service builds
                // the grid from it.
                string itemXml = ChangeNameInXml(item.ItemXml, item.Name);
                await QueuedTask.Run(() =>
                {
                    var mapGridXml = LayoutsModule.LayoutService.QueryMapGridFromStyleTemplate(LayoutsModule.ActiveLayoutView.Layout.ProjectID, LayoutsModule.ActiveLayoutView.Layout.URI, mapFrame.Name, itemXml);
                    mapGrid = XmlUtil.DeserializeXML<CIMMapGrid>(mapGridXml);
                    
                });

                if (mapGrid != null)
                {
                    if (_isInLine)
                    {
                        // The inline path hands the grid to MapFrame.ApplyMapGridStyleAsync.
                        // SelectedIndex is reset so the gallery shows no lasting selection.
                        await MapFrame.ApplyMapGridStyleAsync(layout, null, mapGrid);
                        base.SelectedIndex = -1;
                    }
                    else
                    {
                        // Grids is an array, so existing grids are copied into a list, the new
                        // grid is appended and the array is replaced. MapGridsExpanded is set so
                        // the frame's grids show expanded.
                        await Layout.DoBulkUpdateAsync(LayoutsModule.ActiveLayoutView.Layout, new string[] { mapFrame.Name },true,"",
                            (cimElement, i) =>
                            {
                                var cimMapFrame = cimElement as CIMMapFrame;
                                var mapGreids = new List<CIMMapGrid>();
                                if (cimMapFrame.Grids != null)
                                    mapGreids.AddRange(cimMapFrame.Grids);
                                mapGreids.Add(mapGrid);
                                cimMapFrame.Grids = mapGreids.ToArray();
                                cimMapFrame.MapGridsExpanded = true;
                            });
                        layout.ClearElementPartSelection();
                        // The newly appended grid is the last one, so selecting the last grid part
                        // selects it.
                        layout.SelectElementPart(mapFrame, ((mapFrame.CIMElement as CIMMapFrame).Grids).LastOrDefault(), true, true);
                        base.SelectedIndex = -1;
                    }
                }
            }
            catch (Exception ex)
            {
                // On any failure the selection is reset and the exception message is shown to the
                // user.
                base.SelectedIndex = -1;
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message);
            }
        }
    }

    /// <summary>
    /// Line-symbol gallery for frame borders, enabled only while the selected sub-element part is
    /// "border".
    /// </summary>
    internal class BorderStyleGalleryInLine : LineStyleGallery
    {
        public BorderStyleGalleryInLine() : base(true, Properties.Resources.GalleryBorders) { }

        public override bool IsEnabled()
        {
            return base.IsEnabled() && LayoutsModule.SubElement.Part == "border";
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultFrameBorderSymbolXml; set => LayoutsModule.InsertDefaults.DefaultFrameBorderSymbolXml = value; }
    }

    /// <summary>
    /// Polygon-symbol gallery for frame backgrounds, enabled only while the selected sub-element
    /// part is "background".
    /// </summary>
    internal class BackgroundStyleGalleryInLine : PolygonStyleGallery
    {
        public BackgroundStyleGalleryInLine() : base(true, Properties.Resources.GalleryBackgrounds) { }

        public override bool IsEnabled()
        {
            return base.IsEnabled() && LayoutsModule.SubElement.Part == "background";
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultFrameBackgroundSymbolXml; set => LayoutsModule.InsertDefaults.DefaultFrameBackgroundSymbolXml = value; }
    }

    /// <summary>
    /// Polygon-symbol gallery for frame shadows, enabled only while the selected sub-element part
    /// is "shadow". Its default comes from the frame shadow symbol XML.
    /// </summary>
    internal class ShadowStyleGalleryInLine : PolygonStyleGallery
    {
        public ShadowStyleGalleryInLine() : base(true, Properties.Resources.GalleryShadows) { }

        public override bool IsEnabled()
        {
            return base.IsEnabled() && LayoutsModule.SubElement.Part == "shadow";
        }

        protected override string DefaultStyle { get => LayoutsModule.InsertDefaults?.DefaultFrameShadowSymbolXml; set => LayoutsModule.InsertDefaults.DefaultFrameShadowSymbolXml = value; }
    }
}
