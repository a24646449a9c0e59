/*
 * Backstage tab that creates one StartPageVM, passing true, and exposes it for binding.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Text.Json;

namespace ArcGIS.Desktop.Core
{
  internal class LearningResourcesBackstageViewModel : BackstageTab
  {
    private StartPageVM _startPageVM;

    //constructor
    public LearningResourcesBackstageViewModel()
    {
      _startPageVM = new StartPageVM(true);
    }

    public StartPageVM StartPageVM => _startPageVM;
  }

}
