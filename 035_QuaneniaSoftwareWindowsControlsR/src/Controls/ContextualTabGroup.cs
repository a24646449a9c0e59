#pragma warning disable 0419, 1587
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	using QuaneniaSoftware.Windows;
	using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
	using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.ComponentModel;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Markup;
	using System.Windows.Media.Animation;
	
	/// <summary>
	/// Represents a contextual tab group control.
	/// </summary>
	[ToolboxItem(false)]
	public class ContextualTabGroup : Primitives.ItemsControlBase {

		/// <summary>Identifies the IsActiveChanged routed event.</summary>
		public static readonly RoutedEvent IsActiveChangedEvent = EventManager.RegisterRoutedEvent("IsActiveChanged", RoutingStrategy.Bubble, typeof(EventHandler<BooleanPropertyChangedRoutedEventArgs>), typeof(ContextualTabGroup));
		/// <summary>Identifies the Color dependency property.</summary>
		public static readonly DependencyProperty ColorProperty = DependencyProperty.Register(
			"Color",
			typeof(System.Windows.Media.Color),
			typeof(ContextualTabGroup),
			new FrameworkPropertyMetadata(ContextualTabGroupColors.Red)
		);
		/// <summary>Identifies the IsActive dependency property.</summary>
		public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
			"IsActive",
			typeof(bool),
			typeof(ContextualTabGroup),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange | FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnIsActivePropertyChanged))
		);

		/// <summary>Occurs after the IsActive property has changed.</summary>
		[Description("Occurs after the IsActive property has changed.")]
		public event EventHandler<BooleanPropertyChangedRoutedEventArgs> IsActiveChanged {
			add { this.AddHandler(IsActiveChangedEvent, value); }
			remove { this.RemoveHandler(IsActiveChangedEvent, value); }
		}

		/// <summary>
		/// Initializes the <see cref="ContextualTabGroup"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ContextualTabGroup() {

			// Override metadata
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ContextualTabGroup), new FrameworkPropertyMetadata(typeof(ContextualTabGroup)));
			// The group is only a labelled container for tabs and never takes keyboard focus or a
			// tab stop.
			UIElement.FocusableProperty.OverrideMetadata(typeof(ContextualTabGroup), new FrameworkPropertyMetadata(false));
			Control.IsTabStopProperty.OverrideMetadata(typeof(ContextualTabGroup), new FrameworkPropertyMetadata(false));
			// Collapsed by default; OnIsActivePropertyChanged keeps visibility in step with
			// IsActive.
			VisibilityProperty.OverrideMetadata(typeof(ContextualTabGroup), new FrameworkPropertyMetadata(Visibility.Collapsed));

			// Register class handler
			EventManager.RegisterClassHandler(typeof(ContextualTabGroup), ContextualTabGroup.IsActiveChangedEvent, new EventHandler<BooleanPropertyChangedRoutedEventArgs>(OnIsActiveChangedEvent));
		}

		/// <summary>
		/// Called when the IsActiveChanged event occurs.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private static void OnIsActiveChangedEvent(object sender, BooleanPropertyChangedRoutedEventArgs e) {
			((ContextualTabGroup)sender).OnIsActiveChanged(e);
		}

		/// <summary>
		/// Order: visibility first, then the ribbon's tabs are rebound, then IsActiveChanged is
		/// raised, so handlers see the ribbon already updated.
		/// </summary>
		private static void OnIsActivePropertyChanged(object sender, DependencyPropertyChangedEventArgs e) {

			ContextualTabGroup contextualTabGroup = (ContextualTabGroup)sender;

			// Set visibility
			contextualTabGroup.Visibility = contextualTabGroup.IsActive ? Visibility.Visible : Visibility.Collapsed;

			// The ribbon rebuilds its tab list because a group's tabs show only while the group is
			// active.
			contextualTabGroup.RebindRibbonTabs();

			BooleanPropertyChangedRoutedEventArgs eventArgs = new BooleanPropertyChangedRoutedEventArgs(ContextualTabGroup.IsActiveChangedEvent, (bool)e.OldValue, (bool)e.NewValue);
			contextualTabGroup.RaiseEvent(eventArgs);
		}

		/// <summary>
		/// Gets or sets the color of the <see cref="ContextualTabGroup"/>.
		/// </summary>
		/// <value>The color of the <see cref="ContextualTabGroup"/>.</value>
		public System.Windows.Media.Color Color {
			get { return (System.Windows.Media.Color)this.GetValue(ColorProperty); }
			set { this.SetValue(ColorProperty, value); }
		}
		
		/// <summary>
		/// Gets or sets if the contextual tab group is active.
		/// </summary>
		/// <value><c>true</c> if the contextual tab group is active; otherwise <c>false</c>.</value>
		public bool IsActive {
			get { return (bool)this.GetValue(IsActiveProperty); }
			set { this.SetValue(IsActiveProperty, value); }
		}
		
		/// <summary>
		/// Called when the <see cref="ContextualTabGroup.IsActiveChanged"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected virtual void OnIsActiveChanged(BooleanPropertyChangedRoutedEventArgs e) {}

		/// <summary>
		/// Handles when items are changed in the <see cref="ItemsControl"/>.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e) {

			// Validate parameters
			if (e == null) throw new ArgumentNullException("e");
			
			base.OnItemsChanged(e);

			switch (e.Action) {
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
					// Items may be tabs themselves or only data items with generated containers,
					// so both are tried; an item that has neither gets no context.
					foreach (object item in e.NewItems) {
						Primitives.IVariantControl variantItem = item as Primitives.IVariantControl;
						if (variantItem == null)
							variantItem = this.ItemContainerGenerator.ContainerFromItem(item) as Primitives.IVariantControl;
						if (variantItem != null)
							variantItem.Context = ControlContext.RibbonTab;
					}
					break;

				// After Reset the event carries no new items, so every current item is walked.
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
					foreach (object item in this.Items) {
						Primitives.IVariantControl variantItem = item as Primitives.IVariantControl;
						if (variantItem == null)
							variantItem = this.ItemContainerGenerator.ContainerFromItem(item) as Primitives.IVariantControl;
						if (variantItem != null)
							variantItem.Context = ControlContext.RibbonTab;
					}
					break;
			}

			// Runs for every action, including Remove and Move, which need no context change but
			// still change layout and the ribbon's tabs.
			this.InvalidateMeasure();

			this.RebindRibbonTabs();
		}
		
		/// <summary>
		/// Validates items added to the <see cref="ItemsControl"/> are valid for the control.
		/// </summary>
		/// <param name="items">The items which may be added to the control.</param>
		/// <exception cref="ArgumentNullException"><paramref name="items"/> is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).</exception>
		protected override void OnValidateItems(IList items) {
			
			// Validate parameters
			if (items == null) throw new ArgumentNullException("items");
			
			// Make sure all items are Tab controls
			foreach (object item in items) {
				// Thrown on the first item that is not a Tab.
				if (!(item is Tab))
					throw new ArgumentException("Only Tab controls may be added as items of a ContextualTabGroup.");
			}
		}

		private void RebindRibbonTabs() {
			Ribbon ribbon = Ribbon.GetAncestorRibbon(this);
			// Without an ancestor ribbon, such as before the group is in the tree, nothing is
			// rebound.
			if (ribbon != null)
				ribbon.BindTabs();
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the current <see cref="ContextualTabGroup"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the current <see cref="ContextualTabGroup"/>.</returns>
		public override string ToString() {
			// For example a group labelled "Table" gives "ContextualTabGroup[Label=Table]".
			return this.GetType().Name + "[Label=" + this.Label + "]";
		}

		/// <summary>
		/// Called to update the <c>CanExecute</c> state.
		/// </summary>
		protected override void UpdateCanExecute() {

			// Call base
			base.UpdateCanExecute();

			// Support Commands
			if (this.Command != null)
				RibbonCommand.CanExecuteCommandSource(this);
		}
		
	}
}
