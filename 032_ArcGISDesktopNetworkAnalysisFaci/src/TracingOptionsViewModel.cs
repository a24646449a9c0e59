/*
 * Options page that edits the maximum trace starting-point count kept in the add-in's user
 * settings. The constructor reads the page's non-public PropertySheet ID by reflection to choose a
 * help topic. InitializeAsync loads the saved count and notifies the view. The property setter
 * marks the page modified, and CommitAsync writes and saves the setting only in that case.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.NetworkAnalysis.Facility.Properties;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class TracingOptionsViewModel : Page
  {
    /// <summary>
    /// Starting value until InitializeAsync replaces it with the stored setting.
    /// </summary>
    private int _maxStartingPointsCount = 10000;
    private string helpID;

    public TracingOptionsViewModel()
    {
      // Each reflection step uses ?., so a missing property or null value leaves pageID null. A
      // null pageID compares unequal and selects the second help topic.
      object internalPage = GetType().GetProperty("PropertySheet", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(this);
      var propertyInfo = internalPage?.GetType().GetProperty("ID",
        System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
      object pageID = propertyInfo?.GetValue(internalPage, null);
      if (object.Equals(pageID,"esri_traceNetwork_optionsPropertySheet"))
        helpID = "120001917";
      else
        helpID = "120001914";
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      _maxStartingPointsCount = global::ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Settings.Default.MaxTraceStartingPointsCount;
      // Needed because the field is assigned directly, bypassing the setter. This refreshes the
      // view while leaving IsModified false after loading.
      NotifyPropertyChanged(() => MaxStartingPointsCount);
    }

    protected override Task CommitAsync()
    {
      if (IsModified)
      {
        global::ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Settings.Default.MaxTraceStartingPointsCount = _maxStartingPointsCount;
        global::ArcGIS.Desktop.NetworkAnalysis.Facility.Properties.Settings.Default.Save();
      }
      // Completes synchronously, since saving the settings is not awaited.
      return Task.FromResult(0);
    }

    public int MaxStartingPointsCount
    {
      get { return _maxStartingPointsCount; }
      set
      {
        if (SetProperty(ref _maxStartingPointsCount, value, () => MaxStartingPointsCount))
          IsModified = true;
      }
    }

    private ICommand _learnMoreCmd;

    /// Returns: relay command
    public ICommand LearnMoreCmd
    {
      get
      {
        // Created on first read and reused afterwards; its can-execute check always returns true.
        return _learnMoreCmd ?? (_learnMoreCmd = new RelayCommand(() =>
        {
          FrameworkApplication.ShowHelpTopic(helpID);
        }, () => true));
      }
    }
  }
}
