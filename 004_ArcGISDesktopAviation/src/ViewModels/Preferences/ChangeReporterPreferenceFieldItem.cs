/*
 * Keeps the parent view model's field list for the selected table in step with this item's
 * checkbox. The constructor subscribes to the item's own PropertyChanged, and each IsChecked
 * change adds Name to, or removes it from, TableFieldsPairs[SelectedTable].
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.Aviation.ViewModels.Preferences
{
    internal sealed class ChangeReporterPreferenceFieldItem: SelectableItem
    {
        private ChangeReporterVM _parentVM;

        public ChangeReporterPreferenceFieldItem(ChangeReporterVM parent)
        {
            _parentVM = parent;
            PropertyChanged += ChangeReporterPreferenceFieldItem_PropertyChanged;
        }

        private void ChangeReporterPreferenceFieldItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName == "IsChecked")
            {
                if(IsChecked)
                {
                    // The Contains check keeps a field name from being listed twice when IsChecked
                    // is set true again.
                    if (!_parentVM.TableFieldsPairs[_parentVM.SelectedTable].Contains(Name))
                    {
                         _parentVM.TableFieldsPairs[_parentVM.SelectedTable].Add(Name);
                    }
                }
                else
                {
                    // While Resetting is true, unchecking leaves the name in the table's list.
                    if(Resetting)
                    {
                        return;
                    }

                    _parentVM.TableFieldsPairs[_parentVM.SelectedTable].Remove(Name);
                }
            }
        }
    }
}
