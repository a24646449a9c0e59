/*
 * Drives a wizard page that shows one loader options subpage at a time, chosen by the wizard
 * data's image collection type. Subpages are cached by type, so switching back to a type reuses
 * its page and its edits. When wizard data changes, the active subpage is swapped before it is
 * notified. Subpage validity reaches this page's IsValid through the callback given to each
 * subpage's InitializeAsync. Teardown uninitializes every cached page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  class OrthoWksImageCollectionOptionsViewModel : OrthoWksProviderBase
  {
    /// <summary>
    /// Starts as a drone ortho loader page so there is a page to initialize and show before any
    /// wizard data arrives.
    /// </summary>
    public IContentProviderSubPage ImageCollectionLoaderOptionsVM { get; private set; } = new ImageCollectionLoaderOptionsViewModel(
      Internal.DesktopService.esriOrthoWksType.Drone, Internal.DesktopService.esriImageMappingWksType.Ortho);

    /// <summary>
    /// Collection type whose page is currently active; it begins at the enum's default value, so
    /// the first wizard data with a different type triggers a swap.
    /// </summary>
    private Internal.DesktopService.esriOrthoWksType _currWksType;
    /// <summary>
    /// All four collection types start with empty slots; a slot is filled only when its page is
    /// swapped out or at teardown.
    /// </summary>
    private readonly Dictionary<Internal.DesktopService.esriOrthoWksType, IContentProviderSubPage> _loaderOptionsPages =
      new Dictionary<Internal.DesktopService.esriOrthoWksType, IContentProviderSubPage>()
      {
        { Internal.DesktopService.esriOrthoWksType.Drone, null },
        { Internal.DesktopService.esriOrthoWksType.Satellite, null },
        { Internal.DesktopService.esriOrthoWksType.AerialDigital, null },
        { Internal.DesktopService.esriOrthoWksType.AerialScanned, null }
      };


    public OrthoWksImageCollectionOptionsViewModel(IWizard host) : base(host, "OrthoWksImageCollectionOptionsViewModel",
      OrthoMappingResources.WorkspaceImageCollectionSubPage2Title)
		{
      CanScroll = false;
			Applies = true;
      IsValid = false;
		}

    public override async Task InitializeAsync()
    {
      await ImageCollectionLoaderOptionsVM.InitializeAsync(this, OnSubPageStateChanged);

      await base.InitializeAsync();
    }

    public override async Task UninitializeAsync()
    {
      if (_loaderOptionsPages[_currWksType] == null)
        _loaderOptionsPages[_currWksType] = ImageCollectionLoaderOptionsVM;
      foreach (IContentProviderSubPage loaderOptionsVM in _loaderOptionsPages.Values)
      {
        if (loaderOptionsVM != null)
          await loaderOptionsVM.UninitializeAsync();
      }

      await base.UninitializeAsync();
    }

    #region private methods

    public override async void OnWizardDataChanged()
    {
      await SetActiveLoaderOptionsPageAsync();

      ImageCollectionLoaderOptionsVM?.OnWizardDataChanged();

      Applies = !OWCWizardData.ImportAndUsePreparedData;
    }

    private void OnSubPageStateChanged(string name, object arg)
    {
      if (name == "IsValid")
        IsValid = (bool)arg;
    }

    private async Task SetActiveLoaderOptionsPageAsync()
    {
      try
      {
        if (OWCWizardData == null || _loaderOptionsPages == null)
          return;

        if (_currWksType == OWCWizardData.ImageCollectionType) // no change
          return;

        if (_loaderOptionsPages[_currWksType] == null)
          _loaderOptionsPages[_currWksType] = ImageCollectionLoaderOptionsVM;

        _loaderOptionsPages.TryGetValue(OWCWizardData.ImageCollectionType, out IContentProviderSubPage loaderOptionsVM);
        if (loaderOptionsVM == null)
          loaderOptionsVM = new ImageCollectionLoaderOptionsViewModel(OWCWizardData.ImageCollectionType, OWCWizardData.WorkspaceType);

        // Before this page is initialized, the swap only makes the new page active, and
        // InitializeAsync later initializes whichever page is then active; a dirty page keeps its
        // edits and is not reinitialized.
        if (IsInitialized && !loaderOptionsVM.IsDirty) // reset to the default as it will be repopulated by OnWizardDataChanged()
          await loaderOptionsVM.InitializeAsync(this, OnSubPageStateChanged);

        ImageCollectionLoaderOptionsVM = loaderOptionsVM;
        _currWksType = OWCWizardData.ImageCollectionType;
      }
      catch (Exception ex)
      {
        Trace.WriteLine(ex.Message);
      }
    }

    #endregion
  }
}
