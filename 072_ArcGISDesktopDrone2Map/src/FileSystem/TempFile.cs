using System;
using System.IO;
using ArcGIS.Desktop.Drone2Map.Logging;

namespace ArcGIS.Desktop.Drone2Map.FileSystem
{
    /// <summary>
    /// A temporary file's name: the file (if one was written there) is deleted when the name is
    /// disposed; one still in use is left for the session's clean-up.
    /// </summary>
    internal sealed class TempFile : IDisposable
    {
        internal TempFile(string path)
        {
            Path = path ?? throw new ArgumentNullException(nameof(path));
        }

        public string Path { get; }

        public bool Exists => File.Exists(Path);

        public void Dispose()
        {
            try
            {
                if (File.Exists(Path))
                    File.Delete(Path);
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Drone2MapLogger.Warn(ex, nameof(TempFile), nameof(Dispose));
            }
        }

        public override string ToString() => Path;
    }
}
