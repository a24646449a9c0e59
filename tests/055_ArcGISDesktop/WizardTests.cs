using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;
using Xunit;

namespace Tests.ArcGISDesktop
{
  public class WizardTests
  {
    private class SamplePage : WizardPage
    {
      public readonly List<string> Calls;
      public SamplePage(List<string> calls, string caption) { Calls = calls; Caption = caption; }
      protected override void OnInitialize() => Calls.Add("init " + Caption);
      protected override void Dispose() => Calls.Add("dispose " + Caption);
    }

    // A wizard starts at its first page, moves on only from a valid page, initializes a page the
    // first time it is shown, and disposes every page when it closes.
    [Fact]
    public void Wizard_MovesOnOnlyFromAValidPageAndInitializesPagesOnce()
    {
      var calls = new List<string>();
      var first = new SamplePage(calls, "first");
      var second = new SamplePage(calls, "second");
      var data = new object();
      var wizard = new WizardViewModel(new WizardPage[] { first, second }, data);

      Assert.Same(first, wizard.CurrentPage);
      Assert.True(first.IsCurrentPage);
      Assert.Same(data, second.Data);

      first.IsValid = false;
      wizard.MoveNextCommand.Execute(null);
      Assert.Same(first, wizard.CurrentPage);

      first.IsValid = true;
      wizard.MoveNextCommand.Execute(null);
      Assert.Same(second, wizard.CurrentPage);
      Assert.False(first.IsCurrentPage);
      wizard.MovePreviousCommand.Execute(null);
      wizard.MoveNextCommand.Execute(null);

      wizard.Close();
      Assert.Equal(new[] { "init first", "init second", "dispose first", "dispose second" }, calls);
    }
  }
}
