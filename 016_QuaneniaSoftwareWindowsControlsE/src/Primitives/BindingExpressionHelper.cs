namespace QuaneniaSoftware.Windows.Controls.Editors.Primitives {
	using System.Windows;
	using System.Windows.Data;

	/// <summary>
	/// Provides an evaluator for WPF bindings to indicate whether they produce valid output.
	/// </summary>
	internal class BindingExpressionHelper : FrameworkElement {
		public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(BindingExpressionHelper), null);

		/// <summary>
		/// Returns the value of the specified binding based on the specified data context.
		/// </summary>
		/// <param name="binding">The binding.</param>
		/// <param name="dataContext">The data context.</param>
		/// <returns>The value of the specified binding.</returns>
		public object GetBindingValue(BindingBase binding, object dataContext) {
			// This element is reused, so the binding and any data context it got are cleared in
			// the finally block, even when evaluation throws.
			try {
				// A null context keeps whatever data context the element already inherits.
				if (dataContext != null)
					this.DataContext = dataContext;

				BindingOperations.SetBinding(this, BindingExpressionHelper.ValueProperty, binding);

				return this.GetValue(BindingExpressionHelper.ValueProperty);
			}
			finally {
				this.ClearValue(BindingExpressionHelper.ValueProperty);

				if (dataContext != null)
					this.ClearValue(FrameworkElement.DataContextProperty);
			}
		}
	}
}
