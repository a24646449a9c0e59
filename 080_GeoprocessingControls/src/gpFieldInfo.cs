/*
 * Edits a field-info value string made of entries separated by semicolons, each shaped like "name
 * 'newName' VISIBLE|HIDDEN RATIO|NONE". setValueRaw parses the string into FieldInfo view models
 * and subscribes to their changes, which mark the control dirty. When focus is lost after an edit,
 * the items are serialized back into Value. The check commands copy the clicked item's flag to
 * every selected item in the list box.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using Geoprocessing.Controls.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace Geoprocessing.Controls
{
    [gpControlAttribute("component/gpFieldInfo.xaml")]
    internal class gpFieldInfo : ValueControlBase
    {
        /// <summary>
        /// _items is rebuilt wholesale by setValueRaw. _dirty is set by any item property change
        /// and cleared on every setValueRaw call.
        /// </summary>
        private List<FieldInfo> _items = new List<FieldInfo>();
        private bool _dirty;

        public class FieldInfo : ViewModelBase
        {
            private bool _usePolicy;
            private string _name = string.Empty;
            private string _newName = string.Empty;
            private bool _isVisible = true;

            /// <summary>
            /// Visible is true only for the exact token "VISIBLE". The ratio policy is true for any
            /// token other than "NONE", so "RATIO" and an empty token both give true.
            /// </summary>
            public FieldInfo(string fieldName, string newFieldName, string visible, string usePolicy, gpFieldInfo host)
            {
                _name = fieldName;
                _newName = newFieldName;
                _isVisible = visible == "VISIBLE";
                _usePolicy = usePolicy != "NONE";
            }
            public string FieldName
            {
                get
                {
                    return _name;
                }
                set
                {
                    SetProperty(ref _name, value, () => FieldName);
                }
            }
            public string NewFieldName
            {
                get
                {
                    return _newName;
                }
                set
                {
                    SetProperty(ref _newName, value, () => NewFieldName);
                }
            }
            public bool Visible
            {
                get
                {
                    return _isVisible;
                }
                set
                {
                    SetProperty(ref _isVisible, value, () => Visible);
                }
            }
            public bool UseRatioPolicy
            {
                get
                {
                    return _usePolicy;
                }
                set
                {
                    SetProperty(ref _usePolicy, value, () => UseRatioPolicy);
                }
            }

            public string FieldNameTooltip
            {
                get => string.Format(Resources.gpFieldInfo_Name_Tooltip, _name, _newName);
            }

            /// <summary>
            /// Produces the same token layout that setValueRaw parses and always quotes the new
            /// name. For example, name A, new name "B C", visible and ratio give "A 'B C' VISIBLE
            /// RATIO".
            /// </summary>
            public override string ToString()
            {
                return $"{_name} '{_newName}' {(_isVisible ? "VISIBLE" : "HIDDEN")} {(_usePolicy ? "RATIO" : "NONE")}";
            }
        }

        /// <summary>
        /// Get a readonly list of the fields and their field properties
        /// </summary>
        public IReadOnlyList<FieldInfo> Items
        {
            get
            {
                return _items;
            }
        }

        /// <summary>
        /// The command is enabled only while items exist, and it sets the value to an empty string.
        /// </summary>
        public ICommand OnReset => new RelayCommand(() => Value = "", () => _items.Count > 0, true, true);

        /// <summary>
        /// The parameter is expected to be an object array holding the ListBox and then the clicked
        /// FieldInfo. Anything else is ignored.
        /// </summary>
        public ICommand OnRatioCheck => new RelayCommand(o => commandCheck(o as object[], true), () => true, true, true);
        public ICommand OnVisibleCheck => new RelayCommand(o => commandCheck(o as object[], false), () => true, true, true);
        private void commandCheck(object[] o, bool bUseRatioPolicy)
        {
            var listbox = o[0] as System.Windows.Controls.ListBox;
            var item = o[1] as FieldInfo;
            if (listbox == null || item == null) return;

            // The flag is propagated only when the clicked item belongs to the selection, and the
            // clicked item's value is copied to each selected item. The Sum call forces the
            // otherwise lazy Select to run.
            if (listbox.SelectedItems.IndexOf(item) >= 0)
            {
                if (bUseRatioPolicy)
                {
                    listbox.SelectedItems
                        .OfType<FieldInfo>()
                        .Select((it) => it.UseRatioPolicy = item.UseRatioPolicy)
                        .Sum((it) => 1);
                }
                else
                {
                    listbox.SelectedItems
                        .OfType<FieldInfo>()
                        .Select((it) => it.Visible = item.Visible)
                        .Sum((it) => 1);
                }
            }
        }

        public override void setValueRaw(string val)
        {
            // Dirtiness is cleared even when the value is unchanged. An identical value returns
            // before the items are rebuilt, so pending item edits are kept.
            _dirty = false;
            if (val == Value)
                return;

            base.setValueRaw(val);
            if (string.IsNullOrEmpty(val))
            {
                _items = new List<FieldInfo>();
            }
            else
            {
                _items = val
                    .Split(';')
                    .Select((it) =>
                    {
                        var bits = new string[4] { string.Empty, string.Empty, string.Empty, string.Empty };
                        // A quoted new name may hold any number of spaces, so it spans everything
                        // between the quotes, for example "A 'B C' VISIBLE NONE".
                        if (it.Contains('\''))
                        {
                            int first = it.IndexOf('\'');
                            int last = it.LastIndexOf('\'');
                            // The first and last quote bound the new name, and the first two
                            // tokens after the last quote give the visibility and the policy.
                            var rest = it.Substring(last + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            bits[0] = it.Substring(0, first).Trim();
                            bits[1] = it.Substring(first + 1, last - first - 1);
                            bits[2] = rest[0];
                            bits[3] = rest[1];
                        }
                        else
                        {
                            // An unquoted entry is split on each single space into name, new name,
                            // visibility and policy, for example "A B VISIBLE NONE".
                            bits = it.Split(' ');
                        }

                        var fi = new FieldInfo(fieldName: bits[0], newFieldName: bits[1], visible: bits[2], usePolicy: bits[3], this);
                        // The subscription lets any edit to an item mark the control dirty.
                        fi.PropertyChanged += FieldInfo_Changed;
                        return fi;
                    })
                    .ToList();
            }
            notify(() => Items);
        }

        private void FieldInfo_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _dirty = true;
        }

        protected override void OnFocus(bool bActive)
        {
            base.OnFocus(bActive);
            // Commits only when focus is lost and an edit is pending, joining each item's ToString
            // with ';'.
            if (!bActive && _dirty)
            {
                Value = string.Join(";", _items.Select((it) => it.ToString()));
            }
        }
    }
}
