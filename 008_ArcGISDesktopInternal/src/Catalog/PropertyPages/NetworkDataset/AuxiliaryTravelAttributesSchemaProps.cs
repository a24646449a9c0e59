using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	/// <summary>
	/// Represents all properties of auxiliary travel attributes' schema.
	/// </summary>
	/// <remarks>The supported auxiliary NA travel attribtues are <em>Hierarchy</em> and <em>TimeZoneID</em>.</remarks>
	public sealed class AuxiliaryTravelAttributesSchemaProps
	{
		/// <summary>
		/// TrafficAttributeAssignments contains the attribute name strings for each traffic attribute parameter.
		/// </summary>
		public TrafficAttributeAssignments TrafficAttributeAssignments { get; set; }

		/// <summary>
		/// DirectionsAttributeAssignments contains the attribute name strings for each directions attribute parameter.
		/// </summary>
		public DirectionsAttributeAssignments DirectionsAttributeAssignments { get; set; }

		#region Supported auxiliary NA travel attribute declarations

		/// <summary>
		/// Gets or sets the indicator whether the source dataset stores TimeZoneID values.
		/// </summary>
		public bool UseTimeZone { get; set; }

		/// <summary>
		/// Gets or sets the name of the TimeZoneID source attribute.
		/// </summary>
		/// <remarks>
		/// TimeZoneID auxiliary attribute.
		/// </remarks>
		public string TimeZoneAttributeName { get; set; }

		/// <summary>
		/// Gets or sets the name of TimeZoneID source time zone table.
		/// </summary>
		/// <remarks>
		/// TimeZoneID auxiliary attribute.
		/// </remarks>
		public string TimeZoneTableName { get; set; }

		/// <summary>
		/// Gets or sets the tz tables data converted into managed objects.
		/// </summary>
		/// <remarks>
		/// TimeZoneID auxiliary attribute.
		/// </remarks>
		public Dictionary<string, TimeZoneTableData[]> TimeZoneTablesData { get; set; } = null;

		/// <summary>
		/// Gets or sets the windows identifier describing the time zone table local to System.TimeZoneInfo built into Windows.
		/// </summary>
		/// <remarks>
		/// TimeZoneID auxiliary attribute.
		/// </remarks>
		public string TimeZoneLocalWindowsId { get; set; }

		/// <summary>
		/// Gets or sets the indicator whether the attribute adds (collects) Hierarchy auxiliary attribute.
		/// </summary>
		/// <remarks>
		/// Hierarchy auxiliary attribute.
		/// </remarks>
		public bool UseHierarchy { get; set; }

		/// <summary>
		/// Gets or sets the name of the source Hierarchy value attribute.
		/// </summary>
		/// <remarks>
		/// Hierarchy auxiliary attribute.
		/// </remarks>
		public string HierarchyAttributeName { get; set; } = null;

		/// <summary>
		/// The smallest allowed first limit. Normalization starts comparing from one below this
		/// value, which is zero.
		/// </summary>
		internal static int MinHierarchyMaxValue => 1;
		/// <summary>
		/// Normalized hierarchy limit arrays never have fewer than this many items.
		/// </summary>
		internal static int MinHierarchyMaxValuesCount => 3;

		/// <summary>
		/// Gets or sets maximum threshold values for a hierarchy. The set value is normalized to an ascending array of at least 3 positive integers.
		/// </summary>
		/// <remarks>
		/// Hierarchy auxiliary attribute.
		/// </remarks>
		/// <returns>
		/// An array of at least 3 ascending positive integers whose last item is int.MaxValue.
		/// </returns>
		public int[] HierarchyMaxValues
		{
			get => _hierarchyMaxValues;
			set
			{
				// The stored array and the cache are each normalized separately, so they are
				// distinct arrays. Changing an item of the stored array leaves the cache
				// unchanged, which is what AreHierarchyMaxValuesModified detects.
				_hierarchyMaxValues = NormalizeHierarchyMaxValues(value);
				_readonlyHierarchyMaxValuesCache = Array.AsReadOnly(NormalizeHierarchyMaxValues(value));
			}
		}

		// A readonly copy created when the setter of HierarchyMaxValues runs.
		internal ReadOnlyCollection<int> ReadOnlyHierarchyMaxValuesCache => _readonlyHierarchyMaxValuesCache;

		#endregion Supported auxiliary NA travel attribute declarations

		#region Helper methods of setting elements of the current instance

		internal void SetAuxiliaryAttributeNamesProps(DENetworkDataset deNDS)
		{
			// A null network dataset passes null directions on to DirectionsAttributeAssignments.
			NetworkDirections noUse = deNDS?.NetworkDirections;
			this.DirectionsAttributeAssignments = new DirectionsAttributeAssignments(noUse);
			this.TrafficAttributeAssignments = new TrafficAttributeAssignments(deNDS);
		}

		internal void SetTimeZoneProps(bool useTimeZone, string tzAttributeName, string tzTableName, Dictionary<string, TimeZoneTableData[]> tzTablesData, string tzDataLocalWindowsId)
		{
			this.UseTimeZone = useTimeZone;
			this.TimeZoneAttributeName = tzAttributeName;
			this.TimeZoneTableName = tzTableName;
			// Each table's array is cloned, so replacing items in the caller's arrays does not
			// affect this instance. The items themselves stay shared. A null tzTablesData is
			// copied as null, and a null array stays null.
			this.TimeZoneTablesData = tzTablesData?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value?.Clone() as TimeZoneTableData[]);
			this.TimeZoneLocalWindowsId = tzDataLocalWindowsId;
		}

		internal void SetTimeZoneProps(AuxiliaryTravelAttributesSchemaProps other)
		{
			if (other is null)
				return;
			// Copying from itself would be a no-op, so it returns early.
			if (object.ReferenceEquals(this, other))
				return;
			SetTimeZoneProps(other.UseTimeZone, other.TimeZoneAttributeName, other.TimeZoneTableName, other.TimeZoneTablesData, other.TimeZoneLocalWindowsId);
		}

		internal void SetHierarchyProps(bool useHierarchy, string hierarchyAttributeName, int[] hierarchyMaxValues)
		{
			this.UseHierarchy = useHierarchy;
			this.HierarchyAttributeName = hierarchyAttributeName;
			// The input is cloned before the setter normalizes it, and a null input normalizes to
			// the padded default.
			this.HierarchyMaxValues = hierarchyMaxValues?.Clone() as int[];
		}

		internal void SetHierarchyProps(AuxiliaryTravelAttributesSchemaProps other)
		{
			if (other is null)
				return;
			if (object.ReferenceEquals(this, other))
				return;
			SetHierarchyProps(other.UseHierarchy, other.HierarchyAttributeName, other.HierarchyMaxValues);
		}

		#endregion Helper methods of setting elements of the current instance

		#region Helper methods for validation

		/// <summary>
		/// Only the first MinHierarchyMaxValuesCount - 1 items are compared, because the last item
		/// is always int.MaxValue after normalization. Any exception, such as a null array or
		/// cache, counts as modified.
		/// </summary>
		internal bool AreHierarchyMaxValuesModified()
		{
			try
			{
				for (int i = 0; i < MinHierarchyMaxValuesCount - 1; i++)
				{
					if (this.HierarchyMaxValues[i] != this.ReadOnlyHierarchyMaxValuesCache[i])
						return true;
				}
				return false;
			}
			catch
			{
				return true;
			}
		}

		#endregion Helper methods for validation

		#region Methods

		// Keeps only the first MinHierarchyMaxValuesCount items when there are more.
		internal void TruncateHierarchyMaxValuesToMinLength()
		{
			int hierarchyMaxValLength = this.HierarchyMaxValues?.Length ?? 0;

			if (hierarchyMaxValLength == MinHierarchyMaxValuesCount)
				return;

			// Arrays that are already shorter are left unchanged here. Assigning through the
			// setter renormalizes, which forces the last kept item to int.MaxValue and resets the
			// cache.
			if (hierarchyMaxValLength > MinHierarchyMaxValuesCount)
				this.HierarchyMaxValues = this.HierarchyMaxValues?.Take(MinHierarchyMaxValuesCount).ToArray() ?? new int[0];
		}

		// Returns the first table name when names of tables holding a valid item come first and names are otherwise compared ignoring case.
		// Returns an empty string when there is no table.
		internal static string DefaultTimeZoneTableName(Dictionary<string, TimeZoneTableData[]> tzTablesData, CultureInfo formatProvider)
		{
			// A null or empty dictionary returns an empty string.
			if (!(tzTablesData?.Any() ?? false))
				return String.Empty;

			var sorted_tzTableNames = tzTablesData.Keys.ToList();
			sorted_tzTableNames.Sort((x, y) =>
			{
				// A table counts as valid when at least one of its items passes
				// IsValid_Item_Filter. A null array counts as invalid.
				var isXValid = (tzTablesData[x]?.Any(TimeZoneTableData.IsValid_Item_Filter)) ?? false ? true : false;
				var isYValid = (tzTablesData[y]?.Any(TimeZoneTableData.IsValid_Item_Filter)) ?? false ? true : false;
				// Valid tables sort before invalid ones, and ties fall back to a case-insensitive
				// name order.
				if (isXValid != isYValid)
				{
					if (!isXValid)
						return 1; // first invalid
					else
						return -1; // second invalid
				}
				// A null culture falls back to the invariant culture.
				return String.Compare(x, y, formatProvider ?? CultureInfo.InvariantCulture, CompareOptions.IgnoreCase);
			});
			var result = sorted_tzTableNames.FirstOrDefault();
			// A blank key is reported as an empty string.
			if (String.IsNullOrWhiteSpace(result))
				result = String.Empty;
			return result;
		}

		// The normalized hierarchyMaxValues are strictly ascending, have a length of at least MinHierarchyMaxValuesCount,
		// and end with int.MaxValue.
		internal static int[] NormalizeHierarchyMaxValues(int[] rawHierarchyMaxValues)
		{
			// The input is cloned so that the caller's array is never modified.
			int[] normalized = rawHierarchyMaxValues?.Clone() as int[] ?? new int[0];
			int item_count = normalized.Length;

			// Removing descending chunks (including when an int is equal to its last preceding int)
			if (item_count > 0)
			{
				int prvMax = AuxiliaryTravelAttributesSchemaProps.MinHierarchyMaxValue - 1;
				for (int i = 0; i < item_count; i++)
				{
					// Each item is raised above its predecessor and capped so that the following items still fit below int.MaxValue.
					int correctedValue = Math.Max(normalized[i], prvMax + 1);
					// The cap reserves room for the remaining items to keep increasing. With 3
					// items, item 0 is capped at int.MaxValue - 2.
					correctedValue = Math.Min(correctedValue, int.MaxValue - (Math.Max(item_count, MinHierarchyMaxValuesCount) - (i + 1)));
					// The corrected value becomes the lower bound for the next item. For example,
					// {5, 3, 5} becomes {5, 6, 7}.
					prvMax = normalized[i] = correctedValue;
				}
			}

			//  Padding when its length is less than MinHierarchyMaxValuesCount.
			if (item_count < MinHierarchyMaxValuesCount)
			{
				var tail = new List<int>();
				// Padding continues from the last value, or starts at 1 when the array is empty.
				// For example, {} becomes {1, 2, 3} and {4} becomes {4, 5, 6}.
				int prevVal = item_count > 0 ? normalized.Last() : AuxiliaryTravelAttributesSchemaProps.MinHierarchyMaxValue - 1;
				for (int i = 0; i < MinHierarchyMaxValuesCount - item_count; i++)
					tail.Add(prevVal = prevVal + 1);
				normalized = normalized.Concat(tail).ToArray();
				item_count = normalized.Length;
			}

			// Correct the last item to be maximum
			normalized[item_count - 1] = int.MaxValue;
			return normalized;
		}

		#endregion Methods

		#region Cached immutable data

		private int[] _hierarchyMaxValues;

		private ReadOnlyCollection<int> _readonlyHierarchyMaxValuesCache;

		#endregion Cached immutable data
	}

	/// <summary>
	/// Holds the editable travel attribute schema together with the shared auxiliary settings.
	/// </summary>
	internal sealed class NetworkTravelAttributesSchemaProps : DENetworkDatasetSchemaPropsBase
	{
		internal NetworkTravelAttributesSchemaProps(DENetworkDatasetSchemaPropsBase otherBase, AuxiliaryTravelAttributesSchemaProps auxTravelAttributesSchemaProps)
			: base(otherBase)
		{
			AuxiliaryTravelAttributesSchemaProps = auxTravelAttributesSchemaProps;
		}

		#region Subset of ConstrainedNDSProps

		public AuxiliaryTravelAttributesSchemaProps AuxiliaryTravelAttributesSchemaProps { get; set; }

		#endregion Subset of ConstrainedNDSProps

		#region TravelAttributesSchema object properties

		public NetworkAttribute[] NetworkAttributeModels { get; set; }

		public NetworkAssignment[] NetworkAssignmentModels { get; set; }

		public Dictionary<NetworkAttribute, List<EvaluatorAssignmentSchemaPackage>> NetworkAttributeToEvaluatorAssignmentSchemaPackages { get; set; }

		public Dictionary<string, NetworkSource> SourceNameToModel { get; set; }

		#endregion TravelAttributesSchema object properties

		#region Non-serializable, temporary helper methods

		// Adds the model of a travel mode or attribute view model to the model lists.
		internal void AddItem(ViewModelBase vm)
		{
			if (vm is TravelModeViewModel vmMode)
			{
				var modelToAdd = vmMode.ModelTravelMode;
				var updateModeArr = this.TravelModeModels?.ToList() ?? new List<ArcGIS.Core.CIM.NetworkTravelMode>();
				updateModeArr.Add(modelToAdd);
				this.TravelModeModels = updateModeArr.ToArray();
				return;
			}
			if (vm is EvaluatedNetworkAttributeViewModel vmAttribute)
			{
				var attributeModel = vmAttribute.AttributeModel;
				var updateAttributeArr = this.NetworkAttributeModels?.ToList() ?? new List<NetworkAttribute>();
				// An attribute with the same name, compared ignoring case, is replaced rather than
				// duplicated.
				var tempUpdateAttributeArr = updateAttributeArr.Where(a => !(vmAttribute.Name ?? String.Empty).Equals(a?.Name, StringComparison.OrdinalIgnoreCase)).ToList(); // Note that this existence search is case-insensitive.
				tempUpdateAttributeArr.Add(attributeModel);
				this.NetworkAttributeModels = tempUpdateAttributeArr.ToArray();

				var updateAssignmentArr = this.NetworkAssignmentModels?.ToList() ?? new List<NetworkAssignment>();
				var modelSchemaPackages = new List<EvaluatorAssignmentSchemaPackage>();
				foreach (var assignment in vmAttribute.EvaluatorAssignments)
				{
					// Assignment models are appended without a duplicate check.
					updateAssignmentArr.Add(assignment.AssignmentSubModel);
					modelSchemaPackages.Add(assignment.SchemaPackage);
				}
				this.NetworkAssignmentModels = updateAssignmentArr.ToArray();

				// Setting by key overwrites any earlier package list for the same attribute model.
				// This throws if the dictionary is null.
				this.NetworkAttributeToEvaluatorAssignmentSchemaPackages[attributeModel] = modelSchemaPackages;
			}
		}

		// Removes the model of a travel mode or attribute view model from the model lists.
		internal void RemoveItem(ViewModelBase vm)
		{
			if (vm is TravelModeViewModel vmMode)
			{
				var modelToRemove = vmMode.ModelTravelMode;
				var updateModeList = this.TravelModeModels?.ToList() ?? new List<ArcGIS.Core.CIM.NetworkTravelMode>();
				// Only the first matching travel mode is removed.
				updateModeList.Remove(modelToRemove);
				this.TravelModeModels = updateModeList.ToArray();
				return;
			}
			if (vm is EvaluatedNetworkAttributeViewModel vmAttribute)
			{
				var attributeModel = vmAttribute.AttributeModel;
				var updateAttributeArr = this.NetworkAttributeModels?.ToList() ?? new List<NetworkAttribute>();
				// Attributes are removed by name, ignoring case, not by model reference.
				var tempUpdateAttributeArr = updateAttributeArr.Where(a => !(vmAttribute.Name ?? String.Empty).Equals(a?.Name, StringComparison.OrdinalIgnoreCase)).ToList(); // Note that this existence search is case-insensitive.
				this.NetworkAttributeModels = tempUpdateAttributeArr.ToArray();

				var updateAssignmentArr = this.NetworkAssignmentModels?.ToList() ?? new List<NetworkAssignment>();
				foreach (var assignment in vmAttribute.EvaluatorAssignments)
					updateAssignmentArr.Remove(assignment.AssignmentSubModel);
				this.NetworkAssignmentModels = updateAssignmentArr.ToArray();

				this.NetworkAttributeToEvaluatorAssignmentSchemaPackages.Remove(attributeModel);
			}
		}

		internal static void NormalizeNullParameterValues(IEnumerable<EvaluatedNetworkAttribute> attributes)
		{
			// Parameter values and default values held as XmlNode[] are reset to null.

			if (attributes is null)
				return;
			foreach (var attr in attributes)
				foreach (var param in attr.AttributeParameters)
				{
					var value = param.Value;
					var defaultValue = param.DefaultValue;
					// Both values are read before either is reset, so resetting one does not
					// affect the check on the other.
					if (value is XmlNode[])
						param.Value = null;
					if (defaultValue is XmlNode[])
						param.DefaultValue = null;
				}
		}

		#endregion Non-serializable, temporary helper methods
	}
}
