using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives
{
	/// <summary>
	/// Provides a surface on which content can be displayed.
	/// </summary>
	[ToolboxItem(false)]
	public class PopupContentPresenter : ContentPresenter
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static PopupContentPresenter()
		{
			// Optimize properties
			Control.IsTabStopProperty.OverrideMetadata(typeof(PopupContentPresenter), new FrameworkPropertyMetadata(false));
			// Cycle wraps arrow-key and Tab navigation inside the popup content instead of leaving
			// it at either end.
			KeyboardNavigation.DirectionalNavigationProperty.OverrideMetadata(typeof(PopupContentPresenter), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
			KeyboardNavigation.TabNavigationProperty.OverrideMetadata(typeof(PopupContentPresenter), new FrameworkPropertyMetadata(KeyboardNavigationMode.Cycle));
			// Focusable, but with IsTabStop false it is skipped by Tab while still able to hold
			// keyboard focus.
			UIElement.FocusableProperty.OverrideMetadata(typeof(PopupContentPresenter), new FrameworkPropertyMetadata(true));
			RenderOptions.ClearTypeHintProperty.OverrideMetadata(typeof(PopupContentPresenter), new FrameworkPropertyMetadata(ClearTypeHint.Enabled));
		}

		/// <summary>
		/// Measures the size in layout required for child elements and determines a size for this element. 
		/// </summary>
		/// <param name="constraint">The maximum size that the method can return.</param>
		/// <returns>
		/// A <see cref="T:System.Windows.Size" />.
		/// </returns>
		protected override Size MeasureOverride(Size constraint)
		{
			// Width comes from the nearest PopupScrollViewer's MeasureConstraint, whatever width
			// was offered, so content matches the scroll area. Height is untouched. Without such
			// an ancestor the constraint is used as given.
			var popupScrollViewer = (PopupScrollViewer)QuaneniaSoftware.Windows.Media.VisualTreeHelperExtended.GetAncestor(this, typeof(PopupScrollViewer));
			if (popupScrollViewer != null)
				constraint.Width = popupScrollViewer.MeasureConstraint.Width;

			return base.MeasureOverride(constraint);
		}
	
		/// <summary>
		/// Raises the KeyDown event.
		/// </summary>
		/// <param name="e">A <see cref="T:System.Windows.Input.KeyEventArgs" /> that contains event data.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Shared key handling runs before the base ContentPresenter sees the event.
			ScrollViewerItemsPresenter.ProcessKeyDown(this, e);

			base.OnKeyDown(e);
		}
	}
}
