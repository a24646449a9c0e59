/*
 * Two immutable value types describe parts of a network dataset schema: travel attributes and
 * network sources. TravelAttributeSchemaData is built either from an NDXAttribute or as an unnamed
 * built-in placeholder for one travel mode assignment type. Normalize makes sure each of the four
 * assignment types (Impedance, TimeCost, DistanceCost, Restriction) appears at least once by
 * adding placeholders, then sorts the result with ItemComparer. UsageType is computed on each read
 * from ItemType or the assignment type. Both structs define value equality over a fixed set of
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.Utility;
using ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ServiceContract;
using esriNetworkAttributeUsageType = ArcGIS.Core.Internal.CIM.esriNetworkAttributeUsageType;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.NetworkDataSource
{

    public readonly struct TravelAttributeSchemaData : IEquatable<TravelAttributeSchemaData>
    {
        #region "Internal Constructors"
        /// <summary>
        /// Creates an unnamed placeholder with unknown units; the empty Name makes it sort ahead of
        /// named items that share its item type and assignment type.
        /// </summary>
        internal TravelAttributeSchemaData(
           TravelAttributeItemType itemType,
           NDTravelModeAttributeAssignmentType tmAttributeAssignmentType)
        {
            Name = string.Empty;
            ItemType = itemType;
            TravelModeAttributeAssignmentType = tmAttributeAssignmentType;
            Units = esriNetworkAttributeUnits.esriNAUUnknown;
        }
        internal TravelAttributeSchemaData(
           NDXAttribute ndxAttribute)
        {
            Name = ndxAttribute.Name ?? string.Empty;
            // The cast relies on TravelAttributeItemType having the same numeric values as the
            // source item type.
            ItemType = (TravelAttributeItemType)ndxAttribute.ItemType;
            TravelModeAttributeAssignmentType = NDTravelModeAttributeAssignmentType.None;
            // Source units are one higher than the matching esriNetworkAttributeUnits value, so a
            // source value n becomes enum value n - 1.
            Units = (esriNetworkAttributeUnits)(ndxAttribute.Units - 1);

        }
        #endregion

        #region "Internal Methods"
        /// <summary>
        /// Returns the same four built-in placeholders that Normalize adds when its input is null.
        /// </summary>
        internal static TravelAttributeSchemaData[] DefaultTravelAttributesSchemaDataFactoryProvider()
        {
            return [new TravelAttributeSchemaData(TravelAttributeItemType.BuiltInAttribute,
                                          NDTravelModeAttributeAssignmentType.Impedance),
            new TravelAttributeSchemaData(TravelAttributeItemType.BuiltInAttribute,
                                          NDTravelModeAttributeAssignmentType.TimeCost),
            new TravelAttributeSchemaData(TravelAttributeItemType.BuiltInAttribute,
                                          NDTravelModeAttributeAssignmentType.DistanceCost),
            new TravelAttributeSchemaData(TravelAttributeItemType.BuiltInAttribute,
                                          NDTravelModeAttributeAssignmentType.Restriction)];

        }
        #endregion

        #region "Static Properties"
        /// <summary>
        /// Stateless comparer shared by every Normalize call.
        /// </summary>
        private static ItemComparer DefaultItemComparer { get; } = new ItemComparer();
        #endregion
        #region "Properties"
        public string Name { get; }
        public TravelAttributeItemType ItemType { get; }
        public NDTravelModeAttributeAssignmentType TravelModeAttributeAssignmentType { get; }
        /// <summary>
        /// Non-built-in items take their usage from ItemType, for example Assigned gives
        /// esriNAUTRestriction; built-in items take it from the assignment type, so
        /// BuiltInAttribute with TimeCost gives esriNAUTCost.
        /// </summary>
        public ArcGIS.Core.Internal.CIM.esriNetworkAttributeUsageType UsageType
        {
            get
            {
                if (ItemType != TravelAttributeItemType.BuiltInAttribute)
                {
                    return DerivedUsageType(ItemType);
                }
                return DerivedUsageType(TravelModeAttributeAssignmentType);
            }
        }
        public esriNetworkAttributeUnits Units { get; }
        #endregion

        #region "Functions"

        /// <summary>
        /// Returns a new sorted array holding the input items plus one placeholder for each missing
        /// assignment type; the input array is never reordered.
        /// </summary>
        internal static TravelAttributeSchemaData[] Normalize(TravelAttributeSchemaData[] dataArray)
        {
            List<TravelAttributeSchemaData> dataCapture = [];


            // Each of these four checks adds a placeholder only when no item has that assignment
            // type; for example, input holding only Impedance and Restriction items gains TimeCost
            // and DistanceCost placeholders.
            if ((dataArray == null) ||
                 (!dataArray.Where((itm) => itm.TravelModeAttributeAssignmentType == NDTravelModeAttributeAssignmentType.Impedance)
                             .Any()))
            {
                dataCapture.Add(new TravelAttributeSchemaData(TravelAttributeItemType.BuiltInAttribute,
                                               NDTravelModeAttributeAssignmentType.Impedance));
            }
            if ((dataArray == null) ||
                (!dataArray.Where((itm) => itm.TravelModeAttributeAssignmentType == NDTravelModeAttributeAssignmentType.TimeCost)
                           .Any()))
            {

                dataCapture.Add(new TravelAttributeSchemaData(TravelAttributeItemType.BuiltInAttribute,
                                               NDTravelModeAttributeAssignmentType.TimeCost));
            }
            if ((dataArray == null) ||
                (!dataArray.Where((itm) => itm.TravelModeAttributeAssignmentType == NDTravelModeAttributeAssignmentType.DistanceCost)
                                   .Any()))
            {
                dataCapture.Add(new TravelAttributeSchemaData(TravelAttributeItemType.BuiltInAttribute,
                                               NDTravelModeAttributeAssignmentType.DistanceCost));
            }
            if ((dataArray == null) ||
                (!dataArray.Where((itm) => itm.TravelModeAttributeAssignmentType == NDTravelModeAttributeAssignmentType.Restriction)
                                   .Any()))
            {
                dataCapture.Add(new TravelAttributeSchemaData(TravelAttributeItemType.BuiltInAttribute,
                                               NDTravelModeAttributeAssignmentType.Restriction));
            }

            TravelAttributeSchemaData[] requiredRTAArray = null;
            if (dataCapture.Count > 0)
            {
                var dataArrayMissing = dataCapture.ToArray();
                // A null or empty input lacks all four types, so the result is exactly the four
                // placeholders.
                if ((dataArray == null) || (dataArray.Length == 0))
                {
                    requiredRTAArray = dataArrayMissing;
                }
                else
                {
                    // Placeholders go first, but the sort below sets the final order, so their
                    // position here does not matter.
                    requiredRTAArray = new TravelAttributeSchemaData[dataArrayMissing.Length + dataArray.Length];
                    dataArrayMissing.CopyTo(requiredRTAArray, 0);
                    dataArray.CopyTo(requiredRTAArray, dataArrayMissing.Length);
                }
            }
            else
            {
                // Reached only when nothing was missing, which means dataArray is non-null;
                // cloning keeps the in-place sort from reordering the caller's array.
                requiredRTAArray = dataArray.Clone() as TravelAttributeSchemaData[];
            }
            // Orders by item type, then assignment type, then name, as defined in
            // ItemComparer.CompareEx.
            Array.Sort(requiredRTAArray, DefaultItemComparer);
            return requiredRTAArray;
        }

        #endregion

        #region "Nested Comparer"
        /// <summary>
        /// Non-generic comparer so it can be passed to Array.Sort on the struct array.
        /// </summary>
        internal sealed class ItemComparer : System.Collections.IComparer
        {
            public int Compare(object x, object y)
            {
                TravelAttributeSchemaData dataX;
                TravelAttributeSchemaData dataY;
                // If a cast fails, for example on null or on another type, the value becomes a
                // default struct whose Name is null and whose enum fields are zero, so it sorts
                // with the lowest values.
                try
                {
                    dataX = (TravelAttributeSchemaData)x;
                }
                catch
                {
                    dataX = default(TravelAttributeSchemaData);
                }
                try
                {
                    dataY = (TravelAttributeSchemaData)y;
                }
                catch
                {
                    dataY = default(TravelAttributeSchemaData);
                }
                return CompareEx(ref dataX, ref dataY);
            }


            /// <summary>
            /// Compares by the numeric enum values of ItemType, then
            /// TravelModeAttributeAssignmentType, and returns only 1 or -1 while those differ.
            /// </summary>
            public static int CompareEx(ref TravelAttributeSchemaData dataX, ref TravelAttributeSchemaData dataY)
            {
                if (dataX.ItemType != dataY.ItemType)
                {
                    if (dataX.ItemType >= dataY.ItemType)
                    {
                        return 1;
                    }
                    return -1;
                }
                if (dataX.TravelModeAttributeAssignmentType != dataY.TravelModeAttributeAssignmentType)
                {
                    if (dataX.TravelModeAttributeAssignmentType >= dataY.TravelModeAttributeAssignmentType)
                    {
                        return 1;
                    }
                    return -1;
                }
                // The name tie-break ignores case, so "Time" and "time" compare as 0; because
                // Array.Sort is not stable, their relative order is not fixed. string.Compare also
                // orders a null Name before any string.
                return string.Compare(dataX.Name, dataY.Name, StringComparison.OrdinalIgnoreCase);
            }
        }
        #endregion

        /// <summary>
        /// BuiltInAttribute and Static map to cost, Assigned to restriction, and SystemManaged to
        /// hierarchy; Computed, Calculated and any unlisted value map to descriptor.
        /// </summary>
        public static esriNetworkAttributeUsageType DerivedUsageType(TravelAttributeItemType itemType)
        {
            return itemType switch
            {
                TravelAttributeItemType.BuiltInAttribute or TravelAttributeItemType.Static => esriNetworkAttributeUsageType.esriNAUTCost,
                TravelAttributeItemType.Assigned => esriNetworkAttributeUsageType.esriNAUTRestriction,
                TravelAttributeItemType.Computed or TravelAttributeItemType.Calculated => esriNetworkAttributeUsageType.esriNAUTDescriptor,
                TravelAttributeItemType.SystemManaged => esriNetworkAttributeUsageType.esriNAUTHierarchy,
                _ => esriNetworkAttributeUsageType.esriNAUTDescriptor
            };
        }
        /// <summary>
        /// Only Restriction maps to esriNAUTRestriction; every other assignment type, including
        /// None, counts as a cost.
        /// </summary>
        public static esriNetworkAttributeUsageType DerivedUsageType(NDTravelModeAttributeAssignmentType tmAttributeAssignmentType)
        {
            if (tmAttributeAssignmentType == NDTravelModeAttributeAssignmentType.Restriction)
            {
                return esriNetworkAttributeUsageType.esriNAUTRestriction;
            }
            return esriNetworkAttributeUsageType.esriNAUTCost;
        }

        #region Equality
        /// <summary>
        /// Units is not compared, so two items that differ only in units are equal. Name is
        /// compared by ordinal, with case significant, unlike the case-insensitive sort.
        /// </summary>
        public bool Equals(TravelAttributeSchemaData other)
        {
            if (ItemType != other.ItemType)
            {
                return false;
            }
            if (TravelModeAttributeAssignmentType != other.TravelModeAttributeAssignmentType)
            {
                return false;
            }
            if (Name != other.Name)
            {
                return false;
            }
            return true;
        }
        public override bool Equals(object objOther)
        {
            // Returns false for null and for any boxed value of another type.
            if (!(objOther is TravelAttributeSchemaData other))
            {
                return false;
            }
            return Equals(other);
        }
        public static bool operator ==(TravelAttributeSchemaData left, TravelAttributeSchemaData right)
        {
            return left.Equals(right);
        }
        public static bool operator !=(TravelAttributeSchemaData left, TravelAttributeSchemaData right)
        {
            return !(left == right);
        }
        public override int GetHashCode()
        {
            // Hashes the same three fields that Equals compares, which keeps equal values hashing
            // alike; a null Name, possible only on a default struct, contributes 13.
            return 99 + ItemType.GetHashCode() * 51 + TravelModeAttributeAssignmentType.GetHashCode() * 11 + (Name?.GetHashCode() ?? 13) * 31;
        }
        #endregion
    }


    #region NetworkSourceSchemaData
    /// <summary>
    /// Holds the name, element type and system-managed flag of a network source, copied from an
    /// NDXBasicSource.
    /// </summary>
    public readonly struct NetworkSourceSchemaData : IEquatable<NetworkSourceSchemaData>
    {
        internal NetworkSourceSchemaData(NDXBasicSource ndxBasicSource)
        {
            // A null source name becomes empty, so Name is non-null on every constructed value;
            // only default(NetworkSourceSchemaData) has a null Name.
            Name = ndxBasicSource.Name ?? string.Empty;
            ElementType = ndxBasicSource.ElementType;
            IsSystemManaged = ndxBasicSource.IsSystemManaged;
        }

        #region "Properties"
        public string Name { get; }
        internal NDElementType ElementType { get; }
        public bool IsSystemManaged { get; }
        #endregion

        #region Equality
        /// <summary>
        /// All three fields must match; Name is compared by ordinal, with case significant.
        /// </summary>
        public bool Equals(NetworkSourceSchemaData other)
        {
            if (Name != other.Name)
            {
                return false;
            }
            if (ElementType != other.ElementType)
            {
                return false;
            }
            if (IsSystemManaged != other.IsSystemManaged)
            {
                return false;
            }

            return true;
        }

        public override bool Equals(object objOther)
        {
            if (!(objOther is NetworkSourceSchemaData other))
            {
                return false;
            }
            return Equals(other);
        }
        public static bool operator ==(NetworkSourceSchemaData left, NetworkSourceSchemaData right)
        {
            return left.Equals(right);
        }
        public static bool operator !=(NetworkSourceSchemaData left, NetworkSourceSchemaData right)
        {
            return !(left == right);
        }
        public override int GetHashCode()
        {
            // Uses the same fields as Equals; a null Name contributes 3.
            return 99 + ElementType.GetHashCode() * 47 + IsSystemManaged.GetHashCode() * 17 + (Name?.GetHashCode() ?? 3) * 11;
        }
        #endregion
    }
    #endregion

}
