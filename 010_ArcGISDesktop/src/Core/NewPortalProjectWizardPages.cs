/*
 * Defines view models for pages of a new portal project wizard: a shared base that supplies help
 * and first keyboard focus, and a collaboration-choice page built on it. The base listens to its
 * own PropertyChanged; when IsCurrentPage becomes true it queues focus on whatever control a
 * subclass returns from FirstFocusControl. HelpCommand sends HelpContextId either to the browser
 * or to the application's help topics. The collaboration page adds a second handler that sets the
 * wizard background and shows the navigation buttons each time it becomes current, and it always
 * reports itself valid.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;

namespace ArcGIS.Desktop.Core
{
  internal class NewPortalProjectWizardPageBase : WizardPage
  {
    private RelayCommand _helpCommand;

    public NewPortalProjectWizardPageBase()
    {
      _helpCommand = new RelayCommand(() => HelpCommandExecute(), () => HelpCommandCanExecute(), false, false);
      base.PropertyChanged += NewPortalProjectWizardPageBase_PropertyChanged;
    }

    private void NewPortalProjectWizardPageBase_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(IsCurrentPage) && IsCurrentPage && FirstFocusControl != null)
      {
        // Focus is queued at Input priority rather than set at once, so it runs after work already
        // pending on this dispatcher when the page turns current.
        System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input,
          (Action)(() =>
          {
            Keyboard.Focus(FirstFocusControl);
          }));
      }
    }

    public PortalProjectInfoViewModel WizardData
    {
      // The cast throws if Data holds anything other than a PortalProjectInfoViewModel.
      get { return (PortalProjectInfoViewModel)Data; }
      set { Data = value; }
    }

    public RelayCommand HelpCommand
    {
      get { return _helpCommand; }
    }

    protected virtual string HelpContextId
    {
      get { return string.Empty; }
    }

    protected virtual FrameworkElement FirstFocusControl
    {
      get { return null; }
    }

    private bool HelpCommandCanExecute()
    {
      return true;
    }

    private void HelpCommandExecute()
    {
      // An id starting with "http" is opened as a URL through the shell; anything else, including
      // the default empty string, goes to ShowHelpTopic.
      if (HelpContextId.StartsWith("http"))
      {
        try
        {
          System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = HelpContextId, UseShellExecute = true });
        }
        catch
        {
          // A launch failure is only written to the event log and never reaches the user.
          string txt = string.Format("Error launching web browser for url: {0}.", HelpContextId);
          EventLog.Write(EventLog.EventType.Error, txt, false);
        }
      }
      else
        FrameworkApplication.ShowHelpTopic(HelpContextId);
    }
  }

  internal class CollaborationChoicePageViewModel : NewPortalProjectWizardPageBase
  {
    public CollaborationChoicePageViewModel() : base()
    {
      base.PropertyChanged += CollaborationChoicePageViewModel_PropertyChanged;
    }

    protected override string HelpContextId
    {
      get
      {
        return "120005018";
      }
    }

    public override bool IsValid
    {
      get
      {
        return true;
      }
    }

    protected override FrameworkElement FirstFocusControl
    {
      get
      {
        // Null is returned until a CollaborationChoicePageView is attached, and the base handler
        // then skips focusing.
        return ((IView)this).View is CollaborationChoicePageView view ? view.CollabMeRadioButton : null;
      }
    }

    private void CollaborationChoicePageViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(IsCurrentPage) && IsCurrentPage)
      {
        // The background changes only when the resource resolves to a Brush.
        if (System.Windows.Application.Current.FindResource("Esri_StartPageBackground1") is Brush bgBrush)
          SetWizardViewBackground(bgBrush);
        SetNavigationButtonsPanelVisibility(true);
      }
    }
  }
}
