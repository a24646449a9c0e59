using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework.Metro;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Internal.Framework
{	
	/// <summary>
	/// DialogManager helpers
	/// </summary>
	public static class DialogManager
	{
	  /// <summary>
	  /// Attached property used to set the dialog result of a window
	  /// </summary>
	  public static readonly DependencyProperty DialogResultProperty = DependencyProperty.RegisterAttached(
			"DialogResult", typeof(bool?), typeof(Window), new PropertyMetadata(null, DialogManager.OnSetDialogResultCallback));

	  /// <summary>
	  /// Every static helper forwards to whatever Current holds at call time, so replacing it
	  /// redirects all dialogs.
	  /// </summary>
	  static DialogManager()
	  {
      Current = new DefaultDialogManager();
	  }

	  /// <summary>
	  /// Gets/sets the current DialogManager instance
	  /// </summary>
	  public static IDialogManager Current { get; set; }	  	  

	  /// <summary>
	  /// Shows a modeless dialog using the proper dialog manager depending on the viewModel
	  /// </summary>
	  /// <param name="viewModel">ViewModel of the window to be shown</param>
	  /// <param name="parentViewModel">viewModel of the parenting window</param>
	  /// <param name="callback">(optional) Closing event handler callback</param>
	  /// <returns>Window being shown</returns>
	  public static Window Show(ViewModelBase viewModel, ViewModelBase parentViewModel, EventHandler callback = null)
	  {
      // Passing null for the position leaves placement to the window itself.
      return Current.Show(viewModel, parentViewModel, null, callback);
	  }

	  /// <summary>
	  /// Shows a modal dialog using from the viewModel type
	  /// </summary>
	  /// <param name="viewModel">ViewModel of the window to be shown</param>
	  /// <param name="parentViewModel">viewModel of the parenting window</param>
	  /// <param name="callback">(optional) Closing event handler callback</param>
	  public static void ShowDialog(ViewModelBase viewModel, ViewModelBase parentViewModel = null, EventHandler callback = null)
    {
      Current.ShowDialog(viewModel, parentViewModel, null, callback);
    }

	  /// <summary>
	  /// Shows a modeless dialog using the proper dialog manager depending on the viewModel
	  /// </summary>
	  /// <param name="viewModel">ViewModel of the window to be shown</param>
	  /// <param name="parentViewModel">viewModel of the parenting window</param>
	  /// <param name="showPosition">Position the window should be shown.  This is the center position of the window</param>
	  /// <param name="callback">(optional) Closing event handler callback</param>
	  /// <returns>Window being shown</returns>
	  public static Window Show(ViewModelBase viewModel, ViewModelBase parentViewModel, Point showPosition, EventHandler callback = null)
	  {
	    return Current.Show(viewModel, parentViewModel, showPosition, callback);
	  }

	  /// <summary>
	  /// Shows a modal dialog using from the viewModel type
	  /// </summary>
	  /// <param name="viewModel">ViewModel of the window to be shown</param>
	  /// <param name="parentViewModel">viewModel of the parenting window</param>
	  /// <param name="showPosition">Position the window should be shown.  This is the center position of the window</param>
	  /// <param name="callback">(optional) Closing event handler callback</param>
	  public static void ShowDialog(ViewModelBase viewModel, ViewModelBase parentViewModel, Point showPosition, EventHandler callback = null)
	  {
	    Current.ShowDialog(viewModel, parentViewModel, showPosition, callback);
	  }	  	  

	  /// <summary>
	  /// Shows a message box
	  /// </summary>
	  public static MessageBoxResult ShowMessageBox(string text, string caption = "", MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Question)
	  {
      return Current.ShowMessageBox(text, caption, button, image);
	  }

	  /// <summary>
	  /// Shows a message box, with overridden button text.
	  /// </summary>
	  /// <param name="text">Text to be displayed for message dialog.</param>
	  /// <param name="caption">Dialog caption.</param>
	  /// <param name="button">Buttons set to display. MinimalOkCancel style will display OK/Cancel buttons, others display Yes/No/Cancel buttons.</param>
	  /// <param name="okButtonText">Override for OK button text.</param>
	  /// <param name="cancelButtonText">Override for Cancel button text.</param>
	  /// <param name="yesButtonText">Override for Yes button text.</param>
	  /// <param name="noButtonText">Override for No button text.</param>
	  /// <param name="image">Icon to be displayed for message dialog.</param>
	  /// <returns>Result of user button selection.</returns>
	  public static MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton button,
	    string okButtonText, string cancelButtonText, string yesButtonText, string noButtonText, MessageBoxImage image = MessageBoxImage.Question)
	  {
      // Only the default manager knows the custom button texts. Any other manager gets the
      // standard call, and the overrides are dropped.
      var defaultManager = Current as DefaultDialogManager;
      if (defaultManager != null)
	      return defaultManager.ShowMessageBox(text, caption, button, okButtonText, cancelButtonText, yesButtonText, noButtonText, image);
	    return Current.ShowMessageBox(text, caption, button, image);
	  }

	  /// <summary>
	  /// Shows an OpenFile or SaveFile dialog (owned by the owner when one is given)
	  /// </summary>
	  public static bool? ShowFileDialog(FileDialog dialog, Window owner = null)
	  {
      return Current.ShowFileDialog(dialog, owner);
	  }

    /// <summary>
    /// Attempts to find the business layers parented window, this is commonly
    /// used when showing dialogs respective to the appropriate parent
    /// </summary>
    /// <param name="viewModel">ViewModel to find the window for, null for default window</param>
    /// <returns>Founding Window or Null</returns>
	  public static Window FindParentingWindow(ViewModelBase viewModel)
	  {
      // A manager that does not implement IDialogManagerUI cannot resolve parents, so null is
      // returned.
      IDialogManagerUI dmui = Current as IDialogManagerUI;
      if (dmui == null)
        return null;

      return dmui.FindParentingWindow(viewModel);
    }

    public static IntPtr FindParentingWindowHandle(ViewModelBase viewModel)
    {
      IDialogManagerUI dmui = Current as IDialogManagerUI;
      if (dmui == null)
        return IntPtr.Zero;

      return dmui.FindParentingWindowHandle(viewModel);
    }

	  /// <summary>
	  /// For internal use only
	  /// </summary>
	  public static void SetDialogResult(UIElement element, bool? value)
	  {
			if (element != null)
				element.SetValue(DialogResultProperty, value);
	  }

    /// <summary>
    /// For internal use only
    /// </summary>
    public static bool? GetDialogResult(UIElement element)
	  {
			if (element != null)
				return (bool?)element.GetValue(DialogResultProperty);
      return null;
	  }

	  /// <summary>
	  /// The property is registered with owner type Window but can be set on any UIElement. Only a
	  /// visible Window has its DialogResult changed, which in WPF closes a window shown modally.
	  /// </summary>
	  static void OnSetDialogResultCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
	  {
      // there can be an exception when setting the Window.DialogResult property when the Window is not visible
      // catch it so we don't crash
			try
			{
				Window window = null;
				if (dependencyObject != null)
					window = dependencyObject as Window;
				if (window != null)
				{
					if (window.IsVisible)
						window.DialogResult = e.NewValue as bool?;
				}
			}
			catch (Exception ex)
			{
        EventLog.Write(EventLog.EventType.Error, String.Format("Error in SetDialog Result: {0}", ex.Message), false);
			}
	  }
	}

  /// <summary>
  /// Default Dialog Manager for use as the IDialogManager implementation in the DialogManager class
  /// </summary>
  internal class DefaultDialogManager : IDialogManager, IDialogManagerUI
  {
    /// <summary>
    /// Show is the modeless path. It returns the window as soon as it is shown.
    /// </summary>
    Window IDialogManager.Show(ViewModelBase viewModel, ViewModelBase parentViewModel, Point? showPosition, EventHandler callback)
    {
      return ShowInternal(true, viewModel, parentViewModel, showPosition, callback);
    }

    /// <summary>
    /// ShowDialog is the modal path. It blocks until the dialog closes.
    /// </summary>
    void IDialogManager.ShowDialog(ViewModelBase viewModel, ViewModelBase parentViewModel, Point? showPosition, EventHandler callback)
    {
      ShowInternal(false, viewModel, parentViewModel, showPosition, callback);
    }

    /// <summary>
    /// The order matters. The view is created and bound first, handlers and owner are set before
    /// positioning, and showing comes last.
    /// </summary>
    private Window ShowInternal(bool modeless, ViewModelBase viewModel, ViewModelBase parentViewModel, Point? showPosition, EventHandler callback)
    {
      var dialog = Locate(viewModel);
      if (dialog == null)
        return null;

      dialog.FlowDirection = ArcGIS.Desktop.Framework.FrameworkApplication.FlowDirection;
      // The view model is assigned before showing, so bindings resolve on the first layout pass.
      dialog.DataContext = viewModel;

      // Bi-direction binding for use in the view
      ((IView)viewModel).View = dialog;

      // The flag makes the centering shift apply once, even if Loaded is raised again.
      bool first = true;
      if (showPosition != null)
      {
        dialog.Loaded += (sender, e) =>
          {
            //once loaded move to correct position,this handles the scenario where the the size of the window has changed and
            //the center position needs to be recalculated
            if (!first)
              return;
            first = false;

            // Loaded provides the rendered size, so the top-left set from showPosition is moved
            // back by half of it. Example: position (600, 450) DIP with a 400x300 window gives
            // Left 400 and Top 300.
            dialog.Left = dialog.Left - dialog.RenderSize.Width / 2.0;
            dialog.Top = dialog.Top - dialog.RenderSize.Height / 2.0;
          };
      }

      // Notify the callback when the dialog is closed

      dialog.Closed += (sender, e) =>
      {
        if (callback != null)
          callback(viewModel, EventArgs.Empty);
      };

      // Only a visible window becomes the owner, because WPF refuses an owner that has never been
      // shown.
      var owner = FindParentingWindow(parentViewModel);
      if (owner != null && owner.IsVisible)
        dialog.Owner = owner;

      if (showPosition != null)
      {
        // showPosition is in device pixels, and dividing by the owner's device scale turns it into
        // DIPs. Example: at 150% scaling M11 is 1.5, so X 1500 becomes Left 1000.
        PresentationSource source = dialog.Owner != null ? PresentationSource.FromVisual(dialog.Owner) : null;
        if (source != null && source.CompositionTarget != null)
        {
          Matrix m = source.CompositionTarget.TransformToDevice;
          dialog.Left = showPosition.Value.X / m.M11;
          dialog.Top = showPosition.Value.Y / m.M22;
        }
        else
        {
          dialog.Left = showPosition.Value.X;
          dialog.Top = showPosition.Value.Y;
        }
      }

      // A position set in code turns off saved-position restore, so the restored position cannot
      // override it.
      MetroWindow metroDialog = dialog as MetroWindow;
      if (metroDialog != null)
      {
        //if we are setting the position in code then do not want the window to handle it.
        if (showPosition != null)
          metroDialog.SaveWindowPosition = false;

        if (modeless)
          metroDialog.Show();
        else
          metroDialog.ShowDialog();
      }
      else if (modeless)
        dialog.Show();
      else
        MetroWindow.ShowDialogEx(dialog);

      // For modal dialogs this returns only after the window has closed and the callback has run.
      return dialog;
    }

    public FlowDirection FlowDirection
    {
      // This is pretty naive, but for languages like German we
      // want to avoid blanket turning on RightToLeft, particularly
      // on the mode switching on the docking panes
      get
      {
        // The direction depends only on whether the current UI culture is right-to-left.
        return CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ?
                FlowDirection.RightToLeft : FlowDirection.LeftToRight;
      }
    }

    /// <summary>
    /// Manages instantiating a window using a viewModel assigned to it
    /// </summary>
    /// <param name="viewModel">ViewModel to create mapping from</param>
    /// <returns>The window being created</returns>
    internal static Window Locate(ViewModelBase viewModel)
    {
      // The view type comes from the view model's full name with every "Model" removed. It is
      // looked up only in the view model's assembly. Example: "App.Views.OptionsViewModel" becomes
      // "App.Views.OptionsView".
      Type modelType = viewModel.GetType(); // e.g. MyClass.FooModelView

      // types without the 'model' extension in their name will not be located, so lets just strip off the ending model anyhow

      string viewType = modelType.FullName.Replace("Model", String.Empty);

      Type type = modelType.Assembly.GetType(viewType);

      // now just remove the model off the ending because there is a weird class that doesn't have the Model in the actual class name,
      // but the xaml is named with Model in it - grrr!
      if (type == null)
      {
        // The fallback strips only a trailing "Model". Example: for
        // "App.ModelTools.OptionsViewModel", the first try is "App.Tools.OptionsView" and the
        // fallback is "App.ModelTools.OptionsView".
        if (modelType.FullName.EndsWith("Model"))
		    {
          viewType = modelType.FullName.Substring(0, modelType.FullName.Length - "Model".Length);
		    }

        type = modelType.Assembly.GetType(viewType);
      }

      // The located type must derive from Window and have a parameterless constructor, otherwise
      // this throws.
      return (Window)Activator.CreateInstance(type);
    }

    public MessageBoxResult ShowMessageBox(string text, string caption, MessageBoxButton button, MessageBoxImage image = MessageBoxImage.Question)
    {
      // In test mode no UI appears, and Cancel is returned.
      if (FrameworkApplication.TestMode)
        return MessageBoxResult.Cancel;

      // OK is passed as the default result.
      return ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(text, caption, button, image, MessageBoxResult.OK);
    }

    /// <summary>
    /// Shows a message box, with overridden button text and a default Yes/No/Cancel result indicator.
    /// </summary>
    /// <param name="text">Text to be displayed for message dialog.</param>
    /// <param name="caption">Dialog caption.</param>
    /// <param name="button">Buttons set to display. MinimalOkCancel style will display OK/Cancel buttons, others display Yes/No/Cancel buttons.</param>
    /// <param name="okButtonText">Override for OK button text.</param>
    /// <param name="cancelButtonText">Override for Cancel button text.</param>
    /// <param name="yesButtonText">Override for Yes button text.</param>
    /// <param name="noButtonText">Override for No button text.</param>
    /// <param name="image">Icon to be displayed for message dialog.</param>
    /// <returns>Result of user button selection.</returns>
    public MessageBoxResult ShowMessageBox(
      string text, 
      string caption, 
      MessageBoxButton button,
      string okButtonText,
      string cancelButtonText,
      string yesButtonText,
      string noButtonText,
      MessageBoxImage image = MessageBoxImage.Question)
    {
      if (FrameworkApplication.TestMode)
        return MessageBoxResult.Cancel;
      return ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show(
        text, 
        caption, 
        button, 
        okButtonText, cancelButtonText, yesButtonText, noButtonText, 
        image);
    }

    public bool? ShowFileDialog(FileDialog dialog, Window owner)
    {
      if (owner == null)
        return dialog.ShowDialog();

      return dialog.ShowDialog(owner);
    }

    /// <summary>
    /// A window found for the view model is returned only if it is visible, and a hidden one gives
    /// null. With no view model window, the main window is returned whether visible or not. Any
    /// exception also gives null.
    /// </summary>
    public Window FindParentingWindow(ViewModelBase viewModel)
    {
      try
      {
        if (System.Windows.Application.Current == null)
          return null;

        Window window = null;
        if (viewModel != null)
          window = FindViewModelWindow(viewModel);
        if (window == null)
        {
          window = System.Windows.Application.Current.MainWindow; //Default to main window;
          return window;
        }


        if (window.IsVisible)
          return window;
      }
      catch
      {
        // ignored
      }

      return null;
    }

    public IntPtr FindParentingWindowHandle(ViewModelBase viewModel)
    {
      Window window = FindParentingWindow(viewModel);
      if (window != null)
        return new WindowInteropHelper(window).Handle;

      return IntPtr.Zero;
    }

    /// <summary>
    /// Attempts to find the window a viewModel is attached to
    /// </summary>
    /// <param name="viewModel">ViewModel to find window origination from</param>
    /// <returns>Window or Null</returns>
    private Window FindViewModelWindow(ViewModelBase viewModel)
    {
      if (viewModel == null)
        return null;

      // The view model must implement IView. The cast throws otherwise, and FindParentingWindow
      // catches it.
      ContentControl window = ((IView)viewModel).View;
      if (window == null)
        return null;

      // If the view has resolved to a window type just return it
      if (window is Window)
        return window as Window;

      // attempt to find the parent of the view, until we run out of ConentControl objects and should then
      // end up at the window if it exists
      for (ContentControl parent = window.Parent as ContentControl; parent != null; parent = parent.Parent as ContentControl)
      {
        if (parent is Window)
          return parent as Window;
      }

      return null;
    }
  }
}
