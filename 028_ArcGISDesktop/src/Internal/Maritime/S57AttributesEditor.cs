/*
 * Shows the S-57 attributes of the inspector's object in a flat grid, writes edits through the
 * inspector, and remembers which attribute groups are expanded in user settings. The constructor
 * parses the stored string of group@bool entries separated by '!' into a dictionary, and that
 * dictionary is passed to the grid on every load. The expand and collapse commands update one
 * group, or every known group when Ctrl is held, then rewrite and save the string. Changes are
 * persisted only while ExpanderMouseOrKeyPressed is set, and the method clears it after each save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Maritime.S100;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Internal.Maritime
{
    internal class S57AttributesEditor : PropertyChangedBase, IMaritimeEditor
    {
        private Inspector _inspector;

        public FlatAttributesCollectionRO S57AttributeRows => _attributesGridVM.AttributeRows;
        private S57AttributesGridVM _attributesGridVM = new S57AttributesGridVM();
        public MapMember CurrentMapMember { get; set; }
        public IEnumerable<long> CurrentOids { get; set; } = new List<long>();
        private string _errorLoadingEditor = "";
        private bool _editorFailedToLoad;
        private S57Object _s57Object;
        private bool _isS57Object;
        /// <summary>
        /// Keys are group names, values are their expanded state; only groups read from settings or
        /// set by the user are present.
        /// </summary>
        private Dictionary<string, bool> _attributeGroupToExpandedState = new Dictionary<string, bool>();
        /// <summary>
        /// Set by the view when the user presses an expander; it lets only user-driven expansion
        /// changes reach the settings.
        /// </summary>
        public bool ExpanderMouseOrKeyPressed = false;

        public S57AttributesEditor()
        {
            // Load the cached attribute group expansion
            var attributeGroupsExpandedState = Properties.Settings.Default.AttributeGroupsExpandedState;
            if (attributeGroupsExpandedState != null && attributeGroupsExpandedState.Length > 0)
            {
                // For example, "Buoy@True!Light@False" gives Buoy expanded and Light collapsed;
                // entries without exactly one '@' are skipped, and a repeated group name keeps its
                // last value.
                var attributeGroups = attributeGroupsExpandedState.Split('!');
                foreach (var attributeGroup in attributeGroups)
                {
                    var values = attributeGroup.Split('@');
                    var groupName = values[0];
                    var expanded = true;
                    // TryParse replaces the initial true with false when parsing fails, so
                    // "Buoy@yes" stores false.
                    Boolean.TryParse(values.Length > 1 ? values[1] : null, out expanded);
                    if (values.Length == 2)
                    {
                        _attributeGroupToExpandedState[groupName] = expanded;
                    }
                }
            }
        }

        public string Title => "S-57 Attributes Editor";

        public Inspector Inspector
        {
            get { return _inspector; }
            set { SetProperty(ref _inspector, value); }
        }

        public bool Applies(MapMember mapMember)
        {
            return true;
        }

        public Task ApplyAsync()
        {
            return ApplyChangesAsync();
        }

        public Task CancelAsync()
        {
            return QueuedTask.Run(() =>
            {
                // After cancelling, each row recomputes its error against the restored values.
                CancelChanges();
                foreach (var attrVm in _attributesGridVM.AttributeRows)
                    attrVm.RefreshError();
            });
        }

        public Task LoadAttributesOrTemplateAsync(MapMember mapMember, IEnumerable<long> oids, bool isTemplate)
        {
            return QueuedTask.Run(async () =>
            {
                try
                {
                    var attributes = await GdbDataSource.GetS57AttributesModelAsync(_inspector);
                    // A null model marks the load as failed but keeps whatever error message was
                    // last set.
                    if (attributes != null)
                    {
                        // The template flag and the saved expansion states go to the grid along
                        // with the attributes.
                        _attributesGridVM.Load(attributes, isTemplate, _attributeGroupToExpandedState);
                        S57Object = attributes.S57Object;
                        CurrentMapMember = mapMember;
                        CurrentOids = oids;

                        ErrorLoadingS57Editor = "";
                        S57EditorFailedToLoad = false;
                        return;
                    }

                    S57EditorFailedToLoad = true;
                }
                catch (Exception ex)
                {
                    ErrorLoadingS57Editor = ex.Message;
                    S57EditorFailedToLoad = true;
                }
            });
        }

        public bool S57EditorFailedToLoad
        {
            get { return _editorFailedToLoad; }
            set { SetProperty(ref _editorFailedToLoad, value); }
        }

        public string ErrorLoadingS57Editor
        {
            get { return _errorLoadingEditor; }
            set { SetProperty(ref _errorLoadingEditor, value); }
        }
        
        /// <summary>
        /// Dirtiness is read from the inspector here, and it is false while no inspector is set.
        /// </summary>
        public bool IsDirty => _inspector?.IsDirty ?? false;

        public bool IsValid => true;

        public S57Object S57Object
        {
            get { return _s57Object; }
            set
            {
                SetProperty(ref _s57Object, value);
                // A non-null S-57 object is what marks the current object as S-57.
                IsS57Object = value != null;
            }
        }

        public bool IsS57Object
        {
            get { return _isS57Object; }
            set
            {
                SetProperty(ref _isS57Object, value);
            }
        }

        private async Task ApplyChangesAsync()
        {
            // The write happens only when the inspector has pending changes, and it is not wrapped
            // in a queued task here.
            if (_inspector.IsDirty)
            {
                await GdbDataSource.UpdateMaritimeAttributes(_inspector);
            }
        }

        private void CancelChanges()
        {
            _inspector.Cancel();
        }

        private void SetAttributeGroupExpansion(string groupName, bool expanded)
        {
            // Also reached while attributes are populated, which must not overwrite the saved
            // states.
            if (!ExpanderMouseOrKeyPressed) return; // Only go through here if they pressed the expander (this runs when the
                                                    // attributes are populated as well) 
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) 
            {
                // This applies the expand or collapse action to all categories consistantly
                foreach (var key in _attributeGroupToExpandedState.Keys)
                {
                    // With Ctrl held, only groups already in the dictionary are updated; a group
                    // not yet stored, including the clicked one, is not added.
                    _attributeGroupToExpandedState[key] = expanded;
                }

                // Every row's bound flag is updated so the visible groups match the new state at
                // once.
                foreach (var attr in S57AttributeRows)
                {
                    // Change the bound attribute so the current properties show the update state
                    attr.IsAttributeGroupExpanded = expanded;
                }
            }
            else
            {
                _attributeGroupToExpandedState[groupName] = expanded;
            }

            // Store the user's settings
            var combinedAttributeExpansionStates = string.Join("!", _attributeGroupToExpandedState.Select(x=>$"{x.Key}@{x.Value}"));

            Properties.Settings.Default.AttributeGroupsExpandedState = combinedAttributeExpansionStates;

            // Persists the user settings so the states survive to the next editor instance.
            Properties.Settings.Default.Save();

            ExpanderMouseOrKeyPressed = false;
        }

        private RelayCommand _attrGroupExpandCommand;
        public ICommand AttrGroupExpandCommand => _attrGroupExpandCommand ?? (
            _attrGroupExpandCommand = new RelayCommand(
                (arg) => ExpandAttributeGroup(arg),
                () => true
            ));
        private void ExpandAttributeGroup(object arg)
        {
            // The command parameter must be the group name string.
            var attrGroupName = (string)arg;
            SetAttributeGroupExpansion(attrGroupName, true);
        }

        private RelayCommand _attrGroupCollapseCommand;
        public ICommand AttrGroupCollapseCommand => _attrGroupCollapseCommand ?? (
            _attrGroupCollapseCommand = new RelayCommand(
                (arg) => CollapseAttributeGroup(arg),
                () => true
            ));
        private void CollapseAttributeGroup(object arg)
        {
            var attrGroupName = (string)arg;
            SetAttributeGroupExpansion(attrGroupName, false);
        }
    }
}
