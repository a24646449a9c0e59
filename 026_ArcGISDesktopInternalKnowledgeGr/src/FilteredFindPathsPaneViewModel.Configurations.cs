using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>The pane's pending edits saved on request before another configuration comes in, and a configuration asked for by name loaded once it is listed.</summary>
  internal partial class FilteredFindPathsPaneViewModel
  {
    // Counts the removals of the current configuration (investigation events), on the UI thread.
    private int _removingConfigurationCounter;

    /// <summary>The pane follows the investigations' events while it stands (keeping itself alive for them).</summary>
    private void InitializeEvents(bool subscribe)
    {
      if (subscribe == _eventsSubscribed)
        return;
      if (subscribe)
        InvestigationEvent.Subscribe(OnInvestigationStateChanged, true);
      else
        InvestigationEvent.Unsubscribe(OnInvestigationStateChanged);
      _eventsSubscribed = subscribe;
    }

    /// <summary>
    /// The current configuration's changes are saved under its name (in the given investigation, else its own) when the
    /// user says so; the conversion is taken before anything is awaited, so the next configuration can follow at once.
    /// </summary>
    private void HandleConfigurationPersistence(string serviceURI, string cimPath, bool isNewConfiguration, bool selectConfiguration)
    {
      if (_currentConfiguration == null || !_currentConfiguration.HasChanges || _currentConfigurationInfo == null)
        return;
      var answer = ShowModalQuery(Resources.FilteredFindPathsConfigurations, Resources.Ffp_SaveChangesMessage, MessageBoxButton.YesNo, MessageBoxImage.Question);
      if (answer != MessageBoxResult.Yes)
        return;
      _ = PersistConfiguration(string.IsNullOrEmpty(cimPath) ? _currentConfigurationInfo.CimPath : cimPath,
        _currentConfigurationInfo.ConfigurationName, isNewConfiguration, selectConfiguration);
    }

    /// <summary>A configuration asked for by name becomes the current one when the list holds it; until then the request stays pending.</summary>
    private async Task CheckLoadConfigurationRequestAsync()
    {
      string requested = _requestedConfigurationToLoad;
      if (string.IsNullOrEmpty(requested))
        return;
      string investigationPath = _activeInvestigation?.InvestigationCimPath;
      FilteredFindPathsConfigurationInfo info;
      lock (_configurationInfoLock)
      {
        info = _configurationInfos.FirstOrDefault(ci => ci.ConfigurationName == requested && (investigationPath == null || ci.CimPath == investigationPath))
               ?? _configurationInfos.FirstOrDefault(ci => ci.ConfigurationName == requested);
      }
      if (info == null)
        return;
      _requestedConfigurationToLoad = string.Empty;
      await Application.Current.Dispatcher.InvokeAsync(() => CurrentConfigurationInfo = info);
    }
  }
}
