using System.Collections.Generic;
using System.Windows;

namespace QuaneniaSoftware.Windows.Controls.Bars {

	/// <summary>A container that sizes its <see cref="IVariantSizeItem"/> items to fit the space it has.</summary>
	public interface IVariantSizeItemContainer : IOrientedElement {

		/// <summary>Gets or sets whether one or more items have overflowed the container.</summary>
		bool HasOverflowedItems { get; set; }

		/// <summary>Gets whether the container is a tool bar.</summary>
		bool IsForToolBar { get; }

		/// <summary>Gets the items, in layout order.</summary>
		IEnumerable<IVariantSizeItem> Items { get; }

		/// <summary>Gets the variants, applied in order of priority, or <see langword="null"/> for the default reduction.</summary>
		IEnumerable<IVariant> Variants { get; }

		/// <summary>Applies variant sizes that fit the available size and returns the desired size.</summary>
		Size ApplyVariantSizing(Size availableSize);
	}

	/// <summary>A variant: the size an item (named by its key) takes when the container reduces it.</summary>
	public interface IVariant {

		/// <summary>Gets the key of the item.</summary>
		string Key { get; }

		/// <summary>Gets the priority; lower values are applied first.</summary>
		int Priority { get; }

		/// <summary>Gets the size the item takes.</summary>
		VariantSize Size { get; }
	}

	/// <summary>An element whose variant layout can be invalidated.</summary>
	public interface IVariantLayoutHost {

		/// <summary>Invalidates the variant layout.</summary>
		void InvalidateVariantLayout();
	}
}
