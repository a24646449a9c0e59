/*
 * Backs a query-attributes validation rule whose condition is a where-clause edited in an embedded
 * query builder. The constructor copies matching properties from the CIM rule by reflection and
 * then listens to its own changes. Each change is written back to the CIM property with the same
 * name, followed by a CIM update and a duplicate UI refresh. A lazily created
 * QueryBuilderExpression is initialized in the background with the connected map members behind
 * the participating layers. The builder's Apply action copies its text into
 * RuleDefinitionExpression, which drives validity.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  internal class QueryAttributesRuleVM : BaseReviewerSimpleValidationRuleVM
  {
    #region fields

    private ArcGIS.Core.Internal.CIM.CIMReviewerSimpleValidationRule _cimRule;
    /// <summary>
    /// Shared by all instances: the builder property names are resolved once per process and reused
    /// when matching change events.
    /// </summary>
    private static bool _queryExpressionNamesLoaded = false;
    private static string _queryExpression_Mode = string.Empty;
    private static string _queryExpression_Text = string.Empty;
    private static string _queryExpression_IsEditingClause = string.Empty;
    private QueryBuilderExpression _queryExpression;
    private QueryBuilderMode _queryBuilderMode;
    private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
    private string _expression = string.Empty;
    private string _originalExpression = string.Empty;
    /// <summary>
    /// While _commiting is true, Apply and clause editing leave _modified unchanged.
    /// </summary>
    private bool _commiting;
    private bool _modified;
    private ArcGIS.Desktop.Framework.RelayCommand _queryBuilderActionCommand;
    private QueryBuilderControlInternalOptions _qbcOptions;

    #endregion fields

    #region constructor
    public QueryAttributesRuleVM(ArcGIS.Core.Internal.CIM.CIMReviewerSimpleValidationRule cimRule)
    {
      _cimRule = cimRule;
      PropertyInfo[] properties = cimRule.GetType().GetProperties();
      for (int i = 0; i < properties.Length; i++)
      {
        PropertyInfo propertyInfo = properties[i];

        // loop for load existing check parameters to view model
        var cimProperty = GetType().GetProperty(propertyInfo.Name);
        cimProperty?.SetValue(this, propertyInfo.GetValue(cimRule, null), null);
      }

      // Attached after the copy loop, so notifications raised while loading existing values are
      // not written back to the CIM rule.
      PropertyChanged += QueryAttributesRuleVM_PropertyChanged;
    }

    ~QueryAttributesRuleVM()
    {
      PropertyChanged -= QueryAttributesRuleVM_PropertyChanged;
      _queryBuilderActionCommand?.Disconnect();
    }

    #endregion

    #region members
    private async void QueryAttributesRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      string strPropName = e.PropertyName;

      var type = _cimRule.GetType();
      if (type.GetProperty(strPropName) != null)
      {
        var cimProp = type.GetProperty(strPropName);
        var vmProp = GetType().GetProperty(strPropName);

        // update the CIMRule with updated property value.
        var cimProperty = _cimRule.GetType().GetProperty(cimProp.Name);
        cimProperty?.SetValue(_cimRule, vmProp.GetValue(this, null), null);
        // Only names that also exist on the CIM rule are mirrored, awaited through UpdateCIM and
        // followed by the duplicate UI update.
        await ReviewerRulesUtilities.UpdateCIM(this);

        ReviewerRulesUtilities.ExecuteDuplicateUIUpdate();
      }
      if (strPropName.Equals("ParticipatingLayers"))
      {
        NotifyPropertyChanged("IsRuleValid");
        NotifyPropertyChanged("IsLayerSelected");

        if (ParticipatingLayers != null)
        {
          var layersInRule = GetMapMembersInRule();
          if (ParticipatingLayers.Count() > 0)
          {
            // Awaiting the task returned by StartNew for an async lambda waits only until the
            // lambda reaches its first pending await, not until the builder finishes initializing.
            await System.Threading.Tasks.Task.Factory.StartNew(async () =>
            {
              await InitExpressionBuilder(layersInRule, RuleDefinitionExpression);
            });
          }
        }
      }
      if (strPropName.Equals("RuleDefinitionExpression"))
      {
        NotifyPropertyChanged("IsRuleValid");
      }
    }

    #region expression builder related
    public ArcGIS.Desktop.Framework.RelayCommand QueryBuilderActionCommand
    {
      get
      {
        if (_queryBuilderActionCommand == null)
        {
          // Created once on first access; the command can always execute and forwards its
          // parameter to OnQueryBuilderAction.
          _queryBuilderActionCommand = new ArcGIS.Desktop.Framework.RelayCommand((x) =>
          {
            OnQueryBuilderAction(x);
          },
          () =>
          {
            return true;
          },
          true, true);
        }
        return _queryBuilderActionCommand;
      }
    }
    private void OnQueryBuilderAction(object obj)
    {
      // The parameter must be a boxed QueryBuilderExpressionAction, or the unboxing cast throws;
      // every action other than Apply is ignored.
      var action = (QueryBuilderExpressionAction)obj;
      if (action == QueryBuilderExpressionAction.Apply)
      {
        _expression = _queryExpression.Text;
        // ignore if there is no expression value has been entered or changed
        if (string.IsNullOrEmpty(_expression) && string.IsNullOrEmpty(RuleDefinitionExpression))
          return;
        // Applying A = 1 when the expression is already A = 1 returns here without setting
        // anything.
        if (RuleDefinitionExpression == _expression)
          return;

        RuleDefinitionExpression = _expression;
        // _modified records whether the applied text differs from _originalExpression.
        if (!_commiting)
          _modified = _originalExpression != _expression;

      }
    }

    public QueryBuilderControlInternalOptions QueryBuilderOptions
    {
      get
      {
        // Options are created once and reused, keeping the builder in edit mode on its startup
        // page with an Apply button shown.
        if (_qbcOptions == null)
        {
          _qbcOptions = new QueryBuilderControlInternalOptions();
          _qbcOptions.KeepInEditModeWithStartupPage = true;
          _qbcOptions.ShowApplyButton = true;
        }
        return _qbcOptions;
      }
    }
    public QueryBuilderExpression QueryExpression
    {
      set
      {
        // Needs a non-null value, since its Text is read at once; unlike the getter, this path
        // neither attaches OnExpressionPropertyChanged nor starts initialization.
        _queryExpression = value;

        RuleDefinitionExpression = _queryExpression.Text;
      }
      get
      {
        // First access creates the builder in the remembered mode and attaches the change handler.
        // When layers exist, it also starts initialization on a background task that is not
        // awaited.
        if (_queryExpression == null)
        {
          _queryExpression = new QueryBuilderExpression();
          _queryExpression.Mode = _queryBuilderMode;
          _queryExpression.PropertyChanged += OnExpressionPropertyChanged;

          if (ParticipatingLayers != null)
          {
            var layersInRule = GetMapMembersInRule();
            if (ParticipatingLayers.Count() > 0)
            {
              System.Threading.Tasks.Task.Factory.StartNew(async () =>
              {
                await InitExpressionBuilder(layersInRule, RuleDefinitionExpression);
              });
            }
          }
        }
        return _queryExpression;
      }
    }
    /// <summary>
    /// Returns the connected layers or standalone tables in the active rules pane's source map
    /// whose URIs match the participating layers. Layers are searched first and tables only when no
    /// layer matches; with no active pane or map, the array is empty.
    /// </summary>
    private ArcGIS.Desktop.Mapping.MapMember[] GetMapMembersInRule()
    {
      var activeMap = ReviewerRulesUtilities.GetCurrentActiveRulesPane()?.SourceMap;

      List<ArcGIS.Desktop.Mapping.MapMember> ruleMemberList = new List<ArcGIS.Desktop.Mapping.MapMember>();

      if (activeMap != null)
      {
        foreach (var ruleLayerDescription in ParticipatingLayers)
        {
          ArcGIS.Desktop.Mapping.MapMember mapMember = null;
          mapMember = activeMap.FindLayer(ruleLayerDescription.LayerURI, true);
          if (mapMember == null)
            mapMember = activeMap.FindStandaloneTable(ruleLayerDescription.LayerURI);
          // Members that are found but not connected are left out, so the builder receives only
          // connected sources.
          if (mapMember != null && mapMember.ConnectionStatus == ConnectionStatus.Connected)
          {
            ruleMemberList.Add(mapMember);
          }
        }
      }
      return ruleMemberList.ToArray();
    }
    /// <summary>
    /// Keeps _queryBuilderMode in step with the builder's mode and marks the rule modified when
    /// clause editing begins.
    /// </summary>
    private void OnExpressionPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // set view model names
      if (!_queryExpressionNamesLoaded)
        LoadQueryBuilderViewModelNames();

      if (e.PropertyName == _queryExpression_Mode)
      {
        if (_queryBuilderMode != _queryExpression.Mode)
        {
          _queryBuilderMode = _queryExpression.Mode;
        }
      }
      else if (e.PropertyName == _queryExpression_IsEditingClause)
      {
        if (_queryExpression.IsEditingClause)
        {
          if (!_commiting)
            _modified = true;
        }
      }
    }
    /// <summary>
    /// Does nothing unless the member array has entries and the builder exists. Any exception,
    /// including one from InitializeAsync, is written to Trace and swallowed, so callers never see
    /// the failure.
    /// </summary>
    private async Task InitExpressionBuilder(object[] mapMember, string expression)
    {
      try
      {
        if (mapMember != null)
          if (_queryExpression != null)
          {
            if (mapMember != null && mapMember.Count() > 0)
            {
              await _queryExpression.InitializeAsync(mapMember, expression, Progressor.None);
            }
          }
      }
      catch (Exception ex)
      {
        Trace.WriteLine("--------> InitExpressionBuilder::Do encountered error: " + ex.Message);
      }
    }
    private void LoadQueryBuilderViewModelNames()
    {
      _queryExpressionNamesLoaded = true;

      _queryExpression_Mode = ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => _queryExpression.Mode);
      _queryExpression_Text = ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => _queryExpression.Text);
      _queryExpression_IsEditingClause = ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => _queryExpression.IsEditingClause);
    }

    #endregion expression builder related

    /// <summary>
    /// Looks at the first checked map layer entry, if any. If it is a standalone table, every
    /// BasicFeatureLayer entry is disabled; otherwise every standalone table entry is disabled.
    /// Nothing is re-enabled here.
    /// </summary>
    private void DisableTablesOrLayers()
    {
      ObservableCollection<Internal.DataReviewer.ReviewerRules.ReviewerMapMemberExtension> maplayers = MapLayers;
      var itemCount = maplayers.Where(x => x.IsChecked == true).Count();
      if (itemCount > 0)
      {
        var vm = maplayers.FirstOrDefault(x => x.IsChecked == true);
        if (vm != null)
        {
          bool bFeatureLayer = vm.ReviewerMapMember is ArcGIS.Desktop.Mapping.StandaloneTable;
          List<Internal.DataReviewer.ReviewerRules.ReviewerMapMemberExtension> itemsToBeDisabled = null;
          if (bFeatureLayer)
            itemsToBeDisabled = MapLayers.Where(x => x.ReviewerMapMember is ArcGIS.Desktop.Mapping.BasicFeatureLayer).ToList();
          else
            itemsToBeDisabled = MapLayers.Where(x => x.ReviewerMapMember is ArcGIS.Desktop.Mapping.StandaloneTable).ToList();

          if (itemsToBeDisabled != null)
          {
            foreach (var item in itemsToBeDisabled)
            {
              item.IsEnabled = false;
            }
          }
        }
      }
    }


    #endregion members

    public override string InfoText
    {
      get { return ReviewerRulesRes.ExecuteTooltipMapLayerView; }
    }

    public override object CIMRule
    {
      get { return _cimRule; }
    }

    public override RevRuleType RevRuleType
    {
      get { return RevRuleType.QueryAttributesCheck; }
    }

    public override ReviewerRuleResourceFilter RuleResourceFilter
    {
      get { return _ruleResourceFilter; }
    }

    /// <summary>
    /// Invalid with no participating layers or an empty RuleDefinitionExpression, and also when a
    /// builder exists whose text is empty, even if the stored expression is set.
    /// </summary>
    public override bool IsRuleValid
    {
      get
      {
        if (ParticipatingLayers == null ||
            (ParticipatingLayers.Count() == 0))
          return false;
        if (string.IsNullOrEmpty(RuleDefinitionExpression))
          return false;
        if (_queryExpression != null  && string.IsNullOrEmpty(_queryExpression.Text))
          return false;

        return true;
      }
    }

    /// <summary>
    /// Returns 1 for another type or any differing title, notes, severity, tags or expression; when
    /// all of those match, only the participating-layer comparison decides the result.
    /// </summary>
    public override int CompareTo(object obj)
    {
      if (!(obj is QueryAttributesRuleVM))
        return 1;

      if ((Title == ((QueryAttributesRuleVM)obj).Title) &&
          (Notes == ((QueryAttributesRuleVM)obj).Notes) &&
          (Severity == ((QueryAttributesRuleVM)obj).Severity) &&
          (Tags == ((QueryAttributesRuleVM)obj).Tags) &&
          (RuleDefinitionExpression == ((QueryAttributesRuleVM)obj).RuleDefinitionExpression)) 
        return ReviewerRulesUtilities.CompareParticipatingLayers(ParticipatingLayers, ((QueryAttributesRuleVM)obj).ParticipatingLayers);

      return 1;
    }
  }
}
