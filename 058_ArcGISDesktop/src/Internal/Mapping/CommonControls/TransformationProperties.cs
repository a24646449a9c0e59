/*
 * View models for picking datum transformations between a map's layers and its target coordinate
 * systems. TransformationPickerProperties holds the map path, the target horizontal and vertical
 * ids and WKT, and a list of CoordinateSystemWithTransform rows. Edits to that list set IsModified
 * only after IsInitialized is true, so callers fill the list first and then set IsInitialized.
 * Each row pairs an XY and a Z coordinate system with its candidate Transform entries and a
 * selected one. Changing the selection recomputes the row's error text and its visibility through
 * UpdateTransformationError.
 */
using System;
using System.Linq;
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Core.Geometry;
using System.Collections.ObjectModel;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Map;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.CommonControls
{
    public class TransformationPickerProperties : ViewModelBase
    {
        /// <summary>
        /// Assigned only by the two-argument constructor, so it stays null when the object is built
        /// from a map path alone.
        /// </summary>
        public readonly CIMMap CimMapDefinition;

        private BindingList<CoordinateSystemWithTransform> _coordinateSystemsWithTransform = new BindingList<CoordinateSystemWithTransform>();
        private bool _isInitialized;
        private bool _isModified;
        private string _mapPath = string.Empty;
        private int _targetWkid;
        private string _targetWkt = string.Empty;
        private int _targetVcsWkid;
        private string _targetVcsWkt = string.Empty;

        public TransformationPickerProperties(string mapPath)
        {
            MapPath = mapPath;
            _coordinateSystemsWithTransform = new BindingList<CoordinateSystemWithTransform>();
            // BindingList raises ListChanged for adds, removes and resets, and also for property
            // changes of items that implement INotifyPropertyChanged. The list is never replaced
            // after this point, so this one subscription lasts for the object's lifetime.
            _coordinateSystemsWithTransform.ListChanged += _coordinateSystemsWithTransform_ListChanged;
        }

        void _coordinateSystemsWithTransform_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Changes made while the list is being loaded, before IsInitialized is set, are
            // ignored, so initial population does not mark the picker as modified.
            if (!IsInitialized)
                return;
            // Only ever set to true here; returning it to false is left to whoever owns the
            // picker.
            IsModified = true;
        }

        /// <summary>
        /// Chains to the one-argument constructor first, so the list and its change handler exist
        /// before the map definition is stored.
        /// </summary>
        public TransformationPickerProperties(string mapPath, CIMMap cimMapDefinition)
            : this(mapPath)
        {
            CimMapDefinition = cimMapDefinition;
        }


        public BindingList<CoordinateSystemWithTransform> CoordinateSystemsWithTransform {
            get { return _coordinateSystemsWithTransform; }
        }

        public string MapPath
        {
            get { return _mapPath; }
            set { SetProperty(ref _mapPath, value, () => MapPath); }
        }

        public bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
            set
            {
                SetProperty(ref _isInitialized, value, () => IsInitialized);
            }
        }

        public bool IsModified{
            get
            {
                return _isModified;
            }
            set
            {
                SetProperty(ref _isModified, value, () => IsModified);
            }
        }

        /// <summary>
        /// Defaults to 0, with TargetWkt empty, until a caller assigns the horizontal target.
        /// </summary>
        public int TargetWkid
        {
            get 
            {
                return _targetWkid;
            }
            set 
            {
                SetProperty(ref _targetWkid, value, () => TargetWkid);
            }
        }

        public string TargetWkt
        {
            get { return _targetWkt; }
            set { SetProperty(ref _targetWkt, value, () => TargetWkt); }
        }
        /// <summary>
        /// Vertical counterpart of TargetWkid, with the same defaults of 0 and an empty string.
        /// </summary>
        public int TargetVcsWkid
        {
            get
            {
                return _targetVcsWkid;
            }
            set
            {
                SetProperty(ref _targetVcsWkid, value, () => TargetVcsWkid);
            }
        }

        public string TargetVcsWkt
        {
            get { return _targetVcsWkt; }
            set { SetProperty(ref _targetVcsWkt, value, () => TargetVcsWkt); }
        }
    }
    /// <summary>
    /// Immutable description of one datum transformation option: every field is set only by the
    /// constructor and exposed through a getter.
    /// </summary>
    public class Transform
    {
        private string _name;
        private string _datumTransformationXml;
        private bool _isHVDatumTransformation;
        private string _error;
        /// <summary>
        /// Error defaults to null; a non-empty value makes UpdateTransformationError show it once
        /// this entry is selected.
        /// </summary>
        public Transform(string name, string datumTransformationXml, bool isHVDatumTransformation, string error = null)
        {
            _name = name;
            _datumTransformationXml = datumTransformationXml;
            _isHVDatumTransformation = isHVDatumTransformation;
            _error = error;
        }

        public string Name
        {
            get { return _name; }
        }
        public string DatumTransformationXml
        {
            get { return _datumTransformationXml; }
        }

        public bool IsHVDatumTransformation
        {
            get { return _isHVDatumTransformation; }
        }
        public string Error
        {
            get { return _error; }
        }

        // localized None string
        public static Transform NONE = new Transform(LocalResources.CommonControls.None, string.Empty, false, null);
    }

    public class CoordinateSystemWithTransform : ViewModelBase, IEquatable<CoordinateSystemWithTransform>
    {
        private Views.PropertyPages.Map.CoordinateSystem _xyCoordinateSystem;
        private Views.PropertyPages.Map.CoordinateSystem _zCoordinateSystem;
        private ObservableCollection<Transform> _availableTransformations;
        private Transform _selectedTransformation;
        private bool _isDatumTransformsEnabled;
        private Visibility _transformationErrorVisibility = Visibility.Collapsed;
        private string _transformationError;
        private bool _isTransformRequired;

        public CoordinateSystemWithTransform()
        {
            AvailableTransformations = new ObservableCollection<Transform>();
        }

        /// <summary>
        /// Equality looks only at the XY and Z coordinate systems, so rows with different
        /// transformation lists, selections or flags still compare equal.
        /// </summary>
        public bool Equals(CoordinateSystemWithTransform other)
        {
            if (other == null)
                return false;

            // Each side matches when both references are the same (including both null) or when
            // the left value's Equals accepts the right. For example, XY equal and Z null on both
            // sides gives true, while Z null on one side only gives false.
            return (XYCoordinateSystem == other.XYCoordinateSystem || (XYCoordinateSystem != null && XYCoordinateSystem.Equals(other.XYCoordinateSystem))) && (ZCoordinateSystem == other.ZCoordinateSystem || (ZCoordinateSystem != null && ZCoordinateSystem.Equals(other.ZCoordinateSystem)));
        }
        /// <summary>
        /// Errors are checked in priority order: a missing required transformation wins and returns
        /// early, then the selected entry's own error, and otherwise the error is hidden and
        /// cleared.
        /// </summary>
        internal void UpdateTransformationError()
        {
            if (IsTransformRequired)
            {
                //When transformation is required, check the available transformation count.
                //If it's less than 2 (empty + transformation actually needed to be displayed) its means:
                //1. Transformation not found, or needed transformation is not actually present on the customer machine
                //2. This is data pointing with appropriate transformation not found (ArcGISData transformations are now separated and only installed with ArcGIS Pro)
                if (AvailableTransformations.Count < 2)
                {
                    TransformationErrorVisibility = Visibility.Visible;
                    TransformationError = LocalResources.ExceptionAndWarningRes.TransformationNotFound;
                    return;
                }
            }

            if ((SelectedTransformation != null) && (!string.IsNullOrEmpty(SelectedTransformation.Error)))
            {
                // The entry's error and the install hint are shown on two lines.
                TransformationError = string.Format("{0}\n{1}", SelectedTransformation.Error, LocalResources.ExceptionAndWarningRes.InstallProCoordinateSystemData);
                TransformationErrorVisibility = Visibility.Visible;
            }
            else
            {
                TransformationErrorVisibility = Visibility.Collapsed;
                TransformationError = null;
            }            
        }

        public Views.PropertyPages.Map.CoordinateSystem XYCoordinateSystem
        {
            get { return _xyCoordinateSystem; }
            set { SetProperty(ref _xyCoordinateSystem, value, () => XYCoordinateSystem); }
        }

        public Views.PropertyPages.Map.CoordinateSystem ZCoordinateSystem
        {
            get { return _zCoordinateSystem; }
            set { SetProperty(ref _zCoordinateSystem, value, () => ZCoordinateSystem); }
        }

        public ObservableCollection<Transform> AvailableTransformations
        {
            get { return _availableTransformations; }
            // The setter is private and only the constructor assigns it, so bindings keep pointing
            // at the same collection. Changing its contents does not rerun
            // UpdateTransformationError, so callers must call it after filling the list.
            private set { SetProperty(ref _availableTransformations, value, () => AvailableTransformations); }
        }

        public Transform SelectedTransformation
        {
            get { return _selectedTransformation; }
            set
            {
                // The error is recomputed only when SetProperty returns true; assigning the value
                // that is already selected does nothing more.
                if (SetProperty(ref _selectedTransformation, value, () => SelectedTransformation))
                {
                    UpdateTransformationError();
                }
            }
        }

        public bool IsDatumTransformsEnabled
        {
            get { return _isDatumTransformsEnabled; }
            set { SetProperty(ref _isDatumTransformsEnabled, value, () => IsDatumTransformsEnabled); }
        }

        public Visibility TransformationErrorVisibility
        {
            get { return _transformationErrorVisibility; }
            set { SetProperty(ref _transformationErrorVisibility, value, () => TransformationErrorVisibility); }
        }

        public string TransformationError
        {
            get { return _transformationError; }
            set { SetProperty(ref _transformationError, value, () => TransformationError); }
        }

        /// <summary>
        /// Setting this does not re-evaluate the error display; UpdateTransformationError has to be
        /// called afterwards.
        /// </summary>
        public bool IsTransformRequired
        {
            get { return _isTransformRequired; }
            set { SetProperty(ref _isTransformRequired, value, () => IsTransformRequired); }
        }

        public override string ToString()
        {
            // A null system or name adds nothing to the text, so an XY named "A" with no Z yields
            // "A + ".
            return _xyCoordinateSystem?.Name + " + " + _zCoordinateSystem?.Name;
        }
    }
}
