using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Media;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Media;
using QuaneniaSoftware.Windows.Themes;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
	/// <summary>
	/// Represents a container for multiple UI elements.
	/// </summary>
	public class ButtonGroup : ItemsControlBase
	{
		#region Private Classes
		/// <summary>
		/// Container wrapped around each item that is not already a ButtonGroupItem; it is kept out
		/// of the tab order so Tab moves between the inner controls rather than the wrappers.
		/// </summary>
		private class ButtonGroupItem : System.Windows.Controls.ContentControl
		{
			#region Constructors

			/// <summary>
			/// Initializes static members of the <see cref="ButtonGroupItem"/> class.
			/// </summary>
			[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
			static ButtonGroupItem()
			{
				IsTabStopProperty.OverrideMetadata(typeof(ButtonGroupItem), new FrameworkPropertyMetadata(false));
			}

			#endregion

			#region Protected Event Handlers and Overridden Methods

			/// <summary>
			/// Provides drawing instructions for the content.
			/// </summary>
			/// <param name="drawingContext">An instance of the <see cref="DrawingContext"/> class that provides the visual rendering instructions for this content.</param>
			protected override void OnRender(DrawingContext drawingContext)
			{
				// Validate
				if (drawingContext == null)
					throw new ArgumentNullException("drawingContext");

				// Render base
				base.OnRender(drawingContext);

				// Draw border
				ButtonGroup group = VisualTreeHelperExtended.GetAncestor(this, typeof(ButtonGroup)) as ButtonGroup;
				// Edges are drawn per item only when the group has a border and separators are not
				// allowed; otherwise no item divider is drawn.
				if ((group != null) && (group.HasBorder) && (!group.AllowSeparator))
				{
					Brush brush = (Brush)this.TryFindResource(AssetResourceKeys.ToolBarButtonGroupBorderNormalBrushKey);
					// The left edge is the themed border brush at quarter opacity, one pixel wide
					// and inset one pixel at the top and bottom; the Pop below has to match this
					// push.
					drawingContext.PushOpacity(0.25);
					drawingContext.DrawRectangle(brush, null, new Rect(0, 1, 1, Math.Max(0, this.RenderSize.Height - 2)));
					drawingContext.Pop();
					// The right edge is a one-pixel white line at alpha 64 of 255, about 25
					// percent, which gives each divider a dark and light pair. Math.Max keeps the
					// height from going negative when an item is under 2 pixels tall.
					drawingContext.DrawRectangle(new SolidColorBrush(System.Windows.Media.Color.FromArgb(64, 255, 255, 255)), null, new Rect(this.RenderSize.Width - 1, 1, 1, Math.Max(0, this.RenderSize.Height - 2)));
				}
			}

			#endregion
		}
		#endregion

		/// <summary>
		/// Read-only: its value always follows VariantSize through the callback registered in the
		/// static constructor, and any change is pushed down to the items.
		/// </summary>
		private static readonly DependencyPropertyKey ItemVariantSizePropertyKey = DependencyProperty.RegisterReadOnly("ItemVariantSize", typeof(VariantSize), typeof(ButtonGroup), new FrameworkPropertyMetadata(VariantSize.Small, FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange, new PropertyChangedCallback(OnItemVariantSizePropertyValueChanged)));
		#region Public Dependency Properties

		/// <summary>
		/// Identifies the <see cref="AllowSeparator"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty AllowSeparatorProperty = DependencyProperty.Register("AllowSeparator", typeof(bool), typeof(ButtonGroup),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender, new PropertyChangedCallback(OnAllowSeparatorPropertyValueChanged)));

		/// <summary>
		/// Identifies the <see cref="HasBorder"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasBorderProperty = DependencyProperty.Register("HasBorder", typeof(bool), typeof(ButtonGroup),
			new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Identifies the <see cref="HasSeparator"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasSeparatorProperty = DependencyProperty.Register("HasSeparator", typeof(bool), typeof(ButtonGroup),
			new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender));

		/// <summary>
		/// Identifies the <see cref="ItemVariantSize"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ItemVariantSizeProperty = ItemVariantSizePropertyKey.DependencyProperty;
		#endregion

		#region Constructors

		/// <summary>
		/// Initializes static members of the <see cref="ButtonGroup"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ButtonGroup()
		{
			// Override metadata
			IsTabStopProperty.OverrideMetadata(typeof(ButtonGroup), new FrameworkPropertyMetadata(false));
			DefaultStyleKeyProperty.OverrideMetadata(typeof(ButtonGroup), new FrameworkPropertyMetadata(typeof(ButtonGroup)));
			// Groups default to Small, and every VariantSize change is copied into
			// ItemVariantSize.
			ItemsControlBase.VariantSizeProperty.OverrideMetadata(typeof(ButtonGroup), new FrameworkPropertyMetadata(VariantSize.Small, new PropertyChangedCallback(OnVariantSizePropertyValueChanged)));
		}

		/// <summary>
		/// Walks the data items in Items; containers generated for items that are not themselves
		/// variant controls are not reached here.
		/// </summary>
		private static void OnItemVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ButtonGroup buttonGroup = (ButtonGroup) obj;

			foreach (object item in buttonGroup.Items)
				buttonGroup.SetInheritedVariantSize(item);
		}

		private static void OnAllowSeparatorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ButtonGroup buttonGroup = (ButtonGroup) obj;

			foreach (object item in buttonGroup.Items)
			{
				UIElement container = buttonGroup.ItemContainerGenerator.ContainerFromItem(item) as UIElement;
				if (container != null)
					container.InvalidateVisual();
			}
		}

		private static void OnVariantSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ButtonGroup buttonGroup = (ButtonGroup) obj;
			buttonGroup.ItemVariantSize = buttonGroup.VariantSize;
		}
		#endregion

		#region Private Properties

		private Brush SeparatorBrush
		{
			get { return this.TryFindResource(AssetResourceKeys.RibbonSeparatorBackgroundNormalBrushKey) as Brush; }
		}

		/// <summary>
		/// Separator width in pixels; OnRender skips the separator whenever this is not positive.
		/// </summary>
		internal static double SeparatorWidth
		{
			get { return 1; }
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Applies ItemVariantSize to a variant control unless the control has a locally set
		/// VariantSize, so a size set explicitly on a child always wins over the group's size.
		/// </summary>
		private void SetInheritedVariantSize(object element)
		{
			IVariantControl variantControl = element as IVariantControl;
			if (variantControl != null)
			{
				// Do not set explicit values
				DependencyObject dependencyObject = element as DependencyObject;
				if (dependencyObject != null)
				{
					ValueSource valueSource = DependencyPropertyHelper.GetValueSource(dependencyObject, RibbonControlService.VariantSizeProperty);
					// Only a local value is protected. Values that come from styles or templates
					// are overwritten.
					if (valueSource.BaseValueSource == BaseValueSource.Local)
						return;
				}

				variantControl.VariantSize = this.ItemVariantSize;
			}
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ButtonGroup"/> allows <see cref="Separator"/> controls to be rendered when the <see cref="Separator"/> controls are positioned as the first or last child.
		/// This is a dependency property.
		/// </summary>
		public bool AllowSeparator
		{
			get { return (bool)this.GetValue(AllowSeparatorProperty); }
			set { this.SetValue(AllowSeparatorProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether or not a border should be rendered around the button group.
		/// This is a dependency property.
		/// </summary>
		public bool HasBorder
		{
			get { return (bool)this.GetValue(HasBorderProperty); }
			set { this.SetValue(HasBorderProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the right border of the <see cref="ButtonGroup"/> control is rendered as a separator. 
		/// This is a dependency property.
		/// </summary>
		public bool HasSeparator
		{
			get { return (bool)this.GetValue(HasSeparatorProperty); }
			set { this.SetValue(HasSeparatorProperty, value); }
		}

		/// <summary>
		/// When overridden in a derived class, returns a new <see cref="ButtonGroupItem"/> container to use for an item.
		/// </summary>
		/// <returns>
		/// A new <see cref="ButtonGroupItem"/> container.
		/// </returns>
		protected override DependencyObject GetContainerForItemOverride()
		{
			return new ButtonGroupItem();
		}

		/// <summary>
		/// Determines whether the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>
		/// True if the item is (or is eligible to be) its own container; otherwise, false.
		/// </returns>
		protected override bool IsItemItsOwnContainerOverride(object item)
		{
			return item is ButtonGroupItem;
		}

		/// <summary>
		/// Gets the size the items in this container should use by default.
		/// </summary>
		public VariantSize ItemVariantSize
		{
			get { return (VariantSize)this.GetValue(ItemVariantSizeProperty); }
			private set { this.SetValue(ItemVariantSizePropertyKey, value); }
		}
		#endregion

		#region Protected Event Handlers and Overridden Methods

		/// <summary>
		/// Called when the inherited context has changed.
		/// </summary>
		/// <param name="oldContext">The old context.</param>
		/// <param name="newContext">The new context.</param>
		protected override void OnContextChanged(ControlContext oldContext, ControlContext newContext)
		{
			base.OnContextChanged(oldContext, newContext);
			// Pushes the group's context to every child that is a variant control so the children
			// match the group.
			foreach (object child in this.Items)
			{
				IVariantControl variantControl = child as IVariantControl;
				if (variantControl != null)
					variantControl.Context = this.Context;
			}
		}

		/// <summary>
		/// Returns the <see cref="AutomationPeer"/> for this instance.
		/// </summary>
		/// <returns>
		/// The <see cref="AutomationPeer"/> object for this <see cref="ButtonGroup"/>.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer()
			=> new RibbonControlAutomationPeer(this, AutomationControlType.Group);

		/// <summary>
		/// Called when the Items property changes.
		/// </summary>
		/// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> that contains the event data.</param>
		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// Validate
			if (e == null)
				throw new ArgumentNullException("e");

			// Call the base function
			base.OnItemsChanged(e);

			// Watch items being added and removed
			switch (e.Action)
			{
				case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
				case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
					foreach (object newItem in e.NewItems)
					{
						// An item that is not a variant control itself may have a generated
						// container that is one; that container can be null if it has not been
						// generated yet, in which case the item is skipped.
						IVariantControl variantControl = newItem as IVariantControl ?? this.ItemContainerGenerator.ContainerFromItem(newItem) as IVariantControl;
						if (variantControl != null)
						{
							variantControl.Context = this.Context;
							this.SetInheritedVariantSize(variantControl);
						}
					}
					break;
				// After a Reset the event args carry no item lists, so the whole Items collection
				// is walked again.
				case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
					foreach (object item in this.Items)
					{
						IVariantControl variantControl = item as IVariantControl ?? this.ItemContainerGenerator.ContainerFromItem(item) as IVariantControl;
						if (variantControl != null)
						{
							variantControl.Context = this.Context;
							this.SetInheritedVariantSize(variantControl);
						}
					}
					break;
			}
		}

		/// <summary>
		/// When overridden in a derived class, participates in rendering operations that are directed by the layout system. The rendering instructions for this element are not used directly when this method is invoked, and are instead preserved for later asynchronous use by layout and drawing.
		/// </summary>
		/// <param name="drawingContext">The drawing instructions for a specific element. This context is provided to the layout system.</param>
		protected override void OnRender(DrawingContext drawingContext)
		{
			// Validate
			if (drawingContext == null)
				throw new ArgumentNullException("drawingContext");

			// Render base
			base.OnRender(drawingContext);

			// Draw separator
			if ((this.HasSeparator) && (this.AllowSeparator))
			{
				// The separator rectangle starts at RenderSize.Width, so it is drawn just outside
				// the group's right edge, one pixel from the top and bottom.
				double width = SeparatorWidth;
				if (width > 0)
				{
					Brush brush = this.SeparatorBrush;
					if (brush != null)
						drawingContext.DrawRectangle(brush, null, new Rect(this.RenderSize.Width, 1, width, Math.Max(0, this.RenderSize.Height - 2)));
				}
			}
		}

		/// <summary>
		/// Verifies that a given set of items are valid.
		/// </summary>
		/// <param name="items">The collection of items to validate.</param>
		protected override void OnValidateItems(IList items)
		{
			// Validate
			if (items == null)
				throw new ArgumentNullException("items");

			// Check for unallowed item types
			Type[] unallowedTypes = new Type[] {
				typeof(ApplicationMenu),
				typeof(BackstageTab),
				typeof(ButtonGroup),
				typeof(ContextualTabGroup),
				typeof(Group),
				typeof(Menu),
				typeof(Ribbon),
				typeof(RowPanel),
				typeof(StackPanel),
				typeof(Tab)
			};

			foreach (object item in items)
			{
				// Only exact types are matched, so subclasses of these controls are not rejected;
				// a null item throws NullReferenceException here.
				if (Array.IndexOf(unallowedTypes, item.GetType()) != -1)
					throw new ArgumentException("No ApplicationMenu, BackstageTab, ButtonGroup, ContextualTabGroup, Group, Menu, Ribbon, RowPanel, StackPanel, or Tab controls may be added as items of an " + nameof(ButtonGroup) + ".");
			}
		}
		#endregion
	}
}
