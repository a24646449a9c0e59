/*
 * Wraps a native raster function container so the editor can read and write function properties,
 * arguments, variables and template settings through it. Most members forward directly to the
 * wrapped container. Argument getters and setters look up the argument's data type in a function
 * definition, fetched from the editor proxy at construction, and convert values by type: CIM-style
 * objects are serialized on the way in and deserialized on the way out. Raster, table and geometry
 * proxies are wired in through the editor proxy by ID, and new raster inputs are recorded per
 * argument name. The async variants run the same work inside QueuedTask.Run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterFunctionEditor;
using ArcGIS.Desktop.Internal.DesktopService;
using Geometry = ArcGIS.Core.Geometry.Geometry;

namespace ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor
{
	/// <summary>
	/// Proxy class for instances of <see cref="IRasterFunctionContainer"/>
	/// </summary>
	internal class RFxContainerProxy : IRasterFunctionContainer
	{
		#region Instance

		internal static RFxContainerProxy Create(RFxEditorProxy editor, IRasterFunctionContainer container, string uri)
		{
			return new RFxContainerProxy(editor, container, uri);
		}

		/// <summary>
		/// Runs the same construction inside QueuedTask.Run, including the definition lookup on the
		/// editor, and returns the task.
		/// </summary>
		internal static Task<RFxContainerProxy> CreateAsync(RFxEditorProxy editor, IRasterFunctionContainer container, string uri)
		{
			return QueuedTask.Run(() =>
			{
				return Create(editor, container, uri);
			});
		}

		#endregion
		#region Fields

		/// <summary>
		/// Caches the native container ID, with -1 meaning not yet fetched; GetID fetches again
		/// whenever the cached value is zero or below.
		/// </summary>
		private long _id = -1;
		private string _uri = string.Empty;
		/// <summary>
		/// Function schema that every argument conversion goes by; the Definition property returns
		/// CloneX() of it rather than the field itself.
		/// </summary>
		private RFxDefinition _definition;
		private IRasterFunctionContainer _nativeContainer;

		#endregion
		#region Properties

		/// <summary>
		/// Proxy for the container's editor
		/// </summary>
		private RFxEditorProxy Editor { get; set; }

		/// <summary>
		/// The set of updated raster inputs since the last time this set was cleared
		/// </summary>
		internal HashSet<string> UpdatedRasterInputs { get; private set; }

		/// <summary>
		/// derived dictionary of new raster inputs associated with this container
		/// </summary>
		internal Dictionary<string, List<RFxInputProxyBase>> NewRasterInputs { get; private set; }

		/// <summary>
		/// Get the description from schema of the function this container contains
		/// </summary>
		internal RFxDefinition Definition => _definition.CloneX();

		#endregion
		#region Constructors

		/// <summary>
		/// NewRasterInputs is not created here and stays null until the first new raster input is
		/// recorded.
		/// </summary>
		private RFxContainerProxy(RFxEditorProxy editor, IRasterFunctionContainer container, string uri)
		{
			_uri = uri;
			Editor = editor;
			_nativeContainer = container;
			// The definition is fetched once by URI, so later argument lookups do not call the
			// editor again.
			_definition = Editor.GetRasterFunctionDefinition(_uri);
			UpdatedRasterInputs = new HashSet<string>();
		}

		#endregion

		#region IRasterFunctionContainer methods

		#region Container

		public long GetID()
		{
			// Zero and negative IDs both count as unknown, so a native container that reports 0 is
			// queried again on every call.
			if (_id <= 0)
			{
				_id = _nativeContainer.GetID();
			}
			return _id;
		}

		public string GetFunctionCLSID()
		{
			return _nativeContainer.GetFunctionCLSID();
		}

		public string GetArgumentsCLSID()
		{
			return _nativeContainer.GetArgumentsCLSID();
		}

		#endregion
		#region Function Properties

		/// <summary>
		/// Null or empty names are ignored, which leaves the native name unchanged; the description
		/// setter below follows the same rule.
		/// </summary>
		public void SetFunctionName(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				_nativeContainer.SetFunctionName(name);
			}
		}

		public string GetFunctionName()
		{
			return _nativeContainer.GetFunctionName();
		}

		public void SetFunctionDescription(string desc)
		{
			if (!string.IsNullOrEmpty(desc))
			{
				_nativeContainer.SetFunctionDescription(desc);
			}

		}

		public string GetFunctionDescription()
		{
			return _nativeContainer.GetFunctionDescription();
		}

		public void SetFunctionOutputPixelType(rstPixelType pixelType)
		{
			// PT_MIXED is never passed to native and is stored as UNKNOWN. The getter maps every
			// value outside U8..F64 back to PT_MIXED, so the round trip returns PT_MIXED whenever
			// UNKNOWN lies outside that range.
			if (pixelType == rstPixelType.PT_MIXED)
			{
				pixelType = rstPixelType.UNKNOWN;
			}
			_nativeContainer.SetFunctionOutputPixelType(pixelType);
		}

		public rstPixelType GetFunctionOutputPixelType()
		{
			var pt = _nativeContainer.GetFunctionOutputPixelType();
			if (pt < rstPixelType.U8 || pt > rstPixelType.F64)
			{
				pt = rstPixelType.PT_MIXED;
			}
			return pt;
		}

		public void SetMultidimensionalRules(bool matchVars, bool unionDims)
		{
			_nativeContainer.SetMultidimensionalRules(matchVars, unionDims);
		}

		public bool GetMultidimensionalRules(out bool matchVars, out bool unionDims)
		{
			// These defaults are overwritten by the native out parameters.
			matchVars = true;
			unionDims = false;
			return _nativeContainer.GetMultidimensionalRules(out matchVars, out unionDims);
		}

		public void SetTemplateProperties(ArcGIS.Desktop.Internal.DesktopService.INativePropertySet templateProperties)
		{
			_nativeContainer.SetTemplateProperties(templateProperties);
		}

		public ArcGIS.Desktop.Internal.DesktopService.INativePropertySet GetTemplateProperties()
		{
			return _nativeContainer.GetTemplateProperties();
		}

		#endregion
		#region Function Arguments

		/// <summary>
		/// This and the two remove methods below do nothing for null or empty names.
		/// </summary>
		public void ClearArgumentValue(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				_nativeContainer.ClearArgumentValue(name);
			}
		}

		public void RemoveArgumentValue(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				_nativeContainer.RemoveArgumentValue(name);
			}
		}

		public void RemoveArgument(string name)
		{
			if (!string.IsNullOrEmpty(name))
			{
				_nativeContainer.RemoveArgument(name);
			}
		}

		/// <summary>
		/// Every exception from conversion, the editor or the native call is swallowed, so the
		/// caller gets no signal; steps completed before the exception, such as editor calls, stay
		/// in effect.
		/// </summary>
		public void SetArgumentValue(string name, object value)
		{
			try
			{
				InternalSetArgumentValue(name, value);
			}
			catch
			{
				// ignore any exceptions which may occur when attempting to communicate
				// with the fblah function Editor.
			}
		}

		private void InternalSetArgumentValue(string name, object value)
		{
			if (string.IsNullOrEmpty(name))
			{
				return;
			}

			// An argument missing from the definition is passed through only when the value is a
			// string, bool, int or double; any other value is dropped.
			var argInfo = GetArgumentInfo(name);
			if (argInfo == null)
			{
				if (IsPrimitiveType(value))
				{
					_nativeContainer.SetArgumentValue(name, value);
				}
				return;
			}

			RFxInputProxyBase proxyForValue;

			// Cases that return handle the value completely here; cases that break fall through to
			// the native set with the converted value, and unlisted types pass through unchanged.
			switch (argInfo.DataType.TypeID)
			{
				case "raster":
				case "scalar":
				case "las":
				case "terrain":
				case "rfxtemplate":
					// Raster-like inputs are never stored as values. Only a proxy flagged IsNew is
					// wired to the editor by its info ID and recorded; existing proxies and
					// non-proxy values are ignored.
					proxyForValue = value as RFxInputProxyBase;
					if (Editor != null && proxyForValue != null && proxyForValue.IsNew)
					{
						Editor.SetInputRaster(GetID(), name, proxyForValue.Info.ID);
						AddToNewRasterInputs(name, proxyForValue);
						UpdatedRasterInputs.Add(name);
					}
					return;

				case "rasterarray":
					// Every proxy's ID is sent, new or not, but only new ones are recorded; for
					// example, proxies A (new) and B (existing) send [A.ID, B.ID] and record only
					// A.
					var proxies = RFxInputProxyBase.CastCollection(value);
					if (Editor != null && proxies != null)
					{
						var ids = proxies.Select(i => i.Info.ID).ToArray();
						Editor.SetInputRasters(GetID(), name, ids);
						proxies.Where(i => i.IsNew).ToList().ForEach(i => AddToNewRasterInputs(name, i));
						UpdatedRasterInputs.Add(name);
					}
					return;

				case "geometry":
					var geo = value as ArcGIS.Core.Geometry.Geometry;
					if (geo != null)
					{
						// The native handle is passed while still inside the using block, before
						// the core object is disposed.
						using (var coreObj = Interop.CreateCoreObjectsBaseFromGeometry(geo))
						{
							IntPtr ipHandle = Interop.GetHandle(coreObj);
							_nativeContainer.SetArgumentValue(name, ipHandle);
						}
					}
					else
					{
						// Any other geometry-typed value is wired through the editor only if it is
						// a geometry proxy; all other values are ignored.
						var proxyGeometry = value as RFxInputGeometryProxy;
						if (Editor != null && proxyGeometry != null)
						{
							Editor.SetInputGeometry(GetID(), name, proxyGeometry.ID);
						}
					}
					return;

				case "table":
				case "featureclass":
					var api = value as RFxInputRecordSetProxy;
					if (api != null)
					{
						// A record set is serialized and falls through to the native set. A new
						// table proxy goes through the editor and returns. Any other value,
						// including a non-new table proxy, reaches the native set unchanged.
						value = api.RecordSet.SerializeCartoXObject();
					}
					else
					{
						var apiTable = value as RFxInputTableProxy;
						if (Editor != null && apiTable != null && apiTable.IsNew)
						{
							Editor.SetInputTable(GetID(), name, apiTable.Info.ID);
							return;
						}
					}
					break;

				case "boolean":
					// Convert.ToBoolean turns null into false and parses strings such as "True".
					value = Convert.ToBoolean(value);
					break;

				case "long":
					// Null stays null only when the type allows nullable numbers. Otherwise
					// Convert.ToInt32 turns null into 0 and rounds doubles to the nearest even
					// number, for example 2.5 to 2 and 3.5 to 4.
					if (value is null && argInfo.DataType.IsNullableNumeric() == true)
					{
						break;
					}
					value = Convert.ToInt32(value);
					break;

				case "double":
					// Same rule as for long: null survives only for nullable numeric types, and
					// otherwise null becomes 0.0.
					if (value is null && argInfo.DataType.IsNullableNumeric() == true)
					{
						break;
					}
					value = Convert.ToDouble(value);
					break;

				case "extent":
				case "propertyset":
				case "colorramp":
				case "colorizer":
				case "rasterinfo":
				case "rastercolormap":
				case "statshistogram":
				case "rasterstatistics":
				case "spatialreference":
				case "rasterhistogram":
					value = value.SerializeCartoXObject();
					break;

				case "rasterstatisticsarray":
				case "arrayofstatshistogram":
				case "rasterhistogramarray":
				case "arrayofrasterstatistics":
				case "arrayofrasterhistogram":
					value = value.SerializeCartoXObjectArray();
					break;
			}

			// Reached by the cases that break and by types with no case, which pass through
			// unconverted.
			_nativeContainer.SetArgumentValue(name, value);
		}

		/// <summary>
		/// Any exception while reading or converting is swallowed and reported as null.
		/// </summary>
		public object GetArgumentValue(string name)
		{
			try
			{
				return InternalGetArgumentValue(name);
			}
			catch
			{
				// ignore any exceptions which may occur when attempting to communicate
				// with the fblah function Editor.
			}
			return null;
		}

		private object InternalGetArgumentValue(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return null;
			}

			var argInfo = GetArgumentInfo(name);
			// COM values are replaced by a placeholder string, so the type-specific deserializers
			// below receive that string instead of the object.
			var value = _nativeContainer.GetArgumentValue(name);
			if (value != null && value.GetType().IsCOMObject)
			{
				value = "<COM OBJECT>"; // don't deserialize a geometry object - it will come to us as a proxy
			}

			// An argument missing from the definition is returned only when the native value is a
			// string, bool, int or double, and is null otherwise.
			if (argInfo == null)
			{
				if (!IsPrimitiveType(value))
				{
					return null;
				}
				else
				{
					return value;
				}
			}

			switch (argInfo.DataType.TypeID)
			{
				case "raster":
				case "scalar":
				case "las":
				case "terrain":
				case "rfxtemplate":
					// The native value is read as JSON input info, and CreateSub builds an
					// editor-bound proxy from it, which is handed out through its raster or scalar
					// interface.
					var raster = RFxInputProxyBase.CreateSub(value.DeserializeJSONObject<RFxRasterInputInfo>(), Editor);
					value = raster;
					if (raster != null)
					{
						// A proxy that implements neither interface yields null.
						value = raster is IRasterFunctionInputRaster ? raster as IRasterFunctionInputRaster : raster as IRasterFunctionInputScalar;
					}
					break;

				case "rasterarray":
					// A null result from CreateSubs is returned as is. Otherwise each element is
					// exposed through its raster or scalar interface in an object array.
					var rasterInputs = RFxInputProxyBase.CreateSubs(value.DeserializeJSONArrayOfValues<RFxRasterInputInfo>(), Editor);
					value = rasterInputs;
					if (value != null)
					{
						var rasters = new List<object>();
						foreach (var i in rasterInputs)
						{
							if (i is IRasterFunctionInputRaster)
							{
								rasters.Add(i as IRasterFunctionInputRaster);
							}
							else
							{
								rasters.Add(i as IRasterFunctionInputScalar);
							}
						}
						value = rasters.ToArray();
					}
					break;

				case "table":
				case "featureclass":
					// The value is tried first as JSON table info; when that yields null, it is
					// read as an XML RecordSet and wrapped in a record-set proxy.
					var ii = value.DeserializeJSONObject<RFxTableInputInfo>();
					if (ii != null)
					{
						value = new RFxInputTableProxy(ii);
					}
					else
					{
						value = value.DeserializeXMLObject<RecordSet>();
						if (value != null)
						{
							value = new RFxInputRecordSetProxy(value as RecordSet);
						}
					}
					break;

				case "boolean":
					value = Convert.ToBoolean(value);
					break;

				case "propertyset":
					value = value.DeserializeXMLObject<PropertySet>();
					break;

				case "rasterinfo":
					value = value.DeserializeXMLObject<RasterInfo>();
					break;

				case "rastercolormap":
					value = value.DeserializeXMLObject<ArcGIS.Core.CIM.RasterColormap>();
					break;

				case "rasterstatistics":
					value = value.DeserializeXMLObject<RasterStatistics>();
					break;

				case "rasterhistogram":
					value = value.DeserializeXMLObject<RasterHistogram>();
					break;

				case "statshistogram":
					value = value.DeserializeXMLObject<ArcGIS.Core.CIM.StatsHistogram>();
					break;

				case "colorramp":
					value = value.DeserializeXMLObject<ArcGIS.Core.CIM.CIMColorRamp>();
					break;

				case "extent":
					value = value.DeserializeXMLObject<ArcGIS.Core.Internal.CIM.EnvelopeN>();
					break;

				case "geometry":
					// A constructor never yields null, so the check below always passes, and the
					// result is the proxy cast to the geometry interface.
					value = new RFxInputGeometryProxy(value.DeserializeJSONObject<RFxGeometryInputInfo>());
					if (value != null)
					{
						value = value as IRasterFunctionInputGeometry;
					}
					break;

				case "spatialreference":
					value = value.DeserializeXMLObject<ArcGIS.Core.Internal.CIM.SpatialReference>();
					break;

				case "colorizer":
					value = value.DeserializeXMLObject<ArcGIS.Core.CIM.CIMRasterColorizer>();
					break;

				case "rasterstatisticsarray":
				case "arrayofrasterstatistics":
					value = value.DeserializeXMLArrayOfObjects<RasterStatistics>();
					break;

				case "rasterhistogramarray":
				case "arrayofrasterhistogram":
					value = value.DeserializeXMLArrayOfObjects<RasterHistogram>();
					break;

				case "arrayofstatshistogram":
					value = value.DeserializeXMLArrayOfObjects<ArcGIS.Core.CIM.StatsHistogram>();
					break;
			}
			// long, double and unlisted types are returned exactly as the native container gave
			// them.
			return value;
		}

		#endregion
		#region Variables

		/// <summary>
		/// Get the set of variables matching the given names
		/// </summary>
		/// <param name="names"></param>
		/// <returns></returns>
		public object[] GetVariables(string[] names)
		{
			// Each native element is cast to string, which throws for a non-string element; the
			// strings are then deserialized as XML RasterFunctionVariable objects.
			var native = _nativeContainer.GetVariables(names);
			var objects = native.Cast<string>().ToArray();
			var rasterFunctionVariables = objects.DeserializeXMLArrayOfObjects<RasterFunctionVariable>();
			return rasterFunctionVariables;
		}

		/// <summary>
		/// Update the set of variables in the function container; set the variable values to the input objects; objects passed in must be of type RasterFunctionVariable
		/// </summary>
		/// <param name="names"></param>
		/// <param name="variables"></param>
		public void UpdateVariables(string[] names, object[] variables)
		{
			// The variables are serialized as an array, and a null result skips the native update
			// entirely.
			var cimVariables = variables.SerializeCartoXObjectArray();
			if (cimVariables == null)
			{
				return;
			}

			object[] objects = cimVariables.Cast<object>().ToArray();
			if (objects == null)
			{
				return;
			}

			_nativeContainer.UpdateVariables(names, objects);
		}

		#endregion
		#region Template

		/// <summary>
		/// Set the names of the variables used by the template function in a comma-delimited string
		/// </summary>
		/// <param name="names"></param>
		public void SetTemplateArgumentNames(string names)
		{
			_nativeContainer.SetTemplateArgumentNames(names);
		}

		/// <summary>
		/// Get the names of the variables used by the template function in a comma-delimited string
		/// </summary>
		/// <returns></returns>
		public string GetTemplateArgumentNames()
		{
			return _nativeContainer.GetTemplateArgumentNames();
		}

		#endregion
		#region Snapshot

		public void SwitchVariablesToValues(string[] names)
		{
			_nativeContainer.SwitchVariablesToValues(names);
		}

		public void CreateSnapshot()
		{
			_nativeContainer.CreateSnapshot();
		}

		public string[] GetNamesOfModifiedArguments(string[] names, bool inclFunctionProps)
		{
			return _nativeContainer.GetNamesOfModifiedArguments(names, inclFunctionProps);
		}

		#endregion
		#region Serialization

		public string ToXML()
		{
			return _nativeContainer.ToXML();
		}

		public void SaveAsXML(string filePath)
		{
			_nativeContainer.SaveAsXML(filePath);
		}

		#endregion

		#endregion

		#region Internal functionality

		internal RFxArgumentInfo GetArgumentInfo(string name)
		{
			return _definition.GetArgumentInfo(name);
		}

		/// <summary>
		/// Each element must be a RasterFunctionVariable, or Cast throws when the list is built.
		/// </summary>
		internal List<RasterFunctionVariable> GetVariablesList(string[] argNames)
		{
			var n = GetVariables(argNames);
			return n.Cast<RasterFunctionVariable>().ToList();
		}

		/// <summary>
		/// Semicolons count as separators just like commas, so "a;b,c" gives [a, b, c]. Entries are
		/// not trimmed and empty ones remain, so "a,,b" gives three items with an empty middle one.
		/// </summary>
		internal List<string> GetTemplateArgumentNamesList()
		{
			var names = GetTemplateArgumentNames();
			if (string.IsNullOrEmpty(names))
			{
				return new List<string>();
			}

			names = names.Replace(';', ',');
			var argsList = names.Split(new[] { ',' }).ToList();
			return argsList;
		}

		/// <summary>
		/// Copies the current function name and description into the template properties under the
		/// keys Name and Description, then writes the set back; if there are no template
		/// properties, nothing changes.
		/// </summary>
		internal void UpdateNameAndDescFromRFx()
		{
			var templateProperties = GetTemplateProperties();
			if (templateProperties != null)
			{
				templateProperties.SetValue("Name", GetFunctionName());
				templateProperties.SetValue("Description", GetFunctionDescription());
				SetTemplateProperties(templateProperties);
			}
		}

		internal Task UpdateNameAndDescFromRFxAsync()
		{
			return QueuedTask.Run(() =>
			{
				UpdateNameAndDescFromRFx();
			});
		}

		/// <summary>
		/// The name and description are refreshed first so that the XML carries the current values.
		/// </summary>
		internal string ToXMLWithRFxNameAndDesc()
		{
			UpdateNameAndDescFromRFx();
			return ToXML();
		}

		internal Task<string> ToXMLWithRFxNameAndDescAsync()
		{
			return QueuedTask.Run(() =>
			{
				return ToXMLWithRFxNameAndDesc();
			});
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Creates the dictionary on first use and appends to the list for that name; the same
		/// proxy added twice appears twice.
		/// </summary>
		private void AddToNewRasterInputs(string name, RFxInputProxyBase input)
		{
			if (input == null)
			{
				return;
			}

			if (NewRasterInputs == null)
			{
				NewRasterInputs = new Dictionary<string, List<RFxInputProxyBase>>();
			}

			List<RFxInputProxyBase> cache = null;
			if (NewRasterInputs.ContainsKey(name))
			{
				cache = NewRasterInputs[name];
			}

			if (cache == null)
			{
				cache = new List<RFxInputProxyBase>();
			}
			cache.Add(input);
			NewRasterInputs[name] = cache;
		}

		/// <summary>
		/// Only these exact runtime types count: long, float, decimal and null do not.
		/// </summary>
		internal static bool IsPrimitiveType(object value)
		{
			if (value == null)
			{
				return false;
			}

			var type = value.GetType();
			return (type == typeof(string) || type == typeof(bool) || type == typeof(int) || type == typeof(double));
		}

		#endregion
	}
}
