using QuaneniaSoftware.Products.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using QuaneniaSoftware.Windows.DocumentManagement;
using System.Windows.Automation.Peers;
using System.Windows.Data;
using System.Windows.Input;

namespace QuaneniaSoftware.Windows.Controls.Bars
{
	/// <summary>Represents a recent document list control.</summary>
	public class RecentDocumentControl : ItemsControl
	{

		// Dependency properties
		public static readonly DependencyProperty AllowGroupingProperty =
			DependencyProperty.Register(nameof(AllowGrouping), typeof(bool), typeof(RecentDocumentControl), new FrameworkPropertyMetadata(true, OnAllowGroupingPropertyValueChanged));
		/// <summary>
		/// The column header defaults come from localized resources when the type is first
		/// initialized.
		/// </summary>
		public static readonly DependencyProperty DateTimeColumnTextProperty =
			DependencyProperty.Register(nameof(DateTimeColumnText), typeof(string), typeof(RecentDocumentControl), new FrameworkPropertyMetadata(SR.GetString(SRName.UIRecentDocumentControlDateTimeColumnText)));
		public static readonly DependencyProperty GroupContainerStyleProperty =
			DependencyProperty.Register(nameof(GroupContainerStyle), typeof(Style), typeof(RecentDocumentControl), new FrameworkPropertyMetadata((Style)null!, OnGroupContainerStylePropertyValueChanged));
		public static readonly DependencyProperty GroupHeaderTemplateProperty =
			DependencyProperty.Register(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(RecentDocumentControl), new FrameworkPropertyMetadata((DataTemplate)null!, OnGroupHeaderTemplatePropertyValueChanged));
		/// <summary>
		/// The key tip defaults to "R" and is validated by the key tip service before it is
		/// accepted.
		/// </summary>
		public static readonly DependencyProperty KeyTipTextProperty =
			DependencyProperty.Register(nameof(KeyTipText), typeof(string), typeof(RecentDocumentControl), new FrameworkPropertyMetadata("R", OnKeyTipTextPropertyValueChanged), KeyTipService.ValidateKeyTipTextPropertyValue);
		/// <summary>
		/// Coercion replaces null with a new manager, so Manager is never null after coercion.
		/// </summary>
		public static readonly DependencyProperty ManagerProperty =
			DependencyProperty.Register(nameof(Manager), typeof(RecentDocumentManager), typeof(RecentDocumentControl), new FrameworkPropertyMetadata((RecentDocumentManager)null!, OnManagerPropertyValueChanged, CoerceManagerPropertyValue));
		public static readonly DependencyProperty NameColumnTextProperty =
			DependencyProperty.Register(nameof(NameColumnText), typeof(string), typeof(RecentDocumentControl), new FrameworkPropertyMetadata(SR.GetString(SRName.UIRecentDocumentControlNameColumnText)));
		public static readonly DependencyProperty OpenCommandProperty =
			DependencyProperty.Register(nameof(OpenCommand), typeof(ICommand), typeof(RecentDocumentControl), new FrameworkPropertyMetadata(ApplicationCommands.Open, OnOpenCommandPropertyValueChanged));
		public static readonly DependencyProperty UseLargeSizeProperty =
			DependencyProperty.Register(nameof(UseLargeSize), typeof(bool), typeof(RecentDocumentControl), new FrameworkPropertyMetadata(true, OnUseLargeSizePropertyValueChanged));


		/// <summary>Initializes a new instance of the <see cref="RecentDocumentControl"/> class.</summary>
		public RecentDocumentControl() : base() {
			DefaultStyleKey = typeof(RecentDocumentControl);

			// Coercing in the constructor creates the default manager right away, which raises the
			// change callback and fills ItemsSource.
			CoerceValue(ManagerProperty);

			Loaded += new RoutedEventHandler(OnLoaded);
		}

		/// <summary>
		/// Clearing Manager or setting it to null yields a new, separate manager, not the previous
		/// instance.
		/// </summary>
		private static object? CoerceManagerPropertyValue(DependencyObject obj, object? value) {
			return value ?? new RecentDocumentManager();
		}

		/// <summary>Called when the <see cref="AllowGroupingProperty"/> value changes.</summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnAllowGroupingPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RecentDocumentControl)obj).UpdateItemsSource();
		}

		/// <summary>Called when the <see cref="GroupContainerStyleProperty"/> value changes.</summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnGroupContainerStylePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RecentDocumentControl)obj).UpdateGroupingProperties();
		}

		/// <summary>Called when the <see cref="GroupHeaderTemplateProperty"/> value changes.</summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnGroupHeaderTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RecentDocumentControl)obj).UpdateGroupingProperties();
		}

		/// <summary>Called when the <see cref="KeyTipTextProperty"/> value changes.</summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnKeyTipTextPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// The new key tip is pushed to every generated item; items created later receive it in
			// PrepareContainerForItemOverride.
			RecentDocumentControl control = (RecentDocumentControl)obj;
			control.TransferPropertyValueToItemsControlChildren<RecentDocumentItem>(KeyTipService.KeyTipTextProperty, i => control.KeyTipText);
		}

		/// <summary>Called when the element is loaded.</summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="RoutedEventArgs"/> that contains event data.</param>
		private void OnLoaded(object sender, RoutedEventArgs e) {
			// Each time the list loads it starts at the top, even if it was scrolled while shown
			// before.
			this.ScrollToTop();
		}

		/// <summary>Called when the <see cref="ManagerProperty"/> value changes.</summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnManagerPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((RecentDocumentControl)obj).UpdateItemsSource();
		}

		/// <summary>Called when the <see cref="OpenCommandProperty"/> value changes.</summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnOpenCommandPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Changes are copied to existing items, since each item holds its own Command value
			// instead of a binding.
			RecentDocumentControl control = (RecentDocumentControl)obj;
			control.TransferPropertyValueToItemsControlChildren<RecentDocumentItem>(Button.CommandProperty, i => control.OpenCommand);
		}

		/// <summary>Called when the <see cref="UseLargeSize"/> value changes.</summary>
		/// <param name="obj">The <see cref="DependencyObject"/> on which the property has changed value.</param>
		/// <param name="e">Event data that is issued by any event that tracks changes to the effective value of this property.</param>
		private static void OnUseLargeSizePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Keeps already generated items in step; new items get the value when their container
			// is prepared.
			RecentDocumentControl control = (RecentDocumentControl)obj;
			control.TransferPropertyValueToItemsControlChildren<RecentDocumentItem>(RecentDocumentItem.UseLargeSizeProperty, i => control.UseLargeSize);
		}

		/// <summary>
		/// Scrolls the <see cref="RecentDocumentControl"/> to the top.
		/// </summary>
		private void ScrollToTop() {
			// Only the first descendant ScrollViewer is reset; if the template has none, nothing
			// happens.
			this.GetDescendant<ScrollViewer>(0)?.ScrollToHome();
		}

		/// <summary>
		/// Updates the grouping properties on the <see cref="RecentDocumentControl"/>
		/// </summary>
		private void UpdateGroupingProperties() {
			// Exactly one group style is kept: any earlier one is removed before the new style and
			// template are added.
			if (this.GroupStyle.Any()) {
				this.GroupStyle.Clear();
			}

			GroupStyle groupStyle = new GroupStyle();
			groupStyle.ContainerStyle = this.GroupContainerStyle;
			groupStyle.HeaderTemplate = this.GroupHeaderTemplate;

			this.GroupStyle.Add(groupStyle);
		}

		/// <summary>
		/// Updates the document source in the item source.
		/// </summary>
		private void UpdateItemsSource() {
			// Any change to grouping or manager rebuilds the source from scratch instead of
			// editing the current view.
			RecentDocumentManager manager = this.Manager;
			if (manager != null) {
				if (this.AllowGrouping) {
					// A new collection view is built so group descriptions apply here only and do
					// not change the default view of the manager's collection.
					CollectionViewSource collectionViewSource = new CollectionViewSource();
					collectionViewSource.Source = manager.FilteredDocuments;
					collectionViewSource.GroupDescriptions.Add(new Primitives.RecentDocumentGroupDescription());
					this.ItemsSource = collectionViewSource.View;
				} else
					this.ItemsSource = manager.FilteredDocuments;
			} else
				this.ItemsSource = null;
		}


		/// <summary>Gets or sets whether grouping is allowed.</summary>
		/// <value>One of the <see cref="bool"/> values. The default is <c>true</c>.</value>
		public bool AllowGrouping {
			get { return (bool)this.GetValue(AllowGroupingProperty); }
			set { this.SetValue(AllowGroupingProperty, value); }
		}

		/// <summary>Gets or sets the text to use for the DateTime column.</summary>
		/// <value>The text to display.</value>
		public string DateTimeColumnText {
			get { return (string)this.GetValue(DateTimeColumnTextProperty); }
			set { this.SetValue(DateTimeColumnTextProperty, value); }
		}

		/// <summary>Returns a value indicating whether the container for the item is its own container.</summary>
		/// <returns>A <see cref="DependencyObject"/> that acts as the container for the corresponding item.</returns>
		protected override DependencyObject GetContainerForItemOverride() {
			return new RecentDocumentItem();
		}

		/// <summary>Gets or sets the group container style.</summary>
		/// <value>The group container style.</value>
		public Style GroupContainerStyle {
			get { return (Style)this.GetValue(GroupContainerStyleProperty); }
			set { this.SetValue(GroupContainerStyleProperty, value); }
		}

		/// <summary>Gets or sets the group header template.</summary>
		/// <value>The group header template.</value>
		public DataTemplate GroupHeaderTemplate {
			get { return (DataTemplate)this.GetValue(GroupHeaderTemplateProperty); }
			set { this.SetValue(GroupHeaderTemplateProperty, value); }
		}

		/// <summary>Gets or sets the value used for the item's KeyTip.</summary>
		/// <value>The text to display.</value>
		[Localizability(LocalizationCategory.Label)]
		public string KeyTipText {
			get { return (string)this.GetValue(KeyTipTextProperty); }
			set { this.SetValue(KeyTipTextProperty, value); }
		}

		/// <summary>Gets or sets the <see cref="RecentDocumentManager"/> that exposes access to recent documents.</summary>
		/// <value>A <see cref="RecentDocumentManager"/> that exposes access to recent documents.</value>
		public RecentDocumentManager Manager {
			get { return (RecentDocumentManager)this.GetValue(ManagerProperty); }
			set { this.SetValue(ManagerProperty, value); }
		}

		/// <summary>Gets or sets the text to use for the name column.</summary>
		/// <value>The text to display.</value>
		public string NameColumnText {
			get { return (string)this.GetValue(NameColumnTextProperty); }
			set { this.SetValue(NameColumnTextProperty, value); }
		}

		/// <summary>When implemented in a derived class, creates a specialized <see cref="AutomationPeer"/> for use with the Silverlight automation infrastructure.</summary>
		/// <returns>The specialized <see cref="RecentDocumentControlAutomationPeer"/> for this <see cref="RecentDocumentControl"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new RecentDocumentControlAutomationPeer(this);
		}

		/// <summary>Gets or sets the <see cref="ICommand"/> that's fired when activating an item.</summary>
		/// <value>An <see cref="ICommand"/> that's fired when activating an item.</value>
		public ICommand OpenCommand {
			get { return (ICommand)this.GetValue(OpenCommandProperty); }
			set { this.SetValue(OpenCommandProperty, value); }
		}

		/// <summary>Prepares the specified element to display the specified item.</summary>
		/// <param name="element">The element that's used to display the corresponding item.</param>
		/// <param name="item">Specifies the item to display.</param>
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item) {
			// The base prepare runs first, then the control's open command, key tip and size are
			// copied onto the item, because items do not bind to these values.
			base.PrepareContainerForItemOverride(element, item);
			element.TransferPropertyValueToControlChild<RecentDocumentItem>(Button.CommandProperty, this.OpenCommand);
			element.TransferPropertyValueToControlChild<RecentDocumentItem>(KeyTipService.KeyTipTextProperty, this.KeyTipText);
			element.TransferPropertyValueToControlChild<RecentDocumentItem>(RecentDocumentItem.UseLargeSizeProperty, this.UseLargeSize);
		}

		/// <summary>Gets or sets a value indicating whether the large size should be used.</summary>
		/// <value>One of the <see cref="bool"/> values. The default is <c>true</c>.</value>
		public bool UseLargeSize {
			get { return (bool)this.GetValue(UseLargeSizeProperty); }
			set { this.SetValue(UseLargeSizeProperty, value); }
		}

	}
}
