/*
 * Drives the framework model through a test configuration. It covers lazy module creation, command
 * execution through filters, conditions and update state, method-named commands, pane activation
 * and closing, dock panes, tool switching and shutdown. Configure resets the model and every
 * static counter and switch on the nested test types. It then registers one module holding the
 * buttons, four tools, a pane and a dock pane, and a canSave condition built from the projectOpen
 * and readOnly states. The nested types record what the model calls on them, and each test reads
 * that back after driving the model.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.StateManagement;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  // The framework's model is one per process, so these tests run one after another.
  [Collection("Framework model")]
  public class FrameworkModelTests
  {
    /// <summary>
    /// Static counters and switches let a test steer and observe the instance the model creates;
    /// Configure resets them before each test.
    /// </summary>
    internal class TestModule : Module
    {
      public static int Created;
      public static bool Refuse;
      public static bool KeepOpen;
      public static int Uninitialized;
      public readonly List<string> Heard = new List<string>();

      public TestModule() { Created++; }

      /// <summary>
      /// Returning false makes the model discard the module rather than keep it.
      /// </summary>
      protected internal override bool Initialize() => !Refuse;

      /// <summary>
      /// Returning false makes shutdown refuse to close.
      /// </summary>
      protected internal override bool CanUnload() => !KeepOpen;

      protected internal override void Uninitialize() => Uninitialized++;

      /// <summary>
      /// Heard records pane callbacks in order, which the pane test compares against.
      /// </summary>
      protected internal override void OnPaneActivated(Pane pane) => Heard.Add("activated " + pane.Caption);

      protected internal override void OnPaneClosed(Pane pane) => Heard.Add("closed " + pane.Caption);

      /// <summary>
      /// The method named by the test_module_method command.
      /// </summary>
      internal void Refresh() => Heard.Add("refresh");
    }

    internal class SaveButton : Button
    {
      public static int Clicks;
      public static bool Busy;

      /// <summary>
      /// Enabled set here decides whether the command may run; Busy disables it even while canSave
      /// holds.
      /// </summary>
      protected internal override void OnUpdate() => Enabled = !Busy;

      protected internal override void OnClick() => Clicks++;
    }

    /// <summary>
    /// Not a framework control: the configuration names its static Run method, and the instance
    /// property CanRun gates it.
    /// </summary>
    internal class MethodCommands
    {
      public static int Runs;
      public static bool Allowed;

      public bool CanRun => Allowed;

      internal static void Run() => Runs++;
    }

    internal class TestTool : Tool
    {
      public readonly List<bool> Activations = new List<bool>();

      protected internal override Task OnActivateAsync(bool active)
      {
        Activations.Add(active);
        return Task.CompletedTask;
      }
    }

    internal class PaneKeepingTool : TestTool
    {
      /// <summary>
      /// Returning false keeps the tool active as it is when a pane becomes active, so it gets no
      /// extra deactivate and activate calls.
      /// </summary>
      protected internal override bool? OnActivePaneChanged(Pane pane) => false;
    }

    internal class SelfDeactivatingTool : TestTool
    {
      /// <summary>
      /// Switches to test_tool_a from inside its own activation; the test checks that this later
      /// switch is the one that sticks.
      /// </summary>
      protected internal override async Task OnActivateAsync(bool active)
      {
        await base.OnActivateAsync(active);
        if (active)
          await Model.SetCurrentToolAsync("test_tool_a");
      }
    }

    internal class TestPane : Pane
    {
      public TestPane(string caption) { Caption = caption; }
    }

    internal class TestDockPane : DockPane
    {
      public static int Created;

      public TestDockPane() { Created++; }
    }

    private static string Name<T>() => typeof(T).FullName;

    /// <summary>
    /// Every static on the nested types is reset here because they outlive each test, and the next
    /// test reads them from zero.
    /// </summary>
    private static void Configure()
    {
      Model.Reset();
      TestModule.Created = 0;
      TestModule.Refuse = false;
      TestModule.KeepOpen = false;
      TestModule.Uninitialized = 0;
      SaveButton.Clicks = 0;
      SaveButton.Busy = false;
      MethodCommands.Runs = 0;
      MethodCommands.Allowed = true;
      TestDockPane.Created = 0;
      // canSave holds only with projectOpen active and readOnly not; test_tool_b needs mapOpen,
      // which holds only once a test activates it.
      var config = XDocument.Parse($@"
<ArcGIS xmlns='urn:test-config'>
  <conditions>
    <insertCondition id='canSave'>
      <and><state id='projectOpen'/><not><state id='readOnly'/></not></and>
    </insertCondition>
  </conditions>
  <modules>
    <insertModule id='test_module' className='{Name<TestModule>()}'>
      <controls>
        <button id='test_save' className='{Name<SaveButton>()}' caption='Save' condition='canSave'/>
        <button id='test_method' className='{Name<MethodCommands>()}.Run'/>
        <button id='test_module_method' className='{Name<TestModule>()}.Refresh'/>
        <tool id='test_tool_a' className='{Name<TestTool>()}'/>
        <tool id='test_tool_b' className='{Name<TestTool>()}' condition='mapOpen'/>
        <tool id='test_tool_c' className='{Name<PaneKeepingTool>()}'/>
        <tool id='test_tool_d' className='{Name<SelfDeactivatingTool>()}'/>
      </controls>
      <panes><pane id='test_pane' className='{Name<TestPane>()}'/></panes>
      <dockPanes><dockPane id='test_dock' className='{Name<TestDockPane>()}' caption='Contents'/></dockPanes>
    </insertModule>
  </modules>
</ArcGIS>");
      Model.CustomizationRegistry.AddConfiguration(config, null);
    }

    [Fact]
    public void FindModule_CreatesTheConfiguredModuleOnceOnFirstUse()
    {
      Configure();

      // The first call constructs the module and the second returns that same instance, so Created
      // stays 1; an unknown ID gives null.
      Module first = Model.FindModule("test_module");
      Module second = Model.FindModule("test_module");

      Assert.IsType<TestModule>(first);
      Assert.Same(first, second);
      Assert.Equal("test_module", first.ID);
      Assert.Equal(1, TestModule.Created);
      Assert.Null(Model.FindModule("no_such_module"));
    }

    [Fact]
    public void FindModule_DoesNotKeepAModuleThatFailsToStart()
    {
      Configure();
      TestModule.Refuse = true;

      // Initialize returned false, so FindModule gives null and keeps nothing: the next call
      // constructs a second instance, making Created 2.
      Assert.Null(Model.FindModule("test_module"));
      TestModule.Refuse = false;
      Assert.NotNull(Model.FindModule("test_module"));
      Assert.Equal(2, TestModule.Created);
    }

    private class RecordingFilter : CustomizationFilter
    {
      public readonly List<string> Seen = new List<string>();
      public bool Stop;

      protected internal override bool OnExecuteCommand(string ID)
      {
        Seen.Add(ID);
        return !Stop;
      }
    }

    [Fact]
    public void Command_IsSeenByTheRegisteredFiltersBeforeItRunsAndAFilterMayStopIt()
    {
      Configure();
      // projectOpen makes canSave hold, so only the filter decides whether the command runs.
      Model.State.Activate("projectOpen");
      var filter = new RecordingFilter();
      Model.RegisterCustomizationFilter(filter);
      try
      {
        Assert.True(Model.ExecuteCommand("test_save"));
        filter.Stop = true;
        // The filter returns false: ExecuteCommand gives false and OnClick isn't called.
        Assert.False(Model.ExecuteCommand("test_save"));
      }
      finally
      {
        Model.UnregisterCustomizationFilter(filter);
      }
      // After unregistering, the filter is no longer asked: Seen keeps its two entries while
      // Clicks counts the first and last runs.
      Assert.True(Model.ExecuteCommand("test_save"));

      Assert.Equal(new[] { "test_save", "test_save" }, filter.Seen);
      Assert.Equal(2, SaveButton.Clicks);
    }

    // A command whose class name ends with a static method (the geostatistics layer commands) runs it while the class's Can property allows.
    [Fact]
    public void Command_NamingAStaticMethodRunsItWhileItsCanPropertyAllows()
    {
      Configure();

      Assert.True(Model.ExecuteCommand("test_method"));
      MethodCommands.Allowed = false;
      // With CanRun false the static method isn't invoked and ExecuteCommand returns false, so
      // Runs stays 1.
      Assert.False(Model.ExecuteCommand("test_method"));

      Assert.Equal(1, MethodCommands.Runs);
    }

    // A command whose class name ends with a method of a module's class (the defense mapping module's replace-colors
    // methods) runs it on the module that the configuration declares, loading no second one.
    [Fact]
    public void Command_NamingAModulesMethodRunsItOnTheLoadedModule()
    {
      Configure();

      Assert.True(Model.ExecuteCommand("test_module_method"));

      // The command created the module and FindModule returns that same instance, so Created is 1
      // and Heard holds the refresh.
      var module = (TestModule)Model.FindModule("test_module");
      Assert.Equal(new[] { "refresh" }, module.Heard);
      Assert.Equal(1, TestModule.Created);
    }

    [Fact]
    public void Command_RunsOnlyWhileItsConditionHoldsAndItsUpdateAllows()
    {
      Configure();

      // No state yet: canSave fails. Then projectOpen alone lets it run, readOnly fails the not
      // branch, and Busy disables it through OnUpdate, so only one click happens.
      Assert.False(Model.ExecuteCommand("test_save"));
      Model.State.Activate("projectOpen");
      Assert.True(Model.ExecuteCommand("test_save"));
      Model.State.Activate("readOnly");
      Assert.False(Model.ExecuteCommand("test_save"));
      Model.State.Deactivate("readOnly");
      SaveButton.Busy = true;
      Assert.False(Model.ExecuteCommand("test_save"));

      Assert.Equal(1, SaveButton.Clicks);
    }

    [Fact]
    public void Condition_CombinesStatesWithAndOrNot()
    {
      // The insertCondition's two children are or-ed. For b alone, the and holds via or(a,b) with
      // neither c nor d, giving true. For b and d, d fails the not; e is absent. With c and e, the
      // and fails but e holds.
      var condition = new Condition(XElement.Parse(
        "<insertCondition id='c'><and><or><state id='a'/><state id='b'/></or><not><state id='c'/><state id='d'/></not></and><state id='e'/></insertCondition>"));
      // The IDs passed are the active states; every other state is inactive.
      bool Eval(params string[] on) => condition.Evaluate(s => Array.IndexOf(on, s) >= 0);

      Assert.True(Eval("b"));
      Assert.False(Eval("b", "d"));
      Assert.False(Eval());
      Assert.True(Eval("c", "e"));
      // An element other than and, or, not and state makes building or evaluating the condition
      // throw FormatException.
      Assert.Throws<FormatException>(() => new Condition(XElement.Parse("<c><xor/></c>")).Evaluate(s => true));
    }

    [Fact]
    public void Panes_CreateActivatesAndCloseActivatesThePaneOpenedBefore()
    {
      Configure();
      var module = (TestModule)Model.FindModule("test_module");

      Pane map = Model.Panes.Create("test_pane", "Map");
      Pane layout = Model.Panes.Create("test_pane", "Layout");
      Assert.Same(layout, Model.Panes.ActivePane);
      // Two panes from the same pane ID get distinct instance IDs.
      Assert.NotEqual(map.InstanceID, layout.InstanceID);

      // Closing the active pane reactivates the one opened before it, and the module hears closed
      // Layout before activated Map.
      layout.Close();

      Assert.Same(map, Model.Panes.ActivePane);
      Assert.True(layout.IsClosed);
      // Find returns only the open panes of that ID.
      Assert.Single(Model.Panes.Find("test_pane"));
      Assert.Equal(new[] { "activated Map", "activated Layout", "closed Layout", "activated Map" }, module.Heard);
      // An unknown pane ID throws ArgumentException instead of returning null.
      Assert.Throws<ArgumentException>(() => Model.Panes.Create("no_such_pane"));
    }

    [Fact]
    public void PaneState_CountsForConditionsOnlyWhileThePaneIsActive()
    {
      Configure();
      Pane map = Model.Panes.Create("test_pane", "Map");
      // A state on the pane's own state counts only while that pane is active; creating Table
      // makes Table active, so mapOpen stops holding.
      map.State.Activate("mapOpen");
      Assert.True(Model.IsConditionTrue("mapOpen"));

      Model.Panes.Create("test_pane", "Table");

      Assert.False(Model.IsConditionTrue("mapOpen"));
    }

    [Fact]
    public void DockPane_IsMadeOnceWithItsConfiguredCaption()
    {
      Configure();

      DockPane dockPane = Model.DockPaneManager.Find("test_dock");

      // The dock pane is made on the first Find and reused, so Created stays 1 and the caption
      // comes from the configuration.
      Assert.Same(dockPane, Model.DockPaneManager.Find("test_dock"));
      Assert.Equal("Contents", dockPane.Caption);
      Assert.Equal(1, TestDockPane.Created);
      Assert.True(Model.DockPaneManager.IsDockPaneCreated("test_dock"));
      Assert.Null(Model.DockPaneManager.Find("no_such_dock"));
    }

    [Fact]
    public async Task SetCurrentTool_DeactivatesThePreviousToolAndRefusesAToolWhoseConditionIsFalse()
    {
      Configure();

      Assert.True(await Model.SetCurrentToolAsync("test_tool_a"));
      var toolA = (TestTool)Model.CurrentTool;
      // test_tool_b's condition mapOpen doesn't hold, so the switch is refused and tool a stays
      // current and active.
      Assert.False(await Model.SetCurrentToolAsync("test_tool_b"));
      Assert.Same(toolA, Model.CurrentTool);

      Model.State.Activate("mapOpen");
      Assert.True(await Model.SetCurrentToolAsync("test_tool_b"));

      // Tool a was activated once and deactivated when b took over.
      Assert.Equal(new[] { true, false }, toolA.Activations);
      Assert.Equal(new[] { true }, ((TestTool)Model.CurrentTool).Activations);
      Assert.Equal("test_tool_b", Model.CurrentTool.ID);
    }
  
    [Fact]
    public async Task ActivatingAPane_MovesTheCurrentToolOntoItUnlessTheToolTakesThePaneItself()
    {
      Configure();
      await Model.SetCurrentToolAsync("test_tool_a");
      var toolA = (TestTool)Model.CurrentTool;

      Model.Panes.Create("test_pane", "Map");
      // Activating a pane deactivates and reactivates the current tool, adding false then true.
      Assert.Equal(new[] { true, false, true }, toolA.Activations);

      await Model.SetCurrentToolAsync("test_tool_c");
      var toolC = (TestTool)Model.CurrentTool;
      Model.Panes.Create("test_pane", "Layout");
      // test_tool_c declines the pane change, so it sees no second activation.
      Assert.Equal(new[] { true }, toolC.Activations);
    }

    [Fact]
    public async Task SetCurrentTool_ToolThatSwitchesItselfOffWhileActivating_LeavesTheLastSwitchCurrentAndTold()
    {
      Configure();
      var heard = new List<string>();
      var token = ArcGIS.Desktop.Framework.Events.ActiveToolChangedEvent.Subscribe(e => heard.Add($"{e.PreviousID}>{e.CurrentID}"), true);
      try
      {
        // Reports success even though the tool switched away from itself during activation.
        Assert.True(await Model.SetCurrentToolAsync("test_tool_d"));
      }
      finally
      {
        ArcGIS.Desktop.Framework.Events.ActiveToolChangedEvent.Unsubscribe(token);
      }

      // The switch made inside activation wins, and the last event heard reports d>a.
      Assert.Equal("test_tool_a", Model.CurrentTool.ID);
      Assert.Equal("test_tool_d>test_tool_a", heard[heard.Count - 1]);
    }

    [Fact]
    public void Shutdown_ClosesOnlyWhenEveryModuleAgrees()
    {
      Configure();
      // Loads the module so shutdown asks its CanUnload.
      Model.FindModule("test_module");
      Pane map = Model.Panes.Create("test_pane", "Map");
      TestModule.KeepOpen = true;

      // Refused: the pane stays open and nothing is uninitialized.
      Assert.False(Model.Shutdown());
      Assert.False(map.IsClosed);

      TestModule.KeepOpen = false;
      // Agreed: open panes are closed and the module is uninitialized once.
      Assert.True(Model.Shutdown());
      Assert.True(map.IsClosed);
      Assert.Equal(1, TestModule.Uninitialized);
    }
  }
}
