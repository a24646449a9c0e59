using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// A property change of an item that a view model holds (a travel mode's attribute, a page's
	/// assignment), passed on under the name of the view model's property that holds the item.
	/// </summary>
	public class NestedPropertyChangedEventArgs : PropertyChangedEventArgs
	{
		public NestedPropertyChangedEventArgs(string propertyName, object innerSource, string innerPropertyName)
			: base(propertyName)
		{
			InnerSource = innerSource;
			InnerPropertyName = innerPropertyName;
		}

		/// <summary>The held item whose property changed.</summary>
		public object InnerSource { get; }

		/// <summary>The name of the held item's property that changed (or of the change to the collection).</summary>
		public string InnerPropertyName { get; }
	}
}
