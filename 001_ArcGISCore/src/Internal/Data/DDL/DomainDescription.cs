/*
 * Adds field type and merge and split policies to Description for domains, and switches off the
 * identifier character rule for domain names.
 */
using ArcGIS.Core.Data;
using System.ComponentModel;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public abstract class DomainDescription : Description
	{
		public FieldType FieldType { get; protected set; }

		public MergePolicy MergePolicy { get; set; }

		public SplitPolicy SplitPolicy { get; set; }

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected DomainDescription()
		{
		}

		/// <summary>
		/// Because every name is accepted, domain names face only the base setter's trim, empty and
		/// 160-character checks, so "Land Use-Type" is allowed.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override bool IsValidIdentifierName(string name)
		{
			return true;
		}
	}
}
