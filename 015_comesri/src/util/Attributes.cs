using System.Collections.Generic;

namespace com.esri.util
{
    /// <summary>
    /// The attributes of one XML element handed to a Handler's StartElement: values by name, null
    /// for an attribute the element doesn't have.
    /// </summary>
    internal sealed class Attributes
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        internal string this[string qName]
        {
            get => values.TryGetValue(qName, out string v) ? v : null;
            set => values[qName] = value;
        }

        internal int Count => values.Count;
    }
}
