/*
 * Lets the user edit an indoors category's filter expression in a query builder that is bound to
 * the category's layer in the active map, then saves the result through the category manager.
 * Initialize seeds the builder from the current expression. After that, the builder's
 * PropertyChanged events set IsValid, IsDirty and the validation messages on the parent pane, and
 * keep UpdatedExpression current. ValidateRunnable allows a run only when the edit is both valid
 * and dirty.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.Controls.QueryBuilder;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
  internal class EditCategoryExpressionViewModel : EditCategoryPropertyBaseViewModel
  {
    /// <summary>
    /// Owned by this view model: replacing it through QueryExpression, or disposing the view model,
    /// unsubscribes and disposes it.
    /// </summary>
    private QueryBuilderExpression _queryExpression;
    private bool _initialized = false;

    #region Constructor
    public EditCategoryExpressionViewModel(CategoryBase item)
      : base(item)
    {
    }

    public override void Dispose()
    {
      base.Dispose();

      if (_queryExpression != null)
        DisposeQueryExpression();
    }
    #endregion

    #region Overrides
    public override void Initialize()
    {
      // The view's Loaded handler calls this every time the view loads, so the flag stops the
      // builder from being rebuilt and subscribed again.
      if (_categoryItem == null || _initialized)
        return;

      base.Initialize();

      ParentVM.Title = ConfigureCategoriesRes.TitleEditExpression;
      ParentVM.UnsavedEditsMessage = ConfigureCategoriesRes.UnsavedEdits_Expression;

      // The builder setup is handed to RunOnUIThread and not awaited, so QueryExpression may not
      // be ready yet when ValidateRunnable runs below.
      InitExpressionBuilder();

      ValidateRunnable();

      _initialized = true;
    }
    #endregion

    #region Query

    private void DisposeQueryExpression()
    {
      if (_queryExpression != null)
      {
        _queryExpression.PropertyChanged -= _queryExpression_PropertyChanged;
        _queryExpression.Dispose();
        _queryExpression = null;
      }
    }

    /// <summary>
    /// The expression the category held when editing began; a Text change that equals it, ignoring
    /// case, leaves the pane state unchanged.
    /// </summary>
    private string PreviousExpression { get; set; } = string.Empty;

    private string UpdatedExpression { get; set; } = string.Empty;

    private void InitExpressionBuilder()
    {
      MapUtilities.RunOnUIThread(async () =>
      {
        _queryExpression = new QueryBuilderExpression();

        var ic = _categoryItem as IndoorsCategory;
        if (ic != null)
        {
          if (MapUtilities.ActiveMap != null)
          {
            PreviousExpression = ic.FilterExpression;

            MapMember mm = MapUtilities.ActiveMap.FindLayer(ic.LayerUri);
            if (mm != null)
            {
              List<object> objList = new List<object>();
              objList.Add(mm);

              // The handler is attached only after initialization and the mode change, so changes
              // raised by those steps don't reach it; changes raised by ApplyEdits do.
              await _queryExpression.InitializeAsync(objList.ToArray(), PreviousExpression, Progressor.None);
              _queryExpression.Mode = QueryBuilderMode.AttributeQuery;
              _queryExpression.PropertyChanged += _queryExpression_PropertyChanged;

              if (!string.IsNullOrEmpty(PreviousExpression))
                await _queryExpression.ApplyEdits(Progressor.None);

              // The builder was assigned to the field directly, which raises no notification, so
              // the view is told here once the builder is ready.
              NotifyPropertyChanged("QueryExpression");
            }
          }
        }
      });
    }

    #endregion

    #region Implements

    public string InstructionalText => CreateCategoryWizardRes.InstructionText_Expression;

    public QueryBuilderExpression QueryExpression { 
      get
      {
        return _queryExpression;
      }
      set
      {
        bool changed = (_queryExpression != value);

        if (changed)
          DisposeQueryExpression();
  
        _queryExpression = value;

        if (changed && _queryExpression != null)
          _queryExpression.PropertyChanged += _queryExpression_PropertyChanged;
      }
    }

    private void _queryExpression_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (_queryExpression != null)
      {
        if (e.PropertyName.Equals("State"))
        {
          ParentVM.IsValid = _queryExpression.IsValid;

          if (ParentVM.IsValid)
          {
            // A state the builder calls valid can still be rejected: "Floor =" ends with "=" and
            // "Name = ''" ends with "''", so both set IsValid to false.
            if (_queryExpression.Text.Trim().EndsWith("=")
              || _queryExpression.Text.Trim().EndsWith("''"))
              ParentVM.IsValid = false;
          }

          if (ParentVM.IsValid)
          {
            ClearValidationMessage();
            UpdatedExpression = _queryExpression.Text;
          }
          else
          {
            ParentVM.ValidationMessage = CreateCategoryWizardRes.InvalidExpression;
            ShowValidationMessage(ValidationMessageType.Error, ParentVM.ValidationMessage);
          }
        }
        else if (e.PropertyName.Equals("Text") && string.IsNullOrEmpty(_queryExpression.Text))
        {
          // A cleared builder counts as a valid, dirty edit, and it saves an empty expression.
          ParentVM.IsDirty = true;
          ParentVM.IsValid = true;
          ClearValidationMessage();
          UpdatedExpression = string.Empty;
        }
        else if (e.PropertyName.Equals("Text") && !PreviousExpression.Equals(_queryExpression.Text, StringComparison.InvariantCultureIgnoreCase))
        {
          // A changed text stays invalid until the builder's next State change confirms it, so the
          // pane can't run on an unchecked expression.
          ParentVM.IsDirty = true;
          ParentVM.IsValid = false;
          ParentVM.ValidationMessage = CreateCategoryWizardRes.ValidateExpression;
          ShowValidationMessage(ValidationMessageType.Info, ParentVM.ValidationMessage);
        }
      }

      ValidateRunnable();
    }

    public override async Task<bool> ExecuteAsync()
    {
      try
      { 
        var ic = _categoryItem as IndoorsCategory;
        await CategoryManager.GetCategoryManager().UpdateExpressionAsync(ic.Id, UpdatedExpression);
      }
      catch (Exception exc)
      {
        Logger.Error(exc);
        return false;
      }

      return true;
    }

    public override bool ValidateRunnable()
    {
      ParentVM.IsRunnable = ParentVM.IsValid && ParentVM.IsDirty;

      return ParentVM.IsRunnable;
    }
    #endregion
  }
}
