using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using QuaneniaSoftware.Windows.Media;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Framework.Properties;

namespace ArcGIS.Desktop.Framework
{
  /// <summary>
  /// This intercepts dispatcher exceptions of known kinds, marks them handled and warns the user.
  /// Anything not recognized stays unhandled, so WPF shuts the application down.
  /// </summary>
  internal class UnhandledGUIExceptionHandler
  {
    /// <summary>
    /// The values index _lastUnhandledExceptionTicks, so they must stay 0-based and contiguous.
    /// </summary>
    private enum SupportedTypes
    {
      WPFRenderingError = 0,
      OutOfMemory = 1,
      ClipboardError = 2
    }

    private static int sOutOfMemoryTrapCount = 0;
    /// <summary>
    /// This is the minimum gap in milliseconds between two warnings of the same kind.
    /// </summary>
    private const int notificationIntervalTimeout = 10000;

    //store a tick time for each of the unhandled excetion types we intercept
    private int[] _lastUnhandledExceptionTicks;

    #region Native Methods
    /// <summary>
    /// P/Invoke binds on first call, and this is only called when a Win32Exception reaches the
    /// handler.
    /// </summary>
    [DllImport("UIFrameworkUtil.dll", CallingConvention = CallingConvention.StdCall)]
    private static extern bool InHighRiskMessage();
    #endregion

    /// <summary>
    /// There is one tick slot per enum member, starting at 0. Because TickCount counts milliseconds
    /// since boot, the first warning of a kind shows once the system has been up more than 10
    /// seconds.
    /// </summary>
    public UnhandledGUIExceptionHandler()
    {
      //init type array
      _lastUnhandledExceptionTicks = new int[Enum.GetNames(typeof(SupportedTypes)).Length];

      for (int i = 0; i < Enum.GetNames(typeof(SupportedTypes)).Length; i++)
      {
        _lastUnhandledExceptionTicks[i] = 0;
      }
    }

    /// <summary>
    /// Nothing is installed in test mode or under a debugger, so there the exceptions surface
    /// normally. Installing also requires a running Application.
    /// </summary>
    public void Install()
    {
      if (FrameworkApplication.TestMode)
        return;

      if (Debugger.IsAttached)
        return;

      var app = Application.Current;
      if (app == null)
        return;

      var dispatcher = app.Dispatcher;
      if (dispatcher != null)
        dispatcher.UnhandledException += Dispatcher_UnhandledException;
    }

    /// <summary>
    /// This reads a private Dispatcher field. A count above zero means processing is disabled. A
    /// missing or unreadable field reports not disabled.
    /// </summary>
    private bool IsDispatcherDisabled(Dispatcher dispatcher)
    {
      if (dispatcher == null)
        return false;
      try
      {
        FieldInfo field = typeof(Dispatcher).GetField("_disableProcessingCount", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);
        if (field != null)
        {
          int fieldValue = (int)field.GetValue(dispatcher);
          if (fieldValue > 0)
            return true;
        }
      }
      catch
      {
        // ignored
      }

      return false;
    }

    /// <summary>
    /// The walk goes from the outer exception inward. The first recognized level handles it and
    /// stops the walk. Every unrecognized level records focus details before moving to its inner
    /// exception.
    /// </summary>
    private void Dispatcher_UnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
      var eSink = e.Exception; //the sink exception we use to drill down to the very inner most exception

      //Drill down to inner most exception. Watch out for bogus LOOPS!
      do
      {
        // These are exact type comparisons, so subclasses do not match. The exception is
        // TaskCanceledException, which is tested with "is".
        var objExceptionType = eSink.GetType();

        //Catch the invalid dispatcher exception that happens during closedown when you're working with XAML Framelements.
        //This fools the Dispatcher into thinking its disabled when all its really doing is shutting down an trying to
        //draw the main window. Avoids an A/V later as well because all the components didn't get there notification to
        //exit.
        if (objExceptionType == typeof(InvalidOperationException))
        {
          // An InvalidOperationException is only swallowed while the dispatcher reports processing
          // disabled. Otherwise the walk continues inward.
          if (IsDispatcherDisabled(sender as Dispatcher))
          {
            FrameworkApplication.SetCrashDumpComment("ERROR:Dispatcher", "Suspended");
            e.Handled = true;
            return;
          }
        }
        else if (eSink is System.Threading.Tasks.TaskCanceledException)
        {
          //Show window from a background operation retuns a taskCancelledException but can be safely ignored.
          e.Handled = true;
          return;
        }
        else if (objExceptionType == typeof(OutOfMemoryException))
        {
          ShowNotification(SupportedTypes.OutOfMemory);

          e.Handled = true;
          sOutOfMemoryTrapCount++;
          return;
        }
        else if (objExceptionType == typeof(COMException) && eSink.HResult == unchecked((int)0x88980406))
        {
          ShowNotification(SupportedTypes.WPFRenderingError);
          e.Handled = true;
          return;
        }
        else if (objExceptionType == typeof(COMException) && (eSink.HResult == unchecked((int)0x800401D0) || eSink.HResult == unchecked((int)0x800401D1) || eSink.HResult == unchecked((int)0x800401D2) || eSink.HResult == unchecked((int)0x800401D3) || eSink.HResult == unchecked((int)0x800401D4)))
        {
          //Handle exceptions that pop-up when accessing the Clipboard. These exceptions are unavoidable because of underlying CLR issues in .Net 4.0 and
          //because multiple tools and plugins can access the Clipboard simultaneously. We trap the exceptions in one place here and inform the users using a
          //system wide warning
          //0x800401D0 - CLIPBRD_E_BAD_DATA - Data on clipboard is invalid
          //0x800401D1 - CLIPBRD_E_CANT_CLOSE - Cannot close the clipboard
          //0x800401D2 - CLIPBRD_E_CANT_EMPTY - Cannot empty the clipboard
          //0x800401D3 - CLIPBRD_E_CANT_OPEN - Cannot open the clipboard
          //0x800401D4 - CLIPBRD_E_CANT_SET - Cannot set the clipboard.
          ShowNotification(SupportedTypes.ClipboardError);
          e.Handled = true;
          return;
        }
        else if (objExceptionType == typeof(Win32Exception))
        {
          //WM_DEVICECHANGE can come in while rendering windows and trying to show a message, ignore wine 
          //the system is in a high risk message window
          if (InHighRiskMessage())
          {
            e.Handled = true;
            return;
          }
        }
        else if (e.Exception.TargetSite?.Name == "AsNonNullVisual")
        {
          // The ScrollViewer gets the mouse Wheel event and relays it onto its parent.  Since
          // a TreeViewItem does not have a parent (it hangs off the TreeView) the exception occurs.
          // e.g. mitigating bug BUG-000096265
          e.Handled = true;
          return;
        }
        else if (((e.Exception.TargetSite?.Name == "GetParent") || (e.Exception.TargetSite?.Name == "FindScrollOffset")))
        {
          // e.g. mitigating bug from C1FlexG/Grid code
          e.Handled = true;
          return;
        }

        //Collect object related information since we really didn't know/handle this WPF exception
        CollectWPFDetails();
        
        //move to next inner most exception
        eSink = eSink.InnerException; //loop exit condition

      } while (eSink != null);

      //if we didn't explictly handled the event then it will crash
      //as WPF will perform a shutdown for us
      //In WPF, you called the Application.ShutDown to kill your application. Internally, first it will call the Dispatcher.InvokeShutdown to call your 
      //thread's msgLoop (after dispatcher does a PostQuitMessage hack), to give your QUIT_LOOP message, and then handles the the OnExitProcess to kill 
      //your application.
      //so don't try to gracefully shutdown now in the case of a failed exception
    }

    /// <summary>
    /// This writes crash-dump comments about the focused element. It records its ID, falling back
    /// to the ID of an enclosing DataGrid, then its DataContext text, and finally its ToString when
    /// no ID was found.
    /// </summary>
    private void CollectWPFDetails()
    {
      var oFocusedElement = System.Windows.Input.Keyboard.FocusedElement;
      if (oFocusedElement == null)
        return;

      string elementID = string.Empty;

      //WPF: Framework elements
      if (oFocusedElement is FrameworkElement)
      {
        var element = oFocusedElement as FrameworkElement;

        //figure out if this is a DataContext repeated region, eg a DataGridRow and a bound
        //Model. If so save off some information about this to help
        object dataContext = element.DataContext;

        elementID = GetElementID(element);

        //if we could not get an identifier for the framework element out, demeter law allows us one more attempt 
        //by querying our parent DataGrid for one
        if(string.IsNullOrEmpty(elementID))
        {
          var dataGrid = QuaneniaSoftware.Windows.Media.VisualTreeHelperExtended.GetAncestor((System.Windows.Input.Keyboard.FocusedElement as FrameworkElement), typeof(DataGrid)) as DataGrid;
          elementID = GetElementID(dataGrid);
        }

        if (!string.IsNullOrEmpty(elementID))
          FrameworkApplication.SetCrashDumpComment("WPF.FocusedElementID", elementID);

        if (dataContext != null)
          FrameworkApplication.SetCrashDumpComment("WPF.FocusedElementDataCtx", dataContext.ToString());
      }

      // This is also reached when focus is on a non-FrameworkElement, where elementID is still
      // empty.
      if (string.IsNullOrEmpty(elementID))
      {
        // Unknown Element
        elementID = oFocusedElement.ToString();
        FrameworkApplication.SetCrashDumpComment("WPF.FocusedElement", elementID);
      }
    }

    /// <summary>
    /// The lookup order is automation ID, then automation name, then Name. It returns null for a
    /// null element, and may return an empty string when none of them is set.
    /// </summary>
    private string GetElementID(FrameworkElement frameworkElement)
    {
      if (frameworkElement == null)
        return null;

      //first try automation id (is what arctoolbox frequently uses)
      string elementID = frameworkElement.GetValue(AutomationProperties.AutomationIdProperty) as string;

      //try name if automation id is not set
      if (string.IsNullOrEmpty(elementID))
        elementID = AutomationProperties.GetName(frameworkElement);

      //if name not set, then x:Name, this might never get anywhere since x:Name is compile
      //time declaration i.e. x:Name != Name
      if (string.IsNullOrEmpty(elementID))
        elementID = frameworkElement.Name;

      return elementID;
    }

    private void ShowNotification(SupportedTypes type)
    {
      int now = System.Environment.TickCount;
      int itype = (int)type;

      //if interval exceeded
      if (Math.Abs(now - _lastUnhandledExceptionTicks[itype]) > notificationIntervalTimeout)
      {
        // The tick is stored only when a warning is shown, so a steady stream of faults gives one
        // warning per 10-second window.
        _lastUnhandledExceptionTicks[itype] = now; //save off tick count 

        string strMessage = string.Empty;
        string helpID = string.Empty;

        switch (type)
        {
          case SupportedTypes.WPFRenderingError:
            // Set software rendering and present warning
            System.Windows.Media.RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
            strMessage = Resources.WPFRenderingWarning;
            helpID = "ESRI_SECTION1_1A8F659DA247420C885BB21619D58768"; 
            break;

          case SupportedTypes.OutOfMemory:
            // Switch to software rendering so that WPF rendering is done by the CPU
            System.Windows.Media.RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;

            // Force memory collection
            GC.Collect();
            // Finalizers get to run and release their memory before the warning builds new UI
            // objects.
            GC.WaitForPendingFinalizers();

            strMessage = Resources.MemoryWarning;
            helpID = "ESRI_SECTION1_C30D73392D964D51A8B606128A8A6E8F";
            break;
          
          case SupportedTypes.ClipboardError:
          {
            //Notify the user that they need to take appropriate action based on the error message they got earlier.
            strMessage = Resources.ClipboardWarning;
            helpID = "ESRI_SECTION1_F81A98C4B7E24848A9BA82C3D85B7329";
            break;
          }
        }

        // A kind without a message posts nothing, but its tick has already been updated.
        if (!String.IsNullOrEmpty(strMessage))
        {
          var notification = new SystemWarningNotification(strMessage, 120001568u, helpID);

          var severity = new SystemWarningView();
          notification.Content = severity;
          FrameworkApplication.AddNotification(notification);
        }

      }

    }
  }

}
