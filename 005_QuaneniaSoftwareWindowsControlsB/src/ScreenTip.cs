using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Bars;
using QuaneniaSoftware.Windows.Controls.Bars.Primitives;
using QuaneniaSoftware.Windows.Controls.Primitives;
using QuaneniaSoftware.Windows.Interop;
using QuaneniaSoftware.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>
	/// Provides a support control for displaying a screen tip.
	/// </summary>
	[ToolboxItem(false)]
	[TemplatePart(Name = ShadowPartName, Type = typeof(ShadowChrome))]
	public class ScreenTip : ToolTip {
		/// <summary>
		/// Set only by the internal constructor, so a tip built in markup or with the public
		/// constructor is never treated as implicitly created and is never hidden as a copy of the
		/// control's label.
		/// </summary>
		private readonly bool isImplicitlyCreated;

		/// <summary>
		/// Identifies the <see cref="ComplexContentWidth"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ComplexContentWidthProperty = DependencyProperty.Register("ComplexContentWidth", typeof(double), typeof(ScreenTip), new FrameworkPropertyMetadata((double)220));

		/// <summary>
		/// Identifies the <see cref="Footer"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterProperty = DependencyProperty.Register("Footer", typeof(object), typeof(ScreenTip), new FrameworkPropertyMetadata((object)null, OnFooterPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="FooterTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterTemplateProperty = DependencyProperty.Register("FooterTemplate", typeof(DataTemplate), typeof(ScreenTip), new FrameworkPropertyMetadata((DataTemplate)null, OnFooterTemplatePropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="FooterTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty FooterTemplateSelectorProperty = DependencyProperty.Register("FooterTemplateSelector", typeof(DataTemplateSelector), typeof(ScreenTip), new FrameworkPropertyMetadata((DataTemplateSelector)null, OnFooterTemplateSelectorPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="HasFooter"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasFooterProperty = DependencyProperty.Register("HasFooter", typeof(bool), typeof(ScreenTip), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="HasHeader"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasHeaderProperty = DependencyProperty.Register("HasHeader", typeof(bool), typeof(ScreenTip), new FrameworkPropertyMetadata(false));

		/// <summary>
		/// Identifies the <see cref="Header"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register("Header", typeof(object), typeof(ScreenTip), new FrameworkPropertyMetadata((object)null, OnHeaderPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="HeaderTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateProperty = DependencyProperty.Register("HeaderTemplate", typeof(DataTemplate), typeof(ScreenTip), new FrameworkPropertyMetadata((DataTemplate)null, OnHeaderTemplatePropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="HeaderTemplateSelector"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HeaderTemplateSelectorProperty = DependencyProperty.Register("HeaderTemplateSelector", typeof(DataTemplateSelector), typeof(ScreenTip), new FrameworkPropertyMetadata((DataTemplateSelector)null, OnHeaderTemplateSelectorPropertyValueChanged));

		/// <summary>
		/// Identifies the <see cref="RequiresCustomPlacement"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty RequiresCustomPlacementProperty = DependencyProperty.Register("RequiresCustomPlacement", typeof(bool), typeof(ScreenTip), new FrameworkPropertyMetadata(false));

		private const string ShadowPartName = "PART_Shadow";

		/// <summary>
		/// Initializes the <see cref="ScreenTip"/> class.
		/// </summary>
		static ScreenTip() {
			// The metadata override adds a change callback on IsOpen, which keeps
			// ScreenTipService.Current.CurrentScreenTip pointing at whichever screen tip is open.
			IsOpenProperty.OverrideMetadata(typeof(ScreenTip), new FrameworkPropertyMetadata(OnIsOpenPropertyValueChanged));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScreenTip"/> class.
		/// </summary>
		public ScreenTip() {
			this.DefaultStyleKey = typeof(ScreenTip);

			// Every screen tip routes custom placement through PlaceScreenTip. The callback only
			// takes effect while the popup's Placement is Custom, which the style is expected to
			// select when RequiresCustomPlacement is true.
			this.CustomPopupPlacementCallback = new CustomPopupPlacementCallback(PlaceScreenTip);
		}

		/// <summary>
		/// Chains to the public constructor first, so the default style key and the placement
		/// callback are set before the flag is stored.
		/// </summary>
		internal ScreenTip(bool isImplicitlyCreated) : this() {
			this.isImplicitlyCreated = isImplicitlyCreated;
		}

		/// <summary>
		/// True only for an auto-built tip that carries nothing but a plain header equal to
		/// headerText: no header template or selector, no content and no footer. Any extra part
		/// makes the tip informative enough to keep showing.
		/// </summary>
		internal bool IsImplicitlyCreatedWithHeaderText(string headerText) {
			// A null or empty headerText never matches, so a control without a label never has its
			// tip hidden by this check.
			if ((isImplicitlyCreated && this.HasHeader)
				&& !string.IsNullOrEmpty(headerText)
				&& (this.HeaderTemplate == null)
				&& (this.HeaderTemplateSelector == null)
				&& (!this.HasContent)
				&& (!this.HasFooter)) {
				// The header is compared through ToString with an ordinal, case-sensitive match. A
				// null header cannot reach here because HasHeader would be false.
				return ((this.Header?.ToString() ?? string.Empty) == headerText);
			}
			return false;
		}

		/// <summary>
		/// Called when the value of the Footer property changes.
		/// </summary>
		/// <param name="obj">The object that is being listened to.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing information about the event.</param>
		private static void OnFooterPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var scope = ((ScreenTip)obj);
			// HasFooter tracks only whether Footer is non-null, so an empty string still counts as
			// a footer.
			scope.HasFooter = (e.NewValue != null);
			scope.OnFooterChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Called when the value of the FooterTemplate property changes.
		/// </summary>
		/// <param name="obj">The object that is being listened to.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing information about the event.</param>
		private static void OnFooterTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((ScreenTip)obj).OnFooterTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
		}

		/// <summary>
		/// Called when the value of the FooterTemplateSelector property changes.
		/// </summary>
		/// <param name="obj">The object that is being listened to.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing information about the event.</param>
		private static void OnFooterTemplateSelectorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((ScreenTip)obj).OnFooterTemplateSelectorChanged((DataTemplateSelector)e.OldValue, (DataTemplateSelector)e.NewValue);
		}

		/// <summary>
		/// Called when the value of the Header property changes.
		/// </summary>
		/// <param name="obj">The object that is being listened to.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing information about the event.</param>
		private static void OnHeaderPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var scope = ((ScreenTip)obj);
			// HasHeader is true for any non-null header, including an empty string. The provider
			// turns blank string headers into null before they reach this property.
			scope.HasHeader = (e.NewValue != null);
			scope.OnHeaderChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Called when the value of the HeaderTemplate property changes.
		/// </summary>
		/// <param name="obj">The object that is being listened to.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing information about the event.</param>
		private static void OnHeaderTemplatePropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((ScreenTip)obj).OnHeaderTemplateChanged((DataTemplate)e.OldValue, (DataTemplate)e.NewValue);
		}

		/// <summary>
		/// Called when the value of the HeaderTemplateSelector property changes.
		/// </summary>
		/// <param name="obj">The object that is being listened to.</param>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing information about the event.</param>
		private static void OnHeaderTemplateSelectorPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			((ScreenTip)obj).OnHeaderTemplateSelectorChanged((DataTemplateSelector)e.OldValue, (DataTemplateSelector)e.NewValue);
		}

		/// <summary>
		/// Called when the <see cref="ToolTip.IsOpen"/> property has changed.
		/// </summary>
		/// <param name="obj">A <see cref="DependencyObject"/> whose property has changed.</param>
		/// <param name="e">The event arguments.</param>
		private static void OnIsOpenPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			// Clears the current tip whenever any screen tip closes, even if a different tip had
			// become current in the meantime.
			ScreenTipService.Current.CurrentScreenTip = true.Equals(e.NewValue) ? ((DependencyObject)obj as ScreenTip) : null;
		}

		/// <summary>
		/// Provides the custom-placement implementation for the screen tip.
		/// </summary>
		/// <param name="popupSize">The size of the popup.</param>
		/// <param name="targetSize">The size of the target.</param>
		/// <param name="offset">The offset of the placement.</param>
		private CustomPopupPlacement[] PlaceScreenTip(Size popupSize, Size targetSize, Point offset) {
			// All positioning is delegated to the shared provider, so replacing
			// ScreenTipService.Current.ScreenTipProvider changes placement for every screen tip.
			return ScreenTipService.Current.ScreenTipProvider.PlaceScreenTip(this, popupSize, targetSize, offset);
		}

		/// <summary>
		/// Gets the shadow.
		/// </summary>
		/// <value>The shadow.</value>
		internal ShadowChrome Shadow { get; private set; }

		/// <summary>
		/// Updates the <see cref="RequiresCustomPlacement"/> dependency property.
		/// </summary>
		private void UpdateRequiresCustomPlacement() {
			// Custom placement is needed exactly when the provider finds an element whose bottom
			// edge should set the vertical offset. Null means the default below-the-target
			// placement is used.
			this.RequiresCustomPlacement = (ScreenTipProvider.GetPlacementTargetForVerticalOffset(this) != null);
		}

		/// <summary>
		/// Gets or sets the width of complex content.
		/// </summary>
		/// <value>The width of complex content.</value>
		public double ComplexContentWidth {
			get { return (double)this.GetValue(ComplexContentWidthProperty); }
			set { this.SetValue(ComplexContentWidthProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="ScreenTip"/> footer.
		/// </summary>
		/// <value>The <see cref="ScreenTip"/> footer.</value>
		public object Footer {
			get { return this.GetValue(FooterProperty); }
			set { this.SetValue(FooterProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> used to display the <see cref="ScreenTip"/> footer.
		/// </summary>
		/// <value>The <see cref="DataTemplate"/> used to display the <see cref="ScreenTip"/> footer.</value>
		public DataTemplate FooterTemplate {
			get { return (DataTemplate)this.GetValue(FooterTemplateProperty); }
			set { this.SetValue(FooterTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="DataTemplateSelector"/> used to provide logic for choosing a <see cref="DataTemplate"/> to display the <see cref="ScreenTip"/> footer.
		/// </summary>
		/// <value>The <see cref="DataTemplateSelector"/> used to provide logic for choosing a <see cref="DataTemplate"/> to display the <see cref="ScreenTip"/> footer.</value>
		public DataTemplateSelector FooterTemplateSelector {
			get { return (DataTemplateSelector)this.GetValue(FooterTemplateSelectorProperty); }
			set { this.SetValue(FooterTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Gets whether the <see cref="ScreenTip"/> has a footer.
		/// </summary>
		/// <value>Whether the <see cref="ScreenTip"/> has a footer.</value>
		public bool HasFooter {
			get { return (bool)this.GetValue(HasFooterProperty); }
			private set { this.SetValue(HasFooterProperty, value); }
		}

		/// <summary>
		/// Gets whether the <see cref="ScreenTip"/> has a header.
		/// </summary>
		/// <value>Whether the <see cref="ScreenTip"/> has a header.</value>
		public bool HasHeader {
			get { return (bool)this.GetValue(HasHeaderProperty); }
			private set { this.SetValue(HasHeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="ScreenTip"/> header.
		/// </summary>
		/// <value>The <see cref="ScreenTip"/> header.</value>
		public object Header {
			get { return this.GetValue(HeaderProperty); }
			set { this.SetValue(HeaderProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> used to display the <see cref="ScreenTip"/> header.
		/// </summary>
		/// <value>The <see cref="DataTemplate"/> used to display the <see cref="ScreenTip"/> header.</value>
		public DataTemplate HeaderTemplate {
			get { return (DataTemplate)this.GetValue(HeaderTemplateProperty); }
			set { this.SetValue(HeaderTemplateProperty, value); }
		}

		/// <summary>
		/// Gets or sets the <see cref="DataTemplateSelector"/> used to provide logic for choosing a <see cref="DataTemplate"/> to display the <see cref="ScreenTip"/> header.
		/// </summary>
		/// <value>The <see cref="DataTemplateSelector"/> used to provide logic for choosing a <see cref="DataTemplate"/> to display the <see cref="ScreenTip"/> header.</value>
		public DataTemplateSelector HeaderTemplateSelector {
			get { return (DataTemplateSelector)this.GetValue(HeaderTemplateSelectorProperty); }
			set { this.SetValue(HeaderTemplateSelectorProperty, value); }
		}

		/// <summary>
		/// Builds the visual tree for the <see cref="ScreenTip"/> when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();

			// The shadow part is optional. Shadow stays null if the template lacks it, and
			// placement then skips the shadow-thickness correction.
			this.Shadow = (this.GetTemplateChild(ScreenTip.ShadowPartName) as ShadowChrome);
		}

		/// <summary>
		/// Called when the <see cref="Footer"/> property value changes.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnFooterChanged(object oldValue, object newValue) {

			// Remove old logical child
			this.RemoveLogicalChild(oldValue);

			// Add new logical child and establish Visual parent
			if ((newValue is DependencyObject) && (LogicalTreeHelper.GetParent((DependencyObject)newValue) == null)) {
				// Only an element with no logical parent is adopted, so an element already owned
				// elsewhere is displayed without being re-parented. Strings and other plain data
				// are never added as logical children.
				this.AddLogicalChild(newValue);
			}

		}

		/// <summary>
		/// Called when the <see cref="FooterTemplate"/> property value changes.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnFooterTemplateChanged(DataTemplate oldValue, DataTemplate newValue) {
		}

		/// <summary>
		/// Called when the <see cref="FooterTemplateSelector"/> property value changes.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnFooterTemplateSelectorChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue) {
		}

		/// <summary>
		/// Called when the <see cref="Header"/> property value changes.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnHeaderChanged(object oldValue, object newValue) {

			// Remove old logical child
			this.RemoveLogicalChild(oldValue);

			// Add new logical child and establish Visual parent
			if ((newValue is DependencyObject) && (LogicalTreeHelper.GetParent((DependencyObject)newValue) == null)) {
				// Uses the same rule as the footer: adopt only a parentless element, so the header
				// takes part in resource and inheritance lookup through this tip.
				this.AddLogicalChild(newValue);
			}

		}

		/// <summary>
		/// Called when the <see cref="HeaderTemplate"/> property value changes.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnHeaderTemplateChanged(DataTemplate oldValue, DataTemplate newValue) {
		}

		/// <summary>
		/// Called when the <see cref="HeaderTemplateSelector"/> property value changes.
		/// </summary>
		/// <param name="oldValue">The old value.</param>
		/// <param name="newValue">The new value.</param>
		protected virtual void OnHeaderTemplateSelectorChanged(DataTemplateSelector oldValue, DataTemplateSelector newValue) {
		}

		/// <summary>
		/// Called when a dependency property value changes.
		/// </summary>
		/// <param name="e">A <see cref="DependencyPropertyChangedEventArgs"/> containing information about the event.</param>
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e) {
			// RequiresCustomPlacement is recomputed only when PlacementTarget changes. Later moves
			// of the target into or out of a ribbon are not picked up until the target is assigned
			// again.
			if (e.Property == PlacementTargetProperty)
				this.UpdateRequiresCustomPlacement();

			base.OnPropertyChanged(e);
		}

		/// <summary>
		/// Gets whether for this element to function properly custom placement logic is required.
		/// </summary>
		/// <value>Whether for this element to function properly custom placement logic is required.</value>
		public bool RequiresCustomPlacement {
			get { return (bool)this.GetValue(RequiresCustomPlacementProperty); }
			private set { this.SetValue(RequiresCustomPlacementProperty, value); }
		}

		/// <summary>
		/// Returns a <see cref="String"/> that represents the <see cref="ScreenTip"/>.
		/// </summary>
		/// <returns>A <see cref="String"/> that represents the <see cref="ScreenTip"/>.</returns>
		public override string ToString() {
			// Falls back to the base text when there is no header, so the header is the only part
			// that identifies a tip in this string.
			if (this.Header == null)
				return base.ToString();

			return $"{base.GetType().FullName}[Header='{this.Header}']";
		}

	}
}
