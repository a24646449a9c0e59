using System.ComponentModel;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using QuaneniaSoftware.Windows.Controls.Bars.Automation.Peers;

#pragma warning disable 1591 // Ignore missing XML comment warnings

namespace QuaneniaSoftware.Windows.Controls.Bars {
	/// <summary>Represents the separator that occurs below the header of a <see cref="RibbonBackstage"/> window control.</summary>
	[ToolboxItem(false)]
	public class RibbonBackstageHeaderSeparator : Separator {

		// The XxxxProperty public DependencyProperty fields

		/// <summary>
		/// Identifies the <see cref="HeaderAlignment"/> dependency property.
		/// </summary>
		/// <value>The identifier for the <see cref="HeaderAlignment"/> dependency property.</value>
		public static readonly DependencyProperty HeaderAlignmentProperty = RibbonBackstage.HeaderAlignmentProperty.AddOwner(typeof(RibbonBackstageHeaderSeparator));

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonBackstageHeaderSeparator"/> class.
		/// </summary>
		public RibbonBackstageHeaderSeparator() : base() {
			// Needed so the theme style keyed to this type is applied instead of the base
			// Separator style.
			this.DefaultStyleKey = typeof(RibbonBackstageHeaderSeparator);
		}

		/// <summary>
		/// Gets or sets where this <see cref="RibbonBackstageHeaderSeparator"/> is located on its parent <see cref="RibbonBackstage"/> window.
		/// </summary>
		/// <value>A <see cref="RibbonBackstageHeaderAlignment"/> indicating where this <see cref="RibbonBackstageHeaderSeparator"/> is located.</value>
		/// <remarks>The default value is <see cref="RibbonBackstageHeaderAlignment.Left"/>.  This value should never need to be changed at runtime.</remarks>
		public RibbonBackstageHeaderAlignment HeaderAlignment {
			get { return (RibbonBackstageHeaderAlignment)GetValue(HeaderAlignmentProperty); }
			set { SetValue(HeaderAlignmentProperty, value); }
		}

		/// <summary>
		/// Provides class handling for the <see cref='E:UIElement.CreateAutomationPeer' /> routed event that occurs when <see cref='M:UIElement.OnCreateAutomationPeer' /> is invoked.
		/// </summary>
		/// <returns>
		/// The automation peer for this instance of
		/// <see cref='RibbonBackstageHeaderSeparator'/>
		/// .
		/// </returns>
		protected override AutomationPeer OnCreateAutomationPeer() {
			// Supplies a type-specific automation peer so UI automation reports this separator
			// distinctly from a plain Separator.
			return new RibbonBackstageHeaderSeparatorAutomationPeer(this);
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>
		/// A string that represents the current object.
		/// </returns>
		public override string ToString() {
			// Returns the type name instead of the base Separator text; the fallback keeps the
			// result non-null.
			return this.GetType().FullName ?? string.Empty;
		}

	}

}
