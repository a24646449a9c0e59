/*
 * Checks two pane behaviours with a module loaded from inline configuration. The module's
 * OnPaneClosing cancels the close of a pane captioned Unsaved, leaving it in the pane collection
 * with OnClosed uncalled. The active pane's ID is kept as a model state: it moves to whichever
 * pane becomes active and returns to the previous pane when the active one closes.
 */
using System.Linq;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using Xunit;
using Model = ArcGIS.Desktop.Internal.Framework.FrameworkApplication;

namespace Tests.ArcGISDesktop
{
  [Collection("Framework model")]
  public class PaneClosingTests
  {
    internal class KeepingModule : Module
    {
      /// <summary>
      /// Cancels only for a pane captioned Unsaved; every other pane closes.
      /// </summary>
      protected internal override void OnPaneClosing(Pane pane, CancelRoutedEventArgs e) => e.Cancel = pane.Caption == "Unsaved";
    }

    internal class ClosingPane : Pane
    {
      public bool Closed;

      public ClosingPane(string caption) { Caption = caption; }

      /// <summary>
      /// Set only when the close goes through, so it shows whether cancelling also skipped
      /// OnClosed.
      /// </summary>
      protected internal override void OnClosed() => Closed = true;
    }

    [Fact]
    public void APaneClosesUnlessAModuleCancelsItsClosing()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Parse($@"
<ArcGIS xmlns='urn:test-config'>
  <modules>
    <insertModule id='keeping_module' className='{typeof(KeepingModule).FullName}' autoLoad='true'>
      <panes><pane id='closing_pane' className='{typeof(ClosingPane).FullName}'/></panes>
    </insertModule>
  </modules>
</ArcGIS>"), null);
      // Loads the module so its OnPaneClosing is called when the panes close.
      Assert.NotNull(Model.FindModule("keeping_module"));
      var unsaved = (ClosingPane)Model.Panes.Create("closing_pane", "Unsaved");
      var saved = (ClosingPane)Model.Panes.Create("closing_pane", "Saved");

      unsaved.Close();
      saved.Close();

      // The cancelled pane stays in the collection and its OnClosed never ran; Saved is removed
      // and closed.
      Assert.Contains(unsaved, Model.Panes.Cast<Pane>());
      Assert.False(unsaved.Closed);
      Assert.DoesNotContain(saved, Model.Panes.Cast<Pane>());
      Assert.True(saved.Closed);
    }

    [Fact]
    public void TheActivePanesIdIsAStateUntilAnotherPaneIsActiveOrItCloses()
    {
      Model.Reset();
      Model.CustomizationRegistry.AddConfiguration(XDocument.Parse($@"
<ArcGIS xmlns='urn:test-config'>
  <modules>
    <insertModule id='keeping_module' className='{typeof(KeepingModule).FullName}' autoLoad='true'>
      <panes><pane id='closing_pane' className='{typeof(ClosingPane).FullName}'/><pane id='other_pane' className='{typeof(ClosingPane).FullName}'/></panes>
    </insertModule>
  </modules>
</ArcGIS>"), null);
      Assert.NotNull(Model.FindModule("keeping_module"));
      var first = Model.Panes.Create("closing_pane", "Saved");
      first.Activate();
      Assert.True(Model.State.Contains("closing_pane"));

      var other = Model.Panes.Create("other_pane", "Saved");
      other.Activate();
      // Activating other replaces closing_pane's ID in the state with its own.
      Assert.False(Model.State.Contains("closing_pane"));
      Assert.True(Model.State.Contains("other_pane"));

      // Closing other reactivates first, so closing_pane's ID becomes a state again.
      other.Close();
      Assert.False(Model.State.Contains("other_pane"));
      Assert.True(Model.State.Contains("closing_pane"));
    }
  }
}
