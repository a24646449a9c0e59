/*
 * Holds an object ID as a string, with a bindable OID property and a plain IsSelected flag.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Intelligence.Models
{
    public class OIDRecord : PropertyChangedBase, IEquatable<OIDRecord>, IComparable<OIDRecord>
    {
        private string _oid;

        public OIDRecord() : base()
        {
        }

        public string OID
        {
            get => _oid;
            set => SetProperty(ref _oid, value);
        }

        public bool IsSelected { get; set; }

        /// <summary>
        /// Equality and ordering use only the OID string. CompareTo uses culture-sensitive string
        /// ordering, so "10" sorts before "9".
        /// </summary>
        public bool Equals(OIDRecord other)
        {
            return OID.Equals(other?.OID);
        }

        public int CompareTo(OIDRecord other)
        {
            return OID.CompareTo(other.OID);
        }
    }
}
