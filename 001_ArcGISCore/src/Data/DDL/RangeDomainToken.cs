/*
 * Builds the XML operation token for creating, deleting or renaming a range domain. Creation
 * appends the description, field type, merge and split policies, and the minimum and maximum
 * values under the root of the base OperationsXml. Delete keeps the base XML. Rename only stores a
 * renamed copy of the description in _rangeDomainDescription.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

namespace ArcGIS.Core.Data.DDL
{
    /// <summary>
    /// Token used to create or alter a range <see cref="ArcGIS.Core.Data.RangeDomain"/> object. Use this class with the <see cref="ArcGIS.Core.Data.DDL.DataDefinition"/>'s BuildCreateDomainToken, BuildRenameDomainToken and BuildDeleteDomainToken methods to create, rename or delete domains.
    /// </summary>
    /// <remarks>Introduced at 3.2</remarks>
    public sealed class RangeDomainToken : Token
    {
#pragma warning disable CS1591
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RangeDomainDescription _rangeDomainDescription;

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RangeDomainToken(string operation, RangeDomainDescription rangeDomainDescription)
            : base(operation, rangeDomainDescription.Name)
        {
            // Delete is matched ignoring case and needs only the name, so no elements are added
            // and _rangeDomainDescription stays null.
            if (operation.Equals("DeleteRangeDomain", StringComparison.OrdinalIgnoreCase))
                return;

            // PreserveWhitespace keeps whitespace from the loaded base XML, so it survives into
            // the OuterXml written back below.
            var xml = new XmlDocument {PreserveWhitespace = true};
            xml.LoadXml(OperationsXml);
            var root = xml.FirstChild;
            var descriptionElement = xml.CreateElement("description");
            descriptionElement.InnerText = rangeDomainDescription.Description;
            root.AppendChild(descriptionElement);
            var fieldTypeElement = xml.CreateElement("domain_field_type");
            // Enum values are written by member name, so FieldType.Double becomes Double, and the
            // policies are written the same way.
            fieldTypeElement.InnerText = rangeDomainDescription.FieldType.ToString();
            root.AppendChild(fieldTypeElement);
            var mergePolicyElement = xml.CreateElement("merge_policy");
            mergePolicyElement.InnerText = rangeDomainDescription.MergePolicy.ToString();
            root.AppendChild(mergePolicyElement);
            var splitPolicyElement = xml.CreateElement("split_policy");
            splitPolicyElement.InnerText = rangeDomainDescription.SplitPolicy.ToString();
            root.AppendChild(splitPolicyElement);
            var minElement = xml.CreateElement("min_value");
            // Min and max are written with the invariant culture, so the text follows the value's type
            // and does not depend on the current culture.
            minElement.InnerText = Convert.ToString(rangeDomainDescription.MinValue, CultureInfo.InvariantCulture);
            root.AppendChild(minElement);
            var maxElement = xml.CreateElement("max_value");
            // For example, a MaxValue of 2.5 held as a double is written as 2.5 even where the
            // current culture uses a comma as the decimal separator.
            maxElement.InnerText = Convert.ToString(rangeDomainDescription.MaxValue, CultureInfo.InvariantCulture);
            root.AppendChild(maxElement);

            OperationsXml = root.OuterXml;
            _rangeDomainDescription = rangeDomainDescription;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        internal RangeDomainToken(string operation, RangeDomainDescription rangeDomainDescription,
            string newName)
            : base(operation, rangeDomainDescription.Name, newName)
        {
            // Unlike delete, the rename check is an exact, case-sensitive match; any other
            // operation throws.
            if (!operation.Equals("RenameRangeDomain"))
                throw new InvalidOperationException();
            // The four-argument constructor re-checks that min and max are not null and that the
            // field type is a range type, then the initializer copies the remaining settings;
            // OperationsXml is left as the base built it.
            _rangeDomainDescription = new RangeDomainDescription(newName, rangeDomainDescription.FieldType,
                rangeDomainDescription.MinValue, rangeDomainDescription.MaxValue)
            {
                Description = rangeDomainDescription.Description,
                MergePolicy = rangeDomainDescription.MergePolicy,
                SplitPolicy = rangeDomainDescription.SplitPolicy
            };
        }
#pragma warning restore CS1591
    }
}
