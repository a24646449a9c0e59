/*
 * Bindable holder for one LM string; the constructor sets the field directly, and later writes go
 * through SetProperty for change notification.
 */
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Core.Licensing.Configuration
{
    internal class BackupLMItemViewModel : PropertyChangedBase
    {
        private string _lm = "";
        internal BackupLMItemViewModel(string lm)
        {
            _lm = lm;
        }
        
        public string LM
        {
            get { return _lm; }
            set
            {
                SetProperty(ref _lm, value, () => LM);
            }
        }
      
    }
}
