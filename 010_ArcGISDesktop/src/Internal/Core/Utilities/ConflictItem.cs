/*
 * Turns one conflict record (a SaveAction) into a ConflictItem by resolving it to a project Item
 * and copying its resolution direction, conflict flags and last-modified details. The item is
 * looked up by ID, then by CIM path for resources, and otherwise a placeholder is built, so item
 * is set whenever a project is open.
 */
using static ArcGIS.Core.Internal.Interop;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Core.Utilities;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Newtonsoft.Json;
using System;
using System.Windows;
using ArcGIS.Desktop.Framework;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Core.Utilities
{
	public class ConflictItem
	{
		public Item item;
		public ConflictResolutionDirection conflictResolutionDirection;
		public ConflictResolutionItemType conflictResolutionItemType;
		public bool hasConflict;
		public bool hasPullsNoConflict;
		public bool hasPushesNoConflict;
		public String lastModifiedBy;
		public Int64 lastModifiedTime;
		public String itemTypeID;

		#region Constructors

		public ConflictItem(SaveAction saveAction)
		{
			Project project = ArcGIS.Desktop.Core.Project.Current;
			// With no open project the constructor stops here, leaving every field at its default,
			// including a null item and a null OriginalSaveAction.
			if (project == null) return;

			conflictResolutionItemType = ConflictUtils.GetConflictResolutionItemTypeFromConflictResolutionItemTypeString(saveAction.conflictResolutionItemType);
			// Project items are looked up by ID even when the ID is empty; FindItemFromItemID then
			// just returns null. A lookup exception is swallowed so the next fallback still runs.
			if (conflictResolutionItemType == ConflictResolutionItemType.ProjectItem || !String.IsNullOrEmpty(saveAction.itemID))
			{
				try
				{
					item = FindItemFromItemID(saveAction.itemID);
				}
				catch { };
			}
			if ((item == null) && (conflictResolutionItemType == ConflictResolutionItemType.Resource))
			{
				try
				{
					item = project.FindItem(saveAction.cimPath);
				}
				catch { };
			}
			// The placeholder keeps the record's type ID, name and CIM path, and its title marks
			// it as missing.
			if (item == null)
			{
				ESRI.ArcGIS.ItemIndex.ItemInfoValue iiv = new ESRI.ArcGIS.ItemIndex.ItemInfoValue();
				iiv.typeID = saveAction.itemTypeID;
				iiv.name = saveAction.itemName;
				iiv.title = "Missing Item";
				iiv.catalogPath = saveAction.cimPath;

				item = new Item(iiv);
			}

			conflictResolutionDirection = ConflictUtils.GetCategoryFromSaveActionString(saveAction.conflictResolutionDirection);
			// Only the exact lowercase string "true" sets a flag; "True", null or any other value
			// gives false.
			hasConflict = (saveAction.hasConflict == "true") ? true : false;
			hasPullsNoConflict = (saveAction.hasPullsNoConflict == "true") ? true : false;
			hasPushesNoConflict = (saveAction.hasPushesNoConflict == "true") ? true : false;
			lastModifiedBy = saveAction.lastModifiedUser;
			lastModifiedTime = saveAction.dateModified;

			OriginalSaveAction = saveAction.originalSaveAction;
		}
		#endregion Constructors

		/// <summary>
		/// Scans project.Items in order and returns the first item whose ID matches. It returns
		/// null for an empty ID, when no project is open, or when nothing matches.
		/// </summary>
		private Item FindItemFromItemID(String itemID)
		{
			Item foundItem = null;
			if (String.IsNullOrEmpty(itemID)) return foundItem;
			Project project = ArcGIS.Desktop.Core.Project.Current;
			if (project == null) return foundItem;
			foreach (Item item in project.Items)
			{
				if (item.ID == itemID)
				{
					foundItem = item;
					break;
				}
			}

			return foundItem;
		}
		public EsriProProjectSaveAction OriginalSaveAction { get; set; }

	}
}
