namespace QuaneniaSoftware.Windows.Controls.Views {
    using System;
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Media;
    using QuaneniaSoftware.Windows.Controls.Views.Primitives;
    using QuaneniaSoftware.Windows.Extensions;
    using QuaneniaSoftware.Windows.Input;
    using QuaneniaSoftware.Windows.Media.Animation;

	/// <summary>
	/// Represents a column on a <see cref="TaskBoard"/>.
	/// </summary>
	[TemplatePart(Name = GripperPartName, Type = typeof(FrameworkElement))] [TemplateVisualState(GroupName = GroupDragStates, Name = StateNotDragging)]
	[TemplateVisualState(GroupName = GroupDragStates, Name = StateDragging)] public class TaskColumn : HeaderedItemsControl {

		// Fields
		private InputAdapter adapter;
		private TaskCardPanel               cardPanel;
		private TaskBoardDragAnimationManager dragAnimationManager;
		private FrameworkElement             gripper;

		// Template part names
		private const string GroupDragStates   = "DragStates";
		private const string StateNotDragging  = "NotDragging";
		private const string StateDragging     = "Dragging";
		private const string GripperPartName				= "PART_Gripper";

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskColumn"/> class.
		/// </summary>
		public TaskColumn() {
			// Override style key
			this.DefaultStyleKey = typeof(TaskColumn);
		}

		/// <summary>
		/// Identifies the ArrangeHeightAnimated dependency property.
		/// </summary>
		public static readonly DependencyProperty ArrangeHeightAnimatedProperty = DependencyProperty.Register("ArrangeHeightAnimated", typeof(double), typeof(TaskColumn), new PropertyMetadata((double)0, new PropertyChangedCallback(OnArrangeAnimatedPropertyChanged)));

		/// <summary>
		/// Identifies the ArrangeWidthAnimated dependency property.
		/// </summary>
		public static readonly DependencyProperty ArrangeWidthAnimatedProperty = DependencyProperty.Register("ArrangeWidthAnimated", typeof(double), typeof(TaskColumn), new PropertyMetadata((double)0, new PropertyChangedCallback(OnArrangeAnimatedPropertyChanged)));

		/// <summary>
		/// Identifies the ArrangeXAnimated dependency property.
		/// </summary>
		public static readonly DependencyProperty ArrangeXAnimatedProperty = DependencyProperty.Register("ArrangeXAnimated", typeof(double), typeof(TaskColumn), new PropertyMetadata((double)0, new PropertyChangedCallback(OnArrangeAnimatedPropertyChanged)));

		/// <summary>
		/// Identifies the ArrangeYAnimated dependency property.
		/// </summary>
		public static readonly DependencyProperty ArrangeYAnimatedProperty = DependencyProperty.Register("ArrangeYAnimated", typeof(double), typeof(TaskColumn), new PropertyMetadata((double)0, new PropertyChangedCallback(OnArrangeAnimatedPropertyChanged)));
		
		/// <summary>
		/// Identifies the CardCornerRadius dependency property.
		/// </summary>
		public static readonly DependencyProperty CardCornerRadiusProperty = DependencyProperty.Register("CardCornerRadius", typeof(CornerRadius), typeof(TaskColumn), new PropertyMetadata(new CornerRadius(3.0)));

		/// <summary>
		/// Identifies the CardSpacing dependency property.
		/// </summary>
		public static readonly DependencyProperty CardSpacingProperty = DependencyProperty.Register("CardSpacing", typeof(double), typeof(TaskColumn), new PropertyMetadata(7.0, OnCardSpacingPropertyChanged));

		/// <summary>
		/// Identifies the CornerRadius dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(TaskColumn), new PropertyMetadata(new CornerRadius(3.0)));

		/// <summary>
		/// Identifies the footer template dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterTemplateProperty = DependencyProperty.Register("FooterTemplate", typeof(DataTemplate), typeof(TaskColumn), new PropertyMetadata(null, OnFooterPropertyChanged));

		/// <summary>
		/// Identifies the footer template selector dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterTemplateSelectorProperty = DependencyProperty.Register("FooterTemplateSelector", typeof(DataTemplateSelector), typeof(TaskColumn), new PropertyMetadata(null, OnFooterPropertyChanged));

		/// <summary>
		/// Identifies the HasFooter dependency property.
		/// </summary>
		public static readonly DependencyProperty HasFooterProperty = DependencyProperty.Register("HasFooter", typeof(bool), typeof(TaskColumn), new PropertyMetadata(false));

		/// <summary>
		/// Identifies the IsDragging dependency property.
		/// </summary>
		public static readonly DependencyProperty IsDraggingProperty = DependencyProperty.Register("IsDragging", typeof(bool), typeof(TaskColumn), new PropertyMetadata(false, new PropertyChangedCallback(OnIsDraggingPropertyChanged)));

		/// <summary>
		/// Identifies the RotationAngle dependency property.
		/// </summary>
		public static readonly DependencyProperty RotationAngleProperty = DependencyProperty.Register("RotationAngle", typeof(double), typeof(TaskColumn), new PropertyMetadata((double)0));

		/// <summary>
		/// Gets or sets the animated arrange height.
		/// </summary>
		/// <value>
		/// The animated arrange height.
		/// </value>
		public double ArrangeHeightAnimated {
			get {
				return (double)this.GetValue(ArrangeHeightAnimatedProperty);
			}
			set {
				this.SetValue(ArrangeHeightAnimatedProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the animated arrange width.
		/// </summary>
		/// <value>
		/// The animated arrange width.
		/// </value>
		public double ArrangeWidthAnimated {
			get {
				return (double)this.GetValue(ArrangeWidthAnimatedProperty);
			}
			set {
				this.SetValue(ArrangeWidthAnimatedProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the animated arrange X offset.
		/// </summary>
		/// <value>
		/// The animated arrange X offset.
		/// </value>
		public double ArrangeXAnimated {
			get {
				return (double)this.GetValue(ArrangeXAnimatedProperty);
			}
			set {
				this.SetValue(ArrangeXAnimatedProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the animated arrange Y offset.
		/// </summary>
		/// <value>
		/// The animated arrange Y offset.
		/// </value>
		public double ArrangeYAnimated {
			get {
				return (double)this.GetValue(ArrangeYAnimatedProperty);
			}
			set {
				this.SetValue(ArrangeYAnimatedProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="CardCornerRadius"/> property.
		/// </summary>
		/// <value>
		/// The corner radius that is applied on the <see cref="TaskCard"/>s.
		/// </value>
		public CornerRadius CardCornerRadius {
			get {
				return (CornerRadius)this.GetValue(CardCornerRadiusProperty);
			}
			set {
				this.SetValue(CardCornerRadiusProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="CardSpacing"/> property.
		/// </summary>
		/// <value>
		/// The amount of space between the <see cref="TaskCard"/>s on a <see cref="TaskColumn"/>.
		/// </value>
		public double CardSpacing {
			get {
				return (double)this.GetValue(CardSpacingProperty);
			}
			set {
				this.SetValue(CardSpacingProperty, value);
			}
		}

		/// <summary>
		/// Called before the <see cref="ItemContainerGenerator"/> disassociates a <see cref="TaskCard"/> from a data item.
		/// </summary>
		/// <param name="element">The container element.</param>
		/// <param name="item">The container element's item.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			base.ClearContainerForItemOverride(element, item);

			// Runs after the base call, so the base clearing always happens even when the early
			// return below skips the unbinding.
			TaskCard card = element as TaskCard;
			if (card != null) {
				// Don't unbind while dragging
				if ((card == item) && card.IsDropReordering)
					return;

				BindingOperations.ClearBinding(card, TaskCard.CornerRadiusProperty);
			}
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="CornerRadius"/> property.
		/// </summary>
		/// <value>
		/// The corner radius that is applied on the column.
		/// </value>
		public CornerRadius CornerRadius {
			get {
				return (CornerRadius)this.GetValue(CornerRadiusProperty);
			}
			set {
				this.SetValue(CornerRadiusProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="FooterTemplate"/> property.
		/// </summary>
		/// <value>
		/// The <see cref="DataTemplate"/> that displays the footer content.
		/// </value>
		public DataTemplate FooterTemplate {
			get {
				return (DataTemplate)this.GetValue(FooterTemplateProperty);
			}
			set {
				this.SetValue(FooterTemplateProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="FooterTemplateSelector"/> property.
		/// </summary>
		/// <value>
		/// The <see cref="DataTemplateSelector"/> that selects the <see cref="DataTemplate"/> used to display the footer content.
		/// </value>
		public DataTemplateSelector FooterTemplateSelector {
			get {
				return (DataTemplateSelector)this.GetValue(FooterTemplateSelectorProperty);
			}
			set {
				this.SetValue(FooterTemplateSelectorProperty, value);
			}
		}

		internal TaskCardPanel CardPanel {
			get {
				return this.cardPanel;
			}
			set {
				if (this.cardPanel == value)
					return;

				this.cardPanel = value;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="TaskColumn"/> has a visual footer.
		/// </summary>
		/// <value>
		/// <see langword="True"/> if there is a visual footer; otherwise, <see langword="false"/>.
		/// </value>
		public bool HasFooter {
			get {
				return (bool)this.GetValue(HasFooterProperty);
			}
			private set {
				this.SetValue(HasFooterProperty, value);
			}
		}

		internal int DragSortOrder { get; set; }

		/// <summary>
		/// Performs a hit test to retrieve the <see cref="TaskCard"/> at a given location within the <see cref="TaskColumn"/>.
		/// </summary>
		/// <param name="location">The location to hit test.</param>
		/// <returns>If the indicated location is positioned over a <see cref="TaskCard"/>, returns the <see cref="TaskCard"/> found; otherwise <see langword="null"/>.</returns>
		public TaskCard HitTestForCard(Point location) {
			TaskCard result = null;

			// The filter stops at the first visual that is a TaskCard and keeps it in result. The
			// result callback stops at the first hit element, so a point that does not land on a
			// card gives null.
			VisualTreeHelper.HitTest(this,
				delegate (DependencyObject obj) {
					result = obj as TaskCard;
					return result != null
						? HitTestFilterBehavior.Stop
						: HitTestFilterBehavior.Continue;
				},
				delegate (HitTestResult hitTestResult) {
					return HitTestResultBehavior.Stop;
				}, new PointHitTestParameters(location));

			return result;
		}

		/// <summary>
		/// Gets the value of the <see cref="IsDragging"/> property.
		/// </summary>
		/// <value>
		/// <see langword="True"/> if this column is being dragged by the user; otherwise, <see langword="false"/>.
		/// </value>
		public bool IsDragging {
			get {
				return (bool)this.GetValue(IsDraggingProperty);
			}
			private set {
				this.SetValue(IsDraggingProperty, value);
			}
		}

		/// <summary>
		/// Determines whether the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>
		/// <see langword="True"/> if the item is (or is eligible to be) its own container; otherwise, <see langword="false"/>.
		/// </returns>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			return item is TaskCard;
		}

		/// <summary>
		/// Called when the style's control is created from the template.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Get the column's gripper
			this.Gripper = this.GetTemplateChild(GripperPartName) as FrameworkElement;

			this.UpdateVisualState(false);
		}

		/// <summary>
		/// Called when the <see cref="ItemCollection"/> associated with the control changes.
		/// </summary>
		/// <param name="e">A <see cref="NotifyCollectionChangedEventArgs" /> that contains the event data.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			// Only additions made after the column has loaded renumber the cards and scroll the
			// first new card into view. Removals, moves and resets do nothing here.
			if (this.IsLoaded && ((e != null) && (e.Action == NotifyCollectionChangedAction.Add)) && (e.NewItems != null)) {
				this.UpdateCardSortOrdersIfNotDragging();
				// NewStartingIndex can be -1 when the collection does not report a position;
				// GetCard returns null for that, so no card is brought into view.
				TaskCard card = this.GetCard(e.NewStartingIndex);
				if (card != null)
					card.BringIntoView();
			}
		}

		/// <summary>
		/// Prepares the specified element to display the specified item.
		/// </summary>
		/// <param name="element">The element that is used to display the specified item.</param>
		/// <param name="item">The specified item to display.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);

			TaskCard card = element as TaskCard;
			if (card != null) {
				// Don't re-bind while dragging
				if ((card == item) && card.IsDropReordering)
					return;

				// Binds the card's CornerRadius to this column's CardCornerRadius, so changing
				// CardCornerRadius updates every prepared card. ClearContainerForItemOverride
				// removes this binding again.
				card.BindToProperty(TaskCard.CornerRadiusProperty, this, "CardCornerRadius");
			}
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="RotationAngle"/> property.
		/// </summary>
		/// <value>
		/// The angle used to rotate the column.
		/// </value>
		public double RotationAngle {
			get {
				return (double)this.GetValue(RotationAngleProperty);
			}
			set {
				this.SetValue(RotationAngleProperty, value);
			}
		}

		/// <summary>
		/// Returns null for an index outside the item range. Uses the item itself when it is a
		/// TaskCard, and otherwise the generated container, which is null if that container has not
		/// been generated yet.
		/// </summary>
		private TaskCard GetCard(int index) {
			if ((index < 0) || (index >= this.Items.Count))
				return null;

			TaskCard result = this.Items[index] as TaskCard;
			if (result == null) {
				// Attempt to get the container
				result = this.ItemContainerGenerator.ContainerFromIndex(index) as TaskCard;
			}

			return result;
		}

		FrameworkElement Gripper {
			get {
				return this.gripper;
			}
			// Before switching gripper elements, detaches the adapter from the old one so a
			// replaced template part stops starting drags. Assigning the same element again does
			// nothing.
			set {
				if (this.gripper == value)
					return;

				if (this.gripper != null) {
					this.adapter.AttachedEventKinds = InputAdapterEventKinds.None;
					this.adapter.PointerPressed -= OnGripperPointerPressed;
					this.adapter = null;
				}

				this.gripper = value;

				if (this.gripper != null) {
					this.adapter = new InputAdapter(this.gripper);
					this.adapter.PointerPressed += OnGripperPointerPressed;
					// Only listen to button presses
					this.adapter.AttachedEventKinds = InputAdapterEventKinds.PointerButton;
				}
			}
		}

		/// <summary>
		/// Returns -1 when the card is not a container of this column.
		/// </summary>
		internal int IndexOfCard(TaskCard card) {
			return this.ItemContainerGenerator.IndexFromContainer(card);
		}

		internal bool IsDropReordering { get; set; }

		internal void InvalidatePanelArrange() {
			if (this.CardPanel != null)
				this.CardPanel.InvalidateArrange();
		}
		internal void InvalidatePanelMeasure() {
			if (this.CardPanel != null)
				this.CardPanel.InvalidateMeasure();
		}

		internal Rect GetArrangeRectAnimated() {
			return new Rect(this.ArrangeXAnimated, this.ArrangeYAnimated, this.ArrangeWidthAnimated, this.ArrangeHeightAnimated);
		}

		/// <summary>
		/// Notifies the column that a child card is being dragged.
		/// </summary>
		/// <param name="child">The <see cref="TaskCard"/> being dragged.</param>
		/// <param name="e">A <see cref="InputPointerButtonEventArgs"/> that contains the event data.</param>
		internal static bool NotifyCardPointerPressed(TaskCard child, InputPointerButtonEventArgs e) {
			return TaskBoard.TaskCardDragProcessor.StartPossibleChildDrag(child, e);
		}

		/// <summary>
		/// The drag animation manager is created lazily on the first move of a drag, and only when
		/// the owning board has a nonzero ColumnDragRotationAngle. With an angle of 0 or no board,
		/// the column moves without a tilt, but IsDragging still becomes true.
		/// </summary>
		internal void NotifyDragging(Point location) {
			if (this.dragAnimationManager == null) {
				double rotationAngle = this.OwnerBoard != null ? this.OwnerBoard.ColumnDragRotationAngle : 0;
				if (rotationAngle != 0)
					this.dragAnimationManager = new TaskBoardDragAnimationManager(this, "RotationAngle", rotationAngle);
			}
			if (this.dragAnimationManager != null)
				this.dragAnimationManager.NotifyMove(location);

			this.IsDragging = true;
		}

		/// <summary>
		/// Completes and discards the tilt animation, so the next drag builds a new manager using
		/// the board's current angle.
		/// </summary>
		internal void NotifyDropped() {
			if (this.dragAnimationManager != null) {
				this.dragAnimationManager.NotifyComplete();
				this.dragAnimationManager = null;
			}

			this.IsDragging = false;
		}

		/// <summary>
		/// Fires when any one of the four ArrangeXAnimated, ArrangeYAnimated, ArrangeWidthAnimated
		/// or ArrangeHeightAnimated values changes, so every animation tick re-arranges the column
		/// at the animated rectangle.
		/// </summary>
		private static void OnArrangeAnimatedPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			TaskColumn column = (TaskColumn)sender;

			Rect rect = column.GetArrangeRectAnimated();
			// A NaN in any of the four parts skips the Arrange call, so an unset or invalid
			// animated value never reaches layout. With the defaults of zero, the rectangle is (0,
			// 0, 0, 0) and Arrange still runs.
			if (!double.IsNaN(rect.Left) && !double.IsNaN(rect.Top) &&
				!double.IsNaN(rect.Width) && !double.IsNaN(rect.Height))
				column.Arrange(rect);
		}

		private static void OnCardSpacingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			((TaskColumn)sender).InvalidatePanelMeasure();
		}

		private static void OnFooterPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			TaskColumn column = (TaskColumn)sender;
			// HasFooter is true when either a footer template or a footer template selector is
			// set, and false only when both are null.
			column.HasFooter = (column.FooterTemplate != null) || (column.FooterTemplateSelector != null);
		}


		// If the pointer is pressed on gripper, start drag
		private void OnGripperPointerPressed(object sender, InputPointerButtonEventArgs e) {
			if (e == null)
				throw new ArgumentNullException("e");

			// Only the primary button can start a column drag. Other buttons are left unhandled.
			if (!e.IsPrimaryButton)
				return;

			// No drag from buttons
			DependencyObject current = e.OriginalSource as DependencyObject;
			while ((current != null) && (current != this.gripper)) {
				if (current is ButtonBase)
					return;
				current = VisualTreeHelper.GetParent(current);
			}

			// The event is marked handled only when the board accepts the press as the start of a
			// column drag.
			e.Handled = TaskBoard.NotifyColumnPointerPressed(this, e);
		}

		private static void OnIsDraggingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			TaskColumn column = ((TaskColumn)sender);
			column.UpdateVisualState(true);
		}

		/// <summary>
		/// The board is found through the item container relationship, so this is null unless the
		/// column is a container generated or hosted by a TaskBoard.
		/// </summary>
		internal TaskBoard OwnerBoard {
			get {
				return ItemsControl.ItemsControlFromItemContainer(this) as TaskBoard;
			}
		}

		/// <summary>
		/// Renumbers DragSortOrder from 0 in item order, but only for cards whose containers have
		/// been generated; cards with no container are skipped without using up a number. The
		/// renumbering is skipped while the board's card drag processor is dragging, so the
		/// ordering in use during a drag is not changed.
		/// </summary>
		private void UpdateCardSortOrdersIfNotDragging() {
			TaskBoard board = this.OwnerBoard;
			// With no owner board or no card drag processor, this counts as not dragging, so the
			// renumbering runs.
			if (!(board != null && board.CardDragProcessor != null ? board.CardDragProcessor.IsDragging : false)) {
				int sortOrder = 0;
				for (int index = 0; index < this.Items.Count; index++) {
					TaskCard card = this.ItemContainerGenerator.ContainerFromIndex(index) as TaskCard;
					if (card != null)
						card.DragSortOrder = sortOrder++;
				}
			}
		}

		/// <summary>
		/// Picks the Dragging or NotDragging state from IsDragging. OnApplyTemplate calls this
		/// without transitions so a new template starts in the right state at once; IsDragging
		/// changes call it with transitions.
		/// </summary>
		private void UpdateVisualState(bool useTransitions) {
			VisualStateManager.GoToState(this, this.IsDragging ? StateDragging : StateNotDragging, useTransitions);
		}

		/// <summary>
		/// Returning null turns off layout clipping, so the column can draw outside its layout
		/// slot, for example while it is rotated during a drag.
		/// </summary>
		protected override Geometry GetLayoutClip(Size layoutSlotSize) 
		{
			return null;
		}

		/// <summary>
		/// Items that are not already TaskCards are wrapped in a new TaskCard, which matches
		/// IsItemItsOwnContainerOverride.
		/// </summary>
		protected override DependencyObject GetContainerForItemOverride() {
			return new TaskCard();
		}
	}

	/// <summary>
	/// Represents a cancelable event for a <see cref="TaskColumn"/>.
	/// </summary>
	public class TaskColumnEventArgs : CancelRoutedEventArgs {

		/// <summary>
		/// Column is required. SourceIndex and TargetIndex are stored exactly as given, without any
		/// range checks.
		/// </summary>
		public TaskColumnEventArgs(TaskColumn column, int sourceIndex, int targetIndex) {
			if (column == null)
				throw new ArgumentNullException("column");
			this.Column = column;
			this.SourceIndex = sourceIndex;
			this.TargetIndex = targetIndex;
		}

		/// <summary>
		/// Gets the column instance containing the event data.
		/// </summary>
		/// <value>
		/// The column instance containing the event data.
		/// </value>
		public TaskColumn Column { get; private set; }

		/// <summary>
		/// Gets the source column index of the column being dragged and dropped.
		/// </summary>
		/// <value>
		/// The source column index of the column being dragged and dropped.
		/// </value>
		public int SourceIndex { get; private set; }

		/// <summary>
		/// Gets the target column to index the column is being dropped to.
		/// </summary>
		/// <value>
		/// The target column to index the column is being dropped to.
		/// </value>
		public int TargetIndex { get; private set; }
	}
}
