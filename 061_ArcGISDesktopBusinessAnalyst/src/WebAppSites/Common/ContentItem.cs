using System;
using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.Common.MVVM.ViewModels;
using ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Models;

namespace ArcGIS.Desktop.BusinessAnalyst.WebAppSites.Common
{
	/// <summary>
	/// Base of the Web App sites tree's nodes (a site is one): what the node shows of its feature and the
	/// check state that it hands up to its parent node. Written from SiteViewModel.
	/// </summary>
	internal abstract class ContentItem : DefaultViewModelBase, IContentItem
	{
		protected ContentItem(string name, LayerType layerType)
		{
			Name = name;
			LayerType = layerType;
		}

		public string Name { get; }

		public LayerType LayerType { get; }

		public long Id { get; protected set; }

		public Guid GlobalId { get; protected set; }

		public int ParentId { get; protected set; }

		public DateTime Modified { get; protected set; }

		public string Url { get; protected set; }

		public bool IsVisible { get; protected set; }

		public string Symbol { get; protected set; }

		public string Description { get; protected set; }

		public bool HasItems { get; protected set; }

		public IEnumerable<RelationshipProperties> RelatedTables { get; protected set; }

		/// <summary>The node that holds this one; its check state follows its children.</summary>
		public ContentItem Parent { get; set; }

		public abstract bool IsExpanded { get; set; }

		public abstract bool IsEnabled { get; set; }

		public abstract bool? IsChecked { get; set; }

		public abstract void AddNodes(IEnumerable<IContentItem> treeNodes);

		/// <summary>Tells the parent node that a child's check state changed.</summary>
		protected void NotifyParentItem()
		{
			Parent?.NotifyPropertyChanged(nameof(IsChecked));
		}
	}
}
