/*
 * An object exposed to page JavaScript that relays browser calls to the info browser control and
 * its provider. Most hooks post to the UI thread, look up the provider from the control, pass the
 * control to it as notifier, and forward the call. The item hooks go straight to the control's
 * CommandsHandler on the calling thread, and GetResourceFolder waits for its answer. After Detach
 * clears the control reference, the hooks that check for it do nothing.
 */
using ArcGIS.Core.Hosting;
using ArcGIS.Desktop.Framework.Utilities;
using CefSharp;

using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Trace = System.Diagnostics.Trace;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  [ComVisible(true)]
  public class InfoBrowserJavaScriptListener
  {
    /// <summary>
    /// The only link to the owning control; cleared by Detach and read fresh by each hook.
    /// </summary>
    private InfoBrowserControl _infoBrowserControl;
    internal InfoBrowserJavaScriptListener(InfoBrowserControl infoBrowserControl)
    {
      _infoBrowserControl = infoBrowserControl;
    }

    /// <summary>
    /// Null when the listener is detached or the control has no provider.
    /// </summary>
    private IInfoBrowserProvider InfoProvider
    {
      get
      {
        if (_infoBrowserControl == null)
          return null;
        return _infoBrowserControl.InfoBrowserProvider;
      }
    }

    public void LoadAttachment(int attachmentId, string name)
    {
      // Not awaited; the provider is looked up inside the delegate, so a Detach that happens
      // before it runs turns the call into a no-op.
      Utilities.StartOnUIThread(() =>
      {
        var informer = InfoProvider;
        if (informer != null)
        {
          // The notifier is set on every call, just before the forwarded operation, pointing the
          // provider at this control.
          informer.SetNotifier(_infoBrowserControl);
          informer.LoadAttachment(attachmentId, name);
        }
      });
    }

    public void ActiveMediaChanged(int mediaId)
    {
      Utilities.StartOnUIThread(() =>
      {
        var informer = InfoProvider;
        if (informer != null)
        {
          informer.SetNotifier(_infoBrowserControl);
          informer.ActiveMediaChanged(mediaId);
        }
      });
    }

    public void SetupMediaRefresh(int mediaId, double refreshSeconds, bool hasFields)
    {
      Utilities.StartOnUIThread(() =>
      {
        var informer = InfoProvider;
        if (informer != null)
        {
          informer.SetNotifier(_infoBrowserControl);
          informer.SetupMediaRefresh(mediaId, refreshSeconds, hasFields);
        }
      });
    }

    /// <summary> JS listener hook </summary>
    public void OnItemClick(int elementId)
    {
      // These hooks do nothing once the control has been detached.
      var control = _infoBrowserControl;
      if (control == null)
        return;
      // The active item is set first, so OnItemClick acts on elementId.
      control.CommandsHandler.SetActiveItem(elementId);
      control.CommandsHandler.OnItemClick();
    }

    /// <summary>JS listener hook</summary>
    public void OpenLink(string link)
    {
      Utilities.StartOnUIThread(() =>
      {
        var informer = InfoProvider;
        if (informer != null)
        {
          informer.SetNotifier(_infoBrowserControl);
          informer.OpenLink(link);
        }
      });
    }

    /// <summary>JS listener hook </summary>
    public string GetResourceFolder()
    {
      // Unlike the other provider hooks, this waits on Result, so the calling JavaScript thread
      // blocks until the UI thread answers; it returns an empty string when there is no provider.
      return Utilities.RunOnUIThread(() =>
      {
        var informer = InfoProvider;
        if (informer != null)
        {
          informer.SetNotifier(_infoBrowserControl);
          return Task.FromResult(informer.GetResourceFolder());
        }
        return Task.FromResult(string.Empty);
      }).Result;
    }

    /// <summary> JS listener hook </summary>
    public void SetActivePopupItem(int elementId)
    {
      // A local copy is checked and used, so a Detach between the check and the call cannot null
      // it.
      var control = _infoBrowserControl;
      if (control == null)
        return;
      control.CommandsHandler.SetActiveItem(elementId);
    }

    /// <summary> JS listener hook </summary>
    public void SetPopupItem(int elementId, string json)
    {
      var control = _infoBrowserControl;
      if (control == null)
        return;
      // Stores the item's JSON under its id in CommandsHandler without going through the UI
      // thread.
      control.CommandsHandler.AddItem(elementId, json);
    }

    public void TraceIt(string message)
    {
      // Writes to the System.Diagnostics trace listeners.
      Trace.WriteLine(message);
    }


    public double CurrentZoomScale()
    {
      // Reads the control's zoom scale directly on the calling thread.
      return  _infoBrowserControl.CurrentZoomScale;
    }

    /// <summary>
    /// resetting the info brower control so that the browser may be released and resize repeatedly
    /// </summary>
    internal void Detach()
    {
      // Releases this listener's hold on the control; the later hooks that check it see null.
      _infoBrowserControl = null;
    }
  }
}
