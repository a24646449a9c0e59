/*
 * Exposes a read-only display name from a protected field that derived view models fill, starting
 * as an empty string.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
    public class RuleComponentViewModel : ViewModelBase
    {
        public string DisplayName
        {
            get { return _DisplayName; }
            private set {}
        }
        protected string _DisplayName = string.Empty;
    }
}
