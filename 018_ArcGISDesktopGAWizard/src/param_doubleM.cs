/*
 * Double-valued parameter whose shown name can be replaced at run time; update_name raises Name
 * only on a change, and a null or empty replacement shows the resource name again.
 */
namespace ArcGIS.Desktop.GAWizard
{
    class param_doubleM : paramResNumeric<double>
    {
        public param_doubleM(string res_key) : base(res_key)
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
