/*
 * Turns network element records, each held as a property set, into linked element objects with
 * positions, elevations, travel attribute strings and ordered neighbour lists.
 * BuildNetworkDatasetElementsArray deserializes each XML string and hands the property set to the
 * parsing constructor. That constructor reads scalar fields, parses the neighbour EID lists and
 * fills the attribute value arrays from the schema model. Once every element exists, the builder
 * indexes them by type and EID and resolves each element's neighbour EIDs into element references.
 * The neighbour collections are shared private dictionaries that the copy constructor can clone
 * and Dispose clears.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using ArcGIS.Core.Internal.CIM;

using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{
	public sealed class NetworkDatasetElement : IDisposable
	{
		/// <summary>
		/// Set to false by the parameterless constructor, which the other constructors chain to,
		/// and to true by Dispose; Dispose returns early only once it is true.
		/// </summary>
		private bool? _disposed = null;
		public NetworkDatasetElement() {
			_disposed = false;

			TravelAttributeValuesQueryResults = new();
			AdjacentEIDs = new();
			AdjacentEIDsAreCycle = new();
			AdjacentElements = new();
			ElementType = NDElementType.Edge;
			// EID and OID stay -1 when no property set supplies them, and the 0 to 1 position
			// range below is the same default that Dispose restores.
			EID = -1;
			OID = -1;
			SourceName = string.Empty;
			IsSystemManagedSource = false;
			PosAlong = 0;
			ToPosAlong = 1;
			LogicalElevation = default(int?);
			ToLogicalElevation = default(int?);
		}
		/// <summary>
		/// Reads each recognized key from the element property set and ignores unknown keys.
		/// Neighbour EIDs and travel attribute values are parsed only after the loop, because their
		/// nested property sets are found during it.
		/// </summary>
		public NetworkDatasetElement(PropertySet elemPS, NetworkSchemaQueryContextModel schemaQueryCtxtModel) : this() {
			PropertySet? attrValueGroupsPS = null;
			PropertySet? adjacentEIDsPS = null;
			foreach(var elemPSprop in elemPS.PropertyArray.Safe()) {
				string key = elemPSprop.Key;
				// Each property converts inside its own try, so a value that fails to convert is
				// traced and leaves that field at its default while the other keys still load.
				try {
					if (key.CompareTo("ElementType") == 0) {
						var vEltType = elemPSprop.Value;
						if (vEltType!=null) {
							int nEltType = Convert.ToInt32(vEltType);
							ElementType = (NDElementType)nEltType;
						}
					} else if (key.CompareTo("EID") == 0) {
						EID = Convert.ToInt64(elemPSprop.Value);
					} else if (key.CompareTo("OID") == 0) {
						OID = Convert.ToInt64(elemPSprop.Value);
					} else if (key.CompareTo("SourceName") == 0) {
                        SourceName = elemPSprop.Value as string;
					} else if (key.CompareTo("PosAlong") == 0) {
						PosAlong = Convert.ToDouble(elemPSprop.Value);
					} else if (key.CompareTo("ToPosAlong") == 0) {
						ToPosAlong = Convert.ToDouble(elemPSprop.Value);
					} else if (key.CompareTo("LogicalElevation") == 0) {
                        LogicalElevation = (elemPSprop.Value != null) ? Convert.ToInt32(elemPSprop.Value) : null;
					} else if (key.CompareTo("ToLogicalElevation") == 0) {
                        ToLogicalElevation = (elemPSprop.Value != null) ? Convert.ToInt32(elemPSprop.Value) : null;
					} else if (key.CompareTo("AttributeValueGroups") == 0) {
                        attrValueGroupsPS = elemPSprop.Value as PropertySet;
					} else if (key.CompareTo("AdjacentOrderedEIDs") == 0) {
						adjacentEIDsPS = elemPSprop.Value as PropertySet;
					}
				} catch (Exception excAny) {
					Trace.WriteLine(excAny.Message);
				}
			}

			// The system-managed flag is looked up only for a non-blank source name, and it stays
			// false when the schema model or its name list is null.
			if (!string.IsNullOrWhiteSpace(SourceName)) {
				IsSystemManagedSource = schemaQueryCtxtModel?.SystemManagedSourceNames?.Contains(SourceName) ?? false;
			}

			BuildAdjacentEIDsCollection(adjacentEIDsPS);

			BuildAttributeValuesCollection(attrValueGroupsPS, schemaQueryCtxtModel);
		}
		/// <summary>
		/// Without fullCopy the neighbour collections and attribute results remain the fresh empty
		/// ones from this(). With fullCopy the dictionaries are rebuilt with cloned arrays, so the
		/// EID arrays are independent, but the element arrays still point to the same neighbour
		/// objects.
		/// </summary>
		internal NetworkDatasetElement(NetworkDatasetElement other, bool fullCopy=false) : this() { 
			if (fullCopy) {
				TravelAttributeValuesQueryResults = other.TravelAttributeValuesQueryResults.Clone();

				AdjacentEIDs = other.AdjacentEIDs.ToDictionary(a=>a.Key, a=>a.Value.Clone() as long[]);
				AdjacentEIDsAreCycle = new(other.AdjacentEIDsAreCycle);

				AdjacentElements = other.AdjacentElements.ToDictionary(a=>a.Key, a=>a.Value.Clone() as NetworkDatasetElement[]);
			}
			ElementType = other.ElementType;
			EID = other.EID;
			OID = other.OID;
			SourceName = other.SourceName;
			IsSystemManagedSource = other.IsSystemManagedSource;
			PosAlong = other.PosAlong;
			ToPosAlong = other.ToPosAlong;
			LogicalElevation = other.LogicalElevation;
			ToLogicalElevation = other.ToLogicalElevation;
		}

		#region IDisposable Implementation
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources. 
		/// The disposal follows: https://docs.microsoft.com/en-us/dotnet/standard/garbage-collection/implementing-dispose
		/// </summary>
		public void Dispose() {
			// A second call does nothing. The first call empties the neighbour collections, passes
			// null arrays to the attribute results and restores the default elevations and
			// positions.
			if (_disposed == true)
				return;

			TravelAttributeValuesQueryResults.Initialize(null, null);

			AdjacentEIDs.Clear();
			AdjacentEIDsAreCycle.Clear();

			AdjacentElements.Clear();

			LogicalElevation = default(int?);
			ToLogicalElevation = default(int?);

			PosAlong = 0;
			ToPosAlong = 1;

			_disposed = true;
		}
		#endregion  IDisposable Implementation

		#region Public Properties
		internal NDElementType ElementType { get; set; }
		public long EID { get; set; }
		public long OID { get; set; }
		public string SourceName { get; set; }
		public bool IsSystemManagedSource { get; set; }
		public int? LogicalElevation { get; set; }
		public int? ToLogicalElevation { get; set; }
		public double PosAlong { get; set; }
		public double ToPosAlong { get; set; }
		public TravelAttributeSchemaData[] TravelAttributeSchemaDataArray { get; set; }
		
		private Dictionary<NDElementType, long[]> AdjacentEIDs { get; }
		private HashSet<NDElementType> AdjacentEIDsAreCycle { get; }
		private Dictionary<NDElementType, NetworkDatasetElement[]> AdjacentElements { get; }

		/// <summary>
		/// Nonnull, contains the String attribute values for this element, in the 2 arrays: "againstDigitizedDirection" and "withDigitizedDirection".
		/// </summary>
		public TravelAttributeValuesQueryResults TravelAttributeValuesQueryResults { get; internal set; }

		/// <summary>
		/// These return null, not an empty array, when the element has no neighbours of that type.
		/// </summary>
		public long[] AdjacentEdgeEIDs => QueryAdjacentEIDs(NDElementType.Edge);
		public long[] AdjacentJunctionEIDs => QueryAdjacentEIDs(NDElementType.Junction);
		public long[] AdjacentTurnEIDs => QueryAdjacentEIDs(NDElementType.Turn);

		/// <summary>
		/// True when the raw neighbour list for that type began and ended with the same EID, as
		/// detected in BuildAdjacentEIDsCollection.
		/// </summary>
		public bool AdjacentEdgesAreCycle => AdjacentEIDsAreCycle.Contains(NDElementType.Edge);
		public bool AdjacentJunctionsAreCycle => AdjacentEIDsAreCycle.Contains(NDElementType.Junction);
		public bool AdjacentTurnsAreCycle => AdjacentEIDsAreCycle.Contains(NDElementType.Turn);

		/// <summary>
		/// These stay empty until BuildAdjacentNetworkDatasetElementsCollection has run with a
		/// lookup holding the neighbours. EIDs not found in that lookup are left out.
		/// </summary>
		public NetworkDatasetElement[] AdjacentJunctions => QueryAdjacentElements(NDElementType.Junction);
		public NetworkDatasetElement[] AdjacentEdges => QueryAdjacentElements(NDElementType.Edge);
		public NetworkDatasetElement[] AdjacentTurns => QueryAdjacentElements(NDElementType.Turn);
		#endregion  Public Properties

		#region Internal Utility Methods
		/// <summary>
		/// Returns the parsed elements and the number of leading primary ones. The first
		/// primaryElementCount input strings are primary, and the count is reduced for each of them
		/// that yields nothing. Example: 5 strings with primaryElementCount 3 where string 1 is
		/// empty gives 4 elements, the first 2 of them primary.
		/// </summary>
		internal static (NetworkDatasetElement[] ndarrELTs, int primaryELTcount) BuildNetworkDatasetElementsArray(string[] ndElementPSXmlArray, int primaryElementCount, NetworkSchemaQueryContextModel schemaQueryCtxtModel, bool buildAdjacents=true) {
			(NetworkDatasetElement[], int) ret_arrELTs_primaryELTcount = (Array.Empty<NetworkDatasetElement>(), 0);

			if (ndElementPSXmlArray==null || ndElementPSXmlArray.Length==0) {
				return ret_arrELTs_primaryELTcount;
			}
			int primaryEltCount = primaryElementCount;

			int iElt = -1;

			var lstELTs = new List<NetworkDatasetElement>();
			foreach (var strElementPSXml in (string[])ndElementPSXmlArray) {
				++iElt;
				
				PropertySet? elemPS = null;
				try {
					// A deserialization failure is handled like an empty property set, so the
					// string is skipped and does not stop the batch.
					elemPS = ArcGIS.Core.Internal.CIM.XmlUtil.DeserializeXML<PropertySet>(strElementPSXml, false);
				}
				catch {
					elemPS = null;
				}
				if (elemPS==null || (elemPS.PropertyArray?.Length ?? 0)==0) {
					//empty property set
					if (iElt<primaryElementCount)
						--primaryEltCount;
					continue;
				}
				var e = new NetworkDatasetElement(elemPS, schemaQueryCtxtModel);

				lstELTs.Add(e);
			}

			// Only the primary block is reordered. The other elements keep their input order after
			// it, so the returned count still marks the boundary.
			var lstPrimaryELTs = lstELTs.Take(primaryEltCount).ToList();
			var lstOtherELTs = lstELTs.TakeLast(lstELTs.Count - primaryEltCount).ToList();
			// The sort orders elements by their index in StandardElementTypes: Edge, then
			// Junction, then Turn. A type outside that list gets -1 and sorts first. List.Sort is
			// not stable, so elements of the same type may change relative order.
			lstPrimaryELTs.Sort(new Comparison<NetworkDatasetElement>((a,b) => {
                var eltTypes = StandardElementTypes;

				int ordinal_a = Array.IndexOf(eltTypes, a.ElementType);
				int ordinal_b = Array.IndexOf(eltTypes, b.ElementType);

				if (ordinal_a==ordinal_b)
					return 0;
				else if (ordinal_a<ordinal_b)
					return -1;
				else
					return 1;
			}));

            var arrELTs = lstPrimaryELTs.Concat(lstOtherELTs).ToArray()??Array.Empty<NetworkDatasetElement>();
			// The lookup is built once from all elements, primary and other, so a primary
			// element's neighbours can resolve to elements from the other block.
			Dictionary<NDElementType, Dictionary<long, NetworkDatasetElement>> dEltByEltTypeThenEID = SplitIntoElementsByEltTypeThenEID(arrELTs);
			if (buildAdjacents) {
				foreach (NetworkDatasetElement elt in arrELTs) {
					elt.BuildAdjacentNetworkDatasetElementsCollection(dEltByEltTypeThenEID);
				}
			}
			return (arrELTs, primaryEltCount);
		}

		internal (NDElementType eltType, long eid) QueryIdentifyElementKeyValues => (ElementType, EID);

		/// <summary>
		/// Returns in order: Edge, Junction, Turn
		/// </summary>
		internal static NDElementType[] StandardElementTypes => [NDElementType.Edge, NDElementType.Junction, NDElementType.Turn];

		/// <summary>
		/// Safe for nulls.
		/// </summary>
		internal static Dictionary<NDElementType, Dictionary<long, NetworkDatasetElement>> SplitIntoElementsByEltTypeThenEID(IEnumerable<NetworkDatasetElement> ndElements) {
			// Only Edge, Junction and Turn are grouped, and a type with no elements gets no entry.
			// A null input yields an empty dictionary. Each group goes through DistinctByKey on
			// EID before ToDictionary, which throws on duplicate keys.
			var dEltByEltTypeThenEID = new Dictionary<NDElementType, Dictionary<long, NetworkDatasetElement>>();

			foreach (var eltType in StandardElementTypes) {
				NetworkDatasetElement[]? eltsOfType = ndElements?.Where(elt=>elt.ElementType==eltType).DistinctByKey(elt=>elt.EID).ToArray();
				eltsOfType ??= Array.Empty<NetworkDatasetElement>();

				var dEltByEID = eltsOfType.ToDictionary(elt => elt.EID, elt => elt);
				if ((dEltByEID?.Count??0)>0) {
					dEltByEltTypeThenEID[eltType] = dEltByEID;
				}
			}
			return dEltByEltTypeThenEID;
		}

		/// <summary>
		/// Safe for nulls.
		/// </summary>
		internal static Dictionary<NDElementType, long[]> SplitIntoEIDsByEltType(IEnumerable<NetworkDatasetElement> ndElements) {
			// Unlike the element split above, this groups every type present, including
			// non-standard ones. Distinct keeps the first occurrence of each EID in order, so
			// edges 4, 7, 4 and junction 2 give Edge [4, 7] and Junction [2].
			var da = new Dictionary<NDElementType, List<long>>();

			if (ndElements!=null && ndElements.Any()) { 
				foreach(var elt in ndElements) {
					NDElementType eltType = elt.ElementType;
					long eid = elt.EID;
					if (da.TryGetValue(eltType, out List<long>? la)) {
						la.Add(eid);
					} else {
						da.Add(eltType, [eid]);
					}
				}
			}
			return da.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Distinct().ToArray());
		}

		internal static void SplitIntoEIDsByEltType(IEnumerable<NetworkDatasetElement> ndElements, 
			out long[] edgeEIDs, out long[] jctEIDs, out long[] trnEIDs
			) {
			var dPrimaryEIDsByEltType = SplitIntoEIDsByEltType(ndElements);
			SplitIntoEIDsByEltType(dPrimaryEIDsByEltType, out edgeEIDs, out jctEIDs, out trnEIDs);
		}
		internal static void SplitIntoEIDsByEltType(
			Dictionary<NDElementType, long[]> dPrimaryEIDsByEltType, 
			out long[] edgeEIDs, out long[] jctEIDs, out long[] trnEIDs
			){
			// A type missing from the dictionary comes out as an empty array, never null, so
			// callers can use all three outputs directly.
			if (!dPrimaryEIDsByEltType.TryGetValue(NDElementType.Edge, out edgeEIDs))
				edgeEIDs = Array.Empty<long>();
			if (!dPrimaryEIDsByEltType.TryGetValue(NDElementType.Junction, out jctEIDs))
				jctEIDs = Array.Empty<long>();
			if (!dPrimaryEIDsByEltType.TryGetValue(NDElementType.Turn, out trnEIDs))
				trnEIDs = Array.Empty<long>();
		}
		#endregion  Internal Utility Methods

		#region Private Methods / accessors
		private long[] QueryAdjacentEIDs(NDElementType eltType) {
			if (!AdjacentEIDs.TryGetValue(eltType, out long[]? arr))
				return null;
			return arr;
		}
		private NetworkDatasetElement[] QueryAdjacentElements(NDElementType eltType) {
			if (!AdjacentElements.TryGetValue(eltType, out NetworkDatasetElement[]? arr))
				return null;
			return arr;
		}

		private void BuildAttributeValuesCollection(PropertySet? attributeValueGroupsPS, NetworkSchemaQueryContextModel schemaQueryCtxtModel) {
			if (TravelAttributeValuesQueryResults==null || attributeValueGroupsPS==null || schemaQueryCtxtModel==null) {
				return;
			}
			// The non-scheduleable schema items set the length of the second part of each value
			// array. The first part has one slot per key of the travel-mode assignment type map.
			var arrNonSchedVals = schemaQueryCtxtModel.TravelAttributeSchemaDataArray
				.Where(itm => itm.ItemType != TravelAttributeItemType.Scheduleable).ToList();

			string[]? egdStrAgDigDir = null;
			string[]? egdStrWDigDir = null;

			foreach (var outerAVGPSprop in attributeValueGroupsPS.PropertyArray.Safe()) {
				string outerAVGPSkey = outerAVGPSprop.Key;
				// The outer key tells which travel direction a group holds. Keys not in the map
				// are skipped, and a later group for the same direction replaces an earlier one.
				if (NetworkSchemaQueryContextModel.AttributeValuesAreForAgainstDigitizedDirectionByOuterPSKey
						.TryGetValue(outerAVGPSkey, out bool isForAgainstDigitizedDirection)
					) {
					var innerPS = outerAVGPSprop.Value as PropertySet;
					if (innerPS != null) {
						//create Schema related data that will be queried.
						string[] combArrStrSchedAndNonSchedVals = new string[
							NetworkSchemaQueryContextModel.TravelModeAttributeAssignmentTypeByInnerPSKey.Keys.Count];
						Array.Fill(combArrStrSchedAndNonSchedVals, string.Empty);

						string[] arrNonSchedVals2 = new string[arrNonSchedVals.Count];
						Array.Fill(arrNonSchedVals2, string.Empty);

						foreach (var innerPSprop in innerPS.PropertyArray.Safe()) {
							string innerPSkey = innerPSprop.Key;

							// The middle key chooses how each value finds its slot: by assignment
							// type for travel-mode items, or by position in
							// NetworkAttributePosByName for the rest.
							if (NetworkSchemaQueryContextModel.AttributeValuesAreForTravelModeItemsByMiddlePSKey.TryGetValue(innerPSkey, out bool isSchedVals)) {

								PropertySet? middlePS = null; 
								try { 
									middlePS = innerPSprop.Value as PropertySet;
								} catch {
									middlePS = null;
								}
								if (middlePS!=null) {
									var evaluatedOrdinal = -1;

									foreach (var tTVMpsProp in middlePS.PropertyArray.Safe()) {
										string ttvmPSpropKey = tTVMpsProp.Key;
										if (isSchedVals) {
											if (!NetworkSchemaQueryContextModel.TravelModeAttributeAssignmentTypeByInnerPSKey.TryGetValue(ttvmPSpropKey, out NDTravelModeAttributeAssignmentType ndtamat) ||
												ndtamat==NDTravelModeAttributeAssignmentType.None ) {
												continue;
											} 
											// Assignment types are numbered from 1 with None
											// skipped, so subtracting 1 turns them into zero-based
											// slots in the combined array.
											evaluatedOrdinal = (int)ndtamat - 1;
										} else { 
                                            if (schemaQueryCtxtModel.NetworkAttributePosByName == null || !schemaQueryCtxtModel.NetworkAttributePosByName.TryGetValue(ttvmPSpropKey, out int foundOrdinal)) {
												continue;
											}
											evaluatedOrdinal = foundOrdinal;
										}
										var arrEvalingTo = isSchedVals ? combArrStrSchedAndNonSchedVals : arrNonSchedVals2;
										int lastOrdinal = arrEvalingTo.Length-1;
										// Ordinals outside the target array are dropped. Only
										// non-blank string values overwrite a slot, so other value
										// types and blank strings leave it empty.
										if (evaluatedOrdinal >= 0 && evaluatedOrdinal <= lastOrdinal) {
											var valObj = tTVMpsProp.Value;
											string? valAsStr = null;
											if (valObj is string) {
												valAsStr = valObj as string;
												if (!string.IsNullOrWhiteSpace(valAsStr)) {
													arrEvalingTo[evaluatedOrdinal] = valAsStr;
												}
											}
										}
									}
								}
							}
						}
						// The final layout is the assignment-type slots followed by the
						// non-scheduleable slots, which is the order the query results receive.
						string[] arrNDtavStrValsFull = new string[combArrStrSchedAndNonSchedVals.Length+arrNonSchedVals2.Length];
						combArrStrSchedAndNonSchedVals.CopyTo(arrNDtavStrValsFull, 0);
						arrNonSchedVals2.CopyTo(arrNDtavStrValsFull, combArrStrSchedAndNonSchedVals.Length);
						if (!isForAgainstDigitizedDirection) {
							egdStrAgDigDir = arrNDtavStrValsFull;
						} else {
							egdStrWDigDir = arrNDtavStrValsFull;
						}
					}
				}
			}
			// A direction with no matching outer group is passed as null.
			TravelAttributeValuesQueryResults.Initialize(egdStrAgDigDir, egdStrWDigDir) ;
		}

		internal static NDElementType GetElementTypeOfKey(string key) {
			if (key == "Edge")
				return NDElementType.Edge;
			else if (key == "Junction")
				return NDElementType.Junction;
			else if (key == "Turn")
				return NDElementType.Turn;
			// An unrecognized key maps to the out-of-range value -1 instead of throwing.
			// GetKeyOfElementType returns an empty string for any type other than the three
			// standard ones.
			return (NDElementType)(-1);
		}
		internal static string GetKeyOfElementType(NDElementType eltType) {
			string ret = string.Empty;
			if (eltType == NDElementType.Edge)
				ret = "Edge";
			else if (eltType == NDElementType.Junction)
				ret = "Junction";
			else if (eltType == NDElementType.Turn)
				ret = "Turn";
			return ret;
		}
		/// <summary>
		/// Each value is a string of EIDs separated by '|'. Example: "12|15|9|12" is stored as [12,
		/// 15, 9] and marked as a cycle because its first and last EIDs match. A value that fails
		/// to parse is traced and left out.
		/// </summary>
		private void BuildAdjacentEIDsCollection(PropertySet? adjacenctOrderedEIDsPS) {
			AdjacentEIDs.Clear();
			AdjacentEIDsAreCycle.Clear();
			AdjacentElements.Clear();

			if (adjacenctOrderedEIDsPS==null)
				return;

			char delim = '|';

			foreach (var elemPSprop in adjacenctOrderedEIDsPS.PropertyArray.Safe()) {
				var elemType = GetElementTypeOfKey(elemPSprop.Key);

				string str = elemPSprop.Value as string;
				long[] evalLongArr = Array.Empty<long>(); 
				try {
					if (!string.IsNullOrWhiteSpace(str)) {
						var srrEids = str?.Split(delim) ?? Array.Empty<string>();
						evalLongArr = Array.ConvertAll(srrEids, long.Parse);
					}
				} catch (Exception exc) {
					evalLongArr = Array.Empty<long>();
					Trace.WriteLine(exc.Message);
				}
				if (evalLongArr!=null && evalLongArr.Length > 0) {
					//If the first and last EIDs are identical, then the adjacent element EIDs form a cycle
					bool adjElmEIDsFormCycle = evalLongArr.First()==evalLongArr.Last();

					// Distinct drops the repeated closing EID of a cycle and any other repeats,
					// and keeps the first-seen order.
					long[] ordinalOrderedAdjElmEIDs = evalLongArr.Distinct().ToArray();
					AdjacentEIDs.Add(elemType, ordinalOrderedAdjElmEIDs);

					if (adjElmEIDsFormCycle) {
						AdjacentEIDsAreCycle.Add(elemType);
					}
				}
			}
		}
		/// <summary>
		/// This must run after BuildAdjacentEIDsCollection and after every element is in the
		/// lookup. Neighbour elements come out in the same order as the stored EIDs, and a type
		/// with none found gets no entry.
		/// </summary>
		internal void BuildAdjacentNetworkDatasetElementsCollection(Dictionary<NDElementType, Dictionary<long, NetworkDatasetElement>> dEltByEltTypeThenEID) {
			AdjacentElements.Clear();
			if (dEltByEltTypeThenEID==null)
				return;

			foreach(var kvp in AdjacentEIDs) {
				var eltType = kvp.Key;
				var ordinalOrderedAdjEltEIDs = kvp.Value;
				if (ordinalOrderedAdjEltEIDs==null || ordinalOrderedAdjEltEIDs.Length==0)
					continue;

				if (dEltByEltTypeThenEID.TryGetValue(eltType, out var dEltByEID)) {
					var lstElts = new List<NetworkDatasetElement>();
					foreach(var eid in ordinalOrderedAdjEltEIDs) {
						if (dEltByEID!=null && dEltByEID.TryGetValue(eid, out NetworkDatasetElement elt)) {
							lstElts.Add(elt);
						}
					}
					if (lstElts.Count!=0) {
						AdjacentElements.Add(eltType, lstElts.ToArray());
					}
				}
			}
		}
		#endregion Private Methods / accessors
	}
}
