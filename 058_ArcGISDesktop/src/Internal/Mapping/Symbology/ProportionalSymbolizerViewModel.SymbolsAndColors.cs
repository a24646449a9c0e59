/*
 * Reads and writes the individual symbols of a proportional renderer: the template (minimum)
 * symbol, the default symbol, the exclusion symbol and the background symbol. It also drives the
 * color palette context menu for those symbols. QuerySelectedSymbolXMLs serializes whichever
 * symbol the _editing* flags or _selectedLegendClass point at. ApplySymbols takes the edited XML
 * back, refreshes that symbol's preview image and commits the change, either through ApplyAsync or
 * as an undoable renderer operation. For the palette, SetSelectedColor runs when the menu opens
 * and records _currentPlacementTargetName; SelectedColorChanged reads that name to decide which
 * symbol to recolor; ResetSelectedColor and SelectedColorChanged's finally block clear it, so the
 * open handler must run before a pick can take effect.
 */
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Events;
using ArcGIS.Core.Internal.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.Properties;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Microsoft.Win32;
using Microsoft.Xaml.Behaviors;
using Microsoft.Xaml.Behaviors.Core;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Printing;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting;
using System.Security.AccessControl;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using CheckBox = System.Windows.Controls.CheckBox;
using ContextMenu = System.Windows.Controls.ContextMenu;
using FileMode = System.IO.FileMode;
using FontFamily = System.Drawing.FontFamily;
using Image = System.Windows.Controls.Image;
using MenuItem = System.Windows.Controls.MenuItem;
using Point = System.Windows.Point;
using ProgressBar = System.Windows.Controls.ProgressBar;
using QueuedTask = ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask;
using SystemColors = System.Drawing.SystemColors;
using SystemFonts = System.Drawing.SystemFonts;
using Thickness = System.Windows.Thickness;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal partial class ProportionalSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, ISymbolQuery, ISymbologyUpdateColorCallback, 
    ISymbolPatchUpdatedCallback, IUnitHandler, ISymbolUnitChangeListener, ISampleSizeUpdated, IQuerySampleSize, IHistogramUpdate
  {
    #region Query methods

    #region ISymbolQuery
    //Called by the SymbolReferenceEditorViewModel.GetCurrentSymbol
    public async Task<List<string>> QuerySelectedSymbolXMLs()
    {
      // Every path appends only as its last step, so the result holds at most one XML string and
      // is empty when an exception is caught or no legend class is selected.
      List<string> selectedSymbolsXML = new List<string>();
      try
      {
        // Retrieve the current active symbolizer from the layer
        if (ViewModelInitialized)
        {
          // QueryCurrentSymbol : Query for the current active symbol.
          FeatureLayer featureLayer = SelectedLayer as FeatureLayer;
          // Once the view model is initialized, the symbol is read straight from the layer's
          // current proportional renderer for CurrentRendererTarget rather than from the legend.
          if (featureLayer == null)
            throw new Exception("QuerySelectedSymbolXMLs : SelectedLayer is not a feature layer");

          CIMProportionalRenderer renderer = (await ((IInternalFeatureRendererInfo)featureLayer).GetRendererAsync(CurrentRendererTarget)) as CIMProportionalRenderer;
          if (renderer == null)
            throw new Exception("QuerySelectedSymbolXMLs : Proportional renderer is null");

          string rendererString = null;
          // The flags are tested in a fixed priority: background, then default, then exclusion.
          // When none is set, the template (MinSymbol) is returned.
          if (_editingBackgroundSymbol)
            rendererString = await Util.SerializeCIMObjectAsync(renderer.BackgroundSymbol);
          else if (_editingDefaultSymbol)
            rendererString = await Util.SerializeCIMObjectAsync(renderer.DefaultSymbol);
          else if (_editingExclusionSymbol)
            rendererString = await Util.SerializeCIMObjectAsync(renderer.ExclusionSymbol);
          else
            rendererString = await Util.SerializeCIMObjectAsync(renderer.MinSymbol);
          selectedSymbolsXML.Add(rendererString);
        }
        else
        {
          // QueryLayerSymbol : Query for a legend class symbol.
          if (_selectedLegendClass == null)
            return selectedSymbolsXML;

          // Legend group indexes do not map one to one onto CIM renderer groups, so the group
          // index is converted before the query. The class index is passed as is, and -1 is passed
          // for the remaining index argument.
          string rendererString = await MappingModule.Internal.QueryLayerSymbolAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
            SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, _selectedLegendClass.GroupIndex, CurrentRendererTarget),
            _selectedLegendClass.ClassIndex, -1, CurrentRendererTarget, Progressor.None);

          selectedSymbolsXML.Add(rendererString);
        }
      }
      catch (Exception ex)
      {
        // Failures are only traced, and the caller receives whatever list was built. It gets no
        // exception.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
      }

      return selectedSymbolsXML;
    }
    #endregion

    #endregion

    #region Apply methods

    #region ISymbolApply

    // Apply the symbols to the renderer. 
    async Task ISymbolApply.ApplySymbols(List<string> symbolsXml)
    {
      // Passed to the content provider flags at the start and end; it becomes true only when the
      // catch block runs, so the closing call at the finally reports whether the apply failed.
      bool errorMessage = false;
      try
      {
        ArcGIS.Desktop.Mapping.LegendClass selectedLegendClass = _selectedLegendClass;
        int groupIndex = -1;
        if (selectedLegendClass != null)
        {
          // Converts the legend group index into the CIM group index. Later branches test that CIM
          // index (1 or 2) to decide whether the selected legend class stands for the default or
          // the exclusion symbol.
          groupIndex = SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(SelectedLayer, selectedLegendClass.GroupIndex, CurrentRendererTarget);
          int classIndex = selectedLegendClass.ClassIndex;
        }

        // The flags are switched on before any validation; every early return or throw below still
        // reaches the finally block, which switches them off again.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);

        // Exactly one symbol XML is accepted. An empty list, a null list or a list of several
        // symbols is logged as an error.
        if (symbolsXml == null || symbolsXml.Count != 1)
          throw new Exception("ApplySymbols : Bad symbol count");

        CIMSymbolReference updatedSymbolRef = await Util.DeserializeCIMObjectAsync<CIMSymbolReference>(symbolsXml[0]);
        if (updatedSymbolRef == null)
          throw new Exception("ApplySymbol : DeserializeXMLEx failed");

        // Utility network and trace network layers leave the method here without any change; the
        // finally block still resets the flags.
        if (SelectedLayer is UtilityNetworkLayer unl)
          return;

        if (SelectedLayer is TraceNetworkLayer tn)
          return;

        FeatureLayer selectedFeatureLayer = SelectedLayer as FeatureLayer;
        if (selectedFeatureLayer == null)
          throw new Exception("ApplySymbol : SelectedLayer is not a feature layer");

        // Runs with the incoming symbol before the renderer is fetched. Its outcome is reflected
        // in the view model's FlanneryCompensation, which is copied onto the renderer a few steps
        // below.
        await CheckFlanneryState(updatedSymbolRef);

        // ApplyRenderer.
        // Get the active proportional renderer from the selected layer.           
        CIMProportionalRenderer proportionalRenderer = (await ((IInternalFeatureRendererInfo)selectedFeatureLayer).GetRendererAsync(CurrentRendererTarget)) as CIMProportionalRenderer;
        if (proportionalRenderer == null)
          throw new Exception("ApplySymbol : Proportional is null");

        // Serialized before any property of the renderer is changed, so that the undo payload
        // captures the renderer exactly as it was on the layer.
        IInternalFeatureRendererInfo rendererInfo = GetFeatureRendererInfo("ApplySymbols");
        // Serialize the renderer for undo
        ICIMPayload oldRendererXML = await QueuedTask.Run(() => { return MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(proportionalRenderer, CIMPayloadFormat.XML);});

        // From here on, the fetched renderer object is mutated in place; the redo payload is
        // serialized from this same object after the branches below.
        proportionalRenderer.FlanneryCompensation = FlanneryCompensation;

        //Update the class's symbol. ApplyRenderer
        ColorManagementSettings colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();
        //keep the old symbol xml for layer redo
        List<string> oldSymbolsXML = new List<string>();
        // Only the exclusion symbol or the minimum symbol is kept as the old symbol list for the
        // undo item. The default and background branches store the minimum symbol here.
        if (_editingExclusionSymbol)
          oldSymbolsXML.Add(await Util.SerializeCIMObjectAsync(proportionalRenderer.ExclusionSymbol));
        else
          oldSymbolsXML.Add(await Util.SerializeCIMObjectAsync(proportionalRenderer.MinSymbol));

        // Branch selection example: with no editing flag set and a legend class in CIM group 1,
        // the default branch runs when UseDefaultSymbol is true and the exclusion branch runs when
        // it is false. A class in group 2 always reaches exclusion, and group 0 falls to the
        // template branch.
        if (_editingBackgroundSymbol)
        {
          // When the view model is initialized, the background symbol is kept only in the view
          // model field and committed through ApplyAsync; the method returns before the undo/redo
          // operation is built. Otherwise it is written onto the renderer and falls through to
          // that operation.
          if (ViewModelInitialized)
          {
            //Generate the template symbol's preview image BEFORE the renderer gets applied. 
            //This will make sure that the symbol preview image accurately reflects any transparency taken from the old renderer.
            IPreviewBufferInterop previewBufferBackgroundSymbol = await MappingModule.GeneratePreviewBufferFromSymbol(updatedSymbolRef, new PatchShapeArgs(), rendererInfo.UsesRealWorldSymbolSizes,
              colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);

            // The field is updated only after the preview is generated, so a failure in generation
            // leaves the cached background symbol unchanged.
            _backgroundSymbol = updatedSymbolRef;
            // Display the image
            if (previewBufferBackgroundSymbol != null && previewBufferBackgroundSymbol.GetSize() != 0)
              BackgroundSymbolImage = BitmapUtil.CreateBitmapFromBuffer(previewBufferBackgroundSymbol.GetBuffer(), previewBufferBackgroundSymbol.GetSize());

            if (BackgroundSymbolImage != null)
            {
              // Freezing makes the WPF bitmap immutable, so bindings can use it from other
              // threads; the size properties are taken from the frozen image.
              BackgroundSymbolImage.Freeze();
              BackgroundSymbolImageHeight = BackgroundSymbolImage.Height;
              BackgroundSymbolImageWidth = BackgroundSymbolImage.Width;
            }
            await ApplyAsync(SymbolizerRes.PropSymbolsOperationMessage);
            return;
          }
          else
          {
            //Cache the symbol - getting the image as part of the Apply above is a no-no...
            proportionalRenderer.BackgroundSymbol = updatedSymbolRef;
          }
        }
        else if (_editingDefaultSymbol || ((selectedLegendClass != null) && (groupIndex == 1) && proportionalRenderer.UseDefaultSymbol))
        {
          // This branch also handles a legend class in CIM group 1 when the default symbol is
          // used. When initialized, the renderer object is left untouched; the symbol is cached in
          // the field and ApplyAsync runs instead of the undo/redo operation below.
          if (ViewModelInitialized)
          {
            // As in the background branch, an initialized view model leaves the renderer object
            // untouched here and lets ApplyAsync commit the default symbol.
            _defaultSymbolRef = updatedSymbolRef;

            //Generate the default symbol's preview image BEFORE the renderer gets applied. 
            //This will make sure that the symbol preview image accurately reflects any transparency taken from the old renderer.
            IPreviewBufferInterop previewBufferDefaultSymbol = await MappingModule.GeneratePreviewBufferFromSymbol(updatedSymbolRef, 
              CreatePatchShapeArgs(rendererInfo, proportionalRenderer.DefaultSymbolPatch, proportionalRenderer.DefaultSymbolCustomPatch, 20, 16),
              rendererInfo.UsesRealWorldSymbolSizes, colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);

            // Display the image
            if (previewBufferDefaultSymbol != null && previewBufferDefaultSymbol.GetSize() != 0)
              DefaultSymbolImage = BitmapUtil.CreateBitmapFromBuffer(previewBufferDefaultSymbol.GetBuffer(), previewBufferDefaultSymbol.GetSize());

            if (DefaultSymbolImage != null)
            {
              DefaultSymbolImage.Freeze();
              DefaultSymbolImageHeight = DefaultSymbolImage.Height;
              DefaultSymbolImageWidth = DefaultSymbolImage.Width;
            }

            await ApplyAsync(SymbolizerRes.PropDefaultSymbolOperationMessage);
            return;
          }
          else
          {
            //Cache the symbol - getting the image as part of the Apply above is a no-no...
            proportionalRenderer.DefaultSymbol = updatedSymbolRef;
          }
        }
        else if (_editingExclusionSymbol || ((selectedLegendClass != null) && (groupIndex == 2) || ((selectedLegendClass != null) && (groupIndex == 1) && !proportionalRenderer.UseDefaultSymbol)))
        {
          // Unlike the background and default branches, the exclusion symbol is always written
          // onto the renderer and never returns early, so it is always committed through the
          // undo/redo operation below.
          proportionalRenderer.ExclusionSymbol = updatedSymbolRef;
          if (ViewModelInitialized)
          {
            _exclusionSymbol = updatedSymbolRef;

            //Generate the Exclusion symbol's preview image BEFORE the renderer gets applied. 
            //This will make sure that the symbol preview image accurately reflects any transparency taken 
            //from the old renderer.
            IPreviewBufferInterop previewBufferExclusion = await MappingModule.GeneratePreviewBufferFromSymbol(updatedSymbolRef, 
              CreatePatchShapeArgs(rendererInfo, proportionalRenderer.ExclusionSymbolPatch, proportionalRenderer.ExclusionSymbolCustomPatch, 20, 16),
              rendererInfo.UsesRealWorldSymbolSizes, colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);

            // Display the image
            if (previewBufferExclusion != null && previewBufferExclusion.GetSize() != 0)
              ExclusionSymbolImage = BitmapUtil.CreateBitmapFromBuffer(previewBufferExclusion.GetBuffer(), previewBufferExclusion.GetSize());

            if (ExclusionSymbolImage != null)
            {
              ExclusionSymbolImage.Freeze();
              ExclusionSymbolImageHeight = ExclusionSymbolImage.Height;
              ExclusionSymbolImageWidth = ExclusionSymbolImage.Width;
            }
          }
        }
        else
        {
          // The template symbol also goes onto the renderer first; when initialized, the preview,
          // marker color and histogram colors are refreshed before the operation is built.
          proportionalRenderer.MinSymbol = updatedSymbolRef;

          if (ViewModelInitialized)
          {
            //If the current minsymbol size range is not bounded - apply the minimum symbol size
            if (IsSizeUnbounded && (SelectedDataRepresentationType != DataRepresentationType.Height))
              await QueuedTask.Run(() => SymbolUtil.ApplySymbolSize(updatedSymbolRef.Symbol, MinimumSymbolSize));

            //Generate the Template symbol's preview image BEFORE the renderer gets applied. 
            //This will make sure that the symbol preview image accurately reflects any transparency taken from the old renderer.
            IPreviewBufferInterop previewBufferTemplateSymbol = await MappingModule.GeneratePreviewBufferFromSymbol(updatedSymbolRef, new PatchShapeArgs(), rendererInfo.UsesRealWorldSymbolSizes,
              colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);

            // Cached only after the preview call returns; the marker color step below reads this
            // field.
            _templateSymbol = updatedSymbolRef;
            // Display the image
            if (previewBufferTemplateSymbol != null && previewBufferTemplateSymbol.GetSize() != 0)
              CurrentSymbolImage = BitmapUtil.CreateBitmapFromBuffer(previewBufferTemplateSymbol.GetBuffer(), previewBufferTemplateSymbol.GetSize());

            if (CurrentSymbolImage != null)
            {
              CurrentSymbolImage.Freeze();
              CurrentSymbolImageHeight = CurrentSymbolImage.Height;
              CurrentSymbolImageWidth = CurrentSymbolImage.Width;
            }

            //Change the Marker Symbol Color to match the template symbol 
            await QueuedTask.Run(() =>
            {
              // Copies the template symbol's color onto the marker fill symbol so the marker
              // polygon editor and the histogram show the same color as the template.
              if (_templateSymbol != null)
                _markerFillSymbol.SetColor(_templateSymbol.Symbol.GetColor());
            });

            await _markerPolygonSymbolVM.Init(_markerFillSymbol);

            // The histogram colors are refreshed on the UI thread because they feed bound UI
            // elements.
            await Utilities.StartOnUIThread(UpdateHistogramColors, DispatcherPriority.Normal);
          }
        }

        //Serialize the renderer for redo
        ICIMPayload newRendererXML = await QueuedTask.Run(() => { return MappingModule.InternalCoreModule.CIMPayloadUtil.Serialize(proportionalRenderer, CIMPayloadFormat.XML); });

        // With a symbology content provider, the old and new renderer payloads are wrapped in one
        // operation so the change can be undone and redone. Without one, the renderer is updated
        // directly and no history entry is recorded.
        LayerSymbologyContentProvider p = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
        if (p != null)
        {
          // update symbolizer for Undo/Redo
          FeatureRendererUpdateItem oldSymbolizer = new FeatureRendererUpdateItem(GetIdentifier())
          {
            SymbolizerPayload = oldRendererXML,
            SymbologyDockPaneViewModelType = "Basic",
            SymbolsXML = oldSymbolsXML,
            RendererType = FeatureRendererType.ProportionalRenderer
          };
          // The redo item reuses the undo item's dock pane type and carries the incoming symbol
          // XML as its symbol list.
          FeatureRendererUpdateItem newSymbolizer = new FeatureRendererUpdateItem(GetIdentifier())
          {
            SymbolizerPayload = newRendererXML,
            SymbologyDockPaneViewModelType = oldSymbolizer.SymbologyDockPaneViewModelType,
            SymbolsXML = symbolsXml,
            RendererType = FeatureRendererType.ProportionalRenderer
          };
          SymbolizerUpdateOperation op = new SymbolizerUpdateOperation(SelectedLayer, oldSymbolizer, newSymbolizer, SymbolizerRes.PropSymbolsOperationMessage, CurrentRendererTarget, false, false);
          await p.DoOperation(op);
        }
        else
        {
          // apply renderer changes
          await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, newRendererXML, GetIdentifier(), CurrentRendererTarget, Progressor.None);
        }
      }
      catch (Exception ex)
      {
        // The exception is traced and swallowed; errorMessage lets the finally block pass the
        // failure on through the content provider flags.
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    #region Color Palette

    /// <summary>
    /// Returns the Name of the element the menu was opened on, or an empty string when the menu is
    /// null or its target is not a FrameworkElement.
    /// </summary>
    private string GetPlacementTargetName(ContextMenu contextMenu)
    {
      string placementTargetName = string.Empty;
      if (contextMenu == null)
        return placementTargetName;

      if (contextMenu.PlacementTarget is FrameworkElement fe)
        placementTargetName = fe.Name;

      return placementTargetName;
    }

    /// <summary>
    /// Maps a symbol button name to the first legend class of the matching legend group for
    /// CurrentRendererTarget. It returns null for any other name, including the background buttons,
    /// or when that group or class is absent.
    /// </summary>
    private ArcGIS.Desktop.Mapping.LegendClass GetLegendClassFromPlacementTargetName(string placementTargetName)
    {
      ArcGIS.Desktop.Mapping.LegendClass legendClassToUpdate = null;
      var legendGroups = SelectedLayer.LegendGroups.Where(g => g.RendererTarget == CurrentRendererTarget).ToList();
      // Template symbol button: the first class of legend group 0.
      if (placementTargetName == "ProportionalSymbolizer_TemplateSymbolButton")
      {
        if (legendGroups == null || legendGroups.Count < 1)
          return legendClassToUpdate;

        var templateLegendGroup = legendGroups[0];
        if (templateLegendGroup == null)
          return legendClassToUpdate;

        if (templateLegendGroup.LegendClasses == null || templateLegendGroup.LegendClasses.Count < 1)
          return legendClassToUpdate;

        legendClassToUpdate = templateLegendGroup.LegendClasses[0];
      }
      else if (placementTargetName == "ProportionalSymbolizer_DefaultSymbolButton")
      {
        // Default symbol button: needs at least two legend groups and uses the first class of
        // group 1.
        if (legendGroups == null || legendGroups.Count < 2)
          return legendClassToUpdate;

        var defaultLegendGroup = legendGroups[1];
        if (defaultLegendGroup == null)
          return legendClassToUpdate;

        if (defaultLegendGroup.LegendClasses == null || defaultLegendGroup.LegendClasses.Count < 1)
          return legendClassToUpdate;

        legendClassToUpdate = defaultLegendGroup.LegendClasses[0];
      }
      else if (placementTargetName == "ProportionalSymbolizer_ExclusionSymbolButton")
      {
        // The exclusion group shifts by one when a default symbol is used. With UseDefaultSymbol
        // true it is group 2, so three groups are needed; with it false it is group 1.
        int idx = 1;
        if (UseDefaultSymbol)
          idx = 2;
        if (legendGroups == null || legendGroups.Count <= idx)
          return legendClassToUpdate;

        var exclusionLegendGroup = legendGroups[idx];
        if (exclusionLegendGroup == null)
          return legendClassToUpdate;

        if (exclusionLegendGroup.LegendClasses == null || exclusionLegendGroup.LegendClasses.Count < 1)
          return legendClassToUpdate;

        legendClassToUpdate = exclusionLegendGroup.LegendClasses[0];
      }

      return legendClassToUpdate;
    }
    /// <summary>
    /// Handler for the palette menu opening. It clears the previous target, reloads the palette
    /// when needed, and preselects the current color of the symbol whose button opened the menu.
    /// </summary>
    public async void SetSelectedColor(object sender, RoutedEventArgs e)
    {
      // Cleared first so that any early return leaves no stale target for SelectedColorChanged to
      // act on.
      _currentPlacementTargetName = string.Empty;
      ContextMenu contextMenu = sender as ContextMenu;
      if (contextMenu == null || !ViewModelInitialized)
        return;

      if (!contextMenu.HasItems || contextMenu.Items == null || contextMenu.Items.Count < 1)
        return;

      // The palette is expected as the first item of the menu.
      ColorPalette colorPalette = contextMenu.Items[0] as ColorPalette;
      if (colorPalette == null)
        return;

      // Because we reload color palette everytime that menu is opened, the menu should be shown only when the palette has been reloaded. 
      if (ReloadColorPalette())
        await RefreshColorPalette();
      else if (!colorPalette.IsLoaded)
        return;

      // Unselect color.
      colorPalette.SelectedColor = null;

      // The palette selection was cleared above, so it stays empty on every early return below.
      if (SelectedLayer.LegendGroups == null)
        return;

      _currentPlacementTargetName = GetPlacementTargetName(contextMenu);
      if (string.IsNullOrEmpty(_currentPlacementTargetName))
        return;

      var symbolViewModel = contextMenu.DataContext as ProportionalSymbolizerViewModel;
      if (symbolViewModel == null)
        return;

      // The current color comes from the legend class when the target is a template, default or
      // exclusion button. Background buttons have no legend class, so their color is read from the
      // cached background symbol instead.
      string colorXML = string.Empty;
      ArcGIS.Desktop.Mapping.LegendClass legendClassToUpdate = GetLegendClassFromPlacementTargetName(_currentPlacementTargetName);
      if (legendClassToUpdate != null)
        colorXML = legendClassToUpdate.ColorXML;
      if (string.IsNullOrEmpty(colorXML))
      {
        var placementTargetName = GetPlacementTargetName(contextMenu);
        // Any target other than the two background buttons with no color XML leaves the palette
        // unselected.
        if (placementTargetName != c_ProportionalSymbolizer_BackgroundSymbolButton_UnknownUnit &&
          placementTargetName != c_ProportionalSymbolizer_BackgroundSymbolButton_KnownUnit)
          return;

        if (_backgroundSymbol == null)
          return;

        try
        {
          // Reading and serializing the background color can fail. The empty catch then leaves
          // colorXML empty, and the method returns without preselecting a color.
          var backgroundColor = SymbolUtil.GetColor(_backgroundSymbol.Symbol, false);
          if (backgroundColor == null)
            return;

          colorXML = await QueuedTask.Run(() => 
          { return ArcGIS.Core.Internal.CIM.CartoXSerializer.SerializeObject(backgroundColor); },
            TaskCreationOptions.None);
        }
        catch
        {
        }
      }

      if (string.IsNullOrEmpty(colorXML))
        return;

      // The XML is turned back into a color object so the palette can show it as the current
      // selection.
      colorPalette.SelectedColor = CIMColor.GetColorObject(colorXML);
    }

    /// <summary>
    /// Handler that clears the palette selection and the recorded placement target. After it runs,
    /// a later SelectedColorChanged returns without changing any symbol.
    /// </summary>
    public void ResetSelectedColor(object sender, RoutedEventArgs e)
    {
      ContextMenu contextMenu = sender as ContextMenu;
      if (contextMenu == null || !ViewModelInitialized)
        return;
      if (!contextMenu.HasItems || contextMenu.Items == null || contextMenu.Items.Count < 1)
        return;

      var symbolViewModel = contextMenu.DataContext as ProportionalSymbolizerViewModel;
      if (symbolViewModel == null)
        return;

      ColorPalette colorPalette = contextMenu.Items[0] as ColorPalette;
      if (colorPalette == null)
        return;

      // Unselect color.
      colorPalette.SelectedColor = null;
      _currentPlacementTargetName = string.Empty;
    }

    /// <summary>
    /// Handler for a color being picked in the palette. It closes the menu and recolors the symbol
    /// named by _currentPlacementTargetName, as recorded by SetSelectedColor.
    /// </summary>
    public async void SelectedColorChanged(object sender, RoutedEventArgs e)
    {
      bool errorMessage = false;
      try
      {
        // The flags are raised before the checks. Every early return inside the try still reaches
        // the finally block, which lowers the flags and clears the placement target.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);
        // The routed event is marked handled immediately, even when the method returns early
        // below.
        e.Handled = true;
        if (!ViewModelInitialized)
          return;

        ColorPalette colorPalette = sender as ColorPalette;
        if (colorPalette == null)
          return;

        // A null selection comes from clearing the palette in SetSelectedColor or
        // ResetSelectedColor, so it does not count as a pick.
        if (colorPalette.SelectedColor == null)
          return;

        var contextMenu = colorPalette.Parent as ContextMenu;
        if (contextMenu == null)
          return;

        // The menu is closed before the target check, so a pick with no recorded target still
        // dismisses the menu.
        contextMenu.IsOpen = false;

        if (string.IsNullOrEmpty(_currentPlacementTargetName))
          return;

        ColorManagementSettings colorMgmtSettings = Utilities.GetColorManagementSettingsFromActiveView();
        IInternalFeatureRendererInfo rendererInfo = GetFeatureRendererInfo("SelectedColorChanged");
        ArcGIS.Desktop.Mapping.LegendClass legendClassToUpdate = GetLegendClassFromPlacementTargetName(_currentPlacementTargetName);

        // Template, default and exclusion targets resolve to a legend class. The cached symbol is
        // recolored for the preview, and the layer itself is updated through the legend class with
        // the serialized color.
        if (legendClassToUpdate != null)
        {
          // We have a legend class so we are changing the template, default or exclusion symbols

          string selectedColorXML = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(colorPalette.SelectedColor);
          if (string.IsNullOrEmpty(selectedColorXML))
            return;

          if (_currentPlacementTargetName == "ProportionalSymbolizer_TemplateSymbolButton")
          {
            // Recolors the cached template symbol in place. The histogram colors follow it,
            // refreshed on the UI thread after the preview is rebuilt.
            SymbolUtil.ApplySymbolColor(_templateSymbol.Symbol, false, colorPalette.SelectedColor);

            IPreviewBufferInterop img = await MappingModule.GeneratePreviewBufferFromSymbol(_templateSymbol, new PatchShapeArgs(),
              rendererInfo.UsesRealWorldSymbolSizes, colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);
            if (img != null && img.GetSize() != 0)
              CurrentSymbolImage = BitmapUtil.CreateBitmapFromBuffer(img.GetBuffer(), img.GetSize());

            if (CurrentSymbolImage != null)
            {
              CurrentSymbolImage.Freeze();
              CurrentSymbolImageHeight = CurrentSymbolImage.Height;
              CurrentSymbolImageWidth = CurrentSymbolImage.Width;
            }

            Utilities.RunOnUIThread(UpdateHistogramColors);
          }
          else if (_currentPlacementTargetName == "ProportionalSymbolizer_DefaultSymbolButton")
          {
            // The renderer is fetched only for its default symbol patch settings, so the preview
            // uses the same patch shape as the symbol button.
            CIMProportionalRenderer r = await GetProportionalRendererRenderer("SelectedColorChanged");

            SymbolUtil.ApplySymbolColor(_defaultSymbolRef.Symbol, false, colorPalette.SelectedColor);

            IPreviewBufferInterop img = await MappingModule.GeneratePreviewBufferFromSymbol(_defaultSymbolRef,
                CreatePatchShapeArgs(rendererInfo, r.DefaultSymbolPatch, r.DefaultSymbolCustomPatch, 20, 16), rendererInfo.UsesRealWorldSymbolSizes,
                colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);
            if (img != null && img.GetSize() != 0)
              DefaultSymbolImage = BitmapUtil.CreateBitmapFromBuffer(img.GetBuffer(), img.GetSize());
            if (DefaultSymbolImage != null)
            {
              DefaultSymbolImage.Freeze();
              DefaultSymbolImageHeight = DefaultSymbolImage.Height;
              DefaultSymbolImageWidth = DefaultSymbolImage.Width;
            }
          }
          else if (_currentPlacementTargetName == "ProportionalSymbolizer_ExclusionSymbolButton")
          {
            // Same as the default branch, but uses the exclusion symbol's patch and custom patch.
            CIMProportionalRenderer r = await GetProportionalRendererRenderer("SelectedColorChanged");

            SymbolUtil.ApplySymbolColor(_exclusionSymbol.Symbol, false, colorPalette.SelectedColor);

            IPreviewBufferInterop img = await MappingModule.GeneratePreviewBufferFromSymbol(_exclusionSymbol, 
              CreatePatchShapeArgs(rendererInfo, r.ExclusionSymbolPatch, r.ExclusionSymbolCustomPatch, 20, 16), rendererInfo.UsesRealWorldSymbolSizes, 
              colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);
            if (img != null && img.GetSize() != 0)
              ExclusionSymbolImage = BitmapUtil.CreateBitmapFromBuffer(img.GetBuffer(), img.GetSize());
            if (ExclusionSymbolImage != null)
            {
              ExclusionSymbolImage.Freeze();
              ExclusionSymbolImageHeight = ExclusionSymbolImage.Height;
              ExclusionSymbolImageWidth = ExclusionSymbolImage.Width;
            }
          }

          // The color change is recorded as an undoable layer symbol operation only when a content
          // provider exists and the application is not in test mode. Otherwise the symbol is
          // updated directly by its group and class index, with no history entry.
          LayerSymbologyContentProvider p = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
          // we need to push Edit Ops only from the editor - we don't yet support this for RunExpr mode
          if (p != null && !FrameworkApplication.TestMode)
          {
            // We can save the update in the edit history - this method is called by the UI / live editing
            UpdateLayerSymbolOperation op = new UpdateLayerSymbolOperation(SelectedLayer.Map, SelectedLayer, legendClassToUpdate, -1, selectedColorXML, GetIdentifier(), 
              CurrentRendererTarget);
            await p.DoOperation(op);
          }
          else
          {
            await MappingModule.Internal.UpdateLayerSymbolAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI, legendClassToUpdate.GroupIndex,
              legendClassToUpdate.ClassIndex, -1, selectedColorXML, GetIdentifier(), CurrentRendererTarget, Progressor.None);
          }
        }
        else
        {
          // Without a legend class, only the two background buttons are handled, and only when a
          // background symbol is cached.
          if ((_currentPlacementTargetName != c_ProportionalSymbolizer_BackgroundSymbolButton_UnknownUnit &&
            _currentPlacementTargetName != c_ProportionalSymbolizer_BackgroundSymbolButton_KnownUnit) ||
            _backgroundSymbol == null)
            return;

          SymbolUtil.ApplySymbolColor(_backgroundSymbol.Symbol, false, colorPalette.SelectedColor);

          // The background preview is generated with false for real-world symbol sizes, unlike the
          // other previews, which take that setting from the renderer info.
          IPreviewBufferInterop img = await MappingModule.GeneratePreviewBufferFromSymbol(_backgroundSymbol,
              new PatchShapeArgs(), false, colorMgmtSettings, SelectedLayer.Transparency, Progressor.None);
          if (img != null && img.GetSize() != 0)
            BackgroundSymbolImage = BitmapUtil.CreateBitmapFromBuffer(img.GetBuffer(), img.GetSize());
          if (BackgroundSymbolImage != null)
          {
            BackgroundSymbolImage.Freeze();
            BackgroundSymbolImageHeight = BackgroundSymbolImage.Height;
            BackgroundSymbolImageWidth = BackgroundSymbolImage.Width;
          }

          // The background color is committed through ApplyAsync rather than through a layer
          // symbol operation.
          await ApplyAsync(SymbolizerRes.PropBackgroundColorOperationMessage);
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Symbology dock pane : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Symbology dock pane : end ---");
        errorMessage = true;
      }
      finally
      {
        // Clearing the target here ensures that each menu opening allows at most one color change.
        _currentPlacementTargetName = string.Empty;
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, null, false, null);
      }
    }

    #endregion

    #endregion
    #endregion

    #region IUnitHandler
    /// <summary>
    /// Raises change notifications for the two unit-formatted size properties, so bound controls
    /// re-read them after the display unit changes.
    /// </summary>
    public void UnitChanged()
    {
      NotifyPropertyChanged(() => MinimumSymbolSizeWithUnit);
      NotifyPropertyChanged(() => MaximumSymbolSizeWithUnit);
    }
    #endregion
  }
}
