/*
 * Loads a point cloud layer's class code, return and flag filters into three checkbox collections,
 * then writes the edited checkboxes back into the layer definition on commit.
 * PointCloudLayerFilterViewModel.InitializeAsync reads the layer's current filters, builds one
 * item per class code, per return type and per flag, and derives the "all" checkboxes, with
 * ViewModelInitialized false so that no load step sets IsModified. CommitAsync turns the three
 * collections back into value, return-bitmask and bit-field filters. It keeps any other filters,
 * serializes the definition and sends it back to the layer. LASFilterClassCodeViewModel is one
 * class code checkbox that tells its parent LASFilterViewModel when the user clicks it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Data;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
  /// <summary>
  /// Property page view model for one point cloud layer's filters. The page reads and writes
  /// filters only when a single point cloud layer is open in a map view that has a map URI.
  /// </summary>
  internal class PointCloudLayerFilterViewModel : LayerPropertyPage
  {
    /// <summary>
    /// First layer from LayerPropertiesManager, captured during InitializeAsync. CommitAsync needs
    /// it to build and send the updated definition.
    /// </summary>
    Layer _layer = null;

    /// <summary>
    /// Class code checkboxes. Each checked item is a code to keep; items hold true or false, never
    /// null.
    /// </summary>
    ObservableCollection<PointCloudFilterAttributeItem> _classCodesCollection = new ObservableCollection<PointCloudFilterAttributeItem>();
    /// <summary>
    /// Four fixed return checkboxes whose AttributeValue is a bit in the return filter mask: 1, 2,
    /// 4 and 8.
    /// </summary>
    ObservableCollection<PointCloudFilterAttributeItem> _returnsCollection = new ObservableCollection<PointCloudFilterAttributeItem>();
    /// <summary>
    /// Flag checkboxes that use three states. Null means either value is allowed, true means the
    /// flag must be set, and false means it must be clear.
    /// </summary>
    ObservableCollection<PointCloudFilterAttributeItem> _classFlagsCollection = new ObservableCollection<PointCloudFilterAttributeItem>();

    /// <summary>
    /// Backing value of the "all class codes" checkbox. UpdateAllCheck writes it directly so that
    /// the setter does not overwrite every item.
    /// </summary>
    bool _allClassCodes = true;
    bool _allReturns = true;
    /// <summary>
    /// Read and written only through NotFlagged, which marks the page modified when the value
    /// changes.
    /// </summary>
    bool _notFlagged = true; // Not flagged of not-flagged checkbox

    /// <summary>
    /// Each lock guards one collection. It is shared with WPF binding through
    /// EnableCollectionSynchronization, and the populate loops in InitializeAsync hold it while
    /// adding items.
    /// </summary>
    readonly object _classCodesCollectionLock = new object();
    readonly object _returnsCollectionLock = new object();
    readonly object _classFlagsCollectionLock = new object();

    public PointCloudLayerFilterViewModel()
    {
      // Lets WPF bindings read each collection while InitializeAsync adds items after awaits.
      // Binding and the code share the matching lock object.
      BindingOperations.EnableCollectionSynchronization(ClassCodesCollection, _classCodesCollectionLock);
      BindingOperations.EnableCollectionSynchronization(ReturnsCollection, _returnsCollectionLock);
      BindingOperations.EnableCollectionSynchronization(ClassFlagsCollection, _classFlagsCollectionLock);
    }

    ~PointCloudLayerFilterViewModel()
    {
    }

    #region collections
    /// <summary>
    /// Replacing a whole collection raises a change notification. The collection synchronization
    /// set up in the constructor belongs to the collections created with the fields, not to any
    /// replacement.
    /// </summary>
    public ObservableCollection<PointCloudFilterAttributeItem> ClassCodesCollection
    {
      get => _classCodesCollection;
      set => SetProperty(ref _classCodesCollection, value, () => ClassCodesCollection);
    }
    public ObservableCollection<PointCloudFilterAttributeItem> ReturnsCollection
    {
      get => _returnsCollection;
      set => SetProperty(ref _returnsCollection, value, () => ReturnsCollection);
    }
    public ObservableCollection<PointCloudFilterAttributeItem> ClassFlagsCollection
    {

      get => _classFlagsCollection;
      set => SetProperty(ref _classFlagsCollection, value, () => ClassFlagsCollection);
    }
    #endregion

    /// <summary>
    /// Flag used to prevent watch for modification during the old controls update.
    /// </summary>
    public bool ViewModelInitialized { get; set; } = false;

    /// <summary>
    /// AllClassCodes check box flag.
    /// </summary>
    public bool AllClassCodes
    {
      // Before initialization finishes, the setter only stores the value, for example while
      // InitializeAsync sets it from the loaded items. After that, it pushes the value to every
      // class code item and marks the page modified.
      get => _allClassCodes;
      set
      {
        SetProperty(ref _allClassCodes, value, () => AllClassCodes);

        if (ViewModelInitialized)
        {
          foreach (PointCloudFilterAttributeItem itm in ClassCodesCollection)
            itm.SetChecked(_allClassCodes);

          IsModified = true;
        }
      }
    }

    /// <summary>
    /// AllReturns check box flag.
    /// </summary>
    public bool AllReturns
    {
      // Same rule as AllClassCodes, applied to the four return items.
      get => _allReturns;
      set
      {
        SetProperty(ref _allReturns, value, () => AllReturns);

        if (ViewModelInitialized)
        {
          foreach (PointCloudFilterAttributeItem itm in ReturnsCollection)
            itm.SetChecked(_allReturns);

          IsModified = true;
        }
      }
    }

    public bool NotFlagged
    {
      get => _notFlagged;
      set
      {
        // The previous value is kept so that setting the same value again does not mark the page
        // modified.
        bool curNotFlagged = _notFlagged;
        SetProperty(ref _notFlagged, value, () => NotFlagged);
        if (value == curNotFlagged)
          return;
        IsModified = true;
      }
    }

    /// <summary>
    /// Builds the three collections from the layer's existing filters. On success it enables the
    /// page, clears IsModified and finally sets ViewModelInitialized. If any guard fails or any
    /// call throws, ViewModelInitialized stays false, so CommitAsync does nothing.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      try
      {
        // A second call after a successful load returns here, so items are not added to the
        // collections twice.
        if (ViewModelInitialized)
          return;
        await base.InitializeAsync();        
        // Kept false through the whole load so that the AllClassCodes and AllReturns setters only
        // store values and do not mark the page modified.
        ViewModelInitialized = false;
        if (IsSingleLayer)
        {
          MapViewInternal mapView = Analyst3DModule.MappingInternal.ActiveMapView;
          if (mapView != null)
          {
            Map activeMap = mapView.Map;
            if (activeMap != null)
            {
              string activeMapPath = activeMap.URI;
              if (activeMapPath != null && activeMapPath.Length > 0)
              {
                // Index 0 is used because the IsSingleLayer check above limits the page to one
                // layer.
                _layer = LayerPropertiesManager.Layers[0];
                PointCloudLayer selectedPointCloudLayer = _layer as PointCloudLayer;
                if (selectedPointCloudLayer != null)
                {
                  #region collection lisitmg

                  // get the requiredQueryFilter type

                  CIMPointCloudValueFilter classCodesFilter = await selectedPointCloudLayer.QueryFilter(PointCloudLayerUtils.PointCloudRendererFields.ClassCode) as CIMPointCloudValueFilter;
                  // Class codes from the existing value filter, rounded to whole numbers with
                  // midpoints away from zero; for example, 2.5 becomes 3. The sorted set also
                  // drops duplicates.
                  SortedSet<int> inFilterClassCodes = new SortedSet<int>();
                  if (classCodesFilter != null)
                  {
                    foreach (double val in classCodesFilter.Values)
                      inFilterClassCodes.Add((int)Math.Round(val, 0, MidpointRounding.AwayFromZero));
                  }

                  // codes and descriptions

                  Tuple<int[], string[]> classCodesLabels = await Analyst3DModule.InternalQueryPointCloudAttributeLabels(Project.Current.GetID(), _layer.URI, PointCloudLayerUtils.PointCloudRendererFields.ClassCode, true, Progressor.None);
                  // Labels are used only when both arrays exist, are non-empty and have equal
                  // length, so each code has a description. Otherwise the plain code list is
                  // queried and each code's own number is used as its description.
                  if (classCodesLabels.Item1 != null && classCodesLabels.Item2 != null && classCodesLabels.Item1.GetLength(0) > 0 && classCodesLabels.Item1.GetLength(0) == classCodesLabels.Item2.GetLength(0))
                  {                    
                    lock (_classCodesCollectionLock)
                    {
                      // populate checkbox collection
                      for (int i = 0; i < classCodesLabels.Item1.GetLength(0); i++)
                      {
                        PointCloudFilterAttributeItem filterAttrbItem = new PointCloudFilterAttributeItem(this);
                        filterAttrbItem.IsChecked = true; // default
                        // With no existing filter, every code stays checked. Include mode unchecks
                        // codes missing from the filter, and Exclude mode unchecks codes listed in
                        // it. Example: Include {2, 6} over codes 1, 2, 6 leaves only 1 unchecked.
                        if (classCodesFilter != null)
                        {
                          if (classCodesFilter.Mode == PointCloudValueFilterMode.Include && !inFilterClassCodes.Contains(classCodesLabels.Item1[i]) ||
                              classCodesFilter.Mode == PointCloudValueFilterMode.Exclude && inFilterClassCodes.Contains(classCodesLabels.Item1[i]))
                            filterAttrbItem.IsChecked = false;
                        }

                        filterAttrbItem.AttributeValue = classCodesLabels.Item1[i];
                        filterAttrbItem.Description = classCodesLabels.Item2[i];
                        ClassCodesCollection.Add(filterAttrbItem);
                      }
                    }
                  }
                  else // no labels available
                  {
                    // Fallback path, with the same Include/Exclude rule as above. A null result
                    // leaves the collection empty.
                    int[] classCodes = await Analyst3DModule.InternalQueryPointCloudClassCodes(Project.Current.GetID(), _layer.URI, Progressor.None);
                    if (classCodes != null)
                    {
                      lock (_classCodesCollectionLock)
                      {
                        // populate checkbox collection
                        for (int i = 0; i < classCodes.GetLength(0); i++)
                        {
                          PointCloudFilterAttributeItem classCodeItem = new PointCloudFilterAttributeItem(this);
                          classCodeItem.IsChecked = true; // default
                          if (classCodesFilter != null)
                          {
                            if (classCodesFilter.Mode == PointCloudValueFilterMode.Include && !inFilterClassCodes.Contains(classCodes[i]) ||
                                classCodesFilter.Mode == PointCloudValueFilterMode.Exclude && inFilterClassCodes.Contains(classCodes[i]))
                              classCodeItem.IsChecked = false;
                          }

                          classCodeItem.AttributeValue = classCodes[i];
                          classCodeItem.Description = classCodes[i].ToString();
                          ClassCodesCollection.Add(classCodeItem);
                        }
                      }
                    }
                  }
                  // The "all" checkbox is true only if every item is checked. An empty collection
                  // gives true.
                  bool checkAllClassCodes = true;
                  foreach (PointCloudFilterAttributeItem itm in ClassCodesCollection)
                  {
                    if (!itm.IsChecked.Value)
                    {
                      checkAllClassCodes = false;
                      break;
                    }
                  }
                  // ViewModelInitialized is still false here, so this only stores the flag and
                  // does not push it to the items.
                  AllClassCodes = checkAllClassCodes;

                  CIMPointCloudReturnFilter returnsFilter = await selectedPointCloudLayer.QueryFilter(PointCloudLayerUtils.PointCloudRendererFields.Returns) as CIMPointCloudReturnFilter;
                  // With no return filter, -1 has every bit set, so all four return items start
                  // checked. Example: a mask of 5 checks Last (1) and LastOfMany (4) and unchecks
                  // the other two.
                  long returnFilterMask = -1;
                  if (returnsFilter != null)
                    returnFilterMask = returnsFilter.IncludedReturnsBitmask;
                  lock (_returnsCollectionLock)
                  {
                    PointCloudFilterAttributeItem lastItem = new PointCloudFilterAttributeItem(this);
                    lastItem.IsChecked = Convert.ToBoolean(1L & returnFilterMask);
                    lastItem.AttributeValue = 1L;
                    lastItem.Description = LASReturnRes.Last;
                    ReturnsCollection.Add(lastItem);

                    PointCloudFilterAttributeItem firstOfManyItem = new PointCloudFilterAttributeItem(this);
                    firstOfManyItem.IsChecked = Convert.ToBoolean(2L & returnFilterMask);
                    firstOfManyItem.AttributeValue = 2L;
                    firstOfManyItem.Description = LASReturnRes.FirstOfMany;
                    ReturnsCollection.Add(firstOfManyItem);

                    PointCloudFilterAttributeItem lastOfManyItem = new PointCloudFilterAttributeItem(this);
                    lastOfManyItem.IsChecked = Convert.ToBoolean(4L & returnFilterMask);
                    lastOfManyItem.AttributeValue = 4L;
                    lastOfManyItem.Description = LASReturnRes.LastOfMany;
                    ReturnsCollection.Add(lastOfManyItem);

                    PointCloudFilterAttributeItem singleItem = new PointCloudFilterAttributeItem(this);
                    singleItem.IsChecked = Convert.ToBoolean(8L & returnFilterMask);
                    singleItem.AttributeValue = 8L;
                    singleItem.Description = LASReturnRes.Single;
                    ReturnsCollection.Add(singleItem);
                  }
                  bool checkAllReturns = true;
                  foreach (PointCloudFilterAttributeItem itm in ReturnsCollection)
                  {
                    if (!itm.IsChecked.Value)
                    {
                      checkAllReturns = false;
                      break;
                    }
                  }
                  // Same rule as AllClassCodes: true only if all four return items are checked.
                  AllReturns = checkAllReturns;

                  #region class flag filters

                  // A missing flag filter leaves every flag item at null, which means neutral.
                  CIMPointCloudBitFieldFilter flagsFilter = await selectedPointCloudLayer.QueryFilter(PointCloudLayerUtils.PointCloudRendererFields.Flags) as CIMPointCloudBitFieldFilter;

                  // labels
                  Tuple<int[], string[]> classFlagsLabels = await Analyst3DModule.InternalQueryPointCloudAttributeLabels(Project.Current.GetID(), _layer.URI, PointCloudLayerUtils.PointCloudRendererFields.Flags, false, Progressor.None);
                  // The same label rule as for class codes. Unlike the class code query, this
                  // label call passes false for its fourth argument.
                  if (classFlagsLabels.Item1 != null && classFlagsLabels.Item2 != null && classFlagsLabels.Item1.GetLength(0) > 0 && classFlagsLabels.Item1.GetLength(0) == classFlagsLabels.Item2.GetLength(0))
                  {
                    lock (_classFlagsCollectionLock)
                    {
                      // populate checkbox collection
                      for (int i = 0; i < classFlagsLabels.Item1.GetLength(0); i++)
                      {
                        PointCloudFilterAttributeItem filterAttrbItem = new PointCloudFilterAttributeItem(this);
                        filterAttrbItem.IsChecked = null; // default
                        if (flagsFilter != null)
                        {
                          // RequiredSetBits is tested first, so a bit listed in both arrays loads
                          // as checked. A bit in neither array stays null.
                          if (flagsFilter.RequiredSetBits != null && Array.Exists(flagsFilter.RequiredSetBits, bit => bit == classFlagsLabels.Item1[i]))
                            filterAttrbItem.IsChecked = true;
                          else if (flagsFilter.RequiredClearBits != null && Array.Exists(flagsFilter.RequiredClearBits, bit => bit == classFlagsLabels.Item1[i]))
                            filterAttrbItem.IsChecked = false;
                        }

                        filterAttrbItem.AttributeValue = classFlagsLabels.Item1[i];
                        filterAttrbItem.Description = classFlagsLabels.Item2[i];
                        ClassFlagsCollection.Add(filterAttrbItem);
                      }
                    }
                  }
                  else // no labels available
                  {
                    // Fallback list of flags, with the same three-state rule as the labelled path.
                    // Each flag's number becomes its description.
                    int[] flags = await Analyst3DModule.InternalQueryPointCloudFlags(Project.Current.GetID(), _layer.URI, Progressor.None);
                    if (flags != null)
                    {
                      lock (_classFlagsCollectionLock)
                      {
                        // populate checkbox collection
                        for (int i = 0; i < flags.GetLength(0); i++)
                        {
                          PointCloudFilterAttributeItem filterAttrbItem = new PointCloudFilterAttributeItem(this);
                          filterAttrbItem.IsChecked = null; // default
                          if (flagsFilter != null)
                          {
                            if (flagsFilter.RequiredSetBits != null && Array.Exists(flagsFilter.RequiredSetBits, bit => bit == flags[i]))
                              filterAttrbItem.IsChecked = true;
                            else if (flagsFilter.RequiredClearBits != null && Array.Exists(flagsFilter.RequiredClearBits, bit => bit == flags[i]))
                              filterAttrbItem.IsChecked = false;
                          }

                          filterAttrbItem.AttributeValue = flags[i];
                          filterAttrbItem.Description = flags[i].ToString();
                          ClassFlagsCollection.Add(filterAttrbItem);
                        }
                      }
                    }
                  }
                  #endregion
                  #endregion

                  // The load has finished: the page is enabled, starts unmodified, and from now on
                  // the setters and commit will act on it.
                  IsEnabled = true;
                  IsModified = false;
                  ViewModelInitialized = true;
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--- Point cloud filter page : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- Point cloud filter page : end ---");
      }
    }

    /// <summary>
    /// Writes the collections back only after a successful load and a change. All three filters are
    /// rebuilt on each commit; errors are traced and not rethrown.
    /// </summary>
    protected override async Task CommitAsync()
    {
      if (!ViewModelInitialized)
        return;

      if (ViewModelInitialized && IsModified && LayerPropertiesManager != null && _layer != null)
      {
        try
        {
          PointCloudLayer pcLayer = _layer as PointCloudLayer;
          if (pcLayer != null)
          {
            CIMBaseLayer layerDef = LayerPropertiesManager.GetLayerDefinitionToModify(_layer);
            if (layerDef != null)
            {
              CIMPointCloudLayer pcLayerDef = layerDef as CIMPointCloudLayer;

              #region update layer definition filters
              // Starts from a copy of the layer's existing filters. Filters on other fields pass
              // through unchanged, and filters on these three fields are found by Field name and
              // updated in place or removed.
              List<CIMPointCloudFilter> updatedFilters = null;

              if (pcLayerDef.Filters != null)
                updatedFilters = new List<CIMPointCloudFilter>(pcLayerDef.Filters);
              if (updatedFilters == null)
                updatedFilters = new List<CIMPointCloudFilter>();

              #region class codes
              // Nothing checked is treated like everything checked, and in both cases the class
              // code filter is removed.
              bool anyClassCodesChecked = false;
              foreach (PointCloudFilterAttributeItem classCodeItem in ClassCodesCollection)
              {
                if (classCodeItem.IsChecked.Value)
                {
                  anyClassCodesChecked = true;
                  break;
                }
              }

              CIMPointCloudFilter foundClassCode = updatedFilters.Find(x => string.Compare(x.Field, PointCloudLayerUtils.PointCloudRendererFields.ClassCode) == 0);
              // List.Remove returns false and changes nothing when no class code filter was found.
              if (AllClassCodes || !anyClassCodesChecked || ClassCodesCollection.Count == 0)
                updatedFilters.Remove(foundClassCode);
              else
              {
                if (foundClassCode == null)
                {
                  foundClassCode = new CIMPointCloudValueFilter
                  {
                  };
                  updatedFilters.Add(foundClassCode);
                }
                // The field is set again even on a found filter, so a newly created filter also
                // gets its Field.
                foundClassCode.Field = PointCloudLayerUtils.PointCloudRendererFields.ClassCode;
                CIMPointCloudValueFilter valueFilter = foundClassCode as CIMPointCloudValueFilter;
                if (valueFilter != null)
                {
                  // default values
                  valueFilter.Mode = PointCloudValueFilterMode.Include;

                  // Always rebuilt in Include mode from the checked items, whatever mode the
                  // loaded filter had. Example: checked codes 2 and 6 give Values {2.0, 6.0}.
                  List<double> valuelist = new List<double>();

                  // updated values
                  foreach (PointCloudFilterAttributeItem classCodeItem in ClassCodesCollection)
                  {
                    if (classCodeItem.IsChecked.Value)
                      valuelist.Add((double)classCodeItem.AttributeValue);
                  }

                  valueFilter.Values = valuelist.ToArray();
                }
              }
              #endregion

              #region returns
              // The return filter follows the same rule: it is dropped when all returns are
              // checked, when none are checked, or when the collection is empty.
              bool anyReturnsChecked = false;
              foreach (PointCloudFilterAttributeItem returnItem in ReturnsCollection)
              {
                if (returnItem.IsChecked.Value)
                {
                  anyReturnsChecked = true;
                  break;
                }
              }

              CIMPointCloudFilter foundReturn = updatedFilters.Find(x => string.Compare(x.Field, PointCloudLayerUtils.PointCloudRendererFields.Returns) == 0);
              if (AllReturns || !anyReturnsChecked || ReturnsCollection.Count == 0)
                updatedFilters.Remove(foundReturn);
              else
              {
                if (foundReturn == null)
                {
                  foundReturn = new CIMPointCloudReturnFilter
                  {
                  };
                  updatedFilters.Add(foundReturn);
                }

                foundReturn.Field = PointCloudLayerUtils.PointCloudRendererFields.Returns;
                CIMPointCloudReturnFilter returnFilter = foundReturn as CIMPointCloudReturnFilter;
                if (returnFilter != null)
                {
                  // updated values
                  returnFilter.IncludedReturnsBitmask = 0;
                  // The mask is the OR of the checked items' bits. For example, Last (1) plus
                  // Single (8) gives 9.
                  foreach (PointCloudFilterAttributeItem returnItem in ReturnsCollection)
                  {
                    if (returnItem.IsChecked.Value)
                      returnFilter.IncludedReturnsBitmask |= (int)returnItem.AttributeValue;
                  }
                }
              }
              #endregion

              #region class flags
              // The flag filter stays only if at least one flag is set to true or false. All-null
              // items mean no flag constraint, so the filter is removed.
              bool allFlagsNeutral = true;
              foreach (PointCloudFilterAttributeItem flagItem in ClassFlagsCollection)
              {
                if (flagItem.IsChecked.HasValue)
                {
                  allFlagsNeutral = false;
                  break;
                }
              }

              CIMPointCloudFilter foundFlag = updatedFilters.Find(x => string.Compare(x.Field, PointCloudLayerUtils.PointCloudRendererFields.Flags) == 0);
              if (allFlagsNeutral || ClassFlagsCollection.Count == 0)
                updatedFilters.Remove(foundFlag);
              else
              {
                if (foundFlag == null)
                {
                  foundFlag = new CIMPointCloudBitFieldFilter
                  {
                  };
                  updatedFilters.Add(foundFlag);
                }
                foundFlag.Field = PointCloudLayerUtils.PointCloudRendererFields.Flags;
                CIMPointCloudBitFieldFilter flagFilter = foundFlag as CIMPointCloudBitFieldFilter;
                if (flagFilter != null)
                {
                  // default
                  flagFilter.RequiredSetBits = null;
                  // Both arrays are reset before they are rebuilt, and an empty list stays null
                  // rather than becoming a zero-length array.
                  flagFilter.RequiredClearBits = null;

                  // updated values
                  List<int> setBits = new List<int>();
                  List<int> clearBits = new List<int>();
                  // Null items go into neither list. Example: flags 1 true, 2 null, 4 false give
                  // RequiredSetBits {1} and RequiredClearBits {4}.
                  foreach (PointCloudFilterAttributeItem flagItem in ClassFlagsCollection)
                  {
                    if (flagItem.IsChecked == true) // check box checked
                      setBits.Add((int)flagItem.AttributeValue);
                    else if (flagItem.IsChecked == false) // check box unchecked
                      clearBits.Add((int)flagItem.AttributeValue);
                  }
                  if (setBits.Count > 0)
                    flagFilter.RequiredSetBits = setBits.ToArray();
                  if (clearBits.Count > 0)
                    flagFilter.RequiredClearBits = clearBits.ToArray();
                }
              }
              #endregion

              // When every filter has been removed, Filters is written as null rather than an
              // empty array.
              if (updatedFilters.Count > 0)
                pcLayerDef.Filters = updatedFilters.ToArray();
              else
                pcLayerDef.Filters = null;

              #endregion

              // The edited definition is serialized and sent to the layer in the layer's own map
              // and project.
              string updatedLayerDefXML = await Util.SerializeCIMObjectAsync(pcLayerDef);
              await Analyst3DModule.InternalUpdatePointCloudLayerDefinition(Project.Current.GetID(), _layer.Map.URI, _layer.URI, updatedLayerDefXML, Progressor.None);
            }
          }
        }
        catch (Exception ex)
        {
          Trace.WriteLine("--- Point cloud filter page : begin ---");
          Trace.WriteLine(ex.Message);
          Trace.WriteLine("--- Point cloud filter page : end ---");
        }
      }
    }

    /// <summary>
    /// Lets code outside this class set or clear the page's modified state directly.
    /// </summary>
    public void SetModified(bool modified)
    {
      IsModified = modified;
    }

    /// <summary>
    /// Recomputes one "all" checkbox after a single item changes. It writes the backing field and
    /// raises the notification itself, so the setter is skipped: items are not all overwritten and
    /// IsModified is not set. Items that are in neither collection, such as flag items, change
    /// nothing.
    /// </summary>
    public void UpdateAllCheck(PointCloudFilterAttributeItem filterItem)
    {
      if (filterItem == null)
        return;
      if (ClassCodesCollection.Contains(filterItem))
      {
        // An unchecked item settles the answer as false without a scan. A checked item needs a
        // full scan, because another item may still be unchecked.
        if (!filterItem.IsChecked.Value)
          _allClassCodes = false;
        else
        {
          _allClassCodes = true;
          foreach (PointCloudFilterAttributeItem p in ClassCodesCollection)
          {
            if (!p.IsChecked.Value)
            {
              _allClassCodes = false;
              break;
            }
          }
        }
        // Notified even when the value did not change, so the bound checkbox always refreshes.
        NotifyPropertyChanged(() => AllClassCodes);
      }
      else if (ReturnsCollection.Contains(filterItem))
      {
        if (!filterItem.IsChecked.Value)
          _allReturns = false;
        else
        {
          _allReturns = true;
          foreach (PointCloudFilterAttributeItem p in ReturnsCollection)
          {
            if (!p.IsChecked.Value)
            {
              _allReturns = false;
              break;
            }
          }
        }
        NotifyPropertyChanged(() => AllReturns);
      }
    }
  }

  /// <summary>
  /// LAS filter class code view model
  /// </summary>
  internal class LASFilterClassCodeViewModel : ViewModelBase
  {
    // The parent LAS filter view model
    private LASFilterViewModel _lasFilterViewModel;

    // The class code value.
    private int _value;

    // the class code name.
    private String _name;

    // flag true if the class code box is checked
    private bool _isChecked;

    /// <summary>
    /// Get/set the parent LAS filter view model.
    /// </summary>
    public LASFilterViewModel LASFilterViewModel
    {
      // Assigned by the constructor. IsChecked uses this parent on every set, so it must not be
      // null when IsChecked is set.
      get { return _lasFilterViewModel; }
      set
      {
        _lasFilterViewModel = value;
      }
    }

    /// <summary>
    /// Get the class code value.
    /// </summary>
    public int Value
    {
      // Fixed at construction; there is no setter.
      get { return _value; }
    }

    /// <summary>
    /// Get the class code name.
    /// </summary>
    public string Name
    {
      get { return _name; }
    }

    /// <summary>
    /// Get the display name of the class code.
    /// </summary>
    public string DisplayName
    {
      // The code number comes first, then the name with one space between them; for example, value
      // 5 and name "X" give "5 X".
      get { return String.Format("{0} {1}", _value, _name); }
    }

    /// <summary>
    /// Set or get if the view model check box is checked.
    /// </summary>
    public bool IsChecked
    {
      // The constructor writes the backing field directly, so creating an item never marks the
      // page modified and never sets ClassCodeVMClickedByUser.
      get
      {
        return _isChecked;
      }
      set
      {
        bool oldIsChecked = _isChecked;
        // This item counts as the user's click only when the parent is not building the
        // collection, the "all" checkbox was not the source, and no other item has claimed the
        // click.
        bool firstToSet = !_lasFilterViewModel.PreparingClassCodeCollection && !_lasFilterViewModel.UserClickedAllClassCodesCheckBox && _lasFilterViewModel.ClassCodeVMClickedByUser == null ? true : false;
        if (firstToSet)
          _lasFilterViewModel.ClassCodeVMClickedByUser = this;
        // The value is stored first, so GetStateOfCheckBoxes below already sees this item's new
        // state.
        SetProperty(ref _isChecked, value, () => IsChecked);

        // Only the item that claimed the click recomputes AllClassCodes, and the claim is released
        // afterwards. Any IsChecked change made while AllClassCodes is being set finds
        // ClassCodeVMClickedByUser already set and skips this step.
        if (firstToSet)
        {
          var state = _lasFilterViewModel.GetStateOfCheckBoxes(true);
          _lasFilterViewModel.AllClassCodes = state == CheckBoxesState.checkBoxesAllChecked;
          _lasFilterViewModel.ClassCodeVMClickedByUser = null;
        }

        // The "all" state is refreshed even for a repeated value. The page is marked modified only
        // on a real change.
        if (value == oldIsChecked)
          return;

        _lasFilterViewModel.SetPageModified();
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="lasFilterViewModel">The parent LAS filter view model.</param>
    /// <param name="value">The class code value.</param>
    /// <param name="name">the class code name.</param>
    /// <param name="isChecked">Flag true if the class code is checked.</param>
    public LASFilterClassCodeViewModel(LASFilterViewModel lasFilterViewModel, int value, String name, bool isChecked)
    {
      // All four values are stored without going through the setters, so building an item does not
      // notify the parent.
      _lasFilterViewModel = lasFilterViewModel;
      _value = value;
      _name = name;
      _isChecked = isChecked;
    }

  }
}
