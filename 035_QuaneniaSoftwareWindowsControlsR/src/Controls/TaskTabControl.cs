using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;

#nullable enable

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls
{
    /// <summary>
    /// Represents a control that contains multiple items that share the same space on the screen in the backstage of a ribbon.
    /// </summary>
    public class TaskTabControl : TabControl
    {
        /// <summary>
        /// Initializes static members of the <see cref="TaskTabControl"/> class.
        /// </summary>
        static TaskTabControl()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TaskTabControl), new FrameworkPropertyMetadata(typeof(TaskTabControl)));
            // Continue lets Ctrl+Tab and arrow keys move out of the control and go on to the next
            // control.
            KeyboardNavigation.ControlTabNavigationProperty.OverrideMetadata(typeof(TaskTabControl), new FrameworkPropertyMetadata(KeyboardNavigationMode.Continue));
            KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(TaskTabControl), new FrameworkPropertyMetadata(KeyboardNavigationMode.Continue));
        }

        /// <summary>
        /// Called when the container is being removed from the specified element that was previously generated for displaying the specified item.
        /// </summary>
        /// <param name="element">The container element.</param>
        /// <param name="item">The item.</param>
        [SuppressMessage("Microsoft.Portability", "CA1903:UseOnlyApiFromTargetedFramework", MessageId = "System.Windows.Controls.Primitives.Selector.#ClearContainerForItemOverride(System.Windows.DependencyObject,System.Object)")]
        protected override void ClearContainerForItemOverride(DependencyObject element, object item)
        {
            base.ClearContainerForItemOverride(element, item);

            // Undoes the backstage context and padding that PrepareContainerForItemOverride set,
            // so a separator used in another control does not keep them.
            if (element is Separator separator)
            {
                separator.ClearValue(ControlBase.ContextProperty);
                separator.ClearValue(Control.PaddingProperty);
            }
        }

        /// <summary>
        /// Creates a new item container for the <see cref="TabItem"/> class.
        /// </summary>
        /// <returns>A new item container.</returns>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TaskTabItem();
        }

        /// <summary>
        /// Determines whether the item is (or is eligible to be) its own container.
        /// </summary>
        /// <param name="item">An object to evaluate, typically a collection item.</param>
        /// <returns>
        /// <c>true</c> if the item is a <see cref="TaskTabItem"/> or a <see cref="Separator"/>; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            // Separators are their own containers, so they are not wrapped in a TaskTabItem.
            return ((item is TaskTabItem) || (item is Separator));
        }

        /// <summary>
        /// Called when a container is being prepared for the specified item.
        /// </summary>
        /// <param name="element">The container element that is used to display the specified item.</param>
        /// <param name="item">The item to be displayed.</param>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);

            if (element is Separator separator)
            {
                separator.Context = ControlContext.BackstageItem;
                // Only the right side is inset by 9; the other sides stay 0.
                separator.Padding = new Thickness(0, 0, 9, 0);
            }
        }
    }

    /// <summary>
    /// Represents an item in a <see cref="TaskTabControl"/> control.
    /// </summary>
    public class TaskTabItem : TabItem, IKeyTipTarget
    {
        public readonly static DependencyProperty KeyTipAccessTextProperty = QuaneniaSoftware.Windows.Controls.Ribbon.UI.KeyTipService.KeyTipAccessTextProperty.AddOwner(typeof(TaskTabItem));

        /// <summary>
        /// Initializes static members of the <see cref="TaskTabItem"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static TaskTabItem()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(TaskTabItem), new FrameworkPropertyMetadata(typeof(TaskTabItem)));
            KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(TaskTabItem), new FrameworkPropertyMetadata(KeyboardNavigationMode.Continue));
            QuaneniaSoftware.Windows.Controls.Ribbon.UI.KeyTipService.CustomKeyTipPlacementCallbackProperty.OverrideMetadata(typeof(TaskTabItem), new FrameworkPropertyMetadata(new QuaneniaSoftware.Windows.Controls.Ribbon.UI.CustomKeyTipPlacementCallback(TaskTabItem.CustomKeyTipPlacementCallback)));
            // Each item is its own key tip scope, so accessing it reaches the key tips inside its
            // content.
            QuaneniaSoftware.Windows.Controls.Ribbon.UI.KeyTipService.IsKeyTipScopeProperty.OverrideMetadata(typeof(TaskTabItem), new FrameworkPropertyMetadata(true));
        }

        bool IKeyTipTarget.NotifyKeyTipAccessed(string keyTipAccessText)
        {
            return this.OnKeyTipAccessed(keyTipAccessText);
        }

        /// <summary>
        /// Provides a custom key tip placement callback.
        /// </summary>
        private static Point CustomKeyTipPlacementCallback(Size keyTipSize, UIElement ownerElement, Point defaultLocation)
        {
            // A fixed offset from the item's corner. The key tip size and the default location are
            // ignored.
            return new Point(8, -1);
        }

        /// <summary>
        /// Gets or sets the access key text for the <see cref="TaskTabItem"/> object.
        /// </summary>
        /// <value>The access key text for the <see cref="TaskTabItem"/> object.</value>
        [Localizability(LocalizationCategory.Text)]
        public string? KeyTipAccessText
        {
            get { return (string?)GetValue(KeyTipAccessTextProperty); }
            set { SetValue(KeyTipAccessTextProperty, value); }
        }

        /// <summary>
        /// Called when the specified key tip is accessed.
        /// </summary>
        /// <param name="keyTipAccessText">The access key text for the key tip.</param>
        /// <returns><c>true</c> to end key tip mode; otherwise, <c>false</c>.</returns>
        protected virtual bool OnKeyTipAccessed(string keyTipAccessText)
        {
            // Focusing the item selects it in the backstage. Returning false keeps key tip mode
            // running.
            this.Focus();
            return false;
        }
    }
}
