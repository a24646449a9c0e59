using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration.Models;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards.GnToUnMigration
{
  /// <summary>
  /// A page of the geometric network to utility network migration wizard: the wizard's shared model
  /// (the wizard's data), the page's place in the wizard's order, and the page's check, which runs
  /// each time the page becomes the current one.
  /// </summary>
  internal class GnToUnMigrationWizardPageViewModelBase : WizardPage
  {
    public GnToUnMigrationWizardPageViewModelBase()
    {
      PropertyChanged += OnPagePropertyChanged;
    }

    private string _infoMessage;

    /// <summary>A note the page shows (the tables that a drop left out ...); null shows none.</summary>
    public string InfoMessage
    {
      get => _infoMessage;
      set => SetProperty(ref _infoMessage, value);
    }

    /// <summary>The page's place in the wizard's order.</summary>
    public int PageIndex { get; protected set; }

    /// <summary>The model that the wizard's pages share; null until the wizard hands it over.</summary>
    public IGnToUnMigrationWizardModel GnToUnMigrationWizardContent => Data as IGnToUnMigrationWizardModel;

    /// <summary>
    /// The page is valid while none of the networks and tables of the shared model reports a
    /// validation error; pages validate their part of the model first, then call this.
    /// </summary>
    protected virtual void ValidatePage()
    {
      var content = GnToUnMigrationWizardContent;
      if (content == null)
        return;
      IsValid = !(content.Networks?.Any(n => n.HasValidationError) ?? false)
        && !(content.UnTables?.Any(t => t.HasValidationError) ?? false)
        && !(content.StandaloneTables?.Any(t => t.HasValidationError) ?? false);
    }

    private void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(IsCurrentPage) || !IsCurrentPage || GnToUnMigrationWizardContent == null)
        return;
      GnToUnMigrationWizardContent.CurrentPage = this;
      ValidatePage();
    }
  }
}
