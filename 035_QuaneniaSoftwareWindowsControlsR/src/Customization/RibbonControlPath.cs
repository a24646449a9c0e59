/*
 * Records how to reach a control in a Ribbon's logical tree and finds that control again later.
 * GetPath walks up from a target through its logical parents until it reaches the Ribbon,
 * inserting one RibbonControlPathItem per ancestor at the front, so the outermost ancestor comes
 * first and the target comes last. GetControl reverses this. A single item carrying an Instance is
 * returned directly. Otherwise SourceLocation chooses either a flat search of one Ribbon
 * collection or a level-by-level descent from the Ribbon.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Collections.Generic;
using QuaneniaSoftware.Windows;
using QuaneniaSoftware.Windows.Controls.Ribbon;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls;
using QuaneniaSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using QuaneniaSoftware.Windows.Controls.Ribbon.UI;
using QuaneniaSoftware.Windows.Serialization;
namespace QuaneniaSoftware.Windows.Controls.Ribbon.Customization
{
	/// <summary>
	/// Represents a path to a control.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
	public class RibbonControlPath : List<RibbonControlPathItem>
	{
		private RibbonControlPathSourceLocation sourceLocation;

		private DependencyObject FindObjectInCollection(ICollection collection)
		{
			// For footer buttons the ApplicationMenu sits at index 0 and the button at index 1, so
			// the button's item is matched; the other flat collections hold a single-item path.
			int pathLevelIndex = (this.sourceLocation == RibbonControlPathSourceLocation.ApplicationMenuFooterButtons ? 1 : 0);
			foreach (object child in collection)
			{
				DependencyObject obj = child as DependencyObject;
				if ((obj != null) && (obj.GetType() == this[pathLevelIndex].Type))
				{
					// Id takes priority over Label: when the path item has an Id, only the Id is
					// compared, otherwise only the Label. An item with neither matches only a
					// candidate that also has no Id and no Label.
					bool? idMatch = null;
					bool? labelMatch = null;
					if (this[pathLevelIndex].Id != null)
						idMatch = (this[pathLevelIndex].Id == RibbonControlService.GetId(obj));
					else if (this[pathLevelIndex].Label != null)
						labelMatch = (this[pathLevelIndex].Label == RibbonControlService.GetLabel(obj));

					bool allNullMatch = false;
					if ((idMatch == null) && (labelMatch == null))
						allNullMatch = ((RibbonControlService.GetId(obj) == null) && (RibbonControlService.GetLabel(obj) == null));

					if (((idMatch.HasValue && idMatch.Value) || (labelMatch.HasValue && labelMatch.Value)) || (allNullMatch))
						return obj;
				}
			}
			return null;
		}

		private DependencyObject FindObjectRecursive(DependencyObject parentObj, int pathLevel)
		{
			if ((parentObj == null) || (pathLevel >= this.Count))
				return null;

			Ribbon ribbon = parentObj as Ribbon;
			// A level of ApplicationMenu type is resolved through ribbon.ApplicationMenu rather
			// than the logical children, and the search continues at the next level.
			if ((ribbon != null) && (typeof(ApplicationMenu).IsAssignableFrom(this[pathLevel].Type)))
				return this.FindObjectRecursive(ribbon.ApplicationMenu, pathLevel + 1);

			foreach (object child in LogicalTreeHelper.GetChildren(parentObj))
			{
				DependencyObject obj = child as DependencyObject;
				if ((obj != null) && (obj.GetType() == this[pathLevel].Type))
				{
					bool? idMatch = null;
					bool? labelMatch = null;
					if (this[pathLevel].Id != null)
						idMatch = (this[pathLevel].Id == RibbonControlService.GetId(obj));
					else if (this[pathLevel].Label != null)
						labelMatch = (this[pathLevel].Label == RibbonControlService.GetLabel(obj));

					bool allNullMatch = false;
					if ((idMatch == null) && (labelMatch == null))
						allNullMatch = ((RibbonControlService.GetId(obj) == null) && (RibbonControlService.GetLabel(obj) == null));

					if (((idMatch.HasValue && idMatch.Value) || (labelMatch.HasValue && labelMatch.Value)) || (allNullMatch))
					{
						if (pathLevel == this.Count - 1)
						{
							if (this[pathLevel].Label != null)
								return obj;
							else
								continue;
						}
						else
						{
							// An inner match is only a candidate: if the deeper search fails, the
							// loop tries later siblings, so siblings sharing a type and Id or
							// Label are backtracked over.
							DependencyObject ret = this.FindObjectRecursive(obj, pathLevel + 1);
							if (ret != null)
								return ret;
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the actual control represented by the path.
		/// </summary>
		/// <param name="ribbon">The <see cref="Ribbon" />.</param>
		/// <returns>The <see cref="DependencyObject"/> that matches the specified path.  A null return value indicates no corresponding item could be found.</returns>
		public DependencyObject GetControl(Ribbon ribbon)
		{
			// A one-item path with an Instance is answered without consulting the ribbon, even
			// when ribbon is null.
			if ((this.Count == 1) && (this[0].Instance != null))
				return this[0].Instance;

			if ((ribbon == null) || (this.Count == 0))
				return null;

			switch (this.sourceLocation)
			{
				case RibbonControlPathSourceLocation.ApplicationMenuFooterButtons:
					ApplicationMenu menu = ribbon.ApplicationMenu as ApplicationMenu;
					if (menu != null)
						return this.FindObjectInCollection(menu.FooterButtons);
					return null;

				case RibbonControlPathSourceLocation.RibbonQuickAccessToolBarCommonItems:
					return this.FindObjectInCollection(ribbon.QuickAccessToolBarCommonItems);

				case RibbonControlPathSourceLocation.RibbonTabPanelItems:
					return this.FindObjectInCollection(ribbon.TabPanelItems);

				default:
					return this.FindObjectRecursive(ribbon, 0);
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public static RibbonControlPath GetPath(DependencyObject target)
		{
			RibbonControlPath ret = new RibbonControlPath();
			ret.Add(new RibbonControlPathItem(target));

			bool foundRibbon = false;

			DependencyObject parent = LogicalTreeHelper.GetParent(target);
			UIElement element = target as UIElement;
			while (parent != null)
			{
				// No item is recorded for an ApplicationButton. The walk jumps to its
				// TemplatedParent, and if that is not a Ribbon, parent becomes null and GetPath
				// returns null.
				ApplicationButton button = parent as ApplicationButton;
				if (button != null)
					parent = ((FrameworkElement)button).TemplatedParent as Ribbon;
				else
				{
					Ribbon ribbon = parent as Ribbon;
					if (ribbon != null)
					{
						foundRibbon = true;

						// A count of one means no ancestor was recorded between the target and the
						// Ribbon. Such a control is accepted only from TabPanelItems or
						// QuickAccessToolBarCommonItems.
						if (ret.Count == 1)
						{
							// Determine source location for a control placed directly on the ribbon
							if ((element != null) && (ribbon.TabPanelItems.Contains(element)))
								ret.SourceLocation = RibbonControlPathSourceLocation.RibbonTabPanelItems;
							else if ((element != null) && (ribbon.QuickAccessToolBarCommonItems.Contains(element)))
								ret.SourceLocation = RibbonControlPathSourceLocation.RibbonQuickAccessToolBarCommonItems;
							else
								return null;
						}

						break;
					}
					else
					{
						ApplicationMenu menu = parent as ApplicationMenu;
						// Only the target's immediate parent can mark a footer button; deeper menu
						// items keep the default recursive search.
						if ((menu != null) && (ret.Count == 1) && (element != null) && (menu.FooterButtons.Contains(element)))
							ret.SourceLocation = RibbonControlPathSourceLocation.ApplicationMenuFooterButtons;

						// Inserting at the front yields outermost-first order; for example, Tab >
						// Group > Button becomes [Tab, Group, Button].
						ret.Insert(0, new RibbonControlPathItem(parent));

						parent = LogicalTreeHelper.GetParent(parent);
					}
				}
			}

			if (!foundRibbon)
				return null;

			return ret;
		}

		/// <summary>
		/// Gets whether the path is pointing to an existing control (that isn't a clone).
		/// </summary>
		public bool IsPathToCloneSource
		{
			get
			{
				return ((this.Count != 1) || (this[0].Instance == null));
			}
		}

		/// <summary>
		/// Gets or sets where the source of the search should begin.
		/// </summary>
		[DefaultValue(RibbonControlPathSourceLocation.Default)]
		public RibbonControlPathSourceLocation SourceLocation
		{
			get
			{
				return this.sourceLocation;
			}
			set
			{
				this.sourceLocation = value;
			}
		}
	}
}
