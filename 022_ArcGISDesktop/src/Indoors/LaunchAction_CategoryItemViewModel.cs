/*
 * Wraps one IndoorsCategory as a node of the launch action's category tree, recording the group it
 * belongs to and whether the category is disconnected.
 */
using System.Collections.ObjectModel;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Indoors;

namespace ArcGIS.Desktop.Indoors
{
	// Define a TreeViewItem for the "Category" subItem
	internal class LaunchAction_CategoryItemViewModel : LaunchActionCategory_TreeViewItemViewModel
	{
		internal IndoorsCategory Category { get; private set; } = null;
		private bool _isInvalid = false;
		private string _groupID = string.Empty;
		private string _groupName = string.Empty;
		/// <summary>
		/// These properties raise change notifications through SetProperty, so bound views follow
		/// later edits.
		/// </summary>
		public string GroupID { get { return _groupID; } set { SetProperty(ref _groupID, value, () => GroupID); } }
		public string GroupName { get { return _groupName; } set { SetProperty(ref _groupName, value, () => GroupName); } }
		public bool IsInvalid { get { return _isInvalid; } set { SetProperty(ref _isInvalid, value, () => IsInvalid); } }

		public LaunchAction_CategoryItemViewModel(LaunchActionViewModel treeVM,
			LaunchActionCategory_TreeViewItemViewModel parentVM,
			IndoorsCategory indoorCategory, string groupId, string groupName) : base(treeVM, parentVM)
		{
			// indoorCategory must not be null, because its Name, Id and Disconnected flag are read
			// here.
			Category = indoorCategory;
			GroupID = groupId;
			GroupName = groupName;
			Header = indoorCategory.Name;
			Id = indoorCategory.Id.ToString();
			// A disconnected category is flagged as invalid when the node is built.
			IsInvalid = indoorCategory.Disconnected;
			// The empty Children collection leaves this node with nothing beneath it.
			Children = new ObservableCollection<TreeViewItemViewModel>();
		}
	}
}
