using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.UI {

	/// <summary>
	/// Routed event data that carries a dependency object, which handlers may replace.
	/// </summary>
	public class DependencyObjectItemRoutedEventArgs : RoutedEventArgs {

		/// <summary>Initializes the data with an item.</summary>
		public DependencyObjectItemRoutedEventArgs(DependencyObject item) {
			this.Item = item;
		}

		/// <summary>Gets or sets the item.</summary>
		public DependencyObject Item { get; set; }
	}
}
