/*
 * Describes one geography unit by three strings: its identifier, a display name for the user, and
 * the identifier of the layer that holds it. Only the name is meant to be shown, as the
 * Description attributes state.
 */
using System;
using System.ComponentModel;

// Disable the warning.
#pragma warning disable CS8618

namespace ArcGIS.Desktop.BusinessAnalyst.Assistant;

[Description("Containts information about a gegoraphy unit.")]
public class AIGeographyUnit
{
	public AIGeographyUnit(
		string geoId, 
		string geoName, 
		string layerId)
    {
        GeoID = geoId;
		GeoName = geoName;
		LayerID = layerId;
    }

	/// <summary>
	/// Requires all three strings to be non-null and non-empty, so one empty layer identifier is
	/// enough to fail.
	/// </summary>
	private bool IsValid()
    {
        return
			!String.IsNullOrEmpty(GeoID) &&
			!String.IsNullOrEmpty(GeoName) &&
			!String.IsNullOrEmpty(LayerID);
    }

    [Description("A geography identificator. You must not print this information to the user.")]
    public string GeoID { get; set; }

    [Description("A geography name. Use this field to print information about a geography unit to the user.")]
    public string GeoName { get; set; }

    [Description("A layer identificator that contains this geography unit. You must not print this information to the user.")]
    public string LayerID { get; set; }

	/// <summary>
	/// Leaves all three properties null.
	/// </summary>
	private AIGeographyUnit()
	{
	}
}
