using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
    /// <summary>
    /// this class is used to track whether a property has been set and by a user
    /// call NotifyPropertyChanged in your property get or set methods
    /// implement ExcludedPropertyNames to choose which properties shouldn't be checked for this condition
    /// </summary>
    class DirtySelectEditBase : PropertyChangedBase
    {
        public DirtySelectEditBase()
        {
        }

        protected override void NotifyPropertyChanged([CallerMemberName] string name = "")
        {
            // Changes to these bookkeeping properties, or to excluded names, notify without making
            // the object dirty.
            if (String.Compare(name, "IsDirty",StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    String.Compare(name, "IsEditing", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    String.Compare(name, "IsSelected", StringComparison.InvariantCultureIgnoreCase) == 0 ||
                    ExcludedPropertyNames?.Contains(name) == true)
            {
                base.NotifyPropertyChanged(name);
                return;
            }
            // IsDirty change is raised only on the clean-to-dirty transition, not on every later
            // property change.
            var bIsUnDirty = !_isDirty;
            SomeIncludedPropertyHasBeenSet = true;
            // Writes the field directly, which avoids recursing through the IsDirty setter.
            _isDirty = true;
            base.NotifyPropertyChanged(name);
            if (bIsUnDirty)
                base.NotifyPropertyChanged(nameof(IsDirty));
        }

        /// <summary>
        /// properties here will not be included in the IsDirty check
        /// </summary>
        protected virtual IList ExcludedPropertyNames { get; }

        /// <summary>
        /// this becomes true once an <see cref="IsEditing"/> property is set back to false, and never becomes false again
        /// </summary>
        [JsonIgnore]
        public bool HasBeenEdited { get; private set; } = false;

        /// <summary>
        /// editing begun at true
        /// editing ended at false
        /// </summary>
        private bool _isEditing;
        [JsonIgnore]
        public bool IsEditing
        {
            get { return _isEditing; }
            set
            {
                // HasBeenEdited is set only when editing ends, that is on a change to false.
                if (SetProperty(ref _isEditing, value) && !value)
                    HasBeenEdited = true;
            }
        }

        /// <summary>
        /// marks whether this item is selected
        /// </summary>
        private bool _isSelected;
        [JsonIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                SetProperty(ref _isSelected, value);
            }
        }


        /// <summary>
        /// this is set to true when any included properties are set
        /// </summary>
        private bool _isDirty;
        [JsonIgnore]
        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                SetProperty(ref _isDirty, value);
            }
        }

        /// <summary>
        /// get whether some included property has been set, for cases where only a couple properties are expected to be set at a time
        /// </summary>
        [JsonIgnore]
        public bool SomeIncludedPropertyHasBeenSet { get; private set; } = false;
    }
}
