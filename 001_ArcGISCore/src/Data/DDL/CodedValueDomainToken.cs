/*
 * Turns a CodedValueDomainDescription into the XML elements a coded value domain operation needs.
 * Each constructor passes the domain name to the base token. Initialize then reparses
 * OperationsXml, appends the description, field type, both policies and the coded value pairs, and
 * stores the root back. The sort overload runs Initialize first and reparses its result to add
 * sort_by and sort_order, so those come last. Delete stops after the base call, and rename only
 * builds a renamed copy of the description without adding any elements.
 */
using System;
using System.ComponentModel;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// The class that wraps the coded domain to be used in a the create, alter, or delete operations.
    /// </summary>
    /// <seealso cref="ArcGIS.Core.Data.DDL.CodedValueDomainDescription"/>
    public sealed class CodedValueDomainToken : Token
    {
        #region Members

        /// <summary>
        /// Stays null for a delete token, which returns before Initialize; a rename token holds a
        /// new description under the new name instead of the one passed in.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal CodedValueDomainDescription _codedValueDomainDescription;
        #endregion
        #region Ctors
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal CodedValueDomainToken(string operation, CodedValueDomainDescription codedValueDomainDescription)
            : base(operation, codedValueDomainDescription.Name)
        {
            // Unlike the rename check below, this comparison ignores case, so any casing of the
            // delete operation name skips Initialize.
            if (operation.Equals("DeleteCodedValueDomain", StringComparison.OrdinalIgnoreCase))
                return;

            Initialize(codedValueDomainDescription);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal CodedValueDomainToken(string operation, CodedValueDomainDescription codedValueDomainDescription, 
            SortBy sortBy, SortOrder sortOrder) : base(operation, codedValueDomainDescription.Name)
        {
            // Initialize must run first: it stores its XML in OperationsXml, which is parsed again
            // below so the sort elements follow the coded value pairs.
            Initialize(codedValueDomainDescription);

            var xmlDoc = new XmlDocument { PreserveWhitespace = true };
            xmlDoc.LoadXml(OperationsXml);
            XmlNode root = xmlDoc.FirstChild;

            //sort by
            XmlElement sortByType = xmlDoc.CreateElement("sort_by");
            // Both sort settings are written as their enum member names, not their numeric values.
            sortByType.InnerText = sortBy.ToString();
            root.AppendChild(sortByType);

            //sort order
            XmlElement sortOrderType = xmlDoc.CreateElement("sort_order");
            sortOrderType.InnerText = sortOrder.ToString();
            root.AppendChild(sortOrderType);

            OperationsXml = root.OuterXml;
            _codedValueDomainDescription = codedValueDomainDescription;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        private void Initialize(CodedValueDomainDescription codedValueDomainDescription)
        {
            // PreserveWhitespace keeps whitespace from the loaded OperationsXml intact when the
            // root is written back.
            var xmlDoc = new XmlDocument { PreserveWhitespace = true };
            xmlDoc.LoadXml(OperationsXml);
            XmlNode root = xmlDoc.FirstChild;

            //description
            XmlElement description = xmlDoc.CreateElement("description");
            description.InnerText = codedValueDomainDescription.Description;
            root.AppendChild(description);

            //field type
            XmlElement fieldType = xmlDoc.CreateElement("domain_field_type");
            // The field type and both policies are likewise written as enum member names.
            fieldType.InnerText = codedValueDomainDescription.FieldType.ToString();
            root.AppendChild(fieldType);

            //merge policy
            XmlElement mergePolicy = xmlDoc.CreateElement("merge_policy");
            mergePolicy.InnerText = codedValueDomainDescription.MergePolicy.ToString();
            root.AppendChild(mergePolicy);

            //split policy 
            XmlElement splitPolicy = xmlDoc.CreateElement("split_policy");
            splitPolicy.InnerText = codedValueDomainDescription.SplitPolicy.ToString();
            root.AppendChild(splitPolicy);

            //coded value pairs
            var pairs = codedValueDomainDescription.CodedValuePairs;
            // An empty pair list leaves out the coded_value_pairs element rather than writing it
            // empty; pairs are written in the SortedList key order.
            if (pairs.Count > 0)
            {
                XmlElement codedValues = xmlDoc.CreateElement("coded_value_pairs");
                foreach (var pair in pairs)
                {
                    XmlElement codedValuePair = xmlDoc.CreateElement("coded_value_pair");
                    XmlElement code = xmlDoc.CreateElement("code");
                    // Codes are written with the invariant culture, so 1.5 always comes out as "1.5".
                    code.InnerText = Convert.ToString(pair.Key, System.Globalization.CultureInfo.InvariantCulture);
                    codedValuePair.AppendChild(code);

                    XmlElement valueType = xmlDoc.CreateElement("value");
                    // Setting InnerText escapes characters such as & and <, so code descriptions
                    // need no escaping beforehand.
                    valueType.InnerText = pair.Value;
                    codedValuePair.AppendChild(valueType);
                    codedValues.AppendChild(codedValuePair);
                }
                root.AppendChild(codedValues);
            }

            OperationsXml = root.OuterXml;
            _codedValueDomainDescription = codedValueDomainDescription;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal CodedValueDomainToken(string operation, CodedValueDomainDescription codedValueDomainDescription,
                                       string newName)
            : base(operation, codedValueDomainDescription.Name, newName)
        {
            // Only this exact, case-sensitive operation name is accepted, and the check runs after
            // the base constructor; this constructor adds no domain elements to the operation XML.
            if (!operation.Equals("RenameCodedValueDomain"))
                throw new InvalidOperationException();
            // The copy reuses the same SortedList instance, so a pair added or removed through
            // either description shows in both; the initializer then overwrites the default merge
            // and split policies that the constructor set.
            _codedValueDomainDescription = new CodedValueDomainDescription(newName,
                                                                           codedValueDomainDescription.FieldType,
                                                                           codedValueDomainDescription.CodedValuePairs)
            {
                Description = codedValueDomainDescription.Description,
                MergePolicy = codedValueDomainDescription.MergePolicy,
                SplitPolicy = codedValueDomainDescription.SplitPolicy
            };
        }
        #endregion Ctors
    }
}
