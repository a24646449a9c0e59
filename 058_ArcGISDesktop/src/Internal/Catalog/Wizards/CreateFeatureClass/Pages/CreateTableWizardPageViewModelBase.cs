/*
 * Base view model for pages of the create-feature-class and create-table wizards. It watches its
 * own PropertyChanged and, when IsCurrentPage turns true, records itself as CurrentPage on the
 * wizard model held in Data. The feature-class properties read straight through
 * FeatureClassWizardContent, so they need Data to be a CreateFeatureClassWizardModel. The
 * clipboard members and the validation tooltip hook are empty defaults for subclasses to override.
 */
using System.ComponentModel;
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Catalog.Wizards.CreateTable;
using Utilities = ArcGIS.Desktop.Internal.Mapping.Utilities;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.CreateFeatureClass.Pages
{
  public class CreateTableWizardPageViewModelBase : WizardPage
  {
    #region variables

    private bool _isPageValid = false;
    private bool _showFeatureClassProperties = false;

    #endregion

    public CreateTableWizardPageViewModelBase()
    {
      this.PropertyChanged += WizardPage_PropertyChanged;
    }

    /// <summary>
    /// The sender is this page, since the constructor subscribes the page to its own event.
    /// </summary>
    void WizardPage_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      CreateTableWizardPageViewModelBase viewModel = sender as CreateTableWizardPageViewModelBase;
      // Changes with no property name are ignored. Past this guard, Data must be a
      // CreateStandaloneTableWizardModel, or the assignment below throws when the page becomes
      // current.
      if (viewModel == null || e == null || string.IsNullOrEmpty(e.PropertyName)) return;

      // Only the current page is recorded, in the table model that both wizards' models are.
      if (e.PropertyName == Utilities.GetPropertyName<bool>(() => viewModel.IsCurrentPage) && viewModel.IsCurrentPage)
        TableWizardContent.CurrentPage = this;
    }

    #region properties

    /// <summary>
    /// Both content properties cast the same Data object and return null when it is not of that
    /// type.
    /// </summary>
    public CreateFeatureClassWizardModel FeatureClassWizardContent
    {
      get
      { return Data as CreateFeatureClassWizardModel; }
    }


    public CreateStandaloneTableWizardModel TableWizardContent
    {
      get { return Data as CreateStandaloneTableWizardModel; }
    }


    public bool ShowFeatureClassProperties
    {
      get { return _showFeatureClassProperties; }
      set { SetProperty(ref _showFeatureClassProperties, value, () => ShowFeatureClassProperties); }
    }

    /// <summary>
    /// Gets or sets whether the page is valid.
    /// </summary>
    /// <value>
    /// True if the page is valid.
    /// </value>
    public override bool IsValid
    {
      get { return _isPageValid; }
      set
      {
        // The tooltip is refreshed only when SetProperty reports that the value changed, so
        // setting the same validity again does nothing.
        if (SetProperty(ref _isPageValid, value, () => IsValid))
          SetValidationToolTip();
      }
    }

    public string XYUnits
    {
      get
      {
        return FeatureClassWizardContent.XYUnits;
      }
    }

    public string ZUnits
    {
      get
      {
        return FeatureClassWizardContent.ZUnits;
      }
    }

    public bool ShowMValueContent
    {
      get
      {
        return FeatureClassWizardContent.HasMValues;
      }
    }

    public bool ShowZValueContent
    {
      get
      {
        return FeatureClassWizardContent.HasZValues;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Each clipboard query returns false and each clipboard action does nothing until a subclass
    /// overrides it.
    /// </summary>
    public virtual bool CanCopy()
    {
      return false;
    }

    public virtual bool CanCut()
    {
      return false;
    }

    public virtual bool CanDelete()
    {
      return false;
    }

    public virtual bool CanPaste()
    {
      return false;
    }

    public virtual void Copy()
    { }

    public virtual void Cut()
    { }

    public virtual void Delete()
    { }

    public virtual void Paste()
    { }

    #endregion

    protected virtual void SetValidationToolTip() { }
  }
}
