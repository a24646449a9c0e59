/*
 * Holds aviation tables and keeps a flat list of all their fields in step with them. Every change
 * to the collection can raise TableAdded or TableRemoved for the affected tables. It then rebuilds
 * Fields from scratch and sets ToggleQualifiedNames when more than one table is present.
 * AviationField keeps both the short and the full dotted field name and matches a string against
 * either.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.Models.Aviation
{
    class AviationField
    {
        string _Source;
        string _Name;
        string _QualifiedName;

        public AviationField(string source, string name)
        {
            Source = source;
            // The short name is the last non-empty part after splitting on dots, e.g.
            // "owner.Runway.Length" gives "Length"; a name with no non-empty part makes Last
            // throw.
            Name = name.Split(".".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Last();
            QualifiedName = name;
        }

        public string Source
        {
            get { return _Source; }
            set { _Source = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string QualifiedName
        {
            get { return _QualifiedName; }
            set { _QualifiedName = value; }
        }

        /// <summary>
        /// Equality is tested against a string, not another AviationField: a non-string argument
        /// becomes null and never matches. Case is ignored, so "length" matches a field whose name
        /// or qualified name is "Length".
        /// </summary>
        public override bool Equals(object obj)
        {
            if (Name.Equals(obj as string, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            else 
            {
                if (QualifiedName.Equals(obj as string, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }

    class AviationTableCollection : ObservableCollection<AviationTable>
    {
        ObservableCollection<AviationField> _Fields;
        bool _ToggleQualifiedNames;

        public AviationTableCollection() : base()
        {
            CollectionChanged += AviationTableCollection_CollectionChanged;
            Fields = new ObservableCollection<AviationField>();
        }

        public ObservableCollection<AviationField> Fields
        {
            get
            {
                return _Fields;
            }
            set
            {
                _Fields = value;
            }
        }

        public bool ToggleQualifiedNames
        {
            get
            {
                return _ToggleQualifiedNames;
            }
            set
            {
                _ToggleQualifiedNames = value;
            }
        }


        public event EventHandler<AviationTable> TableAdded;
        void OnTableAdded(AviationTable e)
        {
            TableAdded?.Invoke(this, e);
        }

        public event EventHandler<AviationTable> TableRemoved;

        void OnTableRemoved(AviationTable e)
        {
            TableRemoved?.Invoke(this, e);
        }

        private void AviationTableCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove raise the per-table events; Replace, Move and Reset (as from
            // Clear) raise neither, though the field list below is still rebuilt.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                foreach (AviationTable table in e.NewItems)
                {
                    OnTableAdded(table);
                }
            }
        
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                foreach (AviationTable table in e.OldItems)
                {
                    OnTableRemoved(table);
                }
            }

            // E.g. two tables of 3 and 4 fields leave Fields with 7 entries in table order, with
            // same-named fields kept separately, and the toggle becomes true.
            ToggleQualifiedNames = (this.Count > 1);
            Fields.Clear();
            foreach(AviationTable table in this.Items)
            {
                foreach(AviationField field in table.Fields)
                {
                    Fields.Add(field);
                }
            }
        }
    }
}
