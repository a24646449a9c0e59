using System;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// The progress of a load table import, shown on the review and run page: the row counts that
  /// the import reports (-1 while the total is not known), whether it runs, was interrupted or
  /// failed, and when it started and ended.
  /// </summary>
  public class ImportProgressInfoModel : PropertyChangedBase
  {
    private bool _isInfinite;
    private int _position;
    private bool _isRunning;
    private bool _isInterrupted;
    private bool _hasError;
    private string _errorMessage = string.Empty;
    private long _currentRowsCount;
    private long _totalRowsCount = -1;
    private DateTime _importStartTime;
    private DateTime _importEndTime;
    private double _importDuration;

    public bool IsInfinite
    {
      get => _isInfinite;
      set => SetProperty(ref _isInfinite, value);
    }

    public int Position
    {
      get => _position;
      set => SetProperty(ref _position, value);
    }

    public bool IsRunning
    {
      get => _isRunning;
      set => SetProperty(ref _isRunning, value);
    }

    public bool IsInterrupted
    {
      get => _isInterrupted;
      set => SetProperty(ref _isInterrupted, value);
    }

    public bool HasError
    {
      get => _hasError;
      set => SetProperty(ref _hasError, value);
    }

    public string ErrorMessage
    {
      get => _errorMessage;
      set => SetProperty(ref _errorMessage, value);
    }

    public long CurrentRowsCount
    {
      get => _currentRowsCount;
      set => SetProperty(ref _currentRowsCount, value);
    }

    public long TotalRowsCount
    {
      get => _totalRowsCount;
      set => SetProperty(ref _totalRowsCount, value);
    }

    public DateTime ImportStartTime
    {
      get => _importStartTime;
      set => SetProperty(ref _importStartTime, value);
    }

    public DateTime ImportEndTime
    {
      get => _importEndTime;
      set => SetProperty(ref _importEndTime, value);
    }

    /// <summary>In seconds.</summary>
    public double ImportDuration
    {
      get => _importDuration;
      set => SetProperty(ref _importDuration, value);
    }
  }
}
