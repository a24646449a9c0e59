namespace QuaneniaSoftware.Windows.Controls
{
	using System;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Data;
	using QuaneniaSoftware.Windows.Controls.Automation.Peers;
	using QuaneniaSoftware.Windows.Controls.Primitives;
	using QuaneniaSoftware.Windows.Extensions;
	using QuaneniaSoftware.Windows.Interop;
	using QuaneniaSoftware.Windows.Themes;

	/// <summary>
	/// Represents a control that can be used to display a group of <see cref="Avatar"/> controls.
	/// </summary>
	[TemplatePart(Name = OverflowButtonPartName, Type = typeof(Button))]
	[TemplatePart(Name = OverflowPanelPartName, Type = typeof(Panel))]
	public class AvatarGroup : ItemsControl, IOverflowingItemsControl
	{
		#region Private Members

		private static readonly DependencyPropertyKey IsOverflowedPropertyKey;
		private const string OverflowButtonPartName = "PART_OverflowButton";
		private const string OverflowPanelPartName = "PART_OverflowPanel";
		
		#endregion

		#region Static Constructor

		/// <summary>
		/// Initializes the static members of the <see cref="AvatarGroup"/> class.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "Registering a dependency property in-line is not allowed by WPF.")]
		static AvatarGroup() {
			// Register read-only dependency properties
			IsOverflowedPropertyKey = DependencyProperty.RegisterReadOnly(nameof(IsOverflowed), typeof(bool), typeof(AvatarGroup), new FrameworkPropertyMetadata(false));

			// Register normal dependency properties
			CornerRadiusProperty = DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(AvatarGroup));
			// The read-only property is exposed through its key; only this class can set
			// IsOverflowed, and it does so through UpdateIsOverflowed.
			IsOverflowedProperty = IsOverflowedPropertyKey.DependencyProperty;
			// ItemLength defaults to 40 and is bound to both Width and Height of every Avatar
			// container, so a change must remeasure both panels to redistribute items.
			ItemLengthProperty = DependencyProperty.Register(nameof(ItemLength), typeof(double), typeof(AvatarGroup), new FrameworkPropertyMetadata((double)40, OnPanelsMeasureRelatedPropertyValueChanged));
			// int.MaxValue means no count limit, so overflow then depends only on the space the
			// panels have.
			MaxInlineCountProperty = DependencyProperty.Register(nameof(MaxInlineCount), typeof(int), typeof(AvatarGroup), new FrameworkPropertyMetadata(int.MaxValue, OnPanelsMeasureRelatedPropertyValueChanged));
			// The count is shared with the overflow panel base type, which writes it during
			// measure; this owner's callback keeps IsOverflowed in step with it.
			OverflowedItemCountProperty = OverflowingItemsControlPanelBase.OverflowedItemCountProperty.AddOwner(typeof(AvatarGroup), new FrameworkPropertyMetadata(0, OnOverflowedItemCountPropertyValueChanged));
			// Popup is the default; any kind other than None lets the control overflow, so a
			// change here both remeasures and recomputes IsOverflowed.
			OverflowKindProperty = DependencyProperty.Register(nameof(OverflowKind), typeof(AvatarGroupOverflowKind), typeof(AvatarGroup), new FrameworkPropertyMetadata(AvatarGroupOverflowKind.Popup, OnOverflowKindPropertyValueChanged));
			// The overflowed count is formatted into this string, so five hidden items show as
			// "+5" with the default.
			OverflowStringFormatProperty = DependencyProperty.Register(nameof(OverflowStringFormat), typeof(string), typeof(AvatarGroup), new FrameworkPropertyMetadata("+{0}"));
			// With the defaults, each 40-unit avatar is overlapped by 0.2 of its length, that is 8
			// units. AffectsMeasure only remeasures this control, so the callback also invalidates
			// the panels.
			OverlapPercentageProperty = DependencyProperty.Register(nameof(OverlapPercentage), typeof(double), typeof(AvatarGroup), new FrameworkPropertyMetadata((double)0.2, FrameworkPropertyMetadataOptions.AffectsMeasure, OnPanelsMeasureRelatedPropertyValueChanged));

			// Override metadata
			DefaultStyleKeyProperty.OverrideMetadata(typeof(AvatarGroup), new FrameworkPropertyMetadata(typeof(AvatarGroup)));
		}

		#endregion

		#region IOverflowingItemsControl Members

		/// <summary>
		/// Gets a value indicating whether the control is allowed to overflow.
		/// </summary>
		/// <returns><see langword="true"/> if the control is allowed to overflow; otherwise, <see langword="false"/>.</returns>
		bool IOverflowingItemsControl.CanOverflow => this.CanOverflow;

		/// <summary>
		/// Gets or sets the panel for the overflowed items.
		/// </summary>
		/// <value>The panel for the overflowed items.</value>
		Panel IOverflowingItemsControl.ItemsHostPanel {
			// The panel that hosts the items registers itself here; the control does not look it
			// up from the template.
			get => this.ItemsHostPanel;
			set => this.ItemsHostPanel = value;
		}

		/// <summary>
		/// Gets the panel for the overflowed items.
		/// </summary>
		/// <value>The panel for the overflowed items.</value>
		Panel IOverflowingItemsControl.OverflowPanel => this.OverflowPanel;

		#endregion

		#region Private Properties

		/// <summary>
		/// Gets a value indicating whether the control is allowed to overflow.
		/// </summary>
		/// <value><see langword="true"/> if the control is allowed to overflow; otherwise, <see langword="false"/>.</value>
		private bool CanOverflow => (this.OverflowKind != AvatarGroupOverflowKind.None);

		#endregion

		#region Private Methods

		/// <summary>
		/// Forces both panels to be measured again.
		/// </summary>
		private void InvalidateMeasureOnPanels() {
			// Either panel may be absent before the template is applied or when it is assigned
			// later, so both calls tolerate null.
			this.ItemsHostPanel?.InvalidateMeasure();
			this.OverflowPanel?.InvalidateMeasure();
		}

		/// <summary>
		/// Gets or sets the panel that holds the items in the control.
		/// </summary>
		/// <value>The panel that holds the items in the control.</value>
		internal Panel? ItemsHostPanel { get; set; }

		/// <summary>
		/// Called when the value of the <see cref="OverflowKind"/> property changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> for which the property value is changing.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnOverflowKindPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// The panels lay out items according to the overflow kind, so they are remeasured
			// first; IsOverflowed is then recomputed, because None forces it false even while the
			// count stays above zero.
			if (obj is AvatarGroup target) {
				target.InvalidateMeasureOnPanels();
				target.UpdateIsOverflowed();
			}
		}

		/// <summary>
		/// Called when the value of the <see cref="OverflowedItemCount"/> property changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> for which the property value is changing.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnOverflowedItemCountPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// IsOverflowed is derived from this count and CanOverflow; it is never stored
			// independently.
			if (obj is AvatarGroup target) {
				target.UpdateIsOverflowed();
			}
		}

		/// <summary>
		/// Called when the value of a ItemsHostPanel measure-related property changes.
		/// </summary>
		/// <param name="obj">The <see cref="DependencyObject"/> for which the property value is changing.</param>
		/// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> that contains the event data.</param>
		private static void OnPanelsMeasureRelatedPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			if (obj is AvatarGroup target) {
				target.InvalidateMeasureOnPanels();
			}
		}

		/// <summary>
		/// Gets or sets a reference to the button that displays the overflowed avatars.
		/// </summary>
		/// <value>
		/// A reference to the button that displays the overflowed avatars.
		/// </value>
		internal Button? OverflowButton { get; private set; }

		/// <summary>
		/// Gets the panel for the overflowed items.
		/// </summary>
		/// <value>The panel for the overflowed items.</value>
		private Panel? OverflowPanel { get; set; }

		/// <summary>
		/// Updates the value of the <see cref="IsOverflowed"/> dependency property.
		/// </summary>
		private void UpdateIsOverflowed() {
			// IsOverflowed is true only when overflow is allowed and at least one item is hidden.
			// A count of zero or less always gives false.
			this.IsOverflowed = (this.CanOverflow && (this.OverflowedItemCount > 0));
		}

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Called when clearing the container for the specified item.
		/// </summary>
		/// <param name="element">The element that is being cleared.</param>
		/// <param name="item">The item that is being cleared.</param>
		protected override void ClearContainerForItemOverride(DependencyObject element, object? item) {
			// These bindings are added in PrepareContainerForItemOverride; clearing them lets a
			// recycled container drop its link to ItemLength.
			if (element is Avatar container) {
				BindingOperations.ClearBinding(container, WidthProperty);
				BindingOperations.ClearBinding(container, HeightProperty);
			}
			base.ClearContainerForItemOverride(element, item);
		}

		/// <summary>
		/// Gets or sets the corner radius for the avatar container.
		/// </summary>
		/// <value>The corner radius for the avatar container.</value>
		public CornerRadius CornerRadius {
			get => (CornerRadius)this.GetValue(CornerRadiusProperty);
			set => this.SetValue(CornerRadiusProperty, value);
		}

		/// <summary>
		/// Creates or identifies the element that is used to display the given item.
		/// </summary>
		/// <returns>The element that is used to display the given item.</returns>
		protected override DependencyObject GetContainerForItemOverride() => new Avatar();

		/// <summary>
		/// Determines if the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>
		/// <see langword="true"/> if the item is (or is eligible to be) its own container; otherwise, <see langword="false"/>.
		/// </returns>
		protected override bool IsItemItsOwnContainerOverride(object item) => (item is Avatar);

		/// <summary>
		/// Gets a value indicating whether not all the control's <see cref="AvatarGroup.Items"/> can be displayed inline.
		/// </summary>
		/// <value>
		/// <see langword="true"/> if not all of the control's <see cref="AvatarGroup.Items"/> can be displayed inline; 
		/// otherwise, <see langword="false"/>.
		/// </value>
		public bool IsOverflowed {
			get => (bool)this.GetValue(IsOverflowedProperty);
			private set => this.SetValue(IsOverflowedPropertyKey, value);
		}

		/// <summary>
		/// Gets or sets the maximum length for the rendered value of each item.
		/// </summary>
		/// <value>The maximum length for the rendered value of each item.</value>
		/// <remarks>This value is applied to both the width and the height of each container.</remarks>
		public double ItemLength {
			get => (double)this.GetValue(ItemLengthProperty);
			set => this.SetValue(ItemLengthProperty, value);
		}

		/// <summary>
		/// Gets or sets the maximum number of items that can be displayed inline at any one time.
		/// </summary>
		/// <value>The maximum number of items that can be displayed inline at any one time.</value>
		public int MaxInlineCount {
			get => (int)this.GetValue(MaxInlineCountProperty);
			set => this.SetValue(MaxInlineCountProperty, value);
		}

		/// <summary>
		/// When implemented in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			// Either part may be missing from a custom template, in which case the property stays
			// null and later uses must check for it.
			this.OverflowButton = this.GetTemplateChild(OverflowButtonPartName) as Button;
			this.OverflowPanel = this.GetTemplateChild(OverflowPanelPartName) as Panel;
			// The overflow count may have been set before the template existed, so the flag is
			// refreshed once the parts are known.
			this.UpdateIsOverflowed();
		}

		/// <summary>
		/// Returns class-specific <see cref="System.Windows.Automation.Peers.AutomationPeer"/> subclass to associate with the <see cref="AvatarGroup"/>.
		/// </summary>
		/// <returns>The class-specific subclass of <see cref="System.Windows.Automation.Peers.AutomationPeer"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer()
			=> new AvatarGroupAutomationPeer(this);

		/// <summary>
		/// Gets the number of items in the <see cref="AvatarGroup"/> that are not currently being displayed.
		/// </summary>
		/// <value>The number of items in the <see cref="AvatarGroup"/> that are not currently being displayed.</value>
		public int OverflowedItemCount {
			get => (int)this.GetValue(OverflowedItemCountProperty);
			private set => this.SetValue(OverflowedItemCountProperty, value);
		}

		/// <summary>
		/// Gets or sets the overflow mode for the control.
		/// </summary>
		/// <value>The overflow mode for the control.</value>
		public AvatarGroupOverflowKind OverflowKind {
			get => (AvatarGroupOverflowKind)this.GetValue(OverflowKindProperty);
			set => this.SetValue(OverflowKindProperty, value);
		}

		/// <summary>
		/// Gets or sets the string format used for the text within an Overflow button.
		/// </summary>
		/// <value>The string format used for the text within an Overflow button.</value>
		public string? OverflowStringFormat {
			get => (string?)this.GetValue(OverflowStringFormatProperty);
			set => this.SetValue(OverflowStringFormatProperty, value);
		}

		/// <summary>
		/// Gets or sets the percentage in the range of 0 to 1 representing the percentage of the container length to be overlapped.
		/// </summary>
		/// <value>The percentage in the range of 0 to 1 representing the percentage of the container length to be overlapped.</value>
		public double OverlapPercentage {
			get => (double)this.GetValue(OverlapPercentageProperty);
			set => this.SetValue(OverlapPercentageProperty, value);
		}

		/// <summary>
		/// Prepares the container for display of the specified item.
		/// </summary>
		/// <param name="element">The element used to display the specified item.</param>
		/// <param name="item">The item to display.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object? item) {
			if (element is Avatar container) {
				// OneWay keeps ItemLength as the single source of the container size; an explicit
				// Width or Height on the Avatar is replaced by these bindings.
				container.BindToProperty(WidthProperty, this, ItemLengthProperty, BindingMode.OneWay);
				container.BindToProperty(HeightProperty, this, ItemLengthProperty, BindingMode.OneWay);

				// Don't let style override content
				if (container.IsContentCoercedFromDescription)
					return;
			}

			// This base call is skipped when the Avatar's content came from its description, so
			// the item or the style does not overwrite that content.
			base.PrepareContainerForItemOverride(element, item);
		}

		#endregion

		#region CornerRadiusProperty

		/// <summary>
		/// Identifies the <see cref="CornerRadius"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty;

		#endregion
		
		#region IsOverflowedProperty
		
		/// <summary>
		/// Identifies the <see cref="IsOverflowed"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty IsOverflowedProperty;
		
		#endregion
		
		#region ItemLengthProperty
		
		/// <summary>
		/// Identifies the <see cref="ItemLength"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemLengthProperty;
		
		#endregion
		
		#region MaxInlineCountProperty
		
		/// <summary>
		/// Identifies the <see cref="MaxInlineCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty MaxInlineCountProperty;
		
		#endregion
		
		#region OverflowedItemCountProperty
		
		/// <summary>
		/// Identifies the <see cref="OverflowedItemCount"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OverflowedItemCountProperty;
		
		#endregion
		
		#region OverflowKindProperty

		/// <summary>
		/// Identifies the <see cref="OverflowKind"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OverflowKindProperty;
		
		#endregion
		
		#region OverflowStringFormatProperty
		
		/// <summary>
		/// Identifies the <see cref="OverflowStringFormat"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OverflowStringFormatProperty;
		
		#endregion
		
		#region OverlapPercentageProperty
		
		/// <summary>
		/// Identifies the <see cref="OverlapPercentage"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty OverlapPercentageProperty;
		
		#endregion
	}
}
