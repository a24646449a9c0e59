/*
 * Builds read-only lists of observable dynamic class items from a value-to-class map and keeps
 * validity and the dirty flag in step with later edits. Each item shares one select-hovered-class
 * command and sends its property changes to OnSettingsChanged, which also handles filter and
 * transition color changes. The rule for validity depends on the selected filter method.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
    /// <summary>
    /// View model for <see cref="ClassConfiguration"/>
    /// </summary>
    internal partial class ClassConfigurationViewModel : ChangeDetectionContentsProviderBase
    {
        private ReadOnlyCollection<object> CreateClassesList(Dictionary<int, Tuple<string, int, int>> v2cMap, bool isFromClass = true)
        {
            // A null map gives a null list, not an empty one.
            if (v2cMap == null)
                return null;

            // create Select Hovered Class Cmd if missing
            if (Settings.SelectHoveredClassCmd == null)
                Settings.SelectHoveredClassCmd = new RelayCommand(selectedClassObj => OnSelectHoveredClassOnly(selectedClassObj), () => true, true, true);

            var classList = new List<object>();
            foreach (var kvp in v2cMap)
            {
                // Item3 of each tuple is not copied, and every item starts checked.
                dynamic item = new ObservableDynamicObject();
                item.Value = kvp.Key;
                item.ClassName = kvp.Value.Item1;
                item.ClassColor = kvp.Value.Item2;
                item.IsChecked = true;
                item.IsFromClass = isFromClass;
                item.SelectHoveredClassCmd = Settings.SelectHoveredClassCmd;
                ((INotifyPropertyChanged)item).PropertyChanged += OnSettingsChanged;
                classList.Add(item);
            }

            return classList.AsReadOnly();
        }

        private void OnSettingsChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_ignorePropChange)
                return;

            // Changes to any other property, such as ClassName, neither revalidate nor mark the
            // model dirty.
            if (e.PropertyName != "SelectedFilterMethod" &&
                e.PropertyName != "SelectedTransitionColorMethod" && e.PropertyName != "IsChecked")
                return;

            if (e.PropertyName == "SelectedFilterMethod")
            {
                // The assignment stores whether filter method 2 is chosen, and only in that case
                // are all To classes unchecked.
                if (Settings.IsComparingUnchangedPixels = Settings.SelectedFilterMethod == 2)
                    ToggleClassesState(Settings.ToClasses, false);
            }

            EnsureIsValid();
            IsDirty = true;
        }

        private void EnsureIsValid()
        {
            // Filter method 2 needs at least one checked From class and one checked To class,
            // while other methods need only a From class. A null list makes the comparison false,
            // so the model becomes invalid.
            IsValid = Settings.SelectedFilterMethod != 2 ?
                (GetSelectedFromClasses()?.Count > 0) :
                (GetSelectedFromClasses()?.Count > 0 && GetSelectedToClasses()?.Count > 0);
        }
    }
}
