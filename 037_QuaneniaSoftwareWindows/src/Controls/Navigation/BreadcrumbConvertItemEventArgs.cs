using System.Collections;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Navigation {

	/// <summary>
	/// What a breadcrumb asks its owner to work out: the path text of an item, or the trail of items
	/// (from the root down) that leads to an item or a typed path.
	/// </summary>
	public enum BreadcrumbConvertItemTargetType {

		/// <summary>The path text of the item is wanted.</summary>
		Path,

		/// <summary>The trail of items is wanted.</summary>
		Trail,
	}

	/// <summary>
	/// Asks the owner of a <see cref="Breadcrumb"/> to convert between an item, its path text and its trail.
	/// </summary>
	public class BreadcrumbConvertItemEventArgs : RoutedEventArgs {

		/// <summary>
		/// Initializes a new instance of the <see cref="BreadcrumbConvertItemEventArgs"/> class.
		/// </summary>
		public BreadcrumbConvertItemEventArgs(RoutedEvent routedEvent, object source, BreadcrumbConvertItemTargetType targetType, object rootItem, object item, string path, IList trail)
		:
			base(routedEvent, source) {
			this.TargetType = targetType;
			this.RootItem = rootItem;
			this.Item = item;
			this.Path = path;
			this.Trail = trail;
		}

		/// <summary>What is wanted.</summary>
		public BreadcrumbConvertItemTargetType TargetType { get; }

		/// <summary>The first item of every trail.</summary>
		public object RootItem { get; }

		/// <summary>The item to convert, or null when a typed path is converted.</summary>
		public object Item { get; set; }

		/// <summary>The path text: given for a typed path, set by the handler when a path is wanted.</summary>
		public string Path { get; set; }

		/// <summary>The items from the root down to the item: set by the handler when a trail is wanted.</summary>
		public IList Trail { get; set; }
	}
}
