/*
 * Holds a search operator's type string paired with an integer index, both set at construction.
 */
using System;

namespace ArcGIS.Desktop.Framework
{
    internal class SearchOperator
    {
        public string Type;
        public int Index;

        public SearchOperator(string Type, int Index)
        {
            this.Type = Type;
            this.Index = Index;
        }
    }
}
