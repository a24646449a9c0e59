/*
 * Hosts the text expression builder: the constructor creates a builder view model, and the
 * TextExpressionViewModel dependency property passes each new value on to it. The list box
 * handlers tune behaviour for the markup's lists. Bring-into-view requests are handled only while
 * a mouse button is down, a selection is copied to UniqueValuesComboBox, the first item is
 * selected and focused on load, and the mouse wheel scrolls the ScrollViewer directly.
 */
using System;
using System.Linq;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.ViewModels.ExpressionBuilder;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.StatisticalDataCollection.Views
{
	/// <summary>
	/// Interaction logic for BATextExpressionBuilderView.xaml
	/// </summary>
	internal partial class  BATextExpressionBuilderView : UserControl
	{
		#region Dependency Properties

		public static readonly DependencyProperty TextExpressionViewModelProperty = DependencyProperty.Register(
			"TextExpressionViewModel",
			typeof(BATextExpressionViewModel),
			typeof(BATextExpressionBuilderView),
			new PropertyMetadata(null, OnTextExpressionViewModelChanged));


		public BATextExpressionViewModel TextExpressionViewModel
		{
			get => (BATextExpressionViewModel)GetValue(TextExpressionViewModelProperty);
			set => SetValue(TextExpressionViewModelProperty, value);
		}

		private BATextExpressionBuilderViewModel _textExpressionBuilderVM;

		/// <summary>
		/// Hands the new expression view model to the builder view model. When the builder view
		/// model does not exist yet, the value only stays on the dependency property.
		/// </summary>
		protected static void OnTextExpressionViewModelChanged(
			object sender, DependencyPropertyChangedEventArgs e)
		{
			var view = sender as BATextExpressionBuilderView;
			if (view == null)
				return;
			if (view._textExpressionBuilderVM == null)
				return;

			view._textExpressionBuilderVM.TextExpressionVM = e.NewValue as BATextExpressionViewModel;
		}

		public BATextExpressionBuilderViewModel TextExpressionBuilderViewModel => _textExpressionBuilderVM;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="BATextExpressionBuilderView"/> class.
		/// </summary>
		public BATextExpressionBuilderView()
		{
			// The builder view model is created before InitializeComponent, so values that the
			// XAML sets on TextExpressionViewModel while loading reach it.
			this._textExpressionBuilderVM = new BATextExpressionBuilderViewModel();

			InitializeComponent();
		}

		#region ListBoxes

		/// <summary>
		/// Fixing ListBox BringIntoView behaviour.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="RequestBringIntoViewEventArgs"/> instance containing the event data.</param>
		private void ListBox_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
		{
			var item = e.TargetObject as ListBoxItem;
			if (item == null)
				return;

			var parent = VisualTreeHelperExtended.GetAncestor<ListBox>(item);
			// Requests raised without a mouse button pressed, such as during keyboard navigation,
			// keep WPF's default bring-into-view. Clicks get the smaller manual scroll below.
			if (Mouse.LeftButton != MouseButtonState.Pressed && Mouse.RightButton != MouseButtonState.Pressed)
			{
				return;
			}

			e.Handled = true;

			var sv = VisualTreeHelperExtended.GetAllDescendants<ScrollViewer>(parent).FirstOrDefault();
			if (sv == null)
				return;

			double height = ((ListBox)parent).ActualHeight;

			GeneralTransform transform = ((ListBoxItem)item).TransformToVisual((Visual)parent);

			// Offset is the item's top edge relative to the list box. A negative value means the
			// item is partly above the view, so the view scrolls up by that amount.
			double offset = transform.Transform(new Point()).Y;

			if (offset < 0)
			{
				sv.ScrollToVerticalOffset(sv.VerticalOffset + offset);
			}

			// V is how far the item's bottom passes the list box's bottom. For example, a 200-high
			// list with an item at offset 180 and 40 high gives 20, so the view scrolls down 20.
			double v = ((ListBoxItem)item).ActualHeight + offset - height;
			if (v > 0)
			{
				sv.ScrollToVerticalOffset(sv.VerticalOffset + v);
			}
		}

		/// <summary>
		/// Listbox selection changed.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
		private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			var listBox = sender as ListBox;
			if (listBox != null && listBox.SelectedItem != null)
			{
				this.UniqueValuesComboBox.SelectedItem = listBox.SelectedItem;
			}
		}

		/// <summary>
		/// Handles the Loaded event of the ListBox control.
		/// </summary>
		/// <param name="sender">The event sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void ListBox_Loaded(object sender, EventArgs e)
		{
			var listBox = sender as ListBox;

			// The first item is selected. If its container can be found it gets focus, otherwise
			// the list box itself takes keyboard focus.
			listBox.SelectedIndex = 0;
			var selectedItem = (ListBoxItem)listBox.ItemContainerGenerator.ContainerFromItem(listBox.SelectedItem);
			if (selectedItem != null)
			{
				selectedItem.Focus();
				Keyboard.Focus(selectedItem);
			}
			else
			{
				Keyboard.Focus(listBox);
			}
		}

		private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
		{
			var scrollView = sender as ScrollViewer;
			if (scrollView != null)
			{
				// A positive Delta (wheel turned away from the user) lowers the offset and scrolls
				// toward the top. Marking the event handled keeps outer scroll viewers from also
				// scrolling.
				scrollView.ScrollToVerticalOffset(scrollView.VerticalOffset - e.Delta);
				e.Handled = true;
			}
		}

		#endregion
	}
}
