using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Catalog.Dialogs;
using System.Linq;
using System.Windows;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Shared base for sub pages listing evaluated network attributes such as costs and
	/// restrictions.
	/// </summary>
	internal abstract class TravelAttributesEvaluatedAttributesSubPageBase : TravelAttributesMultipleItemsSubPageBase
	{
		protected TravelAttributesEvaluatedAttributesSubPageBase(TravelAttributesSubPageType subPageType, TravelAttributesPropertyPage parentPage, string helpTopicID) :
			base(subPageType, parentPage, helpTopicID)
		{
		}

		#region For initialize 
		/// <summary>
		/// Selects the given item, or the first one when none is given, then refreshes the page for
		/// that selection.
		/// </summary>
		internal virtual void NavigateInitialize(EvaluatedNetworkAttributeViewModel navigateItem = null)
		{
			// #4870344 - 'test mode' guard from base method added and try / catch for these fixes because these methods can actually force disposed errors if the way the user
			// switches between item catalog, network dataset, and network dataset attributes page means this can get called after the attributes page has been disposed
			try
			{
				// Navigation is skipped in test mode; the catch swallows errors from running after
				// the page has been disposed.
				if (FrameworkApplication.TestMode)
					return;

				if (navigateItem == null)
				{
					ItemsView?.MoveCurrentToFirst();
				}
				else
				{
					ItemsView?.MoveCurrentTo(navigateItem);
				}

				NavigateItemRefresh();
			}
			catch
			{ }
		}

		internal void NavigateTo(EvaluatedNetworkAttributeViewModel navigateItem = null)
		{
			try
			{
				if (FrameworkApplication.TestMode)
					return;

				// When a new item is added we need to resort before moving to it.
				ItemsView?.Refresh();
				ItemsView?.MoveCurrentTo(navigateItem);

				NavigateItemRefresh();
			}
			catch
			{ }
		}
		#endregion For initialize 

		#region Create (commands)

		public override void CreateNewAsCurrentItem()
		{
			var newItem = ParentPage.CreateNewNetworkAttribute(SubPageType);
			NavigateInitialize(newItem);
		}

		/// <summary>
		/// Relies on the parent page making the new attribute the current item; returns null when
		/// there is no view.
		/// </summary>
		public override ViewModelBase CreateNewItem()
		{
			ParentPage.CreateNewNetworkAttribute(SubPageType);
			return ItemsView?.CurrentItem as ViewModelBase;
		}

		#endregion Create (commands)

		#region Delete
		/// <summary>
		/// Deletion needs an evaluated attribute with at least one travel mode name and no
		/// attributes depending on it.
		/// </summary>
		public virtual bool CanDeleteCurrent
		{
			get
			{
				if (FrameworkApplication.TestMode)
					return false;

				var evalCurrent = ItemsView.CurrentItem as EvaluatedNetworkAttributeViewModel;
				var current = evalCurrent;
				return evalCurrent != null &&
					current.TravelModeNames.Any() && // #4870335 - delete is enabled, but the travel model is empty so the code doesn't raise the "do you want to delete it?" dialog. This stops the issue
													 // #4873315 - attributes that other attributes depend on cannot be deleted
					!current.DependsOnAttributeNames.Any();
			}
		}
		#endregion Delete

		#region Rename
		public override void RenameCurrentItem()
		{
			// Renaming only puts the current item's name into edit mode; the edit itself happens
			// in the item.
			if (!CanRenameCurrentItem) return;

			var currentItem = ItemsView?.CurrentItem as EvaluatedNetworkAttributeViewModel;
			if (currentItem != null)
				currentItem.IsEditFocused = true;
		}
		#endregion Rename

		internal override void NavigateItemRefresh()
		{
			EvaluatedNetworkAttributeViewModel itemView = ItemsView?.CurrentItem as EvaluatedNetworkAttributeViewModel;
			// Key fields count as used when either the travel mode or the evaluator usage
			// description is non-empty.
			var usesKeyFields = !string.IsNullOrEmpty(itemView?.TravelModeAssignmentsUsageDescription) || !string.IsNullOrEmpty(itemView?.EvaluatorAssignmentsUsageDescription);
			this.NavigateItemRefreshT<EvaluatedNetworkAttributeViewModel>(usesKeyFields);
		}
	}
}
