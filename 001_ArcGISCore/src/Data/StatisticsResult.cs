using System.ComponentModel;

namespace ArcGIS.Core.Data;

/// <summary>
/// Represents the result of calculating statistics on a specified field.
/// </summary>
public sealed class StatisticsResult
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    private readonly Field _field;

    /// <summary>
    /// long.MinValue marks a count that was never set, so a caller can tell "not computed" from a
    /// real count of zero.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private long _count = long.MinValue;

    /// <summary>
    /// The double statistics start as NaN, so any value left unset by the producer reads back as
    /// NaN rather than zero.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _sum = double.NaN;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _min = double.NaN;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _max = double.NaN;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _average = double.NaN;

    [EditorBrowsable(EditorBrowsableState.Never)]
    private double _standardDeviation = double.NaN;

    /// <summary>
    /// Only code inside the library creates results, and the field must be non-null because Field
    /// is exposed with no further check.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal StatisticsResult(Field field)
    {
        GeodatabaseUtil.ThrowIfArgumentIsNull(field, nameof(field));
        _field = field;
    }

    /// <summary>
    /// Gets the field for which this statistics result applies.
    /// </summary>
    public Field Field => _field;

    /// <summary>
    /// Gets the count of non-null, non-empty values in a field. Valid for numeric and string fields.
    /// </summary>
    public long Count
    {
        get => _count;
        // The setters are internal so the object can be filled in after construction while staying
        // read-only to callers.
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal set => _count = value;
    }

    /// <summary>
    /// Gets the sum of all non-null, non-empty values in a numeric field.
    /// </summary>
    public double Sum
    {
        get => _sum;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal set => _sum = value;
    }

    /// <summary>
    /// Gets the minimum value in a field. Valid for numeric and string fields. 
    /// NaN is returned for other field types, when the statistics request was cancelled or when ignored 
    /// values are excluded from this calculation.
    /// </summary>
    public double Min
    {
        get => _min;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal set => _min = value;
    }

    /// <summary>
    /// Gets the maximum value in a field. Valid for numeric and string fields. 
    /// NaN is returned for other field types, when the statistics request was cancelled or when ignored 
    /// values are excluded from this calculation.
    /// </summary>
    public double Max
    {
        get => _max;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal set => _max = value;
    }

    /// <summary>
    /// Gets the average value in a numeric field.
    /// </summary>
    public double Average
    {
        get => _average;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal set => _average = value;
    }

    /// <summary>
    /// Gets the standard deviation of all non-null, non-empty values in a numeric field.
    /// </summary>
    public double StandardDeviation
    {
        get => _standardDeviation;
        [EditorBrowsable(EditorBrowsableState.Never)]
        internal set => _standardDeviation = value;
    }
}
