/*
 * Wizard tests with a page subclass that counts its activations and deactivations and lets the
 * test decide whether it can be jumped to.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.Common.Wizard;
using Xunit;

namespace Tests.ArcGISDesktopBusinessAnalyst
{
  public class BaseWizardTests
  {
    private class Page : BaseWizardPageViewModel<BaseWizardModel, object>
    {
      public Page() : base(new object()) { }
      public int Activated, Deactivated;
      public bool Jumpable = true;
      public override Task OnActivateAsync() { Activated++; return Task.CompletedTask; }
      public override Task OnDeactivateAsync() { Deactivated++; return Task.CompletedTask; }
      /// <summary>
      /// MoveTo asks the target page through this, so the Jumpable field decides.
      /// </summary>
      protected override bool CanJumpTo() => Jumpable;
    }

    [Fact]
    public void WizardStepsThroughItsPagesOnlyFromAValidPage()
    {
      var model = new BaseWizardModel();
      var first = new Page { IsValid = false };
      var second = new Page();
      // The constructor links the model to the view model and each page to the model, and
      // activates the first page.
      var wizard = new BaseWizardViewModel(model, new[] { first, second });

      Assert.Same(wizard, model.ViewModel);
      Assert.Same(model, second.WizardModel);
      Assert.Equal(1, first.Activated);
      // Moving on is refused while the current page is invalid.
      Assert.False(wizard.MoveNextCommand.CanExecute(null));

      first.IsValid = true;
      // The move deactivates the page it leaves once and activates the next one once.
      wizard.MoveNextCommand.Execute(null);
      Assert.Same(second, wizard.CurrentPage);
      Assert.Equal(1, first.Deactivated);
      Assert.Equal(1, second.Activated);
      // On the last page the wizard can finish.
      Assert.True(wizard.CanFinish);
    }

    [Fact]
    public void PageThatRefusesJumpsCannotBeJumpedTo()
    {
      var first = new Page();
      var second = new Page { Jumpable = false };
      var wizard = new BaseWizardViewModel(new BaseWizardModel(), new[] { first, second });

      // CanExecute reads the page's answer on each call, so flipping Jumpable flips the result.
      Assert.False(wizard.MoveToCommand.CanExecute(second));
      second.Jumpable = true;
      Assert.True(wizard.MoveToCommand.CanExecute(second));
    }
  }
}
