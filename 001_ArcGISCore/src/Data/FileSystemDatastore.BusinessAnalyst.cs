using System;
using System.Runtime.InteropServices;
using ArcGIS.Core.Internal;

namespace ArcGIS.Core.Data
{
  public sealed partial class FileSystemDatastore
  {
    /// <summary>
    /// Opens a shapefile of the folder (named without its extension, e.g. "roads" for "roads.shp") as
    /// a feature class or a table, as the geodatabase opens its own.
    /// </summary>
    public T OpenDataset<T>(string name) where T : Dataset
    {
      ValidateCall();
      if (typeof(T) != typeof(FeatureClass) && typeof(T) != typeof(Table))
        throw new InvalidOperationException($"Opening a {typeof(T).Name} is not supported by this data store.");
      string trimmedName = name?.Trim() ?? string.Empty;
      if (trimmedName.Length == 0)
        throw new ArgumentException("The name of the dataset is empty.", nameof(name));

      Dataset dataset;
      try
      {
        IntPtr tableHandle = Interop.Geodatabase.Geodatabase_GetTable(Handle, trimmedName, out bool isFeatureClass, out Guid _);
        dataset = GeodatabaseUtil.CreateTableWrapper(tableHandle, isFeatureClass, this);
      }
      catch (COMException comException)
      {
        throw Exceptions.GeodatabaseExceptionUtil.TranslateException(comException);
      }

      if (dataset is T result)
        return result;
      dataset?.Dispose();
      throw new InvalidOperationException($"The dataset {trimmedName} is not a {typeof(T).Name}.");
    }
  }
}
