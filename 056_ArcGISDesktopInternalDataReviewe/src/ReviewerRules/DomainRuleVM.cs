/*
 * View model for a domain-check rule that mirrors a CIMDomainRule and keeps it in step with edits.
 * The constructor copies each public property of the CIM object onto a same-named property here by
 * reflection, then subscribes to its own PropertyChanged. From then on, each notification whose
 * name matches a CIM property is pushed back to the CIM object, followed by an awaited
 * ReviewerRulesUtilities.UpdateCIM and a duplicate-UI refresh. Validity depends only on the
 * participating layers.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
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
	internal class DomainRuleVM : BaseReviewerValidationRuleVM
	{
		/// <summary>
		/// Held by reference: read at construction and written into on every matching property
		/// change.
		/// </summary>
		private CIMDomainRule _cimRule;
		private bool _checkNulls;
		/// <summary>
		/// Root resource filter; the constructor attaches no child filters to it.
		/// </summary>
		private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();
		/// <summary>
		/// Starts as an empty array, not null, until the reflection copy or a setter replaces it.
		/// </summary>
		private string[] _domainFieldsToInclude = new string[0];

		public DomainRuleVM(CIMDomainRule cimRule) : base()
		{
			_cimRule = cimRule;

			// Copy parameters over from the CIM object
			foreach (var prop in cimRule.GetType().GetProperties())
			{
				// CIM properties the view model lacks are skipped by the null-conditional call.
				// Because the PropertyChanged subscription comes after this loop, the setters'
				// notifications reach no handler and nothing is written back during construction.
				this.GetType().GetProperty(prop.Name)?.SetValue(this, prop.GetValue(cimRule));
			}

			(this as INotifyPropertyChanged).PropertyChanged += DomainRuleVM_PropertyChanged;
		}

		~DomainRuleVM()
		{
			(this as INotifyPropertyChanged).PropertyChanged -= DomainRuleVM_PropertyChanged;
		}

		/// <summary>
		/// Example: setting CheckNulls to true raises PropertyChanged for CheckNulls; if the CIM
		/// rule type has a property of that name, the value is copied onto it, UpdateCIM is
		/// awaited, and only then does the duplicate-UI update run. Names with no matching CIM
		/// property skip that step.
		/// </summary>
		private async void DomainRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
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

		public string[] DomainFieldsToInclude
		{
			get => _domainFieldsToInclude;
			set
			{
				_domainFieldsToInclude = value;
				NotifyPropertyChanged();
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

		public override string InfoText => ReviewerRulesRes.DomainTooltipMapLayerView;
		public override object CIMRule => _cimRule;
		public override RevRuleType RevRuleType => RevRuleType.DomainCheck;
		public override ReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		public override bool IsRuleValid
		{
			get
			{
				// Only a part of the rule, data sources, needs to be valid before we can Execute the check.
				if (ParticipatingLayers == null || ParticipatingLayers.Count() == 0)
					return false;
				return true;
			}
		}

		#endregion BaseRuleVM virtual properties

		#region BaseRuleVM methods

		/// <summary>
		/// Returns 1 for any object that is not a DomainRuleVM or when Title, Notes, Severity,
		/// Tags, CheckNulls or RuleDefinitionExpression differ; only when all six match does the
		/// participating-layer comparison decide the result.
		/// </summary>
		public override Int32 CompareTo(object other)
		{
			if (!(other is DomainRuleVM))
				return 1;

			if (this.Title == (other as DomainRuleVM).Title && this.Notes == (other as DomainRuleVM).Notes &&
				this.Severity == (other as DomainRuleVM).Severity && this.Tags == (other as DomainRuleVM).Tags &&
				this.CheckNulls == (other as DomainRuleVM).CheckNulls && this.RuleDefinitionExpression == (other as DomainRuleVM).RuleDefinitionExpression)
			{
				return ReviewerRulesUtilities.CompareParticipatingLayers(this.ParticipatingLayers, (other as DomainRuleVM).ParticipatingLayers);
			}

			return 1;
		}

		#endregion BaseRuleVM methods
	}
}
