using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Docking
{
	/// <summary>How the tab of a docking window flashes to draw attention.</summary>
	public enum TabFlashMode
	{
		/// <summary>The tab stops flashing.</summary>
		Stop,
		/// <summary>The tab flashes until stopped.</summary>
		Continue,
	}

	/// <summary>
	/// The host of docking windows: the tool windows docked around its edges and the document
	/// windows in its middle. A window that floats is put in a window of its own, which the site
	/// prepares through <see cref="InitializeFloatingWindow"/>.
	/// </summary>
	public class DockSite : ContentControl
	{
		/// <summary>Initializes a new instance.</summary>
		public DockSite()
		{
			this.DefaultStyleKey = typeof(DockSite);
		}

		/// <summary>Gets the document windows of the site.</summary>
		public ObservableCollection<DocumentWindow> DocumentWindows { get; } = new ObservableCollection<DocumentWindow>();

		/// <summary>Gets the tool windows of the site.</summary>
		public ObservableCollection<ToolWindow> ToolWindows { get; } = new ObservableCollection<ToolWindow>();

		/// <summary>Puts the docking window in a floating window of its own and shows it.</summary>
		public Window Float(DockingWindow dockingWindow)
		{
			if (dockingWindow == null)
				throw new ArgumentNullException(nameof(dockingWindow));

			if (dockingWindow.Parent is ContentControl host)
				host.Content = null;

			var window = new Window
			{
				Content = dockingWindow,
				Title = dockingWindow.Title,
				Owner = Window.GetWindow(this),
				ShowInTaskbar = false,
				WindowStartupLocation = WindowStartupLocation.CenterOwner,
			};
			this.InitializeFloatingWindow(window);
			window.Show();
			return window;
		}

		/// <summary>Prepares a new floating window before it shows; derived sites hook its events here.</summary>
		protected virtual void InitializeFloatingWindow(Window window) { }
	}

	/// <summary>A window that a <see cref="DockSite"/> docks, tabs or floats.</summary>
	public abstract partial class DockingWindow : ContentControl
	{
		/// <summary>Identifies the <see cref="TabFlashMode"/> dependency property.</summary>
		public static readonly DependencyProperty TabFlashModeProperty = DependencyProperty.Register(nameof(TabFlashMode), typeof(TabFlashMode), typeof(DockingWindow),
			new FrameworkPropertyMetadata(TabFlashMode.Stop));

		/// <summary>Identifies the <see cref="Title"/> dependency property.</summary>
		public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(nameof(Title), typeof(string), typeof(DockingWindow),
			new FrameworkPropertyMetadata(null));

		/// <summary>Gets or sets whether the window's tab flashes.</summary>
		public TabFlashMode TabFlashMode
		{
			get => (TabFlashMode)GetValue(TabFlashModeProperty);
			set => SetValue(TabFlashModeProperty, value);
		}

		/// <summary>Gets or sets the title shown on the window's tab.</summary>
		public string Title
		{
			get => (string)GetValue(TitleProperty);
			set => SetValue(TitleProperty, value);
		}

		/// <summary>
		/// Closes the window: takes it out of the host that shows it, and closes the floating window
		/// that holds it. The site keeps it among its windows.
		/// </summary>
		public void Close()
		{
			if (this.Parent is Window floating)
			{
				floating.Content = null;
				floating.Close();
			}
			else if (this.Parent is ContentControl host)
				host.Content = null;
			else if (this.Parent is Panel panel)
				panel.Children.Remove(this);
		}
	}

	/// <summary>A docking window that holds a document.</summary>
	public class DocumentWindow : DockingWindow
	{
		/// <summary>Initializes a new instance.</summary>
		public DocumentWindow()
		{
			this.DefaultStyleKey = typeof(DocumentWindow);
		}
	}

	/// <summary>A docking window that holds a tool.</summary>
	public class ToolWindow : DockingWindow
	{
		/// <summary>Initializes a new instance.</summary>
		public ToolWindow()
		{
			this.DefaultStyleKey = typeof(ToolWindow);
		}
	}

	/// <summary>The tabbed container of the document windows in the middle of a dock site.</summary>
	public partial class TabbedMdiContainer : TabControl
	{
		/// <summary>Initializes a new instance.</summary>
		public TabbedMdiContainer()
		{
			this.DefaultStyleKey = typeof(TabbedMdiContainer);
		}
	}
}

namespace QuaneniaSoftware.Windows.Controls.Docking.Serialization
{
	/// <summary>
	/// The layout serializer of a <see cref="DockSite"/>. The framework keeps instances of it;
	/// none of its code calls a member, so it has none yet.
	/// </summary>
	public class DockSiteLayoutSerializer
	{
	}
}
