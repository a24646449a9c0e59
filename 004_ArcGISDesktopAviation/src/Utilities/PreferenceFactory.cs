/*
 * Creates, reads, writes and wraps aviation preference models, with PreferenceType choosing the
 * concrete class in every step. CreatePreference gives a blank model of the requested kind, and
 * LoadPreference rebuilds one from JSON text by reading its type key first and then deserializing
 * into the matching class. SerializePreference writes a model back to camelCase JSON, whose
 * lower-case "type" key is the first one LoadPreference looks for. WrapPreference puts a model
 * into its view model and, for some kinds, waits for that view model to initialize. Each method
 * returns null for a type it has no case for, and LoadPreference and WrapPreference also return
 * null when a step throws.
 */
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.ViewModels;
using ArcGIS.Desktop.Aviation.ViewModels.Preferences;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows;

namespace ArcGIS.Desktop.Aviation.Utilities
{
    internal class PreferenceFactory
    {
        /// <summary>
        /// Every blank model gets OID -1, empty strings, empty collections and zero or false
        /// settings, plus a Type that matches its class, so SerializePreference and WrapPreference
        /// later pick the same class from model.Type.
        /// </summary>
        internal static PreferenceModel CreatePreference(PreferenceType type)
        {
            switch (type)
            {
                // Area models start with Units "FlightLevel" and both levels at 0.
                case PreferenceType.AirspaceArea: return new AirspaceAreaPreference()
                {
                    OID = -1,
                    Name = "",
                    Description = "",
                    Tags = new List<string>(),
                    Type = PreferenceType.AirspaceArea,
                    Types = new List<string>(),
                    Units = "FlightLevel",
                    Filter = "",
                    HighLevel = 0,
                    LowLevel = 0
                };
                // The enum's ToString gives its member name, so Units starts as the string
                // "esriDecimalDegrees".
                case PreferenceType.AirspaceLines: return new AirspaceLinesPreference()
                {
                    OID = -1,
                    Name = "",
                    Description = "",
                    Tags = new List<string>(),
                    Type = PreferenceType.AirspaceLines,
                    Types = new List<string>(),
                    Labels = new List<string>(),
                    Units = ArcGIS.Core.CIM.esriUnits.esriDecimalDegrees.ToString(),
                    ClusterTolerance = 0,
                    Filter = ""
                };
                case PreferenceType.ChangeReporter: return new ChangeReporterPreference()
                {
                    OID = -1,
                    Name = "",
                    Description = "",
                    Tags = new List<string>(),
                    Type = PreferenceType.ChangeReporter,
                    Tables = new List<ChangeReporterTable>()
                };
                case PreferenceType.ChartLead: return new ChartLeadPreference()
                {
                    OID = -1,
                    Name = "",
                    Description = "",
                    Tags = new List<string>(),
                    Type = PreferenceType.ChartLead,
                    LineFeatureClass = "",
                    FromField = new ChartLeadText(),
                    ToField = new ChartLeadText(),
                    Offset = 0,
                    TopFlip = false,
                    BottomFlip = false,
                    LeftFlip = false,
                    RightFlip = false,
                    Symbol = ""
                };
                // Version starts at 2, and all four field lists and both table names start empty.
                case PreferenceType.ProcessRoute: return new ProcessRoutePreference()
                {
                    OID = -1,
                    Name = "",
                    Description = "",
                    Tags = new List<string>(),
                    Type = PreferenceType.ProcessRoute,
                    ATSRoutesC_Fields = new List<string>(),
                    ATSRoutes_Fields = new List<string>(),
                    Concatenate = false,
                    HideOverlaps = false,
                    Offset = false,
                    OffsetValue = 0,
                    Version = 2,
                    Route_Table = "",
                    Carto_Table = "",
                    Route_Fields = new List<string>(),
                    Carto_Fields = new List<string>()
                };
                case PreferenceType.SummaryTable: return new SummaryTablePreference()
                {
                    OID = -1,
                    Name = "",
                    Description = "",
                    Tags = new List<string>(),
                    Type = PreferenceType.SummaryTable,
                    SourceTable = "",
                    TargetTable = "",
                    KeyFields = new List<string>(),
                    SourceFields = new List<string>(),
                    Tables = new List<string>(),
                    FieldMap = new Dictionary<string, object>(),
                    Panels = false
                };
                case PreferenceType.AbbreviateAnnotation: return new AbbreviateAnnotationPreference()
                {
                    OID = -1,
                    Name = "",
                    Description = "",
                    Tags = new List<string>(),
                    Type = PreferenceType.AbbreviateAnnotation,
                    AnnotationTable = "",
                    LinkedTable = "",
                    AbbreviationRules = new Dictionary<string, string>()
                };
            }
            // Reached only by a PreferenceType value that has no case above, so callers must
            // handle null.
            return null;
        }

        internal static PreferenceModel LoadPreference(string preferenceJson)
        {
            try
            {
                // JObject.Parse throws on text that is not a JSON object, and the catch below
                // turns that into a null result.
                Newtonsoft.Json.Linq.JObject parser = Newtonsoft.Json.Linq.JObject.Parse(preferenceJson);

                // Value<string> returns null when the key is absent, so "type" (the camelCase key
                // SerializePreference writes) is tried first and "Type" only when that is null or
                // empty.
                var prefJsonType = parser.Value<string>("type");
                if (string.IsNullOrEmpty(prefJsonType)) 
                    prefJsonType = parser.Value<string>("Type");

                // Throws when the key is missing or names no known type. That exception is caught
                // below, so such JSON also yields null.
                PreferenceType type = GetPreferenceType(prefJsonType);

                // Create JsonSerializerOptions with case-insensitive property handling  
                var options = new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                };                    

                // The class is chosen from the JSON's own type, not from a caller argument. For
                // example, {"type":"GenerateAirspaceAreas",...} maps to AirspaceArea and is read
                // into an AirspaceAreaPreference, with property names matched regardless of case.
                switch (type)
                {
                    case PreferenceType.AirspaceLines: return JsonSerializer.Deserialize<AirspaceLinesPreference>(preferenceJson, options);
                    case PreferenceType.AirspaceArea: return JsonSerializer.Deserialize<AirspaceAreaPreference>(preferenceJson, options);
                    case PreferenceType.ProcessRoute: return JsonSerializer.Deserialize<ProcessRoutePreference>(preferenceJson, options);
                    case PreferenceType.ChangeReporter: return JsonSerializer.Deserialize<ChangeReporterPreference>(preferenceJson, options);
                    case PreferenceType.ChartLead: return JsonSerializer.Deserialize<ChartLeadPreference>(preferenceJson, options);
                    case PreferenceType.SummaryTable: return JsonSerializer.Deserialize<SummaryTablePreference>(preferenceJson, options);
                    case PreferenceType.AbbreviateAnnotation: return JsonSerializer.Deserialize<AbbreviateAnnotationPreference>(preferenceJson, options);
                }
            }
            catch (Exception ex)
            {
                var exMessage = ex.Message;
            }
            return null;
        }

        /// <summary>
        /// Builds the view model for a model's kind and returns it only after any needed
        /// initialization has finished. Any exception, including one from an awaited
        /// InitializeAsync, ends in a null result.
        /// </summary>
        internal static async System.Threading.Tasks.Task<PreferenceViewModel> WrapPreference(PreferenceModel model, AviationWorkspace aviationWorkspace)
        {
            try
            {
                // One query builder over the workspace's data connection is made for every call,
                // but only the AirspaceLines, AirspaceArea and SummaryTable view models receive
                // it.
                Controls.QueryBuilder.IQueryBuilder queryBuilder = new Controls.QueryBuilder.QueryBuilderVM(aviationWorkspace.DataConnection);

                switch (model.Type)
                {
                    case PreferenceType.AirspaceLines:
                        {
                            // AirspaceLines needs both the Airspace field list and the TYPE_CODE
                            // descriptions and codes, while AirspaceArea below needs only the
                            // descriptions and codes.
                            var airspaceFields = aviationWorkspace.GetFields("Airspace", false);
                            var fieldVals = aviationWorkspace.GetFieldDescriptionAndCodes("Airspace", "TYPE_CODE");
                            return new AirspaceLineVM((AirspaceLinesPreference)model, queryBuilder, airspaceFields, fieldVals);
                        }
                    case PreferenceType.AirspaceArea:
                        {
                            var fieldVals = aviationWorkspace.GetFieldDescriptionAndCodes("Airspace", "TYPE_CODE");
                            return new AirspaceAreaVM((AirspaceAreaPreference)model, queryBuilder, fieldVals);
                        }
                    case PreferenceType.ProcessRoute:
                        {
                            var routeFields = aviationWorkspace.GetFields("ATSRoute", false);
                            var routeCFields = aviationWorkspace.GetFields("ATSRoute_C", false);
                            return new ProcessRouteViewModel((ProcessRoutePreference)model, aviationWorkspace);
                        }
                    case PreferenceType.ChangeReporter:
                        {
                            return new ChangeReporterVM((ChangeReporterPreference)model, aviationWorkspace);
                        }
                    case PreferenceType.ChartLead:
                        {
                            // For ChartLead, SummaryTable and AbbreviateAnnotation,
                            // InitializeAsync is awaited inside the try, so the caller never gets
                            // a view model whose initialization is still running or failed.
                            var clVM = new ChartLeadVM((ChartLeadPreference)model, aviationWorkspace);
                            await clVM.InitializeAsync();
                            return clVM;
                        }
                    case PreferenceType.SummaryTable:
                        {
                            var stVM = new SummaryTableVM((SummaryTablePreference)model, aviationWorkspace, queryBuilder);
                            await stVM.InitializeAsync();
                            return stVM;
                        }
                    case PreferenceType.AbbreviateAnnotation:
                        {
                            var abrevAnnoVM = new AbbreviateAnnotationVM((AbbreviateAnnotationPreference)model, aviationWorkspace);
                            await abrevAnnoVM.InitializeAsync();
                            return abrevAnnoVM;
                        }
                }

            }
            catch (Exception) { return null; }

            // Reached when model.Type has no case, giving null as CreatePreference does.
            return null;
        }

        /// <summary>
        /// The model must be non-null, because its Type is read before any cast. Each case casts to
        /// the concrete class because System.Text.Json writes the declared type's properties, and
        /// passing PreferenceModel would drop the subclass fields. If Type does not match the
        /// object's real class, the "as" cast gives null and the result is the JSON text "null".
        /// </summary>
        internal static string SerializePreference(PreferenceModel model)
        {
            // CamelCase names give a lower-case "type" key, which LoadPreference reads first, and
            // null properties are left out of the text entirely.
            var json_serializeroptions = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull // Exclude null values  
            };

            switch (model.Type)
            {
                case PreferenceType.AirspaceLines: return JsonSerializer.Serialize(model as AirspaceLinesPreference, json_serializeroptions);
                case PreferenceType.AirspaceArea: return JsonSerializer.Serialize(model as AirspaceAreaPreference, json_serializeroptions);
                case PreferenceType.ProcessRoute: return JsonSerializer.Serialize(model as ProcessRoutePreference, json_serializeroptions);
                case PreferenceType.ChangeReporter: return JsonSerializer.Serialize(model as ChangeReporterPreference, json_serializeroptions);
                case PreferenceType.ChartLead: return JsonSerializer.Serialize(model as ChartLeadPreference, json_serializeroptions);
                case PreferenceType.SummaryTable: return JsonSerializer.Serialize(model as SummaryTablePreference, json_serializeroptions);
                case PreferenceType.AbbreviateAnnotation: return JsonSerializer.Serialize(model as AbbreviateAnnotationPreference, json_serializeroptions);

            }
            return null;
        }

        /// <summary>
        /// Given a preference type string, return a PreferenceType object.
        ///   Preference type strings loaded from disk might be coming from legacy/earlier arcpy implementations.
        /// </summary>
        /// <param name="typeString"></param>
        /// <returns></returns>
        internal static PreferenceType GetPreferenceType(string typeString)
        {
            // Map legacy preference type strings to current PreferenceType.
            // Otherwise, throw an exception if the type string is not a valid PreferenceType.
            switch (typeString)
            {
                // Older names and current names map to the same value, so JSON saved under either
                // spelling loads into the same class.
                case "GenerateAirspaceLines":
                case "AirspaceLines":
                    return PreferenceType.AirspaceLines;
                // The current name "AirspaceArea" has no case here and is resolved by Enum.Parse
                // in the default branch.
                case "GenerateAirspaceAreas":
                case "GenerateAirspaceArea":
                    return PreferenceType.AirspaceArea;
                case "ReportChartChanges":
                case "ChangeReporter":
                    return PreferenceType.ChangeReporter;
                case "ProcessATSRoutes":
                case "ProcessRoute":
                    return PreferenceType.ProcessRoute;
                case "GenerateChartLeads":
                case "ChartLead":
                    return PreferenceType.ChartLead;
                case "SummaryTable":
                    return PreferenceType.SummaryTable;
                case "AbbreviateAnnotation":
                    return PreferenceType.AbbreviateAnnotation;
                // Enum.Parse is case-sensitive and accepts a member name or a numeric string. It
                // throws ArgumentNullException for null and ArgumentException for an empty or
                // unknown name.
                default:
                    return (PreferenceType)Enum.Parse(typeof(PreferenceType), typeString);
            }
        }



    }
}
