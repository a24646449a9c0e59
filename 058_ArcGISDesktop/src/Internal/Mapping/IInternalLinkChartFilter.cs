using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
namespace ArcGIS.Desktop.Internal.Mapping
{
  /// <summary>
  /// Internal Interface for working with filters on a link chart
  /// </summary>
  public interface IInternalLinkChartFilter : ILinkChartFilter
  {
    /// <summary>
    /// Returns the LinkChart parent of this filter
    /// </summary>
    LinkChart LinkChart { get; }   

    /// <summary>
    /// Returns the filter group parent of this filter
    /// </summary>
    LinkChartFilterGroup FilterGroup { get; }

    #region Set enabled

    /// <summary>
    /// Sets the enabled state of a filter
    /// </summary>
    void SetEnabled(bool enabled);

    /// <summary>
    /// Sets the enabled state of a filter asynchronously
    /// </summary>
    Task SetEnabledAsync(bool enabled);

    #endregion

    #region Values

    /// <summary>
    /// Adds a value to the filter
    /// </summary>
    void AddValue(string value);

    /// <summary>
    /// Adds values to the filter
    /// </summary>
    void AddValues(string[] values);
    /// <summary>
    /// Removes a specified value to the filter
    /// </summary>
    void RemoveValue(string value);

    /// <summary>
    /// Removes an array of values to the filter
    /// </summary>
    void RemoveValues(string[] values);

    /// <summary>
    /// Replace filter values
    /// </summary>
    void ReplaceValues(string[] values);

    /// <summary>
    /// Removes all filter values and sets the filter to be inactive.
    /// </summary>
    /// <remarks>SetEnabled should be called to enable/activate the filter once
    /// values are added.</remarks>
    void ClearValues();
    #endregion
    /// <summary>
    /// Get internal value observable collection for adding or removing values
    /// </summary>
    BulkObservableCollection<string> InternalValueSetCollection { get; }


  }
}
