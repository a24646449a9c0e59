/*
 * Hosts the new-project backstage tab, whose view model builds a NewProjectViewModel the first
 * time it is read.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Drone2Map.Project;

/// <summary>
/// Interaction logic for NewProjectBackstage.xaml
/// </summary>
public partial class NewProjectBackstage : UserControl
{
  public NewProjectBackstage()
  {
    InitializeComponent();
  }
}

internal class NewProjectBackstageViewModel : BackstageTab
{
  private NewProjectViewModel _newProjectVM;
  public NewProjectViewModel NewProjectViewModel 
  {
    get
    {
      // Every later read returns this same instance, so its state persists for the whole life of
      // the tab's view model.
      if (_newProjectVM == null)
        _newProjectVM = new NewProjectViewModel();

      return _newProjectVM;
    }
  }

  public NewProjectBackstageViewModel()
  {
  }
}
