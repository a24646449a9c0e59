/*
 * Builds the table of contents entry that stands for provenance grouped by property. It reuses the
 * type node behavior but shows itself only in the Provenance view and only while the TOC is not
 * blocked. Searching, clearing a search, TOC change events and count updates all end by
 * recomputing that visibility, and the entry offers no context menu.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class KnowledgeGraphTreeProvenanceByPropertyViewModel : KnowledgeGraphTreeTypeViewModel
	{
		public override string TempDisplayName { get; set; } = string.Empty;

		public override bool IsEditingName { get; set; }

		/// <summary>
		/// The folder node this entry sits under; a search match expands it and its parent.
		/// </summary>
		private KnowledgeGraphTreeNodeViewModel _parent;

		public List<string> ProvenancePropertyNames { get; internal set; }

		public KnowledgeGraphTreeProvenanceByPropertyViewModel(TOCControlViewModel tocVM, ITreeViewRootNode root, KnowledgeGraphTreeNodeViewModel parent, bool lazyLoadChildren = true)
		  : base(tocVM, root, parent, lazyLoadChildren)
		{
			_parent = parent;
			TocElementType = KnowledgeGraphTocElementType.Type;

			var helper = new CollectionBindingHelper();
			helper.EnableCollectionSynchronization(_children, _vmLock);
		}

		internal override void UpdateVisibilityAndIsBlocked()
		{
			IsVisible = ParentTocVM.SelectedTocViewType == KnowledgeGraphTOCType.Provenance 
				&& !ParentTocVM.TocBlocked;
			IsBroken = ParentTocVM.TocBlocked;
		}

		public override void ApplySearch(string text)
		{
			// Culture-aware, case-insensitive substring test on Name; an empty search text matches
			// every entry, because IndexOf returns 0 for an empty value.
			bool match = (s_culture.CompareInfo.IndexOf(this.Name, text, CompareOptions.IgnoreCase) >= 0);
			// Since & binds tighter than &&, this reads (Provenance view & match) && not blocked.
			IsVisible = (ParentTocVM.SelectedTocViewType == KnowledgeGraphTOCType.Provenance) 
				& match
				&& !ParentTocVM.TocBlocked;

			// A match expands and shows the parent folder and expands the folder's own parent, so
			// the hit can be seen.
			if (IsVisible)
			{
				_parent.IsExpanded = true;
				_parent.IsVisible = true;
				_parent.Parent.IsExpanded = true;
			}
		}

		public override void ClearSearch()
		{
			UpdateVisibilityAndIsBlocked();
		}

		internal override void TocVM_TocChanged(object sender, System.EventArgs e)
		{
			UpdateVisibilityAndIsBlocked();
		}

		public override void UpdateCountAndVisibility(long count)
		{
			// The base update runs first and visibility is then recomputed, so the Provenance-only
			// rule decides the result.
			base.UpdateCountAndVisibility(count);

			UpdateVisibilityAndIsBlocked();
		}

		protected override ContextMenu GetContextMenu()
		{
			// Returning null gives this entry no context menu.
			return null;
		}
	}
}
