/*
 * Role of an association, stored as a name, definition and code. Each setter goes through
 * SetProperty so bound views hear about changes. AssociationBase holds one instance per node in
 * its Role property.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class Role : PropertyChangedBase
    {
        string _name;
        string _definition;
        string _code;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                SetProperty(ref _name, value, "Name");
            }
        }

        public string Definition
        {
            get
            {
                return _definition;
            }
            set
            {
                SetProperty(ref _definition, value, "Definition");
            }
        }

        public string Code
        {
            get
            {
                return _code;
            }
            set
            {
                SetProperty(ref _code, value, "Code");
            }
        }
    }
}
