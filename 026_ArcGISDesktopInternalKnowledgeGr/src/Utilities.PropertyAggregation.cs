using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.IO;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	internal static partial class Utilities
	{
		// get back either the full table name (if a table) OR the table name from the RecordSet name (if a recordset)
		internal static NamedObjectSelection GetNamedObjectSelectionFromView(object vm)
		{
			// The result carries the data connection of the source pane plus object IDs grouped by
			// named type; it stays empty when vm is none of the three handled view models.
			NamedObjectSelection nos = new NamedObjectSelection();
			List<QueryResultValue_SelectableObject> globalSelectedItems = new List<QueryResultValue_SelectableObject>();

			// SearchAndFilter Pane (Search)
			if (vm is SearchAndFilterPaneVM)
			{
				// Either QueryResultsMgr or its SelectedItems may be null; the fallback keeps the
				// filtering loop below working on an empty list.
				nos.DataConnection = (vm as SearchAndFilterPaneVM).QueryResultsMgr?.DataConnection;
				globalSelectedItems
					= (vm as SearchAndFilterPaneVM).QueryResultsMgr?.SelectedItems?.ToList()
					  ?? new List<QueryResultValue_SelectableObject>();
			}
			// KnowledgeGraphView Pane (Results)
			else if (vm is KnowledgeGraphViewVM)
			{
				nos.DataConnection = (vm as KnowledgeGraphViewVM).DataConnection;
				globalSelectedItems
					= (vm as KnowledgeGraphViewVM).QueryResultsManager?.SelectedItems?.ToList()
					  ?? new List<QueryResultValue_SelectableObject>();
			}
			// KnowledgeGraphViewDetailsControl (In-line Results)
			else if (vm is KnowledgeGraphViewDetailsControlVM)
			{
				// The Details Control takes its data connection from the Results pane.
				nos.DataConnection = (vm as KnowledgeGraphViewDetailsControlVM).KnowledgeGraphViewVM.DataConnection;
				// Both calls return keyed collections whose values can be null, so each value is
				// checked before AddRange.
				var entitiesSelected = (vm as KnowledgeGraphViewDetailsControlVM).GetEntitiesSelected();
				var relationshipsSelected = (vm as KnowledgeGraphViewDetailsControlVM).GetRelationshipsSelected();

				foreach (var entity in entitiesSelected)
				{
					if (entity.Value != null)
						globalSelectedItems.AddRange(entity.Value);
				}

				foreach (var relationship in relationshipsSelected)
				{
					if (relationship.Value != null)
						globalSelectedItems.AddRange(relationship.Value);
				}
			}

			// Filter for only entities and relationships
			foreach (var selectedItem in globalSelectedItems)
			{
				// Selected items that are not named objects are skipped, so only entities and
				// relationships reach the selection.
				QueryResultValue_NamedObject selectedNamedObject = selectedItem as QueryResultValue_NamedObject;

				if (selectedNamedObject != null)
				{
					// One list per type name; the same ObjectID is appended again if it appears
					// twice in the selection.
					if (!nos.SelectionByType.ContainsKey(selectedNamedObject.Type))
					{
						nos.SelectionByType[selectedNamedObject.Type] = new List<long> { selectedNamedObject.ObjectID };
					}
					else
					{
						nos.SelectionByType[selectedNamedObject.Type].Add(selectedNamedObject.ObjectID);
					}
				}
			}

			return nos;
		}

		internal static bool HasOuterParentheses(string s)
		{
			// Null, empty and whitespace-only input all return false, which also keeps the
			// indexing below from running on an empty string.
			if (string.IsNullOrWhiteSpace(s)) { return false; }

			// Surrounding whitespace is ignored, so " (a) " counts. Only the first and last
			// characters are checked, so "(a) or (b)" also returns true.
			var compressed = s.Trim();

			return '(' == compressed[0] && ')' == compressed[compressed.Length - 1];
		}

		internal static object TEMP_GET_ID(esriDataSourcesGDB.IGraphNamedObjectValue gnov)
		{
			try
			{
				// A null input gives null rather than a generated ID.
				if (gnov == null) { return null; }
				return gnov.ID;
			}
			catch
			{
			}

			// Reached only when reading ID throws. A fresh GUID string is returned, so two failed
			// reads never produce equal IDs.
			return Guid.NewGuid().ToString();
		}

		internal static string GetInvestigationName(int iD, string source)
		{
			var allItems = ArcGIS.Desktop.Core.Project.Current.GetItems<KnowledgeGraphInvestigationProjectItem>();
			// No investigation items in the current project means there is no name to return.
			if (allItems == null || allItems.Count() == 0) { return null; }

			// Returns the name of the first item whose InvestigationCimPath equals source, or null
			// if none matches. The iD argument plays no part in the lookup.
			var index = allItems.FirstOrDefault(i => i.InvestigationCimPath.Equals(source))?.ItemInfoValue.name;

			return index;
		}

		internal static bool GetContainsLuceneCharacters(string query)
		{
			// The space inside the character class makes any multi-word term count as containing
			// Lucene syntax. The inline (?i) applies from its position to the end of the pattern,
			// so "AND", "Or" and "not" all match as whole words.
			Regex regex = new Regex(@"[ @+\-&|!(){}\[\]^\""~*?:\\]|(?i)\band\b|\bor\b|\bnot\b");
			return regex.IsMatch(query);
		}

		internal static bool GetContainsLuceneCharactersExceptSpace(string query)
		{
			// This is the same pattern without the space. A term that fails this check but passed
			// the one above differs only by containing spaces.
			Regex regex = new Regex(@"[@+\-&|!(){}\[\]^\""~*?:\\]|(?i)\band\b|\bor\b|\bnot\b");
			return regex.IsMatch(query);
		}

		internal static bool GetContainsFilePathCharacters(string text)
		{
			// Matches characters that Windows does not allow in file names.
			Regex regex = new Regex(@"[\\/:*?""<>|]");
			return regex.IsMatch(text);
		}

		internal static string VerifySearchTermEnhancement(string searchTerm)
		{
			// When no rewrite applies, the caller gets its own string back, untrimmed. Null and
			// empty input are returned as given.
			string enhancedSearchTerm = searchTerm;
			if (!string.IsNullOrEmpty(searchTerm))
			{  //Trim search string before condition
				searchTerm = searchTerm.Trim();
				// Three outcomes. A plain single word is rewritten with EnhanceSearchTerm. Plain
				// words separated only by spaces are rewritten with EnhanceSearchTermUsingSpaces.
				// Anything containing other query syntax is left for the search engine to
				// interpret as typed.
				if (!GetContainsLuceneCharacters(searchTerm))
				{
					enhancedSearchTerm = EnhanceSearchTerm(searchTerm);
				}
				else if (!GetContainsLuceneCharactersExceptSpace(searchTerm))
				{
					enhancedSearchTerm = EnhanceSearchTermUsingSpaces(searchTerm);
				}
			}
			return enhancedSearchTerm;
		}

		/// <summary>
		/// Add asterisk and apply a caret 2 for single string search term.
		/// </summary>
		/// <param name="searchTerm"></param>
		/// <returns>returns the enhanced search term.</returns>
		internal static string EnhanceSearchTerm(string searchTerm)
		{
			// Example: "fire" becomes "fire^2 OR fire*", which ranks an exact match above a prefix
			// match.
			return string.Format("{0}^2 OR {0}*", searchTerm);
		}

		/// <summary>
		/// Add an asterisk to the last word and apply caret for search terms containing space.
		/// </summary>
		/// <param name="searchTerm"></param>
		/// <returns>returns the enhanced search term</returns>
		internal static string EnhanceSearchTermUsingSpaces(string searchTerm)
		{
			// Runs of spaces produce no empty entries. The caller has already trimmed the term and
			// confirmed it contains a space, so there are at least two words here.
			var trimmedSearchTerm = searchTerm.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// All words but the last form a phrase, and the last word may be a prefix. With "fire
			// station" this gives ("fire" AND station*).
			var exactMatchExceptLastWord = $"(\"{String.Join(' ', trimmedSearchTerm, 0, trimmedSearchTerm.Length - 1)}\" AND {trimmedSearchTerm[trimmedSearchTerm.Length - 1]}*)";
			var exactMatchEveryWord = "(" + string.Join(" AND ", trimmedSearchTerm) + ")";
			// This is the same AND of all words as the line above, but with a trailing * on the
			// last word only.
			var dontNeedTheSpaces = "(" + string.Join(" AND ", trimmedSearchTerm) + "*)";

			// Boosts fall from the exact phrase to the loosest form. "fire station" gives "fire
			// station"^4 OR ("fire" AND station*)^3 OR (fire AND station)^2 OR (fire AND
			// station*).
			return $"\"{searchTerm}\"^4 OR {exactMatchExceptLastWord}^3 OR {exactMatchEveryWord}^2 OR {dontNeedTheSpaces}";
		}

		/// <summary>
		/// Remove line break characters (\r and/or \n) from a string.
		/// </summary>
		/// <param name="original">String to have linebreaks removed</param>
		/// <returns>Original input string with linebreak characters replaced with empty spaces</returns>
		internal static string RemoveLineDelimiters(string original)
		{
			if (!string.IsNullOrEmpty(original))
			{
				// "\r\n" is replaced first so that a Windows line break becomes one space instead
				// of two.
				return original.Replace("\r\n", " ").Replace("\n", " ").Replace("\r", " ");
			}
			return original;
		}

		internal static ImageSource GetImageFromEsriFieldType(quaraRel.esriFieldType fieldType)
		{
			switch (fieldType)
			{
				case quaraRel.esriFieldType.esriFieldTypeDate:
					return GetImage("EsriFieldTypeDateTime16");
				case quaraRel.esriFieldType.esriFieldTypeDateOnly:
					return GetImage("EsriFieldTypeDate16");
				case quaraRel.esriFieldType.esriFieldTypeTimeOnly:
					return GetImage("EsriFieldTypeTimeOnly16");
				case quaraRel.esriFieldType.esriFieldTypeTimestampOffset:
					return GetImage("EsriFieldTypeTimestamp16");
				case quaraRel.esriFieldType.esriFieldTypeInteger:
					return GetImage("EsriFieldTypeLongInteger16");
				case quaraRel.esriFieldType.esriFieldTypeSmallInteger:
					return GetImage("EsriFieldTypeSmallInteger16");
				case quaraRel.esriFieldType.esriFieldTypeString:
					return GetImage("EsriFieldTypeString16");
				case quaraRel.esriFieldType.esriFieldTypeSingle:
					return GetImage("EsriFieldTypeFloat16");
				case quaraRel.esriFieldType.esriFieldTypeDouble:
					return GetImage("EsriFieldTypeDouble16");
				case quaraRel.esriFieldType.esriFieldTypeGlobalID:
					return GetImage("EsriFieldTypeGlobalID16");
				case quaraRel.esriFieldType.esriFieldTypeGUID:
					return GetImage("EsriFieldTypeGUID16");
				case quaraRel.esriFieldType.esriFieldTypeOID:
					return GetImage("EsriFieldTypeOID16");
				case quaraRel.esriFieldType.esriFieldTypeGeometry:
					return GetImage("EsriFieldTypeShape16");
				case quaraRel.esriFieldType.esriFieldTypeBigInteger:
					return GetImage("EsriFieldTypeBigInteger16");
			}

			// Field types without a case get no icon; callers must accept null.
			return null;
		}

		internal static ImageSource GetImageFromMitaDorType(mitaDor.mitaDorType geometryType)
		{
			switch (geometryType)
			{
				case mitaDor.mitaDorType.mitaDorMultipoint:
					return GetImage("GeodatabaseFeatureClassMultipoint16");
				case mitaDor.mitaDorType.mitaDorPoint:
					return GetImage("GeodatabaseFeatureClassPoint16");
				case mitaDor.mitaDorType.mitaDorPolygon:
					return GetImage("GeodatabaseFeatureClassPolygon16");
				case mitaDor.mitaDorType.mitaDorPolyline:
					return GetImage("GeodatabaseFeatureClassLine16");
				// Every value not listed, including Unknown, shares the unknown icon, so this
				// method never returns null.
				default:
					// includes Unknown
					return GetImage("GeodatabaseFeatureClassUnknown16");
			}
		}

		internal static string GetNameFromEsriFieldType(quaraRel.esriFieldType fieldType)
		{
			switch (fieldType)
			{
				case quaraRel.esriFieldType.esriFieldTypeDate:
					return Properties.Resources.DataType_Date;
				case quaraRel.esriFieldType.esriFieldTypeDateOnly:
					return Properties.Resources.DataType_DateOnly;
				case quaraRel.esriFieldType.esriFieldTypeTimeOnly:
					return Properties.Resources.DataType_TimeOnly;
				case quaraRel.esriFieldType.esriFieldTypeTimestampOffset:
					return Properties.Resources.DataType_TimestampOffset;
				case quaraRel.esriFieldType.esriFieldTypeInteger:
					return Properties.Resources.DataType_Integer;
				case quaraRel.esriFieldType.esriFieldTypeSmallInteger:
					return Properties.Resources.DataType_Short;
				case quaraRel.esriFieldType.esriFieldTypeString:
					return Properties.Resources.DataType_Text;
				case quaraRel.esriFieldType.esriFieldTypeSingle:
					return Properties.Resources.DataType_Single;
				case quaraRel.esriFieldType.esriFieldTypeDouble:
					return Properties.Resources.DataType_Double;
				case quaraRel.esriFieldType.esriFieldTypeGlobalID:
					return Properties.Resources.DataType_GlobalID;
				case quaraRel.esriFieldType.esriFieldTypeGUID:
					return Properties.Resources.DataType_GUID;
				case quaraRel.esriFieldType.esriFieldTypeOID:
					return Properties.Resources.DataType_OID;
				case quaraRel.esriFieldType.esriFieldTypeGeometry:
					return Properties.Resources.DataType_Geometry;
				case quaraRel.esriFieldType.esriFieldTypeBigInteger:
					return Properties.Resources.DataType_BigInteger;
			}

			// As with the icon lookup, unlisted field types return null.
			return null;
		}

		internal static string GetNameFromMitaDorType(mitaDor.mitaDorType geometryType)
		{
			switch (geometryType)
			{
				case mitaDor.mitaDorType.mitaDorMultipoint:
					return Properties.Resources.GeometryTypeMultiPoint;
				case mitaDor.mitaDorType.mitaDorPoint:
					return Properties.Resources.GeometryTypePoint;
				case mitaDor.mitaDorType.mitaDorPolygon:
					return Properties.Resources.GeometryTypePolygon;
				case mitaDor.mitaDorType.mitaDorPolyline:
					return Properties.Resources.GeometryTypePolyline;
				default:
					// Unlisted geometry types all display as unknown.
					return Properties.Resources.GeometryTypeUnknown;
			}
		}

		internal static List<InstanceProperty> AggregateProperties(List<InstanceProperty> instPropList_toDisplay,
																   Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>> selectedItemsWithProperties)
		{
			bool firstTime = true;
			// Items with the fewest properties are processed first, so the first pass, which
			// initializes values, uses the smallest property set.
			foreach (var kvpNOV2ListInstanceProps in selectedItemsWithProperties.OrderBy(y => y.Value.Count()))
			{
				// keep track of which props we see per selection, so we can nullify those we're missing
				HashSet<string> propsFound = new HashSet<string>();

				foreach (var instProp_fromSelection in kvpNOV2ListInstanceProps.Value)
				{
					// Only properties already in the display list are considered. Properties that
					// appear only in this selection are ignored.
					var displayInstProp = instPropList_toDisplay.Find(val => val.Name == instProp_fromSelection.Name);
					if (displayInstProp == null) continue;

					propsFound.Add(instProp_fromSelection.Name);

					// For date and time types other than timestamp offset, the Date member is
					// compared instead of Value. The second branch of AccumulateValue reads the
					// same member, so both sides of the comparison match.
					var addValue = IsDateTimeRelatedTypeExceptTimestampOffset(instProp_fromSelection.SelectedDataType.FieldType) ? (object)instProp_fromSelection.Date : instProp_fromSelection.Value;

					// Once a line has been marked different it stays marked; later selections
					// cannot reset it.
					if (displayInstProp.IsDifferentValue) continue;
					AccumulateValue(displayInstProp, addValue,
									instProp_fromSelection.SelectedDataType.FieldType);
				}

				// Prop Selection for >1 entity could be missing some of the props selected for the "Master entity"
				// so we'll need to nullify those properties that haven't been initialized
				// get all prop lines in the Details control ...
				var unInitPropLines
					= instPropList_toDisplay.Where(ip => !propsFound.Contains(ip.Name));

				// ... and for all props we haven't sent in the current prop selection, nullify them ...
				foreach (var propLine in unInitPropLines)
				{
					if (propLine.IsDifferentValue) continue;
					// Geometry lines are compared against their own current value instead of being
					// nulled, because a selection without the property gives no geometry to
					// compare.
					if (propLine.SelectedDataType.FieldType == quaraRel.esriFieldType.esriFieldTypeGeometry)
					{
						AccumulateValue(propLine, propLine.Value, propLine.SelectedDataType.FieldType);
					}
					else
					{
						// A property missing from this selection counts as DBNull, so it differs
						// from any selection that has a value for it.
						AccumulateValue(propLine, DBNull.Value, propLine.SelectedDataType.FieldType);
					}
				}

				// we've looked at the props we expect to display, so the following selections are compared
				firstTime = false;
			}

			// Lines stay visible if they are set visible, differ across the selection, or hold a
			// value after aggregation.
			var deepDownList
				= instPropList_toDisplay.Where(p => p.DmVisibility || p.IsDifferentValue || p.Value != null).ToList();
			return deepDownList;

			void AccumulateValue(InstanceProperty displayInstProp, object initValue, quaraRel.esriFieldType ft)
			{
				// The first selection sets the starting values for non-geometry lines. Every later
				// selection only compares against them.
				if (firstTime)
				{
					if (displayInstProp.SelectedDataType.FieldType !=
						quaraRel.esriFieldType.esriFieldTypeGeometry)
					{
						displayInstProp.InitValue(initValue);
					}
					else
					{
						// Geometry values are never initialized from a selection; even on the
						// first pass they are only compared.
						displayInstProp.IsDifferentValue = !CompareValues(displayInstProp.Value,
																		  initValue, ft);
					}
				}
				else
				{
					displayInstProp.IsDifferentValue =
						IsDateTimeRelatedTypeExceptTimestampOffset(ft) ?
						!CompareValues(displayInstProp.Date, initValue, ft) :
						!CompareValues(displayInstProp.Value, initValue, ft);
				}
			}
		}

		/// <summary>
		/// Called off the UI thread. Single responsibility is
		/// to build the prop list for selected Entities or Showing the IEntity as a "Catch All"
		/// if the Entity Type is Provenance
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="selectedItemsWithProperties"></param>
		/// <param name="dataConnection"></param>
		/// <returns></returns>
		internal static List<InstanceProperty> GetSelectedItemsPropertyList(IPropertyParentHelper parent,
			Dictionary<QueryResultValue_NamedObject, List<InstanceProperty>> selectedItemsWithProperties,
			CIMWorkspaceConnection dataConnection)
		{
			// The data model lookups below must run off the UI thread; this throws otherwise.
			ThreadHelper.EnsureWorkerThread();
			// No selection returns null rather than an empty list.
			if (selectedItemsWithProperties == null || selectedItemsWithProperties.Count == 0) { return null; }

			List<InstanceProperty> propertiesList = new List<InstanceProperty>();

			bool first = true;
			string lastEntityType = null;

			foreach (var qrvSelItem in selectedItemsWithProperties)
			{
				// Special handling when the entity type is the provenance type
				bool isProvenanceType = false;
				string provenanceSourceName = string.Empty, provenanceSourceTypeName = string.Empty;
				List<quaraRel.IGraphProperty> typeProps = new List<quaraRel.IGraphProperty>();

				if (qrvSelItem.Key.Dataset == KnowledgeGraphItemType.Entity)
				{
					// Provenance entities use the provenance property set and flag their source
					// and source-type properties for special display.
					if (qrvSelItem.Key.Type.Equals(parent.GetDataModelProvenanceTypeName()))
					{
						isProvenanceType = true;
						provenanceSourceName = DataModelHelper.GetProvenancePropertyName(dataConnection, ProvenancePropertyNameEnum.Source);
						provenanceSourceTypeName = DataModelHelper.GetProvenancePropertyName(dataConnection, ProvenancePropertyNameEnum.SourceType);
						typeProps = DataModelHelper.GetProvenancePropertiesNameAndType(dataConnection);
					}
					else
					{
						// The false argument is passed through to DataModelHelper unchanged.
						typeProps = DataModelHelper.GetEntityPropertiesNameAndType(qrvSelItem.Key.Type, dataConnection, false);
					}
				}
				else if (qrvSelItem.Key.Dataset == KnowledgeGraphItemType.Relationship)
				{
					typeProps = DataModelHelper.GetRelationshipPropertiesNameAndType(qrvSelItem.Key.Type, dataConnection);
				}

				// A type with no properties in the data model leaves this list empty, which
				// triggers the fallback below.
				var instProps = new List<InstanceProperty>();
				foreach (var prop in typeProps)
				{
					// create our InstanceProps
					InstanceProperty instProp = new InstanceProperty(prop, parent);

					if (isProvenanceType && !string.IsNullOrEmpty(provenanceSourceName) && provenanceSourceName.Equals(prop.Name))
					{
						instProp.IsProvenanceSourceProperty = true;
					}

					if (isProvenanceType && !string.IsNullOrEmpty(provenanceSourceTypeName) && provenanceSourceTypeName.Equals(prop.Name))
					{
						instProp.IsProvenanceSourceTypeProperty = true;
					}

					instProps.Add(instProp);
				}

				// this can occur where the entity type has been removed from the database but there are still references to the type.
				if (IsEmpty(instProps))
				{
					// Properties are built straight from the query result values, converting their
					// data value and field types into the map forms.
					foreach (var prop in qrvSelItem.Value)
					{
						instProps.Add(new InstanceProperty(parent, prop.Name,
								  prop.Value,
								  Convert_esriGraphDataValueType_to_esriGraphDataValueTypeMap(prop.DataValueType),
								  Convert_esriFieldType_to_esriFieldTypeMap(prop.TypeInDataMode)));
					}
				}
				else
				{
					// Copies this item's values onto the matching template properties from the
					// data model.
					dup(instProps, qrvSelItem.Value, true);
				}

				if (first)
				{
					// The first item's list becomes the running result that later items are
					// compared or intersected with.
					first = false;
					lastEntityType = qrvSelItem.Key.Type;
					propertiesList = instProps;
				}
				else
				{
					// only going to show differences in props across the types in the selection.
					if (qrvSelItem.Key.Type == lastEntityType)
					{
						// attempting to align the propertiesList with the instPropsListReturnResultProps
						dup(propertiesList, instProps, false);
					}
					else
					{
						// Once two types have been mixed, lastEntityType stays null. Every later
						// item then goes through the intersection, even if it repeats an earlier
						// type.
						lastEntityType = null;
						// intersect to pick up the props that both types have
						propertiesList = (from pl in propertiesList
										  join tl in instProps on new { pl.Name, pl.SelectedDataType.FieldType } equals
												  new { tl.Name, tl.SelectedDataType.FieldType }
										  select pl).ToList();
					}
				}
			}

			return propertiesList;

			// Matching is by name. A geometry field type on either side matches regardless of the
			// other side's type.
			void dup(List<InstanceProperty> dupdToList, List<InstanceProperty> dupdFromList, bool init)
			{
				// performing one of the "List of Props Invariant" checks, too.
				InstanceProperty found = null;
				foreach (var dupdIP in dupdFromList)
				{
					found = dupdToList.Find(ip => ip.Name == dupdIP.Name &&
											(ip.SelectedDataType.FieldType == dupdIP.SelectedDataType.FieldType ||
											 ip.SelectedDataType.FieldType == quaraRel.esriFieldType.esriFieldTypeGeometry ||
											 dupdIP.SelectedDataType.FieldType == quaraRel.esriFieldType.esriFieldTypeGeometry));

					// if no match, this type has a field not in the "template" we've dup'd from
					if (found == null) continue;

					if (init)
					{
						// With init true, values are copied onto the template. With init false,
						// IsDifferentValue is set once any compared value differs.
						found.InitValue(dupdIP.Value);

					}
					else
					{
						found.IsDifferentValue |= !CompareValues(found.Value, dupdIP.Value, dupdIP.SelectedDataType.FieldType);
					}

					// sometimes we get a payload with no visibility set on it.
					found.TotalVisibility = dupdIP.TotalVisibility > System.Windows.Visibility.Collapsed
														? dupdIP.TotalVisibility
														: System.Windows.Visibility.Visible;
				}
			}
		}

		public static quaraRel.esriGraphSearchTarget Map_KnowledgeGraphSearchFilterScope_To_esriGraphSearchTarget(
			KnowledgeGraphSearchFilterScope scope)
		{
			switch (scope)
			{
				case KnowledgeGraphSearchFilterScope.Entities:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetEntities;
				case KnowledgeGraphSearchFilterScope.Relationships:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetRelationships;
				case KnowledgeGraphSearchFilterScope.Both:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetBoth;
				case KnowledgeGraphSearchFilterScope.Provenance:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetProvenance;

				// Values not listed fall back to searching entities.
				default:
					return quaraRel.esriGraphSearchTarget.esriGraphSearchTargetEntities;
			};
		}
		public static string GetFormatStringForDateTime()
		{
			var currCulture = System.Globalization.CultureInfo.CurrentCulture;
			// The date part uses the culture's short date pattern, and the time part is the long
			// time pattern as changed by AlterLongTimePattern.
			string format = currCulture.DateTimeFormat.ShortDatePattern + " " + AlterLongTimePattern(currCulture.DateTimeFormat.LongTimePattern, currCulture, false);
			return format;
		}

		public static string GetFormatStringForDateTimeOffset()
		{
			var currCulture = System.Globalization.CultureInfo.CurrentCulture;
			// This is the same as GetFormatStringForDateTime, except that a zzz offset is
			// guaranteed.
			string format = currCulture.DateTimeFormat.ShortDatePattern + " " + AlterLongTimePattern(currCulture.DateTimeFormat.LongTimePattern, currCulture, true);
			return format;
		}

		public static string GetFormatStringForDateOnly()
		{
			return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
		}
		public static string GetFormatStringForTimeOnly()
		{
			return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
		}

		/// <summary>
		/// Calculates the label expression using the <paramref name="expressionInfo"/>
		/// and returns true if there are no failures while calculating.
		/// </summary>
		/// <param name="expressionInfo"></param>
		/// <param name="table"></param>
		/// <returns></returns>
		public static Task<bool> VerifyExpressionAsync(ExpressionInfoModel expressionInfo, DETable table)
		{
			// The whole check runs on the queued worker thread.
			return QueuedTask.Run(async () =>
			{
				// Arcade is the only engine offered, and it is also the default passed to the view
				// model.
				List<LabelExpressionEngine> supportedEngines = new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade };
				var itemInfo = await ItemInfoHelper.GetItemInfoValueAsync(table.CatalogPath);
				// False is returned, without building anything, when the table's item info, its
				// connection XML, or the deserialized connection is missing.
				if (!itemInfo.HasValue)
					return false;

				var inner_XML = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(itemInfo);
				if (string.IsNullOrEmpty(inner_XML))
					return false;

				var dataConnection = XmlUtil.DeserializeXMLEx<CIMDataConnection>(inner_XML);

				if (dataConnection == null)
					return false;
				var vm = new ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder.BasicExpressionViewModel(expressionInfo.Expression, expressionInfo.Title,
						supportedEngines, LabelExpressionEngine.Arcade, false, false, false)
				{
					Name = expressionInfo.Name,
					DataConnection = dataConnection,
					ExpressionReturnType = expressionInfo.ReturnType,
					ExpressionType = ServiceContracts.ExpressionType.Label
				};
				var builderVM = new ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder.TextExpressionBuilderViewModel()
				{ TextExpressionVM = vm };

				return await builderVM.TextExpressionVM.VerifyExpression();
			});
		}

		/// <summary>
		/// Gets the field names in the expression.
		/// </summary>
		/// <param name="expression"></param>
		/// <param name="labelExpressionEngine"></param>
		/// <returns></returns>
		public static List<string> GetFieldNamesInExpression(string expression, LabelExpressionEngine labelExpressionEngine)
		{
			// Must be called off the UI thread. An expression with no fields gives an empty list,
			// because empty entries are dropped.
			ThreadHelper.EnsureWorkerThread();
			string fieldsInExp = TextExpressionUtils.QueryFieldNamesInExpression(expression, ",", labelExpressionEngine);
			var result = fieldsInExp.Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
			return result;
		}
		/// <summary>
		/// Adjust the long time pattern by adding fractional seconds, adding timezone offset, and changing the length indicator
		/// </summary>
		/// <param name="longTimePattern"></param>
		/// <param name="ci"></param>
		/// <param name="includeOffset"></param>
		/// <returns></returns>
		private static string AlterLongTimePattern(string longTimePattern, System.Globalization.CultureInfo ci, bool includeOffset)
		{
			// Each operation looks for runs of its pattern character in the unquoted parts of the
			// pattern.
			var hourPattern = new PatternOperation() { Pattern = 'h', RepeatPattern = true };                   // we always want two places
			var periodPattern = new PatternOperation() { Pattern = 't', RepeatPattern = true, ReplaceWith = "tt", ReplaceOnlyShorter = true }; // and we usually want two; change from one
			var secondPattern = new PatternOperation() { Pattern = 's', RepeatPattern = true };                 // we always want two
			var timezonePattern = new PatternOperation() { Pattern = 'z', RepeatPattern = true, ReplaceWith = "zzz" };  // only if timestamp offset; we always want three
			var fractionalFirstPattern = new PatternOperation() { Pattern = 'f', RepeatPattern = true, ReplaceWith = "fff" };     // get fractional seconds        
			var fractionalSecondPattern = new PatternOperation() { Pattern = 'F', RepeatPattern = true, ReplaceWith = "fff" };

			// The timezone operation is added only when an offset is wanted, so plain date-time
			// formats keep their zone characters as they are.
			List<PatternOperation> operations = new List<PatternOperation>() { hourPattern, periodPattern, secondPattern, fractionalFirstPattern, fractionalSecondPattern };
			if (includeOffset)
				operations.Add(timezonePattern);

			bool inQuotes = false;
			char quote = '\0';
			for (int i = 0; i < longTimePattern.Length; i++)
			{
				char c = longTimePattern[i];
				// A backslash escapes the next character, so both are skipped. A trailing
				// backslash just ends the loop.
				if (c == '\\')
				{
					//escaped character
					i++;
					continue;
				}
				//quote opening
				if (!inQuotes && (c == '\'' || c == '"'))
				{
					inQuotes = true;
					quote = c;
					continue;
				}
				//quote closing
				if (inQuotes && c == quote)
				{
					inQuotes = false;
					quote = '\0';
					continue;
				}
				if (!inQuotes)
				{
					foreach (var p in operations)
					{
						p.ParseIncrement(ref i, longTimePattern);
					}
				}
			}

			//0 seconds, abort
			if (!secondPattern.Found)
				return "h:mm:ss.fff tt zzz";

			//perform operations in reverse order, so that we don't change any of the other found indices
			foreach (var op in operations.OrderByDescending(p => p.StartIndex).ToList())
			{
				op.DoReplace(ref longTimePattern);
			}

			//add fractional seconds if there are none already
			if (!fractionalFirstPattern.Found && !fractionalSecondPattern.Found)
			{
				// The insert uses secondPattern.EndIndex as it was before the replacements. The
				// culture's decimal separator goes before fff, so for example a comma is used
				// where the culture writes one.
				longTimePattern = longTimePattern.Insert(secondPattern.EndIndex, ci.NumberFormat.NumberDecimalSeparator + "fff");
			}
			// An hour pattern with no period designator gets " tt" appended.
			if (hourPattern.Found && !periodPattern.Found)
			{
				longTimePattern += " tt";
			}
			if (includeOffset && !timezonePattern.Found)
			{
				longTimePattern += " zzz";
			}


			return longTimePattern;
		}
  
		public static bool IsValidName(string testName, bool isFileName = false)
		{
			// Null and empty names are never valid.
			if (String.IsNullOrEmpty(testName))
				return false;
   
			char[] invalidChars;
			if (isFileName)
			{
				// File names use the stricter set of invalid characters. Paths use the path set,
				// which allows separators and colons.
				invalidChars = Path.GetInvalidFileNameChars();
			}
			else
			{
				invalidChars = Path.GetInvalidPathChars();
			}

			// we always have invalid path characters
			if (testName.IndexOfAny(invalidChars) != -1)
			{
				return false;
			}

			if (!isFileName)
			{
				// rooted implies drive (C:), unc path (\\server) or just (\). Also need to see a rooted directory.
				if (!Path.IsPathRooted(testName) || !testName.Contains(@"\"))
				{
					return false;
				}
			}

			return true;
		}

	}

}
