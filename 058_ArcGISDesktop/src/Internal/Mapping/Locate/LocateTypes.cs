/*
 * Shared selection contracts, plus the search, log and geocoding-selection kinds used by the
 * locate code.
 */
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Locate
{
    public interface ISelectableItem
    {
        bool IsSelected { get; set; }
    }

    public interface ISelectionContainer
    {
        void SelectItem(ISelectableItem selectedItem);

        void UnselectAll();
    }

    public interface ISymbolFieldDescriptor
    {
        KeyValuePair<string, object> GetSymbolFieldDescription();
    }

    public enum LayerSearchFilter
    {
        All,
        Visible,
        CurrentExtent,
        VisibleCurrentExtent
    }

    public enum LayerSearchMode
    {
        Exact,
        Contains,
        StartsWith,
        Enhanced
    }

    /// <summary>
    /// The explicit numbers rise from ProcessStart 0 to Abort 200. A numeric test such as type
    /// &gt;= Warning therefore also takes in Error, Empty and Abort, so any new member needs a
    /// number that keeps that order.
    /// </summary>
    public enum LogMessageType
    {
        ProcessStart = 0,
        ProcessEnd = 3,
        Informative = 10,
        Warning = 50,
        Error = 100,
        Empty = 101,
        Abort = 200
    }

    public enum SearchType
    {
        ConfiguredSearch,
        LayerSearch,
        RematchSearch
    }

    /// <summary>
    /// None is last (6), so default(geocSelType) is SSLayer, not None.
    /// </summary>
    internal enum geocSelType
    {
        SSLayer,
        SSTable,
        SSLocator,
        MSLayer,
        MSTable,
        MSLocator,
        None
    }
} // namespace ArcGIS.Desktop.Internal.Mapping.Locate
