/*
 * Hosts the start page and, while keyboard focus is inside it, paints the hosting window's title
 * bar with the control's own Background. On load it focuses its main grid and refreshes the
 * recent-projects view. Focus changes then set or clear the title bar colour, unless the view
 * model says the page is on the backstage. Title-bar lookups and changes log their errors instead
 * of throwing, and Dispose only unhooks the Loaded handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using static ArcGIS.Desktop.Framework.Utilities.EventLog;
using ArcGIS.Desktop.Internal.Framework.DragDrop;

namespace ArcGIS.Desktop.Intelligence.Configuration.UI
{
	/// <summary>
	/// Interaction logic for IntelStartPage.xaml
	/// </summary>
	internal partial class IntelStartPage : UserControl, IDisposable
	{
		public IntelStartPage()
		{
			InitializeComponent();
			this.Loaded += OnLoaded;
		}

		void OnLoaded(object sender, RoutedEventArgs e)
		{
			// Focusing the grid puts keyboard focus inside the control, which in turn triggers the
			// title bar colouring below.
			StartPageMainGrid.Focus();
			(this.DataContext as StartPageViewModel)?.RecentProjectsListCollectionView?.Refresh();
		}

		protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnIsKeyboardFocusWithinChanged(e);

			if (e.Property != UIElement.IsKeyboardFocusWithinProperty)
				return;

			if (!(e.NewValue is bool isDescendantFocused))
				return;

			var viewModel = this.DataContext as StartPageViewModel;
			// The backstage host leaves the title bar alone; a null view model does not count as
			// being on the backstage.
			if (viewModel?.IsOnBackStage == true)
				return;

			// Losing focus, or gaining it while hidden, restores the title bar.
			if (isDescendantFocused && IsVisible )
				SetTitleBarBackgroundColor();
			else
				ResetTitleBarBackgroundColor();
		}

		public void Dispose()
		{
			this.Loaded -= OnLoaded;
		}

		Border GetTitleBarBorder()
		{
			try
			{
				// Returns the first Border named titleBarBackground among the window's visual
				// descendants. The result is null when the control has no window or no such
				// border.
				return System.Windows.Window.GetWindow(this)
					?.GetVisualDescendents<Border>()
					?.Where(x => x != null && String.Equals("titleBarBackground", x.Name, StringComparison.CurrentCulture))
					?.FirstOrDefault();
			}
			catch (Exception e)
			{
				ModuleICAP.Instance.EventLogger.EventLogWrite(EventType.Error, @"Unable to find the window title bar.", true);
				ModuleICAP.Instance.EventLogger.EventLogException(e);
			}
			return null;
		}

		void SetTitleBarBackgroundColor()
		{
			try
			{
				var titleBarBorder = GetTitleBarBorder();
				
				if (titleBarBorder == null)
					return;
				// This skips the update when the title bar already uses the same brush instance.
				if (ReferenceEquals(titleBarBorder.Background, Background))
					return;

				// SetCurrentValue changes the shown value without replacing a binding or style
				// that supplies the property.
				titleBarBorder.SetCurrentValue(Border.BackgroundProperty, Background);
			}
			catch (Exception e)
			{
				ModuleICAP.Instance.EventLogger.EventLogWrite(EventType.Error, "Unable to update the window title bar color.", true);
				ModuleICAP.Instance.EventLogger.EventLogException(e);
			}
		}

		void ResetTitleBarBackgroundColor()
		{
			try
			{
                // ClearValue removes the local value, so the border falls back to its style or
                // default background.
                GetTitleBarBorder()?.ClearValue(Border.BackgroundProperty);
            }
			catch (Exception e)
			{
				ModuleICAP.Instance.EventLogger.EventLogWrite(EventType.Error, "Unable to reset the window title bar color.", true);
				ModuleICAP.Instance.EventLogger.EventLogException(e);
			}
		}
    }
}
