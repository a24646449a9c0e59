using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    /// <summary>
    /// Ribbon dropdown of page aspect ratios, built from presets, then screen ratios, then up to
    /// three custom ratios, then Add Custom. A separator sits before the custom group and before
    /// Add Custom. When a presentation is passed in, the dropdown stays bound to it. Otherwise it
    /// follows the active presentation.
    /// </summary>
    internal class AspectRatioDropdownViewModel : CustomControl
    {
        private List<AspectRatio> _aspectRatioOptions = new List<AspectRatio>();
        private int _selectedIndex = 0;
        private bool _showTitle = true;
        private Presentation _presentation;

        /// <summary>
        /// When false, picking Add Custom only adds the new ratio to the list. The caller commits
        /// later through TryCommitChange.
        /// </summary>
        public bool CommitOnSelectionChanged { get; set; } = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public AspectRatioDropdownViewModel()
        {
            UpdateOptions();
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
            InternalPresentationEvent.Subscribe(OnPresentationChanged);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="presentation"></param>
        public AspectRatioDropdownViewModel(Presentation presentation)
        {
            _presentation = presentation;
            UpdateOptions();
            ActivePaneChangedEvent.Subscribe(OnActivePaneChanged);
            InternalPresentationEvent.Subscribe(OnPresentationChanged);
        }

        /// <summary>
        /// Override to enable/disable based on whether any presentations are open
        /// </summary>
        protected override void OnUpdate()
        {
            // Enabled only while the active pane is an initialized presentation.
            var activePresentation = PresentationsModule.ActiveVM;
            var state = activePresentation?.IsInitialized == true && FrameworkApplication.Panes.ActivePane == activePresentation;
            Enabled = state;
        }

        /// <summary>
        /// Merge the preset listi ratios with custom ratios and commit to Presentation
        /// </summary>
        private void UpdateOptions()
        {
            // Without a presentation the list keeps its previous contents.
            if (Presentation == null)
                return;

            var screens = Screen.AllScreens;

            // Add Custom and separator after all presets
            var ratios = new List<AspectRatio>(PresentationUtils.AspectRatioPresets);

            // add in all monitor resolution ratios
            foreach (Screen screen in screens)
            {
                var width = screen.Bounds.Width;
                var height = screen.Bounds.Height;
                // Screen sizes are reduced to lowest terms, so 1920x1080 becomes 16:9 and then
                // matches a preset instead of being added twice. A zero gcd would mean dividing by
                // zero, so that case is skipped.
                var gcd = PresentationUtils.GreatestCommonDivisor(width, height);
                if (gcd > 0)
                {
                    width = width / gcd;
                    height = height / gcd;
                }
                var ratio = new AspectRatio(width, height, AspectRatio.AspectRatioItemType.PresetValue);
                // The match is exact (compareRatioValue false), so 16:10 and 8:5 are only merged
                // when the AspectRatio comparison treats them as equal.
                if (FindAspectRatio(ratio, false, ratios) < 0)
                {
                    ratios.Add(ratio);
                }
            }

            var customRatios = LoadCustomAspectRatios();

            var existRatio = Presentation.AspectRatio;
            if (existRatio?.IsValid == true && FindAspectRatio(existRatio, false, ratios) < 0
                && FindAspectRatio(existRatio, false, customRatios) < 0)
            {
                // A ratio already on the presentation that is neither listed nor remembered is put
                // first among the custom ratios, so it can still be shown as selected.
                customRatios.Insert(0, existRatio);
            }

            if (customRatios.Any())
            {
                // keep only 3 custom ratios
                while (customRatios.Count > 3)
                {
                    // Trimming from the end drops the oldest entries, because new ones are
                    // inserted at index 0.
                    customRatios.RemoveAt(customRatios.Count - 1);
                }

                ratios.Add(new AspectRatio(AspectRatio.AspectRatioItemType.Separator));
                ratios.AddRange(customRatios);
            }

            ratios.Add(new AspectRatio(AspectRatio.AspectRatioItemType.Separator));
            ratios.Add(new AspectRatio(AspectRatio.AspectRatioItemType.AddCustom));

            AspectRatioOptions = ratios;

            // The index is reset to -1 first so the next assignment raises a change notification
            // even when the index value stays the same.
            SelectedIndex = -1;

            // Initialize combo box
            SelectedIndex = FindAspectRatio(Presentation.AspectRatio, false, ratios);

            base.OnUpdate();
        }

        /// <summary>
        /// Insert the custom aspect ratio of the selected presentation
        /// </summary>
        /// <param name="newCustom"></param>
        private void AppendSelectedCustomAspectRatio(AspectRatio newCustom)
        {
            if (Presentation == null)
                return;

            // Rebuilds the list from the presets already shown. Saved history is not changed here;
            // that happens only when a change is committed.
            var ratios = AspectRatioOptions.Where(item => item.IsPreset).ToList();
            var customRatios = LoadCustomAspectRatios();

            var existRatio = Presentation.AspectRatio;
            if (existRatio?.IsValid == true && FindAspectRatio(existRatio, false, ratios) < 0
                && FindAspectRatio(existRatio, false, customRatios) < 0)
            {
                customRatios.Insert(0, existRatio);
            }

            // the first time custom is added, it might not be updated
            customRatios.Insert(0, newCustom);

            // keep only 3 custom ratios
            while (customRatios.Count > 3)
            {
                customRatios.RemoveAt(customRatios.Count - 1);
            }

            ratios.Add(new AspectRatio(AspectRatio.AspectRatioItemType.Separator));
            ratios.AddRange(customRatios);

            ratios.Add(new AspectRatio(AspectRatio.AspectRatioItemType.Separator));
            ratios.Add(new AspectRatio(AspectRatio.AspectRatioItemType.AddCustom));

            AspectRatioOptions = ratios;

            // Initialize combo box
            SelectedIndex = AspectRatioOptions.IndexOf(newCustom);
        }

        /// <summary>
        /// Load custom ratios from the history setting
        /// </summary>
        /// <returns></returns>
        private static List<AspectRatio> LoadCustomAspectRatios()
        {
            var ratios = new List<AspectRatio>();

            try
            {
                var str = Desktop.Internal.Layouts.Properties.Settings.Default.CustomAspectRatios;
                if (string.IsNullOrEmpty(str))
                    return ratios;

                var wh = str.Split(',', StringSplitOptions.RemoveEmptyEntries);
                foreach (var v in wh)
                {
                    var pair = v.Split(':', StringSplitOptions.RemoveEmptyEntries);
                    if (pair.Length != 2 || !int.TryParse(pair[0], out int width) || !int.TryParse(pair[1], out int height)
                        || width < 0 || height < 0)
                        continue;

                    var ratio = (double)width / (double)height;
                    if (double.IsNaN(ratio) || double.IsInfinity(ratio))
                        continue;

                    ratios.Add(new AspectRatio(width, height, AspectRatio.AspectRatioItemType.CustomValue));
                }
            }
            catch (Exception)
            {
                // ignore errors
            }

            return ratios;
        }

        /// <summary>
        /// Save up to 3 custom ratios to be shared and kept in the history across sessions
        /// </summary>
        /// <param name="customAspectRatios"></param>
        private static void SaveCustomAspectRatios(IEnumerable<AspectRatio> customAspectRatios)
        {
            try
            {
                var str = new StringBuilder();
                var first = true;
                var ci = System.Globalization.CultureInfo.InvariantCulture;

                // AspectRatioPresets is used here as a key/value collection. ToDictionary throws
                // on a duplicate key, and the catch would then drop the whole save.
                var presetAspectRatios = PresentationUtils.AspectRatioPresets.ToDictionary(item => item.Key);

                int i = 0;
                foreach (var ar in customAspectRatios)
                {
                    if (i >= 3)
                        break;

                    // only save custom aspect ratio that is not a preset
                    if (!presetAspectRatios.ContainsKey(ar.Key))
                    {
                        i++;
                        presetAspectRatios[ar.Key] = ar;

                        if (!first)
                            str.Append(",");

                        str.Append(ar.Width.ToString(ci));
                        str.Append(":");
                        str.Append(ar.Height.ToString(ci));
                        first = false;
                    }
                }

                Desktop.Internal.Layouts.Properties.Settings.Default.CustomAspectRatios = str.ToString();
                Desktop.Internal.Layouts.Properties.Settings.Default.Save();
            }
            catch (Exception)
            {                
                // ignore errors
            }
        }

        /// <summary>
        /// Event handler to update when the aspect ratio of active presentation changes
        /// </summary>
        /// <param name="e"></param>
        private void OnActivePaneChanged(PaneEventArgs e)
        {
            // ignore if the dropdown is already bound to a presentation
            if (_presentation != null)
                return;

            // pull values from the selected presentation
            var presentation = PresentationsModule.ActiveVM;
            if (presentation?.Presentation == null)
                return;

            UpdateOptions();

            // The selection is synced to the newly active presentation without committing it back.
            // The previous flag is restored afterwards.
            var saveUpdate = CommitOnSelectionChanged;
            CommitOnSelectionChanged = false;
            SelectedIndex = FindAspectRatio(presentation.AspectRatio, false, AspectRatioOptions);
            CommitOnSelectionChanged = saveUpdate;
        }

        /// <summary>
        /// Event handler to update when presentation view is ready or aspect ratio changes
        /// </summary>
        /// <param name="e"></param>
        private void OnPresentationChanged(InternalPresentationEventArgs e)
        {
            // ignore if there is no presentation
            if (Presentation == null)
                return;

            // Only events for the presentation this dropdown shows are handled.
            if (e.URI != Presentation.URI)
                return;

            if (!(e is PresentationAspectRatioChangedEventArgs) && !(e is PresentationViewReadyEventArgs))
                return;

            // Events can arrive off the UI thread, and the rebuild raises bound property changes.
            Utilities.RunOnUIThread(() =>
            {
                UpdateOptions();
            });
        }

        /// <summary>
        /// Find the index of the given aspect ratio
        /// </summary>
        /// <param name="ratio">The ratio to search for</param>
        /// <param name="compareRatioValue">True to match ratio only and not necessarily aspect ratio item type</param>
        /// <param name="options">The options to search</param>
        /// <returns></returns>
        private static int FindAspectRatio(AspectRatio ratio, bool compareRatioValue, IEnumerable<AspectRatio> options)
        {
            if (ratio?.IsValid != true)
                return -1;

            var i = -1;
            AspectRatio foundRatio = null;
            foreach (var item in options)
            {
                i++;
                // skip other ratios
                if (!item.IsAspectValue)
                    continue;

                if (ratio.IsEqual(item))
                {
                    foundRatio = item;
                    break;
                }
            }

            if (foundRatio != null || !compareRatioValue)
                return foundRatio == null ? -1 : i;

            // if not found try ratio match instead of AspectRatio match
            i = -1;
            foreach (var item in options)
            {
                i++;
                // skip other ratios
                if (!item.IsAspectValue)
                    continue;

                // one percent improvement in matching ratio value can be off by 0.01
                if (Math.Abs(ratio.Ratio - item.Ratio) < 0.01)
                {
                    foundRatio = item;
                    break;
                }
            }

            return foundRatio == null ? -1 : i;
        }

        /// <summary>
        /// OK is allowed only for a ratio not already in the list, whether preset, screen or
        /// custom.
        /// </summary>
        private bool CanAddCustomRatio(int width, int height)
        {
            var existAr = new AspectRatio(width, height, AspectRatio.AspectRatioItemType.CustomValue);
            return FindAspectRatio(existAr, false, AspectRatioOptions) < 0;
        }

        private Presentation Presentation => _presentation ?? PresentationsModule.ActiveVM?.Presentation;

        #region Public Methods

        public List<AspectRatio> AspectRatioOptions

        {
            get { return _aspectRatioOptions; }
            set
            {
                _aspectRatioOptions = value;
                NotifyPropertyChanged("AspectRatioOptions");
            }
        }

        /// <summary>
        /// Indicates whether to show dropdown title "Page size" or not
        /// </summary>
        public bool ShowTitle
        {
            get { return _showTitle; }
            set
            {
                _showTitle = value;
                NotifyPropertyChanged("ShowTitle");
            }
        }

        /// <summary>
        /// Returns the selected AspectRatio object
        /// </summary>
        public AspectRatio SelectedAspectRatio
        {
            get
            {
                if (_selectedIndex < 0 || _selectedIndex >= AspectRatioOptions.Count)
                    return null;

                return AspectRatioOptions[_selectedIndex];
            }
        }

        /// <summary>
        /// Get or set the selected aspect ratio index in the dropdown
        /// Note: the dropdown is not physically synced
        /// </summary>
        public int SelectedIndex
        {
            set
            {
                SetProperty(ref _selectedIndex, value, () => SelectedIndex);
            }
            get => _selectedIndex;
        }

        /// <summary>
        /// Launches the custom aspect ratio dialog to let user type in custom width and height
        /// </summary>
        public void CreateCustomAspectRatio()
        {
            if (Presentation == null)
                return;

            // Start the dialog from the current presentation ratio. Width and height are rounded
            // to int by Convert.ToInt32.
            var cr = Presentation.AspectRatio.Clone();

            var vm = new CustomAspectRatioViewModel(CanAddCustomRatio)
            {
                AspectRatioWidth = Convert.ToInt32(cr.Width),
                AspectRatioHeight = Convert.ToInt32(cr.Height)
            };

            Internal.Framework.DialogManager.ShowDialog(vm);

            if (vm.DialogResult != true)
            {
                // in case Add Custom dialog was cancelled, set the dropdown back to match the Presentation aspect ratio
                if (SelectedAspectRatio?.IsAddCustomButton == true)
                {
                    // Uses the loose ratio match, because the exact ratio may not be listed.
                    // Without this, the Add Custom item would stay selected.
                    SelectedIndex = FindAspectRatio(Presentation.AspectRatio, true, AspectRatioOptions);
                }
                return;
            }

            var width = vm.AspectRatioWidth;
            var height = vm.AspectRatioHeight;

            var newAR = new AspectRatio(width, height, AspectRatio.AspectRatioItemType.CustomValue);

            var customRatios = LoadCustomAspectRatios();
            customRatios.Insert(0, newAR);

            // keep only 3 custom ratios
            while (customRatios.Count > 3)
            {
                customRatios.RemoveAt(customRatios.Count - 1);
            }

            if (CommitOnSelectionChanged)
            {
                // The history is saved before the operation runs. It is not rolled back if the
                // operation fails.
                SaveCustomAspectRatios(customRatios);

                SelectedIndex = FindAspectRatio(Presentation.AspectRatio, false, AspectRatioOptions);

                var op = new ChangeAspectRatioOperation(
                        PresentationRes.UpdateAspectRatio,
                        Presentation.URI,
                        Presentation.PageGraphicsMap.URI,
                        Presentation.AspectRatio.Clone(),
                        newAR.Clone(), Presentation.ShortSide);

                // The operation is started without waiting. The dropdown is refreshed later by the
                // aspect ratio changed event, which calls UpdateOptions.
                Util.NonAwaitCall(() => PresentationsModule.ActiveOperationManager.DoAsync(op));
            }
            else
            {
                AppendSelectedCustomAspectRatio(newAR);
            }
        }

        /// <summary>
        /// Commit the selected aspect ratio to the presentation if it differs
        /// Note: the selected aspect ratio is not being saved in the custom aspect ratio history till committed
        /// </summary>
        /// <param name="commit">Pass true to commit, otherwise simply return if the selection is different</param>
        /// <returns></returns>
        public bool TryCommitChange(bool commit = false)
        {
            if (Presentation == null)
                return false;

            var selAR = SelectedAspectRatio;
            if (selAR?.IsValid != true || !selAR.IsAspectValue)
                return false;

            var preAR = Presentation.AspectRatio;
            if (preAR?.IsValid != true)
                return false;

            if (!commit)
                return !selAR.IsEqual(preAR);

            if (!selAR.IsEqual(preAR))
            {
                // only save to history for each commitment
                var customRatios = LoadCustomAspectRatios();
                var customARs = customRatios.ToDictionary(item => item.Key);
                if (!customARs.ContainsKey(selAR.Key))
                {
                    customRatios.Insert(0, selAR);
                    SaveCustomAspectRatios(customRatios);
                }

                var op = new ChangeAspectRatioOperation(
                        PresentationRes.UpdateAspectRatio,
                        Presentation.URI,
                        Presentation.PageGraphicsMap.URI,
                        preAR.Clone(),
                        selAR.Clone(), Presentation.ShortSide);

                Util.NonAwaitCall(() => PresentationsModule.ActiveOperationManager.DoAsync(op));
                return true;
            }

            return false;
        }

        #endregion
    }
}
