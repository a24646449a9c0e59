/*
 * Opens detail windows for history items and tracks them by item ID in a shared static dictionary
 * of weak references. Show reactivates a window already open for that ID, or creates one, records
 * it and sizes it from saved settings. On first use it subscribes once to the project-closed
 * event. close_window drops the entry and closes the window, and OnProjectClosed swaps in an empty
 * dictionary and closes every window still alive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using ArcGIS.Core.Events;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// View model for HistoryItemDetails.xaml
	/// </summary>
	internal class HistoryItemDetailsViewModel
	{
		/// <summary>
		/// Item whose details are shown.
		/// </summary>
		public IHistoryItem Item { get; private set; }

		/// <summary>
		/// Weak references keep an entry from holding a closed window alive, and stale entries stay
		/// until replaced or the project closes.
		/// </summary>
		protected static Dictionary<string, WeakReference<HistoryItemDetailsWindow>> popups_active = new Dictionary<string, WeakReference<HistoryItemDetailsWindow>>();
		/// <summary>
		/// Assigned only on the first Show, so the project-closed handler is subscribed once.
		/// </summary>
		protected static SubscriptionToken token = null;


		/// <summary>
		/// Close the window command.
		/// </summary>
		public static ICommand CloseCmd
		{
			get
			{
				// A new command is built on each get, and its parameter is expected to be the
				// window.
				return new RelayCommand(close_window, () => { return true; });
			}
		}

		/// <summary>
		/// Show the history item details window.
		/// </summary>
		public static void Show(IHistoryItem item, bool modal = false)
		{
			if (item == null)
				return;

			// If the window was collected or Activate returns false, execution falls through and a
			// new window replaces the entry.
			if (popups_active.TryGetValue(item.ID, out var wr) && wr.TryGetTarget(out var win) && win.Activate())
				return;

			win = new HistoryItemDetailsWindow();
			wr = new WeakReference<HistoryItemDetailsWindow>(win);
			popups_active[item.ID] = wr;
			if (token == null)
			{
				token = ProjectClosedEvent.Subscribe(OnProjectClosed);
			}

			var vm = new HistoryItemDetailsViewModel
			{
				Item = item
			};

			win.DataContext = vm;

			win.Owner = System.Windows.Application.Current.MainWindow;

			win.Width = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.HistoryItemPopupSize.Width;
			win.Height = ArcGIS.Desktop.Internal.Core.Properties.Settings.Default.HistoryItemPopupSize.Height;

			if (!modal)
			{
				win.Show();
				win.Focus();
			}
			else
				win.ShowDialog();
		}

		private static void close_window(object o)
		{
			if (o is System.Windows.Window w)
			{
				if (w.DataContext is HistoryItemDetailsViewModel vm)
				{
					// Removing the entry by the view model's item ID stops a later Show from
					// trying to reuse this window.
					popups_active.Remove(vm.Item.ID);
				}
				//closing the details window can sometimes leave the main
				//window behind it.
				if (w.Owner?.IsActive == false)
					w.Owner?.Activate();

				w.Close();
			}
		}

		private static void OnProjectClosed(ProjectEventArgs e)
		{
			if (popups_active.Count == 0)
				return;

			var list = popups_active.Values;
			// The entries are discarded before closing, and the windows are closed from the
			// captured values.
			popups_active = new Dictionary<string, WeakReference<HistoryItemDetailsWindow>>();

			foreach (var wr in list)
			{
				HistoryItemDetailsWindow win = null;
				// Null references and collected windows are skipped.
				if (wr?.TryGetTarget(out win) == true)
				{
					win.Close();
				}
			}
		}
	}
}
