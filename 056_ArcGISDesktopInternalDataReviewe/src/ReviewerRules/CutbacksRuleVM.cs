/*
 * Wraps a cutbacks rule from the CIM as an editable view model. The constructor copies matching
 * values from the CIM rule into the view model by reflection and then listens to its own
 * PropertyChanged event. Each later change to a property whose name also exists on the CIM rule is
 * written back to that rule and pushed through ReviewerRulesUtilities.UpdateCIM, followed by a
 * duplicate UI update. Validity depends on the participating layers, the angle range and the
 * MinAngleInvalid flag.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  class CutbacksRuleVM : BaseReviewerValidationRuleVM
  {
    #region fields

    private ArcGIS.Core.Internal.CIM.CIMCutbacksRule _cimRule;
    private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
    private Double _minAngle;
    private bool _minAngleInvalid;

    #endregion fields

    #region constructor
    public CutbacksRuleVM(ArcGIS.Core.Internal.CIM.CIMCutbacksRule cimRule)
    {
      LineFilter lf = new LineFilter();
      PolygonFilter pf = new PolygonFilter();
      _ruleResourceFilter.AddRuleResourceFilter(lf);
      _ruleResourceFilter.AddRuleResourceFilter(pf);


      _cimRule = cimRule;
      // Copies every public CIM property whose name matches a public property of this view model;
      // CIM properties with no counterpart are skipped by the null-conditional call.
      PropertyInfo[] properties = cimRule.GetType().GetProperties();
      for (int i = 0; i < properties.Length; i++)
      {
        PropertyInfo propertyInfo = properties[i];

        // loop for load exsiting check parameters to view model
        var cimProperty = GetType().GetProperty(propertyInfo.Name);
        cimProperty?.SetValue(this, propertyInfo.GetValue(cimRule, null), null);
      }



      // Subscribed only after the copy loop, so setter notifications raised while loading neither
      // write values back nor call UpdateCIM.
      PropertyChanged += CutbacksRuleVM_PropertyChanged;
    }

    ~CutbacksRuleVM()
    {
      PropertyChanged -= CutbacksRuleVM_PropertyChanged;
    }

    #endregion

    #region members

    /// <summary>
    /// Mirrors a changed view model property onto the CIM property with the same name, awaits
    /// UpdateCIM, then runs the duplicate UI update; names with no CIM property skip this step.
    /// </summary>
    private async void CutbacksRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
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
        await ReviewerRulesUtilities.UpdateCIM(this);

        ReviewerRulesUtilities.ExecuteDuplicateUIUpdate();
      }
      // These notifications re-enter this handler, but none of the three names matches this test,
      // so the cascade stops after one level.
      if (strPropName.Equals("ParticipatingLayers") || strPropName.Equals("MinAngle"))
      {
        NotifyPropertyChanged("IsRuleValid");
        NotifyPropertyChanged("IsLayerSelected");
        NotifyPropertyChanged("MinAngleInvalid");
      }
    }
    #endregion

    public Double MinAngle
    {
      set
      {
        _minAngle = value;
        NotifyPropertyChanged("MinAngle");
      }
      get
      {
        return _minAngle;
      }
    }

    public override string InfoText
    {
      get { return ReviewerRulesRes.CutbackTooltipMapLayerView; }
    }

    public string InvalidSearcDistanceTooltip
    {
      get { return ReviewerRulesRes.InvalidAngleMessage; }
    }

    /// <summary>
    /// Also raises IsRuleValid, because the flag is one of its conditions.
    /// </summary>
    public bool MinAngleInvalid
    {
      set
      {
        _minAngleInvalid = value;
        NotifyPropertyChanged("MinAngleInvalid");
        NotifyPropertyChanged("IsRuleValid");
      }
      get
      {
        return _minAngleInvalid;
      }
    }

    public override object CIMRule
    {
      get { return _cimRule; }
    }

    public override RevRuleType RevRuleType
    {
      get { return RevRuleType.CutbacksCheck; }
    }

    public override ReviewerRuleResourceFilter RuleResourceFilter
    {
      get { return _ruleResourceFilter; }
    }

    /// <summary>
    /// False with no layers, an angle outside 0 to 360 inclusive, or the invalid flag set; for
    /// example 360 passes the range test and 360.5 fails it.
    /// </summary>
    public override bool IsRuleValid
    {
      get
      {
        if (
          (ParticipatingLayers == null) ||
          (ParticipatingLayers.Count() == 0) ||
          (this.MinAngle < 0 || this.MinAngle > 360) ||
          (this.MinAngleInvalid) )
          return false;


        return true;
      }
    }

    /// <summary>
    /// Returns 1 for another type or any differing field; when all fields match, the result comes
    /// from the layer comparison, so only that call can report equality.
    /// </summary>
    public override int CompareTo(object other)
    {
      if (!(other is CutbacksRuleVM))
        return 1;

      if ((Title == ((CutbacksRuleVM)other).Title) &&
          (Notes == ((CutbacksRuleVM)other).Notes) &&
          (Severity == ((CutbacksRuleVM)other).Severity) &&
          (Tags == ((CutbacksRuleVM)other).Tags) &&
          (MinAngle == ((CutbacksRuleVM)other).MinAngle) &&
          (RuleDefinitionExpression == ((CutbacksRuleVM)other).RuleDefinitionExpression) )
      {
        if (this.MinAngleInvalid != ((CutbacksRuleVM)other).MinAngleInvalid)
          return 1;

        return ReviewerRulesUtilities.CompareParticipatingLayers(ParticipatingLayers, ((CutbacksRuleVM)other).ParticipatingLayers);
      }

      return 1;
    }

  }
}
