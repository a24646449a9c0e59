/*
 * Holds one parcel type row (class id, name and an administrative-boundary flag kept as text) and
 * tracks whether its name differs from the one it was created with. The constructor records the
 * starting name as both current and original, and HasEdits starts false. Only the Name setter
 * changes that flag; HasEdits has no setter.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Internal.Catalog.Geodatabase.ParcelDataset
{
    internal class ParcelTypePropertiesModel : ViewModelBase
    {
        private string _classId;
        private string _name;
        private string _originalName;
        private string _isAdministrativeBoundary;
        private bool _hasEdits;

        public string ClassId
        {
            get
            {
                return _classId;
            }
            set
            {
                SetProperty(ref _classId, value, () => this.ClassId);
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Both comparisons ignore case in the current culture, so renaming "Lots" to
                // "LOTS" is no edit, and renaming "Lots" to "Tax" and then to "lots" clears
                // HasEdits.
                if (!_name.Equals(value, StringComparison.CurrentCultureIgnoreCase))
                {
                    // HasEdits is updated before SetProperty, so a listener that reads it on the
                    // Name change sees the new state; HasEdits raises no change notice of its own.
                    _hasEdits = !_originalName.Equals(value, StringComparison.CurrentCultureIgnoreCase);
                    SetProperty(ref _name, value, () => this.Name);
                }
            }
        }
        public string IsAdministrativeBoundary
        {
            get
            {
                return _isAdministrativeBoundary;
            }
            set
            {
                SetProperty(ref _isAdministrativeBoundary, value, () => this.IsAdministrativeBoundary);
            }
        }
        public bool HasEdits
        {
            get
            {
                return _hasEdits;
            }
        }

        public ParcelTypePropertiesModel(string classId, string name, string isAdministrativeBoundary)
        {
            _classId = classId;
            _name = name;
            _originalName = name;
            _isAdministrativeBoundary = isAdministrativeBoundary;
            _hasEdits = false;
        }
    }
}
