/*
 * View model for a query-attributes check. The query text lives in CheckParameters under
 * "QueryExpression", alongside a QueryBuilderExpression created on first use and initialized
 * against the selected map layer. Builder actions from QueryBuilderActionCommand pass text back
 * through QueryExpressionText, which stores the parameter and raises HasError, QueryExpression and
 * Error. The expression's Errors collection and a field-type check feed HasError, Error and the
 * indexer. Once initialization finishes, a change of SelectedMapLayer re-initializes the existing
 * expression with the current text.
 */
using System.Threading.Tasks;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Internal.Mapping.DesignView.AttributeRules;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
	internal class QueryAttributesCheckViewModel : BaseCheckViewModel
	{
		private string _queryExpressionText;

		private QueryBuilderExpression _queryExpression;

		/// <summary>
		/// A basic filter with no extra resource filter added.
		/// </summary>
		private protected override IReviewerRuleResourceFilter RuleResourceFilter { get; } = StaticInitResourceFilter();

		internal static IReviewerRuleResourceFilter StaticInitResourceFilter()
		{
			return new RunDataCheckBasicFilter();
		}

		public QueryAttributesCheckViewModel(RunDataCheckRule rule, ArcGIS.Desktop.Internal.Mapping.MapViewInternal mapView)
			: base(rule, ArcGIS.Desktop.Internal.Mapping.ReviewerRuleType.QueryAttributes, mapView)
		{
			QueryBuilderOptions = new QueryBuilderControlInternalOptions
			{
				AlternateQueryName = LocalResources.ReviewerRulesRes.SearchGoalQueryBuilderAlternateName,
				KeepNormalModeOnNullSource = true,
				KeepInEditModeWithStartupPage = true,
				ShowApplyButton = true
			};
			// The command can always run. It passes the action, the current expression and a
			// callback that sets QueryExpressionText.
			QueryBuilderActionCommand = new RelayCommand(delegate(object action)
			{
				ProcessQueryBuilderAction(action, QueryExpression, delegate(string v)
				{
					QueryExpressionText = v;
				}, "QueryExpression");
			}, (object _) => true, true, true);
			// A missing key is stored as null in both the dictionary and the field.
			if (!CheckParameters.TryGetValue("QueryExpression", out _queryExpressionText))
			{
				_queryExpressionText = (CheckParameters["QueryExpression"] = null);
			}
			Utilities.Utilities.SafeNotAwait(InitializeAsync(rule), ".ctor", "C:\\ArcGIS\\PS-Products\\DataReviewer\\ReviewerDesktop\\ArcGIS.Desktop.DataReviewer\\ReviewerRules\\QueryAttributesCheckViewModel.cs", 46);
		}

		private protected override async Task InitializeAsync(RunDataCheckRule rule)
		{
			await base.InitializeAsync(rule);
			// The expression is re-initialized only if its getter already created it and a layer
			// is selected.
			if (SelectedMapLayer != null && _queryExpression != null)
			{
				Utilities.Utilities.SafeNotAwait(_queryExpression.InitializeAsync(new object[1] { SelectedMapLayer }, QueryExpressionText, Progressor.None), "InitializeAsync", "C:\\ArcGIS\\PS-Products\\DataReviewer\\ReviewerDesktop\\ArcGIS.Desktop.DataReviewer\\ReviewerRules\\QueryAttributesCheckViewModel.cs", 54);
			}
			// The handler is attached only after base initialization, so layer changes raised
			// earlier do not reach SelectedMapMemberChanged.
			PropertyChanged += SelectedMapMemberChanged;
			SetInitialized();
		}

		public string QueryExpressionText
		{
			get
			{
				return _queryExpressionText;
			}
			set
			{
				// The parameter is written only on a real change, but all three notifications fire
				// on every set.
				if (SetProperty(ref _queryExpressionText, value, "QueryExpressionText"))
				{
					CheckParameters["QueryExpression"] = QueryExpressionText;
				}
				this.NotifyPropertyChanged("HasError");
				this.NotifyPropertyChanged("QueryExpression");
				this.NotifyPropertyChanged("Error");
			}
		}

		public QueryBuilderControlInternalOptions QueryBuilderOptions { get; }

		public QueryBuilderExpression QueryExpression
		{
			get
			{
				// The expression is created lazily and subscribed to its own Errors. When a layer
				// is selected, it is initialized asynchronously with the stored text and not
				// awaited.
				if (_queryExpression == null)
				{
					_queryExpression = new QueryBuilderExpression();
					_queryExpression.Errors.CollectionChanged += QueryErrors_CollectionChanged;
					if (SelectedMapLayer != null)
					{
						ArcGIS.Desktop.Internal.Models.Utilities.Util.NonAwaitCall(async delegate
						{
							await _queryExpression.InitializeAsync(new object[1] { SelectedMapLayer }, QueryExpressionText, Progressor.None);
						}, null, "QueryExpression", "C:\\ArcGIS\\PS-Products\\DataReviewer\\ReviewerDesktop\\ArcGIS.Desktop.DataReviewer\\ReviewerRules\\QueryAttributesCheckViewModel.cs", 91);
					}
				}
				return _queryExpression;
			}
			set
			{
				// The Errors subscription moves from the old expression to the new one. The new
				// Text is then copied into QueryExpressionText; a null expression gives null text.
				if (_queryExpression != value)
				{
					if (_queryExpression != null)
					{
						_queryExpression.Errors.CollectionChanged -= QueryErrors_CollectionChanged;
					}
					if (value != null)
					{
						value.Errors.CollectionChanged += QueryErrors_CollectionChanged;
					}
					SetProperty(ref _queryExpression, value, "QueryExpression");
					QueryExpressionText = _queryExpression?.Text;
				}
			}
		}

		/// <summary>
		/// Any change to the builder's error list re-raises QueryExpression and HasError.
		/// </summary>
		private void QueryErrors_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			this.NotifyPropertyChanged("QueryExpression");
			this.NotifyPropertyChanged("HasError");
		}

		public RelayCommand QueryBuilderActionCommand { get; }

		public override string Error
		{
			get
			{
				// A field-type problem takes precedence over the base error message.
				if (ReviewerUtils.InputFilterHasInvalidFieldType(_queryExpression, out var fieldTypesError))
				{
					return LocalResources.ReviewerRulesRes.InvalidFieldTypesError + " " + fieldTypesError;
				}
				return base.Error;
			}
		}

		public override bool HasError
		{
			get
			{
				// No error only when the base has none, the text is not blank, the builder's Text
				// equals the stored text, the builder has no errors, and the field-type check
				// passes. For example, stored "A = 1" with builder text "A = 2" counts as an
				// error. Reading QueryExpression here may create the expression.
				if (!base.HasError && !string.IsNullOrWhiteSpace(QueryExpressionText) && QueryExpression.Text == QueryExpressionText && !(_queryExpression?.Errors.Count > 0))
				{
					return ReviewerUtils.InputFilterHasInvalidFieldType(_queryExpression, false);
				}
				return true;
			}
		}

		public override string this[string columnName]
		{
			get
			{
				// For QueryExpression, the first builder error's text is returned. Otherwise
				// "Required" is returned when the text is blank or out of sync with the builder,
				// and base validation applies after that.
				if (columnName == "QueryExpression")
				{
					if (!(_queryExpression?.Errors.Count > 0))
					{
						if (string.IsNullOrWhiteSpace(QueryExpressionText) || QueryExpression.Text != QueryExpressionText)
						{
							return "Required";
						}
						return base[columnName];
					}
					return _queryExpression.Errors[0]?.Text ?? "QueryExpression filter has an error";
				}
				return base[columnName];
			}
		}

		private void SelectedMapMemberChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Reacts only to SelectedMapLayer. If the expression does not exist yet, its getter
			// initializes it later against the layer then selected.
			if (e.PropertyName.Equals(ArcGIS.Desktop.Internal.Mapping.Utilities.GetPropertyName(() => SelectedMapLayer)))
			{
				if (_queryExpression == null)
				{
					return;
				}
				Utilities.Utilities.SafeNotAwait(_queryExpression.InitializeAsync(new object[1] { SelectedMapLayer }, QueryExpressionText, Progressor.None), "InitializeAsync", "C:\\ArcGIS\\PS-Products\\DataReviewer\\ReviewerDesktop\\ArcGIS.Desktop.DataReviewer\\ReviewerRules\\QueryAttributesCheckViewModel.cs", 60);
			}
		}
	}
}
