namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Provides utility methods for dealing with WPF bindings.
	/// </summary>
	internal static class BindingHelper {
		/// <summary>
		/// Creates a new <see cref="Binding"/>.
		/// </summary>
		/// <param name="source">The value of the source to bind to.</param>
		/// <param name="propertyName">The source property name.</param>
		/// <param name="mode">The <see cref="BindingMode"/>.</param>
		/// <param name="converter">The <see cref="IValueConverter"/>.</param>
		/// <param name="converterParameter">The converter parameter.</param>
		/// <returns>
		/// A new <see cref="Binding"/>.
		/// </returns>
		public static Binding CreateBinding(object source, string propertyName, BindingMode mode, IValueConverter converter, object converterParameter = null) {
			// The converter and its parameter are set only when non-null, so the binding keeps its
			// own defaults otherwise.
			Binding binding = new Binding();
			binding.Path = new PropertyPath(propertyName);
			binding.Source = source;
			binding.Mode = mode;
			if (converter != null)
				binding.Converter = converter;
			if (converterParameter != null)
				binding.ConverterParameter = converterParameter;
			return binding;
		}
	}
}
