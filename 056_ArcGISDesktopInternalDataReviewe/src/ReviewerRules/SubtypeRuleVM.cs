/*
 * View model for a subtype-check rule that mirrors a CIMSubtypeRule. The constructor adds a
 * SubtypeMapMemberFilter as the only child of its resource filter, copies each public CIM property
 * onto a same-named property here by reflection, and then subscribes to its own PropertyChanged.
 * Each later notification whose name matches a CIM property is written back to the CIM rule,
 * followed by an awaited UpdateCIM and a duplicate-UI refresh.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules.Events;
using ArcGIS.Desktop.Mapping;
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class SubtypeRuleVM : BaseReviewerValidationRuleVM
	{
		private CIMSubtypeRule _cimRule;
		private bool _checkNulls;
		private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();

		public SubtypeRuleVM(CIMSubtypeRule cimRule)
			: base()
		{
			var subtypeMapMemberFilter = new SubtypeMapMemberFilter();
			_ruleResourceFilter.AddRuleResourceFilter(subtypeMapMemberFilter);

			_cimRule = cimRule;

			// Copy parameters over from the CIM object
			foreach (var prop in cimRule.GetType().GetProperties())
			{
				// CIM properties the view model lacks are skipped. The handler is attached only
				// after this loop, so the copy triggers no write-back.
				this.GetType().GetProperty(prop.Name)?.SetValue(this, prop.GetValue(cimRule));
			}

			(this as INotifyPropertyChanged).PropertyChanged += SubtypeRuleVM_PropertyChanged;
		}

		~SubtypeRuleVM()
		{
			(this as INotifyPropertyChanged).PropertyChanged -= SubtypeRuleVM_PropertyChanged;
		}

		/// <summary>
		/// Example: setting CheckNulls raises PropertyChanged; if the CIM type has a CheckNulls
		/// property, the value is copied there and UpdateCIM is awaited before the duplicate-UI
		/// update runs.
		/// </summary>
		private async void SubtypeRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var strPropName = e.PropertyName;
			var cimObjType = _cimRule.GetType();

			var cimProperty = cimObjType.GetProperty(strPropName);
			if (cimProperty != null)
			{
				// Update the value of the CIM property.
				PropertyInfo vmProperty = this.GetType().GetProperty(strPropName);
				_cimRule.GetType().GetProperty(cimProperty.Name)?.SetValue(_cimRule, vmProperty.GetValue(this));

				await ReviewerRulesUtilities.UpdateCIM(this);
				ReviewerRulesUtilities.ExecuteDuplicateUIUpdate();
			}

			// When the participating layers change, alert the properties that depend on them.
			if (strPropName == "ParticipatingLayers")
			{
				NotifyPropertyChanged("IsRuleValid");
				NotifyPropertyChanged("IsLayerSelected");
			}
		}

		public bool CheckNulls
		{
			get => _checkNulls;
			set
			{
				_checkNulls = value;
				NotifyPropertyChanged();
			}
		}

		#region BaseRuleVM virtual properties

		public override string InfoText => ReviewerRulesRes.SubtypeTooltipMapLayerView;
		public override object CIMRule => _cimRule;
		public override RevRuleType RevRuleType => RevRuleType.SubtypeCheck;
		public override ReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		public override bool IsRuleValid
		{
			get
			{
				// The rule is valid once ParticipatingLayers holds at least one element; a null or
				// empty array makes it invalid.
				if (ParticipatingLayers == null || ParticipatingLayers.Length == 0)
					return false;
				return true;
			}
		}

		#endregion BaseRuleVM virtual properties

		#region BaseRuleVM methods

		/// <summary>
		/// Returns 1 for another type or any difference in Title, Notes, Severity, Tags,
		/// RuleDefinitionExpression or CheckNulls; when all six are equal, the participating-layer
		/// comparison gives the result.
		/// </summary>
		public override Int32 CompareTo(object other)
		{
			if (!(other is SubtypeRuleVM))
				return 1;

			if (this.Title == (other as SubtypeRuleVM).Title && this.Notes == (other as SubtypeRuleVM).Notes &&
				this.Severity == (other as SubtypeRuleVM).Severity && this.Tags == (other as SubtypeRuleVM).Tags &&
				this.RuleDefinitionExpression == (other as SubtypeRuleVM).RuleDefinitionExpression &&
				this.CheckNulls == (other as SubtypeRuleVM).CheckNulls)
			{
				return ReviewerRulesUtilities.CompareParticipatingLayers(this.ParticipatingLayers, (other as SubtypeRuleVM).ParticipatingLayers);
			}
			return 1;
		}

		#endregion BaseRuleVM methods
	}
}
