namespace QuaneniaSoftware.Windows.Controls
{
	using System.Windows;
	using System.Windows.Controls;

	/// <summary>
	/// Selects a <see cref="DataTemplate"/> for a <see cref="Badge"/> according to defined rules.
	/// </summary>
	public class BadgeTemplateSelector : DataTemplateSelector {
		/// <summary>
		/// When overridden in a derived class, returns a <see cref="DataTemplate"/> based on custom logic.
		/// </summary>
		/// <param name="item">The data object for which to select the template.</param>
		/// <param name="container">The data-bound object.</param>
		/// <returns>
		/// Returns a <see cref="DataTemplate"/> or <see langword="null"/>.
		/// </returns>
		public override DataTemplate? SelectTemplate(object item, DependencyObject container) {
			// Only string content gets StringTemplate; any other item, including null, returns
			// null so the default content presentation is used.
			var template =
				(item is string title)
					? this.StringTemplate
					: null;
			return template;
		}

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> to use when the content is a <see cref="string"/>.
		/// </summary>
		/// <value>The <see cref="DataTemplate"/> to use when the content is a <see cref="string"/>.</value>
		public DataTemplate? StringTemplate { get; set; }
	}
}
