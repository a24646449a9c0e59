using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Registry;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  [Collection("Framework model")]
  public class PropertySheetAndDockStateTests
  {
    private class SamplePane : DockPane { }

    private class HelpPane : DockPane
    {
      public int HelpShown;
      protected internal override void OnHelpRequested() => HelpShown++;
    }

    // The framework's help request reaches a dock pane only when the pane offers help.
    [Fact]
    public void RequestHelp_ReachesTheDockPaneOnlyWhenItHasHelp()
    {
      var pane = new HelpPane();
      Assert.False(pane.RequestHelp());
      Assert.Equal(0, pane.HelpShown);

      pane.HasHelp = true;
      Assert.True(pane.RequestHelp());
      Assert.Equal(1, pane.HelpShown);
    }

    // A sheet's pages come from its own configuration, and a later configuration (an add-in) adds
    // pages to it after them.
    [Fact]
    public void PropertySheet_PagesOfTheSheetAndOfLaterConfigurationsInOrder()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Parse(
        @"<ArcGIS><propertySheets><insertSheet id='sample_sheet' caption='Options'>
            <page id='sample_general' className='Sample.GeneralPage' caption='General'><content className='Sample.GeneralView'/></page>
            <page id='sample_display' className='Sample.DisplayPage' caption='Display'/>
          </insertSheet></propertySheets></ArcGIS>"), null);
      Model.CustomizationRegistry.AddConfiguration(XDocument.Parse(
        @"<ArcGIS><propertySheets>
            <updateSheet refID='sample_sheet'><insertPage id='addin_page' className='AddIn.Page' caption='Add-in'/></updateSheet>
            <updateSheet refID='no_such_sheet'><insertPage id='lost_page' className='AddIn.Lost' caption='Lost'/></updateSheet>
          </propertySheets></ArcGIS>"), null);

      var sheet = (PropertySheetRecord)Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePropertySheet, "sample_sheet");

      Assert.Equal("Options", sheet.Caption);
      Assert.Equal(new[] { "sample_general", "sample_display", "addin_page" }, sheet.Pages.Select(p => p.ID));
      Assert.Equal("Sample.GeneralPage", sheet.Pages[0].ClassName);
      Assert.Null(Model.CustomizationRegistry.Find(esriCustomizationRecordType.esriRecTypePropertySheet, "no_such_sheet"));
    }

    // A dock pane that isn't shown is hidden unless it is unpinned to an edge; placing it shows it,
    // hiding it by its state hides it.
    [Fact]
    public void DockState_FollowsShowingHidingAndPlacing()
    {
      var pane = new SamplePane();
      Assert.Equal(DockPaneState.Hidden, pane.DockState);

      pane.DockState = DockPaneState.Floating;
      Assert.True(pane.IsVisible);
      Assert.Equal(DockPaneState.Floating, pane.DockState);

      pane.DockState = DockPaneState.Hidden;
      Assert.False(pane.IsVisible);
      Assert.Equal(DockPaneState.Hidden, pane.DockState);

      pane.DockState = DockPaneState.Unpinned;
      Assert.False(pane.IsVisible);
      Assert.Equal(DockPaneState.Unpinned, pane.DockState);
    }
  }
}
