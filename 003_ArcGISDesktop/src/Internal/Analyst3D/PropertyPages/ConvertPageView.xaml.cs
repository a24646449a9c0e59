/*
 * Lets the wheel scroll a DataGrid whose row details hold another DataGrid, through an attached
 * property set on the inner grid. Setting the property to the outer grid subscribes the inner
 * grid's PreviewMouseWheel and switches the outer grid to pixel scrolling. After that, each wheel
 * event over the inner grid is marked handled and raised again as a MouseWheel event on the inner
 * grid's visual parent. Clearing the property unsubscribes the handler and restores the default
 * CanContentScroll value on the previous grid.
 */
using System;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
	internal static class EnableRowDetailsDataGridScrolling
	{
		public static readonly System.Windows.DependencyProperty ParentDataGridProperty
			 = System.Windows.DependencyProperty.RegisterAttached(
			 "ParentDataGrid",
			 typeof(System.Windows.Controls.DataGrid),
			 typeof(EnableRowDetailsDataGridScrolling),
			 new System.Windows.FrameworkPropertyMetadata(null, OnParentDataGridChanged));

		public static System.Windows.Controls.DataGrid GetParentDataGrid(System.Windows.DependencyObject obj)
		{
			return (DataGrid)obj.GetValue(ParentDataGridProperty);
		}

		public static void SetParentDataGrid(System.Windows.DependencyObject obj, System.Windows.Controls.DataGrid value)
		{
			obj.SetValue(ParentDataGridProperty, value);
		}

		public static void OnParentDataGridChanged(
			object sender, System.Windows.DependencyPropertyChangedEventArgs args)
		{
			// The property is only valid on a DataGrid; attaching it to any other element throws
			// here.
			System.Windows.Controls.DataGrid detailsGrid = sender as System.Windows.Controls.DataGrid;
			if (detailsGrid == null)
			{
				throw new ArgumentException(
					 "This dependency property can only be attached to a DataGrid", "sender");
			}

			DataGrid parentDataGrid = args.NewValue as DataGrid;
			if (parentDataGrid != null)
			{
				detailsGrid.PreviewMouseWheel += OnPreviewMouseWheel;
				// With CanContentScroll false, the outer grid scrolls by pixels rather than whole
				// rows, so tall row details can be scrolled partway.
				parentDataGrid.SetValue(System.Windows.Controls.ScrollViewer.CanContentScrollProperty, false);
			}
			else
			{
				// A null new value takes this branch: the handler is detached and only the old
				// grid, if any, gets its default back.
				detailsGrid.PreviewMouseWheel -= OnPreviewMouseWheel;
				DataGrid old = args.OldValue as DataGrid;
				if (old != null)
				{
					old.SetValue(ScrollViewer.CanContentScrollProperty,
						 ScrollViewer.CanContentScrollProperty.DefaultMetadata.DefaultValue);
				}
			}
		}

		private static void OnPreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs args)
		{
			if (!args.Handled && sender is System.Windows.Controls.DataGrid detailsGrid)
			{
				// Marking the original event handled keeps the inner grid from using the wheel
				// itself.
				args.Handled = true;
				// A new MouseWheel args object is built with the same device, timestamp and delta,
				// so the bubbling event starts fresh from the inner grid.
				var ee = new System.Windows.Input.MouseWheelEventArgs(args.MouseDevice, args.Timestamp, args.Delta);
				ee.RoutedEvent = System.Windows.UIElement.MouseWheelEvent;
				ee.Source = detailsGrid;

				// The target is the inner grid's immediate visual parent, which need not be the
				// grid stored in the attached property.
				System.Windows.UIElement parentDataGrid = System.Windows.Media.VisualTreeHelper.GetParent(detailsGrid) as System.Windows.UIElement;
				if (parentDataGrid != null)
				{
					parentDataGrid.RaiseEvent(ee);
				}
			}
		}
	}
}
