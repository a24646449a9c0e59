using System.Windows;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.IO;
using System.Net;
using System.Net.Mime;
using System.Windows.Input;
using ArcGIS.Desktop.Core;
using CefSharp;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Mapping.Identify
{
  #region Browser Lifespan Handler

  /// <summary>
  /// Cef Chromium Browser LifeSpanHandler used for new pop up windows. New windows are left to CEF
  /// to create as usual.
  /// </summary>
  internal class LifespanHandler : ILifeSpanHandler
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="LifespanHandler"/> class.
    /// </summary>
    public LifespanHandler()
    { }

    /// <summary>
    /// Called before a popup window is created.
    /// </summary>
    /// <param name="browserControl">The browser control.</param>
    /// <param name="browser">The browser.</param>
    /// <param name="frame">The frame.</param>
    /// <param name="targetUrl">The target URL.</param>
    /// <param name="targetFrameName">The the name of the target frame.</param>
    /// <param name="targetDisposition">The target disposition.</param>
    /// <param name="userGesture">Whether the popup was opened by a user gesture.</param>
    /// <param name="popupFeatures">Features of the pop up window.</param>
    /// <param name="windowInfo">The window info.</param>
    /// <param name="browserSettings">The browser settings.</param>
    /// <param name="noJavascriptAccess">Whether the new browser has no script access to its opener.</param>
    /// <param name="newBrowser">The new browser.</param>
    /// <returns><c>false</c> to let CEF create the popup.</returns>
    bool ILifeSpanHandler.OnBeforePopup(IWebBrowser browserControl, IBrowser browser,
      IFrame frame, string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition,
      bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo, IBrowserSettings browserSettings,
      ref bool noJavascriptAccess, out IWebBrowser newBrowser)
    {
      // No managed browser is supplied and false is returned, so CEF creates and hosts the pop-up
      // window itself.
      newBrowser = null;
      return false;
    }

    /// <summary>
    /// Called after a new browser is created
    /// </summary>
    /// <param name="browserControl">The browser control.</param>
    /// <param name="browser">The browser.</param>
    void ILifeSpanHandler.OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
    { }

    /// <summary>
    /// Called before a browser window is closed. If the client returns false the window will close as expected.
    /// If the client returns true then the client needs to take care of calling the cefs method
    /// <see cref="IWebBrowser.Close(bool)"/>
    /// </summary>
    /// <param name="browserControl">The browser control.</param>
    /// <param name="browser">The browser.</param>
    /// <returns><c>false</c> to allow CEF close the browser, <c>true</c> to cancel and close.</returns>
    bool ILifeSpanHandler.DoClose(IWebBrowser browserControl, IBrowser browser)
    { return false; }

    /// <summary>
    /// Called just before a browser window is closed.
    /// </summary>
    /// <param name="browserControl">The browser control.</param>
    /// <param name="browser">The browser.</param>
    void ILifeSpanHandler.OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
    { }
  }

  #endregion

  #region PopupFocusHandler

  /// <seealso cref="ArcGIS.Desktop.Internal.Mapping.Identify.PopupFocusHandler" />
  /// <seealso cref="CefSharp.IFocusHandler" />
  /// use these function to trap focus events.
  internal class PopupFocusHandler : IFocusHandler
  {
    /// <summary>
    /// Gets or sets the browser host control.
    /// </summary>
    /// <value>
    /// The browser host control.
    /// </value>
    internal InfoBrowserControl BrowserHostControl { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="PopupFocusHandler"/> class.
    /// </summary>
    /// <param name="browserHostControl">The browser host control.</param>
    public PopupFocusHandler(InfoBrowserControl browserHostControl)
    {
      // Kept so OnTakeFocus can hand focus to the WPF element hosting the browser.
      this.BrowserHostControl = browserHostControl;
    }

    /// <summary>
    /// Called when the browser component is gaining focus.
    /// </summary>
    /// <param name="chromiumWebBrowser">The chromium web browser.</param>
    /// <param name="browser">The browser.</param>
    void IFocusHandler.OnGotFocus(IWebBrowser chromiumWebBrowser, IBrowser browser)
    {
    }

    /// <summary>
    /// Called when the browser component is requesting focus.
    /// Return true to cancel the focus change or false to allow the focus
    /// to be put on the browser.
    /// </summary>
    /// <param name="chromiumWebBrowser">The chromium web browser.</param>
    /// <param name="browser">The browser.</param>
    /// <param name="source">The source of the focus request.</param>
    /// <returns><c>true</c> to cancel the focus change; otherwise, <c>false</c>.</returns>
    bool IFocusHandler.OnSetFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, CefFocusSource source)
    {
      // Focus requests caused by navigation are cancelled
      return source == CefFocusSource.FocusSourceNavigation;
    }

    /// <summary>
    /// Called when the browser component is about to lose focus. For instance, if focus was on the last
    /// HTML element and the user pressed the TAB key.
    /// </summary>
    /// <param name="chromiumWebBrowser">The chromium web browser.</param>
    /// <param name="browser">The browser.</param>
    /// <param name="next">if set to <c>true</c> the next control should receive focus; otherwise, <c>false</c>.</param>
    void IFocusHandler.OnTakeFocus(IWebBrowser chromiumWebBrowser, IBrowser browser, bool next)
    {
      // chromium is releasing focus, i.e. at the first or last
      // element of the browser control.
      // If we would alow CEF to set focus again we would end up
      // in an eternal loop.
      // So,  we have to pass the focus to the adjacent WPF element!
      // Issue: This is only dealing with the top level elements ATM.
      //        assuming no containers.

      // if there is no browser control or we are holding down the 
      // Ctrl key allow CEF to regain focus and keep going.
      if (this.BrowserHostControl?.BrowserControl == null)
      {
        // Without a host browser element there is nowhere in WPF to send focus, so CEF keeps it.
        return;
      }

      if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
      {
        return;
      }

      // fall out of the browser control with WPF focus traversal
      Utilities.StartOnUIThread(() =>
      {
        // Read again inside the callback because the host or its browser may be cleared before
        // this runs on the UI thread.
        UIElement elementToReceiveFocus = this.BrowserHostControl?.BrowserControl;
        if (elementToReceiveFocus != null)
        {
          var direction = FocusNavigationDirection.Next;
          // Shift held means the user is tabbing backwards, so focus goes to the previous WPF
          // element instead of the next.
          if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            direction = FocusNavigationDirection.Previous;

          TraversalRequest tRequest = new TraversalRequest(direction);
          // Traversal starts from the browser element itself, so focus lands on its WPF neighbour
          // and does not cycle back into CEF.
          elementToReceiveFocus.MoveFocus(tRequest);
        }
      });
    }
  }

  #endregion

  #region Browser Download Handler
  /// <summary>
  /// use to download pdf, zip, excel, xml file etc..
  /// </summary>
  internal class PopupDownloadHandler : IDownloadHandler
  {
    /// <summary>
    /// Static, so the last chosen folder is shared by every handler for the life of the process. It
    /// stays empty until a save succeeds, and the dialog's default location is used until then.
    /// </summary>
    private static string InitialLocation = string.Empty;

    #region PopupDownloadHandler Implementation

    /// <summary>
    /// Browse for a file on the local file system.
    /// </summary>
    /// <param name="url">The url.</param>
    /// <returns></returns>
    private static string BrowseFileName(string url)
    {
      // With no URL there is nothing to name, and an empty result tells the caller to skip the
      // download.
      if (string.IsNullOrWhiteSpace(url) || url.Length < 1)
        return string.Empty;

      BrowseEnvironment dialogParam = new BrowseEnvironment("");

      // using the browse project filter with the browsing files mode.
      BrowseProjectFilter filter = BrowseProjectFilter.GetFilter("esri_browseDialogFilters_browseFiles");
      filter.BrowsingFilesMode = true;

      // Update the BrowseProjectFilter for to show  the correct file extension
      string fileExtension = Path.GetExtension(url);
      // The extension must be more than the dot alone. A bare "." leaves the filter and the chosen
      // name unchanged.
      bool hasExtension = (!string.IsNullOrWhiteSpace(fileExtension) && fileExtension.Length > 1);
      if (hasExtension)
      {
        fileExtension = fileExtension.ToLower();
        // For example, ".PDF" becomes ".pdf", giving the filter name "PDF" and the pattern
        // "*.pdf".
        filter.Name = fileExtension.Substring(1, fileExtension.Length - 1).ToUpper();
        filter.FileExtension = "*" + fileExtension;
      }

      dialogParam.Title = Mapping.LocalResources.PopupsDockPaneRes.DownloadFile;
      dialogParam.Filter = filter;

      dialogParam.IsSaveMode = true;
      // Every dialog opens at InitialLocation when one has been stored.
      dialogParam.AlwaysUseInitialLocation = true;
      // The user must confirm before an existing file is replaced.
      dialogParam.OverwritePrompt = true;
      if (!string.IsNullOrWhiteSpace(InitialLocation))
        dialogParam.InitialLocation = InitialLocation;

      string fullPath = string.Empty;

      try
      {
        bool? res = BrowseDialog.ShowDialog(dialogParam);
        // A cancelled or dismissed dialog gives null or false, and the empty path stops the
        // download.
        if (!res.HasValue || !res.Value)
          return fullPath;

        if (string.IsNullOrWhiteSpace(dialogParam.SelectedText))
          return fullPath;

        fullPath = dialogParam.SelectedText;
        // When a root path is reported, SelectedText is treated as a name inside it, and that root
        // becomes the next starting folder.
        if (dialogParam.CurrentRootPath != null)
        {
          // combine everything
          InitialLocation = dialogParam.CurrentRootPath;
          fullPath = Path.Combine(dialogParam.CurrentRootPath, dialogParam.SelectedText);
        }
        else
        {
          // this should only ever store folders not files.
          InitialLocation = Path.GetDirectoryName(fullPath);
          fullPath = dialogParam.SelectedText;
        }

        // replace the extension with the correct one if needed.
        if (hasExtension)
          fullPath = Path.ChangeExtension(fullPath, fileExtension);
      }
      catch (Exception)
      {
        // Any failure in the dialog or the path handling yields an empty path, so no download is
        // started.
        fullPath = string.Empty;
      }

      return fullPath;
    }

    /// <summary>
    /// Downloads the file.
    /// </summary>
    /// <param name="url">The URL.</param>
    private static void DownloadFile(string url)
    {
      if (string.IsNullOrWhiteSpace(url) || url.Length < 1)
        return;

      // use UI thread to show the browse dialog.
      Utilities.StartOnUIThread(() =>
      {
        // The dialog runs on the UI thread, and the download starts only after the user has picked
        // a path.
        string outputFile = BrowseFileName(url);
        if (string.IsNullOrWhiteSpace(outputFile) || outputFile.Length < 1)
          return;

        try
        {
          using (var client = new WebClient())
          {
            client.DownloadFileCompleted += (s, e) =>
            {
              if (e.Error != null)
                ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(e.Error.Message, Mapping.LocalResources.PopupsDockPaneRes.DownloadFile);
            };
            // The file is fetched again by URL in the background. A URI that cannot be parsed
            // throws here and is caught below, so no file is written.
            client.DownloadFileAsync(new Uri(url), outputFile);
          }
        }
        catch (Exception ex)
        {
          ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(ex.Message, Mapping.LocalResources.PopupsDockPaneRes.DownloadFile);
        }
      });

    }

    /// <summary>
    /// Called before a download begins.
    /// </summary>
    /// <param name="chromiumWebBrowser"></param>
    /// <param name="browser"></param>
    /// <param name="downloadItem"></param>
    /// <param name="callback"></param>
    public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
    {
      // The callback is never invoked, so CEF does not save the file itself. A null item gives a
      // null URL, which DownloadFile ignores.
      DownloadFile(downloadItem?.Url);
    }

    /// <summary>
    /// Called when a download's status or progress information has been updated. This may be called multiple
    /// times before before and after OnBeforeDownload. Executing the callback will resume the download.
    /// </summary>
    /// <param name="chromiumWebBrowser"></param>
    /// <param name="browser"></param>
    /// <param name="downloadItem"></param>
    /// <param name="callback"></param>
    public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
    {
    }

    #endregion
  }

  #endregion

}
