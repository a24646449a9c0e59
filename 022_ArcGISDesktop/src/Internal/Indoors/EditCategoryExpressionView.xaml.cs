/*
 * Edits an Indoors category's filter expression through a query builder. The view's constructor
 * sets the view model as DataContext, and its Loaded handler calls Initialize. The view model then
 * sets the parent pane's titles and builds a QueryBuilderExpression on the UI thread for the
 * category's layer. Its PropertyChanged handler turns the builder's State and Text changes into
 * IsValid, IsDirty, IsRunnable and messages on ParentVM. ExecuteAsync saves the last accepted text
 * through CategoryManager.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Indoors;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ArcGIS.Desktop.Internal.Indoors
{
  /// <summary>
  /// Interaction logic for EditCategoryExpressionView.xaml
  /// </summary>
  internal partial class EditCategoryExpressionView : EditCategoryPropertyBaseView
  {
    public EditCategoryExpressionView()
    {
      InitializeComponent();
    }

    public EditCategoryExpressionView(ref EditCategoryExpressionViewModel viewModel) : this()
    {
      this.DataContext = viewModel;
    }

    /// <summary>
    /// Loaded can fire more than once in WPF; Initialize guards against running twice.
    /// </summary>
    void EditCategoryExpressionView_Loaded(object sender, RoutedEventArgs e)
    {
      var viewModel = this.DataContext as EditCategoryPropertyBaseViewModel;

      if (viewModel != null)
      {
        viewModel.Initialize();
      }
    }
  }

  internal class EditCategoryExpressionViewModel : EditCategoryPropertyBaseViewModel
  {
    private QueryBuilderExpression _queryExpression;
    /// <summary>
    /// The expression the category had when editing started; text that matches it, ignoring case,
    /// is not treated as a change.
    /// </summary>
    private string PreviousExpression { get; set; } = string.Empty;
    /// <summary>
    /// The text that ExecuteAsync saves. It is set only when the builder reports a valid state or
    /// when the text is cleared.
    /// </summary>
    private string UpdatedExpression { get; set; } = string.Empty;
    private bool _initialized;

    public EditCategoryExpressionViewModel(CategoryBase item) : base(item)
    {

    }

    /// <summary>
    /// The base is disposed first; then the query builder is unhooked and disposed.
    /// </summary>
    public override void Dispose()
    {
      base.Dispose();

      if (this._queryExpression != null)
      {
        DisposeQueryExpression();
      }
    }

    /// <summary>
    /// Does nothing when no category is set or when it has already run; it needs ParentVM to be set
    /// first, because it writes the title and the unsaved-edits message there.
    /// </summary>
    public override void Initialize()
    {
      if (this._categoryItem == null || this._initialized)
      {
        return;
      }

      base.Initialize();
      
      this.ParentVM.Title = ConfigureCategoriesRes.TitleEditExpression;
      this.ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_Expression;

      InitExpressionBuilder();
			ValidateRunnable();

			this._initialized = true;
    }

    /// <summary>
    /// The handler is detached before Dispose, and the field is nulled, so a second call does
    /// nothing.
    /// </summary>
    private void DisposeQueryExpression()
    {
      if (this._queryExpression != null)
      {
        this._queryExpression.PropertyChanged -= _queryExpression_PropertyChanged;
        this._queryExpression.Dispose();
        this._queryExpression = null;
      }
    }

    /// <summary>
    /// The builder is created even when no category, map or layer is found. In that case it is not
    /// initialized, not hooked and not announced.
    /// </summary>
    private void InitExpressionBuilder()
    {
      MapUtilities.RunOnUIThread(async () =>
      {
        this._queryExpression = new QueryBuilderExpression();

        var category = this._categoryItem as IndoorsCategory;
        if (category != null && MapUtilities.ActiveMap != null)
        {
          PreviousExpression = category.FilterExpression;

          var layers = new List<object>();
          // A category with a map service URL and a layer id other than -1 takes its layer from
          // the shared layer cache; otherwise the layer is searched for in the active map by URI.
          if (!String.IsNullOrEmpty(category.MapServiceLayerUrl) && (category.MapServiceLayerId != -1))
          {
						var indoorsCategoryLayer = IndoorsModule.LayersCache.FindCachedLayer(category.LayerUri);
						if (indoorsCategoryLayer != null)
						{
							layers.Add(indoorsCategoryLayer.Layer);
						}
					}
          else
          {
            var mapMember = MapUtilities.ActiveMap.FindLayer(category.LayerUri, true);
            if (mapMember != null)
            {
              layers.Add(mapMember);
            }
          }

          if (layers.Count > 0)
          {
            await this._queryExpression.InitializeAsync(layers.ToArray(), PreviousExpression, Progressor.None, false);
            this._queryExpression.Mode = QueryBuilderMode.WhereClause;
            // The handler is attached after InitializeAsync, so loading the existing expression is
            // not handled as a user edit.
            this._queryExpression.PropertyChanged += _queryExpression_PropertyChanged;

            if (!string.IsNullOrEmpty(PreviousExpression))
            {
              // ApplyEdits runs after the handler is attached, so any State change it raises
              // reaches the validation handler.
              await this._queryExpression.ApplyEdits(Progressor.None);
            }

            this.NotifyPropertyChanged("QueryExpression");
          }
        }
      });
    }

    public string InstructionalText
    {
      get
      {
        return CreateCategoryWizardRes.InstructionText_Expression;
      }
    }

    public QueryBuilderExpression QueryExpression
    {
      get
      {
        return this._queryExpression;
      }
      set
      {
        // The old builder is disposed only when a different one is assigned; assigning the same
        // instance keeps its single subscription.
        bool reset = this._queryExpression != value;

        if (reset)
        {
          this.DisposeQueryExpression();
        }

        this._queryExpression = value;

        if (reset && this._queryExpression != null)
        {
          this._queryExpression.PropertyChanged += _queryExpression_PropertyChanged;
        }
      }
    }

    private void _queryExpression_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (this._queryExpression != null)
      {
        // find out if we have valid expression & invalid messages
        if (e.PropertyName.Equals("State"))
        {
          // The builder's own verdict is taken first and then tightened. Text ending in "=" or
          // "''" after trimming is rejected; for example, "NAME =" and "TYPE = ''" both give
          // IsValid false.
          ParentVM.IsValid = this._queryExpression.IsValid;

          if (ParentVM.IsValid)
          {
            if (this._queryExpression.Text.Trim().EndsWith("=") || this._queryExpression.Text.Trim().EndsWith("''"))
            {
              ParentVM.IsValid = false;
            }
          }

          if (ParentVM.IsValid)
          {
            ClearValidationMessage();
            // Only text that passed validation is kept for saving.
            this.UpdatedExpression = this._queryExpression.Text;
          }
          else
          {
            ParentVM.ValidationMessage = CreateCategoryWizardRes.InvalidExpression;
            ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
          }
        }
        else if (e.PropertyName.Equals("Text") && string.IsNullOrEmpty(this._queryExpression.Text))
        {
          // A cleared expression counts as a valid change, and an empty string is what gets saved.
          ParentVM.IsDirty = true;
          ParentVM.IsValid = true;
          ClearValidationMessage();
          this.UpdatedExpression = string.Empty;
        }

        else if (e.PropertyName.Equals("Text") && !this.PreviousExpression.Equals(this._queryExpression.Text, StringComparison.InvariantCultureIgnoreCase))
        {
          ParentVM.IsDirty = true;
          ParentVM.IsValid = false;
          ParentVM.ValidationMessage = CreateCategoryWizardRes.ValidateExpression;
          ShowValidationMessage(ValidationMessageType.Info, ParentVM.ValidationMessage);
        }
      }

      // This runs for every property change, so IsRunnable always follows the latest IsValid and
      // IsDirty.
      ValidateRunnable();
    }

    /// <summary>
    /// Any exception is logged and reported as false, so callers keep the editor open.
    /// </summary>
    public override async Task<bool> ExecuteAsync()
    {
      try
      {
        var category = this._categoryItem as IndoorsCategory;
        await CategoryManager.GetCategoryManager().UpdateExpressionAsync(category.Id, this.UpdatedExpression);
      }
      catch (Exception ex)
      {
        Logger.Error(ex);

        return false;
      }

      return true;
    }

    public override bool ValidateRunnable()
    {
      // An edit is runnable only when it is both valid and dirty; a valid but untouched expression
      // gives false.
      ParentVM.IsRunnable = ParentVM.IsValid && ParentVM.IsDirty;
      return ParentVM.IsRunnable;
    }
  }
}
