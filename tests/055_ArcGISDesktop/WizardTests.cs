using System.Collections.Generic;
using System.Threading.Tasks;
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
      public bool AgreesToFinish = true;
      public override void OnAllPagesInitialized() => Calls.Add("all " + Caption);
      public override Task<bool> OnFinish() { Calls.Add("finish " + Caption); return Task.FromResult(AgreesToFinish); }
      public void BackToFirstInvalidPage() => SetFirstInvalidPageAsCurrent();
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
      Assert.True(wizard.MoveToCommand.CanExecute(second));
      first.IsValid = false;
      Assert.False(wizard.MoveToCommand.CanExecute(second));
      first.IsValid = true;
      wizard.MoveToCommand.Execute(second);
      Assert.Same(second, wizard.CurrentPage);

      wizard.Close();
      Assert.Equal(new[] { "init first", "init second", "all first", "all second", "dispose first", "dispose second" }, calls);
    }

    // Navigation passes over a hidden page, the last visible page is the last page, and a page can
    // send the wizard back to the first visible page whose input is not valid.
    [Fact]
    public void Wizard_PassesOverHiddenPagesAndGoesBackToTheFirstInvalidPage()
    {
      var calls = new List<string>();
      var first = new SamplePage(calls, "first");
      var hidden = new SamplePage(calls, "hidden") { IsVisible = false, IsValid = false };
      var third = new SamplePage(calls, "third");
      var last = new SamplePage(calls, "last") { IsVisible = false };
      var wizard = new WizardViewModel(new WizardPage[] { first, hidden, third, last });

      wizard.MoveNextCommand.Execute(null);
      Assert.Same(third, wizard.CurrentPage);
      Assert.True(wizard.IsLastPage);
      wizard.MovePreviousCommand.Execute(null);
      Assert.Same(first, wizard.CurrentPage);

      wizard.MoveNextCommand.Execute(null);
      first.IsValid = false;
      third.BackToFirstInvalidPage();
      Assert.Same(first, wizard.CurrentPage);
    }

    // Finish asks every page in order; a page that refuses keeps the wizard open. Finishing or
    // cancelling completes the wizard (with or without success) and disposes its pages.
    [Fact]
    public async Task Wizard_FinishesWhenEveryPageAgreesAndCancelCompletesWithout()
    {
      var calls = new List<string>();
      var first = new SamplePage(calls, "first") { AgreesToFinish = false };
      var second = new SamplePage(calls, "second");
      var wizard = new WizardViewModel(new WizardPage[] { first, second });
      var results = new List<bool>();
      wizard.Completed += results.Add;

      Assert.False(await wizard.FinishAsync());
      Assert.Empty(results);

      first.AgreesToFinish = true;
      Assert.True(await wizard.FinishAsync());
      Assert.Equal(new[] { true }, results);
      Assert.Equal(new[] { "init first", "finish first", "finish first", "finish second", "dispose first", "dispose second" }, calls);

      var cancelled = new WizardViewModel(new WizardPage[] { new SamplePage(calls, "third") });
      cancelled.Completed += results.Add;
      cancelled.CancelCommand.Execute(null);
      Assert.Equal(new[] { true, false }, results);
      Assert.Equal("dispose third", calls[calls.Count - 1]);
    }

    private class SkippingPage : WizardPage
    {
      public string Next;
      protected override string GetNextPageID() => Next ?? base.GetNextPageID();
    }

    // A page can name the page the wizard moves on to; otherwise the wizard goes to the next visible page.
    [Fact]
    public void Wizard_MovesToThePageThatTheCurrentPageNames()
    {
      var first = new SkippingPage { ID = "first" };
      var second = new SkippingPage { ID = "second" };
      var third = new SkippingPage { ID = "third" };
      var wizard = new WizardViewModel(new WizardPage[] { first, second, third });

      first.Next = "third";
      wizard.MoveNextCommand.Execute(null);
      Assert.Same(third, wizard.CurrentPage);

      wizard.CurrentPage = first;
      first.Next = null;
      wizard.MoveNextCommand.Execute(null);
      Assert.Same(second, wizard.CurrentPage);
    }
  }
}
