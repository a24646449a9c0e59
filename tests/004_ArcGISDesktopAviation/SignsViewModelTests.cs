using System.Collections.ObjectModel;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.ViewModels;
using Xunit;

namespace Tests.ArcGISDesktopAviation
{
  public class SignsViewModelTests
  {
    // Job: a sign message is split into its panels; editing a panel announces the new message, and a text panel
    // left empty makes the sign invalid.
    [Fact]
    public void PanelEditAnnouncesTheNewMessage()
    {
      var signs = new SignsViewModel("Front")
      {
        SignPaneCodeList = new ObservableCollection<SignTypeCVDomain> { new("Location [0]", "0"), new("Direction [4]", "4") }
      };
      signs.SignText = "[0]A[4]B";
      Assert.Equal(2, signs.SignPanes.Count);
      Assert.Equal("Direction [4]", signs.SignPanes[1].SignPaneTypeDescription);

      string announced = null;
      signs.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(SignsViewModel.UpdatedSignText)) announced = signs.UpdatedSignText; };
      signs.SignPanes[1].SignPaneText = "C";
      Assert.Equal("[0]A[4]C", announced);
      Assert.True(signs.IsValid);

      signs.SignPanes[0].SignPaneText = "";
      Assert.False(signs.IsValid);
    }

    // Job: on a direction panel the East and West buttons insert their arrows at the caret.
    [Fact]
    public void EastAndWestButtonsInsertTheirArrows()
    {
      var panel = new SignsPanelViewModel(4, "A", new ObservableCollection<SignTypeCVDomain> { new("Direction [4]", "4") }, "Front")
      {
        CurrentPaneEditText = "A", SelectionStart = 1
      };
      panel.AddEast.Execute(null);
      Assert.Equal("A\u2192", panel.SignPaneText);
      panel.AddWest.Execute(null);
      Assert.Equal("A\u2190", panel.SignPaneText);
    }
  }
}
