using System.ComponentModel;
using ArcGIS.Desktop.DefenseMapping.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopDefenseMapping
{
  public class TreeViewObjectViewModelTests
  {
    private class NamedItem : INotifyPropertyChanged
    {
      public event PropertyChangedEventHandler PropertyChanged;
      public string Name { get; set; }
      public void RaiseAll() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
    }

    // Fault: a bound item's all-properties notification (null property name) threw in the node's handler
    // instead of refreshing the label from the named property.
    [Fact]
    public void AnAllPropertiesNotificationRefreshesTheLabel()
    {
      var item = new NamedItem { Name = "Bridge" };
      var node = new TreeViewObjectViewModel(null, item, nameof(NamedItem.Name), null);
      Assert.Equal("Bridge", node.DisplayValue);

      item.Name = "Tower";
      item.RaiseAll();
      Assert.Equal("Tower", node.DisplayValue);
    }
  }
}
