using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// Encapsulates a coded value domain description for a <see cref="CodedValueDomain"/>
    /// to be used to create a new domain.
    /// </summary>
    public sealed class CodedValueDomainDescription : DomainDescription
    {
        #region Members

        /// <summary>
        /// Holds codes mapped to descriptions. The list is sorted by code, so every code must be
        /// comparable with the others, and mixing types such as int and string throws when the list
        /// compares them.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private SortedList<object, string> _codedValuePairs;

        #endregion
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="CodedValueDomainDescription"/> class
        /// using an existing <see cref="CodedValueDomain"/>.
        /// </summary>
        /// <param name="codedValueDomain">The <see cref="CodedValueDomain"/> used to
        /// initialize the description.</param>
        /// <exception cref="ArgumentNullException">The parameter is null.</exception>
        /// <exception cref="ObjectDisposedException">The codedValueDomain instance is already disposed.</exception>
        public CodedValueDomainDescription(CodedValueDomain codedValueDomain)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(codedValueDomain, "codedValueDomain");
            // Throws ObjectDisposedException for a disposed domain before any of its values are
            // read.
            codedValueDomain.ValidateCall();

            SetName(codedValueDomain.GetName());
            Initialize(codedValueDomain);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodedValueDomainDescription"/> class
        /// using an existing <see cref="CodedValueDomain"/> and setting the new domain name.
        /// </summary>
        /// <param name="name">The new domain name</param>
        /// <param name="codedValueDomain">The <see cref="CodedValueDomain"/> used to
        /// initialize the remaining properties of the description.</param>
        /// <exception cref="ArgumentNullException">The parameter is null.</exception>
        /// <exception cref="ObjectDisposedException">The codedValueDomain instance is already disposed.</exception>
        public CodedValueDomainDescription(string name, CodedValueDomain codedValueDomain)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(codedValueDomain, "codedValueDomain");
            codedValueDomain.ValidateCall();

            SetName(name);
            Initialize(codedValueDomain);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Initialize(CodedValueDomain codedValueDomain)
        {
            Description = codedValueDomain.GetDescription();
            MergePolicy = codedValueDomain.MergePolicy;
            SplitPolicy = codedValueDomain.SplitPolicy;
            // Keeps the list exactly as GetCodedValuePairs returns it.
            _codedValuePairs = codedValueDomain.GetCodedValuePairs();
            // Comes last, so an unsupported field type throws only after the other properties are
            // set. The exception still aborts construction.
            SetFieldType(codedValueDomain.GetFieldType());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodedValueDomainDescription"/> class.
        /// </summary>
        /// <param name="name">The specified coded value domain name.</param>
        /// <param name="fieldType">The specified coded value domain field type. The field type must 
        /// correspond to the data type of the key values.</param>
        /// <param name="codedValuePairs">A sorted list of key value pairs. The key is the code, the
        /// value is the description of the code</param>
        /// <exception cref="ArgumentNullException">Either parameter is null.</exception>
        /// <exception cref="ArgumentException">The <paramref name="fieldType"/> is invalid.</exception>
        public CodedValueDomainDescription(string name, FieldType fieldType, SortedList<object, string> codedValuePairs)
        {
            // Name and fieldType are not checked for null here. An unsupported field type throws
            // ArgumentException from SetFieldType.
            GeodatabaseUtil.ThrowIfArgumentIsNull(codedValuePairs, "codedValuePairs");

            SetName(name);
            MergePolicy = MergePolicy.DefaultValue;
            SplitPolicy = SplitPolicy.DefaultValue;
            SetFieldType(fieldType);
            // The caller's list is stored by reference, so adding pairs to it later also changes
            // this description.
            _codedValuePairs = codedValuePairs;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodedValueDomainDescription"/> class.
        /// </summary>
        /// <param name="codedValueDomainToken">The <see cref="CodedValueDomainToken"/> holding the description.</param>
        /// <exception cref="ArgumentNullException">The parameter is null.</exception>
        public CodedValueDomainDescription(CodedValueDomainToken codedValueDomainToken)
        {
            GeodatabaseUtil.ThrowIfArgumentIsNull(codedValueDomainToken, "codedValueDomainToken");

            SetName(codedValueDomainToken._codedValueDomainDescription.Name);
            Description = codedValueDomainToken._codedValueDomainDescription.Description;
            MergePolicy = codedValueDomainToken._codedValueDomainDescription.MergePolicy;
            SplitPolicy = codedValueDomainToken._codedValueDomainDescription.SplitPolicy;
            // The pairs list is shared with the token's description, not copied.
            _codedValuePairs = codedValueDomainToken._codedValueDomainDescription._codedValuePairs;
            SetFieldType(codedValueDomainToken._codedValueDomainDescription.FieldType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CodedValueDomainDescription"/> class.
        /// </summary>
        /// <param name="codedValueDomainDescription">The <see cref="CodedValueDomainDescription"/> to clone.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal CodedValueDomainDescription(CodedValueDomainDescription codedValueDomainDescription)
            : base(codedValueDomainDescription)
        {
            // A null source yields a description with no pairs list, so CodedValuePairs returns
            // null.
            if (codedValueDomainDescription == null)
                return;

            // Copies the pairs into a new list. The copy uses the default key comparer, so a
            // custom comparer on the source list is not kept.
            _codedValuePairs = new SortedList<object, string>();
            foreach (KeyValuePair<object,string> codedValuePair in codedValueDomainDescription.CodedValuePairs)
            {
                _codedValuePairs.Add(codedValuePair.Key, codedValuePair.Value);
            }
        }

        /// <summary>
        /// Only scalar types that can hold codes are accepted. Other types, such as OID, GUID or
        /// Geometry, throw.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private void SetFieldType(FieldType fieldType)
        {
            switch (fieldType)
            {
                case FieldType.Integer:
                case FieldType.SmallInteger:
                case FieldType.BigInteger:
                case FieldType.Double:
                case FieldType.Single:
                case FieldType.String:
                case FieldType.Date:
                case FieldType.DateOnly:
                case FieldType.TimeOnly:
                    _fieldType = fieldType;
                    break;
                default:
                    throw new ArgumentException("Invalid field type.");
            }
        }
        #endregion Ctors
        #region Public
        /// <summary>
        /// Gets key value pairs of the coded value domain.
        /// </summary>
        public SortedList<object, string> CodedValuePairs { get { return _codedValuePairs; } }
        #endregion
    }
}
