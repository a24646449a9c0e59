using System;
using System.ComponentModel;
using ArcGIS.Core.Data.UtilityNetwork;

namespace ArcGIS.Core.Internal.Data.UtilityNetwork.Telecom
{
    /// <summary>
    /// The telecom asset element that contains information about the asset type and its corresponding end terminal.
    /// </summary>
    public class TelecomElement : Element
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TelecomElement"/> only using values from a enterprise service/database.
        /// </summary>
        /// <param name="assetType"></param>
        /// <param name="globalID"></param>
        /// <param name="terminal"></param>
        /// <param name="unitValues"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TelecomElement(AssetType assetType, Guid globalID, Terminal terminal, TelecomUnitValues unitValues) : base(assetType, globalID, terminal)
        {
            FirstUnit = unitValues.FirstUnit;
            LastUnit = unitValues.LastUnit;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelecomElement"/> using values from a Geodatabase utility network.
        /// </summary>
        /// <param name="networkSource"></param>
        /// <param name="assetGroup"></param>
        /// <param name="assetType"></param>
        /// <param name="globalID"></param>
        /// <param name="objectID"></param>
        /// <param name="terminal"></param>
        /// <param name="unitValues"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TelecomElement(NetworkSource networkSource, AssetGroup assetGroup, AssetType assetType, Guid globalID, long objectID, Terminal terminal, TelecomUnitValues unitValues) :
            base(networkSource, assetGroup, assetType, globalID, objectID, terminal)
        {
            FirstUnit = unitValues.FirstUnit;
            LastUnit = unitValues.LastUnit;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelecomElement"/> class using values from a <see cref="TelecomElementHelper"/>.
        /// </summary>
        /// <param name="elementHelper"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TelecomElement(TelecomElementHelper elementHelper) : base(elementHelper)
        {
            FirstUnit = elementHelper.FirstUnit;
            LastUnit = elementHelper.LastUnit;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TelecomElement"/> class by adding the first and last telecom unit values to an existing element.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="firstUnit"></param>
        /// <param name="lastUnit"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal TelecomElement(Element element, short firstUnit, short lastUnit) : this(element.NetworkSource, element.AssetGroup, element.AssetType, element.GlobalID, element.ObjectID, element.Terminal, new TelecomUnitValues(firstUnit, lastUnit))
        {
        }

        /// <summary>
        /// Gets or sets the first unit value specifies the starting position of the asset element on a Telecom line.
        /// </summary>
        public short FirstUnit { get; set; }

        /// <summary>
        /// Gets or sets the last unit value specifies the ending position of the asset element on a Telecom line.
        /// </summary>
        public short LastUnit { get; set; }

        /// <summary>
        /// Determines if two <see cref="TelecomElement"/> objects are equal based on two elements objects being equivalent first, and also having the same <see cref="FirstUnit"/> and <see cref="LastUnit"/> values.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(TelecomElement other)
        {
            // A null argument, including an object of another type passed through Equals(object),
            // is never equal to this element.
            if (other is null)
            {
                return false;
            }

            // Unit positions are compared before the base element check, so elements that differ
            // only in unit range stop here cheaply.
            if (FirstUnit != other.FirstUnit)
            {
                return false;
            }

            if (LastUnit != other.LastUnit)
            {
                return false;
            }

            // The base comparison decides equality of source, identity and terminal; two elements
            // with equal units but different base values are not equal.
            return base.Equals(other);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as TelecomElement);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // FirstUnit and LastUnit are left out of the hash, so elements differing only in unit
            // range share a hash code; this stays consistent with Equals because equal objects
            // still hash alike.
            int assetGroupHashCode = (AssetGroup != null) ? (AssetGroup.GetHashCode() * 17) : 17;
            int assetTypeHashCode = (AssetType != null) ? (AssetType.GetHashCode() * 17) : 17;

            // NetworkSource is dereferenced without a null check, so hashing an element with no
            // network source throws.
            return NetworkSource.GetHashCode() * 17 + GlobalID.GetHashCode() * 17 + assetGroupHashCode + assetTypeHashCode;
        }
    }
}
