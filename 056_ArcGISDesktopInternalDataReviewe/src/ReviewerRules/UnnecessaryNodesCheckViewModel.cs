/*
 * View model for an unnecessary-nodes check whose layer choice is limited to line layers by a
 * shared static filter, and which lets the user choose attribute fields to ignore. The constructor
 * seeds the list from the stored comma-separated "ignoreattributes" parameter and starts
 * initialization without awaiting it. Initialization loads the selected layer's fields, then
 * listens for SelectedMapLayer changes so each new layer rebuilds the list with nothing checked.
 * Every checkbox change writes the checked names back into the parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;


namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class UnnecessaryNodesCheckViewModel : BaseCheckViewModel
    {
		private IReadOnlyCollection<SelectableViewModel> _fieldsToIgnore = Array.Empty<SelectableViewModel>();

   		private static readonly IReviewerRuleResourceFilter _domainResourceFilter = StaticInitResourceFilter();

   		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _domainResourceFilter;

   		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
   		{
   			return new RunDataCheckBasicFilter
   			{
   				new LineFilter()
			};
   		}

		public UnnecessaryNodesCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
			: base(rule, ReviewerRuleType.UnnecessaryNodes, mapView)
		{
			// A stored value "a,b" becomes entries "A" and "B", both checked; a missing parameter
			// yields null through the ?. chain and falls back to an empty list.
			_fieldsToIgnore = CheckParameters.GetValueOrDefault("ignoreattributes")?.ToUpper().Split(',').Select(x => new SelectableViewModel(x, true, IgnoreFieldChanged)).ToArray() ?? Array.Empty<SelectableViewModel>();
			// Initialization runs fire-and-forget, so the field list may still hold only the
			// stored names when the view first binds.
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule));
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			await base.InitializeAsync(rule);

			if (SelectedMapLayer != null)
			{
				await PopulateFieldsToIgnore();
			}

			// Subscribing after the first population means layer changes raised during base
			// initialization do not trigger the forced-uncheck rebuild.
			PropertyChanged += SelectedMapLayerUpdated;
			SetInitialized();
		}

		public IReadOnlyCollection<SelectableViewModel> FieldsToIgnore
		{
			get => _fieldsToIgnore;
			set
			{
				// The check parameter is rewritten only when SetProperty reports a changed value.
				if (SetProperty(ref _fieldsToIgnore, value))
				{
					SetCheckParameters();
				}
			}
		}

		private async Task PopulateFieldsToIgnore(bool forceToUncheck = false)
		{
			var mapMember = SelectedMapLayer;
			ArcGIS.Core.CIM.CIMDataConnection dataConnection = null;
			ArcGIS.Core.Internal.CIM.DETable mapMemberTable = null;

			// The conditions short-circuit: no layer, no data connection (read on the QueuedTask
			// thread) or no table each yield an empty list, which clears the parameter.
			if (mapMember == null
				|| (dataConnection = await QueuedTask.Run(() => mapMember.GetDataConnection())) == null
				|| (mapMemberTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(ArcGIS.Core.Internal.CIM.XmlUtil.ToXml(dataConnection))) == null)
			{
				FieldsToIgnore = Array.Empty<SelectableViewModel>();
				return;
			}

			// Only the second out value, the field names, is used; the filter negates
			// IsComparableField.
			ReviewerRulesUtilities.GetFields(mapMemberTable, out _, out var fieldNames, out _, f => !ReviewerRulesUtilities.IsComparableField(mapMemberTable, f, true, true, false, new List<string>()));

			// With forceToUncheck every new entry starts unchecked; otherwise the names checked
			// now are carried over.
			var oldFieldsToIgnore = forceToUncheck
				? Array.Empty<string>()
				: FieldsToIgnore.Where(x => x.IsSelected.GetValueOrDefault()).Select(x => x.Model.ToString()).ToArray();

			// A checked "NAME" and a table field "Name" match case-insensitively, so the entry
			// "NAME" stays checked.
			FieldsToIgnore = fieldNames.Select(x => new SelectableViewModel(x.ToUpper(), oldFieldsToIgnore.Contains(x, StringComparer.CurrentCultureIgnoreCase), IgnoreFieldChanged)).ToList();
		}

		private void SetCheckParameters()
		{
			CheckParameters["ignoreattributes"] = string.Join(',', FieldsToIgnore.Where(x => x.IsSelected.GetValueOrDefault()).Select(x => x.Model));
		}

		private void IgnoreFieldChanged(object sendler, EventArgs args)
		{
			SetCheckParameters();
			NotifyPropertyChanged(nameof(FieldsToIgnore));
			NotifyPropertyChanged(nameof(HasError));
		}

		private async void SelectedMapLayerUpdated(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals(nameof(SelectedMapLayer)))
			{
				await PopulateFieldsToIgnore(true);
			}
		}

		/// <summary>
		/// All returns true on an empty list, so this reports an error when no fields exist, while
		/// the indexer shows its tooltip only when at least one field is listed.
		/// </summary>
		public override bool HasError => base.HasError || FieldsToIgnore.All(x => x.IsSelected.GetValueOrDefault());

		public override string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case nameof(FieldsToIgnore):
						if (FieldsToIgnore.Count > 0 && FieldsToIgnore.All(x => x.IsSelected.GetValueOrDefault()))
						{
							return ReviewerRulesRes.IgnoreAttributeErrorTooltip;
						}

						break;
				}
				return base[columnName];
			}
		}
	}
}
