/*
 * Decides whether definition-query filters can be applied to a network analyst layer's related
 * sub-layers, and builds the SQL and CIM definition changes needed for them. The per-solve-type
 * context (which NA class is primary, which are secondary, and which fields relate them) is
 * fetched once from the transportation module and cached under a lock.
 * GetAssignFiltersSupportStatus checks the composite layer and its sub-layers. The add-template
 * path then reads the primary sub-layer's selection and turns its object IDs or related field
 * values into IN clauses for the primary and secondary classes. GetDefFilters and SetDefFilters
 * read and write the filter choices and active expression of a feature layer or standalone table,
 * and the Show methods turn a not-supported reason into a warning dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Mapping.NA;

using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.LocalResources;

using ADI = ArcGIS.Desktop.Internal;
using ADM = ArcGIS.Desktop.Mapping;
using AFW = ArcGIS.Desktop.Framework;

using CIM = ArcGIS.Core.CIM;
using CORE = ArcGIS.Core.Data;
using NAClassType = ArcGIS.Desktop.Internal.Mapping.NAClassType;
using NetworkAnalystLayer = ArcGIS.Desktop.Mapping.NetworkAnalystLayer;
using IInternalNetworkAnalystLayer = ArcGIS.Desktop.Mapping.IInternalNetworkAnalystLayer;
using NetworkAnalysisTransportationModule = ArcGIS.Desktop.NetworkAnalysis.Transportation.NetworkAnalysisTransportationModule;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility
{
	internal static class NARelatedChildDefinitionFilters
	{
		public enum ModifyMode
		{
			None = 0,
			Add,
			Remove
		}

		/// <summary>
		/// None means filters can be assigned. Undefined serves as the working value while
		/// GetAssignFiltersSupportStatus runs, and it becomes None if no failure is found.
		/// </summary>
		public enum AssignFiltersNotSupportedReason
		{
			None = 0,
			Undefined,
			SolveType,
			BrokenCompositeLayer,
			BrokenPrimarySubMapMember,
			BrokenSecondarySubMapMember
		}

		/// <summary>
		/// None means new filters can be built from the primary selection. NotSupportUpdate is set
		/// whenever assigning filters is not supported at all, and the remove template uses
		/// Undefined.
		/// </summary>
		public enum AddNewFiltersNotSupportedReason
		{
			None = 0,
			Undefined,
			NotSupportUpdate,
			BrokenPrimaryVirtualTable,
			EmptyPrimarySelection,
			NonPluralPrimaryRowCount,
		}

		/// <summary>
		/// Names the primary NA class whose selection drives the filters, plus the secondary
		/// classes filtered through the relationship.
		/// </summary>
		public struct FiltersContext
		{
			public string QueryName;
			public NAClassType PrimaryNAClassType;
			public NAClassType[] SecondaryNAClassTypes;
		}

		/// <summary>
		/// Describes how primary rows relate to secondary rows. PrimaryRelFieldType selects the SQL
		/// branch: a string type gives quoted, optionally upper-cased values, and an OID type gives
		/// raw object IDs.
		/// </summary>
		public struct RelFields
		{
			public CIM.esriFieldType PrimaryRelFieldType;
			public string PrimaryOIDFieldName;
			public string PrimaryRelFieldName;
			public string SecondaryRelFieldName;
			public bool IsCaseInsensitive;
			public bool IsNullAndEmptyInsensitive;
		}

		public struct FiltersTemplate
		{
			// Assign filters info. The fields identify if definition queries filters could be performed for the compound view.
			public AssignFiltersNotSupportedReason AssignFiltersSupportStatus;
			/// <summary>
			/// The remove template always stores Undefined here, because it never consults the
			/// primary selection.
			/// </summary>
			public AddNewFiltersNotSupportedReason AddNewFiltersSupportStatus;
			public FiltersContext Context;
			public string PrimarySQL;
			public string SecondarySQL;
		}

		/// <summary>
		/// The explicit settable properties replace the positional ones, so both reasons can be
		/// reassigned after construction.
		/// </summary>
		private record struct SupportStatusRec (AssignFiltersNotSupportedReason assignFiltersNotSupportedReason, AddNewFiltersNotSupportedReason addNewFiltersNotSupportedReason)
		{
			public AssignFiltersNotSupportedReason assignFiltersNotSupportedReason { get; set; } = assignFiltersNotSupportedReason;
			public AddNewFiltersNotSupportedReason addNewFiltersNotSupportedReason { get; set; } = addNewFiltersNotSupportedReason;
		}

		/// <summary>
		/// Guards _dFiltersContextLookup. The same object is registered with WPF below, so bound
		/// views take this lock too.
		/// </summary>
		private static object _dFiltersContextLookupLock;
		/// <summary>
		/// Holds one cached context per solve type, not per layer. The first layer seen for a solve
		/// type decides the cached entry, and later layers with that solve type reuse it.
		/// </summary>
		private static Dictionary<NASolveType, (FiltersContext FiltersContext, RelFields RelFields)> _dFiltersContextLookup;

		/// <summary>
		/// Registers the dictionary and its lock with WPF collection synchronization, so any
		/// binding to it uses the same lock that LookupFiltersContext holds.
		/// </summary>
		static NARelatedChildDefinitionFilters()
		{
			_dFiltersContextLookupLock = new();
			_dFiltersContextLookup = [];

			System.Windows.Data.BindingOperations.EnableCollectionSynchronization(_dFiltersContextLookup, _dFiltersContextLookupLock);
		}

		/// <summary>
		/// A null layer maps to the NASolveType.None key. The module lookup runs inside the lock,
		/// so concurrent callers fetch a solve type's context only once, and every later call
		/// returns the cached tuple.
		/// </summary>
		private static (FiltersContext FiltersContext, RelFields RelFields) LookupFiltersContext(NetworkAnalystLayer naLayer)
		{
			NASolveType solveType = naLayer?.SolveType ?? NASolveType.None;

			lock (_dFiltersContextLookupLock)
			{
				if (_dFiltersContextLookup.TryGetValue(solveType, out var result))
				{
					return result;
				}

				result = NetworkAnalysisTransportationModule.GetNADefaultRelatedFiltersQueryContext(naLayer);
				_dFiltersContextLookup[solveType] = result;

				return result;
			}
		}

		/// <summary>
		/// The field type is cast from -1, so it matches neither the string nor the OID branch in
		/// the add template. The empty names make IsValid reject a context built from these
		/// defaults.
		/// </summary>
		public static RelFields RelFieldsFactory()
		{
			RelFields relFields = new()
			{
				PrimaryRelFieldType = (CIM.esriFieldType)(-1),
				PrimaryOIDFieldName = string.Empty,
				PrimaryRelFieldName = string.Empty,
				SecondaryRelFieldName = string.Empty,
				IsCaseInsensitive = false,
				IsNullAndEmptyInsensitive = false
			};

			return relFields;
		}

		/// <summary>
		/// The empty secondary array makes IsValid fail, so a context built only from these
		/// defaults is reported as SolveType.
		/// </summary>
		public static FiltersContext FiltersContextFactory()
		{
			FiltersContext filtersContext = new()
			{
				QueryName = string.Empty,
				PrimaryNAClassType = NAClassType.None,
				SecondaryNAClassTypes = [],
			};

			return filtersContext;
		}

		/// <summary>
		/// Context stays at its struct default here, so its QueryName and SecondaryNAClassTypes are
		/// null rather than empty.
		/// </summary>
		public static FiltersTemplate FiltersTemplateFactory()
		{
			FiltersTemplate filtersTemplate = new()
			{
				AssignFiltersSupportStatus = AssignFiltersNotSupportedReason.None,
				AddNewFiltersSupportStatus = AddNewFiltersNotSupportedReason.None,
				PrimarySQL = string.Empty,
				SecondarySQL = string.Empty
			};

			return filtersTemplate;
		}

		public static AssignFiltersNotSupportedReason GetAssignFiltersSupportStatus(NetworkAnalystLayer naLayer)
		{
			(var filtersContext, RelFields relFields) = LookupFiltersContext(naLayer);

			// The checks run in order: composite layer, context validity, primary sub-layer, then
			// secondaries. Because the secondary loop runs even after a broken primary, a broken
			// secondary overwrites BrokenPrimarySubMapMember.
			AssignFiltersNotSupportedReason resultAssignFiltersSupported = AssignFiltersNotSupportedReason.Undefined;

			if (naLayer is null || naLayer.ConnectionStatus is ADM.ConnectionStatus.Broken)
			{
				resultAssignFiltersSupported = AssignFiltersNotSupportedReason.BrokenCompositeLayer;
			}
			else if (!IsValid(ref filtersContext, ref relFields))
			{
				resultAssignFiltersSupported = AssignFiltersNotSupportedReason.SolveType;
			}
			else
			{
				// Only the first broken secondary is recorded; the loop stops there.
				IInternalNetworkAnalystLayer internalNALayer = naLayer;
				ADM.MapMember primaryMapMember = internalNALayer.FindSubDataLayer(filtersContext.PrimaryNAClassType);
				if (primaryMapMember is null || primaryMapMember.ConnectionStatus is ADM.ConnectionStatus.Broken)
				{
					resultAssignFiltersSupported = AssignFiltersNotSupportedReason.BrokenPrimarySubMapMember;
				}

				if (filtersContext.SecondaryNAClassTypes?.Any() is true)
				{
					foreach (NAClassType naClassType in filtersContext.SecondaryNAClassTypes)
					{
						ADM.MapMember secondaryMapMember = internalNALayer.FindSubDataLayer(naClassType);
						if (secondaryMapMember is null || secondaryMapMember.ConnectionStatus is ADM.ConnectionStatus.Broken)
						{
							resultAssignFiltersSupported = AssignFiltersNotSupportedReason.BrokenSecondarySubMapMember;

							break;
						}
					}
				}
			}

			// Undefined survives only when every check passed, so it is turned into None, meaning
			// supported.
			if (AssignFiltersNotSupportedReason.Undefined == resultAssignFiltersSupported)
			{
				resultAssignFiltersSupported = AssignFiltersNotSupportedReason.None;
			}

			return resultAssignFiltersSupported;
		}

		public static NAClassType[] GetRelatedNAClassTypes(NetworkAnalystLayer naLayer)
		{
			var (filtersContext, _) = LookupFiltersContext(naLayer);

			return GetRelatedNAClassTypes(ref filtersContext);
		}

		/// <summary>
		/// Example: if the selected OIDs are [4, 7] and PrimaryOIDFieldName is "OBJECTID",
		/// PrimarySQL becomes "OBJECTID IN (4, 7)". With an OID relationship, SecondarySQL becomes
		/// "&lt;SecondaryRelFieldName&gt; IN (4, 7)". If any support check fails, both SQL strings
		/// stay empty, but the statuses and context are still returned.
		/// </summary>
		public static FiltersTemplate DoCreateTemplateUsedToAddFiltersRelatedToPrimarySelection(NetworkAnalystLayer naLayer)
		{
			(SupportStatusRec supportStatus, var primarySelection) = GetCreateDefaultFiltersSupportStatusAndPrimarySelection(naLayer);

			(var filtersContext, RelFields relFields) = LookupFiltersContext(naLayer);

			string resultPrimarySQL = string.Empty;
			string resultSecondarySQL = string.Empty;

			// The caller owns the returned selection and disposes it here on every path, including
			// when it is not used; a null selection is allowed by using.
			using (primarySelection)
			{
				if (AddNewFiltersNotSupportedReason.None == supportStatus.addNewFiltersNotSupportedReason)
				{
					var primaryObjectIds = primarySelection.GetObjectIDs();

					// Assign the primary filters related values from the primary selection
					// -------------------------------------------------
					string primaryQueryParameter = relFields.PrimaryOIDFieldName;
					resultPrimarySQL = CreateContainsValuesQueryFilterSQL(primaryQueryParameter, primaryObjectIds, false);

					// Assign the secondary filter related values from the primary selection
					// --------------------------------------------------------------------
					// The case rules
					// - If the relationship is based on a string field, then the related secondary values are the quoted primary values
					// - If the relationship is based on Oid, then the related secondary values are the Oid values
					// --------------------------------------------------------------------
					string secondaryQueryParameter = relFields.SecondaryRelFieldName;

					// The secondary query parameter value is string
					if (CIM.esriFieldType.esriFieldTypeString == relFields.PrimaryRelFieldType)
					{
						var quotedSecondaryRelFieldValues = GetSecondaryQuotedNamesForFilter(primarySelection, ref relFields, false);

						// For case-insensitive relationships, the column is wrapped in UPPER and
						// the values were already upper-cased, so both sides compare in upper
						// case. Other field types leave SecondarySQL empty.
						resultSecondarySQL = CreateContainsValuesQueryFilterSQL(relFields.IsCaseInsensitive ? $"UPPER({secondaryQueryParameter})" : secondaryQueryParameter, quotedSecondaryRelFieldValues, false);
					}
					// The secondary query parameter value is number
					else if (CIM.esriFieldType.esriFieldTypeOID == relFields.PrimaryRelFieldType)
					{
						resultSecondarySQL = CreateContainsValuesQueryFilterSQL(secondaryQueryParameter, primaryObjectIds, false);
					}
				}
			}

			primarySelection = null;

			FiltersTemplate filtersTemplate = new()
			{
				AssignFiltersSupportStatus = supportStatus.assignFiltersNotSupportedReason,
				AddNewFiltersSupportStatus = supportStatus.addNewFiltersNotSupportedReason,
				Context = filtersContext,
				PrimarySQL = resultPrimarySQL,
				SecondarySQL = resultSecondarySQL
			};

			return filtersTemplate;
		}

		/// <summary>
		/// Needs only the assign status and the context. AddNew status is Undefined and both SQL
		/// strings are empty, because removal does not depend on any selection.
		/// </summary>
		public static FiltersTemplate DoCreateTemplateUsedToRemoveFiltersRelatedToPrimarySubMapMember(NetworkAnalystLayer naLayer)
		{
			var resultAssignFiltersSupported = GetAssignFiltersSupportStatus(naLayer);

			(var filtersContext, _) = LookupFiltersContext(naLayer);

			FiltersTemplate filtersTemplate = new()
			{
				AssignFiltersSupportStatus = resultAssignFiltersSupported,
				AddNewFiltersSupportStatus = AddNewFiltersNotSupportedReason.Undefined,
				Context = filtersContext,
				PrimarySQL = string.Empty,
				SecondarySQL = string.Empty
			};

			return filtersTemplate;
		}

		/// <summary>
		/// Returns false with an empty collection and a null active filter when the member is
		/// neither a basic feature layer nor a standalone table. A null DefinitionFilterChoices
		/// comes back as an empty array. The active filter is produced only when the definition
		/// expression is not blank, and it is built from the expression and its name.
		/// </summary>
		public static bool GetDefFilters(ADM.MapMember subMapMember, out CIM.CIMDefinitionFilter[] filterCollection, out CIM.CIMDefinitionFilter activeFilter)
		{
			if ((subMapMember as ADM.BasicFeatureLayer) is ADM.BasicFeatureLayer primaryMapMemberBasicFeatureLayer)
			{
				var cimBasicFeatureLayer = primaryMapMemberBasicFeatureLayer.GetDefinition() as CIM.CIMBasicFeatureLayer;
				var cimFeatureTable = cimBasicFeatureLayer.FeatureTable;
				filterCollection = cimFeatureTable.DefinitionFilterChoices ?? [];

				var definitionExpression = cimFeatureTable.DefinitionExpression;
				var definitionName = cimFeatureTable.DefinitionExpressionName;

				if (!string.IsNullOrWhiteSpace(definitionExpression))
				{
					activeFilter = new CIM.CIMDefinitionFilter()
					{
						Name = definitionName,
						DefinitionExpression = definitionExpression
					};
				}
				else
				{
					activeFilter = null;
				}
			}
			else if ((subMapMember as ADM.StandaloneTable) is ADM.StandaloneTable primaryMapMemberStandaloneTeble)
			{
				var cimStandaloneTable = primaryMapMemberStandaloneTeble.GetDefinition();
				filterCollection = cimStandaloneTable.DefinitionFilterChoices ?? [];

				var definitionExpression = cimStandaloneTable.DefinitionExpression;
				var definitionName = cimStandaloneTable.DefinitionExpressionName;

				if (!string.IsNullOrWhiteSpace(definitionExpression))
				{
					activeFilter = new CIM.CIMDefinitionFilter()
					{
						Name = definitionName,
						DefinitionExpression = definitionExpression
					};
				}
				else
				{
					activeFilter = null;
				}
			}
			else
			{
				filterCollection = [];
				activeFilter = null;

				return false;
			}

			return true;
		}

		/// <summary>
		/// A null collection is stored as empty, and a null activeFilter clears both the expression
		/// and its name. The edited CIM definition is then passed back through SetDefinition.
		/// Returns false, with nothing written, for other member kinds.
		/// </summary>
		public static bool SetDefFilters(ADM.MapMember subMapMember, CIM.CIMDefinitionFilter[] filterCollection, CIM.CIMDefinitionFilter activeFilter)
		{
			if ((subMapMember as ADM.BasicFeatureLayer) is ADM.BasicFeatureLayer primaryMapMemberBasicFeatureLayer)
			{
				var cimBasicFeatureLayer = primaryMapMemberBasicFeatureLayer.GetDefinition() as CIM.CIMBasicFeatureLayer;
				var cimFeatureTable = cimBasicFeatureLayer.FeatureTable;

				cimFeatureTable.DefinitionFilterChoices = filterCollection ?? [];

				cimFeatureTable.DefinitionExpression = activeFilter?.DefinitionExpression;
				cimFeatureTable.DefinitionExpressionName = activeFilter?.Name;

				primaryMapMemberBasicFeatureLayer.SetDefinition(cimBasicFeatureLayer);
			}
			else if ((subMapMember as ADM.StandaloneTable) is ADM.StandaloneTable primaryMapMemberStandaloneTeble)
			{
				var cimStandaloneTable = primaryMapMemberStandaloneTeble.GetDefinition();

				cimStandaloneTable.DefinitionFilterChoices = filterCollection ?? [];

				cimStandaloneTable.DefinitionExpression = activeFilter?.DefinitionExpression;
				cimStandaloneTable.DefinitionExpressionName = activeFilter?.Name;

				primaryMapMemberStandaloneTeble.SetDefinition(cimStandaloneTable);
			}
			else
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// None shows nothing. Undefined and any other value not listed fall through to the general
		/// message.
		/// </summary>
		public static void ShowAssignFiltersNotSupportedMessage(AssignFiltersNotSupportedReason assignFiltersNotSupportedReason)
		{
			if (assignFiltersNotSupportedReason is AssignFiltersNotSupportedReason.None)
			{
				return;
			}

			string caption = CommandsRes.Filters_AssignFilters_Title;

			string message = assignFiltersNotSupportedReason switch
			{
				AssignFiltersNotSupportedReason.SolveType => CommandsRes.Filters_AssignNotSupported_SolveType,

				AssignFiltersNotSupportedReason.BrokenCompositeLayer or
				AssignFiltersNotSupportedReason.BrokenPrimarySubMapMember or
				AssignFiltersNotSupportedReason.BrokenSecondarySubMapMember => CommandsRes.Filters_AssignNotSupported_BrokenLayer,

				_ => CommandsRes.Filters_AssignNotSupported_General,
			};

			AFW.Dialogs.MessageBox.Show(message, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
		}

		/// <summary>
		/// None shows nothing. Every reason other than the two listed gets the general message.
		/// </summary>
		public static void ShowAddNewFiltersNotSupportedMessage(AddNewFiltersNotSupportedReason addNewFiltersNotSupportedReason)
		{
			if (addNewFiltersNotSupportedReason is AddNewFiltersNotSupportedReason.None)
			{
				return;
			}

			string caption = CommandsRes.Filters_AddNewFilters_Title;

			string message = addNewFiltersNotSupportedReason switch
			{
				AddNewFiltersNotSupportedReason.EmptyPrimarySelection => CommandsRes.Filters_AddNewNotSupported_EmptyPrimarySelection,

				AddNewFiltersNotSupportedReason.NonPluralPrimaryRowCount => CommandsRes.Filters_AddNewNotSupported_NonPluralPrimaryRowCount,

				_ => CommandsRes.Filters_AddNewNotSupported_General,
			};

			AFW.Dialogs.MessageBox.Show(message, caption, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
		}

		/// <summary>
		/// The returned selection may be non-null even when adding is not supported, for example
		/// when the table has one row, so the caller must dispose it. If assigning filters is not
		/// supported, the primary sub-layer is never read; NotSupportUpdate and a null selection
		/// are returned.
		/// </summary>
		private static (SupportStatusRec supportStatus, CORE.Selection primarySelection) GetCreateDefaultFiltersSupportStatusAndPrimarySelection(NetworkAnalystLayer naLayer)
		{
			var assignFiltersNotSupportedReason = GetAssignFiltersSupportStatus(naLayer);

			if (AssignFiltersNotSupportedReason.None != assignFiltersNotSupportedReason)
			{
				SupportStatusRec result_ = new (assignFiltersNotSupportedReason, AddNewFiltersNotSupportedReason.NotSupportUpdate);

				return (result_, null);
			}

			var internalNALayer = naLayer as IInternalNetworkAnalystLayer;

			var (filtersContext, _) = LookupFiltersContext(naLayer);

			NAClassType primaryNAClassType = filtersContext.PrimaryNAClassType;

			var primaryMapMember = internalNALayer.FindSubDataLayer(primaryNAClassType);

			long primarySelectionCount = 0L;
			CORE.Selection primarySelection = null;

			CORE.Table primaryTable = null;

			// If the primary sub-layer is neither a feature layer nor a table, the selection stays
			// null, which is reported below as EmptyPrimarySelection.
			if ((primaryMapMember as ADM.BasicFeatureLayer) is ADM.BasicFeatureLayer primaryBasicFeatureLayer)
			{
				primarySelectionCount = primaryBasicFeatureLayer.SelectionCount;
				primarySelection = primaryBasicFeatureLayer.GetSelection();

				primaryTable = primaryBasicFeatureLayer.GetTable();
			}
			else if ((primaryMapMember as ADM.StandaloneTable) is ADM.StandaloneTable primaryStandaloneTable)
			{
				primarySelectionCount = primaryStandaloneTable.SelectionCount;
				primarySelection = primaryStandaloneTable.GetSelection();

				primaryTable = primaryStandaloneTable.GetTable();
			}

			AddNewFiltersNotSupportedReason addNewFiltersNotSupportedReason = AddNewFiltersNotSupportedReason.Undefined;

			// The table is disposed here because only its row count is needed. The selection is
			// not disposed, because it is returned to the caller.
			using (primaryTable)
			{
				if (primarySelection is null || 0 >= primarySelectionCount)
				{
					addNewFiltersNotSupportedReason = AddNewFiltersNotSupportedReason.EmptyPrimarySelection;
				}
				else if ((primaryTable?.GetCount() ?? -1) <= 1)
				{
					addNewFiltersNotSupportedReason = AddNewFiltersNotSupportedReason.NonPluralPrimaryRowCount;
				}
			}

			primaryTable = null;

			if (AddNewFiltersNotSupportedReason.Undefined == addNewFiltersNotSupportedReason)
			{
				addNewFiltersNotSupportedReason = AddNewFiltersNotSupportedReason.None;
			}

			return (new SupportStatusRec(assignFiltersNotSupportedReason, addNewFiltersNotSupportedReason), primarySelection);
		}

		/// <summary>
		/// The primary type comes first, followed by defined secondary types in order; a None
		/// primary yields an empty array.
		/// </summary>
		private static NAClassType[] GetRelatedNAClassTypes(ref FiltersContext filtersContext)
		{
			NAClassType primaryNAClassType = filtersContext.PrimaryNAClassType;

			if (primaryNAClassType is NAClassType.None)
			{
				return [];
			}

			List<NAClassType> relatedNAClassTypes = [];

			relatedNAClassTypes.Add(primaryNAClassType);

			NAClassType[] secondaryNAClassTypes = filtersContext.SecondaryNAClassTypes;

			if (secondaryNAClassTypes is not null)
			{
				foreach (var naClassType in secondaryNAClassTypes)
				{
					if (NAClassType.None != naClassType)
					{
						relatedNAClassTypes.Add(naClassType);
					}
				}
			}

			return [.. relatedNAClassTypes];
		}

		/// <summary>
		/// Requires a primary class, at least one secondary class and all three field names.
		/// PrimaryRelFieldType is not checked, so an unsupported type still passes and later just
		/// yields no secondary SQL.
		/// </summary>
		private static bool IsValid(ref FiltersContext filtersContext, ref RelFields relFields)
		{
			if (filtersContext.PrimaryNAClassType is NAClassType.None)
			{
				return false;
			}

			if (filtersContext.SecondaryNAClassTypes is null)
			{
				return false;
			}

			if ((filtersContext.SecondaryNAClassTypes?.Length ?? 0) == 0)
			{
				return false;
			}

			if (string.IsNullOrEmpty(relFields.PrimaryOIDFieldName))
			{
				return false;
			}

			if (string.IsNullOrEmpty(relFields.PrimaryRelFieldName))
			{
				return false;
			}

			if (string.IsNullOrEmpty(relFields.SecondaryRelFieldName))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Each value is joined using its ToString form, so string values must already be quoted.
		/// Example: key "Name" with ["'A'", "'B'"] gives "Name IN ('A', 'B')". A blank key returns
		/// an empty string. Null or empty values produce an empty IN part, which with includeNull
		/// becomes just "Name IS NULL".
		/// </summary>
		private static string CreateContainsValuesQueryFilterSQL<T>(string key, IReadOnlyList<T> values, bool includeNull)
		{
			if (string.IsNullOrWhiteSpace(key))
			{
				return string.Empty;
			}

			var subQuery = string.Empty;

			if ((values is not null) && values.Any())
			{
				var commaSeparatedValues = string.Join(", ", values);

				subQuery = $"{key} IN ({commaSeparatedValues})";
			}

			return includeNull
				? AppendNullClauseSQL(key, subQuery)
				: subQuery;
		}

		/// <summary>
		/// Example: with key "Name", the subquery "Name IN (1)" becomes "Name IN (1) Or Name IS
		/// NULL", and a blank subquery gives just "Name IS NULL". A blank key returns the subquery
		/// unchanged.
		/// </summary>
		private static string AppendNullClauseSQL(string key, string subQuery = default)
		{
			if (string.IsNullOrWhiteSpace(key))
			{
				return subQuery;
			}

			var appendChild = $"{key} IS NULL";

			return string.IsNullOrWhiteSpace(subQuery)
				? appendChild : subQuery + " Or " + appendChild;
		}

		/// <summary>
		/// Returns null unless there is a selection and the relationship field is a string. The
		/// callers' SQL builder turns a null result into an empty query.
		/// </summary>
		private static IReadOnlyList<string> GetSecondaryQuotedNamesForFilter(CORE.Selection primarySelection, ref RelFields relFields, bool includeSecondaryNullValues)
		{
			var isToLookup = (
				primarySelection is not null &&
				(CIM.esriFieldType.esriFieldTypeString == relFields.PrimaryRelFieldType));

			if (!isToLookup)
			{
				return default;
			}

			// Lookup Secondary RelField unique SelectValues
			List<string> tmpSecondaryRelFieldValues = [];

			// Search values
			using (var cursor = primarySelection.Search())
			{
				// The field index is resolved on the first row and reused for later rows. If the
				// field is not found, the loop stops and the list stays empty, which later yields
				// an empty secondary query.
				int primaryFieldIndex = -1;

				while (cursor.MoveNext())
				{
					if (primaryFieldIndex < 0)
					{
						primaryFieldIndex = cursor.FindField(relFields.PrimaryRelFieldName);

						if (primaryFieldIndex < 0)
						{
							break;
						}
					}

					using (var row = cursor.Current)
					{
						var primaryValue = row.GetOriginalValue(primaryFieldIndex);
						string lookupName = null;

						// Null values are skipped, and non-string values are converted with
						// ToString. When IsNullAndEmptyInsensitive is set, blank strings are also
						// dropped. Each remaining row adds one entry, in cursor order.
						if (primaryValue is not null)
						{
							if (primaryValue is string strTmp)
							{
								lookupName = strTmp;
							}
							else
							{
								lookupName = primaryValue.ToString();
							}
						}

						if (lookupName is not null)
						{
							if (!relFields.IsNullAndEmptyInsensitive || !string.IsNullOrWhiteSpace(lookupName))
							{
								tmpSecondaryRelFieldValues.Add(lookupName);
							}
						}
					}
				}
			}

			// An empty string stands in for null and empty secondary values; it is added only when
			// those are treated as equal and the caller asks for them.
			if (relFields.IsNullAndEmptyInsensitive && includeSecondaryNullValues)
			{
				tmpSecondaryRelFieldValues.Add(string.Empty);
			}

			// ToUpper uses the current culture, so it matches the UPPER() applied to the column in
			// the SQL only where the two agree.
			if (relFields.IsCaseInsensitive)
			{
				tmpSecondaryRelFieldValues = [.. tmpSecondaryRelFieldValues.Select(n => n.ToUpper())];
			}

			// Each value is wrapped in single quotes, and inner quotes are doubled for SQL. For
			// example, O'Hare becomes 'O''Hare', or 'O''HARE' if the relationship is
			// case-insensitive.
			var quotedSecondaryRelFieldValues = tmpSecondaryRelFieldValues.Select(s => $"{@"'"}{s.Replace("'", "''")}{@"'"}").ToArray();

			return quotedSecondaryRelFieldValues;
		}
	}
}
