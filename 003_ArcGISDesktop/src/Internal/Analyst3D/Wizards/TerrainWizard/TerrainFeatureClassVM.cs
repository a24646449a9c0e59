/*
 * View model for one feature class chosen in the terrain wizard. It holds that class's surface
 * feature type, height source, anchor and embed options, group number and minimum/maximum pyramid
 * level bounds, and raises change notifications for the bound UI. It leans on the parent
 * TerrainWizardViewModel throughout: setters call Parent.UpdateValidation, grouping errors are
 * worked out by filtering Parent.SelectedClasses by group number, and level choices come from
 * Parent.PyramidVM. Default bounds are reapplied only while the user has not edited them, and
 * removed levels are remapped to their replacements. The GP getters turn the selected levels into
 * numbers, and IDataErrorInfo reports bounds that overlap within a group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Analyst3D.Wizards.Helpers;

namespace ArcGIS.Desktop.Internal.Analyst3D.Wizards.TerrainWizard
{
    internal class TerrainFeatureClassVM : PropertyChangedBase, IDataErrorInfo
    {
        /// <summary>
        /// Placeholder option appended to the height field list; HasHeightSource and the
        /// HeightSourceFieldName setter treat it the same as an empty name, meaning no height
        /// source.
        /// </summary>
        private const string NoneStr = @"<None>";

        private TerrainSurfaceFeatureType _selectedSurfaceFeatureType;

        private bool _isAnchor;

        private bool _shouldEmbedFeatures;

        private int? _groupNumber;

        private PyramidLevelVM _minResolutionPyramidLevelVM;

        private PyramidLevelVM _maxResolutionPyramidLevelVM;

        /// <summary>
        /// Becomes true on any assignment to either bound property; ResetToDefaultBounds clears it,
        /// and OnPyramidLevelVMsRemoved puts back its earlier value so automatic remapping does not
        /// count as a user edit.
        /// </summary>
        private bool _hasUserEditsToBounds;

        private string _heightSourceFieldName = "";
        private List<string> _fieldsToEmbed = [];

        private string _embedName = "";

        public TerrainFeatureClassVM(Item featureClassItem, GeometryType shapeType,
                                     FeatureClassFieldInfo tableFieldInfo,
                                     TerrainWizardViewModel parent)
        {
            // Shape types other than Point, Multipoint, Polyline and Polygon also fail here,
            // because the option helpers below throw ArgumentOutOfRangeException.
            if (!featureClassItem.IsFeatureClass())
                throw new ArgumentException(@"The Item is not a feature class.", nameof(featureClassItem));
            
            FeatureClassItem = featureClassItem;
            ShapeType = shapeType;
            TableFieldInfo = tableFieldInfo;
            Parent = parent;

            SurfaceFeatureTypeOptions = GetSurfaceFeatureTypeOptions(ShapeType);
            // Assigning through the property (not the field) runs its change logic when the value
            // differs from the field's default, including ResetBoundsIfNotEditedByUser, so Parent
            // and its PyramidVM must already be set and usable at this point.
            SelectedSurfaceFeatureType = GetDefaultFeatureTypeForShapeType(ShapeType);

            (HeightFieldOptions, HeightSourceFieldName) = CreateHeightFieldOptions(tableFieldInfo);
            // Only multipoint classes offer blob fields as embed candidates; every other shape
            // gets an empty list.
            EmbedFieldOptions = ShapeType == GeometryType.Multipoint ? GetBlobFields(tableFieldInfo) : [];
            // For an item named "Roads" the default embed name is "Roads_embed".
            EmbedName = featureClassItem.Name + @"_embed";
        }
        
        public Item FeatureClassItem { get; }
        public string Name => FeatureClassItem.Name;
        public GeometryType ShapeType { get; }
        internal FeatureClassFieldInfo TableFieldInfo { get; }
        public TerrainWizardViewModel Parent { get; }



        public List<string> HeightFieldOptions { get; }

        public string HeightSourceFieldName
        {
            get => _heightSourceFieldName;
            set
            {
                if (SetProperty(ref _heightSourceFieldName, value, "HeightSourceFieldName"))
                {
                    // Group validity depends on the height source, so members of this class's
                    // group are told to re-read their error state.
                    NotifyPropertyChanged(nameof(HasHeightSource));
                    RefreshGroupingErrors();

                    Parent.UpdateValidation();

                    // The pyramid reset applies only to z-tolerance pyramids, and only once a real
                    // field, not empty or the placeholder, has been chosen.
                    if (Parent.SelectedTerrainPyramidType != TerrainPyramidType.ZTolerance)
                        return;

                    if (string.IsNullOrWhiteSpace(_heightSourceFieldName) || _heightSourceFieldName == NoneStr)
                        return;

                    Parent.PyramidVM.ResetIfNotEditedByUser();
                }
            }
        }

        public bool HasHeightSource => !string.IsNullOrWhiteSpace(HeightSourceFieldName)
                                       && HeightSourceFieldName != NoneStr;


        public List<TerrainSurfaceFeatureType> SurfaceFeatureTypeOptions { get; }
        /// <summary>
        /// True for polylines (three types) and polygons (eleven types); points and multipoints
        /// have only MassPoints, so the selector is disabled.
        /// </summary>
        public bool IsSurfaceFeatureTypeSelectionEnabled => SurfaceFeatureTypeOptions.Count > 1;
        public TerrainSurfaceFeatureType SelectedSurfaceFeatureType
        {
            get => _selectedSurfaceFeatureType;
            set
            {
                if (SetProperty(ref _selectedSurfaceFeatureType, value, "SelectedSurfaceFeatureType"))
                {
                    // A mass point class is never left in a group: choosing MassPoints clears the
                    // group number, and the GroupNumber setter then notifies the former group
                    // mates.
                    if (SelectedSurfaceFeatureType == TerrainSurfaceFeatureType.MassPoints)
                        GroupNumber = null;

                    NotifyPropertyChanged(nameof(IsResolutionBoundsEditable));
                    RefreshGroupingErrors();
                    // Default bounds depend on the surface type (lines and mass points span first
                    // to last level, other types first level to none), so unedited bounds are
                    // recomputed.
                    ResetBoundsIfNotEditedByUser();
                }
            }
        }

        public bool IsAnchorOptionEnabled => ShapeType == GeometryType.Point;

        public bool IsAnchor
        {
            get => _isAnchor;
            set => SetProperty(ref _isAnchor, value, "IsAnchor");
        }

        public bool IsEmbedOptionsEnabled => false;
        public List<string> EmbedFieldOptions { get; }

        public bool ShouldEmbedFeatures
        {
            get => _shouldEmbedFeatures;
            set => SetProperty(ref _shouldEmbedFeatures, value, "ShouldEmbedFeatures");
        }

        public string EmbedName
        {
            get => _embedName;
            set => SetProperty(ref _embedName, value, "EmbedName");
        }

        /// <summary>
        /// Splits the embed UI into two modes: choosing fields when blob fields exist, and naming
        /// only when there are none.
        /// </summary>
        public bool IsFieldsToEmbedOptionEnabled => IsEmbedOptionsEnabled && EmbedFieldOptions.Count > 0;
        public bool IsEmbedOptionsEnabledWithoutEmbedFields => IsEmbedOptionsEnabled && EmbedFieldOptions.Count == 0;

        public List<string> FieldsToEmbed
        {
            get => _fieldsToEmbed;
            set => SetProperty(ref _fieldsToEmbed, value, "FieldsToEmbed");
        }

        public System.Windows.Media.ImageSource Icon
        {
            get
            {
                // The icon is looked up by a shape-specific resource name with the "16" size
                // argument; the result is null if the resource is absent or is not an ImageSource.
                var iconName = TerrainGPUtils.GetFeatureClassIconResourceName(ShapeType, "16");
                return System.Windows.Application.Current.Resources[iconName] as System.Windows.Media.ImageSource;
            }
        }

        /// <summary>
        /// Only polylines and polygons that are not mass points get editable bounds; for the rest
        /// the GP getters return the full range.
        /// </summary>
        public bool IsResolutionBoundsEditable => SelectedSurfaceFeatureType != TerrainSurfaceFeatureType.MassPoints &&
                                                       (ShapeType == GeometryType.Polyline ||
                                                        ShapeType == GeometryType.Polygon);


        /// <summary>
        /// 1-based number because that is how the GP tool expects it.
        /// </summary>
        public int? GroupNumber
        {
            get => _groupNumber;
            internal set
            {
                // The old number is captured before SetProperty overwrites it, so members of the
                // group this class just left can be notified; RefreshGroupingErrors only covers
                // the new group.
                var previousGroupNumber = _groupNumber;
                if (!SetProperty(ref _groupNumber, value, "GroupNumber"))
                    return;

                NotifyPropertyChanged(nameof(IsGrouped));
                RefreshGroupingErrors();

                if (previousGroupNumber.HasValue)
                {
                    // This class no longer matches the old number, so only the remaining members
                    // are notified; ToList takes a snapshot before the notifications run.
                    foreach (var classVM in Parent.SelectedClasses
                                 .Where(classVM => classVM.GroupNumber == previousGroupNumber).ToList())
                    {
                        classVM.NotifyPropertyChanged(nameof(HasGroupError));
                        classVM.NotifyPropertyChanged(nameof(GroupErrorDescription));
                    }
                }
            }
        }

        /// <summary>
        /// Tells nullable analysis that GroupNumber has a value whenever IsGrouped returns true.
        /// </summary>
        [MemberNotNullWhen(true, nameof(GroupNumber))]
        public bool IsGrouped => GroupNumber.HasValue;
        /// <summary>
        /// The group checked includes this class itself, since it matches its own GroupNumber.
        /// </summary>
        public bool HasGroupError => IsGrouped &&
                                     !TerrainWizardViewModel.IsValidFeatureClassGroup(Parent.SelectedClasses
                                         .Where(classVM => classVM.GroupNumber == GroupNumber).ToList());

        public string GroupErrorDescription
        {
            get
            {
                if (!IsGrouped)
                    return null;

                var sharedGroup = Parent.SelectedClasses
                    .Where(classVM => classVM.GroupNumber == GroupNumber).ToList();

                // The two checks pick the message: a type mismatch alone gives the data type
                // error, a height source problem alone gives the height source error, and both
                // together give the header error.
                var allHaveSameHeightProperly = TerrainWizardViewModel.IsGroupHeightSourceValid(sharedGroup);
                var allHaveSameType = TerrainWizardViewModel.IsGroupDataTypeValid(sharedGroup);

                if (allHaveSameHeightProperly && allHaveSameType)
                    return null;

                if (!allHaveSameType && allHaveSameHeightProperly)
                    return LocalResources.TerrainWizard.Validation_GroupDataTypeError;

                if (!allHaveSameHeightProperly && allHaveSameType)
                    return LocalResources.TerrainWizard.Validation_GroupHeightSourceError;

                return LocalResources.TerrainWizard.Validation_GroupHeaderError;
            }
        }

        /// <summary>
        /// This should be called alongside updates that affect <see cref="HasGroupError" /> or
        /// <see cref="GroupErrorDescription" />.
        /// </summary>
        private void RefreshGroupingErrors()
        {
            // An ungrouped class has no group error to refresh; when a group is cleared, the
            // GroupNumber setter notifies the former group mates.
            if (!IsGrouped)
                return;

            // Includes this class, so its own HasGroupError and GroupErrorDescription are
            // refreshed together with its group mates.
            var sharedGroup = Parent.SelectedClasses
                .Where(classVM => classVM.GroupNumber == GroupNumber).ToList();

            foreach (var classVM in sharedGroup)
            {
                classVM.NotifyPropertyChanged(nameof(HasGroupError));
                classVM.NotifyPropertyChanged(nameof(GroupErrorDescription));
            }
        }
        

        public PyramidLevelVM MinResolutionPyramidLevelVM
        {
            get => _minResolutionPyramidLevelVM;
            set
            {
                if (SetProperty(ref _minResolutionPyramidLevelVM, value, "MinResolutionPyramidLevelVM"))
                {
                    // Maximum choices start at the minimum level, so that list changes whenever
                    // the minimum changes.
                    NotifyPropertyChanged(nameof(MaxResolutionLevelOptions));
                    // Any assignment counts as a user edit, including those from
                    // ResetToDefaultBounds and OnPyramidLevelVMsRemoved, which then reset or
                    // restore the flag themselves.
                    HasUserEditsToBounds = true;
                    
                    Parent.UpdateValidation();
                }
            }
        }

        public PyramidLevelVM MaxResolutionPyramidLevelVM
        {
            get => _maxResolutionPyramidLevelVM;
            set
            {
                if (SetProperty(ref _maxResolutionPyramidLevelVM, value, "MaxResolutionPyramidLevelVM"))
                {
                    // Minimum choices end at the maximum level, so that list changes whenever the
                    // maximum changes.
                    NotifyPropertyChanged(nameof(MinResolutionLevelOptions));
                    HasUserEditsToBounds = true;
                    
                    Parent.UpdateValidation();
                }
            }
        }

        /// <summary>
        /// Range is restricted to levels that are less than or equal to <see cref="MaxResolutionPyramidLevelVM" />.
        /// </summary>
        public IEnumerable<PyramidLevelVM> MinResolutionLevelOptions =>
            UpToAndIncludingBreakLevel(Parent.PyramidVM.PyramidLevelVMs, MaxResolutionPyramidLevelVM)
                .Where(vm => !vm.IsOverview);

        /// <summary>
        /// Range is restricted to levels that are greater than or equal to <see cref="MinResolutionPyramidLevelVM" />.
        /// </summary>
        public IEnumerable<PyramidLevelVM> MaxResolutionLevelOptions =>
            FromBreakLevelToEndOfCollection(Parent.PyramidVM.PyramidLevelVMs, MinResolutionPyramidLevelVM);

        /// <summary>
        /// This should be called any time the available pyramid settings change.
        /// </summary>
        internal void NotifyPyramidOptionsChanged()
        {
            // Both lists are computed on every read from Parent.PyramidVM, so raising these
            // notifications is what makes bound controls pick up new levels.
            NotifyPropertyChanged(nameof(MinResolutionLevelOptions));
            NotifyPropertyChanged(nameof(MaxResolutionLevelOptions));
        }

        public bool HasUserEditsToBounds
        {
            get => _hasUserEditsToBounds;
            private set => SetProperty(ref _hasUserEditsToBounds, value, "HasUserEditsToBounds");
        }

        /// <summary>
        /// This should be made whenever the template is updated to automatically update the currently selected pyramids.
        /// </summary>
        internal void NotifySelectedLevelsChanged()
        {
            // Values are not changed here; the notifications only make bound controls read the
            // current selections again.
            NotifyPropertyChanged(nameof(MinResolutionPyramidLevelVM));
            NotifyPropertyChanged(nameof(MaxResolutionPyramidLevelVM));
        }

        public void ResetToDefaultBounds()
        {
            // Lines and mass points default to the first through the last level; every other type
            // (clip, erase, replace, value fill) gets the first level as minimum and no maximum.
            // With no levels, both are null.
            var pyramidLevels = Parent.PyramidVM.PyramidLevelVMs;

            (PyramidLevelVM min, PyramidLevelVM max) = SelectedSurfaceFeatureType switch
            {
                TerrainSurfaceFeatureType.MassPoints or
                TerrainSurfaceFeatureType.HardLine or
                TerrainSurfaceFeatureType.SoftLine => (pyramidLevels.FirstOrDefault(), pyramidLevels.LastOrDefault()),
                _ => (pyramidLevels.FirstOrDefault(), null)
            };

            MinResolutionPyramidLevelVM = min;
            MaxResolutionPyramidLevelVM = max;
            // Each setter above sets the flag to true, so clearing it has to come last.
            HasUserEditsToBounds = false;
        }

        /// <summary>
        /// This should be made whenever the template is updated to automatically update the currently selected pyramids
        /// if they have not been edited.
        /// </summary>
        public void ResetBoundsIfNotEditedByUser()
        {
            if (!HasUserEditsToBounds)
                ResetToDefaultBounds();
        }

        /// <summary>
        /// Maps a level that is no longer in the list to its replacement: full resolution maps to
        /// the first level, the overview to the last, and any other level to the first one with the
        /// same WindowSizeOrZTolerance, or null if none matches.
        /// </summary>
        private PyramidLevelVM TryToFindUpdatedLevel(PyramidLevelVM outdatedLevelVM)
        {
            var pyramidLevels = Parent.PyramidVM.PyramidLevelVMs;
            if (outdatedLevelVM.IsFullResolution)
                return pyramidLevels.FirstOrDefault();

            if (outdatedLevelVM.IsOverview)
                return pyramidLevels.LastOrDefault();

            return pyramidLevels.FirstOrDefault(vm =>
                vm.PyramidLevel?.WindowSizeOrZTolerance == outdatedLevelVM.PyramidLevel?.WindowSizeOrZTolerance);
        }

        internal void OnPyramidLevelVMsRemoved(IList<PyramidLevelVM> removedItems)
        {
            // The flag is saved because the setters below always set it to true; restoring it
            // afterwards keeps remapping from looking like a user edit.
            var userOverride = HasUserEditsToBounds;

            var minLevelVM = MinResolutionPyramidLevelVM;
            var maxLevelVM = MaxResolutionPyramidLevelVM;

            // A null removedItems is treated as if every level had been removed, so both selected
            // bounds are remapped.
            if (minLevelVM is not null &&
                (removedItems?.Contains(minLevelVM) ?? true))
                MinResolutionPyramidLevelVM = TryToFindUpdatedLevel(minLevelVM);

            if (maxLevelVM is not null &&
                (removedItems?.Contains(maxLevelVM) ?? true))
                MaxResolutionPyramidLevelVM = TryToFindUpdatedLevel(maxLevelVM);

            HasUserEditsToBounds = userOverride;
        }

        public double? GetMinResolutionForGPTool()
        {
            // Together with GetMaxResolutionForGPTool, a class with fixed bounds reports 0 through
            // the last pyramid level's tolerance, the whole range.
            if (!IsResolutionBoundsEditable)
            {
                return 0;
            }

            switch (MinResolutionPyramidLevelVM)
            {
                // when min level is at full res, it spans entire range
                case { IsFullResolution: true }:
                    return 0;

                // when min level is the overview, it only spans the overview
                case { IsOverview: true }:
                    return Parent.PyramidVM.PyramidLevels.Last().WindowSizeOrZTolerance;

                case not null:
                    // Uses the editable value on the level view model, not the value stored on its
                    // PyramidLevel.
                    return MinResolutionPyramidLevelVM.EditableWindowSizeOrZTolerance;

                default:
                    // No minimum level is selected, so no value is sent.
                    return null;
            }
        }

        public double? GetMaxResolutionForGPTool()
        {
            if (!IsResolutionBoundsEditable)
                return Parent.PyramidVM.PyramidLevels.Last().WindowSizeOrZTolerance;

            switch (MaxResolutionPyramidLevelVM)
            {
                // when max level is at full res, it only spans full res
                case { IsFullResolution: true }:
                    return 0;

                // when max level is the overview, it spans the range to overview
                case { IsOverview: true }:
                    return Parent.PyramidVM.PyramidLevels.Last().WindowSizeOrZTolerance;

                case not null:
                    return MaxResolutionPyramidLevelVM.EditableWindowSizeOrZTolerance;

                default:
                    // No maximum level is selected, so no value is sent.
                    return null;
            }
        }

        /// <summary>
        /// This is the inner logic for the "MinResolutionLevelOptions" getter.
        /// </summary>
        private static IEnumerable<PyramidLevelVM> UpToAndIncludingBreakLevel(IList<PyramidLevelVM> source,
                                                                              PyramidLevelVM breakLevel)
        {
            // LevelNumber is used as a position in the list. Example: with five levels and a
            // maximum at level number 2, Take(3) returns levels 0 to 2; with no maximum, every
            // level is returned.
            var breakLevelNumber = breakLevel?.LevelNumber ?? source.Count - 1;
            return source.Take(breakLevelNumber + 1).ToList();
        }

        /// <summary>
        /// This is the inner logic for the "MaxResolutionLevelOptions" getter.
        /// </summary>
        private static IEnumerable<PyramidLevelVM> FromBreakLevelToEndOfCollection(IList<PyramidLevelVM> source,
                                                                                   PyramidLevelVM breakLevel)
        {
            // Example: a minimum at level number 2 skips the first two entries and returns level 2
            // onward; with no minimum, the whole list is returned.
            var breakLevelNumber = breakLevel?.LevelNumber ?? 0;
            return source.Skip(breakLevelNumber).ToList();
        }

        private static List<TerrainSurfaceFeatureType> GetSurfaceFeatureTypeOptions(GeometryType shapeType)
        {
            // The list order is the order the options are offered in; for polylines and polygons
            // MassPoints is last, even though polygons default to SoftClip.
            return shapeType switch
            {
                GeometryType.Multipoint => [TerrainSurfaceFeatureType.MassPoints],
                GeometryType.Point => [TerrainSurfaceFeatureType.MassPoints],
                GeometryType.Polyline =>
                [
                    TerrainSurfaceFeatureType.HardLine,
                    TerrainSurfaceFeatureType.SoftLine,
                    TerrainSurfaceFeatureType.MassPoints
                ],
                GeometryType.Polygon =>
                [
                    TerrainSurfaceFeatureType.HardLine,
                    TerrainSurfaceFeatureType.SoftLine,
                    TerrainSurfaceFeatureType.HardClip,
                    TerrainSurfaceFeatureType.SoftClip,
                    TerrainSurfaceFeatureType.HardErase,
                    TerrainSurfaceFeatureType.SoftErase,
                    TerrainSurfaceFeatureType.HardReplace,
                    TerrainSurfaceFeatureType.SoftReplace,
                    TerrainSurfaceFeatureType.HardValueFill,
                    TerrainSurfaceFeatureType.SoftValueFill,
                    TerrainSurfaceFeatureType.MassPoints
                ],
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        private static TerrainSurfaceFeatureType GetDefaultFeatureTypeForShapeType(GeometryType shapeType)
        {
            return shapeType switch
            {
                GeometryType.Multipoint => TerrainSurfaceFeatureType.MassPoints,
                GeometryType.Point => TerrainSurfaceFeatureType.MassPoints,
                GeometryType.Polyline => TerrainSurfaceFeatureType.HardLine,
                GeometryType.Polygon => TerrainSurfaceFeatureType.SoftClip,

                _ => throw new ArgumentOutOfRangeException(nameof(shapeType), shapeType, null)
            };
        }

        private static (List<string> AllOptions, string SelectedOptionValue) CreateHeightFieldOptions(
            FeatureClassFieldInfo fieldInfo)
        {
            // For z-enabled classes the shape field is the default height source, and the filter
            // below keeps it in the options even though its type is not numeric.
            var selectedOptionValue = fieldInfo.HasZ
                ? fieldInfo.ShapeFieldName
                : null;

            var options = fieldInfo.Fields
                .Where(field =>
                    field.Type switch
                    {
                        // the supported types with doubles
                        FieldType.Single or
                        FieldType.Double or
                        // the supported types with ints
                        FieldType.SmallInteger or
                        FieldType.Integer => true,
                        _ => fieldInfo.HasZ && field.Name == fieldInfo.ShapeFieldName
                    })
                .Select(field => field.Name)
                .ToList();

            // The placeholder always comes last, after the real fields.
            options.Add(NoneStr);

            // Without Z, the first numeric field whose upper-cased name is one of the keywords is
            // chosen; for example, fields "Elev" and "Z" pick "Elev", while a text field named
            // "Height" was already filtered out. If nothing matches, the placeholder is used.
            if (!fieldInfo.HasZ)
                selectedOptionValue = options.FirstOrDefault(option => option.ToUpperInvariant() is
                                                   "SPOT" or
                                                   "HEIGHT" or
                                                   "ELEVATION" or
                                                   "ELEV" or
                                                   "Z" or
                                                   "CONTOUR") ?? NoneStr;

            return (options, selectedOptionValue);
        }

        private static List<string> GetBlobFields(FeatureClassFieldInfo fieldInfo)
        {
            return fieldInfo.Fields.Where(f => f.Type == FieldType.Blob).Select(f => f.Name).ToList();
        }

        #region Data Error Info

        /// <summary>
        /// No object-level error is reported; validation works per property through the indexer
        /// below.
        /// </summary>
        string IDataErrorInfo.Error => "";

        string IDataErrorInfo.this[string columnName]
        {
            get
            {
                // only check for things with groups
                if (GroupNumber.HasValue)
                {
                    if (columnName == nameof(MinResolutionPyramidLevelVM))
                    {
                        if (MinResolutionPyramidLevelVM is null)
                            return LocalResources.TerrainWizard.Validation_MinBoundNotSet;

                        // min must fall outside of the bounds of all other grouped levels
                        var conflictFound =
                            GetGroupBounds(GroupNumber.Value)
                                .Any(bound =>
                                    IsBoundDisqualified(bound, MinResolutionPyramidLevelVM.LevelNumber));

                        if (!conflictFound)
                            return "";

                        return LocalResources.TerrainWizard.Validation_GroupBoundsOverlapping;
                    }

                    if (columnName == nameof(MaxResolutionPyramidLevelVM))
                    {
                        if (MaxResolutionPyramidLevelVM is null)
                            return LocalResources.TerrainWizard.Validation_MaxBoundNotSet;

                        // max must fall outside of the bounds of all other grouped levels
                        var conflictFound =
                            GetGroupBounds(GroupNumber.Value)
                                .Any(bound =>
                                    IsBoundDisqualified(bound, MaxResolutionPyramidLevelVM.LevelNumber));

                        if (!conflictFound)
                            return "";

                        return LocalResources.TerrainWizard.Validation_GroupBoundsOverlapping;
                    }
                }

                return "";
            }
        }

        internal static bool IsBoundDisqualified(
            (PyramidLevelVM MinPyramidVM, PyramidLevelVM MaxPyramidVM) bounds, int levelToCheck)
        {
            // Both ends are inclusive, and the lifted comparisons give false when either end of
            // the bound is null, so an incomplete bound disqualifies nothing.
            return bounds.MinPyramidVM?.LevelNumber <= levelToCheck
                   && bounds.MaxPyramidVM?.LevelNumber >= levelToCheck;
        }

        private IEnumerable<(PyramidLevelVM MinPyramidVM, PyramidLevelVM MaxPyramidVM)> GetGroupBounds(
            int groupNumber)
        {
            // Except removes this instance so a class is not checked against its own bounds; each
            // result pairs a group mate's minimum and maximum level.
            return Parent.SelectedClasses
                .Except([this])
                .Where(classVM => classVM.GroupNumber == groupNumber)
                .Select(classVM => (classVM.MinResolutionPyramidLevelVM,
                    classVM.MaxResolutionPyramidLevelVM));
        }

        #endregion
    }
}
