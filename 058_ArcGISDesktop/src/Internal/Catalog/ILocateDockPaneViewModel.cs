/*
 * Declares the locate dock pane's view-model contract: the locator list with a current index,
 * field set-up for a provider, and updates to provider settings. It also declares per-provider
 * path, index and usage flags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.Locate;

namespace ArcGIS.Desktop.Internal.Catalog
{
  public interface ILocateDockPaneViewModel
  {
    bool IsFeatureService(string uri);

    /// <summary>
    /// SetFromUI and IsFromUI form a setter and getter pair for a single flag.
    /// </summary>
    void SetFromUI(bool fromUI);
    bool IsFromUI();

    List<LocateProviderSettings> AvailableLocators { get; set; }

    int CurIndex { get; set; }

    Task<List<IFieldDescription>> InitializeFields(IFindProvider provider, bool addingNew);

    void ResetSuggestions();

    Task UpdateProvidersSettingsAsync(string findProviderPath, string propertyType, string propertyValue);

    Task LocatorsChangedAsync(IFindProvider fp = null, String action = "");
  }

  public interface ILocateProviderSettings
  {
    string ProviderPath { get; set; }
    int Index { get; set; }

    bool UseProvider { get; set; }
    bool UseSuggestions { get; set; }
  }
}
