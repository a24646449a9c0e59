/*
 * Reads the OpenLR traffic JSON text from a network dataset's property set and runs the general
 * traffic sub-page of a traffic settings property page. Initialization resets the sub-page status
 * unless the parent page is unsupported. UpdateStatus reads flags from NetworkDatasetSchemaProps
 * to decide whether items can be edited and whether traffic use can be toggled. It also picks a
 * warning or info message and sets a text giving the reason toggling is unavailable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset.Res;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;

#nullable enable

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public class OpenLRTrafficPropertyDefinition
		{
			public OpenLRTrafficPropertyDefinition()
			{
			}

			/// <summary>
			/// Finds the property whose key equals the OpenLRTrafficJson key name. The result is an
			/// empty string when the dataset, its properties, the array or the matching entry is
			/// null, or when the value is not a string or is empty.
			/// </summary>
			internal static string QueryFromDENDSOpenLRTrafficJson(DENetworkDataset deNDS)
			{
				PropertySet? pSet = deNDS?.Properties;
				var propKey = NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetReadCoreSchemaPropKeyEnum.OpenLRTrafficJson);
				string? value = pSet?.PropertyArray?.FirstOrDefault(psp => psp.Key == propKey)?.Value as string;
				if (string.IsNullOrEmpty(value)) 
					return string.Empty;
				// The value cannot be null here, because IsNullOrEmpty has already returned false.
				return value!;
			}
		}

	internal sealed class TrafficSettingsGeneralSubPage : TrafficSettingsSubPageBase
	{
		private bool _canToggleItemUse = false;
		private string? _toggleItemUseDisabledMessage = null;

		public TrafficSettingsGeneralSubPage(TrafficSettingsPropertyPage parentPage)
			: base(TrafficSettingsItemType.General, parentPage
			, TrafficSettingsPropertyPageViewRes.GeneralTrafficSubPageHeaderWithAccessKey
			)
		{
			if (FrameworkApplication.TestMode) ;
		}

		/// <summary>
		/// Hides the message label before recomputing, so a message shows only if UpdateStatus
		/// leaves a non-blank MessageLabel.
		/// </summary>
		internal override void ResetSubPageSchemaEditStatus()
		{
			ShowMessageLabel = false;
			UpdateStatus();
		}

		internal override void InitializeSubPage()
		{
			base.InitializeSubPage();

			// For an unsupported parent page, the status reset is skipped.
			if (this.ParentPage.IsUnsupported)
			{
				return;
			}

			var traffixSchemaProps = NetworkDatasetSchemaProps.TrafficDataModel;

			ResetSubPageSchemaEditStatus();
		}

		internal override void UninitializeSubPage()
		{
			if (FrameworkApplication.TestMode) ;
		}

		public bool CanToggleItemUse
		{
			get => this._canToggleItemUse;
			set => base.SetProperty(ref this._canToggleItemUse, value);
		}

		public string? ToggleItemUseDisabledMessage
		{
			get => this._toggleItemUseDisabledMessage;
			set => base.SetProperty(ref this._toggleItemUseDisabledMessage, value);
		}

		internal override void UpdateStatus()
		{
			base.UpdateStatus();

			// Each schema flag falls back to false when NetworkDatasetSchemaProps is null, so a
			// missing schema disables both editing and toggling.
			var isSchemaUpdateUnrestricted = this.NetworkDatasetSchemaProps?.IsSchemaUpdateUnrestricted ?? false;

			var canEditItemUse = isSchemaUpdateUnrestricted && (this.NetworkDatasetSchemaProps?.UsesTraffic ?? false);

			bool canToggleWalking = (this.NetworkDatasetSchemaProps?.SupportsToggleTrafficUse ?? false);

			var trafficEvaluatorAssignmentUsagesCount = (this.NetworkDatasetSchemaProps?.TrafficEvaluatorAssignmentUsages ?? new HashSet<string>()).Count;
			bool trafficUsedByEvaluators = (trafficEvaluatorAssignmentUsagesCount > 0);

			var isUsedByOpenedLayers = (this.NetworkDatasetSchemaProps?.IsUsedByOpenedLayers ?? false);

			// For example, an unrestricted schema that is not used by open layers and supports
			// toggling, but has 2 evaluator usages, gives a count of 2 > 0, so toggling is false.
			bool canToggleTraffic = (isSchemaUpdateUnrestricted && !isUsedByOpenedLayers) && canToggleWalking && !trafficUsedByEvaluators;
			// MessageLabel is assigned only in these two cases. Otherwise its existing value is
			// kept and decides ShowMessageLabel.
			if (!canToggleTraffic && isSchemaUpdateUnrestricted && isUsedByOpenedLayers)
			{
				MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Warning;
				MessageLabel = GeneralNetworkDatasetPropertyPageViewRes.NetworkDatasetWarning_UsedByLayersInOpenedMaps;
			}
			else if (canToggleTraffic && !this.ParentPage.IsTrafficActive)
			{
				MessageType = ArcGIS.Desktop.Internal.Framework.Controls.MessageType.Info;
				MessageLabel = TrafficSettingsPropertyPageViewRes.General_Info_Traffic_Not_IsActive;
			}

			ShowMessageLabel = !string.IsNullOrWhiteSpace(MessageLabel);

			CanEditItems = canEditItemUse;
			CanToggleItemUse = canToggleTraffic;

			// The reason stays empty when toggling is allowed or schema updates are restricted. It
			// also stays empty when open layers are the blocker, since the warning covers that
			// case.
			var toggleItemUseReason = "";
			if (!canToggleTraffic && isSchemaUpdateUnrestricted)
			{
				if (!canToggleWalking)
				{
					toggleItemUseReason = TrafficSettingsPropertyPageViewRes.General_ToggleTrafficUsageNotSupported;
				}
				else if (trafficUsedByEvaluators && !isUsedByOpenedLayers)
				{
					// NetworkDatasetSchemaProps is non-null here, because
					// isSchemaUpdateUnrestricted can only be true through it.
					toggleItemUseReason = this.NetworkDatasetSchemaProps!.QueryTrafficEvaluatorAssignmentUsagesStatusMessage();
				}
			}
			ToggleItemUseDisabledMessage = toggleItemUseReason;
		}

		public override void Validate()
		{
			var valuesPropSetAndOpenLRTrafficJSON = this.NetworkDatasetSchemaProps?.UsesTraffic ?? false;
			// IsValid is set to true on every call.
			IsValid = true;

		}
	}

}
