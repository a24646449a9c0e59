/*
 * Edits the single hierarchy attribute of a network dataset and its first two hierarchy break
 * values. InitializeSubPage finds the attribute with Item_Filter and loads both values from the
 * auxiliary schema properties. The setters keep primary below secondary, write each change back to
 * HierarchyMaxValues and mark the parent page modified.
 */
using System.Linq;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Framework;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Network dataset property pages.
	/// </summary>
	internal sealed class TravelAttributesHierarchySubPage : TravelAttributesSubPageOfItemSingletonOfAttributeBase
	{
		#region Constructors

		public TravelAttributesHierarchySubPage(TravelAttributesPropertyPage parentPage)
			: base(TravelAttributeItemType.Hierarchy, parentPage,
				   Res.TravelAttributesPropertyPageViewRes.HierarchySubPageHeaderWithAccessKey)
		{
		}

		#endregion

		#region Overridden Methods

		internal override void ResetSubPageSchemaEditStatus()
		{
			// Overridden to suppress AttributesList.IsSchemaUpdateUnrestricted processing.
			ShowMessageLabel = false;
			UpdateStatus();
		}

		internal override void InitializeSubPage()
		{
			base.InitializeSubPage();

			var auxiliaryUsageTypesFlag = (NetworkDatasetSchemaProps?.AuxiliaryUsageTypesFlag)
										  ?? AuxiliaryUsageTypesFlag.None;
			Item = ParentPage?.EvaluatedAttributes.FirstOrDefault(Item_Filter);
			// The attribute counts as used only when one exists and the dataset's auxiliary usage
			// flags include Hierarchy.
			UseItem = (Item != null) && auxiliaryUsageTypesFlag.HasFlag(AuxiliaryUsageTypesFlag.Hierarchy);

			var auxiliarySchemaProps = NetworkDatasetSchemaProps?.AuxiliaryNetworkAttributesSchemaProps;
			// Primary is loaded before secondary, and while secondary is still 0 the primary
			// setter skips its ordering step. The secondary setter then restores the order if
			// needed.
			PrimaryRoadsMaxValue = auxiliarySchemaProps?.HierarchyMaxValues.First() ?? 0;
			SecondaryRoadsMaxValue = auxiliarySchemaProps?.HierarchyMaxValues[1] ?? 0;

			ResetSubPageSchemaEditStatus();
		}

		public int PrimaryRoadsMaxValue
		{
			get => _primaryRoadsMaxValue;
			set
			{
				// Values below MinHierarchyMaxValue are dropped silently, and an unchanged value
				// returns before any side effect.
				if (value < MinHierarchyMaxValue)
					return;
				if (!SetProperty(ref _primaryRoadsMaxValue, value))
					return;
				// Keep things consistent, e.g. always primary < secondary < ... < last.
				if ((SecondaryRoadsMaxValue > 0) && (value >= SecondaryRoadsMaxValue))
				{
					// Pushing secondary up keeps the order: with secondary at 5, setting primary
					// to 5 sets secondary to 6, and that setter finds 6 above 5 and stops.
					SecondaryRoadsMaxValue = value + 1;
				}
				var auxiliarySchemaProps = NetworkDatasetSchemaProps?.AuxiliaryNetworkAttributesSchemaProps;
				if (auxiliarySchemaProps != null)
				{
					auxiliarySchemaProps.HierarchyMaxValues[0] = value;
				}
				// Changes made before the parent page is initialized do not mark it modified.
				if ((ParentPage?.IsInitialized) ?? false)
				{
					ParentPage?.SetModified(ItemType);
				}
			}
		}
		private int _primaryRoadsMaxValue;

		public int SecondaryRoadsMaxValue
		{
			get => _secondaryRoadsMaxValue;
			set
			{
				// Secondary must be at least one above the minimum, so lowering primary to value -
				// 1 below still passes the primary setter's minimum check.
				if (value < MinHierarchyMaxValue + 1)
					return;
				if (!SetProperty(ref _secondaryRoadsMaxValue, value))
					return;
				// Keep things consistent, e.g. always primary < secondary < ... < last.
				if ((PrimaryRoadsMaxValue > 0) && (value <= PrimaryRoadsMaxValue))
				{
					PrimaryRoadsMaxValue = value - 1;
				}
				var auxiliarySchemaProps = NetworkDatasetSchemaProps?.AuxiliaryNetworkAttributesSchemaProps;
				if (auxiliarySchemaProps != null)
				{
					auxiliarySchemaProps.HierarchyMaxValues[1] = value;
				}
				if ((ParentPage?.IsInitialized) ?? false)
				{
					ParentPage?.SetModified(ItemType);
				}
			}
		}
		private int _secondaryRoadsMaxValue;

		public int MinHierarchyMaxValue => AuxiliaryNetworkAttributesSchemaProps.MinHierarchyMaxValue;

		internal override void UpdateStatus()
		{
			base.UpdateStatus();

			var hasItem = (Item != null);
			CanEditUsedItem = ((NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted) ?? false) && hasItem;
			CanToggleItemUse = CanEditUsedItem && !(NetworkDatasetSchemaProps?.IsUsedByOpenedLayers ?? false);

			// Do a bit of validation to warn user...
			if (CanEditUsedItem && (!CanToggleItemUse))
			{
				// Here editing is allowed but toggling use is not, and the warning is set only
				// when opened layers are the cause.
				if (NetworkDatasetSchemaProps?.IsUsedByOpenedLayers ?? false)
				{
					MessageLabel = Res.GeneralNetworkDatasetPropertyPageViewRes.NetworkDatasetWarning_UsedByLayersInOpenedMaps;
					MessageType = MessageType.Warning;
				}
			}

			ShowMessageLabel = !(string.IsNullOrWhiteSpace(MessageLabel));
		}

		internal override bool Item_Filter(object item)
		{
			if (!(item is EvaluatedNetworkAttributeViewModel eargs))
				return false;
			if (eargs.UsageType != esriNetworkAttributeUsageType.esriNAUTHierarchy)
				return false;
			return true;
		}

		#endregion
	}
}
