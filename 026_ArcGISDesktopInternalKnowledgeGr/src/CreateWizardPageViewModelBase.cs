using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Class to implement default properties and methods for pages shown in the Create Knowledge Graph Wizard
  /// </summary>
  public class CreateWizardPageViewModelBase : WizardPage
  {
    #region Attributes
    /// <summary>
    /// A page starts out assuming a new service until the model's value is copied in.
    /// </summary>
    private bool _isNewService = true;
    #endregion

    #region IsValid
    private bool _isValid;
    public override bool IsValid
    {
      get { return _isValid; }
      set { SetProperty(ref _isValid, value, () => IsValid); }
    }
    #endregion

    #region Constructors
    public CreateWizardPageViewModelBase()
    {
      // Each page listens to its own property changes so it can register itself as the model's
      // current page.
      this.PropertyChanged += WizardPagePropertyChanged;
    }
    #endregion

    #region Properties
    /// <summary>
    /// Get the CreateKnowledgeGraphWizardModel for the wizard pages
    /// </summary>
    public CreateKnowledgeGraphWizardModel WizardDataModel
    {
      get { return Data as CreateKnowledgeGraphWizardModel; }
      internal set
      {
        // Data is only replaced when the framework runs in test mode; otherwise the setter has no
        // effect.
        if (FrameworkApplication.TestMode)
          Data = value;
      }
    }

    /// <summary>
    ///  From a page, you can use this property to check if OfflineServiceDefinition is true or false
    /// </summary>
    public bool OfflineServiceDefinition
    {
      get { return KnowledgeGraphWizardModel.OfflineServiceDefinition; }
    }



    /// <summary>
    /// Get whether the current map item represents an existing service or a new service.
    /// </summary>
    public bool IsNewService
    {
      get { return _isNewService; }
      set { SetProperty(ref _isNewService, value, () => IsNewService); }
    }
    public bool UploadOnline
    {
      get { return KnowledgeGraphWizardModel.UploadOnline; }
    }
    #endregion

    #region Wizard Communication
    /// <summary>
    /// Handles property-changed notification from this or another page
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void WizardPagePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // get the sender and check for null info
      CreateWizardPageViewModelBase viewModel = sender as CreateWizardPageViewModelBase;
      // Notifications without a page sender or property name carry nothing to act on.
      if (viewModel == null || e == null || string.IsNullOrEmpty(e.PropertyName))
        return;

      // is this the current page of the wizard?  Set the current page of the model
      if (e.PropertyName == Utilities.GetPropertyName(() => viewModel.IsCurrentPage) && viewModel.IsCurrentPage)
      {
        // The page whose IsCurrentPage turns true becomes the model's current page, and the model's
        // IsNewService value is copied onto it so the page shows the shared choice.
        KnowledgeGraphWizardModel.CurrentPage = this;
        KnowledgeGraphWizardModel.CurrentPage.IsNewService = KnowledgeGraphWizardModel.IsNewService;
      }
    }



    /// <summary>
    /// Returns the CreateKnowledgeGraphWizardModel for the Create Knowledge Graph wizard
    /// </summary>
    public CreateKnowledgeGraphWizardModel KnowledgeGraphWizardModel
    {
      get { return Data as CreateKnowledgeGraphWizardModel; }
    }

    #endregion

    #region Initialization

    /// <summary>
    /// Overrides the base class to subscribe to RefreshRequested events
    /// </summary>
    protected override void OnInitialize()
    {
      base.OnInitialize();
      // WizardDataModel is assumed to be set by initialization; a page without wizard data would
      // throw here.
      WizardDataModel.RefreshRequested += WizardDataModel_RefreshRequested;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Overrides the Dispose method to unsubscribe from events.
    /// </summary>
    protected override void Dispose()
    {
      base.Dispose();
      // The null check lets a page that never got wizard data be disposed without error.
      if (WizardDataModel != null)
        WizardDataModel.RefreshRequested -= WizardDataModel_RefreshRequested;
    }

    /// <summary>
    /// Fire when the wizard model changes.  Reimplemented in derived classes to update
    /// the current page on such events.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    internal virtual void WizardDataModel_RefreshRequested(object sender, EventArgs e)
    {

    }
    #endregion
  }
}
