/*
 * Base types for directions property definitions, each holding a key plus built-in and required
 * flags. Two pairing variants follow: one stores a paired-type enum with a partner key, the other
 * a plain boolean. A static helper fetches the general directions PropertySet of a network dataset
 * element.
 */
using System.Linq;
using ArcGIS.Core.Internal.CIM;
using COR = ArcGIS.Core.CIM;
using CORI = ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
	public abstract class DirectionsPropertyDefinitionBase
	{
		#region Constants, Properties & Methods [internal|public, static]

		/// <summary>
		/// Derived classes treat keys beginning with this prefix, case ignored, as built in.
		/// </summary>
		internal static readonly string DefaultBuiltInKeyNamePrefix = "Builtin_";

		#endregion

		protected DirectionsPropertyDefinitionBase()
		{
			KeyName = string.Empty;
			IsBuiltIn = false;
			IsRequired = false;
		}

		#region Properties [internal, public]

		public string KeyName { get; set; }
		public bool IsBuiltIn { get; set; }
		public bool IsRequired { get; set; }

		#endregion Properties [internal, public]

		#region Methods [internal, public, static]

		/// <summary>
		/// Looks for the property whose key matches the Directions schema key. A null element, a
		/// missing key or a non-PropertySet value falls back to a default set. The result always
		/// has a non-null PropertyArray, so callers can enumerate it without a null check.
		/// </summary>
		internal static PropertySet
			QueryDirectionsGeneralPropertySet(DENetworkDataset deNDS)
		{
			object oPropertySetDirectionsGeneral = ((deNDS?.Properties?.PropertyArray)?.
				FirstOrDefault(psp =>
					psp.Key ==
					NetworkDatasetSchemaProps.QueryPropKeyName(NetworkDatasetReadCoreSchemaPropKeyEnum
						.Directions)))?.Value;
			PropertySet psDirGeneral =
				oPropertySetDirectionsGeneral as PropertySet ?? PropertySetExtensions.QueryDefault();
			
			if (psDirGeneral.PropertyArray == null)
				psDirGeneral.PropertyArray = []; // Initialize if the property array is null
			
			return psDirGeneral;
		}

		#endregion Methods [internal, public, static]
	}

	public abstract class DirectionsPropertyDefinitionDistinctPairableBase :
		DirectionsPropertyDefinitionBase
	{
		#region Constructor & Static [protected]

		protected DirectionsPropertyDefinitionDistinctPairableBase()
		{
			this.PropertyPairedType = PropertyPairedType.Distinct;
			PairedKeyName = string.Empty;
		}

		#endregion Constructor & Static [protected]

		#region Properties [public]

		public PropertyPairedType PropertyPairedType { get; set; }

		/// <summary>
		/// First or Second, that is any value other than Distinct, counts as paired.
		/// </summary>
		public bool IsPairedType => this.PropertyPairedType != PropertyPairedType.Distinct;

		public string PairedKeyName { get; set; }

		#endregion Properties [public]
	}

	public abstract class DirectionsPropertyDefinitionCombinedPairableBase :
		DirectionsPropertyDefinitionBase
	{
		#region Constructor & Static [protected]

		protected DirectionsPropertyDefinitionCombinedPairableBase()
		{
			IsPairedType = false;
		}

		#endregion Constructor & Static [protected]

		#region Properties [public]

		/// <summary>
		/// Holds only whether the item is paired, not which side; callers such as
		/// QueryItemDisplayName pass the side separately as a PropertyPairedType argument.
		/// </summary>
		public bool IsPairedType { get; set; }

		#endregion Properties [public]
	}
}
