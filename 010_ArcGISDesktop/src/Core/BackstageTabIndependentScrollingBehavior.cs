using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using ArcGIS.Desktop.Framework;
using Microsoft.Xaml.Behaviors;
using System.Windows.Data;
using System.Windows.Markup;
using System;

namespace ArcGIS.Desktop.Core
{
	/// <summary>
	/// Sizes a backstage tab's content to the backstage's content area and turns off the backstage
	/// scrollbars while the tab is loaded.
	/// </summary>
	internal class BackstageTabIndependentScrollingBehavior : Behavior<UserControl>
	{
		Backstage _backstage;
		bool m_sizeBindingsSet = false;

		#region Overrides
		protected override void OnAttached()
		{
			base.OnAttached();

			AssociatedObject.Loaded += AssociatedObject_Loaded;
			AssociatedObject.Unloaded += AssociatedObject_Unloaded;
		}
		#endregion

		#region Private Members
		private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
		{
			// The bindings are set once only, because Loaded fires again each time the tab is
			// shown.
			if (!m_sizeBindingsSet)
			{
				var grid = UIHelper.FindAncestorByName<Grid>(AssociatedObject, "outerGrid");
				if (grid != null)
				{
					var background = UIHelper.FindFirstChildInVisualTreeByName(grid, "contentBackground") as Rectangle;
					if (background != null)
					{
						var heightBinding = new Binding("ActualHeight");
						heightBinding.Source = background;
						// Makes the content exactly as tall as the background rectangle, so it
						// scrolls on its own rather than growing the backstage.
						AssociatedObject.SetBinding(FrameworkElement.HeightProperty, heightBinding);
					}
				}

				//We need to iterate through the visual tree of the ribbon to find our containing backstage. Simply iterating up
				//the visual tree after certain point loses track of our backstage.
				_backstage = UIHelper.FindAncestor<Backstage>(AssociatedObject);

				//Since insize labels is enabled in tabs, we need to set the contained content explicitly to the actual width of
				//the headers available space left to the backstage otherwise our nice left aligned content will be centered little way in.	
				var pane = UIHelper.FindAncestor<Grid>(AssociatedObject);

				TabPanel scc = null;
				if (pane != null)
				{
					scc = UIHelper.FindChild<TabPanel>(pane, true);
				}

				if ((scc != null) && (_backstage != null))
				{

					// The width is worked out from the backstage width and the tab header panel
					// width.
					var multiBinding = new MultiBinding();
					multiBinding.Converter = new BackstageContentWidthConverter();

					var backstageBinding = new Binding("ActualWidth");
					backstageBinding.Source = _backstage;

					var commandBinding = new Binding("ActualWidth");
					commandBinding.Source = scc;

					multiBinding.Bindings.Add(backstageBinding);
					multiBinding.Bindings.Add(commandBinding);
					AssociatedObject.SetBinding(FrameworkElement.WidthProperty, multiBinding);
				}

				// Marked done even if nothing was found, so a tree missing these parts is not
				// searched again on every load.
				m_sizeBindingsSet = true;
			}

			//hide scrollbars on the backstage I'm within.
			if (_backstage != null)
			{
				//these sit as part of our ControlTemplate in Backstage.xaml in _BackstageDefaultAddinStyles.xaml but
				//we need to remove them here because if all users content is short, the control template will include 
				//the scrollbars because the user controls height will actually determine the scrollbars visibility due to
				//internal content sizing.
				var sv = UIHelper.FindChild<ScrollViewer>(_backstage, true);
				if (sv != null)
				{
					sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
					sv.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
				}
			}
		}

		/// <summary>
		/// Puts the scrollbars back to Auto so other backstage tabs can scroll.
		/// </summary>
		private void AssociatedObject_Unloaded(object sender, RoutedEventArgs e)
		{
			if (_backstage != null)
			{
				var sv = UIHelper.FindChild<ScrollViewer>(_backstage, true);
				if (sv != null)
				{
					sv.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
					sv.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
				}
			}
		}

		protected override void OnDetaching()
		{
			base.OnDetaching();
			AssociatedObject.Loaded -= AssociatedObject_Loaded;
			AssociatedObject.Unloaded -= AssociatedObject_Unloaded;
		}
		#endregion
	}
}
