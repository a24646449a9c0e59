/*
 * View model for an unnecessary polygon boundaries check, limited to polygon layers, that keeps a
 * list of attribute fields to ignore in sync with the "ignoreattributes" check parameter. The
 * constructor seeds the list from the stored comma-separated names, all checked, and starts
 * initialization without awaiting it. Initialization and each later SelectedMapLayer change
 * rebuild the list from the feature layer's fields on the QueuedTask thread, keeping any checked
 * names that still exist. Checkbox changes and list replacements write the checked names back into
 * the parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using Field = ArcGIS.Core.Internal.CIM.Field;
using esriFieldType = ArcGIS.Core.CIM.esriFieldType;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class UnnecessaryPolygonBoundariesCheckViewModel : BaseCheckViewModel
	{
		private IReadOnlyCollection<SelectableViewModel> _fieldsToIgnore;

		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			var filter = new RunDataCheckBasicFilter();
			filter.AddRuleResourceFilter(new PolygonFilter());
			return filter;
		}

		private static readonly IReviewerRuleResourceFilter _ruleResourceFilter = StaticInitResourceFilter();

		/// <summary>
		/// The rule type passed to the base comes from the rule itself.
		/// </summary>
		public UnnecessaryPolygonBoundariesCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
			: base(rule, rule.RuleType, mapView)
		{
			_fieldsToIgnore = CheckParameters.GetValueOrDefault("ignoreattributes")?.ToUpper().Split(',').Select(x => new SelectableViewModel(x, true, IgnoreFieldChanged)).ToArray() ?? Array.Empty<SelectableViewModel>();
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			await base.InitializeAsync(rule);

			if (SelectedMapLayer != null)
			{
				await PopulateFieldsToIgnore();
			}
			PropertyChanged += SelectedMapLayerUpdated;
			SetInitialized();
		}

		public IReadOnlyCollection<SelectableViewModel> FieldsToIgnore
		{
			get => _fieldsToIgnore;
			private set
			{
				SetProperty(ref _fieldsToIgnore, value);
				// Runs even when SetProperty finds the value unchanged, so every assignment
				// rewrites the parameter.
				SetCheckParameters();
			}
		}

		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _ruleResourceFilter;

		public override bool HasError => base.HasError;

		public override string this[string columnName] => base[columnName];

		private async Task PopulateFieldsToIgnore()
		{
			// A null or non-feature layer empties the list, which also sets the parameter to an
			// empty string.
			if (!(SelectedMapLayer is FeatureLayer featureLayer))
			{
				FieldsToIgnore = Array.Empty<SelectableViewModel>();
				return;
			}

			// The checked names are captured before the await, from the list as it stands.
			var oldFieldsToIgnore = FieldsToIgnore.Where(x => x.IsSelected.GetValueOrDefault()).Select(x => x.Model.ToString()).ToArray();

			FieldsToIgnore = await QueuedTask.Run(() =>
			{
				var primarySystemFields = ReviewerRulesUtilities.GetSystemFields((featureLayer.GetTable() as ArcGIS.Core.Data.FeatureClass).GetDefinition());
				var fieldDescriptions = featureLayer.GetFieldDescriptions().Where(x =>
				{
					Field field = x.GetDatabaseField();

					// Descriptions without a database field are dropped.
					if (field == null) return false;
					switch (field.Type)
					{
						case esriFieldType.esriFieldTypeOID:
						case esriFieldType.esriFieldTypeGlobalID:
						case esriFieldType.esriFieldTypeBigInteger:
							return false;
					}

					// Only editable fields of the remaining types are kept, and names matching a
					// system field of the feature class, in any letter case, are excluded.
					return (field.Type != esriFieldType.esriFieldTypeDateOnly && field.Type != esriFieldType.esriFieldTypeTimeOnly && field.Type != esriFieldType.esriFieldTypeTimestampOffset && field.Editable) && primarySystemFields.All(y => !string.Equals(y, x.Name, StringComparison.CurrentCultureIgnoreCase));
				}).ToList();

				// Names are shown upper-cased, and a carried-over name matches regardless of case.
				return fieldDescriptions.Select(x => new SelectableViewModel(x.Name.ToUpper(), oldFieldsToIgnore.Contains(x.Name, StringComparer.CurrentCultureIgnoreCase), IgnoreFieldChanged)).ToList();
			});
		}
		private void SetCheckParameters()
		{
			CheckParameters["ignoreattributes"] = string.Join(',', FieldsToIgnore.Where(x => x.IsSelected.GetValueOrDefault()).Select(x => x.Model));
		}
		/// <summary>
		/// Only the parameter is updated; no property notifications are raised here.
		/// </summary>
		internal void IgnoreFieldChanged(object sendler, EventArgs args)
		{
			SetCheckParameters();
		}

		#region Event handlers

		/// <summary>
		/// Exceptions are caught and traced here because an async void handler cannot pass them to
		/// the event raiser.
		/// </summary>
		private async void SelectedMapLayerUpdated(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				if (e.PropertyName.Equals(nameof(SelectedMapLayer)))
				{
					await PopulateFieldsToIgnore();
				}
			}
			catch (Exception exception)
			{
				Utilities.Utilities.TraceException(exception);
			}
		}

		#endregion
	}
}
