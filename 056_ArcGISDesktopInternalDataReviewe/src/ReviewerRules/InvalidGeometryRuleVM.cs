/*
 * View model for an invalid-geometry check that mirrors a CIMReviewerSimpleValidationRule. The
 * constructor builds a resource filter with point, line and polygon children, copies each public
 * CIM property onto a same-named property here by reflection, and only then subscribes to its own
 * PropertyChanged. Afterwards, each notification whose name matches a CIM property is written
 * back, followed by an awaited UpdateCIM and a duplicate-UI refresh.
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
	internal class InvalidGeometryRuleVM : BaseReviewerSimpleValidationRuleVM
	{
		private CIMReviewerSimpleValidationRule _cimRule;
		private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();

		public InvalidGeometryRuleVM(CIMReviewerSimpleValidationRule cimRule)
			: base()
		{
			var pointFilter = new PointFilter();
			var lineFilter = new LineFilter();
			var polygonFilter = new PolygonFilter();

			// A point, line or polygon layer is offered: the all-true root passes a layer when
			// any one of its child filters does.
			_ruleResourceFilter.AddRuleResourceFilter(pointFilter);
			_ruleResourceFilter.AddRuleResourceFilter(lineFilter);
			_ruleResourceFilter.AddRuleResourceFilter(polygonFilter);

			_cimRule = cimRule;

			// Copy parameters over from the CIM object
			foreach (var prop in cimRule.GetType().GetProperties())
			{
				// CIM properties the view model lacks are skipped. Because the handler is not yet
				// attached, these sets raise notifications that write nothing back.
				this.GetType().GetProperty(prop.Name)?.SetValue(this, prop.GetValue(cimRule));
			}

			(this as INotifyPropertyChanged).PropertyChanged += InvalidGeometryRuleVM_PropertyChanged;
		}

		~InvalidGeometryRuleVM()
		{
			(this as INotifyPropertyChanged).PropertyChanged -= InvalidGeometryRuleVM_PropertyChanged;
		}

		/// <summary>
		/// Example: when ParticipatingLayers changes, its value is copied to the CIM rule if that
		/// type has such a property, UpdateCIM is awaited, the duplicate-UI update runs, and
		/// IsRuleValid and IsLayerSelected are re-announced. Being async void, the handler lets the
		/// code raising PropertyChanged continue without waiting for the CIM update.
		/// </summary>
		private async void InvalidGeometryRuleVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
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

		#region BaseRuleVM virtual properties

		public override string InfoText => ReviewerRulesRes.LayerSourceInvalidGeometryTooltip;
		public override object CIMRule => _cimRule;
		public override RevRuleType RevRuleType => RevRuleType.InvalidGeometryCheck;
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

		#region BaseRuleVM methods

		/// <summary>
		/// Returns 1 for another type or any mismatch in Title, Notes, Severity or Tags; with those
		/// four equal, the participating-layer comparison gives the result.
		/// </summary>
		public override Int32 CompareTo(object obj)
		{
			if (!(obj is InvalidGeometryRuleVM))
				return 1;

			if (this.Title == (obj as InvalidGeometryRuleVM).Title && this.Notes == (obj as InvalidGeometryRuleVM).Notes &&
				this.Severity == (obj as InvalidGeometryRuleVM).Severity && this.Tags == (obj as InvalidGeometryRuleVM).Tags)
			{
				return ReviewerRulesUtilities.CompareParticipatingLayers(this.ParticipatingLayers, (obj as InvalidGeometryRuleVM).ParticipatingLayers);
			}
			return 1;
		}

		#endregion BaseRuleVM methods

		#endregion BaseRuleVM virtual properties
	}
}
