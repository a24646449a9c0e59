/*
 * Backs the wizard page where the user builds an optional where-clause for the layer chosen on the
 * name page. A query builder expression is created, or cleared and reused, on the UI thread and
 * loaded with the model's renderer expression whenever the selected layer, active map or renderer
 * expression changes. The builder's State and Text notifications decide IsValid. Only a valid
 * clause is copied to the model's Expression; otherwise Expression is left empty. An empty clause
 * counts as valid, so the page starts valid.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	internal class CreateCategoryExpressionViewModel : CreateCategoryWizardPageViewModelBase
	{
		#region Private Fields

		private QueryBuilderExpression _queryExpression;
		private bool _isDisposed;
		private string _validationErrorMessage = string.Empty;
		/// <summary>
		/// Renderer expression last loaded into the builder; a RendererExpression change equal to
		/// it does not rebuild.
		/// </summary>
		private string PreviousExpression { get; set; } = string.Empty;

		#endregion Private Fields

		#region Constructor

		public CreateCategoryExpressionViewModel()
		{
			IsValid = true;
		}

		#endregion Constructor


		#region Overrides

		protected override void OnInitialize()
		{
			SetValidationToolTip();

			if (CategoryWizardContent is not null)
			{
				CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
			}

			InitExpressionBuilder();
		}

		#endregion Overrides

		#region Protected Methods

		/// <summary>
		/// Acts only on the first call; the builder is released only when disposing is true.
		/// </summary>
		protected void Dispose(bool disposing)
		{
			if (!_isDisposed)
			{
				_isDisposed = true;
				if (disposing)
				{
					if (_queryExpression is not null)
					{
						DisposeQueryExpression();
					}
				}
			}
		}

		#endregion Protected Methods

		#region Private Methods

		private void DisposeQueryExpression()
		{
			if (_queryExpression is not null)
			{
				// Unhooked before disposal so the disposed builder no longer reaches this view
				// model.
				_queryExpression.PropertyChanged -= _queryExpression_PropertyChanged;
				_queryExpression.Dispose();
				_queryExpression = null;
			}
		}

		private void InitExpressionBuilder()
		{
			// expressionChanged is true when an existing builder is reused; only then are edits
			// applied after loading.
			MapUtilities.RunOnUIThread(async () =>
			{
				bool expressionChanged = _queryExpression is not null;

				if (_queryExpression is null)
				{
					_queryExpression = new QueryBuilderExpression();
				}
				else
				{
					// Detached while clearing so the clear is not validated through this handler;
					// it is attached again only once a layer is found and loaded.
					_queryExpression.PropertyChanged -= _queryExpression_PropertyChanged;
					_queryExpression.Clear();
				}

				CategoryWizardContent.Expression = string.Empty;
				_validationErrorMessage = string.Empty;
				SetValidationToolTip();
				IsValid = true;

				// If the layer is not in the active map, the builder stays empty and unhooked, and
				// the page stays valid with no expression.
				if (CategoryWizardContent.SelectedLayer is not null &&
					MapUtilities.ActiveMap is not null)
				{
					var findLayer = MapUtilities.ActiveMap.FindLayer(CategoryWizardContent.SelectedLayer.URI);
					if (findLayer is not null)
					{
						List<MapMember> mapMembers = new List<MapMember>();
						mapMembers.Add(findLayer);
						await _queryExpression.InitializeAsync(mapMembers.ToArray(), CategoryWizardContent.RendererExpression, Progressor.None, false);
						_queryExpression.Mode = QueryBuilderMode.WhereClause;
						PreviousExpression = CategoryWizardContent.RendererExpression;
						_queryExpression.PropertyChanged += _queryExpression_PropertyChanged;
						if (expressionChanged)
						{
							await _queryExpression.ApplyEdits(Progressor.None);
						}
					}
				}
			});
		}

		#endregion Private Methods

		#region Event Handlers

		private void CategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var wizardContent = sender as CreateCategoryWizardModel;

			if (wizardContent is null)
			{
				return;
			}

			if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => wizardContent.SelectedLayer) ||
				e.PropertyName == "ActiveMap")
			{
				InitExpressionBuilder();
			}
			else if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => wizardContent.RendererExpression))
			{
				// Skips a rebuild when the builder already holds this expression.
				if (!PreviousExpression.Equals(wizardContent.RendererExpression))
				{
					InitExpressionBuilder();
				}
			}
		}

		private void _queryExpression_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("State"))
			{
				IsValid = _queryExpression is not null && _queryExpression.IsValid;

				// A clause ending in "=", such as "FLOOR =", lacks its value and is treated as
				// invalid.
				if (IsValid && _queryExpression.Text.Trim().EndsWith("="))
				{
					IsValid = false;
				}

				if (IsValid)
				{
					_validationErrorMessage = string.Empty;
					CategoryWizardContent.Expression = _queryExpression.Text;
				}
				else
				{
					_validationErrorMessage = CreateCategoryWizardRes.InvalidExpression;
					CategoryWizardContent.Expression = string.Empty;
				}

				SetValidationToolTip();
			}
			else if (e.PropertyName.Equals("Text") &&
					 string.IsNullOrEmpty(_queryExpression.Text))
			{
				IsValid = true;
				_validationErrorMessage = string.Empty;
				CategoryWizardContent.Expression = string.Empty;
				SetValidationToolTip();
			}
			else if (e.PropertyName.Equals("Text"))
			{
				IsValid = false;
				_validationErrorMessage = CreateCategoryWizardRes.InvalidExpression;
				CategoryWizardContent.Expression = string.Empty;
				SetValidationToolTip();
			}
		}

		#endregion Event Handlers

		#region Public Properties

		public string InstructionalText => CreateCategoryWizardRes.InstructionText_Expression;

		public QueryBuilderExpression QueryExpression
		{
			get => _queryExpression;
			set
			{
				// Replacing the builder disposes the old one and hooks the handler on the new one;
				// assigning the same instance changes nothing.
				var isValueChanged = _queryExpression != value;
				if (isValueChanged)
				{
					DisposeQueryExpression();
				}

				_queryExpression = value;

				if (isValueChanged &&
					_queryExpression is not null)
				{
					_queryExpression.PropertyChanged += _queryExpression_PropertyChanged;
				}
			}
		}

		/// <summary>
		/// Used exclusively during validation.
		/// </summary>
		public string Error => string.Empty;

		#endregion Public Properties

		#region Overrides

		/// <summary>
		/// Appends the error message on a new line under the page tooltip when invalid.
		/// </summary>
		protected override void SetValidationToolTip()
		{
			var tooltip = CreateCategoryWizardRes.ToolTip_ExpressionPage;
			if (!IsValid)
			{
				tooltip = $"{tooltip}\n{_validationErrorMessage}";
			}
			Tooltip = tooltip;
		}

		#endregion Overrides
	}
}
