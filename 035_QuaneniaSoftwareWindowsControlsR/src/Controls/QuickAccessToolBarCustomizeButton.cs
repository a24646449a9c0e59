/*
 * Defines the quick access tool bar's customize popup button; its static constructor only
 * overrides type-level defaults, and QuickAccessToolBar fills this button's popup from the
 * ribbon's context menu items when a popup opens from this type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls {
	/// <summary>
	/// Represents a <see cref="PopupButton"/> for a <see cref="QuickAccessToolBar"/> used to customize that tool bar.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class QuickAccessToolBarCustomizeButton : PopupButton {

		/// <summary>
		/// Initializes the <see cref="QuickAccessToolBarCustomizeButton"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is required to specify run-time based default dependency property metadata.")]
		static QuickAccessToolBarCustomizeButton() {
			// Keys the default style to this type, so themes apply its own style rather than
			// PopupButton's.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(QuickAccessToolBarCustomizeButton), new FrameworkPropertyMetadata(typeof(QuickAccessToolBarCustomizeButton)));
			// Gives every instance this control context unless a local value is set.
			RibbonControlService.ContextProperty.OverrideMetadata(typeof(QuickAccessToolBarCustomizeButton), new FrameworkPropertyMetadata(ControlContext.QuickAccessToolBarCustomizeButton));
			CloneService.CanCloneToQuickAccessToolBarProperty.OverrideMetadata(typeof(QuickAccessToolBarCustomizeButton), new FrameworkPropertyMetadata(false));
		}
	}
}
