/*
 * Reads a proportional renderer into size bounds, stop values and preview images, and builds the
 * marker shapes the pane offers. SetSymbolSizes and SetSymbols turn a CIMProportionalRenderer and
 * its native preview buffers into bindable properties and frozen bitmaps. For 2D there is a list
 * of vector point symbols (circle, square). For 3D scene layers there is a list of ShapeModel
 * entries whose ApplyShape delegates rebuild _formSymbol from _markerFillSymbol, either as a
 * vector marker or as a 3D model marker. Changing the selected shape or the maximum size ends in
 * ApplyAsync, and histogram refreshes go through QueryStatisticsAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.Controls.Histogram;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Wizards;
using static ArcGIS.Core.Internal.CIM.CIMGeomertyHelper;
namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  using Simple3DMarkerStyle = ArcGIS.Desktop.Mapping.Simple3DMarkerStyle;
  internal partial class ProportionalSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, ISymbolQuery, ISymbologyUpdateColorCallback, ISymbolPatchUpdatedCallback, IUnitHandler, ISymbolUnitChangeListener, ISampleSizeUpdated, IQuerySampleSize, IHistogramUpdate
  {
    /// <summary>
    /// Backing value compared against _maximumSymbolSize in MaximumSymbolSizeUpdated.
    /// </summary>
    private double _minimumSymbolSize;
    /// <summary>
    /// A value of 0 is treated as unbounded by MaximumSymbolSizeUpdated.
    /// </summary>
    private double _maximumSymbolSize;
    /// <summary>
    /// Set from the renderer's MinSymbol in SetSymbols, or from a freshly created simple symbol in
    /// InitializeTemplateSymbol.
    /// </summary>
    private CIMSymbolReference _templateSymbol;
    /// <summary>
    /// Only assigned when the renderer defines a background symbol, as bar and pie charts may.
    /// </summary>
    private CIMSymbolReference _backgroundSymbol;
    private CIMSymbolReference _defaultSymbolRef;
    private StyleItemInternal _selectedShapeItem;
    private ShapeModel _selectedShapeModel;
    /// <summary>
    /// Position in ShapeModels; BuildModelMarkerItems resets it to 0 when it falls past the end of
    /// a rebuilt list.
    /// </summary>
    private int _selectedShapeModelIndex;
    private List<ShapeModel> _shapeModels;
    /// <summary>
    /// Point symbol produced by OnVectorShape or OnModelShape from the current marker fill.
    /// </summary>
    private CIMSymbolReference _formSymbol;
    private List<StyleItemInternal> _styleItems;
    /// <summary>
    /// SetSymbolSizes resets this to Area, while the value it returns may come from the size visual
    /// variable instead.
    /// </summary>
    private ValueRepresentations _valueRepresentation;
    /// <summary>
    /// Supplies the color for the template and 3D markers; OnModelShape treats it as a multilayer
    /// symbol and zeroes its first stroke.
    /// </summary>
    private CIMPolygonSymbol _markerFillSymbol;
    /// <summary>
    /// Copied from the renderer in SetSymbols; an empty clause means no exclusion.
    /// </summary>
    private string _exclusionClause;
    public bool IsUnknownUnit { get; }

    #region SymbologyPropertyPaneViewModel

    public string None { get; }

    /// <summary>
    /// Does the renderer use a min/max size
    /// </summary>
    public bool IsSizeBounded { get; set; }

    /// <summary>
    /// if false means we have produced one of the diagram renderers [bar, pie and stacked pie
    /// </summary>
    public bool ShowHistogram { get; set; }

    /// <summary>
    /// Filled by SetSymbolSizes from the min symbol or the size visual variable.
    /// </summary>
    public double MinimumSymbolSize { get; set; }
    public double MaximumSymbolSize { get; set; }

    /// <summary>
    /// Data values mapped to the minimum and maximum sizes, copied from the size visual variable.
    /// </summary>
    public double MinStopValue { get; set; }
    public double MaxStopValue { get; set; }

    public ImageSource CurrentSymbolImage { get; set; }
    public double CurrentSymbolImageHeight { get; set; }
    public double CurrentSymbolImageWidth { get; set; }
    public ImageSource BackgroundSymbolImage { get; set; }
    public double BackgroundSymbolImageHeight { get; set; }
    public double BackgroundSymbolImageWidth { get; set; }

    public List<StyleItemInternal> StyleItems { get; set; }
    public StyleItemInternal SelectedShapeItem { get; set; }

    #region marker styles

    public PolygonSymbolViewModel MarkerPolygonSymbolVM
    {
      get;
    }

    // default symbol information
    public bool UseDefaultSymbol { get; set; }
    public string DefaultSymbolLabel { get; set; }

    public string DefaultSymbolDescription { get; set; }
    public ImageSource DefaultSymbolImage { get; set; }
    public double DefaultSymbolImageHeight { get; set; }
    public double DefaultSymbolImageWidth { get; set; }

    // exclusions
    public bool HasExclusion { get; set; }
    public bool ShowExclusion { get; set; }

    public string ExclusionLabel { get; set; }
    public string ExclusionDescription { get; set; }
    public ImageSource ExclusionSymbolImage { get; set; }
    public double ExclusionSymbolImageHeight { get; set; }
    public double ExclusionSymbolImageWidth { get; set; }
    public CIMSymbolReference ExclusionSymbol { get; set; }
    #endregion

    /// <summary>
    /// Answers: Do we use real-world sizes when symbolizing?
    /// </summary>
    /// <returns></returns>
    public bool? UseRealWorldForSizes()
    {
      // Layers that do not implement IInternalFeatureRendererInfo count as not using real-world
      // sizes, giving false.
      var internalFeatureRendererInfoLayer = this.SelectedLayer as IInternalFeatureRendererInfo;
      return internalFeatureRendererInfoLayer != null && internalFeatureRendererInfoLayer.UsesRealWorldSymbolSizes;
    }

    public void Symbol2DUnitChanged()
    {
      // Reacts only when sizes are not real world; a layer using real-world sizes ignores 2D unit
      // changes.
      bool? useRealWorldForSizes = UseRealWorldForSizes();
      if (useRealWorldForSizes != null)
        if (useRealWorldForSizes.Value)
          return;
      UnitChanged();
    }

    public void Symbol3DUnitChanged()
    {
      // The mirror of the 2D handler: a layer that does not use real-world sizes ignores 3D unit
      // changes.
      bool? useRealWorldForSizes = UseRealWorldForSizes();
      if (useRealWorldForSizes != null)
        if (!useRealWorldForSizes.Value)
          return;
      UnitChanged();
    }

    #endregion

    #region Histogram
    void IHistogramUpdate.BinsUpdated(
      ValueChangedEventArgs args)
    {
      // Bin changes raised while the view model is still being set up are ignored.
      if (!ViewModelInitialized)
        return;

      // properly wait for the histogram to update itself
      Util.NonAwaitCall(() => UpdateNumberOfHistogramBins(args, true), "BinsUpdated");
    }

    /// <summary>
    /// Bivariate bins do not apply to this renderer, so the call is rejected.
    /// </summary>
    void IHistogramUpdate.BivariateBinsUpdated(ValueChangedEventArgs args, bool bivariateFieldOne) => throw new NotSupportedException();
    Task IHistogramUpdate.Refresh()
    {
      if (!ViewModelInitialized)
        return Task.FromResult(0);

      // Diagram renderers show no histogram, so a refresh completes at once without querying
      // statistics.
      if (!ShowHistogram)
        return Task.FromResult(0);

      return QueryStatisticsAsync(true);
    }
    #endregion

    #region Private / protected methods
    private ValueRepresentations SetSymbolSizes(CIMProportionalRenderer proportionalRenderer)
    {
      // Starts from the min symbol's own size with a maximum of 0. Example: with no size visual
      // variable and a min symbol of 8, MinimumSymbolSize is 8, MaximumSymbolSize is 0,
      // IsSizeBounded is false and Area is returned.
      MinimumSymbolSize = SymbolUtil.GetSymbolSize(proportionalRenderer.MinSymbol.Symbol);
      MaximumSymbolSize = 0;

      var valueRepresentation = _valueRepresentation = ValueRepresentations.Area;

      if (proportionalRenderer.VisualVariables != null)
      {
        CIMSizeVisualVariable sizeVisualVariable = null;
        IEnumerable<CIMVisualVariable> sizeVariables;
        if (proportionalRenderer.VisualVariables != null && proportionalRenderer.VisualVariables.Length > 0)
        {
          // Keeps only size visual variables; other visual variable kinds are skipped.
          sizeVariables = proportionalRenderer.VisualVariables.Where(x => x is CIMSizeVisualVariable);

          // With several size variables, the X-axis one is preferred; if there is none, or only
          // one variable, the first is taken. Example: X and Y axis variables → X is used.
          if (sizeVariables.Count() > 1)
            sizeVisualVariable = (sizeVariables.FirstOrDefault((x) => ((CIMSizeVisualVariable)x).Axis == SizeVisualVariableAxis.XAxis)) as CIMSizeVisualVariable;

          if (sizeVisualVariable == null)
            sizeVisualVariable = sizeVariables.FirstOrDefault() as CIMSizeVisualVariable;
        }

        if (sizeVisualVariable != null)
        {
          // Normalizes the variable's min/max before its sizes and stop values are read below.
          SymbolizerUtils.UpdateMinMaxFromSizeVisualVariable(sizeVisualVariable, true);

          MinimumSymbolSize = sizeVisualVariable.MinSize;
          MaximumSymbolSize = sizeVisualVariable.MaxSize;

          MinStopValue = sizeVisualVariable.MinValue;
          MaxStopValue = sizeVisualVariable.MaxValue;

          valueRepresentation = sizeVisualVariable.ValueRepresentation;
        }
      }

      // Example: a size variable with MaxSize 50 makes the renderer bounded; a MaxSize of 0 leaves
      // it unbounded.
      IsSizeBounded = MaximumSymbolSize > 0;

      return valueRepresentation;
    }

    /// <summary>
    /// Each preview is built from a native buffer and frozen so the WPF image can be used across
    /// threads. Its height and width are copied for layout, and a null bitmap leaves the previous
    /// size values untouched.
    /// </summary>
    private void SetSymbols(CIMProportionalRenderer proportionalRenderer, IProportionalResultInterop result)
    {
      // Current Symbol
      CurrentSymbolImage = BitmapUtil.CreateBitmapFromBuffer(result.GetCurrentSymbolBuffer(), result.GetCurrentSymbolBufferSize());
      if (CurrentSymbolImage != null)
      {
        CurrentSymbolImage.Freeze();
        CurrentSymbolImageHeight = CurrentSymbolImage.Height;
        CurrentSymbolImageWidth = CurrentSymbolImage.Width;
      }

      // For bar and pie charts the background symbol may be defined
      if (proportionalRenderer.BackgroundSymbol != null)
      {
        _backgroundSymbol = proportionalRenderer.BackgroundSymbol;
        BackgroundSymbolImage = BitmapUtil.CreateBitmapFromBuffer(result.GetBackgroundSymbolBuffer(), result.GetBackgroundSymbolBufferSize());
        if (BackgroundSymbolImage != null)
        {
          BackgroundSymbolImage.Freeze();
          BackgroundSymbolImageHeight = BackgroundSymbolImage.Height;
          BackgroundSymbolImageWidth = BackgroundSymbolImage.Width;
        }
      }

      // The min symbol acts as the template that later shape and color changes start from.
      _templateSymbol = proportionalRenderer.MinSymbol;

      // default symbol info
      UseDefaultSymbol = proportionalRenderer.UseDefaultSymbol;
      DefaultSymbolDescription = proportionalRenderer.DefaultDescription;
      DefaultSymbolLabel = proportionalRenderer.DefaultLabel;
      _defaultSymbolRef = proportionalRenderer.DefaultSymbol;
      DefaultSymbolImage = BitmapUtil.CreateBitmapFromBuffer(result.GetDefaultSymbolBuffer(), result.GetDefaultSymbolBufferSize());
      if (DefaultSymbolImage != null)
      {
        DefaultSymbolImage.Freeze();
        DefaultSymbolImageHeight = DefaultSymbolImage.Height;
        DefaultSymbolImageWidth = DefaultSymbolImage.Width;
      }

      // exclusion symbol
      _exclusionClause = proportionalRenderer.ExclusionClause;
      // Exclusion exists only for a non-empty clause, and its symbol is shown only when the
      // renderer also asks for it.
      if (String.IsNullOrEmpty(proportionalRenderer.ExclusionClause))
      {
        HasExclusion = false;
        ShowExclusion = false;
      }
      else
      {
        HasExclusion = true;
        ShowExclusion = proportionalRenderer.UseExclusionSymbol;
      }

      ExclusionDescription = proportionalRenderer.ExclusionDescription;
      ExclusionLabel = proportionalRenderer.ExclusionLabel;
      ExclusionSymbol = proportionalRenderer.ExclusionSymbol;
      // The exclusion preview is built only when there is a clause; otherwise the previous image
      // stays as it was.
      if (HasExclusion)
      {
        ExclusionSymbolImage = BitmapUtil.CreateBitmapFromBuffer(result.GetExclusionSymbolBuffer(), result.GetExclusionSymbolBufferSize());
        if (ExclusionSymbolImage != null)
        {
          ExclusionSymbolImage.Freeze();
          ExclusionSymbolImageHeight = ExclusionSymbolImage.Height;
          ExclusionSymbolImageWidth = ExclusionSymbolImage.Width;
        }
      }
    }

    private async Task InitializeTemplateSymbol()
    {
      // Only feature layers get a template; other layer kinds return without change.
      if (!(SelectedLayer is FeatureLayer selectedFeatureLayer))
        return;

      var mitaDorType = selectedFeatureLayer.ShapeType;
      // if we have a polygon feature layer we really want a point-based marker 
      // i.e. even is a LineOrPolygon, if the first bits are areas, 
      // make sure we use a point-based template marker the very first time
      if (IsPolygonFeature())
        mitaDorType = mitaDorType.mitaDorPoint;

      // The marker fill color is reused when one exists; null leaves the color choice to the
      // symbol factory.
      var cimColor = (_markerFillSymbol == null) ? null : _markerFillSymbol.GetColor();

      var args = await MappingModule.CreateSimpleSymbolWithPreviewAsync(selectedFeatureLayer.ProjectID,
        selectedFeatureLayer.Map.URI, selectedFeatureLayer.URI, mitaDorType, cimColor,
        ((IInternalFeatureRendererInfo)selectedFeatureLayer).UsesRealWorldSymbolSizes, SymbolizerUtils.GetMapScaleForSymbol(), false, PatchShape.Default, null, false, Progressor.None);

      // A null result keeps any existing template, and the method stops if there is still none.
      if (args != null)
      {
        _templateSymbol = args.symbolRef;
      }

      if (_templateSymbol == null)
        return;

      var result = args?.ImageBufferInterop;
      // An empty buffer leaves CurrentSymbolImage as it was, so the earlier preview is kept.
      if (result != null && result.GetSize() != 0)
      {
        CurrentSymbolImage = BitmapUtil.CreateBitmapFromBuffer(result.GetBuffer(), result.GetSize());
      }

      if (CurrentSymbolImage != null)
      {
        CurrentSymbolImage.Freeze();
        CurrentSymbolImageHeight = CurrentSymbolImage.Height;
        CurrentSymbolImageWidth = CurrentSymbolImage.Width;
      }

      // Pushes the renderer with the new template as a unit-change operation.
      await ApplyAsync(SymbolizerRes.PropUnitOperationMessage);
    }

    private Task<MappingModule.SimpleSymbolCreatedArgs> CreateDefaultSymbol(FeatureLayer selectedFeatureLayer)
    {
      // A fixed opaque gray (130,130,130), built for the layer's own shape type rather than the
      // point type used for the template.
      var cimColor = new CIMRGBColor() { Alpha = 100, R = 130, G = 130, B = 130 };

      return MappingModule.CreateSimpleSymbolWithPreviewAsync(selectedFeatureLayer.ProjectID,
        selectedFeatureLayer.Map.URI, selectedFeatureLayer.URI, selectedFeatureLayer.ShapeType, cimColor,
        ((IInternalFeatureRendererInfo)selectedFeatureLayer).UsesRealWorldSymbolSizes, SymbolizerUtils.GetMapScaleForSymbol(), false, PatchShape.Default, null, false, Progressor.None);
    }

    #endregion

    #region Properties and Methods for SymbolizerViewModelBase

    private async Task MaximumSymbolSizeUpdated(bool needToUpdateHistogram)
    {
      // Applies only when the maximum exceeds the minimum or is 0 (unbounded). Example: min 4 and
      // max 4 → nothing is applied.
      if (_maximumSymbolSize > _minimumSymbolSize || _maximumSymbolSize == 0)
      {
        if (needToUpdateHistogram)
        {
          // Clearing the flag makes BinsUpdated and Refresh return early while statistics are
          // requeried; the earlier state is restored afterwards.
          bool initializedState = ViewModelInitialized;
          ViewModelInitialized = false;

          await QueryStatisticsAsync(true);

          UpdateDataRepresentationsList();
          UpdateHistogramCanEditMinMax();

          ViewModelInitialized = initializedState;
        }

        // apply the new renderer          
        await ApplyAsync(SymbolizerRes.PropMaxSymbolSizeOperationMessage);
      }
    }
    #endregion Symbolizer base methods

    #region Properties and methods for FormPropertyPageViewModel

    // implement 2d symbol form

    private Task<bool> IsSymbolCircular(CIMSymbolReference symbolRef)
    {
      // Null references and non-point symbols are never reported as circular.
      if (symbolRef == null)
        return Task.FromResult(false);

      var ptsymbol = symbolRef.Symbol as CIMPointSymbol;
      if (ptsymbol == null)
        return Task.FromResult(false);

      // Serialization and the style query run on the queued worker task.
      return QueuedTask.Run(() =>
      {
        var cimPayload = MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(symbolRef, CIMPayloadFormat.Binary);
        // does this point symbol have a circle marker in it?

        return MappingModule.Current.StyleService.QueryPointSymbolIsCircle(cimPayload);
      });
    }
    private void BuildVectorMarkerItems()
    {
      // Throws unless called on the thread the interop layer requires.
      ArcGIS.Core.Internal.Interop.ThrowOnWrongThread();

      // This routine constructs a list of CIMPointSymbol for shapes that
      // render using our vector marker which can be independently shaded

      if (StyleItems != null)
      {
        if (StyleItems.Count > 0 && SelectedShapeItem == null)
          _selectedShapeItem = StyleItems[0]; // current symbol is not one of our predefined vectors so just use the 1st one
        return;
      }

      // vector shapes

      var markerStroke = SymbolUtil.DefaultPolygonSymbol(new CIMRGBColor() { R = 0, G = 0, B = 0, Alpha = 100 });
      // Geometries and labels are matched by index, so both lists must keep the same order and
      // length.
      var geoms = new ArcGIS.Core.Geometry.Geometry[]{
        ToCoreGeometry<Polygon>(SymbolUtil.ShapeAsCircle()),
        ToCoreGeometry<Polygon>(SymbolUtil.ShapeAsSquare())
      };
      var markerLabel = new List<string>() {
        SymbolRes.Vector_Shape_Circle,
        SymbolRes.Vector_Shape_Square,
      };

      StyleItems = new List<StyleItemInternal>();

      for (var i = 0; i < geoms.Length; i++)
      {
        // Each marker draws its shape with a black default polygon symbol at size 10.
        CIMVectorMarker marker = new CIMVectorMarker()
        {
          Enable = true,
          Size = 10,
          ScaleSymbolsProportionally = false,
          MarkerGraphics = new CIMMarkerGraphic[] { new CIMMarkerGraphic() { Geometry = geoms[i], Symbol = markerStroke } }
        };

        // The circle gets a fixed 10 by 10 frame centered on the origin; the square uses its own
        // extent. RespectFrame keeps the drawing inside that frame.
        if (i == 0)
          marker.Frame = EnvelopeBuilder.CreateEnvelope(-5, -5, 5, 5); // don't byref CIM surf area
        else
          marker.Frame = geoms[i].Extent;

        marker.RespectFrame = true;

        CIMPointSymbol vectorMarkerSymbol = new CIMPointSymbol()
        {
          ScaleX = 1,
          SymbolLayers = new CIMSymbolLayer[] { marker }
        };

        var item = new StyleItemInternal(ArcGIS.Desktop.Mapping.StyleItemType.PointSymbol, vectorMarkerSymbol, markerLabel[i]);
        StyleItems.Add(item);
      }

      NotifyPropertyChanged(nameof(StyleItems));

      if (StyleItems != null && StyleItems.Count > 0)
        _selectedShapeItem = StyleItems[0];

      try
      {
        // Builds 24 by 24 previews using the layer's transparency; any failure is traced and
        // rethrown.
        SymbolUtil.BuildPreviews(StyleItems, 24, 24, false, this.SelectedLayer.Transparency);
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message);
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");
        throw;
      }
    }
    #endregion
    #region Properties and Methods for ModelShapePropertyPageViewModel
    public List<ShapeModel> ShapeModels
    {
      get { return _shapeModels; }
      set { SetProperty(ref _shapeModels, value, () => ShapeModels); }
    }

    public ShapeModel SelectedShapeModel
    {
      get { return _selectedShapeModel; }
      // ApplyShape runs before SetProperty, even when value is already the selection; ApplyAsync
      // is queued only when the selection actually changed. Null is ignored.
      set
      {
        if (value == null) return;
        value.ApplyShape();
        if (SetProperty(ref _selectedShapeModel, value, () => SelectedShapeModel))
          Util.NonAwaitCall(() => ApplyAsync(SymbolizerRes.PropSymbolFormOperationMessage), "SelectedShapeModel");
      }
    }

    public int SelectedShapeModelIndex
    {
      get { return _selectedShapeModelIndex; }
      // Out-of-range indexes and a missing list are ignored. The model field is assigned directly
      // and its shape applied before the index changes; the apply is queued only on a real index
      // change.
      set
      {
        if (ShapeModels == null) return;

        if (value < 0 || value >= ShapeModels.Count) return;
        _selectedShapeModel = ShapeModels[value];
        if (_selectedShapeModel == null) return;

        _selectedShapeModel.ApplyShape();

        if (SetProperty(ref _selectedShapeModelIndex, value, () => SelectedShapeModelIndex))
        {
          Util.NonAwaitCall(() => ApplyAsync(SymbolizerRes.PropSymbolFormOperationMessage), "SelectedShapeModelIndex");
        }
      }
    }

    /// <summary>
    /// Only 3D scene feature layers get shape models; for any other layer the selected model is
    /// cleared. Area offers circle and square. Radius adds cube and sphere. Height offers cube,
    /// cylinder and hexagon, with a square first when the unit is unknown. Example: index 3 under
    /// Radius, then switching to Area (2 items), resets the index to 0.
    /// </summary>
    private void BuildModelMarkerItems()
    {
      // applies to 3D layers and NOT scene stand alone table layers
      var layer = this.SelectedLayer as ArcGIS.Desktop.Mapping.Layer;
      var isSceneFeatureLayer = this.SelectedLayer.Map.IsScene &&
                       layer.SceneLayerType == SceneLayerType.SceneLayer3D;
      if (!isSceneFeatureLayer)
      {
        _selectedShapeModel = null;
        return;
      }

      List<ShapeModel> models = new List<ShapeModel>();

      if (SelectedDataRepresentationType == DataRepresentationType.Area)
      {
        models.Add(new ShapeModel() { ApplyShape = () => OnCircleShape(), Image = new BitmapImage(new Uri("Images/Thumb_Circle_32.bmp", UriKind.Relative)) });
        models.Add(new ShapeModel() { ApplyShape = () => OnSquareShape(), Image = new BitmapImage(new Uri("Images/Thumb_Square_32.bmp", UriKind.Relative)) });
      }
      else if (SelectedDataRepresentationType == DataRepresentationType.Radius)
      {
        models.Add(new ShapeModel() { ApplyShape = () => OnCircleShape(), Image = new BitmapImage(new Uri("Images/Thumb_Circle_32.bmp", UriKind.Relative)) });
        models.Add(new ShapeModel() { ApplyShape = () => OnSquareShape(), Image = new BitmapImage(new Uri("Images/Thumb_Square_32.bmp", UriKind.Relative)) });
        models.Add(new ShapeModel() { ApplyShape = () => OnCubeShape(), Image = new BitmapImage(new Uri("Images/thumb_cube.png", UriKind.Relative)) });
        models.Add(new ShapeModel() { ApplyShape = () => OnSphereShape(), Image = new BitmapImage(new Uri("Images/thumb_sphere.png", UriKind.Relative)) });
      }
      else // height representation
      {
        if (IsUnknownUnit)
          models.Add(new ShapeModel() { ApplyShape = () => OnSquareShape(), Image = new BitmapImage(new Uri("Images/Thumb_Square_32.bmp", UriKind.Relative)) });
        models.Add(new ShapeModel() { ApplyShape = () => OnCubeShape(), Image = new BitmapImage(new Uri("Images/thumb_cube.png", UriKind.Relative)) });
        models.Add(new ShapeModel() { ApplyShape = () => OnCylinderShape(), Image = new BitmapImage(new Uri("Images/thumb_cylinder.png", UriKind.Relative)) });
        models.Add(new ShapeModel() { ApplyShape = () => OnHexagonShape(), Image = new BitmapImage(new Uri("Images/thumb_hexagon.png", UriKind.Relative)) });
      }

      this.ShapeModels = models;
      if (SelectedShapeModelIndex >= this.ShapeModels.Count)
        _selectedShapeModelIndex = 0;

      // Selects the model without invoking ApplyShape or raising change notification.
      _selectedShapeModel = this.ShapeModels[_selectedShapeModelIndex];
    }

    private Task OnCubeShape()
    {
      return OnModelShape(Simple3DMarkerStyle.Cube);
    }

    private Task OnCylinderShape()
    {
      return OnModelShape(Simple3DMarkerStyle.Cylinder);
    }

    private Task OnSphereShape()
    {
      return OnModelShape(Simple3DMarkerStyle.Sphere);
    }

    private Task OnHexagonShape()
    {
      return OnModelShape(Simple3DMarkerStyle.Hexagon);
    }

    private Task OnCircleShape()
    {
      return OnVectorShape(SymbolShapes.Circle);
    }

    private Task OnSquareShape()
    {
      return OnVectorShape(SymbolShapes.Square);
    }

    /// <summary>
    /// On the worker task, converts the marker fill into a point symbol of the chosen shape and
    /// uses its first layer as a vector marker billboarded to face the near plane. For height
    /// representation the anchor is moved to z = -1 in relative units. Sizes are then switched to
    /// real-world units.
    /// </summary>
    internal Task OnVectorShape(SymbolShapes shapeType)
    {
      return QueuedTask.Run(() =>
      {
        // convert it to the selected symbol shape
        _formSymbol = CreatePointSymbolFromFill(_markerFillSymbol, shapeType);

        var vectorMarker = ((_formSymbol.Symbol as CIMMultiLayerSymbol).SymbolLayers[0]) as CIMVectorMarker;
        vectorMarker.BillboardMode3D = BillboardMode.FaceNearPlane;

        if (SelectedDataRepresentationType == DataRepresentationType.Height)
        {
          vectorMarker.AnchorPoint = MapPointBuilder.CreateMapPoint(0, 0, -1);
          vectorMarker.AnchorPointUnits = SymbolUnits.Relative;
        }

        _formSymbol.Symbol.SetRealWorldUnits(true);
      });
    }

    /// <summary>
    /// Creates a 3D model marker of size 10 and returns quietly if creation fails. It is tinted
    /// with the marker fill color and, for height representation, anchored at z = -0.5 relative.
    /// The marker is wrapped in a point symbol, set to size 20 and converted with ConvertSizes into
    /// _formSymbol.
    /// </summary>
    internal async Task OnModelShape(Simple3DMarkerStyle markerStyle)
    {
      var newMarker3D = await SymbolUtil.CreateMarker3DSymbolLayerAsync(SelectedLayer.ProjectID, markerStyle, 10);
      if (newMarker3D == null)
        return;

      newMarker3D.TintColor = _markerFillSymbol.GetColor();

      if (SelectedDataRepresentationType == DataRepresentationType.Height)
        await QueuedTask.Run(() =>
        {
          newMarker3D.AnchorPoint = MapPointBuilder.CreateMapPoint(0, 0, -0.5);
          newMarker3D.AnchorPointUnits = SymbolUnits.Relative;
        }); // default position is centered in the marker central position - volume

      //Update the symbol to use the given symbol layer as the symbol. Part of preserving style. 
      CIMPointSymbol pointSymbol = new CIMPointSymbol() { ScaleX = 1, SymbolLayers = new CIMSymbolLayer[] { newMarker3D } };

      await QueuedTask.Run(() =>
      {

        // set it to the default symbol size (20)
        ArcGIS.Desktop.Mapping.SymbolExtensionMethods.SetSize(pointSymbol, 20);

        _formSymbol = new CIMSymbolReference() { Symbol = pointSymbol };

        SymbolUtil.ConvertSizes(_formSymbol, true, true);
      });

      //Remove the outline
      var strokes = ((CIMMultiLayerSymbol)_markerFillSymbol).SymbolLayers.OfType<CIMStroke>();
      var outlineStroke = strokes.FirstOrDefault();
      if ((outlineStroke != null) && outlineStroke.Width != 0)
      {
        outlineStroke.Width = 0;
        // update the preview
        await MarkerPolygonSymbolVM.Init(_markerFillSymbol);
      }
    }
    #endregion
  }
}
