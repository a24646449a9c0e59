namespace QuaneniaSoftware.Windows.Controls
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using QuaneniaSoftware.Windows.Extensions;

	/// <summary>
	/// Selects a <see cref="DataTemplate"/> for an <see cref="Avatar"/> according to defined rules.
	/// </summary>
	public class AvatarTemplateSelector : DataTemplateSelector {
		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> to use when the content is an <see cref="ImageSource"/>.
		/// </summary>
		/// <value>The <see cref="DataTemplate"/> to use when the content is an <see cref="ImageSource"/>.</value>
		public DataTemplate? ImageTemplate { get; set; }

		/// <summary>
		/// When overridden in a derived class, returns a <see cref="DataTemplate"/> based on custom logic.
		/// </summary>
		/// <param name="item">The data object for which to select the template.</param>
		/// <param name="container">The data-bound object.</param>
		/// <returns>
		/// Returns a <see cref="DataTemplate"/> or <see langword="null"/>.
		/// </returns>
		public override DataTemplate? SelectTemplate(object? item, DependencyObject? container)
			=> item switch {
				string title => this.StringTemplate,
				ImageSource initials => this.ImageTemplate,
				_ => null
			};

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> to use when the content is a <see cref="string"/>.
		/// </summary>
		/// <value>The <see cref="DataTemplate"/> to use when the content is a <see cref="string"/>.</value>
		public DataTemplate? StringTemplate { get; set; }
	}
}
