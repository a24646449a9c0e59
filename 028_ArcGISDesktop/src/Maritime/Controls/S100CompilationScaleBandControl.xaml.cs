/*
 * Models an S-100 compilation scale band, a pair of display scales chosen from two matching lists,
 * and exposes it to a view. The band is a shared singleton whose two setters adjust each other, so
 * that picking one end snaps the other end to the neighbouring list entry. The view model copies
 * the lists into read-only collections and mirrors both values. When the band moves the opposite
 * end, the view model pushes that value back into its own property, and each change is saved to
 * user settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.ObjectModel;
using System.Windows;

namespace ArcGIS.Desktop.Maritime.Controls
{
    internal class S100CompilationScaleBand
    {
        private int? _minimumDisplayScale;
        private int _maximumDisplayScale;
        /// <summary>
        /// The same fifteen scales as the maximum list plus a trailing null, which means the band
        /// has no lower bound and is shown as "+".
        /// </summary>
        private List<int?> _minimumCompilationScales = new List<int?>() { 1000, 2000, 3000, 4000, 8000, 12000, 22000, 45000, 90000, 180000, 350000, 700000, 1500000, 3500000, 10000000, null };
        private List<int> _maximumCompilationScales = new List<int>() { 1000, 2000, 3000, 4000, 8000, 12000, 22000, 45000, 90000, 180000, 350000, 700000, 1500000, 3500000, 10000000 };
        private static S100CompilationScaleBand _instance;

        /// <summary>
        /// A new band starts at a maximum of 1,000 and a minimum of 2,000, which are the first and
        /// second list entries.
        /// </summary>
        private S100CompilationScaleBand()
        {
            _maximumDisplayScale = _maximumCompilationScales.ElementAt(0);

            _minimumDisplayScale = _minimumCompilationScales.ElementAt(1);
        }

        /// <summary>
        /// Created on first call and shared by every caller, so every view model reads and changes
        /// the same band.
        /// </summary>
        public static S100CompilationScaleBand GetInstance()
        {
            if (_instance == null)
            {
                _instance = new S100CompilationScaleBand();
            }

            return _instance;
        }

        public int? MinimumDisplayScale
        {
            get
            {
                return _minimumDisplayScale;
            }

            set
            {
                _minimumDisplayScale = value;

                // A null value never compares as less, so choosing "no lower bound" leaves the
                // maximum alone. Example: setting 45000 while the maximum is 90000 finds index 7,
                // so the maximum becomes the entry at index 6, which is 22000.
                if (value < MaximumDisplayScale)
                {
                    // Min level of detail has changed, figure out new max level of detail
                    int currentMinIdx = _minimumCompilationScales.IndexOf(value);
                    if (currentMinIdx >= 0)
                    {
                        // Index 0 (1000) has no lower neighbour, so the maximum becomes 1000
                        // itself.
                        MaximumDisplayScale = _maximumCompilationScales[currentMinIdx == 0 ? currentMinIdx : currentMinIdx - 1];
                    }
                }
            }
        }

        public int MaximumDisplayScale
        {
            get
            {
                return _maximumDisplayScale;
            }

            set
            {
                _maximumDisplayScale = value;

                // When the minimum is null this comparison is false, so the minimum stays null.
                // Example: with a minimum of 2000, setting 8000 finds index 4 and sets the minimum
                // to 12000. The nested setter then sees 12000 is not below 8000 and stops, so the
                // two setters recurse at most one step.
                if (value > MinimumDisplayScale)
                {
                    // Max level of detail has changed, figure out new minimum level of detail.
                    int currentMaxIdx = _maximumCompilationScales.IndexOf(value);
                    if (currentMaxIdx >= 0)
                    {
                        // For the largest maximum, 10000000 at index 14, the next minimum entry is
                        // null, which gives an open-ended band.
                        MinimumDisplayScale = _minimumCompilationScales[currentMaxIdx == _minimumCompilationScales.Count - 1 ? currentMaxIdx : currentMaxIdx + 1];
                    }
                }
            }
        }

        public List<int?> ValidMinimumCompilationScales
        {
            get
            {
                return _minimumCompilationScales;
            }

            private set
            {

            }
        }

        public List<int> ValidMaximumCompilationScales
        {
            get
            {
                return _maximumCompilationScales;
            }

            private set
            {

            }
        }

        /// <summary>
        /// Formats with thousands separators, e.g. "1,000 - 2,000", or "10,000,000+" when there is
        /// no minimum; separators follow the current culture.
        /// </summary>
        public override string ToString()
        {
            string stringValue = $"{MaximumDisplayScale:n0}";

            if (MinimumDisplayScale.HasValue)
            {
                stringValue += $" - {MinimumDisplayScale:n0}";
            }
            else
            {
                stringValue += "+";
            }

            return stringValue;
        }
    }

    /// <summary>
    /// Interaction logic for S100CompilationScaleBandControl.xaml
    /// </summary>
    public partial class S100CompilationScaleBandControl : UserControl
    {
        public S100CompilationScaleBandControl()
        {
            InitializeComponent();
        }
    }

    /// <summary>
    /// View model for the scale band control. It mirrors the shared band and saves each change to
    /// application settings.
    /// </summary>
    class S100CompilationScaleBandVM : CustomControl
    {
        //Private        
        private int? _minimumDisplayScale;
        private int _maximumDisplayScale;
        private ReadOnlyObservableCollection<int?> _minimumCompilationScalesRO;
        private ReadOnlyObservableCollection<int> _maximumCompilationScalesRO;       
        private S100CompilationScaleBand _compilationScaleBand;

        public S100CompilationScaleBandVM()
        {
            _compilationScaleBand = S100CompilationScaleBand.GetInstance();

            #region initialize VMs
            // The lists are copied once into read-only observable collections, so the view can
            // bind to them but cannot change the band's lists.
            var minimumCompilationScales = new ObservableCollection<int?>(_compilationScaleBand.ValidMinimumCompilationScales);
            _minimumCompilationScalesRO = new ReadOnlyObservableCollection<int?>(minimumCompilationScales);

            var maximumCompilationScales = new ObservableCollection<int>(_compilationScaleBand.ValidMaximumCompilationScales);
            _maximumCompilationScalesRO = new ReadOnlyObservableCollection<int>(maximumCompilationScales);

            //Set the values to be displayed in the control.
            MinimumDisplayScale = _compilationScaleBand.MinimumDisplayScale;
            MaximumDisplayScale = _compilationScaleBand.MaximumDisplayScale;
            #endregion
        }

        public int? MinimumDisplayScale
        {
            get
            {
                return _minimumDisplayScale;
            }

            set
            {
                if (_minimumDisplayScale == value)
                {
                    return;
                }

                SetProperty(ref _minimumDisplayScale, value);

                // Captures the band's maximum before the change, so it can tell whether updating
                // the minimum moved the maximum.
                var oldMinimumDisplayScale = _compilationScaleBand.MaximumDisplayScale;

                _compilationScaleBand.MinimumDisplayScale = value;


                if (value == null)
                {
                    // A null minimum is stored as 0 with a separate IsNull flag, since the setting
                    // holds a plain int.
                    Properties.Settings.Default.MinimumDisplayScale = 0;
                    Properties.Settings.Default.MinimumDisplayScaleIsNull = true;
                }
                else
                {
                    Properties.Settings.Default.MinimumDisplayScale = (int)value;
                    Properties.Settings.Default.MinimumDisplayScaleIsNull = false;
                }

                Properties.Settings.Default.Save();

                if (oldMinimumDisplayScale != _compilationScaleBand.MaximumDisplayScale)
                {
                    // Copies the maximum the band chose into this view model. That setter writes
                    // the same value back to the band, which leaves the band unchanged, then saves
                    // settings again.
                    MaximumDisplayScale = _compilationScaleBand.MaximumDisplayScale;
                }
            }
        }

        public int MaximumDisplayScale
        {
            get
            {
                return _maximumDisplayScale;
            }

            set
            {

                if (_maximumDisplayScale == value)
                {
                    return;
                }

                SetProperty(ref _maximumDisplayScale, value);

                // Captures the band's minimum before the change; if the band moves it, the view
                // model's minimum is refreshed below.
                var oldMaxDisplayScale = _compilationScaleBand.MinimumDisplayScale;

                _compilationScaleBand.MaximumDisplayScale = value;

                Properties.Settings.Default.MaximumDisplayScale = value;
                Properties.Settings.Default.Save();

                if (oldMaxDisplayScale != _compilationScaleBand.MinimumDisplayScale)
                {
                    MinimumDisplayScale = _compilationScaleBand.MinimumDisplayScale;
                }
            }
        }

        public ReadOnlyObservableCollection<int?> ValidMinimumCompilationScales
        {
            get
            {
                return _minimumCompilationScalesRO;
            }

            private set
            {

            }
        }

        public ReadOnlyObservableCollection<int> ValidMaximumCompilationScales
        {
            get
            {
                return _maximumCompilationScalesRO;
            }

            private set
            {

            }
        }
    }
}
