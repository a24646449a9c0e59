/*
 * Represents a named, selectable group of OIDRecord entries. IsSelected notifies bindings, while
 * Name and OIDList are plain properties.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Intelligence.Models
{
    public class TreeOID : PropertyChangedBase, IEquatable<TreeOID>
    {
        private bool _isSelected;

        public TreeOID() : base()
        {
        }

        public string Name { get; set; }

        public ObservableCollection<OIDRecord> OIDList { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        /// <summary>
        /// Two groups are equal when their lists have the same count and pairwise-equal records in
        /// the same order. Name and IsSelected are ignored. A null other yields false at the count
        /// comparison.
        /// </summary>
        public bool Equals(TreeOID other)
        {
            if (OIDList.Count != other?.OIDList.Count)
            {
                return false;
            }
            return OIDList.SequenceEqual(other?.OIDList);
        }
    }
}
