/*
 * Describes a range domain: its name, field type, merge and split policies, and minimum and
 * maximum values. The values are either read from a validated RangeDomain or passed in directly.
 */
using ArcGIS.Core.Data;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public sealed class RangeDomainDescription : DomainDescription
	{
		public object MinValue { get; }

		public object MaxValue { get; }

		public RangeDomainDescription(RangeDomain rangeDomain)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(rangeDomain, "rangeDomain");
			rangeDomain.ValidateCall();
			Name = rangeDomain.GetName();
			FieldType = rangeDomain.GetFieldType();
			MergePolicy = rangeDomain.MergePolicy;
			SplitPolicy = rangeDomain.SplitPolicy;
			// The minimum and maximum are stored as the objects returned, without any conversion.
			MinValue = rangeDomain.GetMinValue();
			MaxValue = rangeDomain.GetMaxValue();
		}

		public RangeDomainDescription(string name, RangeDomain rangeDomain)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(rangeDomain, "rangeDomain");
			rangeDomain.ValidateCall();
			Name = name;
			FieldType = rangeDomain.GetFieldType();
			MergePolicy = rangeDomain.MergePolicy;
			SplitPolicy = rangeDomain.SplitPolicy;
			MinValue = rangeDomain.GetMinValue();
			MaxValue = rangeDomain.GetMaxValue();
		}

		/// <summary>
		/// Merge and split policies keep their defaults here, and the minimum and maximum are kept
		/// exactly as given.
		/// </summary>
		public RangeDomainDescription(string name, FieldType fieldType, object minValue, object maxValue)
		{
			Name = name;
			FieldType = fieldType;
			MinValue = minValue;
			MaxValue = maxValue;
		}
	}
}
