using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.DDL
{
    public sealed class RangeDomainDescription : DomainDescription
    {
        #region Constructors
        /// <summary>
        /// 	Initializes a new instance of the <see cref="RangeDomainDescription"/> class.
        /// 	1) RangeDomainDescription(RangeDomain).
        ///		2) RangeDomainDescription(String, RangeDomain).
        ///		3) RangeDomainDescription(String, FieldType, Object, Object).
        /// </summary>
        /// <param name="rangeDomain">Represents range domain from which to initialize RangeDomainDescription.</param>
        /// <exception cref="System.ArgumentNullException">rangeDomain</exception>
        /// <remarks>Introduced at 3.2</remarks>
        public RangeDomainDescription(RangeDomain rangeDomain)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(rangeDomain, "rangeDomain");

            rangeDomain.ValidateCall();
            // Takes the name from the domain; the other overload lets the caller rename the copy.
            Initialize(rangeDomain, rangeDomain.GetName());
        }

        /// <summary>
        /// 	 Initializes a new instance of the <see cref="RangeDomainDescription"/> class.
        /// 	1) RangeDomainDescription(RangeDomain).
        ///		2) RangeDomainDescription(String, RangeDomain).
        ///		3) RangeDomainDescription(String, FieldType, Object, Object).
        /// </summary>
        /// <param name="name">String specifying the name of the domain.</param>
        /// <param name="rangeDomain">Represents range domain from which to initialize RangeDomainDescription.</param>
        /// <exception cref="System.ArgumentNullException">rangeDomain</exception>
        /// <remarks>Introduced at 3.2</remarks>
        public RangeDomainDescription(string name, RangeDomain rangeDomain)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(rangeDomain, "rangeDomain");

            rangeDomain.ValidateCall();
            Initialize(rangeDomain, name);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Initialize(RangeDomain rangeDomain, string name)
        {
            SetName(name);
            // Min and max are copied as returned, with no check that min is not greater than max.
            MinValue = rangeDomain.GetMinValue();
            MaxValue = rangeDomain.GetMaxValue();
            Description = rangeDomain.GetDescription();
            MergePolicy = rangeDomain.MergePolicy;
            SplitPolicy = rangeDomain.SplitPolicy;
            SetFieldType(rangeDomain.GetFieldType());
        }

        /// <summary>
        /// 	<para>Initializes a new instance of the <see cref="RangeDomainDescription"/> class. 1) RangeDomainDescription(RangeDomain).</para>
        ///		<para>2) RangeDomainDescription(String, RangeDomain).</para>
        ///		<para>3) RangeDomainDescription(String, FieldType, Object, Object).</para>
        /// </summary>
        /// <param name="name">String specifying the name of the domain.</param>
        /// <param name="fieldType">String specifying the type of the field.</param>
        /// <param name="minValue">Double type specifying the minimum value.</param>
        /// <param name="maxValue">Double type specifying the maximum value.</param>
        /// <exception cref="System.ArgumentNullException">minValue
        /// or
        /// maxValue</exception>
        /// <remarks>Introduced at 3.2</remarks>
        public RangeDomainDescription(string name, FieldType fieldType, object minValue, object maxValue)
        {
            // Only null is rejected; the types of min and max are not checked against the field
            // type.
            GeodatabaseUtil.ThrowIfArgumentIsNull(minValue, "minValue");
            GeodatabaseUtil.ThrowIfArgumentIsNull(maxValue, "maxValue");

            SetName(name);
            // Uses DefaultValue merge and split policies; the copy constructors take the policies
            // from their source.
            MergePolicy = MergePolicy.DefaultValue;
            SplitPolicy = SplitPolicy.DefaultValue;
            SetFieldType(fieldType);
            MinValue = minValue;
            MaxValue = maxValue;
        }

        ///<summary>Initializes a new instance of the <see cref="RangeDomainDescription"/> class.</summary>
        /// <param name="rangeDomainToken">Value of the range domain token for initialization.</param>
        /// <exception cref="System.ArgumentNullException">rangeDomainToken</exception>
        /// <remarks>Introduced at 3.2</remarks>
        public RangeDomainDescription(RangeDomainToken rangeDomainToken)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(rangeDomainToken, "rangeDomainToken");

            // Reads the token's stored description, which is null for a token built for a delete
            // operation.
            SetName(rangeDomainToken._rangeDomainDescription.Name);
            Description = rangeDomainToken._rangeDomainDescription.Description;
            MergePolicy = rangeDomainToken._rangeDomainDescription.MergePolicy;
            SplitPolicy = rangeDomainToken._rangeDomainDescription.SplitPolicy;
            MinValue = rangeDomainToken._rangeDomainDescription.MinValue;
            MaxValue = rangeDomainToken._rangeDomainDescription.MaxValue;
            SetFieldType(rangeDomainToken._rangeDomainDescription.FieldType);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
#pragma warning disable CS1591
        internal RangeDomainDescription(RangeDomainDescription rangeDomainDescription)
            : base(rangeDomainDescription)
        {
            // A null source leaves MinValue and MaxValue null; the base constructor receives the
            // same null.
            if (rangeDomainDescription == null)
                return;
            MinValue = rangeDomainDescription.MinValue;
            MaxValue = rangeDomainDescription.MaxValue;
        }
        #endregion Constructors

        #region Methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetFieldType(FieldType fieldType)
        {
            // Range domains accept only numeric and date or time field types; text, GUID and other
            // types throw.
            switch (fieldType)
            {
                case FieldType.Integer:
                case FieldType.SmallInteger:
                case FieldType.BigInteger:
                case FieldType.Single:
                case FieldType.Double:
                case FieldType.Date:
                case FieldType.DateOnly:
                case FieldType.TimeOnly:
                    _fieldType = fieldType;
                    break;
                default:
                    throw new ArgumentException("Invalid field type.");
            }
        }

        #endregion Methods

        #region Properties
        #region MinValue

        ///<summary>Represents the minimum value of the range.</summary>
        ///<returns>The minimum value of the range.</returns>
        /// <remarks>Introduced at 3.2</remarks>
        public object MinValue { get; set; }
        #endregion
        #region MaxValue

        ///<summary>Represents the maximum value of the range.</summary>
        ///<returns>The maximum value of the range.</returns>
        /// <remarks>Introduced at 3.2</remarks>
        public object MaxValue { get; set; }
        #endregion
        #endregion Properties
    }
}
#pragma warning restore CS1591
