using System.Windows;
using System.Windows.Controls;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// The hint an empty text or combo box shows, and the template that shows it.
	/// </summary>
	public static class HintProperties {

		/// <summary>Identifies the Hint attached property.</summary>
		public static readonly DependencyProperty HintProperty = DependencyProperty.RegisterAttached("Hint", typeof(object), typeof(HintProperties), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the HintTemplate attached property.</summary>
		public static readonly DependencyProperty HintTemplateProperty = DependencyProperty.RegisterAttached("HintTemplate", typeof(DataTemplate), typeof(HintProperties), new FrameworkPropertyMetadata(null));

		/// <summary>Identifies the HintTemplateSelector attached property.</summary>
		public static readonly DependencyProperty HintTemplateSelectorProperty = DependencyProperty.RegisterAttached("HintTemplateSelector", typeof(DataTemplateSelector), typeof(HintProperties), new FrameworkPropertyMetadata(null));
	}
}
