/*
 * Base view model that stores a typed model and an optional culture, and picks a format culture
 * from them. Subclasses must implement UpdateStatus, which runs whenever Name changes. A null
 * model ends the constructor early, leaving both Model and the culture unset.
 */
using System.Globalization;
using System.Threading;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public abstract class GenericViewModelBase<T> : ViewModelBase where T : class
    {
        // Constructor.
        protected GenericViewModelBase(T modelT, CultureInfo cultureInfo)
        {
            if (modelT == null)
            {
                // Null pattern.
                return;
            }

            Model = modelT;

            _cultureInfo = cultureInfo;
        }

        abstract internal void UpdateStatus();

        /// <summary>
        /// Name.
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                if (SetProperty(ref _name, value, () => Name))
                {
                    UpdateStatus();
                }
            }
        }
        private string _name;

        /// <summary>
        /// The supplied culture is used only in FrameworkApplication.TestMode and only when it is
        /// not null; otherwise the current thread culture is used.
        /// </summary>
        public CultureInfo FormatProvider => FrameworkApplication.TestMode && _cultureInfo != null ?
                                             _cultureInfo : Thread.CurrentThread.CurrentCulture;
        private readonly CultureInfo _cultureInfo;
    }
}
