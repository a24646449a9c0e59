/*
 * Get/set COM record for a diagram template. It holds name and description, creation and update
 * times as strings, four boolean options, two TriBool options, and string settings for telecom
 * domain and layer definition sharing.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	[Guid("CF0990FC-D996-42F7-BA75-8DEA03CCA185")]
	[ComImport]
	[EditorBrowsableAttribute(EditorBrowsableState.Never)]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	internal interface IUNDiagramTemplateInterop
	{
		string GetTemplateName();
		void SetTemplateName(string templateName);

		string GetDescription();
		void SetDescription(string description);

		string GetCreationTime();
		void SetCreationTime(string time);

		string GetLastUpdateTime();
		void SetLastUpdateTime(string time);

		/// <summary>
		/// Bools without an attribute marshal as 16-bit VARIANT_BOOL on a COM interface.
		/// </summary>
		bool GetEnableDiagramStorage();
		void SetEnableDiagramStorage(bool enableDiagramStorage);

		bool GetUsedByTier();
		void SetUsedByTier(bool usedByTier);

		bool GetEnableToExtendDiagram();
		void SetEnableToExtendDiagram(bool enableToExtendDiagram);

		bool GetPersistAggregations();
		void SetPersistAggregations(bool persistAggregations);

		/// <summary>
		/// Unlike the flags above, these two options use the TriBool type rather than bool.
		/// </summary>
		TriBool GetKeepEdgeVertices();
		void SetKeepEdgeVertices(TriBool keepEdgeVertices);

		TriBool GetRemoveLinearContainers();
		void SetRemoveLinearContainers(TriBool removeLinearContainers);

		string GetAssociatedTelecomDomain();
		void SetAssociatedTelecomDomain(string associatedTelecomDomain);

		string GetLayerDefinitionsSharing();
		void SetLayerDefinitionsSharing(string layerDefinitionsSharing);
	}
}
