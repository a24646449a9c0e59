/*
 * Contract for a node in the change-reporter tree: navigation to a parent and to child items with
 * a view over them, expansion, selection and visited flags, typed lookups up and down the tree,
 * status-child lookup by change status, and a workspace connection.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter;

namespace ArcGIS.Desktop.Aviation.Models
{
    // The interface for all tree view items.
    internal interface IChangeReporterTreeItem
    {
        TreeItemType Type { get; }

        IChangeReporterTreeItem Parent { get; }
        ObservableCollection<IChangeReporterTreeItem> Children { get; }
        ICollectionView ChildrenView { get; }

        bool IsExpanded { get; set; }
        bool IsSelected { get; set; }
        bool IsVisited { get; set; }

        bool HasChildren { get; }

        /// <summary>
        /// Generic lookups let callers find an ancestor or child by its concrete class instead of
        /// walking Parent or Children themselves.
        /// </summary>
        T GetParent<T>() where T : class;
        bool HasParent<T>() where T : class;

        bool HasChild(TreeItemType type);
        ChangeReporterChangeStatusViewModel GetStatusChild(CR_ChangeStatus status);
        T GetChild<T>() where T : class;

        CIMWorkspaceConnection WorkspaceConnection { get; set; }
    }
}
