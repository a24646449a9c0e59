/*
 * Exercises the framework's published events and helper services. Pane, window and tool change
 * events, the cancellable application-closing event, the notification list, help addresses, the
 * customization writer and the custom spelling dictionary are each checked. Configure resets the
 * shared model and registers one module with two tools, a pane and a dock pane, so each test
 * starts from the same registry. Each subscription is removed in a finally block so later tests in
 * the collection don't hear stale handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.DAML;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  /// <summary>
  /// Shares the collection with the other model tests, so xUnit runs them one after another against
  /// the single model.
  /// </summary>
  [Collection("Framework model")]
  public class EventsAndNotificationsTests
  {
    internal class EventPane : Pane
    {
      public EventPane(string caption) { Caption = caption; }
    }

    internal class EventTool : Tool
    {
    }

    internal class ClosingModule : Module
    {
      /// <summary>
      /// Static so the test can count unloads of the instance the model creates; the closing test
      /// zeroes it before use.
      /// </summary>
      public static int Unloaded;

      /// <summary>
      /// Called when shutdown unloads the module, so Unloaded tells whether closing went through.
      /// </summary>
      protected internal override void Uninitialize() => Unloaded++;
    }

    internal class EventDockPane : DockPane
    {
    }

    /// <summary>
    /// Resets the model before adding the configuration, so no pane, tool or module from an earlier
    /// test is active when a test begins.
    /// </summary>
    private static void Configure()
    {
      Model.Reset();
      // Class names are the nested types' full names, so the configuration resolves to these test
      // types.
      string Name<T>() => typeof(T).FullName;
      Model.CustomizationRegistry.AddConfiguration(XDocument.Parse($@"
<ArcGIS>
  <modules>
    <insertModule id='events_module' className='{Name<ClosingModule>()}'>
      <controls>
        <tool id='events_tool_a' className='{Name<EventTool>()}'/>
        <tool id='events_tool_b' className='{Name<EventTool>()}'/>
      </controls>
      <panes><pane id='events_pane' className='{Name<EventPane>()}'/></panes>
      <dockPanes><dockPane id='events_dock' className='{Name<EventDockPane>()}'/></dockPanes>
    </insertModule>
  </modules>
</ArcGIS>"), null);
    }

    [Fact]
    public void PaneEvents_TellSubscribersOfTheIncomingAndOutgoingPaneAndTheActiveWindow()
    {
      Configure();
      var heard = new List<string>();
      string Caption(Pane p) => p?.Caption ?? "none";
      // Each handler logs outgoing>incoming captions, with none for null, so the expected list
      // pins the exact order of events.
      SubscriptionToken changing = ActivePaneChangingEvent.Subscribe(e => heard.Add($"changing {Caption(e.OutgoingPane)}>{Caption(e.IncomingPane)}"), true);
      SubscriptionToken changed = ActivePaneChangedEvent.Subscribe(e => heard.Add($"changed {Caption(e.OutgoingPane)}>{Caption(e.IncomingPane)}"), true);
      // A window that is neither null nor a Pane is logged as dock; only the dock pane is
      // activated that way here.
      SubscriptionToken window = ActiveWindowChangedEvent.Subscribe(e => heard.Add("window " + ((e.Window as Pane)?.Caption ?? (e.Window == null ? "none" : "dock"))), true);
      try
      {
        Pane map = Model.Panes.Create("events_pane", "Map");
        Pane layout = Model.Panes.Create("events_pane", "Layout");
        // Closing the active Layout raises changing Layout>none, then changing none>Map as Map is
        // reactivated, with no changed Layout>none between them.
        layout.Close();
        map.Close();
        // Activating a dock pane raises only the window event; no pane event is heard, since no
        // pane was active.
        Model.DockPaneManager.Find("events_dock").Activate();

        Assert.Equal(new[]
        {
          "changing none>Map", "changed none>Map", "window Map",
          "changing Map>Layout", "changed Map>Layout", "window Layout",
          "changing Layout>none", "changing none>Map", "changed none>Map", "window Map",
          "changing Map>none", "changed Map>none", "window none",
          "window dock",
        }, heard);
        // The active window is now the dock pane, not a Pane.
        Assert.IsType<EventDockPane>(Model.ActiveWindow);
      }
      finally
      {
        ActivePaneChangingEvent.Unsubscribe(changing);
        ActivePaneChangedEvent.Unsubscribe(changed);
        ActiveWindowChangedEvent.Unsubscribe(window);
      }

      // After unsubscribing, creating another pane must add nothing, showing all three handlers
      // were detached.
      heard.Clear();
      Model.Panes.Create("events_pane", "Table");
      Assert.Empty(heard);
    }

    [Fact]
    public async Task ActiveToolChanged_GivesThePreviousAndCurrentToolIDs()
    {
      Configure();
      var heard = new List<string>();
      // Kept in a variable because this event is unsubscribed by passing the same delegate rather
      // than a token.
      Action<ToolEventArgs> onTool = e => heard.Add((e.PreviousID ?? "none") + ">" + (e.CurrentID ?? "none"));
      ActiveToolChangedEvent.Subscribe(onTool, true);
      try
      {
        await Model.SetCurrentToolAsync("events_tool_a");
        // Choosing the tool that is already current raises no event: the expected list has no
        // events_tool_a>events_tool_a entry.
        await Model.SetCurrentToolAsync("events_tool_a");
        await Model.SetCurrentToolAsync("events_tool_b");
        // Null clears the current tool, reported with a null CurrentID and logged as none.
        await Model.SetCurrentToolAsync(null);
      }
      finally
      {
        ActiveToolChangedEvent.Unsubscribe(onTool);
      }
      Assert.Equal(new[] { "none>events_tool_a", "events_tool_a>events_tool_b", "events_tool_b>none" }, heard);
    }

    [Fact]
    public async Task ApplicationClosing_ASubscriberThatCancelsKeepsTheModulesLoaded()
    {
      Configure();
      // Loads the module first so shutdown has something to unload; otherwise Unloaded would stay
      // 0 whether or not closing was cancelled.
      Model.FindModule("events_module");
      ClosingModule.Unloaded = 0;
      bool keepOpen = true;
      // The handler yields before setting Cancel, so the first assertion passes only if
      // ShutdownAsync awaits the subscriber's task before reading Cancel.
      SubscriptionToken token = ApplicationClosingEvent.Subscribe(async e =>
      {
        await Task.Yield();
        e.Cancel = keepOpen;
      }, true);
      try
      {
        // Cancelled: ShutdownAsync returns false and Uninitialize is not called.
        Assert.False(await Model.ShutdownAsync());
        Assert.Equal(0, ClosingModule.Unloaded);

        keepOpen = false;
        // With keepOpen false shutdown completes, returns true and uninitializes the module once.
        Assert.True(await Model.ShutdownAsync());
        Assert.Equal(1, ClosingModule.Unloaded);
      }
      finally
      {
        ApplicationClosingEvent.Unsubscribe(token);
      }
    }

    [Fact]
    public void NotificationList_ReplacesByIDAndClearsByGroupAndWithTheProject()
    {
      var manager = new NotificationManager();
      // The static Add, Clear and Remove calls act on the manager made current by Init, which the
      // Same assertion confirms.
      manager.Init();

      NotificationManager.AddNotification(new NotificationItem("a", false, "first", NotificationType.Warning, "details"));
      // Same key a as the first item: it replaces that item instead of adding one, so its title
      // becomes again.
      NotificationManager.AddNotification(new NotificationItem("a", false, "again", NotificationType.Warning));
      NotificationManager.AddNotification(new NotificationItem("g1", false, "sync", "done", null, NotificationType.Information, null));
      NotificationManager.AddNotification(new NotificationItem(key: "app", isApplicationLevel: true, icon: "", title: "update",
        imageSource: null, imageType: NotificationType.Information, onCloseCommand: null, onCloseCommandParamter: null,
        onCloseCommandExecutionContext: null, message: "", dateRaised: DateTime.Now, onClickCommand: null, onClickCommandParameter: null,
        onClickCommandExecutionContext: null, onHyperlinkCommand: null, hideBuiltinBadge: false, helpTopic: null, onHelpTopicClicked: null));

      // Newest first: app, added last, leads, and the replaced a keeps the last place the first a
      // had.
      Assert.Equal(new[] { "app", "g1", "a" }, manager.NotificationItems.Select(i => i.ID));
      Assert.Equal("again", manager.NotificationItems[2].Title);
      Assert.Same(manager, NotificationManager.Current);

      // Removes g1, the item created with sync, and leaves the others.
      NotificationManager.ClearNotifications("sync");
      Assert.Equal(new[] { "app", "a" }, manager.NotificationItems.Select(i => i.ID));

      // Removes every item made with isApplicationLevel false, leaving only app.
      NotificationManager.ClearProjectNotifications();
      Assert.Equal(new[] { "app" }, manager.NotificationItems.Select(i => i.ID));

      NotificationManager.RemoveNotification("app");
      Assert.Empty(manager.NotificationItems);
    }

    private sealed class Help : IConfigurationHelp
    {
      public string WebHelpURL { get; set; }
      public string HelpStartPage { get; set; }
    }

    [Fact]
    public void HelpAddress_IsTheStartPageForHomeAndTheTopicOtherwise()
    {
      var help = new Help { WebHelpURL = "https://help.example/", HelpStartPage = "/start/index.htm" };

      // Home and null both give the web help URL joined to the start page, with the slash at the
      // end of one and the start of the other merged into one.
      Assert.Equal("https://help.example/start/index.htm", Model.GetHelpAddress(help, "home"));
      Assert.Equal("https://help.example/start/index.htm", Model.GetHelpAddress(help, null));
      // Any other topic is appended to the web help URL as it stands.
      Assert.Equal("https://help.example/120001515", Model.GetHelpAddress(help, "120001515"));
      // No help configuration gives no address.
      Assert.Null(Model.GetHelpAddress(null, "home"));
    }

    [Fact]
    public void CustomizationWriter_WritesAnAddInCommandOnceWithItsTooltip()
    {
      var doc = new XDocument(new XElement(XName.Get("ArcGIS", "urn:cfg")));
      var writer = new CustomizationWriter(doc);

      // With no assembly and class name the writer creates nothing and returns null.
      Assert.Null(writer.CreateCustomElement("cmd", "Run", null, null, null, null, null, null, null, null, null));
      writer.CreateCustomElement("cmd", "Run", "s.png", null, "Runs it", "Not now", null, null, null, "AddIn.dll", "AddIn.Run");
      // Same ID again: the single remaining element carries this call's caption and no tooltip
      // element.
      writer.CreateCustomElement("cmd", "Run again", null, null, null, null, null, null, null, "AddIn.dll", "AddIn.Run");

      // Looked up in the root's namespace, so the writer must create its elements there.
      XElement controls = doc.Root.Element(XName.Get("customControls", "urn:cfg"));
      XElement button = Assert.Single(controls.Elements());
      Assert.Equal("Run again", (string)button.Attribute("caption"));
      Assert.Null(button.Element(XName.Get("tooltip", "urn:cfg")));
    }

    [Fact]
    public void SpellingDictionary_AddsOnlyNewWordsAndTellsTheSubscribersWhenItChanged()
    {
      // A new folder for each run, so no earlier dictionary file is found at this path.
      string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "t055_" + Guid.NewGuid().ToString("N"), "custom.lex");
      var dictionary = new ArcGIS.Desktop.Internal.Framework.SpellingHelper(path);
      int changes = 0;
      Action<EventArgs> onChanged = e => changes++;
      DictionaryChangedEvent.Subscribe(onChanged, true);
      try
      {
        dictionary.AddWordsToDictionary(new[] { "geodatabase", "Raster" });
        // GeoDatabase matches geodatabase ignoring case, and the blank and null entries are
        // skipped, so this call adds nothing and raises no event.
        dictionary.AddWordsToDictionary(new[] { "GeoDatabase", " ", null });
        // raster matches Raster; only basemap is new, which raises the second of the two changes.
        dictionary.AddWordsToDictionary(new[] { "raster", "basemap" });
      }
      finally
      {
        DictionaryChangedEvent.Unsubscribe(onChanged);
      }
      // Words keep the casing and order in which each was first added.
      Assert.Equal(new[] { "geodatabase", "Raster", "basemap" }, dictionary.Words);
      Assert.Equal(2, changes);
    }
  }
}
