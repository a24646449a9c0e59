/*
 * Backs the editing pane for an event-on-event reviewer attribute rule. It holds the route ID and
 * from/to date field choices of the origin table, the set of checked overlay event tables, an
 * overlay SQL query and an invert flag, and mirrors each of them into the rule's CheckParameters
 * dictionary through SetCheckParameters. The constructors either start a new rule with defaults or
 * load stored check parameters through SetProperties. PopulateProperty then fills the field lists
 * and the overlay event list from the rules pane's source table and route info. The query builder
 * gets fields from the origin table and every selected event table, renamed by
 * ResolveFieldNamesConflicts so that duplicate names stay distinct.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using DatasetProperties = ArcGIS.Desktop.Internal.Catalog.DatasetProperties;
using ArcGIS.Desktop.Internal.DesktopService;
using AttributeRuleFilters = ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ArcGIS.Desktop.Internal.Core;
using AttributeRules = ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using AttributeRulesUI = ArcGIS.Desktop.Editing.AttributeRules;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules.CustomExtensions;
using AttributeRuleType = ArcGIS.Core.Data.AttributeRuleType;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules
{
	// ReSharper disable once InconsistentNaming
	internal class EventOnEventRuleViewModel : BaseReviewerAttributeRuleViewModel
	{
		/// <summary>
		/// Original-case names of the origin table's string, GUID, GlobalID and date fields. The
		/// case-insensitive comparer lets SetCheckParameters look up an upper-cased selection such
		/// as "ROUTEID" and get back the stored spelling "RouteId".
		/// </summary>
		private readonly SortedSet<string> _originFields = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Checked overlay event names, kept sorted and unique regardless of case.
		/// SetCheckParameters joins them with commas, so their order in the stored value follows
		/// this set's sort, not the list on screen.
		/// </summary>
		private readonly SortedSet<string> _selectedOverlayEventNames = new SortedSet<string>(StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// Query-builder fields cached per event table, keyed by the upper-cased event name. Only
		/// non-empty results are stored here.
		/// </summary>
		private readonly Dictionary<string, Field[]> _eventsFields = new();
		private string _queryFullyQualifiedFields = string.Empty;
		private string _overlayQueryExpressionText = string.Empty;
		/// <summary>
		/// Parameter names are addressed by position in SetProperties and SetCheckParameters, so
		/// reordering the entries changes which value lands under which key.
		/// </summary>
		private static readonly string[] _checkParameterKeys = { "RouteID", "RouteFromDate", "RouteToDate", "SelectedOverlayEventNames", "searchgoal", "QueryFullyQualifiedFields", "invertRelation", "ReviewerRuleType"};
		/// <summary>
		/// Maps a name given out by ResolveFieldNamesConflicts, such as "RouteId_1", back to the
		/// shared original name. This lets fields renamed on an earlier pass regroup with their
		/// originals on the next pass.
		/// </summary>
		private Dictionary<string, string> _resolvedFieldOriginalNames = new Dictionary<string, string>();

		private bool _isInitialized;
		public bool IsInitialized
		{
			get => _isInitialized;
			set => SetProperty(ref _isInitialized, value, () => IsInitialized);
		}

		public ICommand PaneLoadedCommand { get; }

		/// <summary>
		/// Selected field names, stored upper-case. They stay null until set from defaults or
		/// stored parameters, and while null IsRuleValid stays false.
		/// </summary>
		private string _routeRouteID;
		private string _routeFromDate;
		private string _routeToDate;
		private string _scriptExpression;

		#region properties
		public List<string> RouteIdFields { get; } = new List<string>();
		public List<string> RouteFromDateFields { get; } = new List<string>();
		public List<string> RouteToDateFields { get; } = new List<string>();
		public ObservableCollection<ReviewerDatasetItemViewModel> OverlayEvents { get; } = new ObservableCollection<ReviewerDatasetItemViewModel>();


		internal RelayCommand _queryBuilderActionCommand;
		/// <summary>
		/// Built lazily. It hands the apply action to the base ProcessQueryBuilderApplyAction
		/// together with the builder, a callback that reinitializes the builder from the current
		/// text, and a setter for the text.
		/// </summary>
		public RelayCommand QueryBuilderActionCommand => _queryBuilderActionCommand ??
		                                                                 (_queryBuilderActionCommand = new RelayCommand(
			                                                                 action => ProcessQueryBuilderApplyAction(action, OverlayQueryExpression,
				                                                                 () => InitExpressionBuilder(OverlayQueryExpressionText),
				                                                                 expression => OverlayQueryExpressionText = expression, _overlayQueryExpressionInitialized),
			                                                                 () => true));

		private QueryBuilderControlInternalOptions _qbcOptions;
		public QueryBuilderControlInternalOptions QueryBuilderOptions =>
			_qbcOptions ?? (_qbcOptions = new QueryBuilderControlInternalOptions()
			{
				AlternateQueryName = ReviewerViewRes.SearchGoalQueryBuilderAlternateName,
				ShowApplyButton = true,
				ShowSQLToggleButton = false,
				ShowLoadButton = false,
				ShowSaveButton = false,
				ShowCreateNewExpressionInSQLMenuItem = false,
				ShowAddExpressionFromFileMenuItem = false,
				KeepNormalModeOnNullSource = true,
				OverrideQueryBuilderMode = null
			});

		private QueryBuilderExpression _overlayQueryExpression;
		private bool _invertRelation;
		private bool _queryHasErrors;
		private bool _overlayQueryExpressionInitialized;

		public override bool IsRuleValid
		{
			get
			{
				if (!base.IsRuleValid)
					return false;
				// All three route fields must have been assigned; an empty string still passes
				// this check.
				if (_routeRouteID == null || _routeFromDate == null || _routeToDate == null)
					return false;
				if (!IsOverlayEventsSelected || _selectedOverlayEventNames.Count == 0)
					return false;
				// Expression problems only block the rule once the builder has been initialized.
				// These are empty text, builder errors, or text that does not match what the
				// builder holds (not applied). Before initialization the rule is judged on the
				// other conditions alone.
				if (string.IsNullOrEmpty(OverlayQueryExpressionText) || OverlayQueryExpression.Errors.Any(x => x.MessageType == QueryBuilderMessageType.Error) || OverlayQueryExpressionText != OverlayQueryExpression.Text)
				{
					if (_overlayQueryExpressionInitialized)
						return false;
				}

				return true;
			}
		}
		
		public override string InvalidValidationError
		{
			get
			{
				// Returns the base message only when the stored text matches the builder's text
				// (null counted as empty) and the builder reports no errors. Otherwise it asks the
				// user to apply the SQL expression.
				if (!((OverlayQueryExpressionText ?? "") != (OverlayQueryExpression?.Text ?? "")))
				{
					if (!OverlayQueryExpression.Errors.Any(x => x.MessageType == QueryBuilderMessageType.Error))
					{
						return base.InvalidValidationError;
					}
				}

				return ReviewerViewRes.SQLExpressionsMustBeAppliedErrorMessage;
			}
		}

		public bool NameIsEmpty
		{
			get => string.IsNullOrEmpty(Name);
			// The setter ignores its value and only re-raises change notifications for bindings.
			set
			{
				NotifyPropertyChanged("NameIsEmpty");
				NotifyPropertyChanged("IsRuleValid");
			}
		}

		public string RouteRouteID
		{
			get => _routeRouteID;
			set {
				// Values are upper-cased to match the entries of RouteIdFields and the date lists.
				// The parameters are rewritten only when the value actually changed.
				if (SetProperty(ref _routeRouteID, value?.ToUpper(), () => RouteRouteID))
				{
					SetCheckParameters();
				}
			}
		}

		public string RouteFromDate
		{
			get => _routeFromDate;
			set  {
				if (SetProperty(ref _routeFromDate, value?.ToUpper(), () => RouteFromDate))
				{
					SetCheckParameters();
				}
			}
		}

		public string RouteToDate
		{
			get => _routeToDate;
			set {
				if (SetProperty(ref _routeToDate, value?.ToUpper(), () => RouteToDate))
				{
					SetCheckParameters();
				}
			}
		}

		public bool IsOverlayEventsSelected
		{
			// Computed from the items' check state; the setter only raises a notification so the
			// UI reads it again.
			get => OverlayEvents.Any(x => x.IsChecked);
			set => NotifyPropertyChanged();
		}

		public string QueryFullyQualifiedFields
		{
			get => _queryFullyQualifiedFields;
			set
			{
				if (SetProperty(ref _queryFullyQualifiedFields, value, () => QueryFullyQualifiedFields))
				{
					SetCheckParameters();
				}
			}
		}

		public QueryBuilderExpression OverlayQueryExpression
		{
			get
			{
				// Created on first read with the current text. Subscribing to its error list lets
				// IsRuleValid refresh as the builder reports errors. The initialization started
				// here runs without being awaited.
				if (_overlayQueryExpression == null)
				{
					_overlayQueryExpression = new QueryBuilderExpression
					{
						Text = OverlayQueryExpressionText,
					};
					_overlayQueryExpression.Errors.CollectionChanged += OverlayQueryErrors_CollectionChanged;
					_overlayQueryExpression.IsFieldComparisonExpression = false;

					Util.NonAwaitCall(InitExpressionBuilder(OverlayQueryExpressionText));
				}
				return _overlayQueryExpression;
			}
			set
			{
				// Moves the error subscription from the old builder to the new one before storing
				// it, so a replaced builder no longer raises IsRuleValid changes.
				if (_overlayQueryExpression != value)
				{
					if (_overlayQueryExpression != null)
						_overlayQueryExpression.Errors.CollectionChanged -= OverlayQueryErrors_CollectionChanged;
					if (value != null)
						value.Errors.CollectionChanged += OverlayQueryErrors_CollectionChanged;
				}
				if (SetProperty(ref _overlayQueryExpression, value, () => OverlayQueryExpression))
				{
					// Copying the new builder's text into OverlayQueryExpressionText also updates
					// the check parameters through that setter.
					OverlayQueryExpressionText = _overlayQueryExpression.Text;
				}
			}
		}

		public string OverlayQueryExpressionText
		{
			get => _overlayQueryExpressionText;
			set
			{
				if (SetProperty(ref _overlayQueryExpressionText, value, nameof(OverlayQueryExpressionText)))
				{
					SetCheckParameters();
					NotifyPropertyChanged("IsRuleValid");
				}
			}
		}

		public bool InvertRelation
		{
			get => _invertRelation;
			set
			{
				if (SetProperty(ref _invertRelation, value, () => InvertRelation))
				{
					SetCheckParameters();
				}
			}
		}

		#endregion

		#region constructors
		public EventOnEventRuleViewModel(WorkspaceViewModel parentWorkspace, string key)
			: this(AttributeRuleType.Unknown, ReviewerRuleType.EventOnEventRule, false, string.Empty, parentWorkspace, key)
		{
		}

		public EventOnEventRuleViewModel(AttributeRuleType type, WorkspaceViewModel parentWorkspace, string key)
		  : this(type, ReviewerRuleType.EventOnEventRule, false, string.Empty, parentWorkspace, key)
		{
		}

		public EventOnEventRuleViewModel(AttributeRuleType type, ReviewerRuleType reviewerRuleType, WorkspaceViewModel parentWorkspace, string key)
			: this(type, reviewerRuleType, false, string.Empty, parentWorkspace, key)
		{
		}

		public EventOnEventRuleViewModel(AttributeRuleType type, ReviewerRuleType reviewerRuleType, bool isCompositeRule,
			string compositeRuleName, WorkspaceViewModel parentWorkspace, string key)
			: base(type, isCompositeRule, compositeRuleName, parentWorkspace, key)
		{
			ReviewerRuleType = reviewerRuleType;
			Name = ReviewerViewRes.NewEventOnEventRuleName;

			Exclude = false;
			Batch = false;
			ErrorNumber = 228;
			ErrorMessage = "Event On Event Error";
			// Category by rule type: Constraint gives 6, Validation gives 9, and any other type
			// gives -1.
			AttributeRuleCategory = type switch
			{
				AttributeRuleType.Constraint => 6,
				AttributeRuleType.Validation => 9,
				_ => -1
			};

			// Runs before PopulateProperty, while _originFields is still empty, so the three route
			// parameters are written as empty strings here. When a rules pane is found,
			// PopulateProperty then assigns the default route fields, and their setters write the
			// parameters again with the original field names.
			SetCheckParameters();
			PopulateProperty();

			// Has no effect unless the builder already exists, because InitExpressionBuilder skips
			// a null _overlayQueryExpression. The builder's getter starts initialization itself
			// when first read.
			Util.NonAwaitCall(InitExpressionBuilder(OverlayQueryExpressionText));

			PaneLoadedCommand = new RelayCommand(async () =>
			{
				await InitializeAsync();
			}, () => true);
			// Subscribed last, so the property assignments made in this constructor do not reach
			// the handler and do not mark the new rule modified.
			PropertyChanged += OnPropertyChanged;
		}

		public EventOnEventRuleViewModel(IAttributeRuleInterop interop, WorkspaceViewModel parentWorkspace, string key)
		  : base(interop, parentWorkspace, key)
		{
			// Same category mapping as the first constructor, written as a nested conditional.
			AttributeRuleCategory = Type == AttributeRuleType.Constraint ? 6 : Type == AttributeRuleType.Validation ? 9 : -1;

			var checkProperites = interop.GetCheckParameters();
			if (checkProperites != null)
			{
				// Stored values are copied straight into the backing fields, bypassing the
				// setters. Nothing here raises notifications or rewrites the parameters.
				SetProperties(checkProperites);
			}
			// Passing false keeps the stored route fields instead of replacing them with the
			// route-info defaults.
			PopulateProperty(false);

			Util.NonAwaitCall(InitExpressionBuilder(OverlayQueryExpressionText));

			PaneLoadedCommand = new RelayCommand(async () =>
			{
				await InitializeAsync();
			}, () => true);
			PropertyChanged += OnPropertyChanged;
		}

		public EventOnEventRuleViewModel(AttributeRule attributeRule, WorkspaceViewModel parentWorkspace, string key)
		  : base(attributeRule, parentWorkspace, key)
		{
			AttributeRuleCategory = Type == AttributeRuleType.Constraint ? 6 : Type == AttributeRuleType.Validation ? 9 : -1;

			// Uses the parsed parameter set when present; otherwise it parses the string form.
			var properites = attributeRule.CheckParameters ?? new CheckProperties(attributeRule.CheckParametersAsString).CheckParametersPropertySet;
			SetProperties(properites);

			PopulateProperty(false);

			Util.NonAwaitCall(InitExpressionBuilder(OverlayQueryExpressionText));

			PaneLoadedCommand = new RelayCommand(async () =>
			{
				await InitializeAsync();
			}, () => true);
			PropertyChanged += OnPropertyChanged;
		}

		private void SetProperties(INativePropertySet checkProperites)
		{
			// Each key is optional. A missing key leaves its field unchanged, so absent route keys
			// keep the route fields null and the rule invalid.
			if (checkProperites.ContainsKey(_checkParameterKeys[0]))
			{
				_routeRouteID = checkProperites.GetValue(_checkParameterKeys[0])?.ToString()?.ToUpper() ?? "";
			}

			if (checkProperites.ContainsKey(_checkParameterKeys[1]))
			{
				_routeFromDate = checkProperites.GetValue(_checkParameterKeys[1])?.ToString()?.ToUpper() ?? "";
			}

			if (checkProperites.ContainsKey(_checkParameterKeys[2]))
			{
				_routeToDate = checkProperites.GetValue(_checkParameterKeys[2])?.ToString()?.ToUpper() ?? "";
			}

			if (checkProperites.ContainsKey(_checkParameterKeys[3]))
			{
				var selectedOverlayEventNames = checkProperites.GetValue(_checkParameterKeys[3])?.ToString() ?? "";
				// Splits a value such as "A,B,,C" into A, B and C, dropping empty and
				// whitespace-only names. Each remaining name becomes a checked overlay item, which
				// PopulateProperty later reorders.
				_selectedOverlayEventNames.UnionWith(selectedOverlayEventNames.Split(new char[] {','},
					StringSplitOptions.RemoveEmptyEntries));
				_selectedOverlayEventNames.RemoveWhere(string.IsNullOrWhiteSpace);
				foreach (var eventName in _selectedOverlayEventNames)
				{
					OverlayEvents.Add(new ReviewerDatasetItemViewModel(this, eventName, true));
				}
			}

			if (checkProperites.ContainsKey(_checkParameterKeys[4]))
			{
				_overlayQueryExpressionText = checkProperites.GetValue(_checkParameterKeys[4])?.ToString() ?? "";
			}

			if (checkProperites.ContainsKey(_checkParameterKeys[5]))
			{
				_queryFullyQualifiedFields = checkProperites.GetValue(_checkParameterKeys[5])?.ToString() ?? "";
			}

			if (checkProperites.ContainsKey(_checkParameterKeys[6]))
			{
				var invertRelation = checkProperites.GetValue(_checkParameterKeys[6])?.ToString() ?? "false";
				// Only a value that parses as true, in any letter case, sets the flag; other text
				// such as "yes" gives false.
				_invertRelation = bool.TryParse(invertRelation, out var invert) && invert;
			}
		}

		#endregion

		#region private methods
		/// <summary>
		/// Repeats until IsInitialized is set. It fetches the reviewer Arcade script once and
		/// caches it, then replaces Expression with it only for a new rule whose expression
		/// differs, ignoring case. A rule that is not new never sets IsInitialized, so the check
		/// runs again on each call.
		/// </summary>
		private async Task InitializeAsync()
		{
			if (!IsInitialized)
			{
				//When the pane is loaded set the Expression
				if (string.IsNullOrEmpty(_scriptExpression))
				{
					_scriptExpression = await DesignViewUtil.GetReviewerArcadeScriptExpressionAsync(ReviewerRuleType.EventOnEventRule, Type);
				}
				if ((string.Compare(Expression, _scriptExpression, StringComparison.CurrentCultureIgnoreCase) != 0) && IsNewRule)
				{
					Expression = _scriptExpression;
					IsInitialized = true;
				}
			}
		}
		
		private async void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			string s = e.PropertyName;
			// Base-class properties are ignored here, except Name, Filter, Insert, Update and
			// Delete.
			if (!s.Equals(@"Name") && !s.Equals(@"Filter") && !s.Equals(@"Insert") && !s.Equals(@"Update") && !s.Equals(@"Delete")
				&& this.IsBaseProperty(s))
			{
				return;
			}
			// Name, route field and overlay changes only refresh validation and return without
			// touching EditState. Insert, Update, Delete, Filter and any property not listed fall
			// through and turn an Unmodified rule into Modified.
			switch (s)
			{
				case @"Name":
					NotifyPropertyChanged("IsRuleValid");
					NotifyPropertyChanged("NameIsEmpty");
					return;
				case @"RouteRouteID":
				case @"RouteFromDate":
				case @"RouteToDate":
					NotifyPropertyChanged("IsRuleValid");
					return;
				case @"OverlayEvents":
				{
					return;
				}
				
				case @"IsOverlayEventsSelected":
				{
					NotifyPropertyChanged("IsRuleValid");
					return;
				}
				case @"OverlayQueryExpression":
				case nameof(OverlayQueryExpressionText):
				{
					NotifyPropertyChanged("IsRuleValid");
					// Runs again so that a new rule picks up the reviewer script if it has not
					// done so yet.
					await InitializeAsync();
					return;
				}
				case @"Insert":
				case @"Update":
				case @"Delete":
				case @"Filter":
					NotifyPropertyChanged("IsRuleValid");
					break;
			}
			if (EditState == DesignViewEditState.Unmodified)
				EditState = DesignViewEditState.Modified;
		}

		private void SetCheckParameters()
		{
			// TryGetValue returns the set's stored spelling, so "ROUTEID" becomes "RouteId" as the
			// origin table names it. A name not found in the table is written as an empty string.
			CheckParameters.Parameters[_checkParameterKeys[0]] = _originFields.TryGetValue(_routeRouteID, out var _routeRouteIDOriginalFieldName) ? _routeRouteIDOriginalFieldName ?? "" : ((string)"");
			CheckParameters.Parameters[_checkParameterKeys[1]] = _originFields.TryGetValue(_routeFromDate, out var _routeFromDateOriginalFieldName) ? _routeFromDateOriginalFieldName ?? "" : ((string)"");
			CheckParameters.Parameters[_checkParameterKeys[2]] = _originFields.TryGetValue(_routeToDate, out var _routeToDateOriginalFieldName) ? _routeToDateOriginalFieldName ?? "" : ((string)"");
			CheckParameters.Parameters[_checkParameterKeys[3]] = string.Join(",", _selectedOverlayEventNames);
			CheckParameters.Parameters[_checkParameterKeys[4]] = _overlayQueryExpressionText ?? "";
			CheckParameters.Parameters[_checkParameterKeys[5]] = _queryFullyQualifiedFields ?? "";
			// Stored as lower-case "true" or "false", which SetProperties reads back with
			// bool.TryParse.
			CheckParameters.Parameters[_checkParameterKeys[6]] = _invertRelation.ToString().ToLower();
			// The rule type is stored as its integer value.
			CheckParameters.Parameters[_checkParameterKeys[7]] = (int) ReviewerRuleType;
		}

		/// <summary>
		/// Populate the Property nodes with the fields in the Origin table
		/// </summary>
		private void PopulateProperty(bool resetRouteFieldsToDefault = true)
		{
			// Without a rules pane for this workspace and key, no lists are filled and the route
			// defaults are not applied.
			var design = RevUtils.GetRulesPaneViewModel(ParentWorkspace, Key);
			if (design == null)
			{
				return;
			}

			var tableProperties = design.SourceTableProperties;

			var routeInfo = tableProperties.RouteInfo;

			foreach (var field in tableProperties.Fields)
			{
				// String, GlobalID and GUID fields are route ID candidates, and date fields go
				// into both date lists. All of them are remembered in original case for
				// SetCheckParameters.
				if (field.FieldType == esriFieldType.esriFieldTypeString
				    || field.FieldType == esriFieldType.esriFieldTypeGlobalID
				    || field.FieldType == esriFieldType.esriFieldTypeGUID)
				{
					_originFields.Add(field.Name);
					RouteIdFields.Add(field.Name.ToUpper());
				}
				else if (field.FieldType == esriFieldType.esriFieldTypeDate)
				{
					_originFields.Add(field.Name);
					var fieldName = field.Name.ToUpper();
					RouteFromDateFields.Add(fieldName);
					RouteToDateFields.Add(fieldName);
				}
			}
			
			if (resetRouteFieldsToDefault)
			{
				// Assigning through the setters upper-cases each name and rewrites the check
				// parameters.
				RouteRouteID = routeInfo.RouteIDFieldName.ToUpper();
				RouteToDate = routeInfo.ToDateFieldName.ToUpper();
				RouteFromDate = routeInfo.FromDateFieldName.ToUpper();
			}

			// Places route-info events at positions 0, 1, 2 and so on in route-info order, moving
			// items already loaded from stored parameters; names that route info lacks stay after
			// them. For example, stored B (checked) with route info [A, B] inserts A unchecked at
			// 0, and B, already at 1, stays checked.
			var i = 0;
			foreach (var eventName in routeInfo.EventNamesArray ?? Enumerable.Empty<string>())
			{
				if (RevUtils.IsValidationErrorTable(new DatasetProperties() { Name = eventName })) continue; // don't load Validation errors table

				var selected = _selectedOverlayEventNames.Contains(eventName);
				var existingDataset = OverlayEvents.FirstOrDefault(x => x.Name.Equals(eventName, StringComparison.OrdinalIgnoreCase));
				if (existingDataset != null)
				{
					var index = OverlayEvents.IndexOf(existingDataset);
					if (index != i)
					{
						OverlayEvents.Move(index, i);
					}
				}
				else
				{
					OverlayEvents.Insert(i, new ReviewerDatasetItemViewModel(this, eventName, selected));
				}

				i++;
			}
		}
		
		/// <summary>
		/// Called with an overlay item when its check state changes. It updates the selected set
		/// and the parameters, then rebuilds the query builder with an empty expression while at
		/// least one event is still selected.
		/// </summary>
		public override async void UpdateViewModelProperties(object obj)
		{
			var item = obj as ReviewerDatasetItemViewModel;
			if (item is not null)
			{
				if (item.IsChecked)
				{
					_selectedOverlayEventNames.Add(item.Name);
				}
				else
				{
					_selectedOverlayEventNames.Remove(item.Name);
				}
				
				SetCheckParameters();
				NotifyPropertyChanged(nameof(IsOverlayEventsSelected));
				
				if (_selectedOverlayEventNames.Count > 0)
				{
					await InitExpressionBuilder("");
				}
			}
		}

		private async Task<Fields[]> CreateQueryBuilderFields()
		{
			// Returns null when the origin table cannot be opened or the selected events yield no
			// fields, for example when none are selected. InitExpressionBuilder then falls back to
			// fields taken from the SQL text.
			var originTableFromDataConnection =
				await ItemInfoHelper.GetTableFromDataConnectionAsync(RevUtils.GetRulesPaneViewModel(ParentWorkspace, Key)?.DataConnectionXML);
			if (originTableFromDataConnection == null)
			{
				return null;
			}

			var routeFields = GetSWQFields(originTableFromDataConnection);
			var overlayFields = Enumerable.Empty<Field>();
			foreach (var eventName in _selectedOverlayEventNames)
			{
				// After the first lookup, each event's fields come from _eventsFields.
				overlayFields = overlayFields.Concat(await GetEventFieldsAsync(eventName));
			}

			if (overlayFields.Count() == 0)
				return null;

			var queryBuilderFields = new Fields[]
			{
				new Fields()
				{
					// Origin and overlay fields are merged into one list, renamed where names
					// collide, and sorted by their "Table.Field" alias.
					FieldArray = ResolveFieldNamesConflicts(routeFields.Concat(overlayFields)).OrderBy(x => x.AliasName).ToArray()
				}
			};

			return queryBuilderFields;
		}
		
		private async Task InitExpressionBuilder(string expression)
		{
			try
			{
				// Does nothing until the OverlayQueryExpression getter has created the builder.
				if (_overlayQueryExpression is not null)
				{
					var queryBuilderFields = await CreateQueryBuilderFields();
					if (queryBuilderFields != null)
					{
						_overlayQueryExpression.Mode = QueryBuilderMode.Normal;
						await _overlayQueryExpression.InitializeAsync(queryBuilderFields, expression, Progressor.None, false);
					}
					else
					{
						// Without table fields, the builder gets the fields named in the current
						// SQL text, so the stored expression can still be shown.
						await _overlayQueryExpression.InitializeAsync(
							new object[] {new Fields {FieldArray = await DesignViewUtil.CollectFieldsFromSqlExpressionAsync(OverlayQueryExpressionText)}},
							OverlayQueryExpressionText, Progressor.None, false);
					}

					// Reached only when initialization did not throw. Once set, this flag makes
					// IsRuleValid start checking the expression.
					_overlayQueryExpressionInitialized = true;
				}
			}
			catch (Exception e)
			{
				// Exceptions are logged and swallowed, and the initialized flag keeps its previous
				// value.
				Trace.WriteLine("--------> InitExpressionBuilder::Do encountered error: " + e.Message);
			}
		}

		private void OverlayQueryErrors_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Notifies when errors exist now or existed on the previous change, so clearing the
			// last error also refreshes IsRuleValid.
			if (_queryHasErrors || _overlayQueryExpression.Errors.Any(x => x.MessageType == QueryBuilderMessageType.Error))
				NotifyPropertyChanged("IsRuleValid");

			_queryHasErrors = _overlayQueryExpression.Errors.Any(x => x.MessageType == QueryBuilderMessageType.Error);
		}

		private List<Field> ResolveFieldNamesConflicts(IEnumerable<Field> fields)
		{
			var resolvedFields = new List<Field>();
			try
			{
				// Groups by original name, case-sensitively, so a field renamed on an earlier call
				// joins its original again. Example: origin RouteId and event RouteId form one
				// group; the second becomes RouteId_1 and the first keeps RouteId.
				foreach (var group in fields.GroupBy(x => GetOriginalFieldName(x.Name)))
				{
					if (string.IsNullOrEmpty(group.Key))
						continue;

					// Renames fields in place, which also changes the Field objects held in
					// _eventsFields.
					for (var index = 1; index < group.Count(); index++)
					{
						var field = group.ElementAt(index);
						field.Name = group.Key + "_" + index;
						resolvedFields.Add(field);
						if (!_resolvedFieldOriginalNames.ContainsKey(field.Name))
							_resolvedFieldOriginalNames.Add(field.Name, group.Key);
					}

					// The first field of each group gets the plain name back and is added after
					// its renamed duplicates. The caller's sort decides the final order.
					var firstField = group.ElementAt(0);
					firstField.Name = group.Key;
					resolvedFields.Add(firstField);
					if (!_resolvedFieldOriginalNames.ContainsKey(group.Key))
						_resolvedFieldOriginalNames.Add(group.Key, group.Key);
				}
			}
			catch (Exception e)
			{
				// On failure, the fields resolved so far are returned.
				Trace.WriteLine("--------> DataReviewer : ResolveFieldNames method failed. Error : " + e.Message);
			}

			return resolvedFields;
		}

		private string GetOriginalFieldName(string key)
		{
			if (_resolvedFieldOriginalNames.TryGetValue(key, out var originalName))
				return originalName;

			return key;
		}

		#endregion

		/// <summary>
		/// When the workspace, the event table or its fields cannot be found, an empty array is
		/// returned and not cached, so a later call tries again.
		/// </summary>
		private async Task<Field[]> GetEventFieldsAsync(string eventName)
		{
			if (_eventsFields.TryGetValue(eventName.ToUpper(), out var result))
				return result;

			var workspace = RevUtils.GetRulesPaneViewModel(ParentWorkspace, Key)?.ParentWorkspace.WorkspaceConnection;
			if (workspace == null)
				return Array.Empty<Field>();

			var overlayTableFromWorkspaceByName =
				await DesignViewUtil.GetDataConnectionFromWorkspaceByNameAsync(workspace, eventName);
			if (overlayTableFromWorkspaceByName is null)
			{
				return Array.Empty<Field>();
			}

			var overlayTableFromDataConnection =
				await ItemInfoHelper.GetTableFromDataConnectionAsync(overlayTableFromWorkspaceByName);
			if (overlayTableFromDataConnection is null)
			{
				return Array.Empty<Field>();
			}

			result = GetSWQFields(overlayTableFromDataConnection).ToArray();
			if (result.Length == 0)
				return result;

			_eventsFields[eventName.ToUpper()] = result;
			return result;
		}

		// ReSharper disable once InconsistentNaming
		internal static IEnumerable<Field> GetSWQFields(DETable deTable)
		{
			// Null for a table that is not a feature class; then only blob and geometry fields are
			// filtered out.
			var lengthFieldName = (deTable as DEFeatureClass)?.LengthFieldName;
			var fieldsCollection = deTable.Fields.FieldArray.Where(x =>
				x.Type != esriFieldType.esriFieldTypeBlob &&
				x.Type != esriFieldType.esriFieldTypeGeometry &&
				string.Compare(x.Name, lengthFieldName, true) != 0
			).ToList();

			foreach (var field in fieldsCollection)
			{
				// ObjectID fields are shown as integers. Every alias becomes "Table.Field", for
				// example "Events.RouteId", which is the key the query builder list is sorted by.
				// The table's Field objects are changed in place.
				if (field.Type == esriFieldType.esriFieldTypeOID)
				{
					field.Type = esriFieldType.esriFieldTypeInteger;
				}

				field.AliasName = deTable.Name + "." + field.Name;
			}

			return fieldsCollection;
		}
	}
}
