/*
 * Pane view model for a web app opened from a workflow step: it reads the job id, step id and
 * start URL from a CIMGenericView, offers back, forward, reload and home navigation over the
 * hosted WebViewBrowser, and on close asks the user to finish or pause the step. Project or
 * application closing sets Closing, and the pane then closes without asking.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client;
using ArcGIS.Desktop.Layouts.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Workflow.Client.Dialogs;
using ArcGIS.Desktop.Workflow.Client.Models;
using ArcGIS.Desktop.Workflow.Client.Models.SupportClasses;
using ArcGIS.Desktop.Workflow.Client.Steps;
using ArcGIS.Desktop.Workflow.Client.Utilities;
using ArcGIS.Desktop.Workflow.Client.Views;
using Microsoft.Web.WebView2.Core;
using System;
using System.Threading.Tasks;
using System.Windows;
using DialogHelper = ArcGIS.Desktop.Internal.Workflow.Client.Dialogs.DialogHelper;
using StepHelper = ArcGIS.Desktop.Internal.Workflow.Client.Steps.StepHelper;


namespace ArcGIS.Desktop.Workflow.Client.Views
{
  internal class OpenAppPaneViewModel : Pane, IOpenAppPaneViewModel
  {
    /// <summary>
    /// Start URL from the view definition, kept apart from Url, which can be set later, so
    /// NavigateHome can return to it.
    /// </summary>
    private string homeUrl;

    public string JobId { get; set; }

    public string StepId { get; set; }

    public string JobName { get; set; }

    public string StepName { get; set; }

    public bool Closing { get; set; } = false;

    private WebViewBrowser webViewer;
    public WebViewBrowser WebViewer
    {
      get { return this.webViewer; }
      set
      {
        SetProperty(ref this.webViewer, value, () => this.WebViewer);
      }
    }

    private string url;
    public string Url
    {
      get { return this.url; }
      set
      {
        SetProperty(ref this.url, value, () => this.Url);
      }
    }

    private SubscriptionToken appClosingToken;
    private SubscriptionToken projectClosingToken;

    public OpenAppPaneViewModel(CIMView view)
    {
      if (!(view is CIMGenericView))
      {
        throw new ArgumentException("Only CIMGenericView is supported by the OpenAppPaneViewModel");
      }

      CIMViewFactory.ParseOpenAppCIMView(view, out var jobId, out var stepId, out var url);

      this.JobId = jobId;
      this.StepId = stepId;
      this.Url = url;
      this.homeUrl = url;

      // Both subscriptions only set Closing, and no code here resets it, so once the project or
      // app starts closing every later close of this pane skips the dialog.
      this.projectClosingToken = ProjectClosingEvent.Subscribe(e =>
      {
        this.Closing = true;
        return Task.CompletedTask;
      });

      this.appClosingToken = ApplicationClosingEvent.Subscribe(e =>
      {
        this.Closing = true;
        return Task.CompletedTask;
      });
    }

    public void NavigateHome() 
    {
      this.Url = this.homeUrl;
      // Notifies again after the set so the view is told of Url even when it already held homeUrl.
      this.NotifyPropertyChanged(() => this.Url);
    }

    /// <summary>
    /// With no browser attached, both checks report false, and GoBack, GoForward and Refresh do
    /// nothing.
    /// </summary>
    public bool CanGoBack() => this.WebViewer?.CanGoBack ?? false;
    public void GoBack()
    {
      if (this.WebViewer != null && this.WebViewer.CanGoBack)
      {
        this.WebViewer.GoBack();
      }
    }

    public bool CanGoForward() => this.WebViewer?.CanGoForward ?? false;
    public void GoForward()
    {
      if (this.WebViewer != null && this.WebViewer.CanGoForward)
      {
        this.WebViewer.GoForward();
      }
    }

    public void Refresh()
    {
      this.WebViewer?.Reload();
    }

    private bool ShowDialog()
    {
      // Returns the dialog result that OnClosing uses to allow the close; the Finish and Pause
      // actions log any failure of the step call and swallow it, so a failed call does not escape
      // the dialog.
      var result = DialogHelper.ShowConfirmationDialog(ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.OpenApp, ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.OpenAppDialog,
        ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.Finish,
        async () =>
        {
          try
          {
            Logger.Log(() => $"Finishing job {this.JobId} step {this.StepId}");
            await StepHelper.FinishStep(this.JobId, this.StepId, "");
          }
          catch (Exception ex)
          {
            Logger.Log(() => $"Failed to finish step: {ex.ToString()}");
          }
        },
        ArcGIS.Desktop.Internal.Workflow.Client.Properties.Resources.Pause,
        async () =>
        {
          try
          {
            Logger.Log(() => $"Pausing job {this.JobId} step {this.StepId}");
            await StepHelper.StopStep(this.JobId, this.StepId);
          }
          catch (Exception ex)
          {
            Logger.Log(() => $"Failed to pause step: {ex.ToString()}");
          }
        }
        );

      return result;
    }

    protected override void OnClosing(CancelRoutedEventArgs e)
    {
      if (this.Closing)
      {
        e.Cancel = false;
        return;
      }

      // A true result lets the pane close and false cancels it; for example, if the dialog returns
      // false, e.Cancel becomes true and the pane stays open.
      bool doCancel = ShowDialog();

      e.Cancel = !doCancel;
    }

    /// <summary>
    /// Casts the base InstanceID to uint for the interface.
    /// </summary>
    uint IOpenAppPaneViewModel.InstanceID => (uint)base.InstanceID;
  }
}
