using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.Events;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;
using ArcGIS.Desktop.Internal.Framework;
using System.ComponentModel;
using System.Net.NetworkInformation;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
  /// <summary>
  /// Core utilities
  /// </summary>
  public static class CoreUtil
  {
    #region Sanitizing Validation RegEx

    /// <summary>
    /// The regular expression used to validate strings to meet the naming restrictions 
    /// of factory and custom coordinate systems and datums. Excluded characters: / : * ? " &lt; &gt; | and control characters.
    /// </summary>
    private static Regex _validationRegEx = new Regex(@"^([\x20\x21\x23-\x29\x2B-\x2E\x30-\x39\x3B\x3D\x40-\x7B\x7D-\x7F])+$",
                                                              RegexOptions.Compiled);

    #endregion

    /// <summary>
    /// Gets the visual child of specified type.
    /// </summary>
    /// <typeparam name="T">Derived DependencyObject</typeparam>
    /// <param name="pane">The pane in question to look for this child item</param>
    public static T FindVisualChild<T>(Pane pane) where T : DependencyObject
    {
      if (pane == null)
        return null;

      DependencyObject contentObject = pane.Content;
      if (contentObject == null)
        return null;

      return FindVisualChild<T>(contentObject);
    }

    /// <summary>
    /// Finds a specific visual child of the specified type.
    /// </summary>
    /// <typeparam name="childItem">The child item type.</typeparam>
    /// <param name="parent">The parent dependency object.</param>
    /// <returns></returns>
    public static childItem FindVisualChild<childItem>(DependencyObject parent) where childItem : DependencyObject
    {
      // Depth-first and pre-order: each child is tested before its own subtree, so the first match
      // in child order wins, which need not be the shallowest one in the tree.
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(parent, i);

        if (child != null && child is childItem)
          return (childItem)child;

        childItem childOfChild = FindVisualChild<childItem>(child);
        if (childOfChild != null)
          return childOfChild;
      }

      return null;
    }

    /// <summary>
    /// Finds the first visual child with the specified name.
    /// </summary>
    /// <param name="parent">The parent dependency object.</param>
    /// <param name="name">The name of the child.</param>
    public static FrameworkElement FindVisualChild(DependencyObject parent, string name)
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(parent, i);

        var childFE = child as FrameworkElement;
        if (childFE != null && childFE.Name == name)
          return childFE;

        FrameworkElement childOfChild = FindVisualChild(child, name);
        if (childOfChild != null)
          return childOfChild;
      }

      return null;
    }

    /// <summary>
    /// Finds the visual child of the specified type AND with the specified name
    /// </summary>
    /// <typeparam name="T">Derived UIElement</typeparam>
    /// <param name="element">The element.</param>
    /// <param name="name">The name.</param>
    /// <param name="recurse">if set to <c>true</c> recurse.</param>
    public static T FindVisualChild<T>(UIElement element, string name, bool recurse) where T : UIElement
    {
      if (element != null)
      {
        int count = VisualTreeHelper.GetChildrenCount(element);
        for (int i = 0; i < count; i++)
        {
          var child = VisualTreeHelper.GetChild(element, i);
          // Type and name must both match. A child of type T with another name is not returned,
          // but its subtree is still searched when recurse is set.
          var childT = child as T;
          if (null != childT)
          {
            var childFE = child as FrameworkElement;
            if (null != childFE && childFE.Name == name)
              return childT;
          }
          if (recurse)
          {
            // A child that is not a UIElement becomes null here and its subtree is skipped.
            var result = FindVisualChild<T>(child as UIElement, name, recurse);
            if (null != result)
              return result;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Finds the visual child of a specified type.
    /// </summary>
    /// <typeparam name="T">Derived UIElement</typeparam>
    /// <param name="element">The element.</param>
    /// <param name="recurse">if set to <c>true</c> recurse.</param>
    public static T FindVisualChild<T>(UIElement element, bool recurse) where T : UIElement
    {
      if (element != null)
      {
        int count = VisualTreeHelper.GetChildrenCount(element);

        for (int i = 0; i < count; ++i)
        {
          var result = VisualTreeHelper.GetChild(element, i) as T;

          if (result != null)
            return result;

          if (recurse)
          {
            // Only UIElement children are descended into; other visuals end the search on that
            // branch.
            var childRet = FindVisualChild<T>(VisualTreeHelper.GetChild(element, i) as UIElement, true);
            if (childRet != null)
              return childRet;
          }

        }
      }
      return null;
    }

    /// <summary>
    /// Finds a specific visual parent of the child.
    /// </summary>
    /// <param name="child">The child.</param>
    /// <param name="name">The name of the parent.</param>
    public static FrameworkElement FindVisualParent(DependencyObject child, string name)
    {
      // The search starts at the parent, so the child itself is never returned even if it carries
      // the name.
      DependencyObject parent = VisualTreeHelper.GetParent(child);

      while (parent != null)
      {
        FrameworkElement frameWorkParentControl = parent as FrameworkElement;
        if (frameWorkParentControl != null)
        {
          if (frameWorkParentControl.Name == name)
            return frameWorkParentControl;
        }

        parent = VisualTreeHelper.GetParent(parent);
      }

      return null;
    }

    /// <summary>
    /// Gets the extent of the specified FrameworkElement
    /// </summary>
    /// <param name="control">Control ...I just work here</param>
    /// <param name="rootElement">Visual parent that should be in the same visual branch as the <paramref name="control"/>.</param>
    public static Rect GetExtent(FrameworkElement control, string rootElement)
    {
      FrameworkElement parentFrameWorkElement = FindVisualParent(control, rootElement);
      if (parentFrameWorkElement != null)
      {
        // TransformToAncestor throws when the target is not an ancestor; the FindVisualParent
        // lookup above guarantees it is one.
        GeneralTransform transform = control.TransformToAncestor(parentFrameWorkElement);
        Point topLeft = transform.Transform(new Point(0, 0));
        // Size comes from DesiredSize, the last measured size, not the rendered ActualWidth or
        // ActualHeight.
        return new Rect(topLeft.X, topLeft.Y, control.DesiredSize.Width, control.DesiredSize.Height);
      }

      // An all-zero rect at the origin; a caller cannot tell this from a zero-size element at the
      // top left of the ancestor.
      return new Rect();
    }

    #region New Coordinate System, Datum and Spheroid Name Validation

    /// <summary>
    /// Validates the supplied name to determine whether a new coordinate system name is allowable 
    /// by the CoordinateSystemFactory's naming standards and returns a message explaining 
    /// why the name is not allowed, if not.
    /// </summary>
    /// <param name="csName">the name of the coordinate system</param>
    /// <returns><c>null</c> if the string is a valid, unused new coordinate system name; 
    /// otherwise a message explaining why it is invalid or already in use.
    /// </returns>
    public static string ValidateNewCoordinateSystemName(string csName)
    {
      // Checks run in order and the first failure wins: empty, then factory name, then prefixed
      // factory name, then character pattern. Null means the name is accepted.
      string message = null;

      // trim
      if (null != csName)
        csName = csName.Trim();

      // cannot be blank
      if (string.IsNullOrEmpty(csName))
      {
        message = CoordinateSystemRes.CSNameCannotBeEmpty;
      }
      // cannot be factory based
      else if (!FactoryCoordinateSystemNamesHelper.IsNameValidForCustomCoordinateSystem(csName))
      {
        message = CoordinateSystemRes.CSNameCannotBeFactoryBasedName;
      }
      // must match our naming pattern
      else if (!_validationRegEx.IsMatch(csName))
      {
        message = CoordinateSystemRes.CSNameInvalid;
      }

      return message;
    }

    /// <summary>
    /// Validates the supplied name to determine whether a new datum name is allowable 
    /// by the CoordinateSystemFactory's naming standards and returns a message 
    /// explaining why the name is not allowed, if not.
    /// </summary>
    /// <param name="datumName">the name of the datum</param>
    /// <returns><c>null</c> if the string is a valid, unused new datum name; 
    /// otherwise a message explaining why it is invalid or already in use.
    /// </returns>
    public static string ValidateNewDatumName(string datumName)
    {
      string message = null;

      // trim
      if (null != datumName)
        datumName = datumName.Trim();

      // cannot be blank
      if (string.IsNullOrEmpty(datumName))
      {
        message = CoordinateSystemRes.DatumNameCannotBeEmpty;
      }
        // datum name cannot be factory based
      else if (!FactoryCoordinateSystemNamesHelper.IsNameValidForCustomDatum(datumName))
      {
        message = CoordinateSystemRes.DatumNameCannotBeFactoryBasedName;
      }
        // datum name begining with "D_" cannot be factory based 
      else if (!FactoryCoordinateSystemNamesHelper.IsNameValidForCustomDatum("D_" + datumName))
      {
        message = CoordinateSystemRes.DatumNameCannotBeFactoryBasedName;
      }
        // must match our naming pattern
      else if (!_validationRegEx.IsMatch(datumName))
      {
        message = CoordinateSystemRes.DatumNameInvalid;
      }

      return message;
    }

    /// <summary>
    /// Validates the supplied name to determine whether a new VERTICAL datum name is allowable 
    /// by the CoordinateSystemFactory's naming standards and returns a message 
    /// explaining why the name is not allowed, if not.
    /// </summary>
    /// <param name="datumName">the name of the datum</param>
    /// <returns><c>null</c> if the string is a valid, unused new vdatum name; 
    /// otherwise a message explaining why it is invalid or already in use.
    /// </returns>
    public static string ValidateNewVDatumName(string datumName)
    {
        string message = null;

        // trim
        if (null != datumName)
            datumName = datumName.Trim();

        // cannot be blank
        if (string.IsNullOrEmpty(datumName))
        {
            message = CoordinateSystemRes.DatumNameCannotBeEmpty;
        }
        // datum name cannot be factory based
        else if (!FactoryCoordinateSystemNamesHelper.IsNameValidForCustomVDatum(datumName))
        {
            message = CoordinateSystemRes.DatumNameCannotBeFactoryBasedName;
        }
        // datum name begining with "D_" cannot be factory based 
        else if (!FactoryCoordinateSystemNamesHelper.IsNameValidForCustomVDatum("D_" + datumName))
        {
            message = CoordinateSystemRes.DatumNameCannotBeFactoryBasedName;
        }
        // must match our naming pattern
        else if (!_validationRegEx.IsMatch(datumName))
        {
            message = CoordinateSystemRes.DatumNameInvalid;
        }

        return message;
    }
    /// <summary>
    /// Validates the supplied name to determine whether a new spheroid name is allowable 
    /// by the CoordinateSystemFactory's naming standards and returns a message 
    /// explaining why the name is not allowed, if not.
    /// </summary>
    /// <param name="sphName">the name of the spheroid</param>
    /// <returns><c>null</c> if the string is a valid, unused new spheroid name; 
    /// otherwise a message explaining why it is invalid or already in use.
    /// </returns>
    public static string ValidateNewSpheroidName(string sphName)
    {
      string message = null;

      // trim
      if (null != sphName)
        sphName = sphName.Trim();

      // cannot be blank
      if (string.IsNullOrEmpty(sphName))
      {
        message = CoordinateSystemRes.SpheroidNameCannotBeEmpty;
      }
        // spheroid name cannot match factory names
      else if (!FactoryCoordinateSystemNamesHelper.IsNameValidForCustomSpheroid(sphName))
      {
        message = CoordinateSystemRes.SpheroidNameCannotBeFactoryBasedName;
      }
        // spheroid name beginning with "S_" cannot match factory names
      else if (!FactoryCoordinateSystemNamesHelper.IsNameValidForCustomSpheroid("S_" + sphName))
      {
        message = CoordinateSystemRes.SpheroidNameCannotBeFactoryBasedName;
      }
        // must match our naming pattern
      else if (!_validationRegEx.IsMatch(sphName))
      {
        message = CoordinateSystemRes.SpheroidNameInvalid;
      }

      return message;
    }


    #endregion

    /// <summary>
    /// Picks the spatial reference. This will bring up the Spatial Reference Picker
    /// </summary>
    /// <param name="title">Title you want on the spatial reference picker</param>
    /// <param name="props">Picker properties to use when bringing up the picker</param>
    /// <param name="parentViewModel">Parent (owner) if desired</param>
    /// <param name="width">Width of the dialog</param>
    /// <param name="height">Height of the dialog</param>
    /// <returns></returns>
    public static Task<SpatialReference> PickSpatialReference(string title, CoordinateSystemPickerProperties props, ViewModelBase parentViewModel = null, double width = 510, double height = 310)
    {
      var pickerProps = props;
      // With null props a default set is used and the caller has no handle on it.
      if (pickerProps == null)
        pickerProps = new CoordinateSystemPickerProperties();

      var dlgContainer = new CustomContentDialogViewModel(title, new CoordinateSystemPicker() { Properties = pickerProps }, width, height);

      //watch for changes in validation result so we can enable/disable the ok button
      PropertyChangedEventHandler validationChanged = (sender, e) =>
      {
        // The string must match the property name exactly, or the OK button never follows
        // validation.
        if (e.PropertyName == "CoordinateSystemPickerPropertiesValidationResult")
        {
          var result = pickerProps.CoordinateSystemPickerPropertiesValidationResult;
          dlgContainer.IsValid = result.IsValid;
        }
      };
      pickerProps.PropertyChanged += validationChanged;

      //pop the dialog
      DialogManager.ShowDialog(dlgContainer, parentViewModel);

      // Removed once ShowDialog returns so that caller-owned props do not keep the dialog
      // container alive through the closure.
      pickerProps.PropertyChanged -= validationChanged;

      // A null result, a close without OK or Cancel, counts as cancelled.
      if (dlgContainer.DialogResult.HasValue && dlgContainer.DialogResult == true)
      {
        // The picker's task is returned as is; the caller awaits the spatial reference.
        return pickerProps.GetSpatialReference();
      }

      // Cancel gives an already completed task holding null, not a faulted or cancelled task.
      return Task.FromResult<SpatialReference>(null);
    }

    #region File Explorer

    [DllImport("User32.dll")]
    private static extern int SetForegroundWindow(int hWnd);

    /// <summary>
    /// Utility to show the specified file in a Windows Explorer window.
    /// </summary>
    /// <param name="path">The full path of the file to show in Windows Explorer.</param>
    /// <remarks>This method will attempt to open a new Windows Explorer window, or bring an existing 
    /// Windows Explorer window to the foreground in order to show the specified file.</remarks>
    public static void ShowFileInBrowser(string path)
    {
      // An Explorer window already showing the file is reused rather than opening a second one.
      var windowHandle = GetExplorerWindowHandle(path);
      //If we find the window, bring it to the front and return.
      if (windowHandle > 0)
      {
        SetForegroundWindow(windowHandle);
        return;
      }

      //This is the blessed way to show a file in explorer.
      //I assume other methods like InvokeVerb will eventually fail at some point...
      string args = string.Format("/select, \"{0}\"", path);
      // Explorer is started from the Windows folder by full path instead of being looked up on the
      // search path.
      string explorer = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), "explorer.exe");
      System.Diagnostics.Process.Start(new ProcessStartInfo
      {
        FileName = explorer,
        Arguments = args,
        UseShellExecute = true
      });

      //Unfortunately trying to get the explorer window handle here doesn't work.
      //This appears to be because explorer creates it asynchronously.

      //Spawn a task to find the window and bring it to the front.
      BringExplorerWindowToFront(path);
    }

    /// <summary>
    /// Bring the explorer window with the given path in its selected.ItemPath forefront.
    /// Starts a task in the background to delay seeking the explorer window because it may
    /// take some time to appear.
    /// </summary>
    /// <param name="selectedFileFullPath">The selected file full path.</param>
    private static void BringExplorerWindowToFront(string selectedFileFullPath)
    {
      // Fire and forget: ShowFileInBrowser returns at once and the search runs on a thread-pool
      // thread.
      Task.Run(() =>
      {
        bool found = false;

        //use flags so that we can track application or project closing while task is running
        //if these events occur we should bail out.
        var applicationClosing = false;
        var projectClosing = false;

        SubscriptionToken applicationClosingToken = null;
        SubscriptionToken projectClosingToken = null;

        try
        {

          // Subscribed before polling so a project or application closing during the wait stops
          // the loop at the next attempt.
          projectClosingToken = ArcGIS.Desktop.Core.Events.ProjectClosingEvent.Subscribe((args) =>
          {
            projectClosing = true;
            return Task.FromResult(0);
          });

          applicationClosingToken = ArcGIS.Desktop.Framework.Events.ApplicationClosingEvent.Subscribe((args) =>
          {
            applicationClosing = true;
            return Task.FromResult(0);
          });

          //Search for 10 seconds.
          //explorer seems to be async so try for 10 seconds or until found
          for (int x = 0; x < 10; x++)
          {
            //Find the window based on the selected item path.
            var handle = GetExplorerWindowHandle(selectedFileFullPath);

            //See if we found the window.
            found = (handle > 0);

            // At most 10 attempts with a 1 second sleep between them, so about 9 seconds of
            // waiting plus the time of each shell scan.
            if (found || applicationClosing || projectClosing)
            {
              if (found)
              {
                //Bring the window to the front.
                SetForegroundWindow(handle);
              }

              break;
            }
            else
            {
              //wait some number of seconds and try again
              System.Threading.Thread.Sleep(1000);
            }
          }

        }
        finally
        {
          // Tokens are null-checked because a Subscribe call can fail before its token is
          // assigned.
          if(applicationClosingToken != null)
            ApplicationClosingEvent.Unsubscribe(applicationClosingToken);

          if(projectClosingToken != null)
            ProjectClosingEvent.Unsubscribe(projectClosingToken);
        }

      });
    }

    /// <summary>
    /// Return the window handle of the explorer window with the given
    /// path in its selected.ItemPath.
    /// </summary>
    /// <param name="selectedFileFullPath">The selected file full path.</param>
    private static int GetExplorerWindowHandle(string selectedFileFullPath)
    {
      // Zero means not found or failed; callers treat only a positive handle as a hit.
      int windowHandle = 0;
      // Declared outside the try so the finally block can release it after a failure partway
      // through.
      dynamic shellApplication = null;
      try
      {
        //Get the instance of "shell.application" and GetEnumerator for shell windows
        shellApplication = Activator.CreateInstance(Type.GetTypeFromProgID("Shell.Application"));
        // Late-bound COM through dynamic; any member missing at run time throws and is swallowed
        // by the catch below, giving 0.
        dynamic shellWindows = shellApplication.Windows();

        // The count is read once; a window closing during the loop can throw, which also ends in
        // 0.
        int count = shellWindows.Count;

        //Enumerate through the currently opened shell windows
        for (int i = 0; i < count; i++)
        {
          // The shell window list also holds browser windows, so only entries whose host is
          // explorer.exe, compared case-insensitively, are examined.
          dynamic item = shellWindows.Item[i];
          if (item == null)
            continue;

          //Bring the window forward only if it is an explorer window
          if (Path.GetFileName((string)item.FullName).ToLower() != "explorer.exe")
            continue;

          // Windows without a document or focused item yield null through the null-conditional
          // chain and are skipped.
          string selectedItemPath = (string)(item?.document?.focuseditem?.path);

          // Case-insensitive comparison, as Windows paths are; a relative path finds nothing and a
          // new window is opened.
          if (selectedItemPath != null && selectedItemPath.Equals(selectedFileFullPath, StringComparison.OrdinalIgnoreCase))
          {            
            // HWND is narrowed to int to match the SetForegroundWindow declaration.
            windowHandle = (int)item.HWND;
            break;
          }
        }
      }
      catch
      {
        //ignore
      }
      finally
      {
        if (shellApplication != null)
          Marshal.FinalReleaseComObject(shellApplication);
      }

      return windowHandle;
    }

    #endregion

  }
}
