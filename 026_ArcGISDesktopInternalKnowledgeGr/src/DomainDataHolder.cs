using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using quaraRel;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Domain data holder which holds domains and their details for each type's properties
	/// </summary>
	public class DomainDataHolder : PropertyChangedBase, ISupportPropertyDomains
	{

		/// <summary>
		/// This backing field exists so the setter can raise change notification. The other
		/// properties here raise none.
		/// </summary>
		private bool _hasCodedValueDomain;


		/// <summary>
		/// If it is a range domain then the minimum allowed value, otherwise null (not applicable for coded value domains)
		/// </summary>
		public object Minimum { get; set; }

		/// <summary>
		/// If it is a range domain then the maximum allowed value, otherwise null (not applicable for coded value domains)
		/// </summary>
		public object Maximum { get; set; }
		/// <summary>
		/// Field data type of the domain
		/// </summary>
		public SupportedEsriFieldType DomainDataType { get; set; }

		/// <summary>
		/// List of coded value informations. Empty if it is a range domain.
		/// </summary>
		public List<CodedValueInfoModel> CodedValues { get; set; }

		/// <summary>
		/// Returns whether this property has a domain
		/// </summary>
		public bool HasDomain { get { return HasCodedValueDomain || HasRangeDomain; } }

		/// <summary>
		/// Returns whether this property is a coded value domain
		/// </summary>
		public bool HasCodedValueDomain
		{
			get
			{
				return _hasCodedValueDomain;
			}

			set
			{
				// SetProperty raises PropertyChanged for HasCodedValueDomain, which HasDomain also
				// depends on.
				base.SetProperty(ref _hasCodedValueDomain, value, nameof(HasCodedValueDomain));
			}
		}

		/// <summary>
		/// Returns whether this property is a range domain
		/// </summary>
		public bool HasRangeDomain { get; set; }

		/// <summary>
		/// Name of the domain associated with this property
		/// </summary>
		public string DomainName { get; set; }
		/// <summary>
		/// Owner of the domain
		/// </summary>
		public string Owner { get; set; }

		/// <summary>
		/// Description of the domain
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// The current value of this property.  If a coded value domain is associated with this property this may represent the coded value as well as the name of the coded value.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// The current coded value if the property contains a code from a coded value domain.
		/// </summary>
		public CodedValueInfoModel CurrentCodedValue { get; set; }

		/// <summary>
		/// The description if the property contains a code from a coded value domain.  This is typically the same as the Name property, but could contain a unique value.
		/// </summary>
		public string CurrentCodedValueDescription { get; set; }

		/// <summary>
		/// Returns whether the existing value is in error.  Normally this is false but can be true if applicable (e.g.  range domain) and when the Value doesn't currently fall within the range.
		/// </summary>
		public bool HasDomainError { get { return false; } }

		/// <summary>
		/// For setting the domain error message explicitly in cases where HasError can be true e.g. range domain)
		/// </summary>
		public string DomainErrorMessage { get { return null; } }

		/// <summary>
		/// Populates the object with the right information from the domain
		/// </summary>
		/// <param name="domain"></param>
		public void InitializeDomain(IDomain domain)
		{
			this.DomainName = domain.Name;
			this.Owner = domain.Owner;
			this.Description = domain.Description;
			// This casts by numeric value, so SupportedEsriFieldType must share the numbering of
			// the domain field type.
			this.DomainDataType = (SupportedEsriFieldType)domain.FieldType;
			if (domain is ICodedValueDomain codedValueDomain)
			{
				this.HasCodedValueDomain = true;
				this.HasRangeDomain = false;
				Minimum = null;
				Maximum = null;
				// Read the coded values and their descriptions
				CodedValues = new List<CodedValueInfoModel>();
				// Codes keep the domain's order. For each index i, get_Value gives the code and
				// the indexer gives the description stored with it.
				for (int i = 0; i < codedValueDomain.CodeCount; i++)
				{
					// Date-type codes are stored through AsDate, matching how
					// DisplayExpressionFromDomain applies AsDate to both sides before comparing.
					if (Utilities.IsDateTimeRelatedType(Utilities.GetEsriFieldTypeFromSupportedEsriFieldType(this.DomainDataType).Value))
					{
						CodedValues.Add(new CodedValueInfoModel(Utilities.AsDate(codedValueDomain.get_Value(i)), codedValueDomain[i]));
					}
					else
					{
						CodedValues.Add(new CodedValueInfoModel(codedValueDomain.get_Value(i), codedValueDomain[i]));
					}
				}
			}
			else if (domain is IRangeDomain rangeDomain)
			{
				// CodedValues becomes null for range domains and for the no-domain case, not an
				// empty list. DisplayExpressionFromDomain only iterates it after checking
				// HasCodedValueDomain.
				HasCodedValueDomain = false;
				HasRangeDomain = true;
				CodedValues = null;
				// Time only fields gives only min time as DateTime.MinValue and max value as DateTime.Maxvalue, Updating the values to avoid wrong assumption.
				if (DomainDataType == SupportedEsriFieldType.TimeOnly)
				{
					// This keeps only the time of day on DateTime.MinValue's date. For example, a
					// minimum of 08:30:15.250 becomes 0001-01-01 08:30:15.250.
					DateTime dateTime = DateTime.MinValue;
					Minimum = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, ((DateTime)rangeDomain.MinValue).Hour, ((DateTime)rangeDomain.MinValue).Minute, ((DateTime)rangeDomain.MinValue).Second);
					// The constructor above takes whole seconds, so milliseconds are added
					// separately.
					Minimum = ((DateTime)Minimum).AddMilliseconds(((DateTime)rangeDomain.MinValue).Millisecond);

					Maximum = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, ((DateTime)rangeDomain.MaxValue).Hour, ((DateTime)rangeDomain.MaxValue).Minute, ((DateTime)rangeDomain.MaxValue).Second);
					Maximum = ((DateTime)Maximum).AddMilliseconds(((DateTime)rangeDomain.MaxValue).Millisecond);
				}
				else
				{
					Minimum = Utilities.CastValueToUIType(rangeDomain.MinValue, DomainDataType);
					Maximum = Utilities.CastValueToUIType(rangeDomain.MaxValue, DomainDataType);
				}
			}
			else
			{
				// Everything is cleared so that a reused holder carries no codes or range from an
				// earlier domain. The name, owner, description and type above are still updated.
				HasCodedValueDomain = false;
				HasRangeDomain = false;
				CodedValues = null;
				Minimum = null;
				Maximum = null;
			}
		}
	}
}
