/*
 * Drives the unique value symbology pane: it opens the symbol picker for a chosen class, applies a
 * new symbol to a class found by group and symbol index, switches the value field or Arcade
 * expression, resets pane state, and builds a new unique value renderer from scratch. Classes are
 * found through the grouped collection view over UniqueValuesCollection: the group index picks a
 * heading group and the class or symbol index picks an item inside it. Several edits to
 * UniqueValuesCollection, SelectedUniqueValues and SelectedValueFields are made under their lock
 * objects. Renderer changes go through the layer's content provider as undoable operations, or
 * straight to MappingModule when there is no provider or the framework is in test mode.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Rectangle = System.Windows.Shapes.Rectangle;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal partial class UniqueValueSymbolizerViewModel : SymbolizerViewModelBase, ISymbolApply, ISymbolQuery, ISymbologyUpdateColorCallback, IQueryUniqueValuesCallback, ISymbolPatchUpdatedCallback, ISampleSizeUpdated, IQuerySampleSize
  {
    #region Public Methods

    /// <summary>
    /// Show the symbol picker for a given unique value class
    /// </summary>
    /// <param name="selectedLegendClass"></param>
    /// <param name="symbolIndex"></param>
    /// <returns></returns>
    public override async Task ShowSymbolPickerAsync(LegendClass selectedLegendClass, int symbolIndex = -1)
    {
      // Every exception raised below, including the index checks thrown on purpose, ends in the
      // catch. There it is traced and reported through the layer's content provider, so callers
      // never see it.
      try
      {
        // The base picker is shown first. The local selection state is only changed afterwards,
        // and only when the data grid exists.
        await base.ShowSymbolPickerAsync(selectedLegendClass, symbolIndex);

        // Without an initialized data grid, only the base call runs and the current selection is
        // left untouched.
        if (IsDataGridInitialized())
        {
          // The legend's group index is converted to the CIM renderer's group index, and that
          // converted value is then used to index the collection view's groups.
          int groupIndex = SymbolizerUtils.GetCIMUniqueValueGroupIndexFromLegendGroupIndex(
          SelectedLayer, selectedLegendClass.GroupIndex, CurrentRendererTarget);

          int classIndex = selectedLegendClass.ClassIndex;

          // The whole swap of selection state happens under the collection lock, so other code
          // that takes the same lock cannot see a partly updated selection.
          lock (_uniqueValueCollectionLock)
          {
            //all classes
            foreach (UniqueValueContainer uv in SelectedUniqueValues)
            { uv.IsSelected = false; }
            // Every previously selected container has its IsSelected flag dropped before the list
            // is emptied, so no stale highlight remains.
            SelectedUniqueValues.Clear();

            //get the CollectionViewSource on the data grid to find the selected unique value
            ICollectionView uniqueValueCollection = GetCollectionView();
            // These throws do not leave the method; they are caught below and only traced.
            if (uniqueValueCollection == null) throw new Exception(
                "ShowSymbolPickerAsync : CollectionViewSource.GetDefaultView returned null");

            if (groupIndex >= uniqueValueCollection.Groups.Count) throw new Exception(
                "ShowSymbolPickerAsync : CollectionViewSource invalid index");

            // A failed cast to CollectionViewGroup gives null here, which is turned into an
            // exception like the other checks.
            var currentGroup = uniqueValueCollection.Groups[groupIndex] as CollectionViewGroup;
            if (currentGroup == null) throw new Exception(
                "ShowSymbolPickerAsync : CollectionViewSource currentGroup is null");

            if (classIndex >= currentGroup.ItemCount) throw new Exception(
                "ShowSymbolPickerAsync : CollectionViewSource invalid index");

            var uvItem = currentGroup.Items[classIndex] as UniqueValueContainer;

            // InitFromInterop is called on a container before it is marked selected, as in each
            // path in this class that selects one.
            uvItem.InitFromInterop();
            uvItem.IsSelected = true;

            // SelectedUniqueValue holds the single current item, while SelectedUniqueValues holds
            // the multi-selection. Here the multi-selection is reduced to this one item.
            SelectedUniqueValue = uvItem;

            SelectedUniqueValues.Clear();
            SelectedUniqueValues.Add(uvItem);

            // _updatedUniqueValues is also the list that UpdateSymbolAsync fills just before
            // calling ApplySymbols. Here it is reset to hold only the clicked class.
            _updatedUniqueValues.Clear();
            _updatedUniqueValues.Add(uvItem);
          }
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message); //we don't want to toast this message. Just belt and braces test

        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");

        // The true flag sends the failure to the layer's symbology content provider instead of
        // raising a toast.
        SymbolizerUtils.LayerSymbologyContentProviderErrorMessage(SelectedLayer, true);
      }
    }

    /// <summary>
    /// Show the symbol picker for a given unique value class if the lyrFile has been opened
    /// </summary>
    /// <param name="groupIndex"></param>
    /// <param name="symbolIndex"></param>
    /// <returns></returns>
    public override async Task ShowSymbolPickerAsync(int groupIndex, int symbolIndex)
    {
      //the user has opened a lyrFile
      if (!ViewModelInitialized)
        await InitializeAsync(null);

      // The renderer is fetched once up front and passed to ShowSymbolPicker on both the default
      // path and the indexed path.
      var uvRenderer = await GetUniqueValueRenderer("ShowSymbolPickerAsync");

      // A group index of -1 addresses the default class, found by its IsDefault flag. If no
      // container has that flag, execution falls through to the range check below, which rejects
      // -1 and returns without opening a picker.
      if (groupIndex == -1)//default symbol
      {
        foreach (UniqueValueContainer uv in UniqueValuesCollection)
        {
          if (uv.IsDefault)
          {
            uv.InitFromInterop();
            SelectedUniqueValue = uv;
            uv.IsSelected = true;

            SelectedUniqueValues.Clear();
            SelectedUniqueValues.Add(uv);

            await ShowSymbolPicker(uvRenderer);
            return;
          }
        }
      }

      //get the CollectionViewSource on the data grid to find the selected unique value
      ICollectionView uniqueValueCollection = GetCollectionView();
      // Unlike the legend-class overload, this method has no try/catch, so this exception reaches
      // the caller.
      if (uniqueValueCollection == null) throw new Exception(
          "ShowSymbolPickerAsync : CollectionViewSource.GetDefaultView returned null");

      // Out-of-range indices return quietly. For example, groupIndex 2 with only two groups (0 and
      // 1) opens nothing.
      if (groupIndex < 0 || groupIndex >= uniqueValueCollection.Groups.Count)
        return;

      var currentGroup = uniqueValueCollection.Groups[groupIndex] as CollectionViewGroup;
      if (currentGroup == null)
        return;

      if (symbolIndex < 0 || symbolIndex >= currentGroup.Items.Count)
        return;

      var uvItem = currentGroup.Items[symbolIndex] as UniqueValueContainer;

      // The container is initialized and then selected, the same order used in the default-symbol
      // branch above.
      uvItem.InitFromInterop();
      SelectedUniqueValue = uvItem;

      uvItem.IsSelected = true;
      SelectedUniqueValues.Clear();
      SelectedUniqueValues.Add(uvItem);

      await ShowSymbolPicker(uvRenderer);
    }

    /// <summary>
    /// Update the unique value symbol if the lyrFile has been opened
    /// </summary>
    /// <param name="symbolRef"></param>
    /// <returns></returns>
    public override async Task UpdateSymbolAsync(int groupIndex, int symbolIndex, CIMSymbolReference symbolRef)
    {
      //the user has opened a lyrFile
      if (!ViewModelInitialized)
        await InitializeAsync(null);

      // The selection, the remembered legend class and the update list are all reset, so the apply
      // below targets only the container added next.
      SelectedUniqueValues.Clear();
      _selectedLegendClass = null;
      _updatedUniqueValues.Clear();

      if (groupIndex == -1)//default symbol
      {
        // The default class is the container flagged IsDefault. It becomes the only entry in the
        // update list before the serialized symbol is applied.
        _updatedUniqueValues.Add(UniqueValuesCollection.FirstOrDefault(val => val.IsDefault));
        // The symbol reference is serialized to a string and passed as a single-element list to
        // the ISymbolApply implementation.
        await ((ISymbolApply)this).ApplySymbols(
            new List<string>() {
                       await Util.SerializeCIMObjectAsync(symbolRef)
            });
        return;
      }

      //get the CollectionViewSource on the data grid to find the selected unique value
      ICollectionView uniqueValueCollection = GetCollectionView();
      // This throw is not caught here and reaches the caller.
      if (uniqueValueCollection == null) throw new Exception(
          "UpdateSymbolAsync : CollectionViewSource.GetDefaultView returned null");

      // The quiet returns below leave _updatedUniqueValues empty, because it was cleared above,
      // and nothing is applied.
      if (groupIndex < 0 || groupIndex >= uniqueValueCollection.Groups.Count)
        return;

      var currentGroup = uniqueValueCollection.Groups[groupIndex] as CollectionViewGroup;
      if (currentGroup == null)
        return;

      if (symbolIndex < 0 || symbolIndex >= currentGroup.Items.Count)
        return;

      var uvItem = currentGroup.Items[symbolIndex] as UniqueValueContainer;

      _updatedUniqueValues.Add(uvItem);
      await ((ISymbolApply)this).ApplySymbols(new List<string>() { await Util.SerializeCIMObjectAsync(symbolRef) });
    }

    /// <summary>
    /// Get the value field types
    /// </summary>
    /// <returns></returns>
    public IReadOnlyList<esriFieldType> GetValueFieldTypes()
    {
      // The backing list is returned as is, typed as read-only.
      return _uvFieldTypes;
    }

    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// Update the value field expression
    /// </summary>
    /// <param name="expression"></param>
    /// <param name="title"></param>
    internal async Task UpdateValueFieldExpression(string expression, string title)
    {
      // Only feature layers are accepted. Any other layer type throws to the caller.
      var featLayer = SelectedLayer as FeatureLayer;
      if (featLayer == null) throw new Exception(
          "UpdateValueFieldExpression : SelectedLayer is not a feature layer");

      var rendererInfo = featLayer as IInternalFeatureRendererInfo;
      //get the renderer
      var defRenderer = await rendererInfo.GetRendererAsync(CurrentRendererTarget);
      var uniqueValueSymbolizer = defRenderer as CIMUniqueValueRenderer;
      if (uniqueValueSymbolizer == null) throw new Exception(
          "UpdateValueFieldExpression : Unique value symbolizer is null");

      string fieldName = string.Empty;

      // The expression counts as a plain field only when it resolves to a non-empty field name
      // whose type is in _allowedFieldTypes. In every other case it is kept as an Arcade
      // expression.
      var fieldInfo = await SymbolizerUtils.GetFieldNameFromArcadeExpression(SelectedLayer, expression, CurrentRendererTarget);
      if (fieldInfo != null && (!string.IsNullOrEmpty(fieldInfo.Item1) && _allowedFieldTypes.Contains(fieldInfo.Item2)))
        fieldName = fieldInfo.Item1;

      // The label is formatted with 1 as its argument. Cluster targets use the summary field label
      // text instead of the plain field label.
      string labelTxt = string.Format(CurrentRendererTarget == RendererTarget.Clusters ?
          SymbolizerRes.UniqueValueSummaryFieldLabel : SymbolizerRes.UniqueValueFieldLabel, 1);

      // Expression branch: the pane stores the expression and shows one picker that displays the
      // expression title, or a generic advanced-expression text when the title is empty.
      if (string.IsNullOrEmpty(fieldName))//not valid - set the expression
      {
        ValueExpressionInfo = new CIMExpressionInfo
        {
          Expression = expression,
          Title = title
        };

        // Only the clearing is done under the lock. The new picker is added further down, outside
        // the lock.
        lock (_selectedValueFieldsCollectionLock)
        {
          SelectedValueFields.Clear();
        }

        var names = new List<string>();
        if (string.IsNullOrEmpty(ValueExpressionInfo.Title))
          names.Add(SymbolizerRes.SymbolizerAdvancedExpression);
        else
          names.Add(ValueExpressionInfo.Title);

        var fieldPickerVM = new UniqueValueFieldPicker(featLayer,
            string.IsNullOrEmpty(ValueExpressionInfo.Title) ? SymbolizerRes.SymbolizerAdvancedExpression : ValueExpressionInfo.Title,
            labelTxt, this, additionalDisplayValues: names);
        SelectedValueFields.Add(fieldPickerVM);

        //Now we need to set the headings for the UVs if displayed and
        //are based on the expression
        if (uniqueValueSymbolizer.ValueExpressionInfo != null &&
          string.Compare(uniqueValueSymbolizer.ValueExpressionInfo.Expression,
            ValueExpressionInfo.Expression) == 0)
        {
          var oldExpressionHeading = uniqueValueSymbolizer.ValueExpressionInfo.Title;
          var newExpressionHeading = ValueExpressionInfo.Title;

          if (string.IsNullOrEmpty(oldExpressionHeading))
            oldExpressionHeading = SymbolizerRes.SymbolizerAdvancedExpression;

          if (string.IsNullOrEmpty(newExpressionHeading))
            newExpressionHeading = SymbolizerRes.SymbolizerAdvancedExpression;

          // The view is fetched before the headings are renamed, so a missing view throws before
          // any container changes.
          ICollectionView collectionView = GetCollectionView();
          if (collectionView == null)
            throw new Exception("EditValueFieldExpression : CollectionViewSource.GetDefaultView returned null");

          lock (_uniqueValueCollectionLock)
          {
            foreach (var uv in UniqueValuesCollection)
            {
              // Each container is initialized before its heading is compared, and only headings
              // equal to the old title are replaced.
              uv.InitFromInterop();
              if (uv.Heading == oldExpressionHeading)
                uv.Heading = newExpressionHeading;
            }

            // The refresh makes the grouped view rebuild its groups from the renamed headings. The
            // class count for the color scheme is then recomputed.
            collectionView.Refresh();
            UpdateNumberOfClassesForColorScheme();
          }

          // With a content provider and outside test mode, the title change runs as an undoable
          // operation. Otherwise the renderer title is updated directly with no progressor.
          var progressor = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
          if (progressor != null && !FrameworkApplication.TestMode)
          {
            var selOp = new SymbolizerFieldExpressionTitleOperation(SelectedLayer, newExpressionHeading, oldExpressionHeading, false,
              GetIdentifier(), CurrentRendererTarget, SymbolizerRes.UVExpressionOperationMessage);
            await progressor.DoOperation(selOp);
          }
          else
          {
            await MappingModule.UpdateRendererFieldExpressionTitle(SelectedLayer.ProjectID, SelectedLayer.Map.URI,
            SelectedLayer.URI, newExpressionHeading, false, GetIdentifier(), CurrentRendererTarget, Progressor.None);
          }
        }
        else //all values
        {
          // A different expression produces different values, so the whole unique value list is
          // rebuilt.
          await AddAllUniqueValues();
        }
      }
      else
      {
        //user selected the same field
        if (String.Compare(fieldName, SelectedValueFields[0].SelectedField) == 0)
          return;

        // ViewModelInitialized is held false while the field picker is replaced and is set back to
        // true right after.
        ViewModelInitialized = false;

        lock (_selectedValueFieldsCollectionLock)
        {
          //clear out the initial selection
          SelectedValueFields.Clear();
        }

        SelectedValueFields.Add(new UniqueValueFieldPicker(featLayer, fieldName, labelTxt, this));

        ViewModelInitialized = true;
        // The pane now uses a plain field, so the stored expression is dropped before the values
        // are rebuilt.
        ValueExpressionInfo = null;

        await AddAllUniqueValues();
      }
    }

    /// <summary>
    /// Returns the pane properties to their starting values, disposes every field picker and value
    /// container, and empties the value collections. SelectedValueFields itself is emptied last, on
    /// the UI thread.
    /// </summary>
    private async Task ResetViewModelState()
    {
      ViewModelInitialized = false;
      RendererUsesInvalidFields = false;
      IsColorSchemeValid = false;
      SelectedUniqueValue = null;
      UseDefaultSymbol = true;
      ValuesColumnSortAscending = null;
      LabelColumnSortAscending = null;
      CountColumnSortAscending = null;
      SymbolColumnFlipped = null;
      SupportsScaleRendering = true;
      ShowPolygonSymbolColorTargetOptions = false;
      SelectedPolygonSymbolColorTarget = PolygonSymbolColorTarget.Fill;
      ShowAllOtherValuesCountText = false;
      AllOtherValuesCountText = string.Empty;

      lock (_selectedValueFieldsCollectionLock)
      {
        // Pickers are disposed under their lock, but the collection is only cleared later on the
        // UI thread, so it briefly holds disposed pickers.
        foreach (var fieldPickerVM in SelectedValueFields) fieldPickerVM.Dispose(false);
      }

      lock (_uniqueValueCollectionLock)
      {
        // Containers are disposed before the collection is cleared, so each one is disposed while
        // it is still reachable.
        foreach (var uv in UniqueValuesCollection) uv.Dispose(false);
        ClearUniqueValuesCollection();
        SelectedUniqueValues.Clear();
        HeadingsForMove.Clear();
      }

      //the list view's itemsource is bound to UniqueValuesCollection
      //and its column definitions(under <ListView.View>) are bound to SelectedValueFields
      //this is the only dependency for listview UI elements
      //the 2 collections get marked for reset on busy watcher cancelled
      //and the task below blocks the UI needlessly until they are reset
      //best to have the caller block if necessary
      //await reference will give the caller an opportunity to block if necessary
      await Utilities.StartOnUIThread(new Action(() =>
      {
        //the listview's itemssource doesn't change when the renderer column changes
        SelectedValueFields.Clear();
      }), DispatcherPriority.Normal, true);
    }

    /// <summary>
    /// Create a unique value renderer from scratch and update the UI
    /// </summary>
    /// <returns></returns>
    private async Task CreateUniqueValueRenderer(string identifier)
    {
      // These locals collect the outcome, and the finally block reports it to the content provider
      // whichever path is taken.
      bool errorMessage = false;
      string message = null;
      string helpContextID = null;
      bool busySet = false;

      try
      {
        // A pane that is already initialized returns at once. The finally block still runs, but
        // busy is not cleared because busySet is still false.
        if (ViewModelInitialized)
          return; //Something is off...

        // busySet records that this call took the busy state, so the finally block only clears
        // busy that this call owns.
        if (!SetBusy())
          return;
        busySet = true;

        // The provider flags are switched on here, and the finally block switches them back off
        // with the final error state and message.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, true, true, errorMessage, null, true, null);

        if (SelectedLayer == null) throw new Exception(
            "UniqueValueSymbolizerViewModel CreateUniqueValueRenderer : SelectedLayer is null");

        var rendererInfo = GetFeatureRendererInfo("CreateUniqueValueRenderer");

        // An existing unique value renderer is allowed only when its authoring info is bivariate.
        // Any other unique value renderer throws, and the catch turns that into an error report.
        CIMUniqueValueRenderer uvRenderer = await rendererInfo.GetRendererAsync(CurrentRendererTarget) as CIMUniqueValueRenderer;
        var bivariateInfo = uvRenderer?.AuthoringInfo as CIMBivariateRendererAuthoringInfo;
        if (uvRenderer != null && bivariateInfo == null)
          throw new Exception("UniqueValueSymbolizerViewModel CreateUniqueValueRenderer: SelectedLayer already uses a uv renderer.");

        await InitCommonUIState(rendererInfo, uvRenderer);

        // An invalid layer source sets a message and returns; the finally block shows that
        // message.
        if (!SymbolizerUtils.IsLayerValid(SelectedLayer))
        {
          message = SymbolizerRes.LayerInvalidSource;
          errorMessage = true;
          ViewModelInitialized = false;
          return;
        }

        bool noValueField = false;
        IUniqueValueResultInterop uvResultInterop = null;
        CIMUniqueValueRenderer newUniqueValueSymbolizer = null;
        var featureSortInfosXML = string.Empty;

        //get the count - then the unique values
        await QueuedTask.Run(() =>
          {
            featureSortInfosXML = SymbolizerUtils.GetFeatureSortInfoXML(SelectedLayer);
            MappingModule.Current.RendererService.SetupUniqueValueRenderer(SelectedLayer.ProjectID, SelectedLayer.Map.URI, SelectedLayer.URI,
              SymbolizerUtils.GetMapScaleForSymbol(), CurrentRendererTarget, out noValueField, out uvResultInterop);
            if (uvResultInterop != null)
            {
              newUniqueValueSymbolizer =
                MappingModule.InternalCoreModule.CIMPayloadUtil.Deserialize<CIMUniqueValueRenderer>(
                    uvResultInterop.GetUpdatedRendererPayload());
            }
          }
        );

        // When the layer offers no usable value field, the pane shows a message chosen by renderer
        // target instead of building a renderer.
        if (noValueField)//message and return
        {
          message = CurrentRendererTarget == RendererTarget.Clusters ? SymbolizerRes.ClusteringUVRendererNoField : SymbolizerRes.UniqueValueNoField;

          errorMessage = true;
          return;
        }

        // The setup result must hold exactly one group with exactly one class. That class supplies
        // the bitmap of the default container built below and the count tested for scene layers.
        if (uvResultInterop == null || newUniqueValueSymbolizer == null) throw new Exception(
            "UniqueValueSymbolizerViewModel Initialize  : SetupUniqueValueRenderer failed!");

        var resultGroups = uvResultInterop.GetGroups();
        if (resultGroups == null || resultGroups.Count() != 1) throw new Exception(
            "UniqueValueSymbolizerViewModel Initialize  : SetupUniqueValueRenderer failed!");

        var uvResultClasses = resultGroups[0].GetClasses();
        if (uvResultClasses == null || uvResultClasses.Count() != 1) throw new Exception(
            "UniqueValueSymbolizerViewModel Initialize  : SetupUniqueValueRenderer failed!");

        UseDefaultSymbol = true;

        var labelTxt = string.Format(CurrentRendererTarget == RendererTarget.Clusters ?
            SymbolizerRes.UniqueValueSummaryFieldLabel : SymbolizerRes.UniqueValueFieldLabel, 1);

        // Starts false and is set from the new picker's selected field, using the field
        // descriptions queried just below.
        var hasNonStringFieldType = false;

        var fieldDescriptions = await SymbolizerUtils.QueryFieldDescriptionsBasedOnRendererTargetAsync(SelectedLayer, CurrentRendererTarget);

        lock (_selectedValueFieldsCollectionLock)
        {
          // An existing field picker marks the new one as part of a compound expression. Only a
          // picker that is not compound can have expression editing turned off.
          bool isCompoundExpression = SelectedValueFields.Count >= 1;

          //if data from field and arcade expression (scene layers only, ie CPM/independent mesh layers), pass in selectedValueFields collection so that
          //expression option appears at the top of the field list and is pre-selected.
          //otherwise, only data from field option is supported
          var fieldPickerVM = new UniqueValueFieldPicker(SelectedLayer, newUniqueValueSymbolizer.Fields[0], labelTxt,
              this, isCompoundExpression);

          if (!isCompoundExpression)
          {
            //Don't support editing "add" field
            if (SelectedLayer is FeatureSceneLayer && !(SelectedLayer as FeatureSceneLayer).HasAssociatedFeatureService
              || SelectedLayer is IntegratedMeshSceneLayer)
              fieldPickerVM.CanEditValueFieldExpression = false;
          }

          SelectedValueFields.Add(fieldPickerVM);

          if (!hasNonStringFieldType)
            hasNonStringFieldType = !IsFieldTypeSupportForSceneServiceLayer(fieldPickerVM.FieldsPickerProps.SelectedFieldName, fieldDescriptions);
        }

        // Scene layer checks: they can set a message and a help context ID, chosen by the scene
        // layer type, that the finally block passes to the provider.
        if (SelectedLayer is FeatureSceneLayer sceneLayer)
        {
          var sceneLayerType = (SelectedLayer as FeatureSceneLayer).FeatureSceneLayerType;
          if (sceneLayerType == FeatureSceneLayerType.Object3D && SelectedValueFields.Count > 0)
            await CheckForLegacyDateTimeField(SelectedValueFields[0].FieldsPickerProps.SelectedFieldName);

          // A class count of exactly 256 on a string-typed field sets a message and a help context
          // ID that depends on the scene layer type.
          if (uvResultClasses[0].GetCount() == 256 && !hasNonStringFieldType)
          {
            message = SymbolizerRes.SceneServiceLayerMaximumUniqueValuesAddedAutomatically;
            errorMessage = true;
            if (sceneLayerType == FeatureSceneLayerType.Object3D)
              helpContextID = "120001267";
            else if (sceneLayerType == FeatureSceneLayerType.Point)
              helpContextID = "120001266";
          }

          // This check runs after the count check, so when both conditions hold its message
          // replaces the earlier one.
          if (hasNonStringFieldType && !(SelectedLayer as FeatureSceneLayer).HasAssociatedFeatureService)
          {
            message = SymbolizerRes.SceneServiceLayerUniqueValuesNotAvailable;
            errorMessage = true;

            if (sceneLayerType == FeatureSceneLayerType.Object3D)
              helpContextID = "120001267";
            else if (sceneLayerType == FeatureSceneLayerType.Point)
              helpContextID = "120001266";
          }
        }

        //get the color ramp xml for the ui
        string rampXml = await QueuedTask.Run(
          () =>
          {
            //ArcGIS.Core.CIM on MCT threads! Do not use the static Util.SerializeCIMObjectAsync
            var io = ArcGIS.Core.Internal.CIM.XmlUtil.SerializeCartoXObject(newUniqueValueSymbolizer.ColorRamp);
            return io;
          }
        );

        CurrentColorRamp = new ColorRampItem(newUniqueValueSymbolizer.ColorRamp, rampXml);

        //create the default unique value
        UniqueValueContainer uvContainer = new UniqueValueContainer(
            newUniqueValueSymbolizer.DefaultLabel,
            newUniqueValueSymbolizer.DefaultDescription,
            new ObservableCollection<FieldValues>() { new FieldValues(new ObservableCollection<string>() { GetDefaultValue(newUniqueValueSymbolizer) }) },
            newUniqueValueSymbolizer.DefaultLabel, 0, //this should be ignored
            BitmapUtil.CreateBitmapFromBuffer(uvResultClasses[0].GetBuffer(), uvResultClasses[0].GetBufferSize()),
            GetPatchShapeViewModel(rendererInfo, newUniqueValueSymbolizer.DefaultSymbolPatch),
            true, newUniqueValueSymbolizer.IsDefaultSymbolVisible, this);

        // The default container's stop source is updated from the default symbol before its flags
        // and symbol reference are set.
        UpdateDefaultUniqueValueContainerStopSource(newUniqueValueSymbolizer.DefaultSymbol, uvContainer);

        uvContainer.IsMainSymbol = false;
        uvContainer.IsDefault = true;
        uvContainer.SymbolReference = newUniqueValueSymbolizer.DefaultSymbol;
        uvContainer.ParentViewModel = this;
        // The default container lists itself in its own ScaleValuesCollection.
        uvContainer.ScaleValuesCollection.Add(uvContainer);

        //get the remaining unique values
        await UpdateUniqueValueContainer(new List<Tuple<UniqueValueContainer, CIMUniqueValueClass, string, ImageSource>>(), uvContainer);

        // After the remaining containers are added, the class count for the color scheme is
        // recomputed under the collection lock.
        lock (_uniqueValueCollectionLock)
        {
          UpdateNumberOfClassesForColorScheme();
        }

        await InitColorPalette(this);

        //Add to the Undo/Redo stack.
        var progressor = SymbolizerUtils.GetLayerSymbologyContentProvider(SelectedLayer);
        // The undo payload holds the renderer, symbol layer drawing, group layer and masking
        // payloads from before the change, plus the feature sort info read earlier. The redo
        // payload holds the updated renderer and group layer payloads.
        if (progressor != null && !FrameworkApplication.TestMode)
        {
          var undoPayload = new FeatureRendererUpdateItem(identifier);
          undoPayload.SymbolizerPayload = uvResultInterop.GetCurrentRendererPayload();
          undoPayload.SymbologyDockPaneViewModelType = "Basic";
          undoPayload.RendererType = rendererInfo.GetRendererType(CurrentRendererTarget);
          undoPayload.SymbolLayerDrawingPayload = uvResultInterop.GetCurrentSldPayload();
          undoPayload.GroupLayerPayload = uvResultInterop.GetCurrentGroupLayerPayload();
          undoPayload.SymbolLayerMaskingPayload = uvResultInterop.GetCurrentSymbolLayerMaskingPayload();
          undoPayload.FeatureSortInfosXML = featureSortInfosXML;

          // The redo item is keyed by GetIdentifier(), while the undo item uses the identifier
          // passed in.
          var redoPayload = new FeatureRendererUpdateItem(GetIdentifier());
          redoPayload.SymbolizerPayload = uvResultInterop.GetUpdatedRendererPayload();
          redoPayload.SymbologyDockPaneViewModelType = undoPayload.SymbologyDockPaneViewModelType;
          redoPayload.RendererType = FeatureRendererType.UniqueValueRenderer;
          redoPayload.GroupLayerPayload = uvResultInterop.GetUpdatedGroupLayerPayload();
          var updateOperation = new SymbolizerUpdateOperation(SelectedLayer, undoPayload, redoPayload, SymbolizerRes.UVCreatedOperationMessage, CurrentRendererTarget, false, false);
          await progressor.DoOperation(updateOperation);
        }
        else //provide for testing
        {
          // Without a provider, or in test mode, the updated renderer payload is written directly,
          // so no undo entry is created.
          await MappingModule.Internal.UpdateRendererAsync(SelectedLayer.ProjectID, SelectedLayer.Map.URI,
            SelectedLayer.URI, uvResultInterop.GetUpdatedRendererPayload(), GetIdentifier(),
            CurrentRendererTarget, Progressor.None);
        }
        // The pane is marked initialized only on this success path. Every early return and every
        // exception leaves it false.
        ViewModelInitialized = true;
        return;
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : begin ---");
        System.Diagnostics.Trace.WriteLine(ex.Message); //we don't want to toast this message. Just belt and braces test

        System.Diagnostics.Trace.WriteLine("--- Symbology dock pane : end ---");

        // Any exception is traced and flagged as an error. The finally block then reports the flag
        // together with whatever message was set before the failure.
        errorMessage = true;
      }
      finally
      {
        // The busy state and the provider flags are released here on every exit path, including
        // returns inside the try block.
        SymbolizerUtils.SetLayerSymbologyContentProviderFlags(SelectedLayer, false, false, errorMessage, message, false, helpContextID);
        if (busySet)
          ClearBusy();
      }
    }

    /// <summary>
    /// Sets the class count used for the color scheme. With fewer than three containers it is fixed
    /// at 3. Otherwise it is the container count, minus one when a default container exists. For
    /// example, 5 containers including the default give 4, and 2 containers give 3.
    /// </summary>
    private void UpdateNumberOfClassesForColorScheme()
    {
      if (UniqueValuesCollection == null || UniqueValuesCollection.Count < 3)
        NumberOfClasses = 3;

      //if we have an outlier we need to subtract by one
      else if (UniqueValuesCollection.FirstOrDefault(val => val.IsDefault) != null)
        NumberOfClasses = (UniqueValuesCollection.Count - 1);
      else
        NumberOfClasses = UniqueValuesCollection.Count;
    }
    #endregion Internal Methods
  }
}
