/*
 * Chooses, builds and registers the symbology page view model for the selected layer, keeping
 * pages in _pageNavigator per renderer target. The Show methods cast SelectedLayer to one layer
 * kind and reactivate a page already registered for that target and layer if there is one.
 * Otherwise they create a view model from the layer's current renderer or colorizer. The Create
 * methods instead clear the target's pages and build a view model for a type passed in. A new page
 * is added to the navigator, most paths then rebuild the shark-fin tabs and burger menu, and
 * InitializeAsync runs last. Every Show and Create method shares SymbolizerBase and Loading,
 * writes exceptions to Trace without rethrowing, and clears Loading in finally.
 */
using System;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using System.Linq;
using System.Threading.Tasks;
using System.Diagnostics;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping.Voxel;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Mapping.Raster.Symbology.Histogram;
using ArcGIS.Desktop.Internal.Mapping.Raster.Symbology;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Voxel.Symbology;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  public partial class LayerSymbologyContentProvider : ViewModelBase, IDockPaneContentsProvider
  {
    /// <summary>
    /// Shows the page for the renderer the selected layer already has on SelectedRendererTarget. It
    /// returns early without a page if the layer does not implement IInternalFeatureRendererInfo.
    /// Exceptions are only traced, so a caller awaiting this task never sees a fault from it.
    /// </summary>
    public virtual async Task ShowFeatureRenderer()
    {
      try
      {
        var layer = SelectedLayer as IInternalFeatureRendererInfo;
        if (layer == null)
          return;

        Loading = true;

        // A primary page already registered for this target and layer is reused. It is made active
        // and initialized only if it was never initialized, so selecting the same layer again
        // keeps the existing view model and its state.
        this.SymbolizerBase = this._pageNavigator.GetPrimaryFeatureSymbologyPage(this.SelectedRendererTarget, this.SelectedLayer);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(this.SelectedRendererTarget, this.SymbolizerBase, true);
          if (!SymbolizerBase.ViewModelInitialized)
            await this.SymbolizerBase.InitializeAsync();

          return;
        }

        // No page exists yet, so the renderer on the layer decides the view model. A type the
        // layer reports as unsupported gets the no-UI page, and a supported type with no branch
        // below falls to the unsupported-renderer page. For example, GraduatedColorsRenderer and
        // GraduatedSymbolsRenderer share ClassbreaksSymbolizerViewModel, which is given the type
        // to tell them apart.
        var rendererType = layer.GetRendererType(this.SelectedRendererTarget);
        var rendererSupported = layer.IsRendererSupported(rendererType, this.SelectedRendererTarget);
        if (rendererSupported)
        {
          if (rendererType == FeatureRendererType.UniqueValueRenderer)
            this.SymbolizerBase = new UniqueValueSymbolizerViewModel(layer, this.SelectedRendererTarget);
          else if (rendererType == FeatureRendererType.SimpleRenderer)
            this.SymbolizerBase = new SimpleSymbolizerViewModel(layer, this.SelectedRendererTarget);
          else if ((rendererType == FeatureRendererType.GraduatedColorsRenderer) || (rendererType == FeatureRendererType.GraduatedSymbolsRenderer))
            this.SymbolizerBase = new ClassbreaksSymbolizerViewModel(layer, rendererType, this.SelectedRendererTarget);
          else if (rendererType == FeatureRendererType.ProportionalRenderer)
            this.SymbolizerBase = new ProportionalSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget);
          else if (rendererType == FeatureRendererType.DotDensityRenderer)
            this.SymbolizerBase = new DotDensitySymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget);
          else if ((rendererType == FeatureRendererType.ChartBarRenderer) || (rendererType == FeatureRendererType.ChartPieRenderer) || (rendererType == FeatureRendererType.ChartStackedRenderer))
            this.SymbolizerBase = new ChartSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, rendererType, this.SelectedRendererTarget);
          else if (rendererType == FeatureRendererType.RepresentationRenderer)
            this.SymbolizerBase = new RepresentationSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer);
          else if (rendererType == FeatureRendererType.DictionaryRenderer)
            this.SymbolizerBase = new DictionaryRendererViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget);
          else if (rendererType == FeatureRendererType.HeatMapRenderer)
            this.SymbolizerBase = new HeatMapSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget);
          else if (rendererType == FeatureRendererType.UnclassedChoroplethRenderer)
          {
            // Only a BinningLayer viewed on the Bins target gets the binning page. The same
            // renderer on any other layer, or on another target of a binning layer, uses the
            // general unclassed page.
            if ((SelectedLayer is BinningLayer) && (SelectedRendererTarget == RendererTarget.Bins))
              this.SymbolizerBase = new BinningUnclassedRendererViewModel(layer, this.SelectedRendererTarget);
            else
              this.SymbolizerBase = new UnclassedChoroplethSymbolizerViewModel(layer, this.SelectedRendererTarget);
          }
          else if (rendererType == FeatureRendererType.BivariateChoroplethRenderer)
            this.SymbolizerBase = new BivariateChoroplethRendererViewModel(layer, this.SelectedRendererTarget);
          else
            this.SymbolizerBase = new UnSupportedFeatureRendererViewModel(layer, this.SelectedRendererTarget);
        }
        else
          this.SymbolizerBase = new NoUIFeatureRendererViewModel(layer, this.SelectedRendererTarget);
        if (this.SymbolizerBase is null)
          throw new Exception("ShowFeatureRenderer failed : Unsupported renderer type");

        // The page is registered before the tab navigation and menu are rebuilt, and
        // initialization runs only after the page is in the navigator.
        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);
        InitSharkFinTabNavigationAndBurgerMenuItems(false);

        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        // The error is logged between begin and end markers and swallowed, so SymbolizerBase may
        // hold a page that was created but never added or initialized.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        // Runs on every exit, including the early return for a non-feature layer, so Loading does
        // not stay set after this method.
        Loading = false;
      }

    }
    /// <summary>
    /// Shows the colorizer page for a raster layer and reuses the primary colorizer page for the
    /// target if one exists. Unlike the feature path, a reused page is initialized again on every
    /// call.
    /// </summary>
    public async Task ShowRasterColorizer()
    {
      try
      {
        var layer = SelectedLayer as BasicRasterLayer;
        if (layer == null)
          return;

        Loading = true;

        this.SymbolizerBase = this._pageNavigator.GetPrimaryRasterColorizerPage(this.SelectedRendererTarget, this.SelectedLayer);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(this.SelectedRendererTarget, this.SymbolizerBase, true);
          await this.SymbolizerBase.InitializeAsync();
          return;
        }

        // The colorizer type comes from the layer's internal interface. If Create yields null, the
        // check below throws and the catch logs it, so no page is added.
        var internalLayer = layer as IInternalBasicRasterLayer;
        this.SymbolizerBase = ColorizerViewModelBase.Create(internalLayer.ColorizerType, layer);
        if (this.SymbolizerBase is null)
          throw new Exception("ShowRasterColorizer failed : Unsupported colorizer type");

        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);
        // RGB colorizers get a second page for wavelength selection, added after the colorizer
        // page and only when the layer supports it. The support check is awaited, so Loading stays
        // set while it runs.
        if (this.SymbolizerBase is RGBColorizerViewModel)
        {
          if (await RGBColorizerWavelengthSelectorViewModel.SupportsWavelengthSelection(SelectedLayer as BasicRasterLayer))
          {
            var useWavelengthsPage = new RGBColorizerWavelengthSelectorViewModel(SelectedLayer as BasicRasterLayer);
            this._pageNavigator.AddPage(this.SelectedRendererTarget, useWavelengthsPage);
          }
        }

        InitSharkFinTabNavigationAndBurgerMenuItems(false);
        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;

      }
    }
    /// <summary>
    /// Always builds a new histogram page and adds it to the target, with no lookup of an existing
    /// page and no tab or menu rebuild. Loading is not set here, yet finally sets it to false.
    /// </summary>
    public async Task ShowRasterHistogramPage()
    {
      try
      {
        var layer = SelectedLayer as BasicRasterLayer;
        if (layer == null)
          return;

        this.SymbolizerBase = new InteractiveHistogramViewModel(layer);
        if (this.SymbolizerBase is null)
          throw new Exception("ShowRasterColorizer failed : Unsupported colorizer type");

        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);

        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;

      }
    }
    /// <summary>
    /// The WMS, graphics, annotation, ENC and flood simulation methods share one shape. Each casts
    /// the layer, reuses any page of its view model type for this target and layer, and otherwise
    /// creates, adds and initializes a new one. A reused page is always initialized again.
    /// </summary>
    public async Task ShowWMSRenderer()
    {
      try
      {
        var layer = SelectedLayer as WMSSubLayer;
        if (layer == null)
          return;

        Loading = true;

        this.SymbolizerBase = this._pageNavigator.GetPageOfType<WMSSymbolizerViewModel>(this.SelectedRendererTarget, this.SelectedLayer);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(this.SelectedRendererTarget, this.SymbolizerBase, true);
          await this.SymbolizerBase.InitializeAsync();
          return;
        }

        this.SymbolizerBase = new WMSSymbolizerViewModel(layer);
        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);
        InitSharkFinTabNavigationAndBurgerMenuItems(false);
        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
      }
    }
    /// <summary>
    /// Same flow as ShowWMSRenderer, with GraphicsLayerSymbolizerViewModel as the single page type
    /// for graphics layers.
    /// </summary>
    public async Task ShowGraphicsLayerSymbolizer()
    {
      try
      {
        var layer = SelectedLayer as GraphicsLayer;
        if (layer == null)
          return;

        Loading = true;

        this.SymbolizerBase = this._pageNavigator.GetPageOfType<GraphicsLayerSymbolizerViewModel>(this.SelectedRendererTarget, this.SelectedLayer);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(this.SelectedRendererTarget, this.SymbolizerBase, true);
          await this.SymbolizerBase.InitializeAsync();
          return;
        }

        this.SymbolizerBase = new GraphicsLayerSymbolizerViewModel(layer);
        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);

        InitSharkFinTabNavigationAndBurgerMenuItems(false);
        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
      }
    }
    /// <summary>
    /// For annotation layers the only page built or reused is the symbol substitution view model.
    /// </summary>
    public async Task ShowAnnotation()
    {
      try
      {
        var layer = SelectedLayer as AnnotationLayer;
        if (layer == null)
          return;

        Loading = true;

        this.SymbolizerBase = this._pageNavigator.GetPageOfType<AnnoSymbolSubstitutionViewModel>(this.SelectedRendererTarget, this.SelectedLayer);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(this.SelectedRendererTarget, this.SymbolizerBase, true);
          await this.SymbolizerBase.InitializeAsync();
          return;
        }

        this.SymbolizerBase = new AnnoSymbolSubstitutionViewModel(layer);
        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);
        InitSharkFinTabNavigationAndBurgerMenuItems(false);
        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
      }
    }
    /// <summary>
    /// This method and ShowFloodSimulationSymbolizer add and initialize a new page without calling
    /// InitSharkFinTabNavigationAndBurgerMenuItems.
    /// </summary>
    public async Task ShowENCSymbolizer()
    {
      try
      {
        var layer = SelectedLayer as ENCLayer;
        if (layer == null)
          return;

        Loading = true;

        this.SymbolizerBase = this._pageNavigator.GetPageOfType<ENCSymbolizerViewModel>(this.SelectedRendererTarget, this.SelectedLayer);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(this.SelectedRendererTarget, this.SymbolizerBase, true);
          await this.SymbolizerBase.InitializeAsync();
          return;
        }

        this.SymbolizerBase = new ENCSymbolizerViewModel(layer);
        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);
        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
      }
    }
    public async Task ShowFloodSimulationSymbolizer()
    {
      try
      {
        var layer = SelectedLayer as FloodSimulationLayer;
        if (layer == null)
          return;

        Loading = true;

        this.SymbolizerBase = this._pageNavigator.GetPageOfType<FloodSimulationSymbolizerViewModel>(this.SelectedRendererTarget, this.SelectedLayer);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(this.SelectedRendererTarget, this.SymbolizerBase, true);
          await this.SymbolizerBase.InitializeAsync();
          return;
        }

        this.SymbolizerBase = new FloodSimulationSymbolizerViewModel(layer);
        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);
        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
      }
    }
    /// <summary>
    /// Voxel pages are looked up by the active variable profile and always kept under
    /// RendererTarget.Default, whatever SelectedRendererTarget is.
    /// </summary>
    public async Task ShowVoxelLayerRenderer()
    {
      try
      {
        if (!(SelectedLayer is VoxelLayer layer))
          return;

        Loading = true;

        // If the profile is null and no page is found for it, reading Statistics below throws, and
        // the catch logs the exception.
        VoxelVariableProfile variableProfile = this.GetActiveVoxelVariableProfile();
        this.SymbolizerBase = this._pageNavigator.GetPrimaryVoxelSymbologyPage(variableProfile);
        if (this.SymbolizerBase != null)
        {
          _pageNavigator.SetActivePage(RendererTarget.Default, this.SymbolizerBase, true);
          if (!SymbolizerBase.ViewModelInitialized)
            await this.SymbolizerBase.InitializeAsync();

          return;
        }

        // A profile without statistics gets the unknown page. Otherwise the switch picks by
        // renderer type. SymbolizerBase is still null from the failed lookup, so any type outside
        // the three cases reaches the throw below.
        if (variableProfile.Statistics == null)
          this.SymbolizerBase = new VoxelUnknownSymbolizerViewModel(layer);
        else
        {
          var rendererType = variableProfile.GetRendererType();
          switch (rendererType)
          {
            case VoxelRendererType.StretchRenderer:
              this.SymbolizerBase = new VoxelStretchSymbolizerViewModel(layer, variableProfile);
              break;
            case VoxelRendererType.UniqueValueRenderer:
              this.SymbolizerBase = new VoxelUniqueValueSymbolizerViewModel(layer, variableProfile);
              break;
            case VoxelRendererType.UnknownRenderer:
              this.SymbolizerBase = new VoxelUnknownSymbolizerViewModel(layer);
              break;
          }
        }

        if (this.SymbolizerBase is null)
          throw new Exception("ShowVoxelLayerRenderer failed : Unsupported renderer type");

        // Removes symbolizer pages for this layer on the default target one lookup at a time,
        // until the lookup returns null, so pages from another variable profile do not stay beside
        // the new one. The loop ends only when no such page is found.
        while (true)
        {
          SymbolizerViewModelBase page = this._pageNavigator.GetPageOfType<SymbolizerViewModelBase>(RendererTarget.Default, layer);
          if (page == null)
            break;

          this._pageNavigator.RemovePage(RendererTarget.Default, page);
        }

        this._pageNavigator.AddPage(RendererTarget.Default, this.SymbolizerBase);
        InitSharkFinTabNavigationAndBurgerMenuItems(false);

        await SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
      }
    }
    /// <summary>
    /// Returns null when the selected layer is not a voxel layer. The first static section selected
    /// in MappingModule.ActiveTOC takes precedence; only when none is selected is the layer's
    /// SelectedVariableProfile used.
    /// </summary>
    public VoxelVariableProfile GetActiveVoxelVariableProfile()
    {
      if (!(SelectedLayer is VoxelLayer voxelLayer))
        return null;

      VoxelLockedSection selectedStaticSection = MappingModule.ActiveTOC.SelectedVoxelStaticSections.FirstOrDefault();
      if (selectedStaticSection != null)
        return selectedStaticSection.VariableProfile;

      return voxelLayer.SelectedVariableProfile;
    }
    /// <summary>
    /// Replaces the pages on the selected target with a new view model for the chosen type. It is
    /// not async and returns the task from InitializeAsync, so finally clears Loading and the flag
    /// as soon as that call hands back its task. The try/catch covers only the work done before
    /// that point. After an early return or a caught exception, the caller gets an already
    /// completed task.
    /// </summary>
    public virtual Task CreateFeatureRenderer(FeatureRendererType type, string repClassName = null, string oldRendererViewModelID = null, bool removeClustering = false)
    {
      try
      {
        var layer = SelectedLayer as IInternalFeatureRendererInfo;
        if (layer == null)
          return Task.FromResult(0);

        // The flag stays true while the pages below are cleared and added, and finally sets it
        // back to false.
        this._ignoreSharkFinTabNavigationSelectionChanged = true;
        Loading = true;

        this._pageNavigator.ClearPages(SelectedRendererTarget);

        // Unsupported types get the no-UI page, and supported types go through the switch.
        // removeClustering reaches only the chart, representation, dictionary, heat map and
        // bivariate view models, and repClassName reaches only the representation one.
        bool rendererSupported = layer.IsRendererSupported(type, this.SelectedRendererTarget);
        if (!rendererSupported)
          SymbolizerBase = new NoUIFeatureRendererViewModel(layer, this.SelectedRendererTarget);
        else
        {
          switch (type)
          {
            case FeatureRendererType.ChartBarRenderer:
              SymbolizerBase = new ChartSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, FeatureRendererType.ChartBarRenderer, this.SelectedRendererTarget, removeClustering);
              break;
            case FeatureRendererType.ChartPieRenderer:
              SymbolizerBase = new ChartSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, FeatureRendererType.ChartPieRenderer, this.SelectedRendererTarget, removeClustering);
              break;
            case FeatureRendererType.ChartStackedRenderer:
              SymbolizerBase = new ChartSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, FeatureRendererType.ChartStackedRenderer, this.SelectedRendererTarget, removeClustering);
              break;
            case FeatureRendererType.DotDensityRenderer:
              SymbolizerBase = new DotDensitySymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget);
              break;
            case FeatureRendererType.GraduatedColorsRenderer:
              SymbolizerBase = new ClassbreaksSymbolizerViewModel(layer, FeatureRendererType.GraduatedColorsRenderer, this.SelectedRendererTarget);
              break;
            case FeatureRendererType.GraduatedSymbolsRenderer:
              SymbolizerBase = new ClassbreaksSymbolizerViewModel(layer, FeatureRendererType.GraduatedSymbolsRenderer, this.SelectedRendererTarget);
              break;
            case FeatureRendererType.ProportionalRenderer:
              SymbolizerBase = new ProportionalSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget);
              break;
            case FeatureRendererType.SimpleRenderer:
              SymbolizerBase = new SimpleSymbolizerViewModel(layer, this.SelectedRendererTarget);
              break;
            case FeatureRendererType.UniqueValueRenderer:
              SymbolizerBase = new UniqueValueSymbolizerViewModel(layer, this.SelectedRendererTarget);
              break;
            case FeatureRendererType.RepresentationRenderer:
              SymbolizerBase = new RepresentationSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, repClassName, removeClustering);
              break;
            case FeatureRendererType.DictionaryRenderer:
              SymbolizerBase = new DictionaryRendererViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget, removeClustering);
              break;
            case FeatureRendererType.HeatMapRenderer:
              SymbolizerBase = new HeatMapSymbolizerViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget, removeClustering);
              break;
            case FeatureRendererType.UnclassedChoroplethRenderer:
              {
                if ((SelectedLayer is BinningLayer) && (SelectedRendererTarget == RendererTarget.Bins))
                  SymbolizerBase = new BinningUnclassedRendererViewModel(layer, SelectedRendererTarget);
                else
                  SymbolizerBase = new UnclassedChoroplethSymbolizerViewModel(layer, SelectedRendererTarget);

                break;
              }
            case FeatureRendererType.BivariateChoroplethRenderer:
              SymbolizerBase = new BivariateChoroplethRendererViewModel(layer as ArcGIS.Desktop.Mapping.FeatureLayer, this.SelectedRendererTarget, removeClustering);
              break;
            // A type with no case sets SymbolizerBase to null so the check below throws. The check
            // sits inside the supported branch because a newly constructed no-UI page cannot be
            // null.
            default:
              SymbolizerBase = null;
              break;
          }

          if (this.SymbolizerBase is null)
            throw new Exception("CreateFeatureRenderer failed : Unsupported renderer type");
        }

        // Pages are cleared a second time just before the new page is added, so anything placed on
        // the target since the first clear is removed.
        this._pageNavigator.ClearPages(SelectedRendererTarget);
        this._pageNavigator.AddPage(SelectedRendererTarget, SymbolizerBase);
        InitSharkFinTabNavigationAndBurgerMenuItems(false);

        return SymbolizerBase.InitializeAsync(oldRendererViewModelID);
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
        this._ignoreSharkFinTabNavigationSelectionChanged = false;
      }
      // Reached only after a caught exception, so the caller gets a completed task instead of a
      // fault.
      return Task.FromResult(0);
    }
    /// <summary>
    /// Builds a colorizer page for the requested type and rebuilds the target's pages. Loading is
    /// not set here, though finally clears it.
    /// </summary>
    public async Task CreateRasterColorizer(ArcGIS.Desktop.Mapping.RasterColorizerType type)
    {
      try
      {
        var layer = SelectedLayer as BasicRasterLayer;
        if (layer == null)
          return;

        this.SymbolizerBase = ColorizerViewModelBase.Create(type, layer);
        if (this.SymbolizerBase is null)
          throw new Exception("CreateRasterColorizer failed : Unsupported colorizer type");

        // temporary hold on to the active page in the changing renderer target
        var activePage = _pageNavigator.GetPageOfType<RGBColorizerWavelengthSelectorViewModel>(SelectedRendererTarget, SelectedLayer);

        // The selector lookup above has to run before this clear, because it is the only record
        // that a wavelength selector page existed before the old pages are removed.
        this._pageNavigator.ClearPages(SelectedRendererTarget);
        this._pageNavigator.AddPage(this.SelectedRendererTarget, this.SymbolizerBase);

        if (this.SymbolizerBase is RGBColorizerViewModel)
        {
          if (await RGBColorizerWavelengthSelectorViewModel.SupportsWavelengthSelection(SelectedLayer as BasicRasterLayer))
          {
            var useWavelengthsPage = new RGBColorizerWavelengthSelectorViewModel(SelectedLayer as BasicRasterLayer);
            this._pageNavigator.AddPage(this.SelectedRendererTarget, useWavelengthsPage);
          }
        }

        InitSharkFinTabNavigationAndBurgerMenuItems(false);
        await SymbolizerBase.InitializeAsync();

        // If a selector page existed before the rebuild, the new selector page is looked up and
        // made the selected shark-fin item. This keeps the user on wavelength selection after the
        // colorizer changes.
        if (activePage is RGBColorizerWavelengthSelectorViewModel)
        {
          RGBColorizerWavelengthSelectorViewModel selectorViewModel = _pageNavigator.GetPageOfType<RGBColorizerWavelengthSelectorViewModel>(SelectedRendererTarget, SelectedLayer) as RGBColorizerWavelengthSelectorViewModel;
          InitSelectedSharkFinItem(selectorViewModel);
        }

      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;

      }
    }
    /// <summary>
    /// Follows the CreateFeatureRenderer pattern for a given voxel variable profile. It returns the
    /// initialization task, so finally runs before that task finishes, and a null profile gets a
    /// completed task. Unlike ShowVoxelLayerRenderer, it uses SelectedRendererTarget and takes the
    /// layer from the profile.
    /// </summary>
    internal Task CreateVoxelRenderer(VoxelVariableProfile variableProfile)
    {
      try
      {
        if (variableProfile == null)
          return Task.FromResult(0);

        this._ignoreSharkFinTabNavigationSelectionChanged = true;
        Loading = true;

        this._pageNavigator.ClearPages(SelectedRendererTarget);

        // As in ShowVoxelLayerRenderer, a profile without statistics gets the unknown page, and
        // otherwise its renderer type picks the view model.
        if (variableProfile.Statistics == null)
          SymbolizerBase = new VoxelUnknownSymbolizerViewModel(variableProfile.VoxelLayer);
        else
        {
          switch (variableProfile.GetRendererType())
          {
            case VoxelRendererType.StretchRenderer:
              SymbolizerBase = new VoxelStretchSymbolizerViewModel(variableProfile.VoxelLayer, variableProfile);
              break;
            case VoxelRendererType.UniqueValueRenderer:
              SymbolizerBase = new VoxelUniqueValueSymbolizerViewModel(variableProfile.VoxelLayer, variableProfile);
              break;
            case VoxelRendererType.UnknownRenderer:
              SymbolizerBase = new VoxelUnknownSymbolizerViewModel(variableProfile.VoxelLayer);
              break;
          }
        }

        if (this.SymbolizerBase is null)
          throw new Exception("CreateVoxelRenderer failed : Unsupported renderer type");

        this._pageNavigator.ClearPages(SelectedRendererTarget);
        this._pageNavigator.AddPage(SelectedRendererTarget, SymbolizerBase);
        InitSharkFinTabNavigationAndBurgerMenuItems(false);

        return SymbolizerBase.InitializeAsync();
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }
      finally
      {
        Loading = false;
        this._ignoreSharkFinTabNavigationSelectionChanged = false;
      }
      // Reached only after a caught exception, so the caller gets a completed task.
      return Task.FromResult(0);
    }
  }
}
