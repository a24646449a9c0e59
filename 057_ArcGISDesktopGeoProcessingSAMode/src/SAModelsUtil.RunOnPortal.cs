/*
 * Runs a saved suitability model on a portal raster analysis service as two chained jobs: one
 * builds a suitability raster from a function chain, and the other locates regions on that raster.
 * RunSuitabilityModelOnPortal first validates the model and checks that the GenerateRaster and
 * LocateRegions tasks are available. It then reads the model's General, Control, Suitability and
 * optional Locate sections from a JSON file into SuitabilityRow objects. The rows become transform
 * property sets, data connections and weights, which SuitabilityRunContext turns into function
 * chain XML and submits as the first job. The job's image service URL is stored in
 * SuitabilityResultContext to derive the locate inputs, and a LocateRegionsContext that holds the
 * same runContext submits the second job. Both jobs are polled until they reach a terminal status,
 * and message boxes report the outcome.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Portal;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Dataset;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Extensions.Metadata.Editor;
using ArcGIS.Desktop.Internal.Mapping.Geoprocessing;
using ArcGIS.Desktop.Internal.Mapping.Help;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ESRI.ArcGIS.ItemIndex;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using static ArcGIS.Desktop.GeoProcessing.SAModels.AreasParameters;
using static ArcGIS.Desktop.GeoProcessing.SAModels.ControlParameters;
using static ArcGIS.Desktop.GeoProcessing.SAModels.SuitabilityParameters;
using static ArcGIS.Desktop.GeoProcessing.SAModels.UniqueTransformViewModel;
using static ArcGIS.Desktop.GeoProcessing.SAModels.RangeTransformViewModel;
using WpfColorFontDialog;
using static ArcGIS.Desktop.GeoProcessing.SAModels.SAInputRasterTypes;
using Geoprocessing = ArcGIS.Desktop.Core.Geoprocessing.Geoprocessing;

namespace ArcGIS.Desktop.GeoProcessing.SAModels
{
    internal partial class SAModelsUtil
	{
		/// <summary>
		/// Declared async void, so callers get no task to await and learn the outcome only through
		/// the message boxes shown here. path names the saved models JSON file, and name selects
		/// the model section inside that file.
		/// </summary>
		private async void RunSuitabilityModelOnPortal(string path, string name)
		{
			// Both arguments must be non-empty. If either is missing, the call ends without any
			// message.
			if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(path))
			{
				return;
			}
			// Validation runs before the file is read here. A non-empty result is the reason for
			// the failure and is shown after the quoted model name.
			string validationError = await ValidateModelForSharing(path, name);
			if (!string.IsNullOrEmpty(validationError))
			{
				// The message is joined from five parts, so for model M and error E it reads
				// ModelInvalid4Run followed by 'M'. E.
				DialogManager.ShowMessageBox(string.Concat(new string[5]
				{
					LocalResources.SaModelsResources.ModelInvalid4Run,
					"'",
					name,
					"'. ",
					validationError
				}), LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			// The availability checks run on the CIM thread through QueuedTask. The suitability
			// job needs GenerateRaster, so this check must pass before any portal item is created.
			if (!(await QueuedTask.Run(() => GeoprocessingModule.SAService.CheckTaskAvailability("GenerateRaster"), TaskCreationOptions.None)))
			{
				DialogManager.ShowMessageBox(LocalResources.SaModelsResources.SMapServiceMissing, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			// LocateRegions is checked separately so the user sees which task is missing. This
			// check runs only after GenerateRaster has passed.
			if (!(await QueuedTask.Run(() => GeoprocessingModule.SAService.CheckTaskAvailability("LocateRegions"), TaskCreationOptions.None)))
			{
				DialogManager.ShowMessageBox(LocalResources.SaModelsResources.SLocServiceMissing, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}
			// The reader is disposed in the outer finally, which also covers the early returns
			// inside the try.
			StreamReader streamReader = new StreamReader(path);
			try
			{
				// resultContext carries the suitability job's image service URL from the first job
				// to the locate step, which reads it to build its input XML.
				SuitabilityResultContext resultContext = new SuitabilityResultContext();
				// The file must hold SAModels.Info.ModelNames and a section keyed by the model
				// name. A missing SAModels or Info node throws, and the outer catch then shows
				// ModelRunErr3.
				JObject modelsJson = JObject.Parse(streamReader.ReadToEnd());
				// If ModelNames exists but is not an array, the cast throws and the outer catch
				// reports ModelRunErr3. If it is missing, the cast gives null and the call returns
				// silently.
				JArray modelNames = (JArray)modelsJson["SAModels"]["Info"]["ModelNames"];
				if (modelNames == null)
				{
					return;
				}
				// This branch is reached only when name is empty, and that case already returned
				// above. In that case the first listed model name would be used.
				if (string.IsNullOrEmpty(name))
				{
					name = GetStringValueFromJArray(modelNames, 0);
				}
				if (string.IsNullOrEmpty(name))
				{
					return;
				}
				// The run stops silently when no local map is open.
				if (GetLocalMap() == null)
				{
					return;
				}
				JObject generalJson = null;
				JObject controlJson = null;
				JObject suitabilityJson = null;
				// The model section is looked up by name directly under SAModels, beside Info. If
				// no section has that name, modelJson is null and the check below reports
				// ModelRunErr1.
				JObject modelJson = (JObject)modelsJson["SAModels"][name];
				if (modelJson != null)
				{
					// JObject lookups are case-sensitive, so the section keys must match General,
					// Control and Suitability exactly.
					generalJson = (JObject)modelJson["General"];
					controlJson = (JObject)modelJson["Control"];
					suitabilityJson = (JObject)modelJson["Suitability"];
				}
				// General, Control and Suitability are all required. Locate is optional and falls
				// back to the service defaults below.
				if (generalJson == null || controlJson == null || suitabilityJson == null)
				{
					DialogManager.ShowMessageBox(LocalResources.SaModelsResources.ModelRunErr1, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				string validatedFilePath = GetValidatedFilePath((string)controlJson["OutRaster"]);
				if (!string.IsNullOrEmpty(validatedFilePath))
				{
					Path.GetFileName(validatedFilePath);
				}
				// modelName is read from the General section, not from the name argument. It is
				// the value sent as the job's ModelName property.
				string modelName = (string)generalJson["ModelName"];
				// The three control indices are used later: weightByIndex decides how stored
				// weights are scaled, and scaleIndex decides which output scale the transforms
				// get.
				int modelInputIndex = GetJObjectIntValue(controlJson, "ModelInputIndex");
				int weightByIndex = GetJObjectIntValue(controlJson, "WeightByIndex");
				int scaleIndex = GetJObjectIntValue(controlJson, "ScaleIndex");
				// ModelInputIndex 0 means the model runs on criteria. Any other value runs it on
				// submodels.
				bool useCriteria = modelInputIndex == 0;
				GetJObjectStringValue(controlJson, "RestrictedMapConnect");
				string restrictedAppliedMapConnect = GetJObjectStringValue(controlJson, "RestrictedAppliedMapConnect");
				GetJObjectStringValue(controlJson, "RestrictedMapColorizer");
				// Restricted areas are applied only when an applied map connection was saved.
				bool useRestrictedAreas = !string.IsNullOrEmpty(restrictedAppliedMapConnect);
				ObservableCollection<RestrictedItemsQueryClause> restrictedQueries = null;
				// Each query list stays null when its key is absent. When present, every element
				// becomes one clause, in file order.
				JArray restrictedQueriesJson = (JArray)controlJson["RestrictedQueries"];
				if (restrictedQueriesJson != null)
				{
					restrictedQueries = new ObservableCollection<RestrictedItemsQueryClause>();
					// Each token is written back to JSON text and deserialized into a
					// RestrictedItemsQueryClause, so that type's JSON mapping decides which fields
					// are filled.
					foreach (JToken queryJson in restrictedQueriesJson)
					{
						RestrictedItemsQueryClause restrictedItemsQueryClause = JsonConvert.DeserializeObject<RestrictedItemsQueryClause>(queryJson.ToString());
						restrictedQueries.Add(restrictedItemsQueryClause);
					}
				}
				ObservableCollection<RestrictedItemsQueryClause> restrictedAppliedQueries = null;
				JArray restrictedAppliedQueriesJson = (JArray)controlJson["RestrictedAppliedQueries"];
				if (restrictedAppliedQueriesJson != null)
				{
					restrictedAppliedQueries = new ObservableCollection<RestrictedItemsQueryClause>();
					foreach (JToken appliedQueryJson in restrictedAppliedQueriesJson)
					{
						RestrictedItemsQueryClause appliedQueryClause = JsonConvert.DeserializeObject<RestrictedItemsQueryClause>(appliedQueryJson.ToString());
						restrictedAppliedQueries.Add(appliedQueryClause);
					}
				}
				// scaleFrom and scaleTo are parallel arrays, and they match the keys of
				// scaleIndices position for position. Index 3 is the scale 1 to 9. Keep all three
				// in the same order.
				string[] scaleFrom = new string[6]
				{
					"0",
					"1",
					"1",
					"1",
					"1",
					"1"
				};
				string[] scaleTo = new string[6]
				{
					"1",
					"3",
					"5",
					"9",
					"10",
					"100"
				};
				// Only the count of scaleLabels is used below, as the upper bound for a stored
				// scale index. It holds one entry per element of scaleFrom, six in all.
				List<string> scaleLabels = new List<string>();
				for (int i = 0; i < scaleFrom.Length; i++)
				{
					string scaleLabel = scaleFrom[i] + LocalResources.SaModelsResources.ScaleFromTo + scaleTo[0];
					scaleLabels.Add(scaleLabel);
				}
				// Each key is a (from, to) pair and each value is its position in scaleFrom and
				// scaleTo. For example, (1.0, 10.0) maps to 4 and (1.0, 100.0) maps to 5.
				Dictionary<Tuple<double, double>, int> scaleIndices = new Dictionary<Tuple<double, double>, int>
				{
					{
						new Tuple<double, double>(0.0, 1.0),
						0
					},
					{
						new Tuple<double, double>(1.0, 3.0),
						1
					},
					{
						new Tuple<double, double>(1.0, 5.0),
						2
					},
					{
						new Tuple<double, double>(1.0, 9.0),
						3
					},
					{
						new Tuple<double, double>(1.0, 10.0),
						4
					},
					{
						new Tuple<double, double>(1.0, 100.0),
						5
					}
				};
				// A missing key makes the cast return a null JArray, and that null is passed on to
				// the helpers as is. CriteriaNames is the only array whose Count is read directly,
				// so a file without it throws at the loop and ends in the outer catch.
				JArray criteriaNames = (JArray)suitabilityJson["CriteriaNames"];
				JArray xformNames = (JArray)suitabilityJson["XformNames"];
				JArray criteriaUris = (JArray)suitabilityJson["CriteriaURIs"];
				JArray xmlDataConns = (JArray)suitabilityJson["XmlDataConns"];
				JArray xmlXfmConns = (JArray)suitabilityJson["XmlXfmConns"];
				JArray transformCategories = (JArray)suitabilityJson["TransformCategory"];
				JArray weightValues = (JArray)suitabilityJson["WeightValues"];
				JArray minWeights = (JArray)suitabilityJson["MinWeights"];
				JArray maxWeights = (JArray)suitabilityJson["MaxWeights"];
				JArray isSelected = (JArray)suitabilityJson["IsSelected"];
				JArray criteriaStates = (JArray)suitabilityJson["CriteriaState"];
				JArray tableConnections = (JArray)suitabilityJson["TableConnection"];
				JArray hasJoins = (JArray)suitabilityJson["HasJoins"];
				JArray hasSavedTransforms = (JArray)suitabilityJson["HasSavedTransform"];
				JArray savedTransformXmls = (JArray)suitabilityJson["SavedTransformXML"];
				JArray savedTransformDatasets = (JArray)suitabilityJson["SavedTransformDataset"];
				JArray uniqueFieldIndices = (JArray)suitabilityJson["UniqueFieldIndex"];
				JArray uniqueTransformFields = (JArray)suitabilityJson["UniqueTransformField"];
				JArray uniqueTransformUsed = (JArray)suitabilityJson["UniqueTransformUsed"];
				JArray rangeFieldIndices = (JArray)suitabilityJson["RangeFieldIndex"];
				JArray rangeTransformFields = (JArray)suitabilityJson["RangeTransformField"];
				JArray rangeTransformUsed = (JArray)suitabilityJson["RangeTransformUsed"];
				JArray continuousTransformNames = (JArray)suitabilityJson["ContinuousTransformName"];
				JArray continuousTransformTypes = (JArray)suitabilityJson["ContinuousTransformType"];
				JArray continuousTransformUsed = (JArray)suitabilityJson["ContinuousTransformUsed"];
				JArray layerExtents = (JArray)suitabilityJson["LayerExtent"];
				JArray allNodata = (JArray)suitabilityJson["AllNodata"];
				JArray isInteger = (JArray)suitabilityJson["IsInteger"];
				JArray isSubmodel = (JArray)suitabilityJson["IsSubmodel"];
				JArray transformUris = (JArray)suitabilityJson["TransformURIs"];
				// suitabilityRows keeps file order, which is also the order in which data
				// connections and weights are later sent to the service.
				ObservableCollection<SuitabilityRow> suitabilityRows = new ObservableCollection<SuitabilityRow>();
				// Every per-criterion array is indexed in parallel with CriteriaNames. The JArray
				// helpers are given the same j for each attribute, so the arrays must share this
				// order.
				for (int j = 0; j < criteriaNames.Count; j++)
				{
					SuitabilityRow row = new SuitabilityRow();
					row.FromPortal = true;
					// For example, the third criterion reads element 2 of CriteriaNames,
					// XformNames and every other per-criterion array.
					row.RasterName = GetStringValueFromJArray(criteriaNames, j);
					row.TransformName = GetStringValueFromJArray(xformNames, j);
					row.XmlDataConn = GetStringValueFromJArray(xmlDataConns, j);
					row.XmlXfmConn = GetStringValueFromJArray(xmlXfmConns, j);
					// WeightValue is read as a double, while the minimum and maximum weights and
					// the transform category are read as ints.
					row.WeightValue = GetDoubleValueFromJArray(weightValues, j);
					row.MinWeight = GetIntValueFromJArray(minWeights, j);
					row.MaxWeight = GetIntValueFromJArray(maxWeights, j);
					row.IsSelected = GetBoolValueFromJArray(isSelected, j);
					row.TransformCategory = GetIntValueFromJArray(transformCategories, j);
					row.XmltblConn = GetStringValueFromJArray(tableConnections, j);
					row.HasJoin = GetBoolValueFromJArray(hasJoins, j);
					row.HasSavedTransform = GetBoolValueFromJArray(hasSavedTransforms, j);
					row.SaveTransformedDatasetXML = GetStringValueFromJArray(savedTransformXmls, j);
					// Only the saved transformed-dataset path goes through GetValidatedFilePath.
					// The other strings are copied as stored.
					row.SaveTransformedDatasetPath = GetValidatedFilePath(GetStringValueFromJArray(savedTransformDatasets, j));
					row.UniqueFieldIndex = GetIntValueFromJArray(uniqueFieldIndices, j);
					row.UniqueTransformField = GetStringValueFromJArray(uniqueTransformFields, j);
					row.UniqueTransformUsed = GetBoolValueFromJArray(uniqueTransformUsed, j);
					row.RangeFieldIndex = GetIntValueFromJArray(rangeFieldIndices, j);
					row.RangeTransformField = GetStringValueFromJArray(rangeTransformFields, j);
					row.RangeTransformUsed = GetBoolValueFromJArray(rangeTransformUsed, j);
					row.ContinuousTransformName = GetStringValueFromJArray(continuousTransformNames, j);
					// The stored integer is cast to XForm without a range check, so any number
					// becomes an XForm value, named or not. An unnamed value matches no branch
					// when the transform properties are built.
					row.ContinuousTransformType = (XForm)GetIntValueFromJArray(continuousTransformTypes, j);
					row.ContinuousTransformUsed = GetBoolValueFromJArray(continuousTransformUsed, j);
					row.AllNodata = GetBoolValueFromJArray(allNodata, j);
					row.IsInteger = GetBoolValueFromJArray(isInteger, j);
					row.IsSubmodel = GetBoolValueFromJArray(isSubmodel, j);
					row.CriteriaURI = GetStringValueFromJArray(criteriaUris, j);
					row.TransformLayerURI = GetStringValueFromJArray(transformUris, j);
					int criteriaState = GetIntValueFromJArray(criteriaStates, j);
					row.IsUsed = false;
					row.IsActive = false;
					// CriteriaState 0 means neither used nor active. 1 means used. 2 means used
					// and active. Only states 1 and 2 clear IsDirty, so any other value leaves the
					// row dirty.
					if (criteriaState == 1)
					{
						row.IsUsed = true;
					}
					else if (criteriaState == 2)
					{
						row.IsUsed = true;
						row.IsActive = true;
					}
					row.IsDirty = true;
					if (criteriaState == 1 || criteriaState == 2)
					{
						row.IsDirty = false;
					}
					JObject transformParams = null;
					// TransformParameters may hold a non-object at position j, such as null, for
					// criteria that have no saved transform.
					JArray transformParamsList = (JArray)suitabilityJson["TransformParameters"];
					if (transformParamsList.ElementAtOrDefault(j) is JObject)
					{
						transformParams = (JObject)transformParamsList.ElementAtOrDefault(j);
					}
					// Submodel rows keep no reclass or function values, even when parameters were
					// saved for them.
					if (transformParams != null && !row.IsSubmodel)
					{
						// Only one parameter kind is read per row, checked in the order unique,
						// range, continuous. A row that holds more than one key keeps only the
						// first kind that matches.
						if (transformParams.ContainsKey("UniqueTransformParams"))
						{
							int uniqueCount = 0;
							if (transformParams != null)
							{
								// UniqueCount sets how many entries are read from each of the
								// three value arrays. Each array must hold at least that many
								// items, or ElementAt throws and the outer catch reports a run
								// error.
								uniqueCount = (int)transformParams["UniqueTransformParams"]["UniqueCount"];
							}
							// A count of zero or less leaves UniqueXFormValues and the field lists
							// unassigned on this row.
							if (uniqueCount > 0)
							{
								JArray uniqueClassValues = (JArray)transformParams["UniqueTransformParams"]["UniqueClassValue"];
								JArray uniqueCategoryValues = (JArray)transformParams["UniqueTransformParams"]["UniqueCategoryValue"];
								JArray uniqueSuitValues = (JArray)transformParams["UniqueTransformParams"]["UniqueSuitValue"];
								// k runs from 0 to UniqueCount minus 1. A count of 3 reads
								// elements 0, 1 and 2 of each value array and builds three rows in
								// that order.
								ObservableCollection<ReclassUniqueRow> uniqueRows = new ObservableCollection<ReclassUniqueRow>();
								for (int k = 0; k < uniqueCount; k++)
								{
									ReclassUniqueRow reclassUniqueRow = new ReclassUniqueRow();
									// Each cast is an explicit JToken conversion. A token that
									// cannot convert to long or string throws, and the outer catch
									// reports ModelRunErr3.
									reclassUniqueRow.UniqueClass = (long)uniqueClassValues.ElementAt(k);
									reclassUniqueRow.UniqueCategory = (string)uniqueCategoryValues.ElementAt(k);
									reclassUniqueRow.UniqueSuitValue = (long)uniqueSuitValues.ElementAt(k);
									uniqueRows.Add(reclassUniqueRow);
								}
								row.UniqueXFormValues = uniqueRows;
								// The field items and their types are read only when the count is
								// positive. They are kept as two lists indexed in parallel,
								// because the submit loop finds a field's position in the items
								// list and reads the type at that same position.
								JArray uniqueFieldItems = (JArray)transformParams["UniqueTransformParams"]["UniqueFieldItems"];
								if (uniqueFieldItems != null && uniqueFieldItems.Count > 0)
								{
									row.UniqueTransformFieldItems = new ObservableCollection<string>();
									for (int k = 0; k < uniqueFieldItems.Count; k++)
									{
										row.UniqueTransformFieldItems.Add((string)uniqueFieldItems.ElementAt(k));
									}
								}
								JArray uniqueFieldTypes = (JArray)transformParams["UniqueTransformParams"]["UniqueFieldTypes"];
								if (uniqueFieldTypes != null && uniqueFieldTypes.Count > 0)
								{
									row.UniqueTransformFieldTypes = new ObservableCollection<int>();
									for (int k = 0; k < uniqueFieldTypes.Count; k++)
									{
										// Field types are kept as integer codes. The submit loop
										// treats code 4 as a string field.
										row.UniqueTransformFieldTypes.Add((int)uniqueFieldTypes.ElementAt(k));
									}
								}
							}
						}
						else if (transformParams.ContainsKey("RangeTransformParams"))
						{
							int rangeCount = 0;
							if (transformParams != null)
							{
								// RangeCount works the same way as UniqueCount. The class, from,
								// to and suit arrays must each hold at least RangeCount items.
								rangeCount = (int)transformParams["RangeTransformParams"]["RangeCount"];
							}
							// A count of zero or less leaves RangeXFormValues and the range field
							// lists unassigned.
							if (rangeCount > 0)
							{
								JArray rangeClassValues = (JArray)transformParams["RangeTransformParams"]["RangeClassValue"];
								JArray rangeFromValues = (JArray)transformParams["RangeTransformParams"]["RangeFromValue"];
								JArray rangeToValues = (JArray)transformParams["RangeTransformParams"]["RangeToValue"];
								JArray rangeSuitValues = (JArray)transformParams["RangeTransformParams"]["RangeSuitValue"];
								ObservableCollection<ReclassRangeRow> rangeRows = new ObservableCollection<ReclassRangeRow>();
								for (int k = 0; k < rangeCount; k++)
								{
									ReclassRangeRow reclassRangeRow = new ReclassRangeRow();
									// The bounds are read as doubles, while class and suit values
									// are read as longs. A saved range from 0 to 2.5 therefore
									// keeps its 2.5 upper bound.
									reclassRangeRow.RangeClass = (long)rangeClassValues.ElementAt(k);
									reclassRangeRow.RangeFrom = (double)rangeFromValues.ElementAt(k);
									reclassRangeRow.RangeTo = (double)rangeToValues.ElementAt(k);
									reclassRangeRow.RangeSuitValue = (long)rangeSuitValues.ElementAt(k);
									rangeRows.Add(reclassRangeRow);
								}
								row.RangeXFormValues = rangeRows;
								JArray rangeFieldItems = (JArray)transformParams["RangeTransformParams"]["RangeFieldItems"];
								if (rangeFieldItems != null && rangeFieldItems.Count > 0)
								{
									row.RangeTransformFieldItems = new ObservableCollection<string>();
									for (int k = 0; k < rangeFieldItems.Count; k++)
									{
										row.RangeTransformFieldItems.Add((string)rangeFieldItems.ElementAt(k));
									}
								}
								JArray rangeFieldTypes = (JArray)transformParams["RangeTransformParams"]["RangeFieldTypes"];
								if (rangeFieldTypes != null && rangeFieldTypes.Count > 0)
								{
									row.RangeTransformFieldTypes = new ObservableCollection<int>();
									for (int k = 0; k < rangeFieldTypes.Count; k++)
									{
										row.RangeTransformFieldTypes.Add((int)rangeFieldTypes.ElementAt(k));
									}
								}
							}
						}
						else if (transformParams.ContainsKey("ContinuousTransformParams") && transformParams["ContinuousTransformParams"].HasValues)
						{
							// A value here that is not an array makes the cast throw, which ends
							// in the outer catch.
							JArray continuousParams = (JArray)transformParams["ContinuousTransformParams"];
							if (continuousParams != null)
							{
								row.ContinuousFunctions = new ObservableCollection<FuncItemContainer>();
								for (int k = 0; k < continuousParams.Count; k++)
								{
									// The function name comes from the position k in the saved
									// list and not from the JSON itself. Each element must
									// therefore hold an object under that name with the keys read
									// below.
									string transformName = GetTransformName(k, false);
									JObject functionJson = (JObject)continuousParams.ElementAt(k);
									if (functionJson != null)
									{
										ObservableCollection<ParameterContainer> parameters = new ObservableCollection<ParameterContainer>();
										// Each name group reads two or three named doubles. A name
										// that matches no group gets only the common threshold
										// values below. Every key read must exist, because
										// converting a missing token to double throws.
										if (transformName == "Gaussian" || transformName == "Near" || transformName == "Small" || transformName == "Large")
										{
											// The ParameterContainer arguments are the key name, a
											// display label and the value. The key name is what
											// GetFunctionParameter matches when the transform
											// properties are built.
											parameters.Add(new ParameterContainer("MidPoint", "Mid point", (double)functionJson[transformName]["MidPoint"]));
											parameters.Add(new ParameterContainer("PointSpread", "Point spread", (double)functionJson[transformName]["PointSpread"]));
										}
										else if (transformName == "MSSmall" || transformName == "MSLarge")
										{
											parameters.Add(new ParameterContainer("MeanMultiplier", "Mean multiplier", (double)functionJson[transformName]["MeanMultiplier"]));
											parameters.Add(new ParameterContainer("StdvMultiplier", "Stdv multiplier", (double)functionJson[transformName]["StdvMultiplier"]));
										}
										else if (transformName == "LogisticGrowth" || transformName == "LogisticDecay")
										{
											parameters.Add(new ParameterContainer("MinimumValue", "Minimum value", (double)functionJson[transformName]["MinimumValue"]));
											parameters.Add(new ParameterContainer("MaximumValue", "Maximum value", (double)functionJson[transformName]["MaximumValue"]));
											parameters.Add(new ParameterContainer("YInterceptPct", "Y-Intercept %", (double)functionJson[transformName]["YInterceptPct"]));
										}
										else if (transformName == "Linear" || transformName == "SymmetricLinear")
										{
											parameters.Add(new ParameterContainer("MinimumValue", "Minimum value", (double)functionJson[transformName]["MinimumValue"]));
											parameters.Add(new ParameterContainer("MaximumValue", "Maximum value", (double)functionJson[transformName]["MaximumValue"]));
										}
										else if (transformName == "Exponential")
										{
											parameters.Add(new ParameterContainer("InputShift", "Input shift", (double)functionJson[transformName]["InputShift"]));
											parameters.Add(new ParameterContainer("BaseFactor", "Base factor", (double)functionJson[transformName]["BaseFactor"]));
										}
										else if (transformName == "Logarithm")
										{
											parameters.Add(new ParameterContainer("InputShift", "Input shift", (double)functionJson[transformName]["InputShift"]));
											parameters.Add(new ParameterContainer("Factor", "Factor", (double)functionJson[transformName]["Factor"]));
										}
										else if (transformName == "Power")
										{
											parameters.Add(new ParameterContainer("InputShift", "Input shift", (double)functionJson[transformName]["InputShift"]));
											parameters.Add(new ParameterContainer("Exponent", "Exponent", (double)functionJson[transformName]["Exponent"]));
										}
										// Every continuous function has the four threshold values
										// and the invert flag, whatever its type. The invert flag
										// is read as a bool, while the others are read as doubles.
										parameters.Add(new ParameterContainer("LowerThreshold", "Lower threshold", (double)functionJson[transformName]["LowerThreshold"]));
										parameters.Add(new ParameterContainer("BelowThreshold", "Value below threshold", (double)functionJson[transformName]["BelowThreshold"]));
										parameters.Add(new ParameterContainer("UpperThreshold", "Upper threshold", (double)functionJson[transformName]["UpperThreshold"]));
										parameters.Add(new ParameterContainer("AboveThreshold", "Value above threshold", (double)functionJson[transformName]["AboveThreshold"]));
										parameters.Add(new ParameterContainer("InvertFunction", "", (bool)functionJson[transformName]["InvertFunction"]));
										// The container is stored under the alternate name. The
										// lookups below accept either name, so this still matches.
										FuncItemContainer funcItem = new FuncItemContainer(GetAlternateTransformName(transformName), parameters);
										row.ContinuousFunctions.Add(funcItem);
									}
								}
							}
						}
					}
					// Every row is added, including submodel rows and rows whose transform
					// parameters were absent or not parsed.
					suitabilityRows.Add(row);
				}
				// The run stops when the file lists no criteria.
				if (suitabilityRows.Count == 0)
				{
					DialogManager.ShowMessageBox(LocalResources.SaModelsResources.ModelRunErr2, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
					return;
				}
				// A saved layer name overrides the localized default. It becomes part of the
				// output item name, the processing template name and the status text.
				string suitabilityLayerName = GetJObjectStringValue(suitabilityJson, "SuitabilityMapLayerName");
				if (string.IsNullOrEmpty(suitabilityLayerName))
				{
					suitabilityLayerName = GetSuitabilityNameFromResources(eSuitabilityLayerType.SuitabilityMap);
				}
				GetJObjectStringValue(suitabilityJson, "SuitabilityMapURI");
				GetJObjectBoolValue(suitabilityJson, "HasFinalSuitability", false);
				// The run stops silently when no suitability XML was saved.
				if (string.IsNullOrEmpty(GetJObjectStringValue(suitabilityJson, "XmlSuitability")))
				{
					return;
				}
				// The scale is read as a float and widened to double. Whole numbers such as 1 and
				// 9 stay exact, which lets the tuple lookup match them. A missing key uses the
				// default 0, so a file with neither key gives (0, 0), which has no entry.
				double fromScale = GetJObjectFloatValue(suitabilityJson, "FromScale", 0f);
				double toScale = GetJObjectFloatValue(suitabilityJson, "ToScale", 0f);
				int storedScaleIndex;
				// A (FromScale, ToScale) pair with no entry in scaleIndices gives -1, so the
				// stored values are kept and reach the transforms unchanged. Tuple keys compare by
				// value, so (1.0, 9.0) read from the file finds index 3.
				if (!scaleIndices.TryGetValue(new Tuple<double, double>(fromScale, toScale), out storedScaleIndex))
				{
					storedScaleIndex = -1;
				}
				// The stored pair is reset only when it names a known scale that differs from the
				// control's ScaleIndex. The reset then takes the bounds of the control's ScaleIndex
				// from scaleFrom and scaleTo, so a ScaleIndex of 2 gives 1 to 5.
				if (storedScaleIndex >= 0 && storedScaleIndex < scaleLabels.Count && storedScaleIndex != scaleIndex)
				{
					// The 1 to 10 fallback remains only when scaleIndex is outside the six
					// entries. For example, a stored 1 to 9 pair gives index 3. With a ScaleIndex
					// of 7 the pair differs, and since 7 is not below 6, the scale becomes 1 to
					// 10.
					fromScale = 1.0;
					toScale = 10.0;
					if (scaleIndex >= 0 && scaleIndex < scaleFrom.Length)
					{
						fromScale = Convert.ToDouble(scaleFrom[scaleIndex]);
						toScale = Convert.ToDouble(scaleTo[scaleIndex]);
					}
				}
				// The job URL starts out empty rather than null, and the first job's result
				// replaces it once polling ends.
				resultContext.suitabilityJobURL = string.Empty;
				string locateRegionsURL = string.Empty;
				// locateRegionsStatus and locateRegionsURL are declared outside the inner try so
				// the final report can read them. If the locate block never assigns them, the
				// report sees these initial values, and the empty URL counts as a failure.
				esriOnlineSAMJobStatus locateRegionsStatus = default(esriOnlineSAMJobStatus);
				SuitabilityRunContext runContext = new SuitabilityRunContext();
				// The progress dialog is owned by runContext. It is created before the inner try
				// so that the matching finally can dispose it on every path.
				runContext.progDlg = new ProgressDialog(LocalResources.SaModelsResources.PortalRunMsg1, LocalResources.SaModelsResources.ProgressCancelMsg, false);
				try
				{
					// The progressor source is used here only to post status text to the dialog as
					// each step starts. This method never reads its cancellation state.
					CancelableProgressorSource cancelableProgressorSource = new CancelableProgressorSource(runContext.progDlg);
					cancelableProgressorSource.Status = LocalResources.SaModelsResources.ComputeFunChain;
					runContext.progDlg.Show();
					// runContext.pProperties collects the model-level values that
					// GenerateFunctionChainXml uses. A null set ends the run without a message,
					// and the finally still disposes the dialog.
					runContext.pProperties = GeoprocessingModule.SAService.CreateNativePropertySet();
					if (runContext.pProperties == null)
					{
						return;
					}
					// The four lists are filled in one pass over the rows. The two transform lists
					// grow together, and the data connection and weight lists grow together for
					// each row that is not skipped.
					List<int> transformCategoryList = new List<int>();
					List<string> dataConnections = new List<string>();
					List<double> weights = new List<double>();
					List<INativePropertySet> transformPropertiesList = new List<INativePropertySet>();
					// If no container matches either name, or no parameter has the given name,
					// FirstOrDefault returns null and the member access throws. Nothing catches
					// that until the outer catch, which reports ModelRunErr3.
					object GetFunctionParameter(SuitabilityRow suitabilityRow, string funcName, string altFuncName, string paramName)
					{
						// This finds the function by its stored name or by its localized alternate
						// name, then reads one named parameter value. Its result feeds the
						// continuous transform properties below.
						return suitabilityRow.ContinuousFunctions.FirstOrDefault((FuncItemContainer x) => x.FuncName == funcName || x.FuncName == altFuncName).ParamContainer.FirstOrDefault((ParameterContainer x) => x.ParamName == paramName).ParamValue;
					}
					// Rows are processed in the order they were read from the file, so the arrays
					// sent to the service follow the CriteriaNames order.
					foreach (SuitabilityRow criterionRow in suitabilityRows)
					{
						INativePropertySet transformProperties = null;
						// Only rows with a transform category of 0 or more and a transform
						// connection get a transform entry. With criteria input, other rows are
						// skipped too, so the data connections and weights stay aligned with the
						// transform lists.
						if (criterionRow.TransformCategory >= 0 && !string.IsNullOrEmpty(criterionRow.XmlXfmConn))
						{
							transformProperties = GeoprocessingModule.SAService.CreateNativePropertySet();
							if (transformProperties == null)
							{
								// A row skipped here adds no transform entry, data connection or
								// weight, in either input mode.
								continue;
							}
							// Categories 0 and 1 share one property layout filled from
							// GetValueRanges, and category 0 is the unique transform. Both use the
							// model-wide scale.
							if (criterionRow.TransformCategory == 0 || criterionRow.TransformCategory == 1)
							{
								string[] inputStrings = null;
								double[] inputFrom = null;
								double[] inputTo = null;
								int[] outputVals = null;
								string transformFieldName = string.Empty;
								// GetValueRanges returns its results only through out parameters.
								// Any of them may come back null, and the check below tests for
								// that.
								GetValueRanges(criterionRow, out inputStrings, out inputFrom, out inputTo, out outputVals, out transformFieldName);
								// A row is skipped when there are no string inputs and no complete
								// from/to pair, or when there are no output values. A skipped row
								// also adds no data connection or weight.
								if (inputStrings == null && (inputFrom == null || inputTo == null) || outputVals == null)
								{
									continue;
								}
								bool useStringField = false;
								if (criterionRow.TransformCategory == 0)
								{
									// A unique transform needs its field to be listed in the saved
									// field items. A type code of 4 in the matching position marks
									// a string field, which sends StringValues in place of numeric
									// ranges.
									int fieldIndex = criterionRow.UniqueTransformFieldItems.IndexOf(transformFieldName);
									if (fieldIndex < 0)
									{
										continue;
									}
									useStringField = (criterionRow.UniqueTransformFieldTypes[fieldIndex] == 4);
								}
								// Both reclass categories send the same keys. StringValues and the
								// numeric range arrays may each be null, depending on what
								// GetValueRanges returned.
								transformProperties.AddKeyValue("HasJoins", criterionRow.HasJoin);
								transformProperties.AddKeyValue("TableConnection", criterionRow.XmltblConn);
								transformProperties.AddKeyValue("TransformCategory", criterionRow.TransformCategory);
								transformProperties.AddKeyValue("UseStringField", useStringField);
								transformProperties.AddKeyValue("StringValues", inputStrings);
								transformProperties.AddKeyValue("FromValues", inputFrom);
								transformProperties.AddKeyValue("ToValues", inputTo);
								transformProperties.AddKeyValue("OutValues", outputVals);
								transformProperties.AddKeyValue("FieldName", transformFieldName);
								// Reclass transforms get the model-wide scale unchanged. Only
								// continuous functions can have the scale swapped by the invert
								// flag.
								transformProperties.AddKeyValue("FromScale", fromScale);
								transformProperties.AddKeyValue("ToScale", toScale);
							}
							else if (criterionRow.TransformCategory == 2)
							{
								transformProperties = GeoprocessingModule.SAService.CreateNativePropertySet();
								if (transformProperties == null)
								{
									continue;
								}
								XForm continuousTransformType = criterionRow.ContinuousTransformType;
								// TransformType is sent as the XForm value. The branches below add
								// the parameters for each named type, and a type with no branch
								// sends only the thresholds and the scale.
								transformProperties.AddKeyValue("TransformType", continuousTransformType);
								if (continuousTransformType == XForm.Gaussian)
								{
									transformProperties.AddKeyValue("MidPoint", GetFunctionParameter(criterionRow, "Gaussian", LocalResources.SaModelsResources.ContFuncGaussian, "MidPoint"));
									transformProperties.AddKeyValue("PointSpread", GetFunctionParameter(criterionRow, "Gaussian", LocalResources.SaModelsResources.ContFuncGaussian, "PointSpread"));
								}
								if (continuousTransformType == XForm.Near)
								{
									transformProperties.AddKeyValue("MidPoint", GetFunctionParameter(criterionRow, "Near", LocalResources.SaModelsResources.ContFuncNear, "MidPoint"));
									transformProperties.AddKeyValue("PointSpread", GetFunctionParameter(criterionRow, "Near", LocalResources.SaModelsResources.ContFuncNear, "PointSpread"));
								}
								if (continuousTransformType == XForm.Small)
								{
									transformProperties.AddKeyValue("MidPoint", GetFunctionParameter(criterionRow, "Small", LocalResources.SaModelsResources.ContFuncSmall, "MidPoint"));
									transformProperties.AddKeyValue("PointSpread", GetFunctionParameter(criterionRow, "Small", LocalResources.SaModelsResources.ContFuncSmall, "PointSpread"));
								}
								if (continuousTransformType == XForm.Large)
								{
									transformProperties.AddKeyValue("MidPoint", GetFunctionParameter(criterionRow, "Large", LocalResources.SaModelsResources.ContFuncLarge, "MidPoint"));
									transformProperties.AddKeyValue("PointSpread", GetFunctionParameter(criterionRow, "Large", LocalResources.SaModelsResources.ContFuncLarge, "PointSpread"));
								}
								else if (continuousTransformType == XForm.Linear)
								{
									transformProperties.AddKeyValue("MinimumValue", GetFunctionParameter(criterionRow, "Linear", LocalResources.SaModelsResources.ContFuncLinear, "MinimumValue"));
									transformProperties.AddKeyValue("MaximumValue", GetFunctionParameter(criterionRow, "Linear", LocalResources.SaModelsResources.ContFuncLinear, "MaximumValue"));
								}
								else if (continuousTransformType == XForm.Symmetric_Linear)
								{
									transformProperties.AddKeyValue("MinimumValue", GetFunctionParameter(criterionRow, "SymmetricLinear", LocalResources.SaModelsResources.ContFuncSymLinear, "MinimumValue"));
									transformProperties.AddKeyValue("MaximumValue", GetFunctionParameter(criterionRow, "SymmetricLinear", LocalResources.SaModelsResources.ContFuncSymLinear, "MaximumValue"));
								}
								else if (continuousTransformType == XForm.Logistic_Growth)
								{
									transformProperties.AddKeyValue("MinimumValue", GetFunctionParameter(criterionRow, "LogisticGrowth", LocalResources.SaModelsResources.ContFuncLogGrow, "MinimumValue"));
									transformProperties.AddKeyValue("MaximumValue", GetFunctionParameter(criterionRow, "LogisticGrowth", LocalResources.SaModelsResources.ContFuncLogGrow, "MaximumValue"));
									transformProperties.AddKeyValue("YInterceptPct", GetFunctionParameter(criterionRow, "LogisticGrowth", LocalResources.SaModelsResources.ContFuncLogGrow, "YInterceptPct"));
								}
								else if (continuousTransformType == XForm.Logistic_Decay)
								{
									transformProperties.AddKeyValue("MinimumValue", GetFunctionParameter(criterionRow, "LogisticDecay", LocalResources.SaModelsResources.ContFuncLogDecay, "MinimumValue"));
									transformProperties.AddKeyValue("MaximumValue", GetFunctionParameter(criterionRow, "LogisticDecay", LocalResources.SaModelsResources.ContFuncLogDecay, "MaximumValue"));
									transformProperties.AddKeyValue("YInterceptPct", GetFunctionParameter(criterionRow, "LogisticDecay", LocalResources.SaModelsResources.ContFuncLogDecay, "YInterceptPct"));
								}
								else if (continuousTransformType == XForm.Exponential)
								{
									transformProperties.AddKeyValue("InputShift", GetFunctionParameter(criterionRow, "Exponential", LocalResources.SaModelsResources.ContFuncExpo, "InputShift"));
									transformProperties.AddKeyValue("BaseFactor", GetFunctionParameter(criterionRow, "Exponential", LocalResources.SaModelsResources.ContFuncExpo, "BaseFactor"));
								}
								else if (continuousTransformType == XForm.Logarithm)
								{
									transformProperties.AddKeyValue("InputShift", GetFunctionParameter(criterionRow, "Logarithm", LocalResources.SaModelsResources.ContFuncLog, "InputShift"));
									transformProperties.AddKeyValue("Factor", GetFunctionParameter(criterionRow, "Logarithm", LocalResources.SaModelsResources.ContFuncLog, "Factor"));
								}
								else if (continuousTransformType == XForm.Power)
								{
									transformProperties.AddKeyValue("InputShift", GetFunctionParameter(criterionRow, "Power", LocalResources.SaModelsResources.ContFuncPower, "InputShift"));
									transformProperties.AddKeyValue("Exponent", GetFunctionParameter(criterionRow, "Power", LocalResources.SaModelsResources.ContFuncPower, "Exponent"));
								}
								else if (continuousTransformType == XForm.MSSmall)
								{
									transformProperties.AddKeyValue("MeanMultiplier", GetFunctionParameter(criterionRow, "MSSmall", LocalResources.SaModelsResources.ContFuncMSSmall, "MeanMultiplier"));
									transformProperties.AddKeyValue("StdvMultiplier", GetFunctionParameter(criterionRow, "MSSmall", LocalResources.SaModelsResources.ContFuncMSSmall, "StdvMultiplier"));
								}
								else if (continuousTransformType == XForm.MSLarge)
								{
									transformProperties.AddKeyValue("MeanMultiplier", GetFunctionParameter(criterionRow, "MSLarge", LocalResources.SaModelsResources.ContFuncMSLarge, "MeanMultiplier"));
									transformProperties.AddKeyValue("StdvMultiplier", GetFunctionParameter(criterionRow, "MSLarge", LocalResources.SaModelsResources.ContFuncMSLarge, "StdvMultiplier"));
								}
								// The thresholds are looked up by the row's saved
								// ContinuousTransformName and its alternate, not by the XForm
								// type. That name must therefore match one of the row's function
								// containers, or the lookup throws.
								string xfmName = criterionRow.ContinuousTransformName;
								string altXfmName = GetAlternateTransformName(xfmName);
								// The four thresholds come from the same container, so a row whose
								// saved parameters lack any of them would already have failed
								// while parsing.
								transformProperties.AddKeyValue("LowerThreshold", GetFunctionParameter(criterionRow, xfmName, altXfmName, "LowerThreshold"));
								transformProperties.AddKeyValue("BelowThreshold", GetFunctionParameter(criterionRow, xfmName, altXfmName, "BelowThreshold"));
								transformProperties.AddKeyValue("UpperThreshold", GetFunctionParameter(criterionRow, xfmName, altXfmName, "UpperThreshold"));
								transformProperties.AddKeyValue("AboveThreshold", GetFunctionParameter(criterionRow, xfmName, altXfmName, "AboveThreshold"));
								double transformFromScale = fromScale;
								double transformToScale = toScale;
								// When the function's InvertFunction parameter is set, the output
								// scale is swapped. With a 1 to 10 scale the transform is sent
								// FromScale 10 and ToScale 1, so high inputs score low.
								if (criterionRow.ContinuousFunctions.FirstOrDefault((FuncItemContainer x) => x.FuncName == xfmName || x.FuncName == altXfmName).ParamContainer.FirstOrDefault((ParameterContainer x) => x.ParamName == "InvertFunction").UseInvert)
								{
									transformFromScale = toScale;
									transformToScale = fromScale;
								}
								transformProperties.AddKeyValue("FromScale", transformFromScale);
								transformProperties.AddKeyValue("ToScale", transformToScale);
							}
							if (transformProperties == null)
							{
								continue;
							}
							// transformCategoryList and transformPropertiesList grow together, so
							// the category at each index describes the property set at the same
							// index.
							transformCategoryList.Add(criterionRow.TransformCategory);
							transformPropertiesList.Add(transformProperties);
						}
						else if (useCriteria)
						{
							continue;
						}
						// XmlDataConn is sent exactly as saved, with no validation here.
						dataConnections.Add(criterionRow.XmlDataConn);
						// The stored weight is used as is when WeightByIndex is 0; any other index
						// treats it as a percentage, so 25 becomes 0.25.
						double weight = (weightByIndex == 0) ? criterionRow.WeightValue : (criterionRow.WeightValue / 100.0);
						weights.Add(weight);
					}
					runContext.pProperties.AddKeyValue("ModelName", modelName);
					runContext.pProperties.AddKeyValue("TransformCategories", transformCategoryList.ToArray());
					runContext.pProperties.AddKeyValue("TransformProperties", transformPropertiesList.ToArray());
					// LayerProjectID ties the run to the current project's ID.
					runContext.pProperties.AddKeyValue("LayerProjectID", Project.Current.GetID());
					runContext.pProperties.AddKeyValue("DataConnections", dataConnections.ToArray());
					runContext.pProperties.AddKeyValue("Weights", weights.ToArray());
					runContext.pProperties.AddKeyValue("ModelInputs", useCriteria ? "Criteria" : "Submodels");
					// The flag and the connection are sent together, and the flag is false
					// whenever the connection is empty.
					runContext.pProperties.AddKeyValue("UseRestrictedAreas", useRestrictedAreas);
					runContext.pProperties.AddKeyValue("RestrictedAppliedMapConnect", restrictedAppliedMapConnect);
					// The function chain is built on the CIM thread from the property set that was
					// filled above. It must run after every AddKeyValue call.
					string functionChainXml = await QueuedTask.Run((Func<string>)runContext.GenerateFunctionChainXml, TaskCreationOptions.None);
					// The output name starts with the model name, so model Site with layer
					// Suitability gives Site_Suitability.
					string layerName = name + "_" + suitabilityLayerName;
					if (string.IsNullOrEmpty(layerName))
					{
						layerName = GetSuitabilityNameFromResources(eSuitabilityLayerType.SuitabilityMap);
					}
					// A timestamp suffix keeps repeated runs from reusing the same output item
					// name. Path characters and the listed punctuation are then replaced with
					// underscores.
					string outputName = layerName.Replace(' ', '_') + DateTime.Now.ToString("_yyyyMMddHHmmssf");
					// The replacement set covers invalid file name and path characters plus the
					// bracketed punctuation, which includes the hyphen and colon. A layer named
					// Site A becomes Site_A, followed by an underscore and the time digits.
					string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()) + "[{(#@^&$~`:-,;)}]";
					for (int k = 0; k < invalidChars.Length; k++)
					{
						char oldChar = invalidChars[k];
						outputName = outputName.Replace(oldChar, '_');
					}
					// outputSettings and the item info are dynamic, so member names are checked
					// only at run time. runContext and outputSettings hold the same item info
					// object, so a value filled in through one is seen through the other.
					dynamic outputSettings = new ObservableDynamicObject();
					runContext.outputWebItemInfo = new ObservableDynamicObject();
					// The new item starts unregistered, with no tags, description or sharing data.
					// TagsText holds a fixed placeholder string.
					runContext.outputWebItemInfo.IsRegistered = false;
					runContext.outputWebItemInfo.URI = outputName;
					runContext.outputWebItemInfo.TagsText = "Add Tag(s)";
					runContext.outputWebItemInfo.Tags = new ObservableCollection<string>();
					runContext.outputWebItemInfo.Description = string.Empty;
					runContext.outputWebItemInfo.SharingInfoJSON = string.Empty;
					runContext.outputWebItemInfo.TilesOnly = false;
					cancelableProgressorSource.Status = LocalResources.SaModelsResources.CreateServiceItm;
					outputSettings.OutputWebItemInfo = runContext.outputWebItemInfo;
					outputSettings.SettingsJSON = string.Empty;
					// The output item must be created first, because the job's outputName refers
					// to the ItemID that this call fills in.
					if (!(await CreateOutputServiceItemAsync(outputSettings.OutputWebItemInfo)))
					{
						DialogManager.ShowMessageBox(LocalResources.SaModelsResources.CreateServiceFail, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
						runContext.progDlg.Hide();
						return;
					}
					// processingTemplate gathers the name, category, function chain and output
					// info. Its values are then copied into toolParams and onto runContext.
					dynamic processingTemplate = new ExpandoObject();
					processingTemplate.ProcessingTemplateName = suitabilityLayerName;
					// The category gets its own timestamp, so two runs of the same model get
					// different template categories.
					string templateCategory = "Custom/Custom" + DateTime.Now.ToString("_yyyyMMddHHmmssf");
					processingTemplate.ProcessingTemplateCategory = templateCategory ?? "";
					processingTemplate.RFTXML = functionChainXml;
					processingTemplate.SettingsJSON = outputSettings.SettingsJSON;
					processingTemplate.OutputWebItemInfo = outputSettings.OutputWebItemInfo;
					if (GeoprocessingModule.SAService.CreateNativePropertySet() == null)
					{
						runContext.progDlg.Hide();
						return;
					}
					runContext.toolParams = new Dictionary<string, string>();
					// toolParams holds strings only. rasterArguments and rasterProperties are sent
					// empty, and context carries the empty SettingsJSON.
					runContext.toolParams.Add("rasterFunction", processingTemplate.RFTXML);
					// outputName is sent as a JSON object that refers to the created item, for
					// example {"itemId" : "<id>"}.
					runContext.toolParams.Add("outputName", "{\"itemId\" : \"" + processingTemplate.OutputWebItemInfo.ItemID + "\"}");
					runContext.toolParams.Add("rasterArguments", string.Empty);
					runContext.toolParams.Add("rasterProperties", string.Empty);
					runContext.toolParams.Add("context", processingTemplate.SettingsJSON);
					cancelableProgressorSource.Status = suitabilityLayerName + LocalResources.SaModelsResources.ServiceSubmit;
					// The template name and category are copied onto runContext, next to
					// toolParams, before the job is started.
					runContext.fxName = processingTemplate.ProcessingTemplateName;
					runContext.fxCategoryID = processingTemplate.ProcessingTemplateCategory;
					// The job is submitted on a background thread. Awaiting it waits until the
					// submission returns, and polling then repeats until a terminal state is
					// reached.
					Task<SAMJob> suitabilityJob = BackgroundTask.Run(TaskPriority.normal, (Func<SAMJob>)runContext.SubmitSuitabilityJob, BackgroundProgressor.None, TaskContinuationOptions.None);
					cancelableProgressorSource.Status = LocalResources.SaModelsResources.WaitFor + suitabilityLayerName + LocalResources.SaModelsResources.ServiceToComp;
					esriOnlineSAMJobStatus suitabilityStatus;
					do
					{
						// Each pass awaits the same job task, which completes once, and then asks
						// for a fresh status. Between passes the loop waits only on
						// GetStatusAsync.
						suitabilityStatus = await (await suitabilityJob).GetStatusAsync();
					}
					while (suitabilityStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobSucceeded && suitabilityStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobTimedOut && suitabilityStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobFailed && suitabilityStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobCancelled && suitabilityStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobCancelling && suitabilityStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobDeleting && suitabilityStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobDeleted);
					// Reading Result does not block here, because the loop has already awaited the
					// completed task.
					resultContext.suitabilityJobURL = suitabilityJob.Result.GetImageServiceURL();
					// Any terminal state other than Succeeded, or a missing image service URL,
					// stops the run before the locate step.
					if (suitabilityStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobSucceeded || string.IsNullOrEmpty(resultContext.suitabilityJobURL))
					{
						DialogManager.ShowMessageBox(LocalResources.SaModelsResources.ModelCreateFail1, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}
					// The locate step derives its inputs from the suitability result. It needs the
					// job URL that was stored in resultContext.
					string locateRegionsInputXml = await QueuedTask.Run((Func<string>)resultContext.GetLocateRegionsInputXml, TaskCreationOptions.None);
					if (string.IsNullOrEmpty(locateRegionsInputXml))
					{
						DialogManager.ShowMessageBox(LocalResources.SaModelsResources.ModelCreateFail2, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
						return;
					}
					cancelableProgressorSource.Status = LocalResources.SaModelsResources.LRServRun;
					// The service defaults are read first. The saved Locate section, when present,
					// then overrides them.
					INativePropertySet locateDefaults = GeoprocessingModule.SAService.GetLocateRegionsDefaults(locateRegionsInputXml);
					if (locateDefaults == null)
					{
						// A null defaults set ends the run with no message. The dialog is not
						// hidden first, but the finally disposes it.
						return;
					}
					// The suitability job's image service URL becomes the locate input raster. It
					// is wrapped as JSON just before submission.
					string inputRaster = resultContext.suitabilityJobURL;
					// Each default is cast to string, so the service must return text or null for
					// every key. Any other value type makes the cast throw.
					string totalArea = (string)locateDefaults.GetValue("TotalArea");
					string areaUnits = (string)locateDefaults.GetValue("AreaUnits");
					string regionCount = (string)locateDefaults.GetValue("RegionCount");
					string regionShape = (string)locateDefaults.GetValue("RegionShape");
					string regionOrientation = (string)locateDefaults.GetValue("RegionOrientation");
					string tradeOffPct = (string)locateDefaults.GetValue("TradeOffPct");
					string evalMethod = (string)locateDefaults.GetValue("EvalMethod");
					string regionMinArea = (string)locateDefaults.GetValue("RegionMinArea");
					string regionMaxArea = (string)locateDefaults.GetValue("RegionMaxArea");
					string minDistance = (string)locateDefaults.GetValue("MinDistBetRegions");
					string maxDistance = (string)locateDefaults.GetValue("MaxDistBetRegions");
					string distanceUnits = (string)locateDefaults.GetValue("DistanceUnits");
					string existingRegions = (string)locateDefaults.GetValue("ExistingRegions");
					string neighborGrowth = (string)locateDefaults.GetValue("NeighborGrowth");
					string islandsAllowed = (string)locateDefaults.GetValue("IslandsAllowed");
					string seedCount = (string)locateDefaults.GetValue("SeedCount");
					string resolutionGrowth = (string)locateDefaults.GetValue("ResolutionGrowth");
					string selectionMethod = (string)locateDefaults.GetValue("SelectionMethod");
					// The locate layer name starts as the localized default. A saved Locate
					// section may replace it, and an empty result is restored below.
					string locateLayerName = GetSuitabilityNameFromResources(eSuitabilityLayerType.SuitableLocations);
					JObject locateJson = (JObject)modelJson["Locate"];
					if (locateJson != null)
					{
						GetJObjectStringValue(locateJson, "LocateRegionsXml");
						locateLayerName = GetJObjectStringValue(locateJson, "LocateRegionsLayerName");
						GetValidatedFilePath(GetJObjectStringValue(locateJson, "OutRegionRaster"));
						// These reads replace the defaults even when the key is missing. Only
						// SeedCount, ResolutionGrowth and SelectionMethod fall back to the service
						// defaults, and they are given a separate default string.
						totalArea = GetJObjectStringValue(locateJson, "TotalArea");
						areaUnits = GetJObjectStringValue(locateJson, "AreaUnits");
						regionCount = GetJObjectStringValue(locateJson, "RegionCount");
						regionShape = GetJObjectStringValue(locateJson, "RegionShape");
						regionOrientation = GetJObjectStringValue(locateJson, "RegionOrientation");
						tradeOffPct = GetJObjectStringValue(locateJson, "TradeOffPct");
						evalMethod = GetJObjectStringValue(locateJson, "EvalMethod");
						regionMinArea = GetJObjectStringValue(locateJson, "RegionMinArea");
						regionMaxArea = GetJObjectStringValue(locateJson, "RegionMaxArea");
						minDistance = GetJObjectStringValue(locateJson, "MinDistBetRegions");
						maxDistance = GetJObjectStringValue(locateJson, "MaxDistBetRegions");
						distanceUnits = GetJObjectStringValue(locateJson, "DistanceUnits");
						existingRegions = GetJObjectStringValue(locateJson, "ExistingRegions");
						neighborGrowth = GetJObjectStringValue(locateJson, "NeighborGrowth");
						islandsAllowed = GetJObjectStringValue(locateJson, "IslandsAllowed");
						seedCount = GetJObjectStringValue(locateJson, "SeedCount", "Based on input", seedCount);
						resolutionGrowth = GetJObjectStringValue(locateJson, "ResolutionGrowth", "Based on input", resolutionGrowth);
						selectionMethod = GetJObjectStringValue(locateJson, "SelectionMethod", "Based on number of regions", selectionMethod);
					}
					if (string.IsNullOrEmpty(locateLayerName))
					{
						locateLayerName = GetSuitabilityNameFromResources(eSuitabilityLayerType.SuitableLocations);
					}
					// The locate item name joins model name, layer name and time digits. Model
					// Site with layer Regions gives Site_Regions followed by the timestamp.
					string locateOutputName = name + "_" + locateLayerName + DateTime.Now.ToString("_yyyyMMddHHmmssf");
					invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()) + "[{(#@^&$~`:-,;)}]";
					for (int k = 0; k < invalidChars.Length; k++)
					{
						char oldChar = invalidChars[k];
						locateOutputName = locateOutputName.Replace(oldChar, '_');
					}
					locateOutputName = locateOutputName.Replace(' ', '_');
					// The locate item info is built like the suitability one and is also kept on
					// runContext, where the locate context reaches it.
					dynamic locateSettings = new ObservableDynamicObject();
					runContext.locateOutputWebItemInfo = new ObservableDynamicObject();
					runContext.locateOutputWebItemInfo.IsRegistered = false;
					runContext.locateOutputWebItemInfo.URI = locateOutputName;
					runContext.locateOutputWebItemInfo.TagsText = "Add Tag(s)";
					runContext.locateOutputWebItemInfo.Tags = new ObservableCollection<string>();
					runContext.locateOutputWebItemInfo.Description = string.Empty;
					runContext.locateOutputWebItemInfo.SharingInfoJSON = string.Empty;
					runContext.locateOutputWebItemInfo.TilesOnly = false;
					locateSettings.OutputWebItemInfo = runContext.locateOutputWebItemInfo;
					locateSettings.SettingsJSON = string.Empty;
					cancelableProgressorSource.Status = LocalResources.SaModelsResources.BuildSVCItem;
					// The start time is captured once, before item creation, and later gives the
					// locate template category its suffix.
					DateTime locateStartTime = DateTime.Now;
					// This try has a catch that only hides the dialog. An exception while creating
					// the item, converting values, submitting or polling is absorbed here, and the
					// final report then reads whatever status and URL were set before it.
					try
					{
						LocateRegionsContext locateContext = new LocateRegionsContext();
						// The locate context holds a reference to runContext, which gives it the
						// same progress dialog and output item info.
						locateContext.runContext = runContext;
						if (!(await CreateOutputServiceItemAsync(locateSettings.OutputWebItemInfo)))
						{
							DialogManager.ShowMessageBox(LocalResources.SaModelsResources.CreateServiceFail, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
							locateContext.runContext.progDlg.Hide();
							return;
						}
						dynamic locateTemplate = new ExpandoObject();
						locateTemplate.ProcessingTemplateName = locateLayerName;
						string locateCategory = "Custom/Custom" + locateStartTime.ToString("_yyyyMMddHHmmssf");
						locateTemplate.ProcessingTemplateCategory = locateCategory ?? "";
						locateTemplate.SettingsJSON = locateSettings.SettingsJSON;
						locateTemplate.OutputWebItemInfo = locateSettings.OutputWebItemInfo;
						locateTemplate.OutputName = "{\"itemId\" : \"" + locateTemplate.OutputWebItemInfo.ItemID + "\"}";
						string outputServiceItemName = locateTemplate.OutputName;
						// The service takes the input raster as a JSON object with a url member.
						inputRaster = "{\"url\":\"" + inputRaster + "\"}";
						// The service expects enum-style values, so a value like "Square
						// Kilometers" becomes SQUARE_KILOMETERS.
						areaUnits = areaUnits.Replace(' ', '_').ToUpper();
						regionShape = regionShape.Replace(' ', '_').ToUpper();
						evalMethod = evalMethod.Replace(' ', '_').ToUpper();
						distanceUnits = distanceUnits.Replace(' ', '_').ToUpper();
						neighborGrowth = neighborGrowth.Replace(' ', '_').ToUpper();
						// An empty value means islands are not allowed. Any other text must parse
						// as a bool, or Convert throws.
						if (string.IsNullOrEmpty(islandsAllowed))
						{
							islandsAllowed = "false";
						}
						islandsAllowed = Convert.ToBoolean(islandsAllowed) ? "TRUE" : "FALSE";
						string locateContextJson = locateTemplate.SettingsJSON;
						// The property set holds typed values, and the dictionary below holds the
						// same values as text. A change to one locate parameter must be made in
						// both.
						locateContext.toolParamsPS = GeoprocessingModule.SAService.CreateNativePropertySet();
						if (locateContext.toolParamsPS == null)
						{
							locateContext.runContext.progDlg.Hide();
							return;
						}
						locateContext.toolParamsPS.AddKeyValue("inputRaster", inputRaster);
						locateContext.toolParamsPS.AddKeyValue("outputName", outputServiceItemName);
						// Optional numeric parameters are added only when present. Text that does
						// not parse as a number throws here.
						if (!string.IsNullOrEmpty(totalArea))
						{
							locateContext.toolParamsPS.AddKeyValue("totalArea", Convert.ToDouble(totalArea));
						}
						// Units, shape, evaluation method and neighbor growth are added even when
						// empty, in their upper-cased underscore form.
						locateContext.toolParamsPS.AddKeyValue("AreaUnits", areaUnits);
						if (!string.IsNullOrEmpty(regionCount))
						{
							locateContext.toolParamsPS.AddKeyValue("numberOfRegions", Convert.ToInt32(regionCount));
						}
						locateContext.toolParamsPS.AddKeyValue("regionShape", regionShape);
						if (!string.IsNullOrEmpty(regionOrientation))
						{
							locateContext.toolParamsPS.AddKeyValue("regionOrientation", Convert.ToDouble(regionOrientation));
						}
						if (!string.IsNullOrEmpty(tradeOffPct))
						{
							locateContext.toolParamsPS.AddKeyValue("shapeTradeoff", Convert.ToDouble(tradeOffPct));
						}
						locateContext.toolParamsPS.AddKeyValue("evaluationMethod", evalMethod);
						if (!string.IsNullOrEmpty(regionMinArea))
						{
							locateContext.toolParamsPS.AddKeyValue("minimumArea", Convert.ToDouble(regionMinArea));
						}
						if (!string.IsNullOrEmpty(regionMaxArea))
						{
							locateContext.toolParamsPS.AddKeyValue("maximumArea", Convert.ToDouble(regionMaxArea));
						}
						if (!string.IsNullOrEmpty(minDistance))
						{
							locateContext.toolParamsPS.AddKeyValue("minimumDistance", Convert.ToDouble(minDistance));
						}
						if (!string.IsNullOrEmpty(maxDistance))
						{
							locateContext.toolParamsPS.AddKeyValue("maximumDistance", Convert.ToDouble(maxDistance));
						}
						locateContext.toolParamsPS.AddKeyValue("distanceUnits", distanceUnits);
						// Existing regions, seed count, resolution growth and selection method are
						// passed as text, without the upper-case conversion.
						locateContext.toolParamsPS.AddKeyValue("inExistingRegions", existingRegions);
						locateContext.toolParamsPS.AddKeyValue("numberOfNeighbors", neighborGrowth);
						locateContext.toolParamsPS.AddKeyValue("noIslands", islandsAllowed);
						locateContext.toolParamsPS.AddKeyValue("regionSeeds", seedCount);
						locateContext.toolParamsPS.AddKeyValue("regionResolution", resolutionGrowth);
						locateContext.toolParamsPS.AddKeyValue("selectionMethod", selectionMethod);
						locateContext.toolParamsPS.AddKeyValue("context", locateContextJson);
						// locateContext.toolParams carries the same values as strings for the job submission,
						// including the empty ones that were left out of the property set.
						locateContext.toolParams = new Dictionary<string, string>();
						locateContext.toolParams.Add("inputRaster", inputRaster);
						locateContext.toolParams.Add("outputName", locateTemplate.OutputName);
						locateContext.toolParams.Add("totalArea", totalArea);
						locateContext.toolParams.Add("AreaUnits", areaUnits);
						locateContext.toolParams.Add("numberOfRegions", regionCount);
						locateContext.toolParams.Add("regionShape", regionShape);
						locateContext.toolParams.Add("regionOrientation", regionOrientation);
						locateContext.toolParams.Add("shapeTradeoff", tradeOffPct);
						locateContext.toolParams.Add("evaluationMethod", evalMethod);
						locateContext.toolParams.Add("minimumArea", regionMinArea);
						locateContext.toolParams.Add("maximumArea", regionMaxArea);
						locateContext.toolParams.Add("minimumDistance", minDistance);
						locateContext.toolParams.Add("maximumDistance", maxDistance);
						locateContext.toolParams.Add("distanceUnits", distanceUnits);
						locateContext.toolParams.Add("inExistingRegions", existingRegions);
						locateContext.toolParams.Add("numberOfNeighbors", neighborGrowth);
						locateContext.toolParams.Add("noIslands", islandsAllowed);
						locateContext.toolParams.Add("regionSeeds", seedCount);
						locateContext.toolParams.Add("regionResolution", resolutionGrowth);
						locateContext.toolParams.Add("selectionMethod", selectionMethod);
						locateContext.toolParams.Add("context", locateTemplate.SettingsJSON);
						locateContext.fxName = locateTemplate.ProcessingTemplateName;
						locateContext.fxCategoryID = locateTemplate.ProcessingTemplateCategory;
						// Underscores in the layer name are shown as spaces, but only in the
						// status text.
						cancelableProgressorSource.Status = locateLayerName.Replace('_', ' ') + LocalResources.SaModelsResources.ServiceSubmit;
						Task<SAMJob> locateRegionsJob = BackgroundTask.Run(TaskPriority.normal, (Func<SAMJob>)locateContext.SubmitLocateRegionsJob, BackgroundProgressor.None, TaskContinuationOptions.None);
						cancelableProgressorSource.Status = LocalResources.SaModelsResources.WaitFor + locateLayerName.Replace('_', ' ') + LocalResources.SaModelsResources.ServiceToComp;
						// The URL is read before polling starts. A success status with an empty
						// URL is still reported as a failure below.
						locateRegionsURL = (await locateRegionsJob).GetImageServiceURL();
						do
						{
							// Result is read directly because the job task was already awaited
							// when the URL was taken.
							locateRegionsStatus = await locateRegionsJob.Result.GetStatusAsync();
						}
						while (locateRegionsStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobSucceeded && locateRegionsStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobTimedOut && locateRegionsStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobCancelling && locateRegionsStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobCancelled && locateRegionsStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobDeleting && locateRegionsStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobDeleted && locateRegionsStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobFailed);
					}
					catch
					{
						// The dialog is hidden on failure and again just below when the block
						// completes. No message is shown here, so the final report below speaks
						// for this case.
						runContext.progDlg.Hide();
					}
					runContext.progDlg.Hide();
				}
				finally
				{
					// The progress dialog is disposed however the inner block ends, including the
					// early returns.
					if (runContext.progDlg != null)
					{
						runContext.progDlg.Dispose();
					}
				}
				// Early returns inside the inner block skip this report, so each of those paths
				// shows its own message or none.
				if (locateRegionsStatus != esriOnlineSAMJobStatus.esriOnlineSAMJobSucceeded || string.IsNullOrEmpty(locateRegionsURL))
				{
					// Failure covers any status other than Succeeded and an empty URL. This
					// includes a locate block that threw before assigning the URL, since it keeps
					// its empty initial value.
					DialogManager.ShowMessageBox(LocalResources.SaModelsResources.ModelCreateFail3, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else
				{
					// Success is reported only when the suitability job succeeded with a URL and
					// the locate job also succeeded and returned one.
					DialogManager.ShowMessageBox(LocalResources.SaModelsResources.ModelCreateOk, LocalResources.SaModelsResources.RunSuitPortalTitle, MessageBoxButton.OK, MessageBoxImage.Information);
				}
			}
			catch
			{
				// Exceptions that are not absorbed by the locate block end here with ModelRunErr3.
				// Examples are a failed JSON cast, a missing function container and a failed
				// conversion while building the suitability job.
				DialogManager.ShowMessageBox(LocalResources.SaModelsResources.ModelRunErr3, LocalResources.SaModelsResources.ErrorTitle, MessageBoxButton.OK, MessageBoxImage.Error);
			}
			finally
			{
				if (streamReader != null)
				{
					streamReader.Dispose();
				}
			}
		}
	}
}
