namespace QuaneniaSoftware.Windows.Controls.Bars.Primitives {

	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	/// <summary>
	/// Represents a <see cref="BarPopupButtonBase"/> that shows a button and uses a popup containing a <see cref="BarMenuGallery"/>.
	/// </summary>
	[ToolboxItem(false)]
	public class BarComboBoxDropDownButton : BarPopupButtonBase {

		/// <summary>
		/// Held weakly so a cached gallery container dropped by the generator can still be
		/// collected; the getter falls back to the generator.
		/// </summary>
		private WeakReference firstGalleryRef;

		/// <summary>
		/// Initializes a new instance of the <see cref="BarComboBoxDropDownButton"/> class.
		/// </summary>
		public BarComboBoxDropDownButton() {
			this.DefaultStyleKey = typeof(BarComboBoxDropDownButton);
		}

		internal BarMenuGallery FirstGallery {
			get {
				if (this.firstGalleryRef != null) {
					if (this.firstGalleryRef.IsAlive)
						return this.firstGalleryRef.Target as BarMenuGallery;
					// The gallery was collected, so the stale reference is dropped before the
					// container is looked up again.
					this.firstGalleryRef = null;
				}

				if (this.Items.Count > 0) {
					// Returns null while no container has been generated for the first item, and
					// that result is not cached, so the next call retries.
					var result = this.ItemContainerGenerator.ContainerFromIndex(0) as BarMenuGallery;
					if (result != null) {
						this.FirstGallery = result;
						return result;
					}
				}

				return null;
			}
			private set {
				if (value != null)
					this.firstGalleryRef = new WeakReference(value);
				else
					this.firstGalleryRef = null;
			}
		}

		/// <summary>
		/// Initializes the <see cref="BarPopupButtonBase.ItemsSource"/> from the owner's <see cref="BarComboBox.MenuItemsSource"/>.
		/// </summary>
		private void InitializeItemsSource() {
			this.ItemsSource = this.Owner?.MenuItemsSource;
		}

		/// <summary>
		/// Invalidates the reference to the <see cref="FirstGallery"/>.
		/// </summary>
		private void InvalidateFirstGallery() {
			this.FirstGallery = null;
		}

		/// <summary>
		/// Invokes the key tip by displaying the popup and setting focus into the gallery.
		/// </summary>
		/// <param name="e">A <see cref="KeyTipInvokedEventArgs"/> that contains the event data.</param>
		internal void InvokeKeyTip(KeyTipInvokedEventArgs e) {
			this.WasPopupOpenedWithKeyboard = true;
			this.IsPopupOpen = true;

			e.Handled = true;
			e.TargetScope = this.Popup?.Child;
			// Runs when the key tip scope is left, closing the popup and returning focus to the
			// combo box.
			e.PopScopeAction = () => {
				this.IsPopupOpen = false;
				this.Owner?.Focus();
			};
		}

		/// <summary>
		/// Gets the owning combo box.
		/// </summary>
		internal BarComboBox Owner => this.TemplatedParent as BarComboBox;

		/// <summary>
		/// When overridden in a derived class, gets whether the selected gallery item should be assigned keyboard
		/// focus when the popup is opened.
		/// </summary>
		protected override bool CanFocusSelectedGalleryItemOnPopupOpen {
			get {
				var owner = this.Owner;
				// Items get focus when there is no owner or when its text can't be typed into; an
				// editable, writable box keeps focus in its text box.
				return owner == null || (!owner.IsEditable || owner.IsReadOnly);
			}
		}

		/// <summary>
		/// Called when the items change.
		/// </summary>
		protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
			base.OnItemsChanged(e);
			// The first item may now be a different container, so the cached gallery is no longer
			// valid.
			this.InvalidateFirstGallery();
		}

		/// <summary>
		/// Returns an <see cref="AutomationPeer"/> for the <see cref="BarComboBoxDropDownButton"/> control.
		/// </summary>
		/// <returns>
		/// The <see cref="Automation.Peers.BarComboBoxDropDownButtonAutomationPeer"/> associated with this <see cref="BarComboBoxDropDownButton"/>.
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new Automation.Peers.BarComboBoxDropDownButtonAutomationPeer(this);
		}

		/// <summary>
		/// Called when the drop-down popup is opened.
		/// </summary>
		/// <param name="e">The <see cref="RoutedEventArgs"/> that contains the event data.</param>
		protected override void OnPopupOpened(RoutedEventArgs e) {
			base.OnPopupOpened(e);

			// Null makes the owner highlight from its current text, so the matching item shows as
			// soon as the list opens.
			if (this.Owner?.IsEditable == true)
				this.Owner.HighlightItemFromTextAndPerformCompletion(null);
		}

		/// <summary>
		/// When overridden in a derived class and input is pressed inside the indicator area, gives keyboard input to a control.
		/// </summary>
		/// <returns><see langword="true"/> if focus management has been handled and normal focus management should not take place; otherwise, <see langword="false"/>.</returns>
		protected override bool SetFocusForIndicatorAreaMouseDown() {
			if (this.CanFocusSelectedGalleryItemOnPopupOpen)
				return base.SetFocusForIndicatorAreaMouseDown();

			// With keyboard focus in the text box, typing keeps editing the text while the popup
			// is open.
			return this.Owner?.TextBox?.Focus() == true;
		}

		/// <summary>
		/// When overridden in a derived class, updates the popup placement.
		/// </summary>
		protected override void UpdatePopupPlacement() {
			// The items source is refreshed from the owner on each placement update, so a changed
			// owner source is picked up before the popup opens.
			this.InitializeItemsSource();

			var owner = this.Owner;
			var popup = this.Popup;
			if ((owner != null) && (popup != null)) {
				var fe = popup.Child as FrameworkElement;
				if (fe != null) {
					fe.MaxHeight = owner.MaxPopupHeight;

					// Makes the popup at least as wide as the combo box; wider content may still
					// grow past it.
					fe.MinWidth = owner.ActualWidth;
				}

				popup.PlacementTarget = owner;
				popup.Placement = PlacementMode.Bottom;
			}
		}
	}
}
