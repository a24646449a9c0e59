/*
 * Pairs a display name with a field type and bases equality, hashing and both orderings on
 * FieldType alone, so two instances that differ only in DataTypeName are equal and share a hash
 * code.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class DataType : IComparer<DataType>, IComparable
	{
		public string DataTypeName { get; set; }
		public quaraRel.esriFieldType FieldType { get; set; }
		public override string ToString()
		{
			return DataTypeName;
		}
		public override bool Equals(object obj)
		{
			var dateType = obj as DataType;
			return dateType != null && dateType.FieldType == FieldType;
		}
		public override int GetHashCode()
		{
			return FieldType.GetHashCode();
		}
		public int Compare(DataType x, DataType y)
		{
			return x.FieldType.CompareTo(y.FieldType);
		}
		public int CompareTo(object obj)
		{
			var dateType = obj as DataType;
			if (dateType != null)
			{
				return this.FieldType.CompareTo(dateType.FieldType);
			}
			// A null or non-DataType argument compares as equal to this instance.
			return 0;
		}
	}
}
