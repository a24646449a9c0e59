using System.Collections.Generic;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.Common.Wizard
{
  /// <summary>
  /// A wizard of the part: the framework's wizard (Next, Back and Finish enabled by the pages'
  /// validity) over the wizard model that its pages share. The model is told its view model.
  /// </summary>
  internal class BaseWizardViewModel : WizardViewModel
  {
    public BaseWizardViewModel(BaseWizardModel model, IEnumerable<WizardPage> pages)
      : base(pages, model)
    {
      Model = model;
      if (model != null)
        model.ViewModel = this;
      // Jumping to a page also asks the page itself (CanJumpTo).
      MoveToCommand = new RelayCommand(page => base.MoveToCommand.Execute(page),
        page => (page as BaseWizardPageViewModel)?.CanJump != false && base.MoveToCommand.CanExecute(page));
    }

    public BaseWizardModel Model { get; }

    /// <summary>Goes to the page (the parameter) when the wizard allows it and the page can be jumped to.</summary>
    public new ICommand MoveToCommand { get; }
  }
}
