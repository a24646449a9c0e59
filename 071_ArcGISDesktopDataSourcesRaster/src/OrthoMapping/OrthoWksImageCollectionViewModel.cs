/*
 * Drives a wizard page that shows the image collection properties subpage matching the wizard
 * data's collection type: drone, satellite, aerial scanned or aerial digital. Subpages are cached
 * by type and created on first use, so returning to a type reuses its page and its edits. When
 * wizard data changes, the active subpage is swapped before it is notified, and the page's help
 * context is picked from the workspace type. Subpage validity flows into this page's IsValid
 * through the callback given at initialization.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;

using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
  internal class OrthoWksImageCollectionViewModel : OrthoWksProviderBase
  {
    /// <summary>
    /// The drone page is active by default until wizard data selects another type.
    /// </summary>
    public IContentProviderSubPage ImageCollectionPropertiesVM { get; private set; } = new DroneImageCollectionViewModel();

    private Internal.DesktopService.esriOrthoWksType _currWksType;
    /// <summary>
    /// Slots stay empty until a page is swapped out, so a type's page is created the first time
    /// that type is selected.
    /// </summary>
    private readonly Dictionary<Internal.DesktopService.esriOrthoWksType, IContentProviderSubPage> _imgCollectionPages =
      new Dictionary<Internal.DesktopService.esriOrthoWksType, IContentProviderSubPage>()
      {
        { Internal.DesktopService.esriOrthoWksType.Drone, null },
        { Internal.DesktopService.esriOrthoWksType.Satellite, null },
        { Internal.DesktopService.esriOrthoWksType.AerialDigital, null },
        { Internal.DesktopService.esriOrthoWksType.AerialScanned, null }
      };

    public OrthoWksImageCollectionViewModel(IWizard host) : base(host, "OrthoWksImageCollectionViewModel",
      OrthoMappingResources.WorkspaceImageCollectionPageTitle)
		{
      CanScroll = false;
			Applies = true;
      IsValid = false;
		}

    public override async Task InitializeAsync()
    {
      await ImageCollectionPropertiesVM.InitializeAsync(this, OnSubPageStateChanged);

      await base.InitializeAsync();
    }

    public override async Task UninitializeAsync()
    {
      // Uninitializes every cached subpage and the visible one.
      foreach (IContentProviderSubPage collectionVM in _imgCollectionPages.Values)
      {
        if (collectionVM != null)
          await collectionVM.UninitializeAsync();
      }

      // The active page is uninitialized here only if it never entered the cache, so the loop and
      // this line do not both uninitialize it.
      if (ImageCollectionPropertiesVM != null && !_imgCollectionPages.ContainsValue(ImageCollectionPropertiesVM))
        await ImageCollectionPropertiesVM.UninitializeAsync();

      await base.UninitializeAsync();
    }

    public override async void OnWizardDataChanged()
    {
      await SetActiveCollectionPageAsync();

      ImageCollectionPropertiesVM?.OnWizardDataChanged();

      Applies = !OWCWizardData.ImportAndUsePreparedData;

      // Reality workspaces get one help context ID, and every other workspace type gets the other.
      HelpContextID = OWCWizardData.WorkspaceType == Internal.DesktopService.esriImageMappingWksType.Reality
        ? "120004087" : "120001198";
    }

    private void OnSubPageStateChanged(string name, object arg)
    {
      if (name == "IsValid")
        IsValid = (bool)arg;
    }

    private async Task SetActiveCollectionPageAsync()
    {
      try
      {
        if (OWCWizardData == null || _imgCollectionPages == null)
          return;

        if (_currWksType == OWCWizardData.ImageCollectionType) // no change
          return;

        // cache subpage first time it is retrieved (esp. useful when a workspace is opened after wizard has been initialized)
        if (_imgCollectionPages[_currWksType] == null)
        {
          // The slot is chosen from the active page's runtime type, and for aerial pages from
          // IsScannedType, rather than from _currWksType, so the page is stored under the type it
          // actually serves.
          if (ImageCollectionPropertiesVM is DroneImageCollectionViewModel)
            _imgCollectionPages[Internal.DesktopService.esriOrthoWksType.Drone] = ImageCollectionPropertiesVM;
          else if (ImageCollectionPropertiesVM is SatelliteImageCollectionViewModel)
            _imgCollectionPages[Internal.DesktopService.esriOrthoWksType.Satellite] = ImageCollectionPropertiesVM;
          else if (ImageCollectionPropertiesVM is AerialImageCollectionViewModel)
          {
            if ((ImageCollectionPropertiesVM as AerialImageCollectionViewModel).IsScannedType())
              _imgCollectionPages[Internal.DesktopService.esriOrthoWksType.AerialScanned] = ImageCollectionPropertiesVM;
            else
              _imgCollectionPages[Internal.DesktopService.esriOrthoWksType.AerialDigital] = ImageCollectionPropertiesVM;
          }
        }

        // get new page
        _imgCollectionPages.TryGetValue(OWCWizardData.ImageCollectionType, out IContentProviderSubPage collectionVM);
        if (collectionVM == null)
        {
          switch (OWCWizardData.ImageCollectionType)
          {
            case Internal.DesktopService.esriOrthoWksType.Drone:
              collectionVM = new DroneImageCollectionViewModel();
              break;
            case Internal.DesktopService.esriOrthoWksType.Satellite:
              collectionVM = new SatelliteImageCollectionViewModel();
              break;
            case Internal.DesktopService.esriOrthoWksType.AerialScanned:
              collectionVM = new AerialImageCollectionViewModel(Internal.DesktopService.esriOrthoWksType.AerialScanned);
              break;
            case Internal.DesktopService.esriOrthoWksType.AerialDigital:
              collectionVM = new AerialImageCollectionViewModel(Internal.DesktopService.esriOrthoWksType.AerialDigital);
              break;
          }
        }

        // Before this page is initialized, the new page is only made active, and InitializeAsync
        // later initializes it; a dirty page keeps its edits and skips reinitialization.
        if (IsInitialized && !collectionVM.IsDirty) // reset to the default as it will be repopulated by OnWizardDataChanged()
          await collectionVM.InitializeAsync(this,  OnSubPageStateChanged);

        ImageCollectionPropertiesVM = collectionVM;

        _currWksType = OWCWizardData.ImageCollectionType;
      }
      catch (Exception ex)
      {
        // Failures are only traced, and because the assignments above come last, a failed swap
        // leaves the previous page and type active.
        Trace.WriteLine(ex.Message);
      }
    }
  }
}
