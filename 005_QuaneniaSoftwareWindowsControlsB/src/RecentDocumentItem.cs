using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;
using QuaneniaSoftware.Windows.Input;
using QuaneniaSoftware.Windows.Media;
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using QuaneniaSoftware.Windows.DocumentManagement;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>Represents a recent document item.</summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class RecentDocumentItem : Button {

		// Dependency properties
		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyProperty.Register(nameof(CornerRadius), typeof(CornerRadius), typeof(RecentDocumentItem), new FrameworkPropertyMetadata(new CornerRadius()));
		/// <summary>
		/// Shares the key tip service property so text set by the owning control is what the key
		/// tip system reads.
		/// </summary>
		public static readonly DependencyProperty KeyTipTextProperty =
			KeyTipService.KeyTipTextProperty.AddOwner(typeof(RecentDocumentItem));
		public static readonly DependencyProperty PinButtonStyleProperty =
			DependencyProperty.Register(nameof(PinButtonStyle), typeof(Style), typeof(RecentDocumentItem), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
		public static readonly DependencyProperty UseLargeSizeProperty =
			DependencyProperty.Register(nameof(UseLargeSize), typeof(bool), typeof(RecentDocumentItem), new FrameworkPropertyMetadata(true));


		private ICommand? togglePinCommand;


		/// <summary>Initializes the <see cref="RecentDocumentItem"/> type.</summary>
		static RecentDocumentItem() {
			// Handle events
			EventManager.RegisterClassHandler(typeof(RecentDocumentItem), KeyTipService.KeyTipInvokedEvent, new EventHandler<KeyTipInvokedEventArgs>(OnKeyTipInvokedEvent));
			// Class handlers are registered once per type so every item reacts to key tip events
			// without per-instance subscriptions.
			EventManager.RegisterClassHandler(typeof(RecentDocumentItem), KeyTipService.KeyTipOpeningEvent, new EventHandler<KeyTipOpeningEventArgs>(OnKeyTipOpeningEvent));
		}

		/// <summary>Initializes a new instance of the <see cref="RecentDocumentItem"/> class.</summary>
		public RecentDocumentItem() : base() {
			DefaultStyleKey = typeof(RecentDocumentItem);
		}


		/// <summary>Gets the <see cref="IDocumentReference"/> instance for this item.</summary>
		/// <value>The <see cref="IDocumentReference"/> instance for this item.</value>
		internal IDocumentReference? DocumentReference { get { return this.DataContext as IDocumentReference; } }

		private static void OnKeyTipInvokedEvent(object sender, KeyTipInvokedEventArgs e) {
			((RecentDocumentItem)sender).OnKeyTipInvoked(e);
		}

		private static void OnKeyTipOpeningEvent(object sender, KeyTipOpeningEventArgs e) {
			((RecentDocumentItem)sender).OnKeyTipOpening(e);
		}


		/// <summary>Gets or sets the <see cref="CornerRadius"/> that's applied to the container.</summary>
		/// <value>The <see cref="CornerRadius"/> that's applied to the container.</value>
		public CornerRadius CornerRadius {
			get { return (CornerRadius)this.GetValue(CornerRadiusProperty); }
			set { this.SetValue(CornerRadiusProperty, value); }
		}

		/// <summary>Gets or sets the value used for the item's KeyTip.</summary>
		/// <value>The text to display.</value>
		[Localizability(LocalizationCategory.Label)]
		public string KeyTipText {
			get { return (string)this.GetValue(KeyTipTextProperty); }
			set { this.SetValue(KeyTipTextProperty, value); }
		}

		/// <summary>Called before the ContextMenuOpening event occurs.</summary>
		/// <param name="e">The event data for the event.</param>
		protected override void OnContextMenuOpening(ContextMenuEventArgs e) {
			base.OnContextMenuOpening(e);

			if (!e.Handled) {
				// Redirect context menu call to the ribbon
				RibbonBackstage? ribbonBackstage = this.GetAncestor<RibbonBackstage>();
				Ribbon? ribbon = ribbonBackstage?.Ribbon;
				if (ribbon != null)
					e.Handled = ribbon.OpenContextMenuForRecentDocumentItem(this);
			}
		}

		/// <summary>When implemented in a derived class, creates a specialized <see cref="AutomationPeer"/> for use with the Silverlight automation infrastructure.</summary>
		/// <returns>The specialized <see cref="RecentDocumentItemAutomationPeer"/> for this <see cref="RecentDocumentItem"/>.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new RecentDocumentItemAutomationPeer(this);
		}

		/// <summary>Raises the <see cref="KeyTipService.KeyTipInvokedEvent"/> event.</summary>
		/// <param name="e">The <see cref="KeyTipInvokedEventArgs"/> instance containing the event data.</param>
		protected virtual void OnKeyTipInvoked(KeyTipInvokedEventArgs e) {
			// Only reacts when this item is the target, so key tips for nested elements such as
			// the pin button are not treated as opening the document.
			if (e.OriginalSource == this) {
				e.Handled = true;
				// Invoking through a key tip acts like a click, which runs the open command, and
				// lets focus return afterwards.
				e.CanRestoreFocus = true;
				this.OnClick();
			}
		}

		/// <summary>Raises the <see cref="KeyTipService.KeyTipOpeningEvent"/> event.</summary>
		/// <param name="e">The <see cref="KeyTipOpeningEventArgs"/> instance containing the event data.</param>
		protected virtual void OnKeyTipOpening(KeyTipOpeningEventArgs e) {
			if (e.OriginalSource == this) {
				e.HorizontalAlignment = KeyTipHorizontalAlignment.KeyTipLeftAtTargetLeft;
				// The key tip sits 32 pixels to the right of the item's left edge, aligned with
				// its top.
				e.HorizontalOffset = 32;
				e.VerticalAlignment = KeyTipVerticalAlignment.KeyTipTopAtTargetTop;
			}
		}

		/// <summary>Gets or sets the style to use for the pin button.</summary>
		/// <value>A <see cref="Style"/> instance.</value>
		public Style PinButtonStyle {
			get { return (Style)this.GetValue(PinButtonStyleProperty); }
			set { this.SetValue(PinButtonStyleProperty, value); }
		}

		/// <summary>Gets the <see cref="ICommand"/> that toggles the pinned state.</summary>
		public ICommand TogglePinCommand {
			get {
				// Created lazily and cached so bindings always get the same command instance for
				// this item.
				return this.togglePinCommand ?? (this.togglePinCommand = new DelegateCommand<object>((param) => {
					IDocumentReference? documentReference = this.DocumentReference;
					if (documentReference != null) {
						// Toggling pin state does not reorder the list by itself, so the manager
						// is asked to rebind its filtered documents afterwards.
						documentReference.IsPinnedRecentDocument = !documentReference.IsPinnedRecentDocument;
						RecentDocumentControl? recentDocumentControl = ItemsControl.ItemsControlFromItemContainer(this) as RecentDocumentControl;
						if (recentDocumentControl != null) {
							// Focus moves to the list if it was on a child, so it is not lost when
							// the items are regenerated by the rebind.
							if ((recentDocumentControl.IsKeyboardFocusWithin) && (!recentDocumentControl.IsFocused))
								recentDocumentControl.Focus();

							recentDocumentControl?.Manager?.RebindFilteredDocuments();
						}
					}
				}));
			}
		}

		/// <summary>Gets or sets a value indicating whether the large size should be used.</summary>
		/// <value>One of the <see cref="bool"/> values. The default is <c>true</c>.</value>
		public bool UseLargeSize {
			get { return (bool)this.GetValue(UseLargeSizeProperty); }
			set { this.SetValue(UseLargeSizeProperty, value); }
		}

	}
}
