using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Media;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Views.Primitives {

	/// <summary>
	/// A panel, typically used within a <see cref="TaskColumn" />, which arranges the <see cref="TaskCard" />.
	/// </summary>
	public class TaskCardPanel : Panel, IOrientedElement {
	
		#region Static Fields
		
		private static readonly DependencyProperty ArrangeRectProperty = DependencyProperty.RegisterAttached("ArrangeRect", typeof(Rect), typeof(TaskCardPanel), new PropertyMetadata(default(Rect), OnArrangeRectPropertyChanged));
		private static readonly DependencyProperty ExtentProperty = DependencyProperty.RegisterAttached("Extent", typeof(Double), typeof(TaskCardPanel), new PropertyMetadata(0.0));
		
		/// <summary>
		/// Identifies the <see cref="Orientation" /> dependency property.
		/// </summary>
		public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation", typeof(Orientation), typeof(TaskCardPanel), new PropertyMetadata(Orientation.Vertical, OnOrientationPropertyChanged));
		
		#endregion

		#region Fields
		
		private double childrenMaxOffset;
		private double childrenMinOffset;
		private bool isAnimating;
		private TaskColumn owner;

		#endregion

		#region Properties

		private double ChildSpacing {
			get {
				if (owner == null)
					return 7;
				return owner.CardSpacing;
			}
		}
		
		internal static Rect GetArrangeRect(UIElement obj) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			return (Rect)obj.GetValue(ArrangeRectProperty);
		}
		internal static void SetArrangeRect(UIElement obj, Rect value) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			obj.SetValue(ArrangeRectProperty, value);
		}
		private void EnsureOwnerBound() {
			if (owner == null) {
				owner = VisualTreeHelperExtended.GetAncestor<TaskColumn>(this);
				if (owner != null)
					owner.CardPanel = this;
			}
		}
		private static double GetExtent(UIElement obj) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			return (double)obj.GetValue(ExtentProperty);
		}
		internal IEnumerable<TaskCard> GetChildElements() {
			return this.Children.OfType<TaskCard>();
		}
		internal bool? GetIsOverChild(Orientation childLayoutOrientation, TaskCard draggedChild, TaskCard child, double draggedChildOffset, int lastTargetIndex) {
			bool isOver, isInFirstHalf;
			Rect arrangeRect = GetArrangeRect(child);
			if (childLayoutOrientation == Orientation.Horizontal) {
		
				if (lastTargetIndex == -1) {	// Very first target
					double draggedCenterX = Math.Max(childrenMinOffset, Math.Min(childrenMaxOffset, draggedChildOffset + draggedChild.ActualWidth / 2));
					isOver = (draggedCenterX >= arrangeRect.X) && (draggedCenterX < arrangeRect.Right);
					isInFirstHalf = draggedCenterX < arrangeRect.X + arrangeRect.Width * 0.5;
				}
				else {
					if (lastTargetIndex <= child.DragSortOrder) {
						double xCenter = Math.Max(childrenMinOffset, Math.Min(childrenMaxOffset, draggedChildOffset + draggedChild.ActualWidth));
						isOver = (xCenter >= arrangeRect.X) && (xCenter < arrangeRect.Right);
						isInFirstHalf = xCenter < arrangeRect.X + arrangeRect.Width * 0.6;
					}
					else {
						double xCenter = Math.Max(childrenMinOffset, Math.Min(childrenMaxOffset, draggedChildOffset));
						isOver = (xCenter >= arrangeRect.X) && (xCenter < arrangeRect.Right);
						isInFirstHalf = xCenter < arrangeRect.X + arrangeRect.Width * 0.4;
					}
				}
			}
			else {
				if (lastTargetIndex == -1) {	// Very first target
					double draggedCenterY = Math.Max(childrenMinOffset, Math.Min(childrenMaxOffset, draggedChildOffset + draggedChild.ActualHeight / 2));
					isOver = (draggedCenterY >= arrangeRect.Y) && (draggedCenterY < arrangeRect.Bottom);
					isInFirstHalf = draggedCenterY < arrangeRect.Y + arrangeRect.Height * 0.5;
				}
				else {
					if (lastTargetIndex <= child.DragSortOrder) {
						double yCenter = Math.Max(childrenMinOffset, Math.Min(childrenMaxOffset, draggedChildOffset + draggedChild.ActualHeight));
						isOver = (yCenter >= arrangeRect.Y) && (yCenter < arrangeRect.Bottom);
						isInFirstHalf = yCenter < arrangeRect.Y + arrangeRect.Height * 0.6;
					}
					else {
						double yCenter = Math.Max(childrenMinOffset, Math.Min(childrenMaxOffset, draggedChildOffset));
						isOver = (yCenter >= arrangeRect.Y) && (yCenter < arrangeRect.Bottom);
						isInFirstHalf = yCenter < arrangeRect.Y + arrangeRect.Height * 0.4;
					}
				}
			}

			if (!isOver)
				return null;
			return isInFirstHalf;
		}
		internal int? GetTargetIndex(TaskCard draggedChild, double draggedChildOffset, int lastTargetIndex) {
			IEnumerable<TaskCard> children = this.GetChildElements();
			Orientation childLayoutOrientation = Orientation;

			int childIndex = 0;
			bool foundChild = false;
			foreach (TaskCard child in children) {

				// Skip the dragged child as it's 'space' will become our target
				if ((child != draggedChild) && (child.Visibility != Visibility.Collapsed)) {
					foundChild = true;

					// Check if the dragged child is over the current child
					bool? isInFirstHalf = this.GetIsOverChild(childLayoutOrientation, draggedChild, child, draggedChildOffset, lastTargetIndex);
					if (isInFirstHalf != null) {

						if (isInFirstHalf == false)
							childIndex++;
						return childIndex;
					}
				}
				childIndex++;
			}

			// If we found some children and the dragged child is before things here, return no index
			if (foundChild && (draggedChildOffset + this.GetSizeExtent(draggedChild.DesiredSize) <= childrenMaxOffset))
				return null;

			// Otherwise, we are beyond all the items so put it at the end
			return childIndex;
		}
		private static void OnArrangeRectPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			TaskCard element = sender as TaskCard;
			if (element != null) {
				Rect oldRect = (Rect)e.OldValue;
				Rect newRect = (Rect)e.NewValue;
				if (oldRect == newRect)
					return;

				TaskCardPanel parent = VisualTreeHelperExtended.GetAncestor<TaskCardPanel>(element);
				if (parent != null) {
					Rect physicalRect = element.GetArrangeRectAnimated();

					bool isAnimated = (
						(parent.isAnimating) &&
						(!physicalRect.Equals(default(Rect))) &&
						(parent.owner != null) &&
						(parent.owner.OwnerBoard != null) &&
						((parent.owner.OwnerBoard.CardDragProcessor == null) || (parent.owner.OwnerBoard.CardDragProcessor.DraggedChild != element))
					);

					double animationDuration = 0.2;

					if (oldRect.X != newRect.X)
						element.AnimateDoubleProperty("ArrangeXAnimated", newRect.X, isAnimated ? animationDuration : 0.0);
					if (oldRect.Y != newRect.Y)
						element.AnimateDoubleProperty("ArrangeYAnimated", newRect.Y, isAnimated ? animationDuration : 0.0);
					if (oldRect.Width != newRect.Width)
						element.AnimateDoubleProperty("ArrangeWidthAnimated", newRect.Width, isAnimated ? animationDuration : 0.0);
					if (oldRect.Height != newRect.Height)
						element.AnimateDoubleProperty("ArrangeHeightAnimated", newRect.Height, isAnimated ? animationDuration : 0.0);

					if (isAnimated)
						return;
				}

				element.Arrange(newRect);
			}
		}
		private static void OnOrientationPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			
			// Invalidate if the orientation changes
			TaskCardPanel panel = (TaskCardPanel)sender;
			panel.InvalidateMeasure();
			panel.InvalidateArrange();
		}
		
		/// <summary>
		/// Gets or sets a value that indicates the orientation of child elements.
		/// </summary>
		/// <value>
		/// One of the <see cref="Orientation" /> enumeration members.  The default is <see cref="Orientation.Vertical" />.
		/// </value>
		public Orientation Orientation {
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		/// <summary>
		/// Arranges the child elements within the <see cref="TaskCardPanel" />.
		/// </summary>
		/// <param name="finalSize">The final area within the parent that this element should use to arrange itself and its children.</param>
		/// <returns>The actual <see cref="Size" /> used.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
		protected override Size ArrangeOverride(Size finalSize) {
			isAnimating = this.IsLoaded;

			TaskBoard ownerBoard = (owner != null ? owner.OwnerBoard : null);
			Orientation childLayoutOrientation = this.Orientation;
			double orthogonalSize = Math.Floor(this.GetSizeAscent(finalSize));

			IEnumerable<TaskCard> children = this.GetChildElements();
			double childSpacing = ChildSpacing;

			TaskCard draggedChild = ((ownerBoard != null) && (ownerBoard.CardDragProcessor != null) ? ownerBoard.CardDragProcessor.DraggedChild : null);
			Size draggedChildSize = (((ownerBoard != null) && (ownerBoard.CardDragProcessor != null)) ? ownerBoard.CardDragProcessor.DraggedChildSize : default(Size));
			TaskColumn targetColumn = ((ownerBoard != null) && (ownerBoard.CardDragProcessor != null) ? ownerBoard.CardDragProcessor.TargetColumn : null);
			int lastTargetIndex = (((ownerBoard != null)
				&& (ownerBoard.CardDragProcessor != null)) ? ownerBoard.CardDragProcessor.TargetColumnDropIndex : -1);
			bool isDragging = (((ownerBoard != null) && (ownerBoard.CardDragProcessor != null)) ? ownerBoard.CardDragProcessor.IsDragging : false);

			bool hasDraggedChild = ((draggedChild != null) && (targetColumn == this.owner));

			double currentOffset = 0;
			childrenMinOffset = currentOffset;
			int childIndex = 0;
			int dragSortOrder = 0;
			double? draggedChildOffset = null;
			Rect physicalRect;

			foreach (TaskCard child in children) {
				if (!isDragging)
					child.DragSortOrder = dragSortOrder++;

				double childExtent = GetExtent(child);

				// Add the dragged child before this one if the target index is now at this index
				if ((hasDraggedChild) && (childIndex == lastTargetIndex)) {
					draggedChildOffset = currentOffset;
					currentOffset += this.GetSizeExtent(draggedChildSize) + childSpacing;
				}

				child.Arrange(child.GetArrangeRectAnimated());

				physicalRect = (childLayoutOrientation == Orientation.Horizontal ?
					new Rect(currentOffset, 0, childExtent, orthogonalSize) :
					new Rect(0, currentOffset, orthogonalSize, childExtent)
				);

				if ((!isDragging) || (child != draggedChild)) {
					SetArrangeRect(child, physicalRect);
					if (child.Visibility != Visibility.Collapsed) {
						currentOffset += this.GetSizeExtent(physicalRect) + childSpacing;
					}
				}

				childIndex++;
			}

			if ((draggedChildOffset == null) && (hasDraggedChild) && (childIndex == lastTargetIndex))
				draggedChildOffset = currentOffset;

			if (draggedChildOffset != null) {
				physicalRect = (childLayoutOrientation == Orientation.Horizontal ?
					new Rect(draggedChildOffset.Value, 0, this.GetSizeExtent(draggedChildSize), this.GetSizeAscent(draggedChildSize)) :
					new Rect(0, draggedChildOffset.Value, this.GetSizeAscent(draggedChildSize), this.GetSizeExtent(draggedChildSize))
				);
				SetArrangeRect(draggedChild, physicalRect);
			}

			childrenMaxOffset = currentOffset;
			return finalSize;
		}
		/// <summary>
		/// Overrides the <see cref="FrameworkElement.GetLayoutClip" /> method to customize clipping within the <see cref="TaskCardPanel" />.
		/// </summary>
		/// <param name="layoutSlotSize">The size that has been reserved by the parent element's layout algorithm.</param>
		/// <returns>
		/// The <see cref="Geometry" /> used to clip the element within the <see cref="TaskCardPanel" />.
		/// </returns>
		protected override Geometry GetLayoutClip(Size layoutSlotSize) {
			return null;
		}
		/// <summary>
		/// When implemented in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="TaskCardPanel" /> derived class.
		/// </summary>
		/// <param name="availableSize">An upper limit <see cref="Size" /> that should not be exceeded.</param>
		/// <returns>
		/// The <see cref="Size" /> that represents the desired size of the element.
		/// </returns>
		protected override Size MeasureOverride(Size availableSize) {
			TaskBoard ownerBoard = (owner != null ? owner.OwnerBoard : null);
			IEnumerable<TaskCard> children = this.GetChildElements();
			int childrenCount = children.Count();
			double childSpacing = ChildSpacing;

			double orthogonalSize = this.GetSizeAscent(availableSize);
			TaskCard draggedChild = ((ownerBoard != null) && (ownerBoard.CardDragProcessor != null) ? ownerBoard.CardDragProcessor.DraggedChild : null);
			Size draggedChildSize = (((ownerBoard != null) && (ownerBoard.CardDragProcessor != null)) ? ownerBoard.CardDragProcessor.DraggedChildSize : default(Size));
			TaskColumn targetColumn = ((ownerBoard != null) && (ownerBoard.CardDragProcessor != null) ? ownerBoard.CardDragProcessor.TargetColumn : null);

			double offset = 0;
			double orthSize = 0;

			// Measure all the children defining the total size required (which is in the direction of the layout orientation and the max extent in the opposite direction)
			availableSize = this.CreateSize(Double.PositiveInfinity, orthogonalSize);
			foreach (TaskCard child in children) {
				if ((child != draggedChild) && (child.Visibility != Visibility.Collapsed)) {
					child.Measure(availableSize);

					double childExtent = Math.Round(this.GetSizeExtent(child.DesiredSize));
					offset += childExtent + childSpacing;
					orthSize = Math.Max(orthSize, Math.Ceiling(this.GetSizeAscent(child.DesiredSize)));

					SetExtent(child, childExtent);
				}
			}

			// If there is a dragged child to this board, make space for it
			if ((targetColumn != null) && (targetColumn == this.owner))
				offset += this.GetSizeExtent(draggedChildSize) + childSpacing;

			offset = Math.Max(0, offset - childSpacing);

			return this.CreateSize(offset, orthSize);
		}
		/// <summary>
		/// Called when the <see cref="ItemsControl.IsItemsHost" /> property changes.
		/// </summary>
		/// <param name="oldIsItemsHost">If true, the <see cref="Panel" /> supplies the items presentation area for the <see cref="ItemsControl" />.</param>
		/// <param name="newIsItemsHost">If false, the <see cref="Panel" /> does not supply the items presentation area for the ItemsControl.</param>
		protected override void OnIsItemsHostChanged(bool oldIsItemsHost, bool newIsItemsHost) {
			base.OnIsItemsHostChanged(oldIsItemsHost, newIsItemsHost);
			EnsureOwnerBound();
		}
		private static void SetExtent(UIElement obj, double value) {
			if (obj == null)
				throw new ArgumentNullException("obj");
			obj.SetValue(ExtentProperty, value);
		}
		#endregion
	}
}
