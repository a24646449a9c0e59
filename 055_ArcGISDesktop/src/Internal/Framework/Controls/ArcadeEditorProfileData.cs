using QuaneniaSoftware.Windows.Controls.SyntaxEditor;
using ArcGIS.Core.Internal.CIM;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ArcGIS.Desktop.Internal.Framework.Controls
{
	/// <summary>
	/// Exposed to COM with an auto-dual class interface. The public members and their order make up
	/// that interface, so renaming or reordering them changes what COM clients see.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ArcadeEditorProfileData
	{
		/// <summary>
		/// Set field information for the ArcadeEditor
		/// </summary>
		/// <param name="profileData">All field info related to the featurelayer</param>
		internal void SetProfileData(ArcadeProfileData profileData)
		{
			// Returns before anything is cleared, so the definitions from an earlier call stay in
			// place when the profile or its field list is null.
			if (profileData?.fields?.FieldArray == null) return;

			//catch all fields with special characters (all mentioned plus whitespace & digits at start of field)
			var re = new Regex(@"[\\<>\""'\[\]+\-\(\)\*\/=!,.;{}%\^\&\|~:\s]", RegexOptions.IgnoreCase);

			//*** 1. save field info
			var oidField = "";
			// Only names usable as script identifiers are kept. For example, "Shape_Length" is
			// kept, while "2020_pop" and "my field" are dropped.
			var profileSupplyFields = new List<JSField>();
			foreach (var field in profileData.fields.FieldArray)
			{
				// The OID check runs before the name filters, so the object-id field is still
				// recorded even when its name is excluded from the field list.
				if (field.Type == ArcGIS.Core.CIM.esriFieldType.OID)
					oidField = field.Name;
				//excluding any fields with a digit in first character or with match to the regex catch
				if (field.Name.Length > 0 && char.IsDigit(field.Name[0]))
					continue;
				// A single match is enough to reject a name. An empty name passes both checks and
				// is kept.
				if (re.Matches(field.Name).Count > 0)
					continue;

				profileSupplyFields.Add(new JSField(field));
			}


			//*** 2. band descriptive definitions as a JS layer with everything we have
			JSFeatureLayer jslayer = new JSFeatureLayer
			{
				source = new string[] { },
				title = profileData.title,
				geometryType = ConvertGeometryType(profileData.geometryType),
				spatialReferenceWkid = new JSWkid(profileData.spatialReference == null ? 0 : profileData.spatialReference.WKID),
				objectIdField = oidField,
				fields = profileSupplyFields.ToArray()
			};

			//Save...
			_variableDefinitions.Clear();
			// "feature" and "featureLayer" are always rewritten together after the Clear. A
			// missing spatial reference gives wkid 0, and an unmapped geometry type gives a null
			// geometryType.
			_variableDefinitions["feature"] = new JSFeature(profileSupplyFields).ToJSON(jsonOptions);
			_variableDefinitions["featureLayer"] = jslayer.ToJSON(jsonOptions);

			//Add in the custom fields, if we have any
			//...and record them into a separate object...
			if (profileData.profileCustomFields != null && profileData.profileCustomFields.FieldArray.Length > 0)
			{
				// The Clear above drops "customFieldsFeature", so it is only present when the
				// latest profile has custom fields. If every custom field is filtered out, it is
				// still written, with an empty fields array.
				var jsProfileCustomFields = new List<JSField>();
				foreach (var field in profileData.profileCustomFields.FieldArray)
				{
					//excluding any fields with a digit in first character or with match to the regex catch
					if (field.Name.Length > 0 && char.IsDigit(field.Name[0]))
						continue;
					// Same name rule as the layer fields, but there is no object-id detection
					// here.
					if (re.Matches(field.Name).Count > 0)
						continue;

					jsProfileCustomFields.Add(new JSField(field));
				}
				//...and save under "customFieldsFeature"
				_variableDefinitions["customFieldsFeature"] = new JSFeature(jsProfileCustomFields).ToJSON(jsonOptions);
			}
		}

		/// <summary>
		/// return JSON String representing the feature variable
		/// </summary>
		/// <returns>JSON String</returns>
		public string GetFeatureDefJson()
		{
			// Null until SetProfileData has run with a non-null field list, and null again after
			// Clear.
			if (_variableDefinitions.TryGetValue("feature", out string json))
				return json;

			return null;
		}

		/// <summary>
		/// JSON for the "featureLayer" variable. Null before SetProfileData or after Clear.
		/// </summary>
		public string GetFeatureLayerDefJson()
		{
			if (_variableDefinitions.TryGetValue("featureLayer", out string json))
				return json;

			return null;
		}

		/// <summary>
		/// Null when the latest profile had no custom fields.
		/// </summary>
		public string GetCustomFieldsFeatureDefJson()
		{
			if (_variableDefinitions.TryGetValue("customFieldsFeature", out string json))
				return json;

			return null;
    }

		/// <summary>
		/// Clear JS Object info and set to first loading state
		/// </summary>
		public void Clear()
		{
			_variableDefinitions.Clear();
			_lockData.Release();
		}

		#region privates

		//convert CIM9 field types to a string to be used in JS object
		private static string ConvertFieldType(ArcGIS.Core.CIM.esriFieldType type)
		{
			// Types not listed map to null, which is serialized as "type": null.
			switch (type)
			{
				case ArcGIS.Core.CIM.esriFieldType.SmallInteger:
					return "small-integer";
				case ArcGIS.Core.CIM.esriFieldType.Integer:
					return "integer";
				case ArcGIS.Core.CIM.esriFieldType.BigInteger:
					return "big-integer";
				case ArcGIS.Core.CIM.esriFieldType.Single:
					return "single";
				case ArcGIS.Core.CIM.esriFieldType.Double:
					return "double";
				case ArcGIS.Core.CIM.esriFieldType.String:
					return "string";
				case ArcGIS.Core.CIM.esriFieldType.Date:
					return "date";
				case ArcGIS.Core.CIM.esriFieldType.DateOnly:
					return "date-only";
				case ArcGIS.Core.CIM.esriFieldType.TimeOnly:
					return "time-only";
				case ArcGIS.Core.CIM.esriFieldType.TimestampOffset:
					return "timestamp-offset";
				case ArcGIS.Core.CIM.esriFieldType.OID:
					return "oid";
				case ArcGIS.Core.CIM.esriFieldType.Geometry:
					return "geometry";
				case ArcGIS.Core.CIM.esriFieldType.Blob:
					return "blob";
				case ArcGIS.Core.CIM.esriFieldType.Raster:
					return "raster";
				case ArcGIS.Core.CIM.esriFieldType.GUID:
					return "guid";
				case ArcGIS.Core.CIM.esriFieldType.GlobalID:
					return "global-id";
				case ArcGIS.Core.CIM.esriFieldType.XML:
					return "xml";
				default:
					return null;
			}
		}

		//convert geometry type enum to string to be used in JS object
		private static string ConvertGeometryType(ArcGIS.Core.CIM.mitaDorType type)
		{
			// Envelope is reported as "extent". Any type not listed gives null.
			switch (type)
			{
				case ArcGIS.Core.CIM.mitaDorType.mitaDorPoint:
					return "point";
				case ArcGIS.Core.CIM.mitaDorType.mitaDorMultipoint:
					return "multipoint";
				case ArcGIS.Core.CIM.mitaDorType.mitaDorPolyline:
					return "polyline";
				case ArcGIS.Core.CIM.mitaDorType.mitaDorPolygon:
					return "polygon";
				case ArcGIS.Core.CIM.mitaDorType.mitaDorEnvelope:
					return "extent";
				case ArcGIS.Core.CIM.mitaDorType.mitaDorMultiPatch:
					return "multipatch";
				default:
					return null;
			}
		}

		#endregion privates

		#region protected/internal variables

		//Lock for control state
		internal SemaphoreSlim _lockData = new SemaphoreSlim(1);

		//Collection of JS object definitions saved as a dictionary of string definitions with name association
		internal Dictionary<string, string> _variableDefinitions = new Dictionary<string, string>();

		#endregion protected/internal variables

		//Miscellanenous tooling/helper stuff
		private readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

		#region internal classes

		//JS Wkid SRef
		internal class JSWkid
		{
			/// <summary>
			/// Serializes as {"wkid": n}. The value is 0 when the profile has no spatial reference.
			/// </summary>
			public int wkid;
			public JSWkid(int WKID)
			{
				wkid = WKID;
			}
		}

		//JS field definition
		internal class JSField
		{
			/// <summary>
			/// With IncludeFields, fields are serialized under their declared names. Renaming these
			/// lowercase fields changes the JSON property names.
			/// </summary>
			public string name;
			public string alias;
			public string type;
			readonly JsonSerializerOptions jsonOptions;

			public JSField(ArcGIS.Core.Internal.CIM.Field field)
			{
				name = field.Name;
				alias = field.AliasName;
				// Null for a field type that ConvertFieldType does not map.
				type = ConvertFieldType(field.Type);
				jsonOptions = new JsonSerializerOptions { IncludeFields = true };
			}

			//convert object to JSON
			public string ToJSON()
			{
				return JsonSerializer.Serialize(this, jsonOptions);
			}
		}

		//JS Feature definition - collection of fields for "Feature" variable definition
		internal class JSFeature
		{
			public JSField[] fields;

			/// <summary>
			/// Wraps every field as-is, without the name filter applied in SetProfileData.
			/// </summary>
			public JSFeature(ArcGIS.Core.Internal.CIM.Fields inFields)
			{
				var tmpFields = new List<JSField>();
				foreach (var fld in inFields.FieldArray)
					tmpFields.Add(new JSField(fld));
				fields = tmpFields.ToArray();
			}

			/// <summary>
			/// Copies the list, so later changes to the list do not affect fields.
			/// </summary>
			public JSFeature(List<JSField> inFields)
			{
				fields = inFields.ToArray();
			}

			//convert object to JSON
			public string ToJSON(JsonSerializerOptions options)
			{
				return JsonSerializer.Serialize(this, options);
			}
		}

		//JS Feature Layer definition
		internal class JSFeatureLayer
		{
			public string[] source;     // filler as required by JSON definition
			public string title;
			public JSField[] fields;
			public string objectIdField;
			public string geometryType;
			public JSWkid spatialReferenceWkid;

			//convert object to JSON
			public string ToJSON(JsonSerializerOptions options)
			{
				return JsonSerializer.Serialize(this, options);
			}
		}
		#endregion
	}
}
