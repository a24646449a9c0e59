using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.Sharing
{
	/// <summary>
	/// One category of a portal's category schema as the sharing pane shows it: a node of a tree that
	/// knows its parent and holds its sub-categories (SharingUtilities.GetCategorySchemaItems builds it).
	/// </summary>
	internal class TagItem
	{
		internal TagItem(string title, TagItem parent)
		{
			Title = title;
			Parent = parent;
		}

		public string Title { get; }

		public TagItem Parent { get; }

		public bool IsExpanded { get; set; }

		public ObservableCollection<TagItem> Children { get; } = new ObservableCollection<TagItem>();
	}
}
