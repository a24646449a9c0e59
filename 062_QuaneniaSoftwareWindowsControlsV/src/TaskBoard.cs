using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Views.Primitives;
using QuaneniaSoftware.Windows.Extensions;
using QuaneniaSoftware.Windows.Input;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Views {
	/// <summary>
	/// Represents a control that displays columns of task-oriented item cards.
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
	[TemplatePart(Name = AdornmentCanvasPartName, Type = typeof(Canvas))]
	public class TaskBoard : ItemsControl {

		private const string AdornmentCanvasPartName = "PART_AdornmentCanvas";

		private Canvas adornmentCanvas;
		private TaskCardDragProcessor cardDragProcessor;
		private TaskColumnDragProcessor columnDragProcessor;
		private TaskColumnPanel columnPanel;


		internal const double DefaultCardCornerRadius = 3;
		internal const double DefaultCardSpacing = 7;
		internal const double DefaultColumnCornerRadius = 3;
		internal const double DefaultColumnSpacing = 10;

		        ///<summary>Identifies the CanCardsDrag dependency property.</summary>
        public static readonly DependencyProperty CanCardsDragProperty = DependencyProperty.Register("CanCardsDrag", typeof(bool), typeof(TaskBoard), new PropertyMetadata( true));

        ///<summary>Identifies the CanColumnsDrag dependency property.</summary>
        public static readonly DependencyProperty CanColumnsDragProperty = DependencyProperty.Register("CanColumnsDrag", typeof(bool), typeof(TaskBoard), new PropertyMetadata( true));

        ///<summary>Identifies the CardSpacing dependency property.</summary>
        public static readonly DependencyProperty CardSpacingProperty = DependencyProperty.Register("CardSpacing", typeof(double), typeof(TaskBoard), new PropertyMetadata(DefaultCardSpacing));

        ///<summary>Identifies the CardContainerStyle dependency property.</summary>
        public static readonly DependencyProperty CardContainerStyleProperty = DependencyProperty.Register("CardContainerStyle", typeof(Style), typeof(TaskBoard), new PropertyMetadata( null));

        ///<summary>Identifies the CardContainerStyleSelector dependency property.</summary>
        public static readonly DependencyProperty CardContainerStyleSelectorProperty = DependencyProperty.Register("CardContainerStyleSelector", typeof(StyleSelector), typeof(TaskBoard), new PropertyMetadata( null));

        ///<summary>Identifies the CardCornerRadius dependency property.</summary>
        public static readonly DependencyProperty CardCornerRadiusProperty = DependencyProperty.Register("CardCornerRadius", typeof(CornerRadius), typeof(TaskBoard), new PropertyMetadata( new CornerRadius(DefaultCardCornerRadius)));

        ///<summary>Identifies the CardDragRotationAngle dependency property.</summary>
        public static readonly DependencyProperty CardDragRotationAngleProperty = DependencyProperty.Register("CardDragRotationAngle", typeof(double), typeof(TaskBoard), new PropertyMetadata( 3d));

        ///<summary>Identifies the CardTemplate dependency property.</summary>
        public static readonly DependencyProperty CardTemplateProperty = DependencyProperty.Register("CardTemplate", typeof(DataTemplate), typeof(TaskBoard), new PropertyMetadata( null));
        
        ///<summary>Identifies the CardTemplateSelector dependency property.</summary>
        public static readonly DependencyProperty CardTemplateSelectorProperty = DependencyProperty.Register("CardTemplateSelector", typeof(DataTemplateSelector), typeof(TaskBoard), new PropertyMetadata(null));
        
        ///<summary>Identifies the ColumnCornerRadius dependency property.</summary>
        public static readonly DependencyProperty ColumnCornerRadiusProperty = DependencyProperty.Register("ColumnCornerRadius", typeof(CornerRadius), typeof(TaskBoard), new PropertyMetadata(new CornerRadius(DefaultColumnCornerRadius)));

        ///<summary>Identifies the ColumnDragRotationAngle dependency property.</summary>
        public static readonly DependencyProperty ColumnDragRotationAngleProperty = DependencyProperty.Register("ColumnDragRotationAngle", typeof(double), typeof(TaskBoard), new PropertyMetadata( 3d));

        ///<summary>Identifies the ColumnItemsSourcePath dependency property.</summary>
        public static readonly DependencyProperty ColumnItemsSourcePathProperty = DependencyProperty.Register("ColumnItemsSourcePath", typeof(string), typeof(TaskBoard), new PropertyMetadata( null));

        ///<summary>Identifies the ColumnPadding dependency property.</summary>
        public static readonly DependencyProperty ColumnPaddingProperty = DependencyProperty.Register("ColumnPadding", typeof(Thickness), typeof(TaskBoard), new PropertyMetadata( new Thickness(7)));

        ///<summary>Identifies the ColumnSpacing dependency property.</summary>
		public static readonly DependencyProperty ColumnSpacingProperty = DependencyProperty.Register("ColumnSpacing", typeof(double), typeof(TaskBoard), new PropertyMetadata(DefaultColumnSpacing, OnColumnSpacingPropertyChanged));

        ///<summary>Identifies the FooterTemplate dependency property.</summary>
        public static readonly DependencyProperty FooterTemplateProperty = DependencyProperty.Register("FooterTemplate", typeof(DataTemplate), typeof(TaskBoard), new PropertyMetadata( null, OnFooterPropertyChanged));

        ///<summary>Identifies the HasFooter dependency property.</summary>
        public static readonly DependencyProperty HasFooterProperty = DependencyProperty.Register("HasFooter", typeof(bool), typeof(TaskBoard), new PropertyMetadata( false));

        /// <summary>
        /// Identifies the ItemFooterTemplate dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemFooterTemplateProperty = DependencyProperty.Register("ItemFooterTemplate", typeof(DataTemplate), typeof(TaskBoard), new PropertyMetadata(null));
        
        ///<summary>Identifies the ItemFooterTemplateSelector dependency property.</summary>
        public static readonly DependencyProperty ItemFooterTemplateSelectorProperty = DependencyProperty.Register("ItemFooterTemplateSelector", typeof(DataTemplateSelector), typeof(TaskBoard), new PropertyMetadata( null));

        ///<summary>Identifies the ItemHeaderTemplate dependency property.</summary>
        public static readonly DependencyProperty ItemHeaderTemplateProperty = DependencyProperty.Register("ItemHeaderTemplate", typeof(DataTemplate), typeof(TaskBoard), new PropertyMetadata( null));

        ///<summary>Identifies the ItemHeaderTemplateSelector dependency property.</summary>
        public static readonly DependencyProperty ItemHeaderTemplateSelectorProperty = DependencyProperty.Register("ItemHeaderTemplateSelector", typeof(DataTemplateSelector), typeof(TaskBoard), new PropertyMetadata( null));

		/// <summary>
		/// Occurs when the user begins dragging a card.
		/// </summary>
		public event EventHandler<TaskCardEventArgs> CardDragging;

		/// <summary>
		/// Occurs when the user is moving a card over a new position.
		/// </summary>
		public event EventHandler<TaskCardEventArgs> CardDragOver;

		/// <summary>
		/// Occurs when the user has finished moving and has dropped a card at a new position.
		/// </summary>
		public event EventHandler<TaskCardEventArgs> CardDropped;

		/// <summary>
		/// Occurs when the user has tapped a card.
		/// </summary>
		public event EventHandler<TaskCardEventArgs> CardTapped;

		/// <summary>
		/// Occurs when the user begins dragging a column.
		/// </summary>
		public event EventHandler<TaskColumnEventArgs> ColumnDragging;

		/// <summary>
		/// Occurs when the user is moving a column over a new position.
		/// </summary>
		public event EventHandler<TaskColumnEventArgs> ColumnDragOver;

		/// <summary>
		/// Occurs when the user has finished moving and has dropped a column at a new position.
		/// </summary>
		public event EventHandler<TaskColumnEventArgs> ColumnDropped;

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskBoard"/> class.
		/// </summary>
		public TaskBoard() {
			// Ties the control to its default theme style, which supplies PART_AdornmentCanvas.
			this.DefaultStyleKey = typeof(TaskBoard);
		}

		internal Canvas AdornmentCanvas {
			get {
				return this.adornmentCanvas;
			}
			private set {
				if (this.adornmentCanvas == value) return;
				this.adornmentCanvas = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether cards within a column support the user dragging with the mouse or a touch gesture.
		/// </summary>
		/// <value>Returns <c>true</c> if cards within a column support the user dragging with the mouse or a touch gesture; otherwise, returns <c>false</c>.</value>
		public bool CanCardsDrag {
			get { return (bool)GetValue(CanCardsDragProperty); }
			set { SetValue(CanCardsDragProperty, value); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether columns support the user dragging with the mouse or a touch gesture.
		/// </summary>
		/// <value>Returns <c>true</c> if columns support the user dragging with the mouse or a touch gesture; otherwise, returns <c>false</c>.</value>
		public bool CanColumnsDrag {
			get { return (bool)GetValue(CanColumnsDragProperty); }
			set { SetValue(CanColumnsDragProperty, value); }
		}

		public Style CardContainerStyle {
			get { return (Style)GetValue(CardContainerStyleProperty); }
			set { SetValue(CardContainerStyleProperty, value); }
		}

		public StyleSelector CardContainerStyleSelector {
			get { return (StyleSelector)GetValue(CardContainerStyleSelectorProperty); }
			set { SetValue(CardContainerStyleSelectorProperty, value); }
		}


		/// <summary>
		/// Gets the master <see cref="TaskCard"/> corner radius.
		/// </summary>
		/// <value>The master <see cref="TaskCard"/> corner radius.</value>
		public CornerRadius CardCornerRadius {
			get { return (CornerRadius)GetValue(CardCornerRadiusProperty); }
			set { SetValue(CardCornerRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of degrees by which to rotate a card while it is being dragged.
		/// </summary>
		/// <value>The number of degrees by which to rotate a card while it is being dragged.</value>
		/// <remarks>This allows for a subtle visual effect where a dragged card is slightly rotated so it appears to be physically held by the mouse or touch.</remarks>
		public double CardDragRotationAngle {
			get { return (double)GetValue(CardDragRotationAngleProperty); }
			set { SetValue(CardDragRotationAngleProperty, value); }
		}

		/// <summary>
		/// Gets the card spacing.
		/// </summary>
		/// <value>The card spacing.</value>
		public double CardSpacing {
			get { return (double)GetValue(CardSpacingProperty); }
			set { SetValue(CardSpacingProperty, value); }
		}


		public DataTemplate CardTemplate {
			get { return (DataTemplate)GetValue(CardTemplateProperty); }
			set { SetValue(CardTemplateProperty, value); }
		}

		public DataTemplateSelector CardTemplateSelector {
			get { return (DataTemplateSelector)GetValue(CardTemplateSelectorProperty); }
			set { SetValue(CardTemplateSelectorProperty, value); }
		}

		internal TaskCardDragProcessor CardDragProcessor {
			get {
				return this.cardDragProcessor;
			}
		}

		internal TaskColumnDragProcessor ColumnDragProcessor {
			get {
				return this.columnDragProcessor;
			}
		}

		internal TaskColumnPanel ColumnPanel {
			get {
				return this.columnPanel;
			}
			set {
				if (this.columnPanel == value) return;
				this.columnPanel = value;
			}
		}

		/// <summary>
		/// Performs processing when a container element is cleared in preparation for reuse.
		/// </summary>
		/// <param name="element">The element to clear.</param>
		/// <param name="item">The item in the container.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object item) {
			base.ClearContainerForItemOverride(element, item);
			
			var child = element as TaskColumn;
			if (child != null) {
				// When a column is its own item and is being moved by a drop reorder, its bindings
				// are kept so the move does not reset its look.
				if (child == item && child.IsDropReordering) return;
				
				BindingOperations.ClearBinding(child, TaskColumn.CardCornerRadiusProperty);
				BindingOperations.ClearBinding(child, TaskColumn.CardSpacingProperty);
				BindingOperations.ClearBinding(child, TaskColumn.CornerRadiusProperty);
				BindingOperations.ClearBinding(child, TaskColumn.FooterTemplateProperty);
				BindingOperations.ClearBinding(child, TaskColumn.FooterTemplateSelectorProperty);
				BindingOperations.ClearBinding(child, TaskColumn.HeaderTemplateProperty);
				BindingOperations.ClearBinding(child, TaskColumn.HeaderTemplateSelectorProperty);
				BindingOperations.ClearBinding(child, TaskColumn.ItemContainerStyleProperty);
				BindingOperations.ClearBinding(child, TaskColumn.ItemContainerStyleSelectorProperty);
				BindingOperations.ClearBinding(child, TaskColumn.ItemsSourceProperty);
				BindingOperations.ClearBinding(child, TaskColumn.ItemTemplateProperty);
				BindingOperations.ClearBinding(child, TaskColumn.ItemTemplateSelectorProperty);
				BindingOperations.ClearBinding(child, TaskColumn.PaddingProperty);
			}
		}

		/// <summary>
		/// Gets or sets the master <see cref="TaskColumn"/> corner radius.
		/// </summary>
		/// <value>The master <see cref="TaskColumn"/> corner radius.</value>
		public CornerRadius ColumnCornerRadius {
			get { return (CornerRadius)GetValue(ColumnCornerRadiusProperty); }
			set { SetValue(ColumnCornerRadiusProperty, value); }
		}

		/// <summary>
		/// Gets or sets the number of degrees by which to rotate a column while it is being dragged.
		/// </summary>
		/// <value>The number of degrees by which to rotate a column while it is being dragged.</value>
		/// <remarks>This allows for a subtle visual effect where a dragged column is slightly rotated so it appears to be physically held by the mouse or touch.</remarks>
		public double ColumnDragRotationAngle {
			get { return (double)GetValue(ColumnDragRotationAngleProperty); }
			set { SetValue(ColumnDragRotationAngleProperty, value); }
		}

		public string ColumnItemsSourcePath {
			get { return (string)GetValue(ColumnItemsSourcePathProperty); }
			set { SetValue(ColumnItemsSourcePathProperty, value); }
		}

		/// <summary>
		/// Gets the padding within a column holding its cards.
		/// </summary>
		/// <value>The column padding.</value>
		public Thickness ColumnPadding {
			get { return (Thickness)GetValue(ColumnPaddingProperty); }
			set { SetValue(ColumnPaddingProperty, value); }
		}

		/// <summary>
		/// Gets the column spacing.
		/// </summary>
		/// <value>The column spacing.</value>
		public double ColumnSpacing {
			get { return (double)GetValue(ColumnSpacingProperty); }
			set { SetValue(ColumnSpacingProperty, value); }
		}

		/// <summary>
		/// Gets or sets the data template for the footer.
		/// </summary>
		/// <value>The data template for the footer.</value>
		public DataTemplate FooterTemplate {
			get { return (DataTemplate)GetValue(FooterTemplateProperty); }
			set { SetValue(FooterTemplateProperty, value); }
		}

		/// <summary>
		/// Creates the element that is used to display an item.
		/// </summary>
		/// <returns>The <see cref="TaskColumn"/> element generated as the container.</returns>
		protected override DependencyObject GetContainerForItemOverride() {
			return new TaskColumn();
		}
		
		/// <summary>
		/// Gets a value indicating whether the control has a <see cref="FooterTemplate"/> set.
		/// </summary>
		/// <value>A value indicating whether the control has a <see cref="FooterTemplate"/> set.</value>
		public bool HasFooter {
			get { return (bool)GetValue(HasFooterProperty); }
			private set { SetValue(HasFooterProperty, value); }
		}

		/// <summary>
		/// Preforms a hit test to return the <see cref="TaskColumn"/> at a specified point.
		/// </summary>
		/// <param name="location">The location where to hit test at.</param>
		/// <returns>The <see cref="TaskColumn"/> at the specified location.</returns>
		public TaskColumn HitTestForColumn(Point location) {
			var column = default(TaskColumn);
			VisualTreeHelper.HitTest(
                this,
                obj => {
                    // The filter stops at the first TaskColumn in the visual tree walk; nested
                    // elements below it are not tested.
                    column = obj as TaskColumn;
                    if (column == null) return HitTestFilterBehavior.Continue;
                    return HitTestFilterBehavior.Stop;
                },
                result => HitTestResultBehavior.Stop,
                new PointHitTestParameters(location)
			);
			// Null when no column lies under the point.
			return column;
		}

		/// <summary>
		/// Gets a value that indicates whether the specified item is or has the potential to be its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns><c>true</c> if the specified item is or is eligible to be its own container; otherwise, <c>false</c>.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			return (item is TaskColumn);
		}

		public DataTemplate ItemFooterTemplate {
			get { return (DataTemplate)GetValue(ItemFooterTemplateProperty); }
			set { SetValue(ItemFooterTemplateProperty, value); }
		}

		public DataTemplateSelector ItemFooterTemplateSelector {
			get { return (DataTemplateSelector)GetValue(ItemFooterTemplateSelectorProperty); }
			set { SetValue(ItemFooterTemplateSelectorProperty, value); }
		}

		public DataTemplate ItemHeaderTemplate {
			get { return (DataTemplate)GetValue(ItemHeaderTemplateProperty); }
			set { SetValue(ItemHeaderTemplateProperty, value); }
		}

		public DataTemplateSelector ItemHeaderTemplateSelector {
			get { return (DataTemplateSelector)GetValue(ItemHeaderTemplateSelectorProperty); }
			set { SetValue(ItemHeaderTemplateSelectorProperty, value); }
		}


		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="FrameworkElement.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// Get part references
			this.AdornmentCanvas = this.GetTemplateChild(AdornmentCanvasPartName) as Canvas;
		}

		/// <summary>
		/// Called when the items of an <c>ItemsControl</c> change.
		/// </summary>
		/// <param name="e">A <see cref="NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			
			// Sort orders are renumbered only after load, for added or removed items.
			if ((this.IsLoaded) && (e != null)) {
				if ((e.Action == NotifyCollectionChangedAction.Add) || (e.Action == NotifyCollectionChangedAction.Remove)) {
					if ((e.NewItems != null) || (e.Action == NotifyCollectionChangedAction.Remove)) {
						this.UpdateColumnSortOrdersIfNotDragging();
					}
				}
			}
		}

		/// <summary>
		/// Prepares the specified element to display the specified item.
		/// </summary>
		/// <param name="element">Element that is used to display the given item.</param>
		/// <param name="item">Specified item.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			base.PrepareContainerForItemOverride(element, item);

			var child = element as TaskColumn;
			if (child != null) {
				// Same rule as on clear: a column moved by a drop reorder keeps the bindings it
				// already has.
				if (child == item && child.IsDropReordering) return;
				
				child.BindToProperty(TaskColumn.CardCornerRadiusProperty, this, "CardCornerRadius", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.CardSpacingProperty, this, "CardSpacing", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.CornerRadiusProperty, this, "ColumnCornerRadius", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.FooterTemplateProperty, this, "ItemFooterTemplate", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.FooterTemplateSelectorProperty, this, "ItemFooterTemplateSelector", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.HeaderTemplateProperty, this, "ItemHeaderTemplate", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.HeaderTemplateSelectorProperty, this, "ItemHeaderTemplateSelector", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.ItemContainerStyleProperty, this, "CardContainerStyle", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.ItemContainerStyleSelectorProperty, this, "CardContainerStyleSelector", BindingMode.OneWay);
				// Cards are bound from a path on the column's data item only when a path is given;
				// otherwise the column's ItemsSource is left as set elsewhere.
				if (!string.IsNullOrEmpty(this.ColumnItemsSourcePath))
					child.BindToProperty(TaskColumn.ItemsSourceProperty, item, ColumnItemsSourcePath, BindingMode.OneWay);
				child.BindToProperty(TaskColumn.ItemTemplateProperty, this, "CardTemplate", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.ItemTemplateSelectorProperty, this, "CardTemplateSelector", BindingMode.OneWay);
				child.BindToProperty(TaskColumn.PaddingProperty, this, "ColumnPadding", BindingMode.OneWay);
			}
		}

		private int IndexOfColumn(TaskColumn column) {
			return ItemContainerGenerator.IndexFromContainer(column);
		}

		private void InvalidatePanelArrange() {
			if (this.ColumnPanel != null)
				this.ColumnPanel.InvalidateArrange();
		}

		private void InvalidatePanelMeasure() {
			if (this.ColumnPanel != null)
				this.ColumnPanel.InvalidateMeasure();
		}

		private bool IsDragging {
			get {
				// True while either a card or a column drag is active; a press alone does not
				// count.
				return ((this.cardDragProcessor != null) && (this.cardDragProcessor.IsDragging)) || ((this.columnDragProcessor != null) && (this.columnDragProcessor.IsDragging));
			}
		}

		internal static bool NotifyColumnPointerPressed(TaskColumn child, InputPointerButtonEventArgs e) {
			// Column presses go straight to the column drag processor, which refuses if any drag
			// is active.
			return TaskColumnDragProcessor.StartPossibleChildDrag(child, e);
		}

		/// <summary>
		/// Spacing changes the panel's desired size, so measure, not only arrange, is invalidated.
		/// </summary>
		private static void OnColumnSpacingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			((TaskBoard)sender).InvalidatePanelMeasure();
		}
		
		private static void OnFooterPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
			TaskBoard owner = (TaskBoard)sender;
			// HasFooter follows FooterTemplate, and its setter is private so it cannot disagree
			// with it.
			owner.HasFooter = (owner.FooterTemplate != null);
		}

		private void RaiseCardDraggingEvent(TaskCardEventArgs e) {
			var handler = this.CardDragging;
			if (handler != null)
				handler(this, e);
		}
	
		private void RaiseCardDragOverEvent(TaskCardEventArgs e) {
			var handler = this.CardDragOver;
			if (handler != null)
				handler(this, e);
		}
	
		private void RaiseCardDroppedEvent(TaskCardEventArgs e) {
			var handler = this.CardDropped;
			if (handler != null)
				handler(this, e);
		}
		
		private void RaiseCardTappedEvent(TaskCardEventArgs e) {
			var handler = this.CardTapped;
			if (handler != null) {
				handler(this, e);
			}
		}

		private void RaiseColumnDraggingEvent(TaskColumnEventArgs e) {
			var handler = this.ColumnDragging;
			if (handler != null)
				handler(this, e);
		}
	
		private void RaiseColumnDragOverEvent(TaskColumnEventArgs e) {
			var handler = this.ColumnDragOver;
			if (handler != null)
				handler(this, e);
		}
	
		private void RaiseColumnDroppedEvent(TaskColumnEventArgs e) {
			var handler = this.ColumnDropped;
			if (handler != null)
				handler(this, e);
		}

		private void UpdateColumnSortOrdersIfNotDragging() {
			// Update the sort orders of columns if not dragging
			if (!((this.ColumnDragProcessor != null) && (this.ColumnDragProcessor.IsDragging))) {
				var count = 0;
				// Columns without a realized container are skipped, so orders stay dense among
				// realized columns only.
				for (var index = 0; index < Items.Count; index++) {
					var child = ItemContainerGenerator.ContainerFromIndex(index) as TaskColumn;
					if (child != null) {
						child.DragSortOrder = count++;
					}
				}
			}
		}
		
		internal class TaskCardDragProcessor {

			private InputAdapter adapter;
			private FrameworkElement dragAdornment;
			private Point dragChildRelativeStartLocation;
			private TaskCard draggedChild;
			private Point dragStartLocation;
			private DateTime dragStartDateTime = DateTime.Now;
			private bool isDragging;
			private bool isTouch;
			private int lastTargetIndex = -1;
			private TaskColumn lastTargetColumn;
			private TaskBoard ownerBoard;
			private TaskBoardDragScrollManager scrollManager;
			private TaskColumn sourceColumn;
			private TaskCardPanel sourcePanel;
			private TaskColumn targetColumn;
			private TaskCardPanel targetPanel;

			private TaskCardDragProcessor() {
			}

			/// <summary>
			/// Gets the dragged child.
			/// </summary>
			/// <value>The dragged child.</value>
			public TaskCard DraggedChild {
				get {
					// Null while no drag is active, even if a card was pressed.
					if (!this.IsDragging) return null;
					return this.draggedChild;
				}
			}
			
			/// <summary>
			/// Gets the dragged child size.
			/// </summary>
			public Size DraggedChildSize {
				get {
					if (this.dragAdornment != null) {
						return this.dragAdornment.RenderSize;
					}
					// An empty size while no adornment exists.
					return new Size();
				}
			}
			
			/// <summary>
			/// Gets a value indicating whether the processor is dragging.
			/// </summary>
			/// <value>
			/// 	<c>true</c> if the processor is dragging; otherwise, <c>false</c>.
			/// </value>
			public bool IsDragging {
				get {
					return this.isDragging;
				}
			}

			/// <summary>
			/// Gets the index where the target column should be dropped when dragging is completed.
			/// </summary>
			/// <value>The index where the target column should be dropped when dragging is completed.</value>
			public int TargetColumnDropIndex { get; set; }

			/// <summary>
			/// Gets the target column.
			/// </summary>
			/// <value>The target column.</value>
			public TaskColumn TargetColumn {
				get {
					if (!this.IsDragging) return null;
					return this.targetColumn;
				}
			}

			/// <summary>
			/// Performs processing when input may be the start of a drag.
			/// </summary>
			/// <param name="child">The <see cref="TaskCard"/> being pressed.</param>
			/// <param name="e">A <see cref="InputPointerButtonEventArgs"/> that contains the event data.</param>
			/// <returns><c>true</c> if a drag may begin; otherwise, <c>false</c>.</returns>
			/// <remarks>If dragging currently occurs, false is returned.</remarks>
			public static bool StartPossibleChildDrag(TaskCard child, InputPointerButtonEventArgs e) {
				if (child == null) throw new ArgumentNullException("child");
				if (e == null) throw new ArgumentNullException("e");

				var column = child.OwnerColumn;
				if (column != null) {
					var board = column.OwnerBoard;
					if (board != null) {
						// Only one card or column drag can be tracked per board at a time.
						if (board.IsDragging) return false;

						var panel = column.CardPanel;
						if (panel != null) {
							var processor = new TaskCardDragProcessor();
							processor.draggedChild = child;
							processor.ownerBoard = board;
							processor.sourceColumn = column;
							processor.sourcePanel = panel;
							processor.targetColumn = column;
							processor.targetPanel = panel;

							var columnPanel = board.ColumnPanel;
							// Horizontal is assumed for column layout when the board has no column
							// panel yet.
							var columnOrientation = (columnPanel != null) ? columnPanel.Orientation : Orientation.Horizontal;

							processor.dragStartLocation = e.GetPosition(panel);
							processor.dragChildRelativeStartLocation = e.GetPosition(child);
							processor.dragStartDateTime = DateTime.Now;
							processor.isTouch = (e.DeviceKind == InputDeviceKind.Touch);
							// The scroll manager is given the card panel and the column panel so
							// it can scroll either way; its callback re-runs drag processing after
							// it scrolls.
							processor.scrollManager = new TaskBoardDragScrollManager(panel, panel.Orientation, columnPanel, columnOrientation, pointerArgs => processor.StartOrContinueChildDragIfApplicable(pointerArgs));
							
							// Dragging needs CanCardsDrag and a source column whose ItemsSource is
							// either absent or an IList, since the commit edits the list by index.
							if (processor.CanChildrenDragResolved) {
								processor.AttachToInputAdapter();
								processor.adapter.CapturePointer(e);
								// The board keeps the processor so IsDragging and the panels can
								// see the drag in progress.
								board.cardDragProcessor = processor;
								return true;
							}
						}
					}
				}
				return false;
			}

			private void AttachToInputAdapter() {
				this.adapter = new InputAdapter(ownerBoard);
				// Losing capture ends the drag the same way a release does, so a drop is still
				// committed.
				this.adapter.PointerCaptureLost += this.OnPointerReleased;
				this.adapter.PointerMoved += this.OnPointerMoved;
				this.adapter.PointerReleased += this.OnPointerReleased;
				this.adapter.AttachedEventKinds = InputAdapterEventKinds.PointerCaptureLost | InputAdapterEventKinds.PointerMoved | InputAdapterEventKinds.PointerReleased;
			}

			private bool CanChildrenDragResolved {
				get {
					return
						(this.sourceColumn != null) &&
						(this.ownerBoard != null) &&
						(this.ownerBoard.CanCardsDrag) &&
						((this.sourceColumn.ItemsSource == null) || (this.sourceColumn.ItemsSource is System.Collections.IList))
					;
				}
			}
			
			private TaskColumn CheckForTargetPanelChange(Point location) {
				var sourcePanel = this.targetPanel;
				if (sourcePanel != null) {
					var orientation = sourcePanel.Orientation;
					// In a vertical card panel a negative X, or in a horizontal one a negative Y,
					// means the pointer is before the panel, so earlier columns are searched; past
					// the far edge, later columns are searched.
					var isRightAdjacent = (orientation == Orientation.Vertical) ? (location.X < 0) : (location.Y < 0);
					if ((isRightAdjacent) || (orientation == Orientation.Vertical ? location.X > sourcePanel.ActualWidth : location.Y > sourcePanel.ActualHeight)) {
						var sourceColumnIndex = this.ownerBoard.ItemContainerGenerator.IndexFromContainer(this.targetColumn);
						// If the current target column has no container index, no neighbour is
						// searched.
						if (sourceColumnIndex != -1) {
							// The point is converted to board coordinates once, then into each
							// candidate column's coordinates for the bounds test.
							location = sourcePanel.TransformToVisual(this.ownerBoard).Transform(location);
							var targetColumn = default(TaskColumn);
							if (isRightAdjacent) {
								for (var columnIndex = sourceColumnIndex - 1; columnIndex >= 0; columnIndex--) {
									var child = this.ownerBoard.ItemContainerGenerator.ContainerFromIndex(columnIndex) as TaskColumn;
									if (child != null) {
										if (child.CardPanel != null) {
											if (new Rect(0, 0, child.ActualWidth, child.ActualHeight).Contains(this.ownerBoard.TransformToVisual(child).Transform(location))) {
												targetColumn = child;
												break;
											}
										}
									}
								}
							}
							else {
								for (var columnIndex = sourceColumnIndex + 1; columnIndex < this.ownerBoard.Items.Count; columnIndex++) {
									var child = this.ownerBoard.ItemContainerGenerator.ContainerFromIndex(columnIndex) as TaskColumn;
									if (child != null) {
										if (child.CardPanel != null) {
											if (new Rect(0, 0, child.ActualWidth, child.ActualHeight).Contains(this.ownerBoard.TransformToVisual(child).Transform(location))) {
												targetColumn = child;
												break;
											}
										}
									}
								}
							}
							return targetColumn;
						}
					}
				}
				return null;
			}

			private TaskCard CommitChildReorder(IList<TaskCard> sourceAllChildren, IList<TaskCard> targetAllChildren, bool isDroppedOnSourcePanel, TaskCard child) {
				var childSourceIndex = sourceAllChildren.IndexOf(child);
				if (isDroppedOnSourcePanel) {
					var childTargetIndex = this.TargetColumnDropIndex;
					// TargetColumnDropIndex counts the dragged card as still in place. Removing it
					// first shifts later slots down by one. Example: cards 0..4, card 1 dropped at
					// slot 4 becomes index 3 after removal.
					if (childTargetIndex > childSourceIndex) childTargetIndex--;
					// Within one panel the final index must point at an existing slot, so it is
					// clamped to 0..Count-1 rather than 0..Count.
					childTargetIndex = Math.Max(0, Math.Min(targetAllChildren.Count - 1, childTargetIndex));

					// A drop back onto its own slot, or a card not found, is not a move; the else
					// branch still raises CardDropped, pre-cancelled, so the host always sees a
					// drop end.
					if ((childSourceIndex != -1) && (childSourceIndex != childTargetIndex)) {
						var targetItemsSource = this.targetColumn.ItemsSource as System.Collections.IList;
						if (this.targetColumn.ItemsSource != null) {
							if (targetItemsSource != null) {
								var itemsSourceDataType = targetItemsSource.GetType();
								// Only a closed ObservableCollection<T> is moved with Move; any
								// other IList falls back to remove-then-insert, which creates a
								// new container.
								var isObservableCollection = itemsSourceDataType.IsGenericType && !itemsSourceDataType.IsGenericTypeDefinition && (itemsSourceDataType.GetGenericTypeDefinition() == typeof(System.Collections.ObjectModel.ObservableCollection<>));

								var e = new TaskCardEventArgs(child, this.sourceColumn, childSourceIndex, this.targetColumn, childTargetIndex);
								this.ownerBoard.RaiseCardDroppedEvent(e);
								if (!e.Cancel) {
									if (isObservableCollection) {
										// ObservableCollection.Move is allowed to be a no-op but we want drag-and-drop to still work, so setting this property allows smooth re-ordering
										child.IsDropReordering = true;
										// dynamic is used because the element type is only known
										// at run time; Move is bound by the runtime binder.
										dynamic observableCollection = targetItemsSource;
										observableCollection.Move(childSourceIndex, childTargetIndex);
										child.IsDropReordering = false;
									}
									else {
										var item = targetItemsSource[childSourceIndex];
										targetItemsSource.RemoveAt(childSourceIndex);
										targetItemsSource.Insert(childTargetIndex, item);
										// Remove-and-insert regenerates the container, so the new
										// container is returned for scrolling instead of the stale
										// one.
										return this.targetColumn.ItemContainerGenerator.ContainerFromItem(item) as TaskCard;
									}
								}
							}
						}
						else {
							// Without an ItemsSource the cards themselves are the items, so the
							// card is moved directly inside Items.
							if (this.targetColumn.Items.Count > 0) {
								var e = new TaskCardEventArgs(child, this.sourceColumn, childSourceIndex, this.targetColumn, childTargetIndex);
								ownerBoard.RaiseCardDroppedEvent(e);
								if (!e.Cancel) {
									child.IsDropReordering = true;
									this.targetColumn.Items.RemoveAt(childSourceIndex);
									this.targetColumn.Items.Insert(childTargetIndex, child);
									child.IsDropReordering = false;
								}
							}
						}
					}
					else {
						var e = new TaskCardEventArgs(child, this.sourceColumn, childSourceIndex, this.sourceColumn, childSourceIndex) { Cancel = true };
						ownerBoard.RaiseCardDroppedEvent(e);
					}
				}
				else {
					if (childSourceIndex != -1) {
						// Moving between columns needs both columns to use an ItemsSource, or both
						// to use Items directly; a mixed pair makes no change and raises no drop
						// event.
						if ((this.sourceColumn.ItemsSource != null) && (this.targetColumn.ItemsSource != null)) {
							var sourceItemsSource = this.sourceColumn.ItemsSource as System.Collections.IList;
							if (sourceItemsSource != null) {
								// Across columns the card is inserted into a list that does not
								// contain it yet, so Count itself is valid and means append.
								var childTargetIndex = Math.Max(0, Math.Min(targetAllChildren.Count, this.TargetColumnDropIndex));

								var targetItemsSource = this.targetColumn.ItemsSource as System.Collections.IList;
								if (targetItemsSource != null) {
									var e = new TaskCardEventArgs(child, this.sourceColumn, childSourceIndex, this.targetColumn, childTargetIndex);
									ownerBoard.RaiseCardDroppedEvent(e);
									if (!e.Cancel) {
										var item = sourceItemsSource[childSourceIndex];
										sourceItemsSource.RemoveAt(childSourceIndex);
										targetItemsSource.Insert(childTargetIndex, item);
										return this.targetColumn.ItemContainerGenerator.ContainerFromItem(item) as TaskCard;
									}
								}
							}
						}
						else if ((this.sourceColumn.ItemsSource == null) && (this.targetColumn.ItemsSource == null) && (this.sourceColumn.Items.Count > 0)) {
							var childTargetIndex = Math.Max(0, Math.Min(targetAllChildren.Count, this.TargetColumnDropIndex));
							var e = new TaskCardEventArgs(child, this.sourceColumn, childSourceIndex, this.targetColumn, childTargetIndex);
							ownerBoard.RaiseCardDroppedEvent(e);
							if (!e.Cancel) {
								this.sourceColumn.Items.RemoveAt(childSourceIndex);
								this.targetColumn.Items.Insert(childTargetIndex, child);
							}
						}
					}
				}
				return child;
			}

			private void CreateDragAdornment(Point renderTransformOrigin) {
				// An adornment is created once per drag; later calls do nothing while one exists.
				if ((this.dragAdornment == null) && (this.ownerBoard != null) && (this.draggedChild != null)) {
					if (this.draggedChild != null) {
					// Create a drag adornment that displays a copy of the child
						this.dragAdornment = new Grid() {
							Children = 
							{
								new Border() { 
									// Get a visual brush that is a visual representation of the adorned child
									Background = new VisualBrush(this.draggedChild) {
										Stretch = Stretch.None
									}
								}
							},
							RenderTransform = new RotateTransform(),
							RenderTransformOrigin = renderTransformOrigin,
							Width = this.draggedChild.ActualWidth,
							Height = this.draggedChild.ActualHeight
						};

					// Add the adornment to the canvas
						ownerBoard.AdornmentCanvas.Children.Add(this.dragAdornment);
					}
				}
			}
			
			private void DetachFromInputAdapter() {
				if (this.adapter == null) return;

				this.adapter.PointerCaptureLost -= this.OnPointerReleased;
				this.adapter.PointerMoved -= this.OnPointerMoved;
				this.adapter.PointerReleased -= this.OnPointerReleased;
				// Setting event kinds to None stops the adapter listening before the reference is
				// dropped.
				this.adapter.AttachedEventKinds = InputAdapterEventKinds.None;
				this.adapter = null;
			}

			private void Destroy() {
				this.DetachFromInputAdapter();
				this.DestroyDragAdornment();
				this.ownerBoard.cardDragProcessor = null;
			}

			/// <summary>
			/// Clears every child of the adornment canvas, not only this drag's adornment.
			/// </summary>
			private void DestroyDragAdornment() {
				if (this.ownerBoard.AdornmentCanvas != null)
					this.ownerBoard.AdornmentCanvas.Children.Clear();
				this.dragAdornment = null;
			}

			private void HideDraggedChild() {
				if (this.draggedChild != null) {
				//hack: If a child is hidden via Visibility = Collapsed then leaving and returning to view
				//      typically causes the child to be arranged to the top-left of its parent, which looks
				//      strange. Thus, we move it elsewhere instead.
					this.draggedChild.RenderTransform = new TranslateTransform() {
						X = -20000,
						Y = 0
					};
				}
			}

			private void OnPointerMoved(object sender, InputPointerEventArgs e) {
				this.StartOrContinueChildDragIfApplicable(e);
			}
			
			private void OnPointerReleased(object sender, InputPointerEventArgs e) {
				this.StopChildDrag();
			}

			private static void ShowDraggedChild(UIElement child) {
				if (child != null) {
					child.RenderTransform = null;
				}
			}

			private void StartOrContinueChildDragIfApplicable(InputPointerEventArgs e) {
				if (this.draggedChild != null) {
					if (!this.isDragging) {
						var dragOffset = e.GetPosition(this.targetPanel);
						// The drag begins only after the pointer moves more than 10 units along
						// either axis from the press point, so small jitter remains a tap.
						if ((Math.Abs(dragOffset.X - this.dragStartLocation.X) > 10) || (Math.Abs(dragOffset.Y - this.dragStartLocation.Y) > 10))
						{
							if (this.isTouch) {
								// With touch, a move past the threshold within 0.25 seconds of the
								// press is treated as a pan, not a drag, and the drag is
								// abandoned.
								if (DateTime.Now.Subtract(this.dragStartDateTime).TotalSeconds < 0.25) {
									this.StopChildDrag();
									return;
								}
							}

							var childSourceIndex = this.sourceColumn.IndexOfCard(this.draggedChild);
							var cardArgs = new TaskCardEventArgs(this.draggedChild, this.sourceColumn, childSourceIndex, this.sourceColumn, childSourceIndex);
							this.ownerBoard.RaiseCardDraggingEvent(cardArgs);
							// A host can veto the drag in CardDragging; the drag then ends without
							// a drop event.
							if (cardArgs.Cancel) {
								this.StopChildDrag();
								return;
							}

							this.isDragging = true;
							
							dragOffset = e.GetPosition(this.draggedChild);
							// The grab point as a 0..1 fraction of the card size, used as the
							// rotation origin. Example: grabbing at 30,10 on a 200x40 card gives
							// 0.15,0.25; points outside are clamped to the edges.
							var referenceChildRelativeX = Math.Max(0, Math.Min(1, dragOffset.X / this.draggedChild.ActualWidth));
							var referenceChildRelativeY = Math.Max(0, Math.Min(1, dragOffset.Y / this.draggedChild.ActualHeight));

							this.CreateDragAdornment(new Point(referenceChildRelativeX, referenceChildRelativeY));
							this.HideDraggedChild();
						}
					}

					if ((this.isDragging) && (this.ownerBoard != null) && (this.dragAdornment != null)) {
						var dragOffset = e.GetPosition(this.ownerBoard.AdornmentCanvas);

						// The adornment is placed so the grab point stays under the pointer.
						Canvas.SetLeft(this.dragAdornment, dragOffset.X - this.dragChildRelativeStartLocation.X);
						Canvas.SetTop(this.dragAdornment, dragOffset.Y - this.dragChildRelativeStartLocation.Y);
						
						var pointerTargetOffset = e.GetPosition(this.targetPanel);
						// When the pointer leaves the current target panel past its stacking
						// edges, a neighbouring column may become the target; otherwise the
						// current target is kept.
						var targetColumn = this.CheckForTargetPanelChange(pointerTargetOffset) ?? this.targetColumn;
						var pointerTargetColumnOffset = e.GetPosition(targetColumn);

						// Target index changes only while the pointer is inside a column's bounds;
						// between columns the last target stays.
						if (new Rect(0, 0, targetColumn.ActualWidth, targetColumn.ActualHeight).Contains(pointerTargetColumnOffset)) {
							double targetIndexOffsetDouble;
							if (this.sourcePanel.Orientation == Orientation.Horizontal)
								targetIndexOffsetDouble = pointerTargetOffset.X - this.dragChildRelativeStartLocation.X;
							else
								targetIndexOffsetDouble = pointerTargetOffset.Y - this.dragChildRelativeStartLocation.Y;

							// The previous index is passed as a hint only for the same column; a
							// new column starts from -1.
							var targetIndexInitial = targetColumn == this.lastTargetColumn ? this.lastTargetIndex : -1;
							var shouldNotifyColumnDragOverEvent = false;
							var targetIndex_ = targetColumn.CardPanel.GetTargetIndex(this.draggedChild, targetIndexOffsetDouble, targetIndexInitial);
							if (targetIndex_.HasValue) {
								// CardDragOver is raised only when the column or index actually
								// changes, not on every move.
								if (!((targetColumn == this.lastTargetColumn) && (this.lastTargetIndex == targetIndex_.Value))) {
									this.lastTargetColumn = targetColumn;
									this.lastTargetIndex = targetIndex_.Value;
									var childSourceIndex = this.sourceColumn.IndexOfCard(this.draggedChild);
									var cardArgs = new TaskCardEventArgs(this.draggedChild, this.sourceColumn, childSourceIndex, targetColumn, targetIndex_.Value);
									this.ownerBoard.RaiseCardDragOverEvent(cardArgs);
									shouldNotifyColumnDragOverEvent = !cardArgs.Cancel;
								}

								if (shouldNotifyColumnDragOverEvent) {
									// Both old and new columns are remeasured so the gap leaves
									// one and opens in the other.
									if (targetColumn != this.targetColumn) {
										var previousTargetColumnPanel = this.targetColumn;
										this.targetColumn = targetColumn;
										this.targetPanel = targetColumn.CardPanel;
										previousTargetColumnPanel.InvalidatePanelMeasure();
										targetColumn.InvalidatePanelMeasure();
										if (scrollManager != null)
											scrollManager.NotifyPanelChange(targetPanel);
									}

									this.TargetColumnDropIndex = targetIndex_.Value;

									this.targetColumn.InvalidatePanelArrange();
								}
							}
						}

						this.draggedChild.NotifyDragging(this.dragAdornment, pointerTargetOffset);

						// Lets the scroll manager auto-scroll near edges; it calls back into this
						// method as scrolling moves content.
						this.scrollManager.NotifyMove(e);
					}
				}
			}

			private void StopChildDrag() {
				if (this.draggedChild != null) {
					var child = this.draggedChild;
					var wasDragging = this.isDragging;
					
					// Children are captured before state is reset because CommitChildReorder needs
					// the pre-drop order, and the panels lay out differently once the drag ends.
					var sourceAllChildren = this.sourcePanel.GetChildElements().ToArray();
					var targetAllChildren = this.targetPanel.GetChildElements().ToArray();
					// Reference comparison decides whether this is a reorder within one column or
					// a move between columns.
					var isDroppedOnSourcePanel = ((object)this.sourcePanel == (object)this.targetPanel);

					ScrollViewer scrollViewer = null;
					if (this.scrollManager != null) {
						scrollViewer = this.scrollManager.PrimaryScrollViewer;
						this.scrollManager.NotifyComplete();
						this.scrollManager = null;
					}

					this.draggedChild = null;
					this.dragStartLocation = new Point();
					this.isDragging = false;
					this.lastTargetColumn = null;
					this.lastTargetIndex = -1;

					if (child != null) {
						child.NotifyDropped();
						ShowDraggedChild(child);

						if (wasDragging) {
							// double.MaxValue marks that no scroll viewer was present, so no
							// offset is restored.
							var scrollViewerOffset = (scrollViewer != null) ? scrollViewer.VerticalOffset : double.MaxValue;
							
							var scrollChild = this.CommitChildReorder(sourceAllChildren, targetAllChildren, isDroppedOnSourcePanel, child);
							this.sourceColumn.InvalidatePanelMeasure();
							this.targetColumn.InvalidatePanelMeasure();
							
							if (scrollChild != null) {
								// A different container means the card was regenerated; restoring
								// the old vertical offset and updating layout first keeps the view
								// from jumping before BringIntoView runs.
								if (scrollChild != child) {
									if (scrollViewerOffset != double.MaxValue)
										scrollViewer.ScrollToVerticalOffset(scrollViewerOffset);
									scrollChild.UpdateLayout();
								}
								scrollChild.BringIntoView();
							}
						}
						else {
							// A release without passing the drag threshold counts as a tap;
							// indexes are -1 because no move took place.
							var e = new TaskCardEventArgs(child, this.sourceColumn, -1, this.sourceColumn, -1);
							ownerBoard.RaiseCardTappedEvent(e);
						}
					}
					// Pointer capture is released only when a card was being tracked; Destroy
					// below runs in every case.
					adapter.ReleasePointerCaptures();
				}
				// Destroy detaches input, clears the adornment and clears the board's reference,
				// so a new drag can start.
				this.Destroy();
			}
		}

        internal class TaskColumnDragProcessor {
            private double draggedChildOffset;
            private InputAdapter adapter;
            private Point dragChildRelativeStartLocation;
            private TaskColumn draggedChild;
            private Point dragStartLocation;
            private DateTime dragStartDateTime = DateTime.Now;
            private bool isDragging;
            private bool isTouch;
            private int lastTargetIndex = -1;
            private TaskBoard owner;
            private TaskColumnPanel ownerPanel;
            private TaskBoardDragScrollManager scrollManager;

            private TaskColumnDragProcessor() {
            }

            /// <summary>
            /// Gets the dragged child.
            /// </summary>
            /// <value>The dragged child.</value>
            public TaskColumn DraggedChild {
                get {
                    if (!this.IsDragging) return null;
                    return this.draggedChild;
                }
            }
            /// <summary>
            /// Gets the dragged child offset.
            /// </summary>
            /// <value>The dragged child offset.</value>
            public double DraggedChildOffset {
                get {
                    return this.draggedChildOffset;
                }
            }

            /// <summary>
            /// Gets a value indicating whether the processor is dragging.
            /// </summary>
            /// <value>
            /// 	<c>true</c> if the processor is dragging; otherwise, <c>false</c>.
            /// </value>
            public bool IsDragging {
                get {
                    return this.isDragging;
                }
            }

            /// <summary>
            /// Performs processing when input may be the start of a drag.
            /// </summary>
            /// <param name="child">The <see cref="TaskColumn"/> being pressed.</param>
            /// <param name="e">A <see cref="InputPointerButtonEventArgs"/> that contains the event data.</param>
            /// <returns><c>true</c> if a drag may begin; otherwise, <c>false</c>.</returns>
            /// <remarks>If dragging currently occurs, false is returned.</remarks>
            public static bool StartPossibleChildDrag(TaskColumn child, InputPointerButtonEventArgs e) {
                if (child == null) throw new ArgumentNullException("child");
                if (e == null) throw new ArgumentNullException("e");

                var owner = child.OwnerBoard;
                if (owner != null) {
                    if (owner.IsDragging) return false;

                    var panel = owner.ColumnPanel;
                    if (panel != null) {
                        var processor = new TaskColumnDragProcessor();
                        processor.draggedChild = child;
                        processor.owner = owner;
                        processor.ownerPanel = panel;
                        processor.dragStartLocation = e.GetPosition(panel);
                        processor.dragChildRelativeStartLocation = e.GetPosition(child);
                        // Columns scroll only along the column panel's own orientation; no
                        // secondary panel is given.
                        processor.scrollManager = new TaskBoardDragScrollManager(panel, panel.Orientation, null, System.Windows.Controls.Orientation.Horizontal, (pointerArgs) => processor.StartOrContinueChildDragIfApplicable(pointerArgs));
                        processor.dragStartDateTime = DateTime.Now;
                        processor.isTouch = (e.DeviceKind == InputDeviceKind.Touch);

                        if (processor.CanChildrenDragResolved) {
                            processor.AttachToInputAdapter();
                            processor.adapter.CapturePointer(e);
                            owner.columnDragProcessor = processor;
                            return true;
                        }
                    }
                }
                return false;
            }

            private void AdjustSortOrders(System.Windows.Controls.Orientation childLayoutOrientation) {
                // The loop below treats each column's position in this array as its current
                // DragSortOrder. That holds as long as the orders are kept as a dense 0..n-1
                // sequence matching panel order, which UpdateColumnSortOrdersIfNotDragging sets
                // up.
                var allChildren = this.ownerPanel.GetChildElements().ToArray();
                foreach (var child in allChildren) {
                    if (child != this.draggedChild) {
                        var isDraggedChildOverChild = TaskColumnPanel.GetIsOverChild(childLayoutOrientation, this.draggedChild, child, this.draggedChildOffset);
                        if (isDraggedChildOverChild != null) {
                            var draggedChildSortOrderBefore = this.draggedChild.DragSortOrder;
                            var shouldAdvanceSortOrder = (draggedChildSortOrderBefore < child.DragSortOrder);
                            // The dragged column's new sort order depends on which side of the
                            // other column it came from. Moving forward (before < child's order),
                            // it takes the child's slot when over it (-1 from the next slot), else
                            // stays just before it. Moving back, it takes the child's slot when
                            // over it, else the slot just after it. Example: dragged at 1 over a
                            // column at 3 (true) gives 3 + -1 = 2.
                            var draggedChildSortOrderAfter = child.DragSortOrder + (!shouldAdvanceSortOrder ? (isDraggedChildOverChild == true ? 0 : 1) : (isDraggedChildOverChild == true ? -1 : 0));
                            if (draggedChildSortOrderBefore != draggedChildSortOrderAfter) {
                                // Shift the columns between the old and new slot by one so the
                                // orders stay a dense permutation. Moving 1 -> 3 decrements the
                                // columns at slots 2 and 3; moving 3 -> 1 increments the columns
                                // at slots 1 and 2.
                                for (var childIndex = 0; childIndex < allChildren.Length; childIndex++) {
                                    if (childIndex == draggedChildSortOrderBefore) {
                                        allChildren[childIndex].DragSortOrder = draggedChildSortOrderAfter;
                                    }
                                    else if (shouldAdvanceSortOrder) {
                                        if ((childIndex > draggedChildSortOrderBefore) && (childIndex <= draggedChildSortOrderAfter)) {
                                            allChildren[childIndex].DragSortOrder--;
                                        }
                                    }
                                    else {
                                        if ((childIndex >= draggedChildSortOrderAfter) && (childIndex < draggedChildSortOrderBefore)) {
                                            allChildren[childIndex].DragSortOrder++;
                                        }
                                    }
                                }
                                // Only the first column the dragged column overlaps causes a
                                // change per move; later ones are handled on following pointer
                                // moves.
                                break;
                            }
                        }
                    }
                }
            }

            private void AttachToInputAdapter() {
                this.adapter = new InputAdapter(owner);
                this.adapter.PointerCaptureLost += this.OnPointerReleased;
                this.adapter.PointerMoved += this.OnPointerMoved;
                this.adapter.PointerReleased += this.OnPointerReleased;
                this.adapter.AttachedEventKinds = InputAdapterEventKinds.PointerCaptureLost | InputAdapterEventKinds.PointerMoved | InputAdapterEventKinds.PointerReleased;
            }

            private bool CanChildrenDragResolved {
                get {
                    return
                        (this.owner.CanColumnsDrag) &&
                        ((this.owner.ItemsSource == null) || (this.owner.ItemsSource is System.Collections.IList))
                    ;
                }
            }

            private TaskColumn CommitChildReorder(IList<TaskColumn> allChildren, TaskColumn child) {
                var childSourceIndex = allChildren.IndexOf(child);
                if (childSourceIndex != -1) {
                    // Columns are reordered in the bound list when there is one, otherwise
                    // directly in Items.
                    if (this.owner.ItemsSource != null) {
                        var itemsSourceList = this.owner.ItemsSource as System.Collections.IList;
                        if (itemsSourceList != null) {
                            // Get item instances
                            var childPreviousSibling = (childSourceIndex > 0) ? this.owner.ItemContainerGenerator.ItemFromContainer(allChildren[childSourceIndex - 1]) : null;
                            var child_ = this.owner.ItemContainerGenerator.ItemFromContainer(child);

                            if (child_ != null) {
                                // Find and adjust the child indexes to accomodate the removal change, if necessary
                                var itemSourceIndex = itemsSourceList.IndexOf(child_);
                                var childTargetIndex = (childPreviousSibling != null) ? (itemsSourceList.IndexOf(childPreviousSibling) + 1) : 0;

                                if ((itemSourceIndex != -1) && (childTargetIndex != -1) && (itemSourceIndex != childTargetIndex)) {
                                    var itemsSourceDataType = itemsSourceList.GetType();
                                    var isObservableCollection = itemsSourceDataType.IsGenericType && !itemsSourceDataType.IsGenericTypeDefinition && (itemsSourceDataType.GetGenericTypeDefinition() == typeof(System.Collections.ObjectModel.ObservableCollection<>));

									// The index after the previous sibling counts the dragged item
									// still in the list; removing it first shifts later positions
									// down. Example: item at 0, previous sibling at 2, gives 3,
									// then 2.
									childTargetIndex = childTargetIndex + ((childTargetIndex > itemSourceIndex) ? -1 : 0);

                                    var e = new TaskColumnEventArgs(child, itemSourceIndex, childTargetIndex);
                                    this.owner.RaiseColumnDroppedEvent(e);
                                    if (!e.Cancel) {
                                        if (isObservableCollection) {
                                            // ObservableCollection.Move is allowed to be a no-op but we want drag-and-drop to still work, so setting this property allows smooth re-ordering
                                            child.IsDropReordering = true;
                                            dynamic observableCollection = itemsSourceList;
                                            observableCollection.Move(itemSourceIndex, childTargetIndex);
                                            child.IsDropReordering = false;
                                        }
                                        else {
                                            itemsSourceList.RemoveAt(itemSourceIndex);
                                            itemsSourceList.Insert(childTargetIndex, child_);
                                            // Remove-and-insert creates a new container, so that
                                            // one is returned to bring into view.
                                            return this.owner.ItemContainerGenerator.ContainerFromItem(child_) as TaskColumn;
                                        }
                                    }
                                }
                                else {
                                    // A column dropped where it started still raises
                                    // ColumnDropped, pre-cancelled, so the host sees the drag end.
                                    var e = new TaskColumnEventArgs(child, itemSourceIndex, itemSourceIndex) { Cancel = true };
                                    owner.RaiseColumnDroppedEvent(e);
                                }
                            }
                        }
                    }
                    else {
                        if (this.owner.Items.Count > 0) {
                            // Get item instances
                            var childPreviousSibling = (childSourceIndex > 0) ? this.owner.ItemContainerGenerator.ItemFromContainer(allChildren[childSourceIndex - 1]) : null;
                            var child_ = this.owner.ItemContainerGenerator.ItemFromContainer(child);
                            if (child_ != null) {
                                // Find and adjust the child indexes to accomodate the removal change, if necessary
                                var itemSourceIndex = this.owner.Items.IndexOf(child_);
                                var childTargetIndex = (childPreviousSibling != null) ? (this.owner.Items.IndexOf(childPreviousSibling) + 1) : 0;

                                if ((itemSourceIndex != -1) && (childTargetIndex != -1) && (itemSourceIndex != childTargetIndex)) {
									childTargetIndex = childTargetIndex + ((childTargetIndex > itemSourceIndex) ? -1 : 0);

                                    var e = new TaskColumnEventArgs(child, itemSourceIndex, childTargetIndex);
                                    this.owner.RaiseColumnDroppedEvent(e);
                                    if (!e.Cancel) {
                                        child.IsDropReordering = true;
                                        this.owner.Items.RemoveAt(itemSourceIndex);
                                        this.owner.Items.Insert(childTargetIndex, child_);
                                        child.IsDropReordering = false;
                                    }
                                }
                                else {
                                    var e = new TaskColumnEventArgs(child, itemSourceIndex, itemSourceIndex) { Cancel = true };
                                    owner.RaiseColumnDroppedEvent(e);
                                }
                            }
                        }
                    }
                }
                return child;
            }

            private void DetachFromInputAdapter() {
                if (this.adapter == null) return;

                this.adapter.PointerCaptureLost -= this.OnPointerReleased;
                this.adapter.PointerMoved -= this.OnPointerMoved;
                this.adapter.PointerReleased -= this.OnPointerReleased;
                this.adapter.AttachedEventKinds = InputAdapterEventKinds.None;
                this.adapter = null;
            }

            private void Destroy() {
                this.DetachFromInputAdapter();
                // Clearing the board's reference allows the next drag to start.
                this.owner.columnDragProcessor = null;
            }

            private void OnPointerMoved(object sender, InputPointerEventArgs e) {
                this.StartOrContinueChildDragIfApplicable(e);
            }

            private void OnPointerReleased(object sender, InputPointerEventArgs e) {
                this.StopChildDrag();
            }
            
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
            private void StartOrContinueChildDragIfApplicable(InputPointerEventArgs e) {
                if (this.draggedChild != null) {
                    if (!this.isDragging) {
                        var dragOffset = e.GetPosition(this.ownerPanel);
                        // Only horizontal movement starts a column drag, and the threshold is the
                        // default column spacing (10), not the CardSpacing setting.
                        if (Math.Abs(dragOffset.X - this.dragStartLocation.X) > DefaultColumnSpacing) {
                            if (this.isTouch) {
                                if (DateTime.Now.Subtract(this.dragStartDateTime).TotalSeconds < 0.25) {
                                    this.StopChildDrag();
                                    return;
                                }
                            }

                            var childSourceIndex = this.owner.IndexOfColumn(this.draggedChild);
                            var columnArgs = new TaskColumnEventArgs(this.draggedChild, childSourceIndex, childSourceIndex);
                            this.owner.RaiseColumnDraggingEvent(columnArgs);
                            if (columnArgs.Cancel) {
                                this.StopChildDrag();
                                return;
                            }

                            this.isDragging = true;
                            dragOffset = e.GetPosition(this.draggedChild);
                            var referenceChildRelativeX = Math.Max(0, Math.Min(1, dragOffset.X / this.draggedChild.ActualWidth));
                            var referenceChildRelativeY = Math.Max(0, Math.Min(1, dragOffset.Y / this.draggedChild.ActualHeight));
                            // The column itself is rotated around the grab point; columns use no
                            // adornment.
                            this.draggedChild.RenderTransformOrigin = new Point(referenceChildRelativeX, referenceChildRelativeY);
                        }
                    }

                    if ((this.isDragging) && (this.ownerPanel != null)) {
                        var pointerOffset = e.GetPosition(this.ownerPanel);

                        if (this.ownerPanel.Orientation == Orientation.Horizontal)
                            this.draggedChildOffset = pointerOffset.X - this.dragChildRelativeStartLocation.X;
                        else
                            this.draggedChildOffset = pointerOffset.Y - this.dragChildRelativeStartLocation.Y;
                        var offsetRange = this.ownerPanel.GetDragOffsetRange();
                        // The offset is clamped so the whole column stays within the panel's drag
                        // range. Example: range 0..800 with a 200 wide column allows 0..600.
                        this.draggedChildOffset = Math.Max(offsetRange.Item1, Math.Min(offsetRange.Item2 - ((this.ownerPanel.Orientation == Orientation.Horizontal) ? this.draggedChild.ActualWidth : this.draggedChild.ActualHeight), this.draggedChildOffset));
                        var shouldNotifyColumnDragOverEvent = false;
                        var targetIndex = this.ownerPanel.GetTargetIndex(this.draggedChild, this.draggedChildOffset);
                        
                        // ColumnDragOver is raised only when the target index changes; sort orders
                        // move only if the host does not cancel it.
                        if (targetIndex != this.lastTargetIndex) {
                            this.lastTargetIndex = targetIndex;
                            var childSourceIndex = this.owner.IndexOfColumn(this.draggedChild);
                            var columnArgs = new TaskColumnEventArgs(this.draggedChild, childSourceIndex, targetIndex);
                            this.owner.RaiseColumnDragOverEvent(columnArgs);
                            shouldNotifyColumnDragOverEvent = !columnArgs.Cancel;
                        }
                        if (shouldNotifyColumnDragOverEvent)
                            this.AdjustSortOrders(this.ownerPanel.Orientation);

                        // Always invalidate the arrangement, whether or not the sort orders changed
                        this.owner.InvalidatePanelArrange();
                        // The position passed keeps the column on its clamped axis offset while
                        // the cross axis follows the pointer.
                        this.draggedChild.NotifyDragging((this.ownerPanel.Orientation == Orientation.Horizontal) ? new Point(this.draggedChildOffset, pointerOffset.Y) : new Point(pointerOffset.X, this.draggedChildOffset));

                        this.scrollManager.NotifyMove(e);
                    }
                }
            }

            private void StopChildDrag() {
                if (this.draggedChild != null) {
                    var child = this.draggedChild;
                    var wasDragging = this.isDragging;
                    
                    // Captured before reset so the commit sees the panel order set by the drag
                    // sort orders.
                    var allChildren = this.ownerPanel.GetChildElements().ToArray();

                    if (this.scrollManager != null) {
                        this.scrollManager.NotifyComplete();
                        this.scrollManager = null;
                    }

                    this.draggedChild = null;
                    this.dragStartLocation = new Point();
                    this.isDragging = false;
                    this.lastTargetIndex = -1;

                    if (child != null) {
                        child.NotifyDropped();

                        if (wasDragging) {
                            var newChild = this.CommitChildReorder(allChildren, child);
                            // Always invalidate the arrangement, whether or not a child is returned
                            this.owner.InvalidatePanelArrange();
                            if (newChild != null) {
                                newChild.BringIntoView();
                            }
                        }
                    }
                    // Capture is released only when a column was tracked; Destroy always runs.
                    adapter.ReleasePointerCaptures();
                }
                this.Destroy();
            }
        }
	}
}
