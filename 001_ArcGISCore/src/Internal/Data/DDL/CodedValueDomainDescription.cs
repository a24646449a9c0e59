/*
 * Captures a coded value domain's name, field type and merge and split policies as a description,
 * either read from an existing domain or given directly. The domain-based constructors validate
 * the domain before reading it, and every name goes through the base class's Name setter.
 */
using ArcGIS.Core.Data;
using System.Collections.Generic;

namespace ArcGIS.Core.Internal.Data.DDL
{
	public sealed class CodedValueDomainDescription : DomainDescription
	{
		public CodedValueDomainDescription(CodedValueDomain codedValueDomain)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(codedValueDomain, "codedValueDomain");
			codedValueDomain.ValidateCall();
			Name = codedValueDomain.GetName();
			FieldType = codedValueDomain.GetFieldType();
			MergePolicy = codedValueDomain.MergePolicy;
			SplitPolicy = codedValueDomain.SplitPolicy;
		}

		/// <summary>
		/// Works like copying the domain, except that the caller's name replaces the domain's own
		/// name and still has to pass the Name checks.
		/// </summary>
		public CodedValueDomainDescription(string name, CodedValueDomain codedValueDomain)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(codedValueDomain, "codedValueDomain");
			codedValueDomain.ValidateCall();
			Name = name;
			FieldType = codedValueDomain.GetFieldType();
			MergePolicy = codedValueDomain.MergePolicy;
			SplitPolicy = codedValueDomain.SplitPolicy;
		}

		/// <summary>
		/// Only the name and field type are stored here, so MergePolicy and SplitPolicy keep their
		/// default values until they are set.
		/// </summary>
		public CodedValueDomainDescription(string name, FieldType fieldType, SortedList<object, string> codedValuePairs)
		{
			Name = name;
			FieldType = fieldType;
		}
	}
}
