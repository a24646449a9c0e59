/*
 * Describes one raster function entry for display and processing. An entry is built from a
 * function template, given as a file path or as raw XML text, or from a registered RFx definition.
 * The constructors fill in the name, description, icons, category and type. Template entries keep
 * their XML in FunctionTemplateXML, while RFx entries keep the definition URI in FunctionID. Input
 * counts are not known after construction: HydrateNumberOfInputsAsync fills them for templates,
 * and InitSystemFunction fills them for system functions. GetURI then picks the identifier that
 * names the function: a resolved well-known path, the template file path, or the RFx URI.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;

using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;


using ArcGIS.Desktop.DataSourcesRaster;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using IRasterPropertiesService = ArcGIS.Desktop.Internal.DesktopService.IRasterPropertiesService;
using INativePropertySet = ArcGIS.Desktop.Internal.DesktopService.INativePropertySet;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing
{
    /// <summary>
    /// Defines a Raster Function user interface class.
    /// </summary>
    public sealed class RasterFunctionItem
    {


        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RasterFunctionItem"/> class.
        /// </summary>
        /// <param name="categoryID">The category ID.</param>
        /// <param name="templatePath">The raster function template path.</param>
        /// <param name="categoryType">The category type.</param>
        public RasterFunctionItem(string categoryID, string templatePath, esriRasterFunctionCategoryType categoryType) : this(templatePath)
        {
            // The chained constructor has already loaded or parsed templatePath by this point, so
            // this check runs only after that parse succeeded.
            if (categoryID.Length == 0 || templatePath.Length == 0)
            {
                throw new Exception();
            }

            this.CategoryID = categoryID;
            this.ParentCategoryType = categoryType;
        }

        /// <summary>
        /// These field initializers run before any constructor body, and every constructor then
        /// overwrites both names with its own defaults or images.
        /// </summary>
        private string _smallIconImage = "RasterFunctions16";
        private string _largeIconImage = "RasterFunctions32";

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RasterFunctionItem"/> class.
        /// </summary>
        /// <param name="templatePath">The raster function template path.</param>
        public RasterFunctionItem(string templatePath)
        {
            // Template entries default to the template icon pair; a non-empty Image element in the
            // XML can replace them below.
            this.FunctionItemType = esriRasterFunctionType.rasterFunctionTemplate;
            this.IsLicensed = true;
            this.IsWellKnownRFT = false;
            this.LargeIconImage = "RasterProcessingTemplate32";
            this.SmallIconImage = "RasterProcessingTemplate16";

            XDocument doc = null;
            // templatePath holds either a file path or the template XML itself. If no file exists
            // at that path, the string is parsed as XML, and malformed text throws out of the
            // constructor. FullPath is set only in the file case, so it stays null for entries
            // built from XML text.
            if (File.Exists(templatePath))
            {
                doc = XDocument.Load(templatePath);
                this.FullPath = templatePath;
            }
            else
                doc = XDocument.Parse(templatePath);

            if (doc != null)
            {
                // The document is stored in re-serialised form; HydrateNumberOfInputsAsync later
                // hands this string to the raster properties service.
                this.FunctionTemplateXML = doc.ToString();

                XElement root = doc.Root;
                if (root != null)
                {
                    XElement el = root.Element("Name");
                    if (el != null)
                        this.Name = el.Value;
                    else
                        this.Name = RasterResources.RasterFunction;

                    // For templates the function ID is just the display name, either from the XML
                    // or the resource default, so two templates with the same Name share an ID.
                    this.FunctionID = this.Name;

                    el = root.Element("Description");
                    if (el != null)
                        this.Description = el.Value;

                    el = root.Element("Help");
                    if (el != null)
                        this.FunctionHelp = el.Value;

                    el = root.Element("Thumbnail");
                    if (el != null)
                        this.ThumbnailEx = el.Value;
                    // If Thumbnail is absent, empty or not an existing file, a ThumbnailEx element
                    // takes its place. When that element is missing too, the earlier Thumbnail
                    // value is kept even if it is not a file.
                    if (string.IsNullOrEmpty(this.ThumbnailEx) || !File.Exists(ThumbnailEx))
                    {
                        el = root.Element("ThumbnailEx");
                        if (el != null)
                            this.ThumbnailEx = el.Value;
                    }

                    el = root.Element("Image");
                    if (el != null)
                    {
                        string img = el.Value;
                        if (!string.IsNullOrEmpty(img))
                        {
                            this.LargeIconImage = img;
                            this.SmallIconImage = _largeIconImage;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RasterFunctionItem"/> class.
        /// </summary>
        /// <param name="rfxDef">The RFx definition.</param>
        public RasterFunctionItem(RFxDefinition rfxDef)
        {
            if (rfxDef == null)
                throw new NullReferenceException();

            this.FunctionItemType = esriRasterFunctionType.rasterFunction;
            this.FunctionID = rfxDef.URI;
            this.IsWellKnownRFT = false;
            // A well-known RFT definition is treated as a template: it gets an absolute file path
            // and the template type. Because it also keeps the System parent type set below,
            // GetURI must test IsWellKnownRFT before the category.
            if (rfxDef.IsWellknownRFTDef)
            {
                this.FullPath = rfxDef.GetAbsPathForWellKnownRFxTemplate();
                this.IsWellKnownRFT = true;
                this.FunctionItemType = esriRasterFunctionType.rasterFunctionTemplate;
            }
            this.ParentCategoryType = esriRasterFunctionCategoryType.System;

            // Only this constructor sets the category, so FunctionCategory is null for entries
            // built from templates.
            this._rFxCategory = rfxDef.Category;

            this.CategoryID = rfxDef.RFxCategoryRefID;
            this.Name = rfxDef.Name;
            this.Description = rfxDef.Description;
            this.Tags = rfxDef.Tags;
            this.IsLicensed = rfxDef.HasLicense;

            string smallImage = "RasterFunctions16";
            string largeImage = "RasterFunctions32";

            if (rfxDef.Image.Length > 0)
            {
                largeImage = rfxDef.Image;
                // Derives the small icon from the large one. For example, "Slope32.png" becomes
                // "Slope16.png" and "Slope32" becomes "Slope16", while "Slope.png" is used
                // unchanged for both sizes. Replace changes every occurrence, so "A32B32" becomes
                // "A16B16".
                smallImage = rfxDef.Image.EndsWith(".png")
                    ? rfxDef.Image.EndsWith("32.png") ? rfxDef.Image.Replace("32.png", "16.png") : rfxDef.Image
                    : rfxDef.Image.EndsWith("32") ? rfxDef.Image.Replace("32", "16") : rfxDef.Image;
            }

            this.LargeIconImage = largeImage;
            this.SmallIconImage = smallImage;

            this.HelpContextID = rfxDef.HelpContextID;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:RasterFunctionItem"/> class.
        /// </summary>
        /// <param name="templatePath">The raster function template path.</param>
        /// <param name="portalInfo">The portal information.</param>
        public RasterFunctionItem(string templatePath, INativePropertySet portalInfo)
            : this(templatePath)
        {
            // Runs after the chained template constructor, so the portal information is added on
            // top of the values parsed from the template.
            this.PortalInfo = portalInfo;
        }
        #endregion

        #region Properties

        public string CategoryID { get; internal set; }

        private ItemCategory _rFxCategory = null;
        public ItemCategory FunctionCategory
        {
            get { return _rFxCategory; }
        }

        public string FunctionID { get; internal set; }

        public esriRasterFunctionType FunctionItemType { get; private set; }

        public string Name { get; internal set; }

        public string Description { get; internal set; }

        public string FunctionHelp { get; private set; }

        public string HelpContextID { get; private set; }

        public string ThumbnailEx { get; internal set; }

        public string SmallIconImage
        {
            get
            {
                return _smallIconImage;
            }
            private set { _smallIconImage = value; }
        }

        /// <summary>
        /// Calls BitmapUtil with the current icon name on every read rather than keeping a stored
        /// ImageSource.
        /// </summary>
        public ImageSource SmallIconImageSource
        {
            get
            {
                return BitmapUtil.GetImageSource(SmallIconImage);
            }
        }

        public string LargeIconImage
        {
            get { return _largeIconImage; }
            private set { _largeIconImage = value; }
        }

        public ImageSource LargeIconImageSource
        {
            get
            {
                return BitmapUtil.GetImageSource(LargeIconImage);
            }
        }

        public string FullPath { get; internal set; }

        public string FunctionTemplateXML { get; internal set; }

        /// <summary>
        /// Stays 0 until HydrateNumberOfInputsAsync or InitSystemFunction has run.
        /// </summary>
        public int NumberOfInputs { get; internal set; }
        public bool AcceptsRasterArray { get; private set; }
        public int MaxScalarInputs { get; private set; }

        public bool IsLicensed { get; private set; }

        public string Tags { get; private set; }

        public esriRasterFunctionCategoryType ParentCategoryType { get; private set; }

        public bool IsWellKnownRFT { get; private set; }
        #endregion

        #region Methods

        // Update raster inputs count for Raster Function Template (RFT)
        internal async Task HydrateNumberOfInputsAsync()
        {
            // Entries without template XML, such as RFx system functions, are left untouched;
            // InitSystemFunction covers those instead.
            if (string.IsNullOrEmpty(FunctionTemplateXML))
                return;

            try
            {
                // The service lookup and the property query run inside QueuedTask.Run. The
                // assignments after the await run back on the caller's context.
                INativePropertySet propertySet = await QueuedTask.Run(() =>
                    {
                        IRasterPropertiesService rasterPropertiesService = ServiceManager.Find<IRasterPropertiesService>();
                        return rasterPropertiesService.GetFunctionProperties(FunctionTemplateXML);
                    });

                if (propertySet != null)
                {
                    // The casts unbox, so a property stored as anything other than a boxed int or
                    // bool throws. The catch below then swallows that, leaving the earlier values.
                    object propertyValue = propertySet.GetValue("NumberOfInputs");
                    if (propertyValue != null)
                        NumberOfInputs = (int)propertyValue;

                    propertyValue = propertySet.GetValue("AcceptsRasterArray");
                    if (propertyValue != null)
                        AcceptsRasterArray = (bool)propertyValue;
                }
            }
            catch (Exception ex)
            {
                // Failures are reported and swallowed, so callers cannot tell a failed lookup from
                // a template with zero inputs.
                DataSourcesRasterUtils.ProcessException("RasterFunctionItem", "HydrateNumberOfInputsAsync", ex, "Failed to get number of inputs from raster function template.");
            }
        }

        // Update raster inputs count for system functions by inspecting the associated RFx definition.
        internal void InitSystemFunction()
        {
            // Only plain RFx functions are counted here. Well-known RFTs were switched to the
            // template type in their constructor, so they return early.
            if (FunctionItemType != esriRasterFunctionType.rasterFunction)
                return;

            try
            {
                RasterFunctionsRegistry registry = RasterFunctionsManager.GetRasterFunctionsRegistry();
                // Each early return leaves NumberOfInputs, MaxScalarInputs and AcceptsRasterArray
                // at their previous values.
                if (registry == null)
                    return;

                RFxDefinition rfxDef = registry.GetDefinition(FunctionID);
                if (rfxDef == null)
                    return;
                var argsInfo = rfxDef.ArgumentsInfo;
                if (argsInfo == null)
                    return;

                var rastArgsInfo = argsInfo.ArgumentInfos;
                if (rastArgsInfo == null)
                    return;

                // Only visible arguments count. For example, a required visible "raster", an
                // optional visible "raster" and a hidden "rasterarray" give NumberOfInputs 1, and
                // AcceptsRasterArray stays false because the array argument is hidden.
                int arrayCount = 0;
                int scalarCount = 0;
                foreach (RFxArgumentInfo info in rastArgsInfo)
                {
                    if (!info.Hidden)
                    {
                        RFxArgumentDataType dataType = info.DataType;
                        // The scalar count and the raster count are tallied separately, so one
                        // argument can add to both.
                        if (dataType.AcceptsScalar())
                            scalarCount++;
                        // CompareTo needs an exact, case-sensitive match, so "Raster" or
                        // "rasterarray" is not counted as a required raster input.
                        if (dataType.TypeID.CompareTo("raster") == 0)
                        {
                            if (info.Required)
                                arrayCount++;
                        }
                        // This flag is only ever set to true here and is never reset, so a true
                        // value from an earlier call or hydration survives.
                        if (!AcceptsRasterArray && dataType.TypeID.CompareTo("rasterarray") == 0)
                            AcceptsRasterArray = true;
                    }
                }
                NumberOfInputs = arrayCount;
                MaxScalarInputs = scalarCount;
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException("RasterFunctionItem", "HydrateNumberOfInputsAsync", ex, "Failed to initialize System function.");
            }
        }

        internal INativePropertySet PortalInfo { get; private set; }

        internal string GetURI()
        {
            // Precedence: a well-known template resolves to the registry's absolute path for its
            // URI. Other non-system entries use their file path, which is null for templates built
            // from XML text. System functions return the RFx URI itself.
            if (IsWellKnownRFT)
            {
                return RasterFunctionsRegistry.GetAbsPathForWellKnownRFxItem(FunctionID);
            }
            // A template built with the System category type falls through to FunctionID, which
            // for templates is the Name read from the XML.
            if (ParentCategoryType != esriRasterFunctionCategoryType.System)
            {
                return this.FullPath;
            }

            return this.FunctionID;
        }
        #endregion
    }
}
