using System;
using System.Collections.Specialized;
using System.Windows;
using System.Collections.Generic;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Products.Ribbon;
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Customization
{
	/// <summary>
	/// One entry in the quick-access toolbar customization list: a tab or the application menu,
	/// plus the controls it offers.
	/// </summary>
	public class RibbonControlCustomizationCategory : DependencyObject
	{
		public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlCustomizationCategory), new FrameworkPropertyMetadata(null));
		public string Label
		{
			get
			{
				return ((string)this.GetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlCustomizationCategory.LabelProperty));
			}
			set
			{
				this.SetValue(QuaneniaSoftware.Windows.Controls.Ribbon.Customization.RibbonControlCustomizationCategory.LabelProperty, value);
			}
		}
		private UIElement sourceLocation;
		/// <summary>
		/// A null source location is accepted and yields a category with no label and no controls
		/// beyond the separator; any other type that is not a Tab, ApplicationMenu or Backstage
		/// throws.
		/// </summary>
		public RibbonControlCustomizationCategory(UIElement sourceLocation)
		{
			this.sourceLocation = sourceLocation;
			if ((sourceLocation as Tab) != null)
			{
				string prefix = string.Empty;
				ContextualTabGroup parent = ((Tab)sourceLocation).Parent as ContextualTabGroup;
				// Contextual tabs are prefixed with their group label, so a tab "Format" in group
				// "Table Tools" reads "Table Tools | Format" followed by the tab text.
				if (parent != null)
					prefix = parent.Label + " | ";
				this.Label = prefix + ((Tab)sourceLocation).Label + " " + SR.GetString(SRName.UICustomizeQatTabText);
			}
			else if (sourceLocation is ApplicationMenu || sourceLocation is Backstage)
				this.Label = SR.GetString(SRName.UICustomizeQatApplicationMenuText);
			else if (sourceLocation != null)
				throw new ArgumentException("The source location must be either an ApplicationMenu, Backstage, or a Tab.", "sourceLocation");
		}
		/// <summary>
		/// Walks the logical tree depth first; only controls that can be cloned to the toolbar and
		/// have a label are listed, but the walk always continues into every child.
		/// </summary>
		private void GetControlsRecursive(DependencyObject source, List<RibbonControlReference> items, StringCollection ids)
		{
			foreach (object child in LogicalTreeHelper.GetChildren(source))
			{
				DependencyObject obj = child as DependencyObject;
				if (obj != null)
				{
					UIElement c = obj as UIElement;
					if ((c != null) && CloneService.GetCanCloneToQuickAccessToolBar(obj) && (RibbonControlService.GetLabel(obj) != null))
					{
						bool idExists = false;
						string id = RibbonControlService.GetId(obj);
						if (id != null)
						{
							// An id seen before only suppresses the control when an already listed
							// control has the same id and the same exact type; a different type
							// with the same id is still listed.
							if (ids.Contains(id))
							{
								foreach (RibbonControlReference item in items)
								{
									if ((RibbonControlService.GetId(item.Control) == id) && (item.Control.GetType() == obj.GetType()))
									{
										idExists = true;
										break;
									}
								}
							}
							else
								ids.Add(id);
						}
						if (!idExists)
							items.Add(new RibbonControlReference(c));
					}

					// Recursion happens even for controls that were added, so nested items inside
					// a listed control are offered too.
					this.GetControlsRecursive(obj, items, ids);
				}
			}
		}
		/// <summary>
		/// Disposes clones in the list that did not end up on the toolbar; controls still on the
		/// toolbar are left alone. A null list does nothing.
		/// </summary>
		public static void DisposeUnusedClones(Ribbon ribbon, DeferrableObservableCollection<RibbonControlReference> items)
		{
			if (ribbon == null)
				throw new ArgumentNullException("ribbon");

			if (items != null)
			{
				foreach (RibbonControlReference item in items)
				{
					if (!ribbon.QuickAccessToolBarItems.Contains(item.Control))
						CloneService.DisposeClone(item.Control);
				}
			}
		}
		/// <summary>
		/// Order is the application menu first, then regular tabs, then tabs from each contextual
		/// group; non-Tab items in a group are skipped.
		/// </summary>
		public static DeferrableObservableCollection<RibbonControlCustomizationCategory> GetCategories(Ribbon ribbon)
		{
			if (ribbon == null)
				throw new ArgumentNullException("ribbon");

			DeferrableObservableCollection<RibbonControlCustomizationCategory> categories = new DeferrableObservableCollection<RibbonControlCustomizationCategory>();
			
			if (ribbon.ApplicationMenu != null)
				categories.Add(new RibbonControlCustomizationCategory(ribbon.ApplicationMenu));

			foreach (Tab tab in ribbon.Tabs)
				categories.Add(new RibbonControlCustomizationCategory(tab));

			foreach (ContextualTabGroup group in ribbon.ContextualTabGroups)
			{
				foreach (object obj in group.Items)
				{
					Tab tab = obj as Tab;
					if (tab != null)
						categories.Add(new RibbonControlCustomizationCategory(tab));
				}
			}

			return categories;
		}

		/// <summary>
		/// Returns a collection of <see cref="RibbonControlReference"/> items that are controls that may be added to the QAT.
		/// </summary>
		/// <returns>A collection of <see cref="RibbonControlReference"/> items that are controls that may be added to the QAT.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
		public virtual DeferrableObservableCollection<RibbonControlReference> GetControls()
		{
			List<RibbonControlReference> tempList = new List<RibbonControlReference>();

			// The separator is added before sorting, so it is sorted by its label along with the
			// rest rather than kept first.
			tempList.Add(new RibbonControlReference(new Separator()));

			if (this.sourceLocation != null)
				this.GetControlsRecursive(this.sourceLocation, tempList, new StringCollection());

			// Sort uses RibbonControlReference's case-insensitive label comparison in the current
			// culture.
			tempList.Sort();

			DeferrableObservableCollection<RibbonControlReference> ret = new DeferrableObservableCollection<RibbonControlReference>();
			foreach (RibbonControlReference item in tempList)
				ret.Add(item);

			return ret;
		}

		/// <summary>
		/// Returns a collection of <see cref="RibbonControlReference"/> items that are controls currently contained in the <see cref="Ribbon" />'s <see cref="Ribbon.QuickAccessToolBarItems" /> collection.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/>.</param>
		/// <returns>A collection of <see cref="RibbonControlReference"/> items that are controls currently contained in the <see cref="Ribbon" />'s <see cref="Ribbon.QuickAccessToolBarItems" /> collection.</returns>
		public static DeferrableObservableCollection<RibbonControlReference> GetQuickAccessToolBarItems(Ribbon ribbon)
		{
			if (ribbon == null)
				throw new ArgumentNullException("ribbon");

			DeferrableObservableCollection<RibbonControlReference> items = new DeferrableObservableCollection<RibbonControlReference>();

			foreach (UIElement item in ribbon.QuickAccessToolBarItems)
				items.Add(new RibbonControlReference(item));

			return items;
		}

		/// <summary>
		/// Sets the <see cref="Ribbon.QuickAccessToolBarItems"/> collection to contain the items specified.
		/// Any previous items in the collection that are not in the new list are disposed.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon"/>.</param>
		/// <param name="items">The collection of items to set in the <see cref="Ribbon.QuickAccessToolBarItems"/> collection.  This value may be null to remove all items.</param>
		public static void SetQuickAccessToolBarItems(Ribbon ribbon, DeferrableObservableCollection<RibbonControlReference> items)
		{
			if (ribbon == null)
				throw new ArgumentNullException("ribbon");

			// Updates are deferred so the clear and refill raise change notification as one batch;
			// the finally block ends the update even if disposal or add throws.
			ribbon.QuickAccessToolBarItems.BeginUpdate();
			try
			{
				// Removes from the end so that indexes of items not yet visited stay valid.
				for (int index = ribbon.QuickAccessToolBarItems.Count - 1; index >= 0; index--)
				{
					// Current toolbar items are disposed unless they also appear in the new list.
					bool kept = false;
					if (items != null)
					{
						foreach (RibbonControlReference item in items)
						{
							if (item.Control == ribbon.QuickAccessToolBarItems[index])
							{
								kept = true;
								break;
							}
						}
					}
					if (!kept)
						CloneService.DisposeClone(ribbon.QuickAccessToolBarItems[index]);
					ribbon.QuickAccessToolBarItems.RemoveAt(index);
				}

				if (items != null)
				{
					foreach (RibbonControlReference item in items)
						ribbon.QuickAccessToolBarItems.Add(item.Control);
				}
			}
			finally
			{
				ribbon.QuickAccessToolBarItems.EndUpdate();
			}
		}
	}
}
