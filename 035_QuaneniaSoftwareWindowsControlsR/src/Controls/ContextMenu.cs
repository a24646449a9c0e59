namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	using QuaneniaSoftware.Windows.Controls.Ribbon.Input;
	using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Threading;
	
	/// <summary>
	/// Represents the context menu control.
	/// </summary>
	/// <remarks>
	/// <para>This class provides built-in support for displaying item images and gestures.</para>
	/// </remarks>
	public class ContextMenu : System.Windows.Controls.ContextMenu {

		private static readonly DependencyPropertyKey AdditionalContentPropertyKey = DependencyProperty.RegisterReadOnly("AdditionalContent", typeof(object), typeof(ContextMenu), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
		private static readonly DependencyPropertyKey IsAdditionalContentBelowPropertyKey = DependencyProperty.RegisterReadOnly("IsAdditionalContentBelow", typeof(bool), typeof(ContextMenu), new FrameworkPropertyMetadata(false));
		/// <summary>Identifies the AdditionalContent dependency property.</summary>
		public static readonly DependencyProperty AdditionalContentProperty = AdditionalContentPropertyKey.DependencyProperty;
		/// <summary>Identifies the IsAdditionalContentBelow dependency property.</summary>
		public static readonly DependencyProperty IsAdditionalContentBelowProperty = IsAdditionalContentBelowPropertyKey.DependencyProperty;
		/// <summary>Identifies the MiniToolBar dependency property.</summary>
		public static readonly DependencyProperty MiniToolBarProperty = DependencyProperty.Register(
			"MiniToolBar",
			typeof(MiniToolBar),
			typeof(ContextMenu),
			new FrameworkPropertyMetadata((PropertyChangedCallback)null)
		);
		
		/// <summary>
		/// Initializes the <see cref="ContextMenu"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static ContextMenu() {
			// Override metadata
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ContextMenu), new FrameworkPropertyMetadata(typeof(ContextMenu)));

			// Add support for closing when child ButtonBase controls are clicked
			EventManager.RegisterClassHandler(typeof(ContextMenu), Primitives.ControlBase.PreviewClickEvent, new RoutedEventHandler(OnChildControlPreviewClick));
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ContextMenu"/> class.
		/// </summary>
		public ContextMenu() : base() {

			// Initialize defaults
			this.MinHeight = 16;
			// A 16 by 16 minimum keeps an empty menu from shrinking to nothing.
			this.MinWidth = 16;

			// Makes menu items show their input gesture text, such as a shortcut, next to the
			// label.
			Menu.SetIsMenuItemInputGestureTextVisible(this, true);
		}

		/// <summary>
		/// Handles preview clicks of child controls to ensure the context menu closes when the child was clicked.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event data.</param>
		private static void OnChildControlPreviewClick(object sender, RoutedEventArgs e) {
			// The handler is registered only on ContextMenu, so the cast always succeeds.
			ContextMenu contextMenu = (ContextMenu)sender;
			Controls.Primitives.ButtonBase button = e.OriginalSource as Controls.Primitives.ButtonBase;
			// A button that asks to stay open keeps the menu open; any other clicked control,
			// including one that is not a ButtonBase, closes it.
			if ((button != null)&&(button.StaysOpenOnClick))
				return;
			contextMenu.IsOpen = false;
		}

		/// <summary>
		/// Gets or sets additional content, usually displayed at the bottom of the context menu.
		/// </summary>
		/// <value>Additional content, usually displayed at the bottom of the context menu.</value>
		public object AdditionalContent {
			get {return this.GetValue(AdditionalContentProperty);}
			internal set {this.SetValue(AdditionalContentPropertyKey, value);}
		}

		/// <summary>
		/// Gets if additional content is displayed at the bottom of the context menu.
		/// </summary>
		/// <value>
		/// <c>true</c> if additional content is displayed at the bottom of the context menu; otherwise
		/// <c>false</c> if it should be displayed at the top.
		/// </value>
		public bool IsAdditionalContentBelow {
			get {return (bool)this.GetValue(IsAdditionalContentBelowProperty);}
			internal set {this.SetValue(IsAdditionalContentBelowPropertyKey, value);}
		}
		
		/// <summary>
		/// Determines whether the specified item is (or is eligible to be) its own container.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>Always <c>true</c>, so every item is used as its own container.</returns>
		protected override bool IsItemItsOwnContainerOverride(object item) {
			// Always true, so the menu never wraps items in a generated container; data items are
			// used as they are.
			return true;
		}

		/// <summary>
		/// Called before the <see cref="UIElement.KeyDown"/> event occurs.
		/// </summary>
		/// <param name="e">The event data.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="e"/> is a <c>null</c> reference (<c>Nothing</c> in Visual Basic).
		/// </exception>
		protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e) {

			// Validate parameters
			if (e == null) throw new ArgumentNullException("e");

			base.OnKeyDown(e);
			// Letters and digits act as menu access keys only when key tip mode is off and nothing
			// earlier handled the key.
			if ((!e.Handled)&&(!KeyTipService.Current.IsKeyTipModeActive)&&(KeyTipService.IsLetterOrDigit(e.Key))) {
				UIElement topmostPopupAnchor = PopupControlService.Current.TopmostPopupAnchor as UIElement;
				// Skipped when a popup opened from inside this menu is the topmost one, so that
				// popup gets the key instead.
				if ((topmostPopupAnchor == null)||(!PopupControlService.IsDescendant(this, topmostPopupAnchor))) {
					if (PopupControlService.ProcessPossibleMenuItemAccessKey(this, e.Key))
						e.Handled = true;
				}
			}
		}
		
		/// <summary>
		/// Called when the <see cref="ContextMenu.Opened"/> event occurs.
		/// </summary>
		/// <param name="e">The <see cref="RoutedEventArgs"/> that contains the event data.</param>
		protected override void OnOpened(RoutedEventArgs e) {
			base.OnOpened(e);
			// Runs after the base open so the mini toolbar is shown with a menu that is already
			// open.
			MiniToolBarService.ShowWithContextMenu(this);
		}

		/// <summary>
		/// Gets or sets the Quanenia mini-toolbar that will display above the context menu when it is opened.
		/// </summary>
		/// <value>The Quanenia mini-toolbar that will display above the context menu when it is opened.</value>
		public MiniToolBar MiniToolBar {
			get {return (MiniToolBar)this.GetValue(MiniToolBarProperty);}
			set {this.SetValue(MiniToolBarProperty, value);}
		}
		
	}
}
