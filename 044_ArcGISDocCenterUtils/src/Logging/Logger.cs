namespace ArcGIS.DocCenter.Utils.Logging;

/// <summary>
/// Appends timestamped lines to a log file in the user's temporary folder.
/// </summary>
public class Logger : IDisposable
{
    private readonly object _lock = new();
    private StreamWriter _writer;

    /// <summary>
    /// Gets the full path of the log file.
    /// </summary>
    public string FilePath { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Logger"/> class.
    /// </summary>
    /// <param name="fileName">The log file's name; a relative name goes to the temporary folder.</param>
    public Logger(string fileName)
    {
        FilePath = Path.Combine(Path.GetTempPath(), fileName);
    }

    /// <summary>
    /// Writes an information line.
    /// </summary>
    public void Info(string message) => Write("INFO", message);

    /// <summary>
    /// Writes an error line.
    /// </summary>
    public void Error(string message) => Write("ERROR", message);

    private void Write(string level, string message)
    {
        lock (_lock)
        {
            try
            {
                _writer ??= new StreamWriter(new FileStream(FilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite | FileShare.Delete)) { AutoFlush = true };
                _writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {level} {message}");
            }
            catch (IOException)
            {
                // Logging never stops the caller.
            }
        }
    }

    public void Dispose()
    {
        lock (_lock)
        {
            _writer?.Dispose();
            _writer = null;
        }
        GC.SuppressFinalize(this);
    }
}
