using System.Text.Json.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Aviation.Models.Preferences
{
	/// <summary>
	/// Serialized as names. Each alias has the same value as the member before it, so either JSON
	/// name reads to the same preference.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter))]
	internal enum PreferenceType
	{
		//JSON property name:
		//AirspaceLines = GenerateAirspaceLines
		AirspaceLines,
		/// <summary>
		/// Same value as AirspaceLines; the first member declared with a value is the one written
		/// back out.
		/// </summary>
		GenerateAirspaceLines = AirspaceLines,
		//JSON property name:
		//AirspaceArea = GenerateAirspaceAreas
		AirspaceArea,
		GenerateAirspaceAreas = AirspaceArea,
		//JSON property name:
		//ChangeReporter = ReportChartChanges
		ChangeReporter,
		ReportChartChanges = ChangeReporter,
		//JSON property name:
		//ProcessRoute = ProcessATSRoutes
		ProcessRoute,
		ProcessATSRoutes = ProcessRoute,
		//JSON property name:
		//ChartLead = GenerateChartLeads
		ChartLead,
		GenerateChartLeads = ChartLead,
		/// <summary>
		/// Has no alias and so takes the next value after ChartLead.
		/// </summary>
		SummaryTable,
		//JSON property name:
		//AbbreviateAnnotation = AbbreviateAnnotation
		AbbreviateAnnotation
	}

	/// <summary>
	/// Lower case member names are the JSON text; renaming them changes the stored data.
	/// </summary>
	[JsonConverter(typeof(JsonStringEnumConverter))]
	internal enum ChartLeadFieldType
	{
		expression,
		field
	}

	[JsonConverter(typeof(JsonStringEnumConverter))]
	internal enum AirspaceAreaFLOverride
	{
		None,
		High,
		Low
	}

	
}
