/*
 * Edits a domain check rule's two parameters: whether null values are searched and which attribute
 * fields are ignored. The constructor reads both from CheckParameters and starts initialization
 * without awaiting it. Initialization rebuilds the ignore list from the domain fields of the
 * selected layer's table. Only after that does it subscribe to its own PropertyChanged, so later
 * layer changes rebuild the list with nothing checked. Every property set and checkbox toggle
 * writes both values back to CheckParameters. HasError and the indexer report the case where every
 * listed field is ignored.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class DomainCheckViewModel : BaseCheckViewModel
	{
		#region Fields

		private bool _searchNull;
		private IReadOnlyCollection<SelectableViewModel> _fieldsToIgnore;

		#endregion Fields

		#region Constructor

		/// <summary>
		/// Built once and shared by every instance through RuleResourceFilter.
		/// </summary>
		private static readonly IReviewerRuleResourceFilter _domainResourceFilter = StaticInitResourceFilter();

		private protected override IReviewerRuleResourceFilter RuleResourceFilter => _domainResourceFilter;

		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			return new RunDataCheckBasicFilter()
				{
					new DomainMapMemberFilter()
				};
		}

		public DomainCheckViewModel(RunDataCheckRule rule, MapViewInternal mapView)
			: base(rule, ReviewerRuleType.Domain, mapView)
		{
			_fieldsToIgnore = Array.Empty<SelectableViewModel>();
			// If the value is missing or is not "true" or "false" in any letter case, null
			// searching stays off.
			if (!Boolean.TryParse(CheckParameters.GetValueOrDefault("searchnullvalues"), out _searchNull))
			{
				_searchNull = false;
			}
			// Stored names are upper-cased and split on commas, and each starts checked. For
			// example, "name,type" gives NAME and TYPE, both selected. A missing parameter gives
			// an empty list.
			_fieldsToIgnore = CheckParameters.GetValueOrDefault("ignoreattributes")?.ToUpper().Split(',').Select(x => new SelectableViewModel(x, true, IgnoreFieldChanged)).ToArray() ?? Array.Empty<SelectableViewModel>();
			// The constructor returns before the field list is rebuilt from the layer.
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule), ".ctor", @"ReviewerRules\DomainCheckViewModel.cs", 41);
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			await base.InitializeAsync(rule);
			if (SelectedMapLayer != null)
				await _UpdateFieldsToIgnoreAsync();
			// Attaching the handler only now lets the rebuild above keep the selections read from
			// parameters.
			PropertyChanged += OnPropertyChanged;
			SetInitialized();
		}

		#endregion Constructor

		#region Properties

		public bool SearchNull
		{
			get => _searchNull;
			set
			{
				if (SetProperty(ref _searchNull, value))
					SetCheckParameters();
			}
		}

		public IReadOnlyCollection<SelectableViewModel> FieldsToIgnore
		{
			get => _fieldsToIgnore;
			set
			{
				if (SetProperty(ref _fieldsToIgnore, value))
					SetCheckParameters();
			}
		}

		#endregion Properties

		#region Methods

		private void SetCheckParameters()
		{
			// Only checked fields are saved, lower-cased and comma-joined. With NAME checked and
			// TYPE unchecked, the result is "name".
			CheckParameters["ignoreattributes"] = string.Join(',', FieldsToIgnore.Where(x => x.IsSelected.GetValueOrDefault()).Select(x => (x.Model as string).ToLower()));
			CheckParameters["searchnullvalues"] = SearchNull.ToString();
		}

		/// <summary>
		/// Runs on each item's checkbox change and re-raises notices so bound validation re-reads
		/// HasError.
		/// </summary>
		private void IgnoreFieldChanged(object sendler, EventArgs args)
		{
			SetCheckParameters();
			NotifyPropertyChanged(nameof(FieldsToIgnore));
			NotifyPropertyChanged(nameof(HasError));
		}

		/// <summary>
		/// All is true on an empty list, so a layer with no domain fields also reports an error.
		/// </summary>
		public override bool HasError => base.HasError || FieldsToIgnore.All(x => x.IsSelected.GetValueOrDefault());

		public override string this[string columnName]
		{
			get
			{
				if (columnName == nameof(FieldsToIgnore))
				{
					// Unlike HasError, the tooltip needs a selected layer.
					if (SelectedMapLayer != null && FieldsToIgnore.All(x => x.IsSelected.GetValueOrDefault()))
						return ReviewerRulesRes.DomainIgnoreAttributeErrorTooltip;
				}

				return base[columnName];
			}
		}

		private SelectableViewModel Selectable(string fieldName)
		{
			return new SelectableViewModel(fieldName
				, true, IgnoreFieldChanged);
		}

		private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A newly chosen layer gets a fresh list with nothing checked.
			if (e.PropertyName.Equals(nameof(SelectedMapLayer)))
				await _UpdateFieldsToIgnoreAsync(true);
		}

		private async Task _UpdateFieldsToIgnoreAsync(bool forceToUncheck = false)
		{
			DETable mapMemberTable;
			var mapMember = SelectedMapLayer;
			// If there is no layer, the connection is not a CIMDataConnection, or no table
			// resolves, the list becomes empty. Going through the property also clears
			// ignoreattributes.
			if (mapMember == null ||
				await QueuedTask.Run(mapMember.GetDataConnection) is not CIMDataConnection dataConnection ||
				(mapMemberTable = await ItemInfoHelper.GetTableFromDataConnectionAsync(dataConnection.ToXml())) == null)
			{
				FieldsToIgnore = Array.Empty<SelectableViewModel>();
				return;
			}

			// Names match below ignoring case, so a saved "name" rechecks the field shown as NAME.
			string[] oldFieldsToIgnore = forceToUncheck ? [] :
				FieldsToIgnore.Where(x => x.IsSelected.GetValueOrDefault()).Select(x => x.Model.ToString()).ToArray();
			// Assigning through the property rewrites the parameters, which drops saved names that
			// are not fields of the new table.
			FieldsToIgnore = ReviewerRulesUtilities.GetUserFieldsWithDomain(mapMemberTable)
				.Select(x => new SelectableViewModel(x.ToUpper(), oldFieldsToIgnore.Contains(x, StringComparer.CurrentCultureIgnoreCase), IgnoreFieldChanged)).ToList();
		}

		#endregion Methods
	}
}
