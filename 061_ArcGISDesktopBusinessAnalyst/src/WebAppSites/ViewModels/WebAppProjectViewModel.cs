/*
 * A named, categorised project node that can hold child projects, forming a tree.
 */
using System.Collections.ObjectModel;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.ViewModels
{
	internal class WebAppProjectViewModel : DefaultViewModelBase
	{
		public WebAppProjectViewModel(string id, string name, string category, ObservableCollection<WebAppProjectViewModel> items = null)
		{
			Name = name;
			// A null id is stored as an empty string.
			Id = id ?? string.Empty;
			Category = category;
			Items = items;
		}

		public string Name { get; }
		public string Id { get; }
		public string Category { get; }
		public ObservableCollection<WebAppProjectViewModel> Items { get; set; }

		/// <summary>
		/// Controls that show the object as text display its Name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
