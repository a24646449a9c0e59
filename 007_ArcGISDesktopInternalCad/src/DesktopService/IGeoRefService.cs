using System;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.DesktopService
{
	/// <summary>
	/// The native engine's georeferencing service, declared as the CAD part calls it: placement
	/// checks, address lookup and moving a drawing or model layer.
	/// </summary>
	public interface IGeoRefService
	{
		void ValidateLocationFromItemInfoValue(ref ItemInfoValue itemInfoValue, out esriGeoreferenceValidationWarning[] warnings);

		void GetOverlappingUTMSRS(string pointXml, out int wkid);

		void LookupAddress(ref ItemInfoValue itemInfoValue, string address, bool searchOnlyWithinExtent, out FoundLocation[] founds);

		bool CanMoveTo(ref ItemInfoValue itemInfoValue, string pointXml);

		void MoveTo(ref ItemInfoValue itemInfoValue, string pointXml);

		void Update3dLayerProperties(int projectID, string mapURI, ref ItemInfoValue itemInfoValue);

		string[] GetBuildingLevelNames(int projectID, string layerURI);

		int GetGroundLevel(int projectID, string layerURI);

		IntPtr GetAnchorPoint(int projectID, string layerURI);

		void ElevateToGround(int projectID, int viewerID, string layerURI, string mapURI, int groundLevel, IntPtr anchorPoint);

		void MoveFromTo(int projectID, string layerURI, string mapURI, IntPtr fromPoint, IntPtr toPoint);

		void GenerateSketchGraphics(int projectID, int viewerID, string layerURI);

		void RemoveSketchGraphics(int viewerID);

		void Move(int projectID, int viewerID, string layerURI, string mapURI, string featureTransform);
	}

	/// <summary>
	/// The calls the engine makes back into the application to report placement problems.
	/// </summary>
	public interface IGeoRefSync
	{
		void FailedToUpdateWorldFile();

		void NotifyLocationWarning(esriGeoreferenceValidationWarning warning, string itemName);
	}

	/// <summary>
	/// The placement problems the engine's validation reports for an item.
	/// </summary>
	public enum esriGeoreferenceValidationWarning
	{
		esriGeoreferenceUnknownSpatialReferenceWarning,
		esriGeoreferenceDefaultSpatialReferenceWarning,
		esriGeoreferenceUnableToDetermineSpatialReferenceAreaofUseWarning,
		esriGeoreferenceMissingProjectedCoordinateSystemWarning,
		esriGeoreferenceModelExtentSpatialReferenceMismatchWarning,
		esriGeoreferenceModelExtentAddressMismatchWarning,
		esriGeoreferenceMissingExpectedLocationAddress,
		esriGeoreferenceMissingExpectedLocationPoint,
		esriGeoreferenceEmptyModelExtentWarning,
		esriGeoreferenceLinearUnitMismatchWarning,
	}

	/// <summary>
	/// One place the engine found for an address.
	/// </summary>
	public struct FoundLocation
	{
	}
}
