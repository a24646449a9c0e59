using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	/// <summary>
	/// The base of the ribbon's buttons that open a popup. The popup is the template's <c>PART_Popup</c>; without one the
	/// button makes its own popup that shows <see cref="PopupContent"/>.
	/// </summary>
	[ContentProperty("PopupContent")]
	[TemplatePart(Name = PopupPartName, Type = typeof(Popup))]
	[TemplatePart(Name = ResizeGripPartName, Type = typeof(Thumb))]
	public abstract class PopupButtonBase : ButtonBase, IPopupAnchor {

		private const string PopupPartName = "PART_Popup";
		private const string ResizeGripPartName = "PART_ResizeGrip";

		private bool ignoreNextLeftRelease;
		private bool ignoreNextRightRelease;
		private bool popupOpenedWithMouse;
		private PopupCloseReason lastCloseReason;
		private Popup ownPopup;

		/// <summary>Identifies the <see cref="AutoDisableWhenPopupContentIsDisabled"/> dependency property.</summary>
		public static readonly DependencyProperty AutoDisableWhenPopupContentIsDisabledProperty = DependencyProperty.Register("AutoDisableWhenPopupContentIsDisabled", typeof(bool), typeof(PopupButtonBase), new FrameworkPropertyMetadata(true));

		/// <summary>Identifies the <see cref="IsPopupOpen"/> dependency property.</summary>
		public static readonly DependencyProperty IsPopupOpenProperty = PopupControlService.IsPopupOpenProperty.AddOwner(typeof(PopupButtonBase), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		/// <summary>Identifies the <see cref="PopupContent"/> dependency property.</summary>
		public static readonly DependencyProperty PopupContentProperty = PopupControlService.PopupContentProperty.AddOwner(typeof(PopupButtonBase), new FrameworkPropertyMetadata(null, OnPopupContentPropertyValueChanged));

		static PopupButtonBase() {
			ButtonBase.HasPopupProperty.OverrideMetadata(typeof(PopupButtonBase), new FrameworkPropertyMetadata(true));
			// Opening a popup doesn't close the popup the button stands in.
			ButtonBase.StaysOpenOnClickProperty.OverrideMetadata(typeof(PopupButtonBase), new FrameworkPropertyMetadata(true));
		}

		/// <summary>Initializes a new instance.</summary>
		protected PopupButtonBase() { }

		/// <summary>Gets or sets whether the button is disabled while its popup content is.</summary>
		public bool AutoDisableWhenPopupContentIsDisabled {
			get { return (bool)GetValue(AutoDisableWhenPopupContentIsDisabledProperty); }
			set { SetValue(AutoDisableWhenPopupContentIsDisabledProperty, value); }
		}

		/// <summary>Gets or sets the callback that places the button's own popup; with one set, the popup is placed by it.</summary>
		public CustomPopupPlacementCallback CustomPopupPlacementCallback { get; set; }

		/// <summary>Gets or sets whether the popup is open.</summary>
		public bool IsPopupOpen {
			get { return (bool)GetValue(IsPopupOpenProperty); }
			set { SetValue(IsPopupOpenProperty, value); }
		}

		/// <summary>Gets or sets the content of the popup.</summary>
		public object PopupContent {
			get { return GetValue(PopupContentProperty); }
			set { SetValue(PopupContentProperty, value); }
		}

		/// <summary>Returns the popup of the template, or the button's own popup when the template has none.</summary>
		internal virtual Popup GetTemplatePopup() {
			if (this.GetTemplateChild(PopupPartName) is Popup templatePopup)
				return templatePopup;
			if (this.ownPopup == null) {
				this.ownPopup = new Popup {
					PlacementTarget = this,
					Placement = (this.CustomPopupPlacementCallback != null) ? PlacementMode.Custom : (PlacementMode)this.GetValue(PopupControlService.PopupPlacementProperty),
					CustomPopupPlacementCallback = this.CustomPopupPlacementCallback,
					StaysOpen = true,
					AllowsTransparency = true,
					Child = new ContentPresenter { Content = this.PopupContent },
				};
			}
			return this.ownPopup;
		}

		/// <summary>Called after the popup has closed; focus inside the popup comes back to the button.</summary>
		protected virtual void OnPopupClosed() {
			if ((this.ownPopup?.Child != null) && this.ownPopup.Child.IsKeyboardFocusWithin)
				this.Focus();
		}

		/// <summary>Called after the popup has opened; a popup opened from the keyboard takes the focus.</summary>
		protected virtual void OnPopupOpened() {
			if (!this.popupOpenedWithMouse)
				GetTemplatePopup()?.Child?.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
		}

		/// <summary>Called before the popup opens; returns whether it may open.</summary>
		protected virtual bool OnPopupOpening() {
			return this.IsEnabled;
		}

		/// <summary>Opens the popup when the key tip is accessed; the popup's content is the next key tip scope.</summary>
		protected override bool OnKeyTipAccessed(string keyTipAccessText) {
			this.popupOpenedWithMouse = false;
			this.IsPopupOpen = true;
			return false;
		}

		private static void OnPopupContentPropertyValueChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
			var button = (PopupButtonBase)obj;
			if (e.OldValue != null)
				button.RemoveLogicalChild(e.OldValue);
			if (button.ownPopup?.Child is ContentPresenter presenter)
				presenter.Content = e.NewValue;
			if ((e.NewValue != null) && !(e.NewValue is FrameworkElement element && element.Parent != null))
				button.AddLogicalChild(e.NewValue);
		}

		#region IPopupAnchor
		bool IPopupAnchor.IgnoreNextLeftRelease {
			get { return this.ignoreNextLeftRelease; }
			set { this.ignoreNextLeftRelease = value; }
		}

		bool IPopupAnchor.IgnoreNextRightRelease {
			get { return this.ignoreNextRightRelease; }
			set { this.ignoreNextRightRelease = value; }
		}

		bool IPopupAnchor.IsBackstageAnchor => false;

		PopupCloseReason IPopupAnchor.LastCloseReason {
			get { return this.lastCloseReason; }
			set { this.lastCloseReason = value; }
		}

		void IPopupAnchor.OnPopupClosed() => this.OnPopupClosed();

		void IPopupAnchor.OnPopupOpened() => this.OnPopupOpened();

		bool IPopupAnchor.OnPopupOpening() => this.OnPopupOpening();

		Popup IPopupAnchor.Popup => this.GetTemplatePopup();

		bool IPopupAnchor.PopupOpenedWithMouse {
			get { return this.popupOpenedWithMouse; }
			set { this.popupOpenedWithMouse = value; }
		}

		Thumb IPopupAnchor.ResizeGrip => this.GetTemplateChild(ResizeGripPartName) as Thumb;
		#endregion
	}
}
