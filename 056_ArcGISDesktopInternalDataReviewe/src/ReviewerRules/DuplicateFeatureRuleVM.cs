/*
 * View model for a duplicate-feature review rule that edits a CIMDuplicateFeatureRule. The
 * constructor copies the rule's values into same-named view-model properties. After that, its own
 * PropertyChanged handler writes any property whose name also exists on the CIM rule back to it
 * and asks the utilities to refresh. Choosing primary layers narrows the secondary source list to
 * the first checked layer's geometry type and datum. Choosing a secondary layer fills the rule's
 * one-element SecondaryLayers and SecondaryDatasets arrays. Both choices rebuild a
 * FieldsProperties object whose selected field names flow back into FieldsToCompare.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core;
using ArcGIS.Internal.Desktop.DataReviewer.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using System.Linq;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class DuplicateFeatureRuleVM : BaseReviewerDependentValidationRuleVM
  {
    /// <summary>
    /// The CIM rule being edited; it is returned unchanged as CIMRule and is the target of every
    /// write-back in DuplicateFeatureRuleVM_PropertyChanged.
    /// </summary>
    private CIMDuplicateFeatureRule _cimRule;
    private ObservableCollection<ReviewerMapMemberExtension> _secondaryMapLayers = new ObservableCollection<ReviewerMapMemberExtension>();
    private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
    private ReviewerMapMemberExtension _selectedSecondaryMapLayer;
    /// <summary>
    /// Rebuilt by UpdateSecondarySourceCollection whenever the primary selection changes, so its
    /// contents depend on the first checked primary layer.
    /// </summary>
    private ReviewerRuleResourceFilter _secondaryResourceFilters;
    private string[] _fieldsToCompare;
    private bool _hasFieldsToCompare;
    private FieldsProperties _fieldProperties;

    public DuplicateFeatureRuleVM(CIMDuplicateFeatureRule cimRule)
    {
      _cimRule = cimRule;

      // Primary sources may be line, point or polygon layers; the AllTrueRuleFilter combines the
      // three child filters.
      ReviewerRuleResourceFilter lineFilter = new LineFilter();
      ReviewerRuleResourceFilter pointFilter = new PointFilter();
      ReviewerRuleResourceFilter polyFilter = new PolygonFilter();
      _ruleResourceFilter.AddRuleResourceFilter(lineFilter);
      _ruleResourceFilter.AddRuleResourceFilter(pointFilter);
      _ruleResourceFilter.AddRuleResourceFilter(polyFilter);
      _ruleResourceFilter.ID = "DuplicateFeaturePrimaryFilter";

      // Starts the secondary filter accepting all three geometry types until a primary layer is
      // checked.
      SetSecondarySourceFilters();

      // Copies each CIM rule property into the view-model property of the same name, when one
      // exists; names with no match are skipped by the null-conditional call.
      PropertyInfo[] properties = _cimRule.GetType().GetProperties();

      foreach (PropertyInfo info in properties)
      {
        this.GetType().GetProperty(info.Name)?.SetValue(this, info.GetValue(cimRule, null), null);
      }

      // A rule loaded with saved compare fields starts with the compare-fields option switched on.
      if (this.FieldsToCompare != null && this.FieldsToCompare.Length > 0)
        HasFieldsToCompare = true;
      // Subscribed only after the reflection copy, so loading the rule's values does not write
      // them back to the CIM or trigger the UI update.
      PropertyChanged += DuplicateFeatureRuleVM_PropertyChanged;
    }

    #region Overrides
    public override object CIMRule
    {
      get { return _cimRule; }
    }

    /// <summary>
    /// Always true; the setter discards any value.
    /// </summary>
    public override bool FilterSecondaryResourcesList { get { return true; } set { } }

    public bool InvalidBrowsedItem { get; private set; }

    /// <summary>
    /// Valid only when at least one participating layer exists and SecondaryLayers is non-null;
    /// SecondaryLayers is set once a secondary layer is selected and cleared when all primary
    /// layers are removed.
    /// </summary>
    public override bool IsRuleValid
    {
      get
      {
        if ((base.ParticipatingLayers == null) || (base.ParticipatingLayers.Count() == 0) || SecondaryLayers == null)
        {
          return false;
        }

        return true;
      }
    }

    public override RevRuleType RevRuleType
    {
      get { return RevRuleType.DuplicateFeatureCheck; }
    }

    public override ReviewerRuleResourceFilter RuleResourceFilter
    {
      get { return _ruleResourceFilter; }
    }

    public override ReviewerRuleResourceFilter SecondaryResourceFilter
    {
      get { return _secondaryResourceFilters; }
    }

    public override ObservableCollection<ReviewerMapMemberExtension> SecondaryMapLayers
    {
      get { return _secondaryMapLayers; }
      set { _secondaryMapLayers = value; }
    }

    public override ReviewerMapMemberExtension SelectedSecondaryLayer
    {
      // Detaching before attaching keeps exactly one DefinitionExpression subscription on the
      // current layer, however often the getter is read.
      get
      {
        if (_selectedSecondaryMapLayer != null)
        {
          //---unregister event handler in case it was registered
          _selectedSecondaryMapLayer.PropertyChanged -= SelectedSecondaryLayer_PropertyChanged;

          //---register event handler to listen for changes in definition expression through the user interface
          _selectedSecondaryMapLayer.PropertyChanged += SelectedSecondaryLayer_PropertyChanged;
        }
        return _selectedSecondaryMapLayer;
      }
      set
      {
        // The old layer is detached so edits to its definition expression no longer re-raise
        // SelectedSecondaryLayer; the new layer is attached on the next get.
        if (_selectedSecondaryMapLayer != null)
          _selectedSecondaryMapLayer.PropertyChanged -= SelectedSecondaryLayer_PropertyChanged;
        _selectedSecondaryMapLayer = value;
        NotifyPropertyChanged("SelectedSecondaryLayer");
      }
    }

    public FieldsProperties FieldProperties
    {
      get { return _fieldProperties; }
    }

    public string[] FieldsToCompare
    {
      get { return _fieldsToCompare; }
      set
      {
        _fieldsToCompare = value;
        NotifyPropertyChanged("FieldsToCompare");
      }
    }

    public bool HasFieldsToCompare
    {
      get { return _hasFieldsToCompare; }
      // Turning the option off empties the selection. If FieldProperties exists the empty
      // selection is set there; otherwise FieldsToCompare is emptied directly.
      set
      {
        _hasFieldsToCompare = value;
        if (!_hasFieldsToCompare)
        {
          if (FieldProperties != null)
            FieldProperties.SelectedFieldNames = new string[] { };
          else
            FieldsToCompare = new string[] { };
        }
        NotifyPropertyChanged("HasFieldsToCompare");
      }
    }

    /// <summary>
    /// Returns 1 for every non-match. A result other than 1 comes only from
    /// CompareParticipatingLayers, after title, notes, severity, compare fields, tags and the
    /// selected secondary layer URI all match. Two rules with no secondary layer selected count as
    /// matching, because both URIs are null.
    /// </summary>
    public override int CompareTo(object other)
    {
      if (!(other is DuplicateFeatureRuleVM))
        return 1;
      else
      {
        DuplicateFeatureRuleVM rev = other as DuplicateFeatureRuleVM;
        // The compare-field lists are compared by their contents, in order.
        if (this.Title == rev.Title && this.Notes == rev.Notes && this.Severity == rev.Severity && SameFields(this.FieldsToCompare, rev.FieldsToCompare) && this.Tags == rev.Tags)
        {
          if (this.SelectedSecondaryLayer?.ReviewerMapMember.URI == rev.SelectedSecondaryLayer?.ReviewerMapMember.URI)
          {
            return ReviewerRulesUtilities.CompareParticipatingLayers(this.ParticipatingLayers, (other as DuplicateFeatureRuleVM).ParticipatingLayers);
          }
        }
        return 1;
      }
    }

    public override string InfoText
    {
      get { return ReviewerRulesRes.DuplicateFeaturePrimarySourceTooltip; }
    }

    public override string SecondaryLayerInfoTextHeader
    {
      get { return ReviewerRulesRes.DuplicateFeatureSecondaryTooltipHeader; }
    }

    public override string SecondaryLayerInfoText
    {
      get { return ReviewerRulesRes.DuplicateFeatureSecondaryTooltip; }
    }
    #endregion

    /// <summary>
    /// Replaces MapLayers with the map's members that pass the primary filter, then rebuilds the
    /// secondary list for the new primary selection.
    /// </summary>
    public override async Task InitSupportedLayer(Map parentMap)
    {
      ObservableCollection<ReviewerMapMemberExtension> supportedMems = await ReviewerRulesUtilities.GetMapMembers(parentMap, this, reviewerLayerResourceType.primary);
      MapLayers.Clear();
      foreach (ReviewerMapMemberExtension mapMemberExtension in supportedMems)
      {
        MapLayers.Add(mapMemberExtension);
      }
      UpdateSecondarySourceCollection();
    }

    public async Task PopulateSecondarySource(Map parentMap, string primaryLayerDatumName)
    {
      try
      {
        string secondaryLayerDatumName = string.Empty;
        // The datum of the first checked primary layer restricts which secondary members are
        // offered; with nothing checked the datum name stays empty.
        var firstMapLayer = MapLayers.Where(x => x.IsChecked).FirstOrDefault();
        if (firstMapLayer != null)
        {
          secondaryLayerDatumName = await ReviewerRulesUtilities.GetDatumName(firstMapLayer.ReviewerMapMember as Layer);
        }
        ObservableCollection<ReviewerMapMemberExtension> supportedMems = await ReviewerRulesUtilities.GetSecondarySourceMapMembers(parentMap, _secondaryResourceFilters, secondaryLayerDatumName);
        // The list is cleared before it is refilled. If an exception is caught partway through the
        // loop, it keeps only the members added so far.
        SecondaryMapLayers.Clear();
        if (supportedMems != null)
        {
          bool foundTableMatches = false;
          foreach (ReviewerMapMemberExtension mapMemberExtension in supportedMems)
          {
            ReviewerMapMemberExtension cloneMapMemberExtension = null;

            // A saved secondary source is matched in two ways. A saved SecondaryLayers entry is
            // matched by layer URI. Only when no layers are saved is a saved SecondaryDatasets
            // entry matched by comparing data connections. foundTableMatches stops matching after
            // the first hit, so at most one member is replaced.
            if ((this.SecondaryLayers != null && this.SecondaryLayers.Length > 0) || (this.SecondaryDatasets != null && this.SecondaryDatasets.Length > 0))
            {
              if (this.SecondaryLayers != null && this.SecondaryLayers.Length > 0 && !foundTableMatches)
              {
                if (mapMemberExtension.ReviewerMapMember.URI == this.SecondaryLayers[0].LayerURI)
                {
                  // The matched member is re-created with the saved definition expression and
                  // marked checked, so the saved filter reappears in the list.
                  cloneMapMemberExtension = new ReviewerMapMemberExtension(mapMemberExtension.ReviewerMapMember, this.SecondaryLayers[0].DefinitionExpression, true, reviewerLayerResourceType.secondary);
                  foundTableMatches = true;
                }
              }
              else if (this.SecondaryDatasets != null && this.SecondaryDatasets.Length > 0 && !foundTableMatches)
              {
                CIMDataConnection secondaryDataConnection = SecondaryDatasets[0].DataConnection;
                CIMDataConnection mapMemberDataConnection = ReviewerUtils.GetDataConnectionFromSource(mapMemberExtension.ReviewerMapMember);

                foundTableMatches = ReviewerRulesUtilities.CompareDataConnection(mapMemberDataConnection, secondaryDataConnection);

                if (foundTableMatches) cloneMapMemberExtension = new ReviewerMapMemberExtension(mapMemberExtension.ReviewerMapMember, this.SecondaryDatasets[0].DefinitionExpression, true, reviewerLayerResourceType.secondary);
              }

            }

            if (cloneMapMemberExtension == null) SecondaryMapLayers.Add(mapMemberExtension);
            else
            {
              SecondaryMapLayers.Add(cloneMapMemberExtension);
              // Selecting the restored member raises SelectedSecondaryLayer. The handler then
              // rebuilds SecondaryLayers and SecondaryDatasets from it.
              this.SelectedSecondaryLayer = cloneMapMemberExtension;
            }

          }
        }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> DataReviewer : PopulateSecondarySource method failed. Error : " + ex.Message);
      }
    }

    /// <summary>
    /// Resets the secondary filter to a fresh one that accepts point, polygon and line feature
    /// classes, with the browse filter for all feature classes.
    /// </summary>
    private void SetSecondarySourceFilters()
    {
      ReviewerRuleResourceFilter lineFilter = new LineFilter();
      ReviewerRuleResourceFilter pointFilter = new PointFilter();
      ReviewerRuleResourceFilter polyFilter = new PolygonFilter();
      _secondaryResourceFilters = new AllTrueRuleFilter();
      _secondaryResourceFilters.BrowseFilterName = "esri_browseDialogFilters_featureClasses_all";

      _secondaryResourceFilters.AddRuleResourceFilter(pointFilter);
      _secondaryResourceFilters.AddRuleResourceFilter(polyFilter);
      _secondaryResourceFilters.AddRuleResourceFilter(lineFilter);
      _secondaryResourceFilters.ID = "DuplicateFeatureSecondaryFilter";
    }

    #region Private methods
    /// <summary>
    /// Handles this view model's own property changes. Async void, so callers continue without
    /// waiting for the CIM update, the table reads or the field rebuild.
    /// </summary>
    private async void DuplicateFeatureRuleVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      string strPropName = e.PropertyName;
      Type ruleType = _cimRule.GetType();
      // Only properties that also exist on the CIM rule type are copied back, followed by
      // UpdateCIM and ExecuteDuplicateUIUpdate.
      if (ruleType.GetProperty(strPropName) != null)
      {
        PropertyInfo cimProp = ruleType.GetProperty(strPropName);
        PropertyInfo thisPropName = this.GetType().GetProperty(strPropName);
        _cimRule.GetType().GetProperty(cimProp.Name)?.SetValue(_cimRule, thisPropName.GetValue(this, null), null);

        await ReviewerRulesUtilities.UpdateCIM(this);
        ReviewerRulesUtilities.ExecuteDuplicateUIUpdate();
      }

      if (strPropName == "ParticipatingLayers")
      {
        // Removing every primary layer clears the secondary selection and its saved layer and
        // dataset parameters.
        if (this.ParticipatingLayers.Length == 0)
        {
          SecondaryMapLayers.Clear();
          this.SelectedSecondaryLayer = null;
          this.SecondaryLayers = null;
          this.SecondaryDatasets = null;
        }
        UpdateSecondarySourceCollection();
        NotifyPropertyChanged("IsRuleValid");
        // Field choices are rebuilt from the tables and shape field names of the checked primary
        // layers. The false argument means these tables are used as given.
        var selectedList = MapLayers.Where(x => x.IsChecked).ToObservableCollection();
        var sourceTableCollection = await ReviewerRulesUtilities.GetLayerTables(selectedList);
        var dataConnectionList = await GetCIMDataConnectionList(selectedList);
        var shapeFieldNames = await ReviewerRulesUtilities.GetShapeFieldNames(dataConnectionList);
        InitFieldProperties(sourceTableCollection, false, shapeFieldNames);
        NotifyPropertyChanged("IsLayerSelected");
      }
      if (strPropName == "SelectedSecondaryLayer")
      {
        if (SelectedSecondaryLayer != null)
        {
          // The rule stores the chosen secondary source twice, as a layer description (URI,
          // definition expression, enabled) and as a dataset parameter (data connection,
          // definition expression), each in a one-element array.
          CIMRuleLayerDescription[] secondaryslayers = new CIMRuleLayerDescription[1];
          CIMRuleLayerDescription lyrd = new CIMRuleLayerDescription();
          lyrd.DefinitionExpression = this.SelectedSecondaryLayer.DefinitionExpression;
          lyrd.LayerURI = this.SelectedSecondaryLayer.ReviewerMapMember.URI;
          lyrd.Enabled = true;
          secondaryslayers[0] = lyrd;
          this.SecondaryLayers = secondaryslayers;
          CIMRuleDatasetParameter[] SecondaryDatasets;
          SecondaryDatasets = new CIMRuleDatasetParameter[1];
          CIMRuleDatasetParameter dataSetParameter = new CIMRuleDatasetParameter();
          CIMDataConnection secondaryDataConnection = null;
          // The data connection is read inside QueuedTask.Run, which runs it on the framework's
          // queued worker thread.
          await QueuedTask.Run(() =>
          {
            secondaryDataConnection = SelectedSecondaryLayer.ReviewerMapMember.GetDataConnection();
            dataSetParameter.DataConnection = secondaryDataConnection;
          });
          dataSetParameter.DefinitionExpression = this.SelectedSecondaryLayer.DefinitionExpression;
          SecondaryDatasets[0] = dataSetParameter;
          this.SecondaryDatasets = SecondaryDatasets;

          var sourceTableCollection = new ObservableCollection<DETable>();
          // This table only triggers the secondary-mode rebuild in InitFieldProperties. That path
          // reloads the primary tables and adds the secondary table itself.
          sourceTableCollection.Add(await ItemInfoHelper.GetTableFromDataConnectionAsync(secondaryDataConnection?.ToXml()));
          
          InitFieldProperties(sourceTableCollection, true);
        }
        NotifyPropertyChanged("IsRuleValid");
      }
    }

    /// <summary>
    /// Async void, so InitSupportedLayer and the ParticipatingLayers handler return before the
    /// secondary list is rebuilt.
    /// </summary>
    private async void UpdateSecondarySourceCollection()
    {
      var primaryLayer = MapLayers.Where(x => x.IsChecked).FirstOrDefault();
      string primaryDatumName = string.Empty;
      if (primaryLayer != null)
      {
      
        string browseFilterName = "";
        _secondaryResourceFilters = new AllTrueRuleFilter();

        ReviewerRuleResourceFilter secondaryFilter = null;
        GeometryType geoType = GeometryType.Unknown;
        // The primary layer's geometry type picks the secondary filter and browse filter.
        // Multipoint shares the point filter, so a multipoint primary layer accepts point or
        // multipoint secondary layers.
        await QueuedTask.Run(() =>
        {
          geoType = ReviewerUtils.GetShapeTypeFromObject(primaryLayer.ReviewerMapMember);
        });
        primaryDatumName = await ReviewerRulesUtilities.GetDatumName(primaryLayer.ReviewerMapMember as Layer);
        if (geoType == GeometryType.Polygon)
        {
          secondaryFilter = new PolygonFilter();
          browseFilterName = "esri_browseDialogFilters_featureClasses_layerProperties_polygon";
        }
        else if (geoType == GeometryType.Point || geoType == GeometryType.Multipoint)
        {
          secondaryFilter = new PointFilter();
          browseFilterName = "esri_browseDialogFilters_featureClasses_layerProperties_pointmultipoint";
        }
        else if (geoType == GeometryType.Polyline)
        {
          secondaryFilter = new LineFilter();
          browseFilterName = "esri_browseDialogFilters_featureClasses_layerProperties_line";
        }
        _secondaryResourceFilters.AddRuleResourceFilter(secondaryFilter);
        _secondaryResourceFilters.BrowseFilterName = browseFilterName;

        // A previously selected secondary layer is dropped when its feature class's shape type
        // differs from the primary layer's type, such as a polygon primary layer with a line
        // secondary layer.
        if (SelectedSecondaryLayer != null)
        {
          FeatureClass secondaryFeatureClass = null;
          await QueuedTask.Run(() =>
          {
            CIMDataConnection secondaryDataConnection = SelectedSecondaryLayer.ReviewerMapMember.GetDataConnection();
            secondaryFeatureClass = ReviewerUtils.GetFeatureClass(secondaryDataConnection?.ToXml());
            if (secondaryFeatureClass != null)
            {
              GeometryType shapeType = ReviewerUtils.GetShapeTypeFromObject(secondaryFeatureClass);

              if (geoType != shapeType)
              {
                SelectedSecondaryLayer = null;
              }
            }
          });
        }
      }
      else
      {
        //Reset to all types...
        SetSecondarySourceFilters();
      }

      // Whichever branch ran, the secondary list is rebuilt from the current active map.
      Map parentMap = ReviewerRulesUtilities.GetCurrentActiveMap();
      await PopulateSecondarySource(parentMap, primaryDatumName);
    }

    private void SelectedSecondaryLayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // Re-raising SelectedSecondaryLayer makes the main handler rebuild SecondaryLayers and
      // SecondaryDatasets with the edited definition expression.
      if (e.PropertyName.Equals("DefinitionExpression"))
      {
        NotifyPropertyChanged("SelectedSecondaryLayer");
      }
    }

    /// <summary>
    /// Builds a new FieldsProperties from the primary tables plus the selected secondary table. The
    /// handler on the previous instance is removed first so it no longer updates FieldsToCompare.
    /// </summary>
    private async void InitFieldProperties(ObservableCollection<ArcGIS.Core.Internal.CIM.DETable> sourceTablesList, bool secondarySourceTable = false, List<string> shapeFieldNames = null)
    {
      if (_fieldProperties != null)
      {
        _fieldProperties.PropertyChanged -= OnFieldChanged;
      }

      if (shapeFieldNames == null)
      {
        shapeFieldNames = new List<string>();
      }

      ObservableCollection<DETable> updatedTables = new ObservableCollection<DETable>();
      if (sourceTablesList != null)
      {
        //Need to update the shape field names based upon the current selected layer
        if (!secondarySourceTable)
        {
          foreach (ArcGIS.Core.Internal.CIM.DETable table in sourceTablesList)
          {
            updatedTables.Add(table);
          }
        }
        else
        {
          var selectedList = MapLayers.Where(x => x.IsChecked).ToObservableCollection();
          var sourceTableCollection = await ReviewerRulesUtilities.GetLayerTables(selectedList);
          var dataConnectionList = await GetCIMDataConnectionList(selectedList);
          shapeFieldNames = await ReviewerRulesUtilities.GetShapeFieldNames(dataConnectionList);
          foreach (ArcGIS.Core.Internal.CIM.DETable table in sourceTableCollection)
          {
            updatedTables.Add(table);
          }
        }

        if (SelectedSecondaryLayer != null)
        {

          CIMDataConnection secondaryDataConnection = null;
          DETable secondaryTable = null;
          await QueuedTask.Run(() =>
          {
            secondaryDataConnection = SelectedSecondaryLayer.ReviewerMapMember.GetDataConnection();          
          });

          // The secondary table is appended after the primary tables. Its shape field names are
          // merged without duplicates. For example, primary ["SHAPE"] plus secondary ["SHAPE"]
          // stays ["SHAPE"], and plus ["GEOM"] becomes ["SHAPE","GEOM"].
          if (secondaryDataConnection != null)
          {
            secondaryTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(secondaryDataConnection?.ToXml());

            updatedTables.Add(secondaryTable);

            //Need to update the shape field names based upon the current selected layer
            List<CIMDataConnection> dataConnectionList = new List<CIMDataConnection>();
            dataConnectionList.Add(secondaryDataConnection);
            var fieldNames = await ReviewerRulesUtilities.GetShapeFieldNames(dataConnectionList);
            if (fieldNames != null && fieldNames.Count > 0)
            {
              foreach (string fieldName in fieldNames)
              {
                if (!shapeFieldNames.Contains(fieldName)) shapeFieldNames.Add(fieldName);
              }
            }
          }
        }
      }

      // With no tables, the stored compare fields are cleared on the field itself, so no
      // FieldsToCompare change is raised and nothing is written back.
      if (updatedTables.Count == 0) _fieldsToCompare = null;

      // The new field list is seeded with the current compare fields, so the existing selection is
      // carried over when tables change.
      _fieldProperties = new FieldsProperties(updatedTables, _fieldsToCompare);
      // Only double, integer, small integer, single, string and date fields are offered for
      // comparison.
      _fieldProperties.FieldTypesToDisplay.Add(ReviewerFieldType.esriFieldTypeDouble);
      _fieldProperties.FieldTypesToDisplay.Add(ReviewerFieldType.esriFieldTypeInteger);
      _fieldProperties.FieldTypesToDisplay.Add(ReviewerFieldType.esriFieldTypeSmallInteger);
      _fieldProperties.FieldTypesToDisplay.Add(ReviewerFieldType.esriFieldTypeSingle);
      _fieldProperties.FieldTypesToDisplay.Add(ReviewerFieldType.esriFieldTypeString);
      _fieldProperties.FieldTypesToDisplay.Add(ReviewerFieldType.esriFieldTypeDate);       

      _fieldProperties.ShapeFieldNames = shapeFieldNames;
      // Subscribed after setup, so changes made while the object is configured are not taken as
      // user selections.
      _fieldProperties.PropertyChanged += OnFieldChanged;
      NotifyPropertyChanged(() => FieldProperties);
    }

    /// <summary>
    /// Reads each member's data connection in its own QueuedTask.Run, in list order. A member
    /// without a ReviewerMapMember adds a null entry. On an exception the connections read so far
    /// are returned.
    /// </summary>
    private async Task<List<CIMDataConnection>> GetCIMDataConnectionList(ObservableCollection<ReviewerMapMemberExtension> sourceTables)
    {
      List<CIMDataConnection> listConnection = new List<CIMDataConnection>();
      try
      {
        if (sourceTables != null && sourceTables.Count() > 0)
        {
          foreach (ReviewerMapMemberExtension mapMember in sourceTables)
          {
            await QueuedTask.Run(() =>
            {
              CIMDataConnection cimDataConnection = mapMember.ReviewerMapMember?.GetDataConnection();
              listConnection.Add(cimDataConnection);
            });
          }
        }
        return listConnection;
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> DataReviewer : GetCIMDataConnectionList method failed. Error : " + ex.Message);
        return listConnection;
      }
    }

    private void OnFieldChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "SelectedFieldNames")
      {
        UpdateFieldsToCompare(sender as FieldsProperties);
      }
    }

    private void UpdateFieldsToCompare(FieldsProperties newProp)
    {
      // Assigning through the property raises FieldsToCompare. If the CIM rule has a property of
      // that name, the main handler writes the new selection back to it.
      FieldsToCompare = newProp.SelectedFieldNames;
    }

    private static bool SameFields(string[] a, string[] b)
    {
      // Two null arrays are equal and one null array is unequal. Otherwise elements are compared
      // in order, so ["A","B"] and ["B","A"] differ.
      if (a == null || b == null)
        return a == b;
      return a.SequenceEqual(b);
    }
    #endregion
  }
}
