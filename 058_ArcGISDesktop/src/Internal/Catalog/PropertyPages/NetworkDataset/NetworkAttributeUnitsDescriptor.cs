/*
 * Wraps one network attribute units value for display in a view model. The constructor stores the
 * value as Model, looks up a localized plural name and abbreviation, derives the units domain, and
 * then derives the group image key from that domain. EnumValue, Enum2Value and EnumBasicValue each
 * cast the same Model to a different enum type. Sorting uses the index of the domain or enum value
 * in fixed arrays, and CompareTo passes the comparison to
 * NetworkAttributeUnitsEnumManager.Compare, with null when the other object is not a descriptor.
 */
using System;
using System.Xml.Serialization;

using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed partial class NetworkAttributeUnitsDescriptor : ViewModelBase, IComparable
    {
        #region Constructors

        public NetworkAttributeUnitsDescriptor(esriNetworkAttributeUnits naUnits)
        {
            this.Model = naUnits;

            // Any exception from a lookup, such as a missing key, leaves "?" in place instead of
            // failing construction.
            try { this.LocalizedName = NetworkAttributeUnitsEnumManager.PluralNames[this.EnumValue]; }
            catch { this.LocalizedName = "?"; }
            try { this.LocalizedAbbreviation = NetworkAttributeUnitsEnumManager.AbbreviatedNames[this.EnumValue]; }
            catch { this.LocalizedAbbreviation = "?"; }

            this.DomainEnumValue = NetworkAttributeUnitsEnumManager.GetUnitsDomain(this.EnumValue);

            this.CanAssign = true;
            this.GroupImageResourceKey = TravelAttributeImageResourceUtility.UnitsDomainEnumValueToImageResourceKey(this.DomainEnumValue, "24x16");
        }

        /// <summary>
        /// Casts to the first enum type so that both constructors share one setup path.
        /// </summary>
        public NetworkAttributeUnitsDescriptor(esriNetworkAttributeUnits2 naUnits) : this((esriNetworkAttributeUnits)naUnits) { }

        #endregion

        public esriNetworkAttributeUnits EnumValue => (esriNetworkAttributeUnits)this.Model;

        public esriNetworkAttributeUnits2 Enum2Value => (esriNetworkAttributeUnits2)this.Model;

        public esriUnits EnumBasicValue => (esriUnits)this.Model;

        public string LocalizedName { get; set; }

        public string LocalizedAbbreviation { get; set; }

        public UnitsDomain DomainEnumValue { get; set; }

        private bool _canAssign = true;
        public bool CanAssign
        {
            get { return this._canAssign; }
            set { this.SetProperty(ref this._canAssign, value); }
        }

        public string GroupImageResourceKey { get; set; }

        #region Sort Order

        /// <summary>
        /// For example, Time gives 0 and Other gives 3. Array.FindIndex returns -1 for a domain not
        /// in the list.
        /// </summary>
        public int DomainSortOrder => Array.FindIndex(NetworkAttributeUnitsDescriptor.DefaultDomainSortOrders, value => value == this.DomainEnumValue);

        public int EnumValueSortOrder => Array.FindIndex(DefaultEnumSortOrders, value => value == this.EnumValue);

        /// <summary>
        /// Builds a new array on every access.
        /// </summary>
        internal static UnitsDomain[] DefaultDomainSortOrders => new UnitsDomain[] { UnitsDomain.Time, UnitsDomain.Distance, UnitsDomain.Speed, UnitsDomain.Other };

        #endregion

        // implement the IComparable interface

        int IComparable.CompareTo(object obj) => NetworkAttributeUnitsEnumManager.Compare(this, obj as NetworkAttributeUnitsDescriptor);
    }
}
