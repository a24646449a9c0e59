/*
 * Turns subtype name-to-code pairs into parallel Names and Values lists ordered by
 * ModifiedLexiographicComparer, so index i in Names belongs to index i in Values.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Indoors
{
    internal class SubtypeViewModel : ViewModelBase
    {
        public SubtypeViewModel(SortedList<string, int> subTypes)
        {
            var newPairs = new SortedList<string, object>(new ModifiedLexiographicComparer<string>(o => o));
            foreach (var s in subTypes)
                if (!newPairs.ContainsKey(s.Key))
                    newPairs.Add(s.Key, s.Value);

            var n = new List<string>();
            var v = new List<object>();

            foreach (var s in newPairs)
            {
                n.Add(s.Key);
                v.Add(s.Value);
            }
            this.Names = n;
            this.Values = v;
        }
        public List<string> Names { get; private set; }
        public List<object> Values { get; private set; }
    }
}
