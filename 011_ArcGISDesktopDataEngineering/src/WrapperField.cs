/*
 * Wraps an IDEField so a binding is notified when Field is replaced, and shows the field's type
 * label wherever the wrapper is turned into text, such as in a list.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.DataEngineering
{
    public class WrapperField : PropertyChangedBase
    {
        public WrapperField(IDEField field)
        {
            _field = field;
        }
        private IDEField _field;
        public IDEField Field
        {
            get
            {
                return _field;
            }
            set
            {
                SetProperty(ref _field, value, () => Field);
            }
        }

        public override string ToString()
        {
            return DEField.FieldTypeLabelInfo(_field.Type);
        }
    }
}
