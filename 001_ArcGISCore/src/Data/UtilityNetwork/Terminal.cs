/*
 * An immutable terminal with an ID, a name and an upstream flag, all set once by the internal
 * constructor. Equality, hashing and the == and != operators treat two terminals as the same when
 * their ID and Name match, and ignore the upstream flag.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
    public sealed class Terminal : IEquatable<Terminal>
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly int _ID;

        /// <summary>
        /// Name
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly string _name;

        [EditorBrowsable(EditorBrowsableState.Never)]
        private readonly bool _isUpstreamTerminal = false;

        /// <summary>
        /// Constructor 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal Terminal(int ID, string name, bool isUpstreamTerminal = false)
        {
            this._ID = ID;
            this._name = name;
            this._isUpstreamTerminal = isUpstreamTerminal;
        }

        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return _ID; }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// If the terminal is the upstream terminal.
        /// </summary>
        /// <returns>A bool of indicating if the terminal is upstream terminal.</returns>
        public bool IsUpstreamTerminal
        {
            get { return _isUpstreamTerminal; }
        }

        public bool Equals(Terminal other)
        {
            // This uses the overloaded == below, which for a null operand falls back to
            // Object.Equals and so is true only when other is null.
            if (other == null)
                return false;

            if (ID != other.ID)
                return false;

            // string.Equals(string) compares ordinally, so "A" and "a" are different names.
            if (!Name.Equals(other.Name))
                return false;

            return true;
        }

        public override bool Equals(Object obj)
        {
            // A non-Terminal argument becomes null through as, so it compares unequal.
            return Equals(obj as Terminal);
        }

        public override int GetHashCode()
        {
            // Uses the same two fields that Equals compares, so equal terminals hash alike; for
            // example, ID 3 contributes 51 before the name's share.
            return ID.GetHashCode() * 17 + Name.GetHashCode() * 17;
        }

        public static bool operator ==(Terminal thisTerminal, Terminal otherTerminal)
        {
            if (thisTerminal is null || otherTerminal is null)
            {
                // True when both are null and false when exactly one is, without calling the
                // instance Equals.
                return Object.Equals(thisTerminal, otherTerminal);
            }
            return thisTerminal.Equals(otherTerminal);
        }

        public static bool operator !=(Terminal thisTerminal, Terminal otherTerminal)
        {
            if (thisTerminal is null || otherTerminal is null)
            {
                // Mirrors == so that the two operators always give opposite results.
                return !Object.Equals(thisTerminal, otherTerminal);
            }
            return !thisTerminal.Equals(otherTerminal);
        }
    }
}
