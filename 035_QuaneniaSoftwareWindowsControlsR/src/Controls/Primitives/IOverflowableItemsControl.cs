using System.Collections.Specialized;

namespace QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives {
	/// <summary>
	/// Specifies that an items control should provide customized behavior to split visible items from overflowed items.
	/// </summary>
	public interface IOverflowableItemsControl {

		/// <summary>
		/// Gets an <see cref="INotifyCollectionChanged"/> instance that represents the overflowed items.
		/// </summary>
		INotifyCollectionChanged OverflowedItems { get; }

		/// <summary>
		/// Gets an <see cref="INotifyCollectionChanged"/> instance that represents the visible items.
		/// </summary>
		INotifyCollectionChanged VisibleItems { get; }
	}
}
