/*
 * A view model for choosing a compilation scale. It loads the shared scale bands, builds a list of
 * choices that includes the saved setting, and turns typed text into an integer scale. A new scale
 * is added to the choices, passed to the shared instance and saved to the settings.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Maritime.Properties;
using System.Linq;
using System.Collections.ObjectModel;
using System;
using System.Globalization;

namespace ArcGIS.Desktop.Internal.Maritime.Controls
{
    /// <summary>
    /// S57CompilationScaleVM
    /// </summary>
    internal class S57CompilationScaleVM : CustomControl
    {
        #region Fields
        private string _compilationScaleString = "";
        private int _iCompilationScale;
        private ObservableCollection<int> _compilationScales;
        S57CompilationScale _s57CompilationScale;
        #endregion

        #region Constructor
        public S57CompilationScaleVM()
        {
            // The constructor returns before loading finishes, so CompilationScalesList is null
            // until the awaited load completes.
            InitializeAsync();
        }
        #endregion Constructor

        #region private method
        private async void InitializeAsync()
        {
            // If the scale bands failed to load, DefaultCompilationScales is the empty list
            // created by the shared instance's constructor.
            _s57CompilationScale = await S57CompilationScale.GetInstanceAsync();
            // Copying into a new collection keeps the inserts below out of the shared instance's
            // own list.
            _compilationScales = new ObservableCollection<int>(_s57CompilationScale.DefaultCompilationScales);

            int compilationScale = Settings.Default.S57CompilationScale;
            if (!_compilationScales.Contains(compilationScale))
            {
                // With no bands loaded, the saved scale becomes the only choice.
                if (_compilationScales.Count == 0)
                {
                    _compilationScales.Add(compilationScale);
                }
                else
                {
                    var inserted = false;
                    // The saved value goes before the first larger entry. For example, [10000,
                    // 50000] with 22000 becomes [10000, 22000, 50000], while 90000 finds no larger
                    // entry and is appended.
                    for (var i = 0; i < _compilationScales.Count; i++)
                    {
                        if (_compilationScales[i] > compilationScale)
                        {
                            _compilationScales.Insert(i, compilationScale);
                            inserted = true;
                            break;
                        }
                    }
                    if (!inserted)
                    {
                        _compilationScales.Add(compilationScale);
                    }
                }
            }

            // Bindings read the list while it was still null, so they must be told it has been
            // replaced.
            NotifyPropertyChanged(()=> CompilationScalesList);
            // Resetting to 0 makes the setter below see a change for any nonzero saved value, so
            // it formats the text (22000 becomes "22,000" in en-US) and saves it.
            _iCompilationScale = 0;
            CompilationScaleString = compilationScale.ToString();
        }
        #endregion

        #region public properties
        public string CompilationScaleString
        {
            get
            {
                return _compilationScaleString;
            }
            set
            {
                if (value != null && value.Length > 0)
                {
                    // Removing whitespace lets text such as "22 000" parse.
                    var strValue = string.Concat(value.Where(c => !char.IsWhiteSpace(c)));

                    //format value to int
                    int iValue;
                    // Thousands separators of the current culture or commas are accepted, with no sign or decimals.
                    // Invalid text is ignored, and the previous value stays in place.
                    if (int.TryParse(strValue, NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out iValue) ||
                        int.TryParse(strValue, NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out iValue))
                    {
                        // An unchanged number skips reformatting, list updates and saving.
                        if (_iCompilationScale != iValue)
                        {
                            // The display uses the current culture's group separator, which the
                            // parse above accepts.
                            strValue = string.Format("{0:n0}", iValue);
                            SetProperty(ref _compilationScaleString, strValue, () => CompilationScaleString);
                            _iCompilationScale = iValue;
                            // The setter can run before InitializeAsync has built the list, hence
                            // the null check.
                            if (_compilationScales != null && !_compilationScales.Contains(iValue))
                            {
                                var inserted = false;
                                for (var i = 0; i < _compilationScales.Count; i++)
                                {
                                    if (_compilationScales[i] > iValue)
                                    {
                                        _compilationScales.Insert(i, iValue);
                                        inserted = true;
                                        break;
                                    }
                                }
                                if (!inserted)
                                {
                                    _compilationScales.Add(iValue);
                                }
                            }
                            if (_s57CompilationScale != null)
                                _s57CompilationScale.CompilationScale = iValue;
                            // Saving the setting means the next load of this view model starts
                            // from this scale.
                            Settings.Default.S57CompilationScale = iValue;
                            Settings.Default.Save();
                        }
                    }
                }
            }
        }
        public ObservableCollection<int> CompilationScalesList
        {
            get
            {
                return _compilationScales;
            }
            // The empty private setter does nothing; the list only changes through the field.
            private set
            {
            }
        }
        #endregion
    }
}
