/*
 * Keeps the minimum compilation scale and the compilation scale in step across the view model, the
 * shared S100CompilationScaleBand instance and the saved user settings. Each setter stores its
 * value, passes it to the band and saves Settings.Default. If the band changed the other value,
 * the setter copies that value back through the other property. The constructor builds the choice
 * lists from the band's valid scales and loads the band's current values through these same
 * setters.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Maritime.Properties;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    internal class S100CompilationScaleBandVM : CustomControl
    {
        private int _minimumCompilationScale;
        private int _compilationScale;
        private ReadOnlyObservableCollection<int> _minimumCompilationScalesRO;
        private ReadOnlyObservableCollection<int> _compilationScalesRO;

        private S100CompilationScaleBand _compilationScaleBand;

        public S100CompilationScaleBandVM()
        {
            _compilationScaleBand = S100CompilationScaleBand.GetInstance();
            // Two separate collections are built from the same scales, and only the first is
            // returned by ValidCompilationScales.
            ObservableCollection<int> coll1 = new ObservableCollection<int>(_compilationScaleBand.ValidCompilationScales);
            _minimumCompilationScalesRO = new ReadOnlyObservableCollection<int>(coll1);
            ObservableCollection<int> coll2 = new ObservableCollection<int>(_compilationScaleBand.ValidCompilationScales);
            _compilationScalesRO = new ReadOnlyObservableCollection<int>(coll2);

            // Because these calls go through the setters, any band value other than the field
            // default of 0 is also written to Settings and saved during construction.
            MinimumCompilationScale = _compilationScaleBand.MinimumCompilationScale;
            CompilationScale = _compilationScaleBand.CompilationScale;
        }

        public int MinimumCompilationScale
        {
            get { return _minimumCompilationScale; }
            set
            {
                if (_minimumCompilationScale != value)
                {
                    SetProperty(ref _minimumCompilationScale, value, nameof(MinimumCompilationScale));

                    // The band's compilation scale is read before the new minimum is applied, so a
                    // change the band makes while accepting it can be detected.
                    int iOldCompilationScale = _compilationScaleBand.CompilationScale;
                    _compilationScaleBand.MinimumCompilationScale = value;

                    Settings.Default.MinimumCompilationScale = value;
                    Settings.Default.Save();

                    // This occurs when the minimum value is changed and it exceeds the current compilation scale.
                    if (iOldCompilationScale != _compilationScaleBand.CompilationScale)
                    {
                        // The nested setter pushes the band's own value back into the band; the
                        // back-and-forth ends once the band accepts a value without moving the
                        // other one.
                        CompilationScale = _compilationScaleBand.CompilationScale;
                    }
                }
            }
        }

        public int CompilationScale
        {
            get { return _compilationScale; }
            set
            {
                if (_compilationScale != value)
                {
                    SetProperty(ref _compilationScale, value, nameof(CompilationScale));

                    int? iOldMinimumCompilationScale = _compilationScaleBand.MinimumCompilationScale;
                    _compilationScaleBand.CompilationScale = value;

                    Settings.Default.CompilationScale = value;
                    Settings.Default.Save();

                    // This occurs when the compilation scale is changed and it conflicts with the current minimum.
                    if (iOldMinimumCompilationScale != _compilationScaleBand.MinimumCompilationScale)
                    {
                        // Routing the band's adjusted minimum through the property gives bindings
                        // and Settings the new value as well.
                        MinimumCompilationScale = _compilationScaleBand.MinimumCompilationScale;
                    }
                }
            }
        }

        public ReadOnlyObservableCollection<int> ValidCompilationScales
        {
            get { return _minimumCompilationScalesRO; }
            private set
            {
            }
        }
    }
}
