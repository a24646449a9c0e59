/*
 * Caches one LasSchema per LAS dataset path and reads, writes or removes it through
 * LasSchemaSerializer. LasSchemasManager, reached through the static LasSchemaService.Manager,
 * hands out one LasSchemaProvider per full path, compared case-insensitively, so callers that use
 * the same path share its IsLoaded and LasSchemaDto state. A provider publishes
 * LasSchemaUpdatedEvent after each load that actually reads, and after each save or remove,
 * whether or not it succeeded. The layer and dataset helpers require the worker thread, and their
 * Async forms queue them onto it with QueuedTask.Run.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ArcGIS.Core.Data.Analyst3D;
using ArcGIS.Desktop.Analyst3D;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;
using ArcGIS.Desktop.Mapping;
using System.Collections.Concurrent;

namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization;

/// <summary>
/// Serves as the entry/central point for getting a <see cref="LasSchema"/> object for an individual LAS dataset.
/// </summary>
public class LasSchemaProvider
{
  public LasSchemaProvider(string lasDatasetPath)
  {
    if (string.IsNullOrWhiteSpace(lasDatasetPath))
      throw new ArgumentException("A file path was not provided.", nameof(lasDatasetPath));

    DatasetPath = lasDatasetPath;
  }

  /// <summary>
  /// IsLoaded true with a null LasSchemaDto means a read or remove already found no schema, so
  /// later loads without reload return null without reading.
  /// </summary>
  public bool IsLoaded { get; private set; } = false;

  public LasSchema? LasSchemaDto { get; private set; } = null;

  public string DatasetPath { get; }

  /// <summary>
  /// Attempts to load the <see cref="LasSchema"/> for the associated LAS dataset if not already loaded.
  /// </summary>
  /// <param name="reload"></param>
  /// <returns></returns>
  public async Task<LasSchema?> LoadSchemaAsync(bool reload = false)
  {
    // A cached result, including a cached null from a failed read, is returned without publishing
    // an event.
    if (IsLoaded && !reload)
    {
      return LasSchemaDto;
    }

    (bool success, var schemaDto, var exception) =
      await QueuedTask.Run(() => LasSchemaSerializer.LoadLasSchemaFromMetadata(this.DatasetPath));

    // The serializer runs on the worker thread through QueuedTask.Run and reports failure in its
    // returned tuple; that failure is only traced here.
    if (success)
    {
      LasSchemaDto = schemaDto!;
    }
    else
    {
      System.Diagnostics.Trace.WriteLine(
        $"An error occurred in {nameof(LasSchemaSerializer)}.{nameof(LasSchemaSerializer.LoadLasSchemaFromMetadata)}(), File - {DatasetPath}: {exception}");

      LasSchemaDto = null;
    }

    // Set even after a failure, so a failed read stays cached until a call passes reload: true.
    IsLoaded = true;

    NotifySchemaUpdated();

    return LasSchemaDto;
  }

  // Convenience method to avoid unnecessary await
  public LasSchema? LoadSchema(bool reload = false)
  {
    // Same steps as LoadSchemaAsync, but the serializer runs on the calling thread;
    // LoadSchemaForLasLayer calls this only after checking for the worker thread.
    if (IsLoaded && !reload)
    {
      return LasSchemaDto;
    }

    (bool success, var schemaDto, var exception) =
      LasSchemaSerializer.LoadLasSchemaFromMetadata(this.DatasetPath);

    if (success)
    {
      LasSchemaDto = schemaDto!;
    }
    else
    {
      System.Diagnostics.Trace.WriteLine(
        $"An error occurred when calling {nameof(LasSchemaProvider)}.{nameof(LasSchemaSerializer.LoadLasSchemaFromMetadata)}(), File - {DatasetPath}: {exception}");

      LasSchemaDto = null;
    }

    IsLoaded = true;

    NotifySchemaUpdated();

    return LasSchemaDto;
  }

  /// <summary>
  /// Attempts to save <paramref name="updatedSchema"/> to the .xml metadata block of the targeted LAS dataset.
  /// </summary>
  /// <param name="updatedSchema"></param>
  public async Task<bool> SaveSchemaAsync(LasSchema updatedSchema)
  {
    (bool success, var exceptionThrown) =
      await LasSchemaSerializer.SaveLasSchemaToMetadataAsync(DatasetPath, updatedSchema);

    // On success the saved object becomes the cache without rereading the file.
    if (success)
    {
      LasSchemaDto = updatedSchema;
      IsLoaded = true;
    }
    else
    {
      // A failed save clears both the cache and IsLoaded, so the next load reads the file again
      // whatever reload says.
      LasSchemaDto = null;
      IsLoaded = false;

      if (exceptionThrown is not null)
      {
        System.Diagnostics.Trace.WriteLine(
          $"An exception occurred in {nameof(LasSchemaProvider)}.{nameof(LasSchemaProvider.SaveSchemaAsync)}(), File - {DatasetPath}: {exceptionThrown}");
      }
    }

    NotifySchemaUpdated();
    
    return success;
  }

  public async Task<bool> RemoveSchemaAsync()
  {
    (var success, var exceptionThrown) =
      await LasSchemaSerializer.RemoveLasSchemaFromMetadataAsync(DatasetPath);

    if (success)
    {
      LasSchemaDto = null;
      // After a successful remove, "no schema" is the known state, so loads return null without
      // reading.
      IsLoaded = true;
    }
    else
    {
      LasSchemaDto = null;
      IsLoaded = false;

      if (exceptionThrown is not null)
      {
        System.Diagnostics.Trace.WriteLine(
          $"An exception occurred in {nameof(LasSchemaProvider)}.{nameof(LasSchemaProvider.RemoveSchemaAsync)}(), File - {DatasetPath}: {exceptionThrown}");
      }
    }

    NotifySchemaUpdated();
    
    return success;
  }

  private void NotifySchemaUpdated()
  {
    var eventArgs = new LasSchemaUpdatedEventArgs(this);
    LasSchemaUpdatedEvent.Publish(eventArgs);
  }
}

public static class LasSchemaService
{
  public static LasSchemasManager Manager { get; } = new();
}

public class LasSchemasManager
{
  private readonly ConcurrentDictionary<string, LasSchemaProvider> _loadedSchemaProviders = new(StringComparer.OrdinalIgnoreCase);

  public LasSchemaProvider GetSchemaProvider(string datasetPath)
  {
    // Resolving to a full path makes relative and absolute forms of one dataset share a key;
    // relative paths resolve against the process's current directory.
    string fullPath = Path.GetFullPath(datasetPath);

    // GetOrAdd is thread-safe and atomic
    return _loadedSchemaProviders.GetOrAdd(fullPath, fp => 
        new LasSchemaProvider(fp));
  }

  public void RemoveSchemaProvider(string datasetPath)
  {
    string fullPath = Path.GetFullPath(datasetPath);
    // Only drops the cached provider and leaves the dataset's stored schema alone; callers that
    // hold the old provider still have it, and a later GetSchemaProvider creates a new one.
    _loadedSchemaProviders.TryRemove(fullPath, out _);
  }

  public LasSchemaProvider? GetSchemaProviderForDataset(LasDataset lasDataset)
  {
    Analyst3DUtilities.EnsureWorkerThread();

    // When the dataset reports no path, the method returns null.
    var uri = lasDataset.GetPath();

    if (uri is null)
      return null;

    return GetSchemaProvider(uri.LocalPath);
  }

  public Task<LasSchemaProvider?> GetSchemaProviderForDatasetAsync(LasDataset lasDataset)
  {
    return QueuedTask.Run(() => GetSchemaProviderForDataset(lasDataset));
  }

  public LasSchemaProvider? GetSchemaProviderForLasLayer(LasDatasetLayer lasDatasetLayer)
  {
    Analyst3DUtilities.EnsureWorkerThread();

    // The dataset is disposed when the method returns; the provider keeps only the path string, so
    // it outlives the dataset.
    using var lasDataset = lasDatasetLayer.GetLasDataset();

    if (lasDataset is null)
    {
      return null;
    }

    return GetSchemaProviderForDataset(lasDataset);
  }

  public Task<LasSchemaProvider?> GetSchemaProviderForLasLayerAsync(LasDatasetLayer lasDatasetLayer)
  {
    return QueuedTask.Run(() => GetSchemaProviderForLasLayer(lasDatasetLayer));
  }

  public LasSchema? LoadSchemaForLasLayer(LasDatasetLayer lasDatasetLayer)
  {
    Analyst3DUtilities.EnsureWorkerThread();

    using var lasDataset = lasDatasetLayer.GetLasDataset();

    if (lasDataset is null)
    {
      return null;
    }

    var schemaProvider = GetSchemaProviderForDataset(lasDataset);

    // reload: false means a cached schema, or a cached null, is returned without reading metadata
    // again.
    return schemaProvider?.LoadSchema(reload: false);
  }

  public Task<LasSchema?> LoadSchemaForLasLayerAsync(LasDatasetLayer lasDatasetLayer)
  {
    return QueuedTask.Run(() => LoadSchemaForLasLayer(lasDatasetLayer));
  }
}
