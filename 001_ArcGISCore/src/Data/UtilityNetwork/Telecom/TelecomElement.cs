/*
 * Extends a utility network element with optional first and last telecom units, which each
 * constructor fills from unit values, a helper or a copied element, and adds those units to
 * equality alongside the base element comparison.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork.Telecom
{
	public class TelecomElement : Element
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TelecomElement(AssetType assetType,
								Guid globalID,
								Terminal terminal,
								TelecomUnitValues unitValues)
			: base(assetType, globalID, terminal)
		{
			FirstUnit = unitValues.FirstUnit;
			LastUnit = unitValues.LastUnit;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TelecomElement(NetworkSource networkSource,
								AssetGroup assetGroup,
								AssetType assetType,
								Guid globalID,
								long objectID,
								Terminal terminal,
								TelecomUnitValues unitValues)
			: base(networkSource, assetGroup, assetType, globalID, objectID, terminal)
		{
			FirstUnit = unitValues.FirstUnit;
			LastUnit = unitValues.LastUnit;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TelecomElement(TelecomElementHelper elementHelper)
			: base(elementHelper)
		{
			FirstUnit = elementHelper.FirstUnit;
			LastUnit = elementHelper.LastUnit;
		}

		/// <summary>
		/// Copies the identifying fields of an existing element and reuses the seven-argument
		/// constructor to attach the two units.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TelecomElement(Element element, short? firstUnit, short? lastUnit)
			: this(element.NetworkSource,
				   element.AssetGroup,
				   element.AssetType,
				   element.GlobalID,
				   element.ObjectID,
				   element.Terminal,
				   new TelecomUnitValues(firstUnit, lastUnit))
		{
		}

		public short? FirstUnit { get; set; }

		public short? LastUnit { get; set; }

		public bool Equals(TelecomElement other)
		{
			// The cast uses the base type's null comparison, so null, or a non-telecom object
			// routed through Equals(object), returns false here.
			if ((Element)other == null)
				return false;

			// Nullable comparison treats two null units as equal and null versus a value as
			// unequal.
			return (int?)FirstUnit == (int?)other.FirstUnit &&
					(int?)LastUnit == (int?)other.LastUnit &&
					base.Equals((Element)other);
		}

		public override bool Equals(object obj)
		{
			return Equals(obj as TelecomElement);
		}

		public override int GetHashCode()
		{
			// Units are left out of the hash; a null asset group or asset type contributes 17.
			int assetGroup = AssetGroup != null ? AssetGroup.GetHashCode() * 17 : 17;
			int assetType = AssetType != null ? AssetType.GetHashCode() * 17 : 17;

			return NetworkSource.GetHashCode() * 17 +
					GlobalID.GetHashCode() * 17 +
					assetGroup +
					assetType;
		}
	}
}
