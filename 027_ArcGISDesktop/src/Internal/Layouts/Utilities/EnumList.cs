/*
 * Keeps a list of value and label pairs and translates between a position in that list, the value
 * and the label. Each lookup is a linear scan that stops at the first match, and a miss yields -1,
 * an empty label or the invalid value given to the constructor.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Layouts.Utilities
{
    internal class EnumList<T>
    {
        private T _invalidVal;
        private List<EnumListItem<T>> _items;

        // constructor
        public EnumList(EnumListItem<T>[] items, T invalidVal)
        {
            _invalidVal = invalidVal;
            // The list is a copy of the array, so later changes to the array do not reach it, but
            // changes made through Items do.
            _items = new List<EnumListItem<T>>(items);
        }
        /// <summary>
        /// Without an invalid value, failed value lookups return default(T), which for an enum is
        /// the value zero.
        /// </summary>
        public EnumList(EnumListItem<T>[] items)
        {
            _items = new List<EnumListItem<T>>(items);
        }

        public List<EnumListItem<T>> Items
        {
            get
            {
                return _items;
            }
        }

        public T Value(int index)
        {
            if (index < 0 || index >= _items.Count)
            {
                return _invalidVal;
            }
            else
            {
                return _items[index].Value;
            }
        }
        public string Label(int index)
        {
            if (index < 0 || index >= _items.Count)
            {
                return "";
            }
            else
            {
                return _items[index].Label;
            }
        }

        public int Index(T value)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].Value.Equals(value))
                {
                    return i;
                }
            }
            return -1;
        }
        public int Index(string label)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].Label.Equals(label))
                {
                    return i;
                }
            }
            return -1;
        }
        public T Value(string stringValue)
        {
            for (int j = 0; j < _items.Count; j++)
            {
                if (_items[j].Label.Equals(stringValue))
                {
                    return _items[j].Value;
                }
            }
            return _invalidVal;
        }
    }
}
