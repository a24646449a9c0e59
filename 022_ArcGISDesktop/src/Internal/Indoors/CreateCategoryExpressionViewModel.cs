/*
 * A wizard page view model that edits a category expression through a query builder tied to the
 * wizard's selected layer, and passes the text back to the wizard only while it validates.
 * OnInitialize subscribes to the wizard content's property changes and builds the query
 * expression. A change of selected layer or active map, or a renderer expression different from
 * the one last loaded, rebuilds it. The query expression's State and Text notifications set
 * IsValid, the error message, the tooltip and the wizard's Expression. Dispose removes both
 * subscriptions and disposes the query expression.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.Indoors;

namespace ArcGIS.Desktop.Internal.Indoors
{
	internal class CreateCategoryExpressionViewModel : CreateCategoryWizardPageViewModelBase
	{
		/// <summary>
		/// Renderer expression last loaded into the builder, so a RendererExpression notification
		/// carrying the same text does not trigger a rebuild.
		/// </summary>
		private string PreviousExpression { get; set; } = string.Empty;
		private QueryBuilderExpression _queryExpression;
		private bool _isDisposed;
		private string _validationErrorMessage = string.Empty;

		public CreateCategoryExpressionViewModel()
		{
			IsValid = true;
		}

		protected override void OnInitialize()
		{
			SetValidationToolTip();
			if (CategoryWizardContent != null)
			{
				CategoryWizardContent.PropertyChanged += CategoryWizardContent_PropertyChanged;
			}
			InitExpressionBuilder();
		}

		// The wizard disposes its pages through Dispose() when it closes.
		protected override void Dispose()
		{
			Dispose(true);
		}

		protected void Dispose(bool disposing)
		{
			// Repeated Dispose calls return here and do nothing.
			if (_isDisposed)
				return;

			_isDisposed = true;
			if (disposing && CategoryWizardContent != null)
			{
				CategoryWizardContent.PropertyChanged -= CategoryWizardContent_PropertyChanged;
			}
			if (disposing && _queryExpression != null)
			{
				DisposeQueryExpression();
			}
		}

		private void DisposeQueryExpression()
		{
			if (_queryExpression != null)
			{
				_queryExpression.PropertyChanged -= _queryExpression_PropertyChanged;
				_queryExpression.Dispose();
				_queryExpression = null;
			}
		}

		private void InitExpressionBuilder()
		{
			MapUtilities.RunOnUIThread(async () =>
			{
				// True on a rebuild; such a rebuild calls ApplyEdits after initializing.
				bool expressionChanged = _queryExpression != null;
				if (_queryExpression == null)
				{
					_queryExpression = new QueryBuilderExpression();
				}
				else
				{
					// The handler is detached before Clear so clearing does not run the validation
					// handler.
					_queryExpression.PropertyChanged -= _queryExpression_PropertyChanged;
					_queryExpression.Clear();
				}
				// The page is reset to valid with an empty expression first, so it stays that way
				// when no layer can be found.
				CategoryWizardContent.Expression = string.Empty;
				_validationErrorMessage = string.Empty;
				SetValidationToolTip();
				IsValid = true;

				if (CategoryWizardContent.SelectedLayer != null && MapUtilities.ActiveMap != null)
				{
					var layers = new List<object>();
					// A dynamic service sublayer (URL set and sublayer id not -1) is added as the
					// selected layer itself. Otherwise the layer is looked up by URI in the active
					// map, including nested layers.
					if (!string.IsNullOrEmpty(CategoryWizardContent.DynamicServiceLayerURL) && CategoryWizardContent.DynamicServiceSublayerId != -1)
					{
						await QueuedTask.Run(() =>
						{
							layers.Add(CategoryWizardContent.SelectedLayer);
						});
					}
					else if (MapUtilities.ActiveMap.FindLayer(CategoryWizardContent.SelectedLayer.URI, true) is Layer layer)
					{
						layers.Add(layer);
					}
					if (layers.Count > 0)
					{
						await _queryExpression.InitializeAsync(layers.ToArray(), CategoryWizardContent.RendererExpression, Progressor.None, false);
						_queryExpression.Mode = QueryBuilderMode.Free;
						PreviousExpression = CategoryWizardContent.RendererExpression;
						// Removing before adding leaves exactly one subscription however often
						// this runs.
						_queryExpression.PropertyChanged -= _queryExpression_PropertyChanged;
						_queryExpression.PropertyChanged += _queryExpression_PropertyChanged;

						if (expressionChanged)
						{
							await _queryExpression.ApplyEdits(Progressor.None);
						}
					}
				}
			});
		}

		private void CategoryWizardContent_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var wizardModel = sender as CreateCategoryWizardModel;
			if (wizardModel is null)
			{
				return;
			}
			if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => wizardModel.SelectedLayer) || e.PropertyName == "ActiveMap")
			{
				InitExpressionBuilder();
			}
			else if (e.PropertyName == GenericExtensionMethods.GetPropertyName(() => wizardModel.RendererExpression) &&
				!PreviousExpression.Equals(wizardModel.RendererExpression))
			{
				InitExpressionBuilder();
			}
		}

		private void _queryExpression_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName.Equals("State"))
			{
				// The page is valid only when the builder reports valid and the trimmed text does
				// not end in "="; for example "FLOOR =" is rejected.
				IsValid = _queryExpression != null && _queryExpression.IsValid;
				//ensure the expression does not end with '='
				if (IsValid && _queryExpression.Text.Trim().EndsWith("="))
					IsValid = false;

				if (IsValid)
				{
					_validationErrorMessage = string.Empty;
					CategoryWizardContent.Expression = _queryExpression.Text;
				}
				else
				{
					_validationErrorMessage = Indoors.CreateCategoryWizardRes.InvalidExpression;
					CategoryWizardContent.Expression = string.Empty;
				}
				SetValidationToolTip();
			}
			else if (e.PropertyName.Equals("Text") && string.IsNullOrEmpty(_queryExpression.Text))
			{
				IsValid = true;
				_validationErrorMessage = string.Empty;
				CategoryWizardContent.Expression = string.Empty;
				SetValidationToolTip();
			}
			else if (e.PropertyName.Equals("Text"))
			{
				// Non-empty text is marked invalid here; only a State notification can mark it
				// valid again.
				IsValid = false;
				_validationErrorMessage = Indoors.CreateCategoryWizardRes.InvalidExpression;
				CategoryWizardContent.Expression = string.Empty;
				SetValidationToolTip();
			}
		}

		public string InstructionalText
		{
			get { return Indoors.CreateCategoryWizardRes.InstructionText_Expression; }
		}

		public QueryBuilderExpression QueryExpression
		{
			get { return _queryExpression; }
			set
			{
				// Assigning a different instance disposes and unhooks the old one first; assigning
				// the same instance leaves the subscription unchanged.
				bool changed = _queryExpression != value;
				if (changed)
				{
					DisposeQueryExpression();
				}

				_queryExpression = value;
				if (changed && _queryExpression != null)
				{
					_queryExpression.PropertyChanged += _queryExpression_PropertyChanged;
				}
			}
		}

		public string Error
		{
			get { return string.Empty; }
		}

		protected override void SetValidationToolTip()
		{
			string tooltip = Indoors.CreateCategoryWizardRes.ToolTip_ExpressionPage;
			// When invalid, the error message is appended on a new line under the page tooltip.
			if (!IsValid)
				tooltip += "\n" + _validationErrorMessage;

			Tooltip = tooltip;
		}
	}
}
