using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Views {
    /// <summary>
    /// Represents a task card within a task column.
    /// </summary>
    [TemplateVisualState(Name = "NotDragging", GroupName = GroupDragStates)]
    [TemplateVisualState(Name = "Dragging",    GroupName = GroupDragStates)]
    public class TaskCard : ContentControl {
        // Members
        private InputAdapter adapter;
        /// <summary>
        /// The manager is created lazily on the first drag notification and discarded on drop.
        /// </summary>
        private TaskBoardDragAnimationManager dragAnimationManager;

        // Constants
        private const string GroupDragStates = "DragStates";
        private const string StateNotDragging = "NotDragging";
        private const string StateDragging = "Dragging";

        // Dependency properties
        public static readonly DependencyProperty ArrangeHeightAnimatedProperty = DependencyProperty.Register("ArrangeHeightAnimated", typeof(double), typeof(TaskCard), new PropertyMetadata(0.0, OnArrangeAnimatedPropertyChanged));
        /// <summary>
        /// All four properties share one handler. Animating any of them re-arranges the card
        /// immediately, outside the normal layout pass.
        /// </summary>
        public static readonly DependencyProperty ArrangeWidthAnimatedProperty  = DependencyProperty.Register("ArrangeWidthAnimated",  typeof(double), typeof(TaskCard), new PropertyMetadata(0.0, OnArrangeAnimatedPropertyChanged));
        public static readonly DependencyProperty ArrangeXAnimatedProperty      = DependencyProperty.Register("ArrangeXAnimated",      typeof(double), typeof(TaskCard), new PropertyMetadata(0.0, OnArrangeAnimatedPropertyChanged));
        public static readonly DependencyProperty ArrangeYAnimatedProperty      = DependencyProperty.Register("ArrangeYAnimated",      typeof(double), typeof(TaskCard), new PropertyMetadata(0.0, OnArrangeAnimatedPropertyChanged));
        public static readonly DependencyProperty CornerRadiusProperty          = DependencyProperty.Register("CornerRadius",          typeof(CornerRadius), typeof(TaskCard), new PropertyMetadata(new CornerRadius(3)));
        public static readonly DependencyProperty IsDraggingProperty            = DependencyProperty.Register("IsDragging", typeof(bool), typeof(TaskCard), new PropertyMetadata(false, OnIsDraggingPropertyChanged));

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskCard"/> class.
        /// </summary>
        public TaskCard() {
            this.DefaultStyleKey = typeof(TaskCard);

            // Attach to adapter
            this.AttachToInputAdapter();
        }

        /// <summary>
        /// Attaches to the input adapter in order to perform mouse and keyboard operations.
        /// </summary>
        private void AttachToInputAdapter() {
            // Attach to adapter
            this.adapter = new InputAdapter(this);
            this.adapter.PointerPressed += this.OnPointerPressed;
            this.adapter.AttachedEventKinds = InputAdapterEventKinds.Pointer;
        }

        /// <summary>
        /// Gets or sets the drag sort order of the element.
        /// </summary>
        internal int DragSortOrder { get; set; } = 0;

        /// <summary>
        /// Gets the arrange rectangle which is applied to the card during arrange, when the items are animating.
        /// </summary>
        /// <returns>A <see cref="Rect"/>.</returns>
        internal Rect GetArrangeRectAnimated() {
            return new Rect(this.ArrangeXAnimated, this.ArrangeYAnimated, this.ArrangeWidthAnimated, this.ArrangeHeightAnimated);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this card is drop reordering.
        /// </summary>
        internal bool IsDropReordering { get; set; }

        /// <summary>
        /// Notifies the card that it is being dragged.
        /// </summary>
        /// <param name="adornment">The adornment being dragged.</param>
        /// <param name="location">The location of the drag.</param>
        internal void NotifyDragging(UIElement adornment, Point location) {
            // Check for animation manager
            if (this.dragAnimationManager == null) {
                // A missing column or board counts as an angle of 0, which turns tilting off.
                var rotationAngle = this.OwnerColumn != null ? this.OwnerColumn.OwnerBoard != null ? this.OwnerColumn.OwnerBoard.CardDragRotationAngle : 0 : 0;

                if (rotationAngle != 0) {
                    // The property path needs the adornment's RenderTransform to be a
                    // RotateTransform.
                    this.dragAnimationManager = new TaskBoardDragAnimationManager(adornment, "(UIElement.RenderTransform).(RotateTransform.Angle)", rotationAngle);
                }
            }

            if (this.dragAnimationManager != null)
                this.dragAnimationManager.NotifyMove(location);

            // The visual state changes only when the value flips, not on every move.
            this.IsDragging = true;
        }

        /// <summary>
        /// Notifies the card that it has been dropped.
        /// </summary>
        internal void NotifyDropped() {
            // The manager is discarded so that the next drag reads the board's angle again.
            if (this.dragAnimationManager != null) {
                this.dragAnimationManager.NotifyComplete();
                this.dragAnimationManager = null;
            }

            this.IsDragging = false;
        }

        /// <summary>
        /// Called when the value of the <see cref="ArrangeHeightAnimatedProperty"/>, <see cref="ArrangeWidthAnimatedProperty"/>, <see cref="ArrangeXAnimatedProperty"/>, or <see cref="ArrangeYAnimatedProperty"/> dependency properties has been changed.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the data for the event.</param>
        private static void OnArrangeAnimatedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            TaskCard card = (TaskCard)sender;

            // Check for arrangement
            Rect rectangle = card.GetArrangeRectAnimated();
            // The card is arranged only when all four values are numbers. A NaN anywhere skips it.
            if ((!Double.IsNaN(rectangle.Left)) && (!Double.IsNaN(rectangle.Top)) && (!Double.IsNaN(rectangle.Width)) && (!Double.IsNaN(rectangle.Height)))
                card.Arrange(rectangle);
        }

        /// <summary>
        /// Called when the value of the <see cref="IsDraggingProperty"/> dependency property has been changed.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> that contains the data for the event.</param>
        private static void OnIsDraggingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            TaskCard card = (TaskCard)sender;
            card.UpdateVisualState(true);
        }

        /// <summary>
        /// Called when the mouse button has been pressed on the input adapter.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">A <see cref="InputPointerButtonEventArgs"/> that contains the data for the event.</param>
        private void OnPointerPressed(object sender, InputPointerButtonEventArgs e) {
            // Validate parameters
            if (e == null)
                throw new ArgumentNullException("e");

            bool isPrimaryButton = e.IsPrimaryButton;

            // Secondary and other buttons never start a card drag.
            if (!isPrimaryButton)
                return;

            // Ignore if a button was clicked within this card
            for (DependencyObject child = e.OriginalSource as Visual; child != null && child != this; child = VisualTreeHelper.GetParent(child)) {
                // Presses on any button inside the card are left to that button, so they do not
                // start a drag.
                if (child is System.Windows.Controls.Primitives.ButtonBase) {
                    return;
                }
            }

            // Invoke the notification
            e.Handled = TaskColumn.NotifyCardPointerPressed(this, e);
        }

        /// <summary>
        /// Gets the owner task column.
        /// </summary>
        internal TaskColumn OwnerColumn => ItemsControl.ItemsControlFromItemContainer(this) as TaskColumn;

        /// <summary>
        /// Updates the visual state of the control.
        /// </summary>
        /// <param name="useTransitions">Whether to use transitions or not.</param>
        private void UpdateVisualState(bool useTransitions) {
            // There is only one visual state group, and it is driven solely by IsDragging.
            VisualStateManager.GoToState(this, this.IsDragging ? StateDragging : StateNotDragging, useTransitions);
        }

        /// <summary>
        /// Gets or sets the height to which this element should be arranged at this moment.
        /// </summary>
        /// <returns>
        /// The available height to arrange that is temporarily animating to another size.
        /// </returns>
        public double ArrangeHeightAnimated {
            get { return (double)this.GetValue(ArrangeHeightAnimatedProperty); }
            set { this.SetValue(ArrangeHeightAnimatedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width to which this element should be arranged at this moment.
        /// </summary>
        /// <returns>
        /// The available width to arrange that is temporarily animating to another size.
        /// </returns>
        public double ArrangeWidthAnimated {
            get { return (double)this.GetValue(ArrangeWidthAnimatedProperty); }
            set { this.SetValue(ArrangeWidthAnimatedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the x-coordinate to which to arrange this element at this moment.
        /// </summary>
        /// <returns>
        /// The x-coordinate of the upper-left corner of the arranged element that is temporarily animating to another position.
        /// </returns>
        public double ArrangeXAnimated {
            get { return (double)this.GetValue(ArrangeXAnimatedProperty); }
            set { this.SetValue(ArrangeXAnimatedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the y-coordinate to which to arrange this element at this moment.
        /// </summary>
        /// <returns>
        /// The y-coordinate of the upper-left corner of the arranged element that is temporarily animating to another position.
        /// </returns>
        public double ArrangeYAnimated {
            get { return (double)this.GetValue(ArrangeYAnimatedProperty); }
            set { this.SetValue(ArrangeYAnimatedProperty, value); }
        }

        /// <summary>
        /// Gets or sets the corner radius of the task card.
        /// </summary>
        /// <value>The corner radius.</value>
        public CornerRadius CornerRadius {
            get { return (CornerRadius)this.GetValue(CornerRadiusProperty); }
            set { this.SetValue(CornerRadiusProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether this card is being dragged.
        /// </summary>
        public bool IsDragging {
            get { return (bool)this.GetValue(IsDraggingProperty); }
            // The setter is private. Only NotifyDragging and NotifyDropped change this value.
            private set { this.SetValue(IsDraggingProperty, value); }
        }
    }

    /// <summary>
    /// Represents event arguments for events from a task card.
    /// </summary>
    public class TaskCardEventArgs : CancelRoutedEventArgs {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskCardEventArgs"/> class.
        /// </summary>
        /// <param name="card">The associated <see cref="TaskCard"/>.</param>
        /// <exception cref="System.ArgumentNullException"><c>card</c> is <c>null</c>.</exception>
        public TaskCardEventArgs(TaskCard card, TaskColumn sourceColumn, int sourceIndex, TaskColumn targetColumn, int targetIndex) {
            // Validate parameters
            if (card == null)
                throw new ArgumentNullException("card");

            // Initialize
            this.Card         = card;
            // Only the card is validated. The columns may be null and the indexes are not range
            // checked.
            this.SourceColumn = sourceColumn;
            this.SourceIndex  = sourceIndex;
            this.TargetColumn = targetColumn;
            this.TargetIndex  = targetIndex;
        }

        /// <summary>
        /// Gets the associated <see cref="TaskCard"/>.
        /// </summary>
        public TaskCard Card { get; private set; }

        /// <summary>
        /// Gets the source <see cref="TaskColumn"/>.
        /// </summary>
        public TaskColumn SourceColumn { get; private set; }

        /// <summary>
        /// Gets the source index of the card within the source column.
        /// </summary>
        public int SourceIndex { get; private set; }

        /// <summary>
        /// Gets the target <see cref="TaskColumn"/>.
        /// </summary>
        public TaskColumn TargetColumn { get; private set; }

        /// <summary>
        /// Gets the target index of the card within the target column.
        /// </summary>
        public int TargetIndex { get; private set; }
    }
}
