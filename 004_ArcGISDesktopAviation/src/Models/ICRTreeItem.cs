/*
 * Contract for a change report tree node: a parent, a thread-safe child collection and its view,
 * state flags, and methods to sort, add or remove children, push child counts up the tree and find
 * a parent by name.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.Models
{
	internal interface ICRTreeItem
	{
		CIMWorkspaceConnection WorkspaceConnection { get; }
		ICRTreeItem Parent { get; }
		ICollectionView ChildrenView { get; }
		ThreadSafeObservableCollection<ICRTreeItem> Children { get; }
	
		string ItemName { get; }
		bool IsExpanded { get; }
		bool IsExpandable { get; }
		bool IsSelected { get; }
		bool IsVisited { get; }
		bool HasChildren { get; }
		void Sort();
		void UpdateChildrenCountUpTree();
		void RemoveChild(ICRTreeItem child);
		void AddChild(ICRTreeItem child);
		ICRTreeItem GetParent(string itemName);
	}
}
