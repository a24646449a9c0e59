/*
 * Defines the popup button that holds the quick access tool bar's overflowed items; like the
 * customize button, its static constructor only overrides type-level defaults, here with its own
 * style key and control context.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Represents a <see cref="PopupButton"/> for a <see cref="QuickAccessToolBar"/> that contains overflow items.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class QuickAccessToolBarOverflowButton : PopupButton {

		/// <summary>
		/// Initializes the <see cref="QuickAccessToolBarOverflowButton"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is required to specify run-time based default dependency property metadata.")]
		static QuickAccessToolBarOverflowButton() {
			// Without this override the button would take PopupButton's default style key and
			// template.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(QuickAccessToolBarOverflowButton), new FrameworkPropertyMetadata(typeof(QuickAccessToolBarOverflowButton)));
			// Sets a context value distinct from the customize button's, as a default that a local
			// value on an instance still overrides.
			RibbonControlService.ContextProperty.OverrideMetadata(typeof(QuickAccessToolBarOverflowButton), new FrameworkPropertyMetadata(ControlContext.QuickAccessToolBarOverflowButton));
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(QuickAccessToolBarOverflowButton), new FrameworkPropertyMetadata(false));
		}

	}
}
