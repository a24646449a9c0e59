using System.ComponentModel;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wizard
{
  /// <summary>
  /// A page of a wizard of the part: activated when it becomes the wizard's current page and
  /// deactivated when it stops being it.
  /// </summary>
  internal abstract class BaseWizardPageViewModel : WizardPage
  {
    protected BaseWizardPageViewModel()
    {
      PropertyChanged += OnPagePropertyChanged;
    }

    public virtual Task OnActivateAsync() => Task.CompletedTask;

    public virtual Task OnDeactivateAsync() => Task.CompletedTask;

    /// <summary>False keeps the wizard from jumping straight to this page.</summary>
    protected virtual bool CanJumpTo() => true;

    internal bool CanJump => CanJumpTo();

    private async void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(IsCurrentPage))
        return;
      if (IsCurrentPage)
        await OnActivateAsync();
      else
        await OnDeactivateAsync();
    }
  }

  /// <summary>
  /// A page with its own page model, reading and writing the wizard model that the wizard's pages share.
  /// </summary>
  internal abstract class BaseWizardPageViewModel<TWizardModel, TPageModel> : BaseWizardPageViewModel
    where TWizardModel : BaseWizardModel
  {
    protected BaseWizardPageViewModel(TPageModel pageModel)
    {
      PageModel = pageModel;
    }

    public TPageModel PageModel { get; }

    public TWizardModel WizardModel => Data as TWizardModel;
  }
}
