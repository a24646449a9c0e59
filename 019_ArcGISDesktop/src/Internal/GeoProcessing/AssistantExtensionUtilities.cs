/*
 * Builds JSON-schema-style parameter descriptions for geoprocessing tools so an AI assistant can
 * fill them, finds candidate tools for a text request by embedding scores, and turns the
 * assistant's answers back into tool parameter strings. SearchTool and SearchName choose tools,
 * and GetTool turns a tool's parameter XML into a caption plus one schema dictionary per parameter
 * through ManageJsonSchema. FunctionResultToParameters and AlwaysTryTwice both go through
 * PrepareValuesForTool, which opens a tool processor and converts each supplied value.
 * AlwaysTryTwice then sets and validates the values and asks for where clauses on SQL parameters.
 * The shared state is the lazily loaded cache dictionary keyed by tool path: GetTool adds to it,
 * and CacheGPToolFunctions writes it back to the same file the lazy loader reads.
 */
using System.Collections.Concurrent;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Assistant;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using Microsoft.Win32;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.GeoProcessing;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.GeoProcessing
{
	public static class AssistantExtensionUtilities
	{
		/// <summary>
		/// The first access reads the cache file named by ToolboxUtil.gen_cache_filename(4, false).
		/// A missing file, or any exception while getting the name or reading, yields an empty
		/// dictionary, so callers never see the load fail. Later reads return the same dictionary
		/// instance, which GetTool adds to.
		/// </summary>
		public static Lazy<Dictionary<string, tool_pair>> CachedToolWithoutValidate = new Lazy<Dictionary<string, tool_pair>>(
			() =>
			{
				try
				{
					var file_path = ToolboxUtil.gen_cache_filename(4, false);

					if (File.Exists(file_path))
					{
						// load_cache_file0 catches its own deserialization errors, so a corrupt
						// file also ends up as an empty dictionary here rather than reaching the
						// outer catch.
						load_cache_file0(file_path, out var parsed);
						return parsed;
					}
					else return new Dictionary<string, tool_pair>();
				}
				catch
				{
					return new Dictionary<string, tool_pair>();
				}
			});

		/// <summary>
		/// Writes the whole current cache, including entries GetTool added in this session. Without
		/// this call those entries are lost when the process ends.
		/// </summary>
		internal static void CacheGPToolFunctions()
		{
			generate_cache_file0(CachedToolWithoutValidate.Value);
		}

		/// <summary>
		/// Walks from the control type that createType returns up through its base types, stopping
		/// at the first type with a public static method marked gpParseValueTableSchemaAttribute.
		/// Only that method decides the format. If no type in the chain has one, the value comes
		/// back unchanged. Examples: "[\"a\",\"b\"]" becomes the two strings a and b, and "a,b;c"
		/// is split on both separators into three values. Either way the pieces are joined by
		/// Geoprocessing.MakeValueString.
		/// </summary>
		public static string getAIParameterValueString(XElement typeInfoXML, string paramValue)
		{
			var (implType, _) = Controls.ValueControlBase.createType(typeInfoXML);

			while (implType != null && implType != typeof(object))
			{
				var method = implType.GetMethods(BindingFlags.Static | BindingFlags.Public)
				                     ?.FirstOrDefault(m => m.IsDefined(typeof(Controls.ValueControlBase.gpParseValueTableSchemaAttribute), false));
				if (method == null)
				{
					implType = implType.BaseType;
					continue;
				}

				if (method.IsDefined(typeof(Controls.ValueControlBase.gpParseValueTableSchemaAttribute), false))
				{
					if (paramValue.StartsWith('['))
					{
						// A JSON array of objects is a value-table answer. Each object's values,
						// with its keys dropped, are passed to the marked method as one string
						// array, and the method's results become the rows. For example,
						// [{"f":"x","g":"y"}] gives a single call with ["x","y"].
						if (paramValue[1..].StartsWith('{'))
						{
							return Geoprocessing.MakeValueString(
								(from r in JsonSerializer.Deserialize<Dictionary<string, string>[]>(paramValue)
								select method.Invoke(null, [r.Values.ToArray()]).ToString()).ToArray()
							);
						}
						
						return Geoprocessing.MakeValueString(JsonSerializer.Deserialize<string[]>(paramValue));
					}

					return Geoprocessing.MakeValueString(paramValue.Split(',', ';'));
				}

				return paramValue;
			}

			return paramValue;
		}

		/// <summary>
		/// Uses the same base-type walk as getAIParameterValueString. The first public static
		/// method carrying any of the three schema attributes is invoked, and its attribute picks
		/// the argument list: the schema and type XML, then the value XML as well, or, for value
		/// tables, the resolved control type too. If the invoked method returns something other
		/// than a dictionary, the result is null. runClassMethods ignores this return value anyway,
		/// so only changes the method makes to the passed dictionary take effect there.
		/// </summary>
		public static Dictionary<string, object> getAIParameterSchema(Dictionary<string, object> schema, XElement typeInfoXML, XElement valueXml)
		{
			var (implType, _) = Controls.ValueControlBase.createType(typeInfoXML);

			while (implType != null && implType != typeof(object))
			{
				var method = implType.GetMethods(BindingFlags.Static | BindingFlags.Public)
				                     ?.FirstOrDefault(m => m.IsDefined(typeof(Controls.ValueControlBase.gpControlSchemaAttribute), false)
				                                        || m.IsDefined(typeof(Controls.ValueControlBase.gpControlMapSchemaAttribute), false)
				                                        || m.IsDefined(typeof(Controls.ValueControlBase.gpControlValueTableSchemaAttribute), false));
				if (method == null)
				{
					implType = implType.BaseType;
					continue;
				}

				if (method.IsDefined(typeof(Controls.ValueControlBase.gpControlSchemaAttribute), false))
				{
					return method.Invoke(null, [schema, typeInfoXML]) as Dictionary<string, object>;
				}
				else if (method.IsDefined(typeof(Controls.ValueControlBase.gpControlMapSchemaAttribute), false))
				{
					return method.Invoke(null, [schema, typeInfoXML, valueXml]) as Dictionary<string, object>;
				}
				else if (method.IsDefined(typeof(Controls.ValueControlBase.gpControlValueTableSchemaAttribute), false))
				{
					return method.Invoke(null, [schema, implType, typeInfoXML, valueXml]) as Dictionary<string, object>;
				}
				else
				{
					return schema;
				}
			}

			return schema;
		}

		/// <summary>
		/// Requires the worker thread. It keeps every (path, JSON) pair whose stored vector scores
		/// above 0.2 against the search text under embeddings.cos_sin, in input order. It does not
		/// call embeddings.initialize_embeddings itself, unlike SearchTool.
		/// </summary>
		internal static List<(string toolPath, string jsonRequests)> SearchName(string searchText, List<(string, string, float[])> nameEmbedding)
		{
			ToolboxUtil.EnsureWorkerThread();

			List<(string, string)> ret = [];

			var embedding = embeddings.GenerateEmbeddings(searchText);
			foreach (var gname in nameEmbedding)
			{
				if (embeddings.cos_sin(in embedding, in gname.Item3) > 0.2f)
				{
					ret.Add((gname.Item1, gname.Item2));
				}
			}

			return ret;
		}

		/// <summary>
		/// One cache entry: the tool caption plus a schema dictionary per parameter name. The cache
		/// file stores these as JSON values keyed by tool path.
		/// </summary>
		public record tool_pair(string toolDescription, Dictionary<string, Dictionary<string, object>> toolParameters);

		/// <summary>
		/// Runs on the queued worker thread. topk is applied to the raw "ai:" search hits before
		/// any filtering, so the list can hold fewer than topk tools. It is null if the search
		/// itself returns null. Non-system tools map to null and are dropped by the first Where.
		/// That Where also drops repeated item IDs, because HashSet.Add returns false on a second
		/// insert. The last filter keeps a tool only if its cache entry has at least one vector
		/// scoring above 0.3 against the request.
		/// </summary>
		internal static Task<List<IGPItemInfo>> SearchTool(string searchText, bool useModelTools, int topk)
		{
			return QueuedTask.Run(
				async () =>
				{
					HashSet<string> currentTools = new();

					await embeddings.initialize_embeddings("CurrentUICulture");
					var embedding = embeddings.GenerateEmbeddings(searchText);

					var topSearchResults = SearchTools.Search($"ai:{searchText}", () => SearchTools.get_cache(true, useModelTools)?.Values)
					                                  ?.Take(topk)
					                                  ?.Select(
						                                  tool =>
						                                  {
							                                  // Needs to be System tool
							                                  if (tool.IsSystem)
							                                  {
								                                  // Which tools are hidden depends on the mode: these
								                                  // three are left out of ordinary searches, and the
								                                  // two below are left out when model tools are
								                                  // requested.
								                                  if (!useModelTools && (tool.ItemID.Equals("analysis.Enrich") || tool.ItemID.Equals("ba.EnrichLayer") || tool.ItemID.Equals("ba.SummaryReports")))
									                                  return null;
								                                  if (useModelTools && (tool.ItemID.Equals("management.CreateSpatialReference") || tool.ItemID.Equals("nd.CreateGeoprocessingModelFromDiagramTemplate")))
									                                  return null;

								                                  // A tool found in the elevated map is replaced by
								                                  // the tool at its mapped path, so two hits can
								                                  // resolve to the same tool, which the de-duplication
								                                  // below absorbs. analysis.Intersect skips the
								                                  // replacement, and mapped paths ending in ",depr"
								                                  // drop the tool.
								                                  if (ToolDialogPageViewModel._elevated_tools.Value.TryGetValue(tool.ItemID, out var normalized_path))
								                                  {
									                                  if (tool.ItemID.Equals("analysis.Intersect"))
									                                  {
										                                  return tool;
									                                  }

									                                  // Deprecated, ignore it
									                                  if (normalized_path.EndsWith(",depr"))
										                                  return null;

									                                  return SearchTools.getToolInfo(normalized_path);
								                                  }
								                                  else
									                                  return tool;
							                                  }

							                                  return null;
						                                  })
					                                 ?.Where(tool => !string.IsNullOrEmpty(tool?.ItemID) && currentTools.Add(tool!.ItemID))
					                                ?.Where(ti =>
					                                    SearchTools.get_cache(false, useModelTools)?.TryGetValue(ti.ItemID, out var cacheItem) == true
					                                    && cacheItem.embeddings.Any(v => embeddings.cos_sin(in embedding, in v) > 0.3f)
					                                )?.ToList();
					return topSearchResults;
				}
			);
		}

		/// <summary>
		/// Returns only the converted value strings, in the order the tool's XML lists its
		/// parameters. The result is null when PrepareValuesForTool fails, because its third item
		/// is then null.
		/// </summary>
		internal static Task<IReadOnlyList<string>> FunctionResultToParameters(string toolPath, Dictionary<string, object> values)
		{
			return QueuedTask.Run(
				() => PrepareValuesForTool(toolPath, values).Item3?.Select(it => it.Item2)?.ToList() as IReadOnlyList<string>
			);
		}

		/// <summary>
		/// Returns (null, null, null) on every failure path: parameter info that throws, is empty
		/// or does not parse, a LicenseError flag, or an error attribute. Otherwise there is one
		/// tuple per param element. A supplied value is converted with getAIParameterValueString,
		/// and an absent one falls back to the processor's current value, or null if that XML
		/// cannot be read. A memory output is an "out" parameter of a memory-capable type or
		/// DEFile, and every memory output must be validated first.
		/// </summary>
		internal static (IGPToolProcessor, string, List<(string, string, bool, bool, bool)>) PrepareValuesForTool(string toolPath, Dictionary<string, object> values)
		{
			IGPToolProcessor processor;
			try
			{
				// If locating the module or getting the service throws, the processor comes from
				// ServiceManager instead.
				FrameworkApplication.FindModule("esri_geoprocessing_module");
				processor = GeoprocessingModule.getIGPService().NewToolProcessor(toolPath);
			}
			catch
			{
				processor = ServiceManager.Find<IGPService>().NewToolProcessor(toolPath);
			}

			string xml = string.Empty;
			try
			{
				xml = processor.QueryParametersInfo(false);
			}
			catch
			{
				return (null, null, null);
			}
			
			if (string.IsNullOrEmpty(xml))
				return (null, null, null);

			XDocument xdoc = null;
			try
			{
				xdoc = XDocument.Parse(xml);
			}
			catch (Exception ex)
			{
				return (null, null, null);
			}
			if (xdoc == null) return (null, null, null);

			if (xdoc.Root.Attribute("LicenseError")?.Value == "true")
				return (null, null, null);

			if (xdoc.Root.Attribute("error") is { } error)
			{
				var msg = error.Value;
				return (null, null, null);
			}

			// Geoprocessing_Tool_Descriptive_Properties in Help
			var tool_env = xdoc.Root.Element("tool").Attribute("attr")?.Value ?? "";
			var toolenvs = tool_env.Split(',');
			List<(string name, string value, bool validateFirst, bool memory, bool where)> parameterList = [];
			foreach (var param in xdoc.Root.Elements("param"))
			{
				var p = param.Attribute("name").Value;

				string xmlStr = string.Empty;
				try
				{
					xmlStr = processor.QueryParameterValue(p);
				}
				catch
				{
					xmlStr = string.Empty;
				}

				XDocument xxdoc = null;
				try
				{
					xxdoc = XDocument.Parse(xmlStr);
				}
				catch (Exception ex)
				{
				}

				string value = string.Empty;
				var datatype = param.Element("datatype").Attribute("name").Value;

				if (values.TryGetValue(p, out var newValue))
				{
					value = getAIParameterValueString(param, newValue.ToString());
				}
				else
				{
					value = xxdoc?.Root?.Element("value")?.Value;
				}
				var geometries = param.Attribute("direction").Value == "out";
				var where = CheckTool.IsSQLWhereClause(param, datatype);
				bool memory = geometries && (CheckTool.IsToolDataTypeSupportedForMem(param, datatype) || datatype.Equals("DEFile"));
				bool validateFirst = memory || CheckTool.IsToolDataTypeValidatedFirst(param, datatype);

				// An output value that already names a path is treated as a real location. For
				// example, an out DEFeatureClass given "C:\\data\\roads.shp" loses both flags, so
				// AlwaysTryTwice sets it directly. When the tool declares output_no_memory, the
				// flags are kept.
				if (memory && (value?.Contains(Path.DirectorySeparatorChar) == true || value?.Contains(Path.AltDirectorySeparatorChar) == true) && !toolenvs.Contains("output_no_memory"))
				{
					memory = false;
					validateFirst = false;
				}

				parameterList.Add((p, value, validateFirst, memory, where));
			}

			return (processor, xml, parameterList);
		}

		/// <summary>
		/// Requires the worker thread. Null or empty values return a null processor and a new empty
		/// dictionary. Each parameter not flagged validate-first is set in list order, so
		/// validate-first parameters are never set here. The first set that throws ends the call
		/// with a null processor and the caller's values. After one Validate, whose exceptions are
		/// ignored, each SQL where parameter gets a generated clause and the tool is validated
		/// again. The returned values are the input dictionary itself, and the log holds one
		/// queryFixed entry per applied clause.
		/// </summary>
		internal static async Task<(IGPToolProcessor processor, string xml, Dictionary<string, object> values, string toolLogs)> AlwaysTryTwice(string toolPath, Dictionary<string, object> values, string lastAsk)
		{
			ToolboxUtil.EnsureWorkerThread();

			if (values == null || values.Count == 0)
				return (null, null, new(), string.Empty);

			var (processor, xml, parameterList) = PrepareValuesForTool(toolPath, values);
			if (parameterList == null)
				return (null, null, values, string.Empty);

			bool tryTwiceError = false;
			foreach (var (name, value, validateFirst, memory, where) in parameterList)
			{
				if (tryTwiceError) break;
				if (validateFirst) continue;
				try
				{
					processor.SetParameterValue(name, value);
				}
				catch (Exception ex)
				{
					tryTwiceError = true;
					break;
				}
			}

			if (tryTwiceError)
				return (null, null, values, string.Empty);

			try
			{
				processor.Validate(null);
			}
			catch (Exception ex)
			{
			}

			if (tryTwiceError)
				return (null, null, values, string.Empty);

			var logBuilder = new StringBuilder();
			if (parameterList.Any(param => param.Item5))
			{
				foreach (var t in parameterList.Where(tp => tp.Item5))
				{
					if (tryTwiceError) break;
					string xmlStr = string.Empty;
					try
					{
						xmlStr = processor.QueryParameterValue(t.Item1);
					}
					catch
					{
						continue;
					}

					XDocument xdoc = null;
					try
					{
						xdoc = XDocument.Parse(xmlStr);
					}
					catch (Exception)
					{
						continue;
					}
					// Each source item can be a layer id or a layer name. Only the first item that
					// resolves to a map member is used as the context for generating the clause.
					var mems = xdoc?.Root?.Element("source")?.Elements("item")?.Select(MapMemberFromElement)?.Where(it => it != null);
					var context = mems?.FirstOrDefault();

					if (context == null) continue;

					// The prompt is lastAsk followed by the clauses already fixed in this call, so
					// each later clause is generated with the earlier ones in view.
					var (fr, _) = await Internal.Mapping.AIUtilities.GenerateWhereClauseAsync(context, $"{lastAsk}{logBuilder}", null, false);
					if (fr is not AIFunctionError && fr.Result is Dictionary<string, string> clauseResult)
					{
						if (clauseResult.TryGetValue("where", out var where))
						{
							logBuilder.Append($"<queryFixed>{where}</queryFixed>");
							try
							{
								processor.SetParameterValue(t.Item1, where);
							}
							catch (Exception ex)
							{
								tryTwiceError = true;
								break;
							}
						}
					}
				}

				if (tryTwiceError)
					return (null, null, values, string.Empty);
				try
				{
					processor.Validate(null);
				}
				catch (Exception ex)
				{
				}

				if (tryTwiceError)
					return (null, null, values, string.Empty);
			}

			return (processor, xml, values, logBuilder.ToString());
		}

		/// <summary>
		/// Requires the worker thread and works in two modes. With empty xml it opens its own
		/// processor, takes descriptions from the tool's parameter metadata unless the cache
		/// already has the tool, and stores the result in the cache. With xml, from a processor the
		/// caller has already filled, the tool must already be cached or the result is (null,
		/// null). In that mode descriptions come from the cache, and each parameter's validation
		/// message is appended as an error tag.
		/// </summary>
		internal static (string caption, Dictionary<string, Dictionary<string, object>> schema) GetTool(string toolPath, IGPToolProcessor tool_processor, string xml)
		{
			ToolboxUtil.EnsureWorkerThread();

			var isCacheHit = CachedToolWithoutValidate.Value.TryGetValue(toolPath, out var cachedResults);
			var noCache = string.IsNullOrEmpty(xml);
			if (!isCacheHit && !noCache)
			{
				return (null, null);
			}

			XDocument xdoc = null;
			if (noCache)
			{
				try
				{
					FrameworkApplication.FindModule("esri_geoprocessing_module");
					tool_processor = GeoprocessingModule.getIGPService().NewToolProcessor(toolPath);
				}
				catch
				{
					tool_processor = ServiceManager.Find<IGPService>().NewToolProcessor(toolPath);
				}

				try
				{
					xml = tool_processor.QueryParametersInfo(false);
				}
				catch
				{
					return (null, null);
				}
				if (string.IsNullOrEmpty(xml))
					return (null, null);
			}

			try
			{
				xdoc = XDocument.Parse(xml);
			}
			catch (Exception ex)
			{
				return (null, null);
			}
			if (xdoc == null) return (null, null);

			if (xdoc.Root.Attribute("LicenseError")?.Value == "true")
				return (null, null);

			// Geoprocessing_Tool_Descriptive_Properties in Help
			var tool_env = xdoc.Root.Element("tool").Attribute("attr")?.Value ?? "";
			var toolenvs = tool_env.Split(',');
			if (xdoc.Root.Attribute("error") is { } error)
			{
				var msg = error.Value;
				return (null, null);
			}

			string xmlOriginal = string.Empty;
			if (noCache && !isCacheHit)
			{
				try
				{
					xmlOriginal = tool_processor.QueryMetadata("parameters");
				}
				catch
				{
					xmlOriginal = string.Empty;
				}
			}
			XDocument xdocOriginal = noCache && !string.IsNullOrEmpty(xmlOriginal) ? XDocument.Parse(xmlOriginal) : null;

			// A cached caption takes priority over the tool XML description. An empty caption
			// rejects the whole tool.
			var caption = isCacheHit ? cachedResults.toolDescription : xdoc.Root.Element("tool")?.Element("description")?.Value;
			if (string.IsNullOrEmpty(caption))
				return (null, null);

			var schema = new Dictionary<string, Dictionary<string, object>>();

			var parameters = xdoc.Root.Elements("param");
			foreach (var param in parameters)
			{
				var attr = param.Attribute("name").Value;
				var hint = param.Element("depend_on")?.Value;

				var origNode = noCache && !isCacheHit && !string.IsNullOrEmpty(xmlOriginal) ? xdocOriginal.Root.Elements("param")?.FirstOrDefault(p => p?.Attribute("name")?.Value == attr) : null;
				// A parameter is left out of the schema when it ends up with no description. The
				// fresh path falls back from dialogReference to displayname. A cached parameter
				// without a description key gets "MISSING", so it stays in the schema.
				string description = noCache ? origNode?.Element("dialogReference")?.Value ?? origNode?.Attribute("displayname")?.Value : string.Empty;

				if (!noCache || isCacheHit)
				{
					if (cachedResults.toolParameters.TryGetValue(attr, out var cachedSchema))
					{
						if (cachedSchema?.TryGetValue("description", out object d) == true)
						{
							description = d.ToString();
						}
						else
							description = "MISSING";
					}
				}
					
				if (!string.IsNullOrEmpty(description))
				{
					string xml2Str = string.Empty;
					try
					{
						xml2Str = tool_processor.QueryParameterValue(attr);
					}
					catch
					{
						xml2Str = string.Empty;
					}
					if (!string.IsNullOrEmpty(xml2Str))
					{
						// This parse is not wrapped in a try, so malformed value XML goes to the
						// caller as an exception. The re-parse further down, by contrast, keeps
						// the earlier document when it fails.
						var xdoc2 = XDocument.Parse(xml2Str);
						if (!noCache)
						{
							var msg = xdoc2.Root?.Element("msg")?.Value;
							if (!string.IsNullOrEmpty(msg))
							{
								description += $"<error>{msg}</error>";
								// After the message has been copied into the description, the bad
								// value is cleared and the tool revalidated. The example and
								// default below then come from the cleared state, and the message
								// element is removed before the schema methods see the value XML.
								tool_processor.SetParameterValue(attr, string.Empty);
								tool_processor.Validate(null);
								try
								{
									xml2Str = tool_processor.QueryParameterValue(attr);
								}
								catch
								{
									xml2Str = string.Empty;
								}

								try
								{
									xdoc2 = XDocument.Parse(xml2Str);
								}
								catch (Exception ex)
								{
								}

								xdoc2.Root?.Element("msg")?.Remove();
							}
						}

						var valueXml = xdoc2.Root.Elements("value")?.FirstOrDefault()?.Value;

						ManageJsonSchema manageJsonSchema = new ManageJsonSchema();
						manageJsonSchema.setSchemaDescription(description, valueXml);
						manageJsonSchema.setSchemaDefault(valueXml);
						// In the fresh mode the schema methods get a null value element, so map
						// and value-table schema builders work from the type XML alone.
						manageJsonSchema.runClassMethods(param, noCache ? null : xdoc2.Root);
						manageJsonSchema.output_no_memory_AttributeAdjustment(toolenvs, param, xdoc2.Root);

						schema.Add(attr, manageJsonSchema.getSchema());
					}
				}
			}

			var toolValue = new tool_pair(caption, schema);
			// Only schemas built in the fresh mode are stored, and they replace any existing entry
			// for the path. Persisting them takes a later CacheGPToolFunctions call.
			if (noCache)
				CachedToolWithoutValidate.Value[toolPath] = toolValue;

			return (caption, schema);
		}

		private static bool load_cache_file0(string file_path, out Dictionary<string, tool_pair> processedTools)
		{
			try
			{
				// The whole file is read into memory and deserialized from UTF-8 bytes. Any
				// failure leaves processedTools empty and returns false.
				processedTools = JsonSerializer.Deserialize<Dictionary<string, tool_pair>>((ReadOnlySpan<byte>)File.ReadAllBytes(file_path));
				return true;
			}
			catch (Exception)
			{
			}

			processedTools = new Dictionary<string, tool_pair>();
			return false;
		}

		/// <summary>
		/// Overwrites the cache file. The encoder allows all Unicode ranges, so non-ASCII
		/// descriptions are written as characters instead of escape sequences. The file is then
		/// marked not to be content-indexed. Write failures are swallowed.
		/// </summary>
		private static bool generate_cache_file0(Dictionary<string, tool_pair> data)
		{
			try
			{
				var file_path = ToolboxUtil.gen_cache_filename(4, false);
				using (var stream = File.Create(file_path))
				using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.Create(UnicodeRanges.All) }))
				{
					JsonSerializer.Serialize(writer, data);
				}

				File.SetAttributes(file_path, FileAttributes.Normal | FileAttributes.NotContentIndexed);
			}
			catch
			{
			}

			return true;
		}

		/// <summary>
		/// A layer_id attribute wins. A non-negative integer id is looked up first as a layer and
		/// then as a standalone table, while a present but unparsable or negative id gives null
		/// without trying the element text. Without the attribute, the text is matched against the
		/// active map's flattened layer list and the first candidate is returned. If there is no
		/// active map, the result is null.
		/// </summary>
		private static MapMember MapMemberFromElement(XElement it)
		{
			if (it == null)
				return null;

			var layerId = it.Attribute("layer_id");
			if (layerId != null)
			{
				if (int.TryParse(layerId.Value, out var id) && id >= 0)
				{
					MapMember member = GeoprocessingModule.MappingInternal.GetLayer(id);
					if (member == null)
						member = GeoprocessingModule.MappingInternal.GetStandaloneTable(id);
					return member;
				}

				return null;
			}

			if (!string.IsNullOrEmpty(it.Value))
			{
				var map = MapView.Active?.Map;
				if (map != null)
				{
					return Internal.Mapping.AIUtilities.GetCandidateLayers(it.Value, map.GetLayersAsFlattenedList())?.FirstOrDefault();
				}
			}

			return null;
		}

		/// <summary>
		/// Wraps one parameter's schema, which starts as a plain string type. GetTool calls its
		/// methods in a fixed order: description, then default, then the control's schema method,
		/// then the pattern adjustment. The first two never overwrite keys that are already
		/// present.
		/// </summary>
		public class ManageJsonSchema
		{
			public Dictionary<string, object> jsonSchema = new Dictionary<string, object>() { { "type", "string" } };

			public Dictionary<string, object> getSchema()
			{
				return jsonSchema;
			}
			/// <summary>
			/// The example is appended before the existing-description check. For example,
			/// description "Input" with value "roads" gives
			/// "Input&lt;example&gt;roads&lt;/example&gt;". A stored hint is appended after the
			/// example and then removed from the schema.
			/// </summary>
			public void setSchemaDescription(string description, string defaultValue)
			{
				if (!string.IsNullOrWhiteSpace(defaultValue))
					description += $"<example>{defaultValue}</example>";
				if (jsonSchema.ContainsKey("description"))
				{
					return;
				}
				if (jsonSchema.TryGetValue("hint", out var hint) && hint != null)
				{
					jsonSchema["description"] = $"{description}{hint}";
					jsonSchema.Remove("hint");
					return;
				}
				jsonSchema["description"] = description;
			}

			public void setSchemaDefault(string defaultValue)
			{
				if (!jsonSchema.ContainsKey("default") && !string.IsNullOrEmpty(defaultValue))
				{
					jsonSchema.Add("default", defaultValue);
				}
			}

			public void runClassMethods(XElement typeXml, XElement valueXml)
			{
				getAIParameterSchema(jsonSchema, typeXml, valueXml);
			}

			/// <summary>
			/// Applies to parameters that cannot take a memory output: the tool forbids memory
			/// output, the parameter is not an output, or its type is not memory-capable. The
			/// pattern is changed only when a schema method has already added one.
			/// </summary>
			public void output_no_memory_AttributeAdjustment(string[] attrs, XElement typeXml, XElement valueXml)
			{
				if (attrs.Contains("output_no_memory") ||
				    typeXml.Attribute("direction").Value != "out" ||
				    !CheckTool.IsToolDataTypeSupportedForMem(typeXml))
				{
					if (jsonSchema?.ContainsKey("pattern") == true)
					{
						// Allow Directories/Files for parameters expecting only file(s).
						jsonSchema["pattern"] = @"^([^\x00-\x1F:]:\\\\)?([^\\\\]+\\\\)*[^\\\\]+$|^[^\\\\]+$";
					}
				}
			}
		}

		internal static class CheckTool
		{
			/// <summary>
			/// A null datatype is read from the parameter's own datatype element. For GPComposite
			/// only the first nested datatype is tested, so a composite listing DETable second and
			/// a non-matching type first does not match DETable.
			/// </summary>
			private static bool IsToolDataTypeMatch(XElement typeXml, string? datatype, params string[] supportedTypes)
			{
				return (datatype ??= typeXml.Element("datatype")?.Attribute("name")?.Value) switch
				{
					"GPComposite" => supportedTypes.Contains(typeXml.Element("datatype")
					                        ?.Elements("datatype")
					                        .FirstOrDefault()
					                        ?.Attribute("name")
					                        ?.Value),
					var t when supportedTypes.Contains(t) => true,
					_ => false,
				};
			}

			public static bool IsToolDataTypeSupportedForMem(XElement typeXml, string? datatype = null)
			{
				return IsToolDataTypeMatch(typeXml, datatype, "DEFeatureClass", "DETable", "DERasterDataset");
			}

			public static bool IsToolDataTypeValidatedFirst(XElement typeXml, string? datatype = null)
			{
				return IsToolDataTypeMatch(typeXml, datatype, "GPFieldMapping", "GPSARemap", "GPSASemiVariogram", "GPFieldInfo", "GPExtent");
			}

			/// <summary>
			/// A GPSQLExpression with no control_guid attribute also counts as a where clause,
			/// since the comparison against null is false.
			/// </summary>
			public static bool IsSQLWhereClause(XElement typeXml, string datatype)
			{
				if (datatype == "GPSQLExpression")
				{
					// non-join GPSQLExpression
					return !string.Equals(typeXml.Element("datatype")?.Attribute("control_guid")?.Value, "{CD56692A-4968-45D0-9D88-45E4946AB3DD}", StringComparison.OrdinalIgnoreCase);
				}
				
				return false;
			}
		}
	}
}
