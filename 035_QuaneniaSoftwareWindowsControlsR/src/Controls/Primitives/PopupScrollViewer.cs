using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Media.Animation;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>
	/// Provides a scrolling area that can contain other visible elements.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
	public class PopupScrollViewer : ScrollViewer {

		/// <summary>
		/// This holds the constraint from the most recent measure pass and is readable through
		/// MeasureConstraint.
		/// </summary>
		private Size measureConstraint;

		/// <summary>
		/// Initializes the <see cref="PopupScrollViewer"/> class.
		/// </summary>
		[SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification = "A static constructor is required to specify run-time based default dependency property metadata.")]
		static PopupScrollViewer() {
			// The scroll area is not a focus stop, so keyboard focus goes to the popup's content.
			UIElement.FocusableProperty.OverrideMetadata(typeof(PopupScrollViewer), new FrameworkPropertyMetadata(false));
		}

		/// <summary>
		/// Gets the constraint used for the most recent measurement.
		/// </summary>
		internal Size MeasureConstraint {
			get { return measureConstraint; }
		}

		/// <summary>
		/// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement"/> derived class.
		/// </summary>
		/// <param name="constraint">The available size that parent elements can give to child elements.</param>
		/// <returns>
		/// The size that this element determines it needs during layout, based on its calculations of child element sizes.
		/// </returns>
		protected override Size MeasureOverride(Size constraint) {
			// The constraint is recorded before measuring so that content measuring inside this
			// pass can read the current value.
			measureConstraint = constraint;

			FrameworkElement content = this.Content as FrameworkElement;
			// WPF skips measuring a child whose measure is still valid. Invalidating it forces the
			// content to remeasure against every new popup constraint, even when the constraint
			// has not changed.
			if ((content != null) && (content.IsMeasureValid))
				content.InvalidateMeasure();

			return base.MeasureOverride(constraint);
		}

	}
}
