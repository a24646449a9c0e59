/*
 * Flat record describing one indexing target. It holds the path, alias, index location, status,
 * exclusions and owners, then a frequency and a schedule settings string for each of incremental
 * indexing, full indexing and thumbnail generation, then boolean flags. Its sequential layout and
 * marshaling attributes fix how it crosses the COM boundary, with strings as BSTRs and flags as
 * VARIANT_BOOLs. Reset returns the record to empty strings, an unknown status, the default
 * frequencies and cleared flags.
 */
using System;
using System.Runtime.InteropServices;

namespace IndexingServiceContract
{
    /// <summary>
    /// Being a struct, the record is copied on assignment and when passed by value, so callers that
    /// change fields pass it by ref.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    [ComVisible(true)]
    internal struct IndexingTargetInfo
    {
        /// <summary>
        /// Each string is marshaled as a COM BSTR; with sequential layout, the declaration order of
        /// the fields is the order in memory.
        /// </summary>
        [MarshalAs(UnmanagedType.BStr)]
        internal string Path;
        [MarshalAs(UnmanagedType.BStr)]
        internal string Alias;
        [MarshalAs(UnmanagedType.BStr)]
        internal string IndexPath;
        /// <summary>
        /// Enum fields without MarshalAs are marshaled as their underlying integer.
        /// </summary>
        internal esriIndexingStatus Status;
        [MarshalAs(UnmanagedType.BStr)]
        internal string Excludes;
        [MarshalAs(UnmanagedType.BStr)]
        internal string Completed;
        [MarshalAs(UnmanagedType.BStr)]
        internal string Owners;
        internal esriIndexingFrequency IncrementalIndexingFrequency;
        [MarshalAs(UnmanagedType.BStr)]
        internal string IncrementalIndexingScheduleSettings;
        internal esriIndexingFrequency FullIndexingFrequency;
        [MarshalAs(UnmanagedType.BStr)]
        internal string FullIndexingScheduleSettings;
        internal esriIndexingFrequency ThumbnailGenerationFrequency;
        [MarshalAs(UnmanagedType.BStr)]
        internal string ThumbnailGenerationScheduleSettings;
        /// <summary>
        /// VariantBool marshals these flags as 16-bit VARIANT_BOOL values (-1 true, 0 false) rather
        /// than as 4-byte Win32 BOOLs.
        /// </summary>
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool IsFullIndexing;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool IsThumbnailGeneration;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool ReplaceThumbnail;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool SkipMosaicItems;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool GenerateThumbnailForSDE;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool IsHidden;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool IsIgnored;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool IsPaused;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool IsStopped;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool ThumbnailFromMetadataOnly;
        [MarshalAs(UnmanagedType.VariantBool)]
        internal bool IsIndexMissing;

        internal void Reset()
        {
            // Strings become empty rather than null, so after Reset NeedDefaultScheduleSettings
            // treats each schedule string as empty and reports that defaults are needed.
            Path = string.Empty;
            Alias = string.Empty;
            IndexPath = string.Empty;
            Status = esriIndexingStatus.esriIndexingStatusUnknown;
            Excludes = string.Empty;
            Completed = string.Empty;
            Owners = string.Empty;
            // The default frequencies pair incremental with hourly, full with daily and thumbnails
            // with weekly, the same pairing GetDefaultSVMSettings uses for paths other than the
            // SDE key.
            IncrementalIndexingFrequency = esriIndexingFrequency.esriIndexingFrequencyHourly;
            IncrementalIndexingScheduleSettings = string.Empty;
            FullIndexingFrequency = esriIndexingFrequency.esriIndexingFrequencyDaily;
            FullIndexingScheduleSettings = string.Empty;
            ThumbnailGenerationFrequency = esriIndexingFrequency.esriIndexingFrequencyWeekly;
            ThumbnailGenerationScheduleSettings = string.Empty;
            IsFullIndexing = false;
            ReplaceThumbnail = false;
            SkipMosaicItems = false;
            GenerateThumbnailForSDE = false;
            IsHidden = false;
            IsIgnored = false;
            IsPaused = false;
            IsStopped = false;
            ThumbnailFromMetadataOnly = false;
            IsIndexMissing = false;
        }
    }
}
