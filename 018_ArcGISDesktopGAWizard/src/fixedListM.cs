/*
 * Fixed-choice list parameter whose shown name can be replaced at run time. update_name stores a
 * new name and raises Name only when it changed, and a null or empty name falls back to the
 * resource name.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.GAWizard
{
    class fixedListM : fixedList
    {
        internal fixedListM(string res_key, IEnumerable<KeyValuePair<string, string>> items) : base(res_key,items)
        {            
        }

        internal void update_name(string str)
        {
            if (_new_name != str)
            {
                _new_name = str;
                NotifyPropertyChanged("Name");
            }
        }

        public override string Name
        {
            get
            {
                if (!string.IsNullOrEmpty(_new_name)) return _new_name;
                return base.Name;
            }
        }

        internal string _new_name;
    }
}
