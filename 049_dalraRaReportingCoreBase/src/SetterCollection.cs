/*
 * Stores at most one Setter per ReportProperty in a SortedList, so enumeration yields setters in
 * key order. Assigning null through the indexer removes an entry, and reading an absent property
 * returns null.
 */
using System.Collections.Generic;

namespace dalraRa.ReportingCoreBase
{
    public class SetterCollection : IEnumerable<Setter>
    {
        SortedList<ReportProperty, Setter> items;

        public SetterCollection()
        {
            items = new SortedList<ReportProperty, Setter>();
        }

        public SetterCollection(int capacity)
        {
            items = new SortedList<ReportProperty, Setter>(capacity);
        }

        public void Clear()
        {
            items.Clear();
        }

        public SetterCollection Clone()
        {
            var c = new SetterCollection(items.Capacity);
            foreach (Setter setter in this)
            {
                // Each setter goes through Setter.Clone, which returns the same instance unless
                // its Value is ICloneable; Add cannot meet a duplicate because the source keys are
                // unique.
                c.items.Add(setter.Property, setter.Clone());
            }
            return c;
        }

        public Setter this[ReportProperty property]
        {
            get
            {
                Setter setter;
                items.TryGetValue(property, out setter);
                return setter;
            }
            set
            {
                if (value == null)
                {
                    items.Remove(property);
                    return;
                }
                // Replaces any existing setter for the key without checking that value.Property
                // matches it.
                items[property] = value;
            }
        }

        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        public IEnumerator<Setter> GetEnumerator()
        {
            return items.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
