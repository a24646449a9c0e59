using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Docking.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Docking
{
	public abstract partial class DockingWindow
	{
		/// <summary>Gets or sets whether the window's tab can be dragged (to float or move it).</summary>
		public bool CanDragTab { get; set; } = true;

		/// <summary>Gets or sets whether the window can be closed from its tab.</summary>
		public bool CanClose { get; set; } = true;

		/// <summary>Floats the window through the dock site that holds it; nothing happens outside a site.</summary>
		public Window Float()
		{
			DependencyObject parent = this;
			while ((parent = (parent is Visual ? VisualTreeHelper.GetParent(parent) : null) ?? LogicalTreeHelper.GetParent(parent)) != null)
			{
				if (parent is DockSite site)
					return site.Float(this);
			}
			return null;
		}

		/// <summary>Moves the window to the first tab of the container that holds it.</summary>
		public void MoveToFirst()
		{
			if (ItemsControl.ItemsControlFromItemContainer(this) is TabbedMdiContainer container || (container = Parent as TabbedMdiContainer) != null)
			{
				int index = container.Items.IndexOf(this);
				if (index > 0)
				{
					container.Items.RemoveAt(index);
					container.Items.Insert(0, this);
					container.SelectedItem = this;
				}
			}
		}

		private TabbedMdiContainer _previousContainer;

		private TabbedMdiContainer Container => ItemsControl.ItemsControlFromItemContainer(this) as TabbedMdiContainer ?? Parent as TabbedMdiContainer;

		/// <summary>Gets whether the window is shown: held by a container, a host or a floating window.</summary>
		public bool IsOpen => Container != null || Parent != null;

		/// <summary>Gets whether the container the window was moved out of still stands in a split container.</summary>
		public bool CanMoveToPreviousContainer => _previousContainer != null && _previousContainer != Container
			&& ItemsControl.ItemsControlFromItemContainer(_previousContainer) is SplitContainer;

		/// <summary>
		/// Moves the window out of its tabbed container into a new one placed after it in the split container
		/// that holds them (side by side); the old container is kept to move back to.
		/// </summary>
		public void MoveToNewVerticalContainer()
		{
			var container = Container;
			if (container == null || !(ItemsControl.ItemsControlFromItemContainer(container) is SplitContainer split))
				return;
			var newContainer = new TabbedMdiContainer();
			container.Items.Remove(this);
			split.Items.Insert(split.Items.IndexOf(container) + 1, newContainer);
			newContainer.Items.Add(this);
			newContainer.SelectedItem = this;
			_previousContainer = container;
		}

		/// <summary>Moves the window back to the container it was moved out of; its container goes when left empty.</summary>
		public void MoveToPreviousContainer()
		{
			if (!CanMoveToPreviousContainer)
				return;
			var container = Container;
			if (container != null)
			{
				container.Items.Remove(this);
				if (container.Items.Count == 0 && ItemsControl.ItemsControlFromItemContainer(container) is SplitContainer split)
					split.Items.Remove(container);
			}
			_previousContainer.Items.Add(this);
			_previousContainer.SelectedItem = this;
			_previousContainer = null;
		}
	}

	public partial class TabbedMdiContainer
	{
		/// <summary>Gets the docking windows the container holds, in tab order.</summary>
		public IList<DockingWindow> Windows => Items.OfType<DockingWindow>().ToList();

		/// <summary>Gets the docking window of the selected tab.</summary>
		public DockingWindow SelectedWindow => SelectedItem as DockingWindow;
	}

	/// <summary>
	/// A container whose slots (the items that its SplitContainerPanel lays out) lie side by side,
	/// each taking a share of the size.
	/// </summary>
	public class SplitContainer : ItemsControl
	{
		/// <summary>Initializes a new instance.</summary>
		public SplitContainer()
		{
			this.DefaultStyleKey = typeof(SplitContainer);
		}

		/// <summary>Gives the slots the size shares in ratios, in order (a missing share leaves its slot as it is).</summary>
		public void ResizeSlots(double[] ratios)
		{
			if (ratios == null)
				return;
			var slots = Items.OfType<FrameworkElement>().ToList();
			for (int i = 0; i < slots.Count && i < ratios.Length; i++)
				SplitContainerPanel.SetRatio(slots[i], ratios[i]);
			InvalidateMeasure();
		}
	}
}

namespace QuaneniaSoftware.Windows.Controls.Docking.Primitives
{
	/// <summary>
	/// The panel of a SplitContainer's template: it lays its children side by side (or one above the
	/// other), each taking its Ratio's share of the length.
	/// </summary>
	public class SplitContainerPanel : Panel
	{
		/// <summary>Gets or sets whether the children lie side by side (else one above the other).</summary>
		public Orientation Orientation { get; set; } = Orientation.Horizontal;

		protected override Size MeasureOverride(Size availableSize)
		{
			double along = 0, across = 0;
			foreach (UIElement child in InternalChildren)
			{
				child.Measure(availableSize);
				bool horizontal = Orientation == Orientation.Horizontal;
				along += horizontal ? child.DesiredSize.Width : child.DesiredSize.Height;
				across = System.Math.Max(across, horizontal ? child.DesiredSize.Height : child.DesiredSize.Width);
			}
			return Orientation == Orientation.Horizontal ? new Size(along, across) : new Size(across, along);
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			double total = 0;
			foreach (UIElement child in InternalChildren)
				total += System.Math.Max(0, GetRatio(child));
			double length = Orientation == Orientation.Horizontal ? finalSize.Width : finalSize.Height;
			double offset = 0;
			foreach (UIElement child in InternalChildren)
			{
				double share = total > 0 ? length * System.Math.Max(0, GetRatio(child)) / total : length / InternalChildren.Count;
				child.Arrange(Orientation == Orientation.Horizontal ? new Rect(offset, 0, share, finalSize.Height) : new Rect(0, offset, finalSize.Width, share));
				offset += share;
			}
			return finalSize;
		}

		/// <summary>Identifies the Ratio attached property (a slot's share of the size).</summary>
		public static readonly DependencyProperty RatioProperty = DependencyProperty.RegisterAttached("Ratio", typeof(double), typeof(SplitContainerPanel),
			new FrameworkPropertyMetadata(1.0, FrameworkPropertyMetadataOptions.AffectsParentMeasure));

		/// <summary>Gets a slot's share of the size.</summary>
		public static double GetRatio(DependencyObject element) => (double)element.GetValue(RatioProperty);

		/// <summary>Sets a slot's share of the size.</summary>
		public static void SetRatio(DependencyObject element, double value) => element.SetValue(RatioProperty, value);
	}
}
