using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {

	public abstract partial class ButtonBase {

		/// <summary>
		/// Looks the button's style up again after its context or size changed: a designer keeps the style it found
		/// first, so a style that depends on the context is looked up afresh unless one is set on the button itself.
		/// </summary>
		internal void UpdateStyleForVisualStudioBug() {
			if (DependencyPropertyHelper.GetValueSource(this, FrameworkElement.StyleProperty).BaseValueSource == BaseValueSource.Local)
				return;
			this.InvalidateProperty(FrameworkElement.StyleProperty);
		}
	}
}
