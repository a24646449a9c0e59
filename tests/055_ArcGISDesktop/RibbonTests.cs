using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Representations;
using ArcGIS.Desktop.Internal.Framework.Ribbon;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  [Collection("Framework model")]
  public class RibbonTests
  {
    public class SaveButton : ArcGIS.Desktop.Framework.Contracts.Button
    {
      public static int Clicks;

      protected internal override void OnClick() => Clicks++;
    }

    public class EditModule : ArcGIS.Desktop.Framework.Contracts.Module
    {
      public static int Started;

      protected internal override bool Initialize()
      {
        Started++;
        return true;
      }
    }

    // The first configuration: a home tab with one group (a button and a split button of two
    // commands, then a command no configuration declares) and a contextual tab.
    private const string Core =
      "<ArcGIS><modules><insertModule id=\"core_module\" className=\"none\">" +
      "<tabs><tab id=\"core_homeTab\" caption=\"Home\"><group refID=\"core_projectGroup\"/></tab>" +
      "<tab id=\"core_previewTab\" condition=\"core_previewCondition\"><group refID=\"core_projectGroup\"/></tab></tabs>" +
      "<groups><group id=\"core_projectGroup\" caption=\"Project\"><button refID=\"core_saveButton\"/><splitButton refID=\"core_openSplit\"/><button refID=\"core_notDeclared\"/></group></groups>" +
      "<controls><button id=\"core_saveButton\" className=\"{0}\" caption=\"Save\"/><button id=\"core_openButton\" className=\"{0}\"/><tool id=\"core_openTool\" className=\"{0}\"/></controls>" +
      "<splitButtons><splitButton id=\"core_openSplit\"><button refID=\"core_openButton\"/><tool refID=\"core_openTool\"/></splitButton></splitButtons>" +
      "</insertModule></modules>" +
      "<conditions><insertCondition id=\"core_previewCondition\"><state id=\"core_previewState\"/></insertCondition></conditions></ArcGIS>";

    // The second configuration: its own group, which it adds to the first's home tab, with a command of its module.
    private const string Editing =
      "<ArcGIS><modules><insertModule id=\"edit_module\" className=\"{1}\">" +
      "<groups><group id=\"edit_group\"><button refID=\"edit_saveEditsButton\"/></group></groups>" +
      "<controls><button id=\"edit_saveEditsButton\" className=\"{0}\"/></controls></insertModule>" +
      "<updateModule refID=\"core_module\"><tabs><updateTab refID=\"core_homeTab\"><insertGroup refID=\"edit_group\"/></updateTab></tabs></updateModule>" +
      "</modules></ArcGIS>";

    private static XDocument Configuration(string text) =>
      XDocument.Parse(string.Format(text, typeof(SaveButton).FullName, typeof(EditModule).FullName));

    // Two configurations make the ribbon's tabs, groups and controls in their order; the second's
    // group lands on the first's tab, and its command, run from its control, starts its module.
    [Fact]
    public void TwoConfigurations_GiveTheRibbonsTabsGroupsAndControlsInOrder()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(Configuration(Core), null);
      Model.CustomizationRegistry.AddConfiguration(Configuration(Editing), null);

      var tabs = new TabManager().Load();

      Assert.Equal(new[] { "core_homeTab", "core_previewTab" }, tabs.Select(t => t.ID));
      TabRepresentation home = tabs[0];
      Assert.Equal("Home", home.Caption);
      Assert.Equal(new[] { "core_projectGroup", "edit_group" }, home.Groups.Select(g => g.ID));
      Assert.Equal(new[] { "core_saveButton", "core_openSplit" }, home.Groups[0].Items.Select(c => c.ID));
      var split = Assert.IsType<CommandRepresentationContainer>(home.Groups[0].Items[1]);
      Assert.Equal(new[] { "core_openButton", "core_openTool" }, split.Items.Select(c => c.ID));

      EditModule.Started = 0;
      SaveButton.Clicks = 0;
      string editCommand = home.Groups[1].Items.Single().ID;
      Assert.True(Model.ExecuteCommand(editCommand));
      Assert.Equal(1, SaveButton.Clicks);
      Assert.Equal(1, EditModule.Started);
      // A split button holds other commands: it has no plug-in of its own.
      Assert.Null(Model.GetPlugInWrapper("core_openSplit"));
    }

    // A contextual tab shows only while its condition is true.
    [Fact]
    public void ContextualTab_FollowsItsCondition()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(Configuration(Core), null);
      var manager = new TabManager();
      TabRepresentation home = manager.Load()[0], preview = manager.Tabs[1];

      Assert.False(manager.IsShown(preview));
      Model.State.Activate("core_previewState");
      Assert.True(manager.IsShown(preview));
      Model.State.Deactivate("core_previewState");
      Assert.False(manager.IsShown(preview));
      Assert.True(manager.IsShown(home));
    }
  }
}
