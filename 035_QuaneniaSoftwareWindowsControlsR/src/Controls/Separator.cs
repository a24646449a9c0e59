using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Automation.Peers;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Represents a separator between items.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	public class Separator : ControlBase {
		
		// Static Constructors/Finalizers
		/// <summary>
		/// Initializes the static members of this class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static Separator() {
			// Publics
			Control.IsTabStopProperty.OverrideMetadata(typeof(Separator), new FrameworkPropertyMetadata(false));
			// Separators are never focusable and never tab stops, so keyboard navigation skips
			// them.
			UIElement.FocusableProperty.OverrideMetadata(typeof(Separator), new FrameworkPropertyMetadata(false));
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Separator), new FrameworkPropertyMetadata(typeof(Separator)));
		}
		
		// Constructors/Finalizers
		public Separator() : base() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="Separator"/> class with the specified label.
		/// </summary>
		/// <param name="label">The label text.</param>
		public Separator(string label) : this() {
			this.Label = label;
		}
		/// <summary>
		/// Gets a value indicating if the separator is the first item in the ribbon control.
		/// </summary>
		public bool IsFirstItem {
			get { 
				ItemsControl itemsControl = this.Parent as ItemsControl;
				// The separator counts as an item only when the parent's item container generator
				// recognizes it as its own container. If the parent is not an ItemsControl, or the
				// separator is not its container, both IsFirstItem and IsSubsequentItem are false.
				return (itemsControl != null && itemsControl.Items.Count > 0 && itemsControl.ItemContainerGenerator.ItemFromContainer(this) != DependencyProperty.UnsetValue && itemsControl.Items[0] == this);
			}
		}

		/// <summary>
		/// Gets a value indicating if the separator is a subsequent item in the ribbon control and not the first item.
		/// </summary>
		public bool IsSubsequentItem {
			get { 
				ItemsControl itemsControl = this.Parent as ItemsControl;
				// This applies the same container check as IsFirstItem, so the two properties are
				// never both true.
				return (itemsControl != null && itemsControl.Items.Count > 0 && itemsControl.ItemContainerGenerator.ItemFromContainer(this) != DependencyProperty.UnsetValue && itemsControl.Items[0] != this);
			}
		}
		/// <summary>
		/// Creates the automation peer for this control.
		/// </summary>
		/// <returns>An automation peer.</returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			return new RibbonControlAutomationPeer(this, AutomationControlType.Separator);
		}
		/// <summary>
		/// Raises the <see cref="E:RibbonControl.ScreenTipOpening"/> event.
		/// </summary>
		/// <param name="e">The <see cref="T:System.Windows.RoutedEventArgs"/> that contains the event data.</param>
		protected override void OnScreenTipOpening(RoutedEventArgs e) {
			if (e == null)
				throw new ArgumentNullException("e");

			// Don't render anything for separators
			e.Handled = true;
		}
	}
}
