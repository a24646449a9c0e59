using System;
using System.Collections;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// A network attribute as a travel attributes tab shows it: its name and its units, which the
	/// mode category converters read for the icon and the tooltip.
	/// </summary>
	public abstract class NetworkAttributeViewModelBase : ViewModelBase
	{
		public abstract string Name { get; set; }

		public abstract NetworkAttributeUnitsDescriptor NetworkAttributeUnitsDescriptor { get; set; }

		/// <summary>The order the attribute grids start from: by name, ignoring case.</summary>
		public static IComparer DefaultSortComparer { get; } = new NameComparer();

		private sealed class NameComparer : IComparer
		{
			public int Compare(object x, object y) =>
				StringComparer.CurrentCultureIgnoreCase.Compare((x as NetworkAttributeViewModelBase)?.Name, (y as NetworkAttributeViewModelBase)?.Name);
		}
	}
}
