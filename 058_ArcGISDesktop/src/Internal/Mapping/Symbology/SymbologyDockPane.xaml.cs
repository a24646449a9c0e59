using System;
using System.Windows;
using System.Windows.Controls;
using ComboBox = System.Windows.Controls.ComboBox;
using System.Windows.Input;
using System.Windows.Threading;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Interaction logic for SymbologyDockPane.xaml
	/// </summary>
	public partial class SymbologyDockPane : UserControl
	{
		public SymbologyDockPane()
		{
			InitializeComponent();
		}

		private void ConditionalBubbleOnPreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			var owner = sender as Grid;
			if (owner == null)
				return;

			//only propagate changes while the TimelineTimespanSymbologyContainerView is present and visible
			var tsdv = SymbolizerUtils.GetChildOfType<Timelineing.TimespanSymbology.Views.TimelineTimespanSymbologyContainerView>(owner);
			// Without a visible timespan container, the event keeps its normal routing and nothing
			// is passed on.
			if (tsdv == null || !tsdv.IsVisible)
				return;

			//don't propagate if the colorizer combo is opened and the mouse is over it
			var comboColorizer = SymbolizerUtils.GetChildOfType<Internal.Mapping.CommonControls.RendererColorizerPicker>(owner);
			var combo = SymbolizerUtils.GetChildOfType<ComboBox>(comboColorizer);
			if (combo?.IsDropDownOpen == true && combo.IsMouseOver)
				return;

			//test if the mouse is over a child, and if that child's scroll viewer needs to back out the event (the mouse is over the scrollviewer
			//& the scroll bar will scroll in the same direction as the event)
			var scroller = SymbolizerUtils.GetChildOfType<ScrollViewer>(owner);
			if (scroller != null && scroller.IsMouseOver)
			{
				// A negative delta scrolls down; while the inner viewer still has room below, it
				// keeps the event.
				if (e.Delta < 0 && scroller.VerticalOffset < scroller.ScrollableHeight)
				{
					return;
				}

				// A positive delta scrolls up; the inner viewer keeps it until it reaches the top.
				if (e.Delta > 0 && scroller.VerticalOffset > 0)
				{
					return;
				}
			}

			//all other cases, mark it is handled, and raise a new event.
			e.Handled = true;

			// Marking the preview event handled also keeps the paired MouseWheel event from
			// reaching inner controls, so a fresh bubbling MouseWheel is raised from the grid and
			// carries the scroll to the surrounding pane.
			var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent };
			owner.RaiseEvent(eventArg);
		}
	}

	public class WidthConstrainedMessageLabel : MessageLabel
	{
		static WidthConstrainedMessageLabel()
		{
			WidthProviderProperty = DependencyProperty.Register("WidthProvider", typeof(FrameworkElement), typeof(WidthConstrainedMessageLabel),
		new PropertyMetadata(null, OnWidthProviderChanged));
		}

		public static readonly DependencyProperty WidthProviderProperty;

		public FrameworkElement WidthProvider
		{
			get { return (FrameworkElement)GetValue(WidthProviderProperty); }
			set { SetValue(WidthProviderProperty, value); }
		}

		protected static void OnWidthProviderChanged(DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			var owner = d as WidthConstrainedMessageLabel;
			// Forwards the change to the instance so it can hook the new provider's events.
			owner?.OnWidthProviderChanged();
		}

		public WidthConstrainedMessageLabel()
		{

		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
		}

		protected void OnWidthProviderChanged()
		{
			if (WidthProvider == null)
				return;

			// These handlers are detached again when the provider unloads.
			WidthProvider.Unloaded += WidthProvider_Unloaded;
			WidthProvider.SizeChanged += WidthProvider_SizeChanged;
		}

		private void WidthProvider_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (WidthProvider == null)
				return;

			// The label stays one pixel narrower than the provider minus its own horizontal
			// margins, e.g. width 300 with margins 5 and 5 gives MaxWidth 289.
			MaxWidth = WidthProvider.ActualWidth - Margin.Left - Margin.Right - 1;
		}

		private void WidthProvider_Unloaded(object sender, RoutedEventArgs e)
		{
			if (WidthProvider == null)
				return;

			WidthProvider.Unloaded -= WidthProvider_Unloaded;
			WidthProvider.SizeChanged -= WidthProvider_SizeChanged;
		}
	}
}
