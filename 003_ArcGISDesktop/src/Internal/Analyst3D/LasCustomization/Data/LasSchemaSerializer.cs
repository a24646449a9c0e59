/*
 * Reads and writes LAS schema and template records as JSON, either as standalone files or as the
 * text of a LasSchema element under metadata/Esri/Analyst3D in a dataset's XML metadata. All paths
 * share JsonOptions. Every write stamps CurrentVersion onto a copy of the record first, while
 * reads keep whatever version was stored. File methods log failures through the trace helper and
 * rethrow. Metadata methods catch every exception and report it in a returned tuple instead.
 * Metadata edits run on QueuedTask, load the whole XML document, change only the LasSchema node
 * and write the full document back.
 */
using System;
using System.IO;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.Utils;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data {
  public static class LasSchemaSerializer {
    /// <summary>
    /// Version written by every serialize path; no read path compares the stored version against
    /// it.
    /// </summary>
    public const int CurrentVersion = 1;

    /// <summary>
    /// Shared by the file and metadata paths: property names are camel-cased on write and matched
    /// case-insensitively on read, so "version" and "Version" both bind to the same property.
    /// </summary>
    internal static readonly JsonSerializerOptions JsonOptions = new() {
      PropertyNameCaseInsensitive = true,
      WriteIndented = true,
      PropertyNamingPolicy = JsonNamingPolicy.CamelCase
    };

    // ReSharper disable once UnusedMethodReturnValue.Local
    private static LasSchema WithCurrentVersion(this LasSchema lasSchema) {
      // The with-expression yields a copy carrying the new version, so the caller's schema is left
      // as it was; when the version already matches, the same instance is returned.
      return lasSchema.Version != CurrentVersion ? lasSchema with { Version = CurrentVersion } : lasSchema;
    }

    // ReSharper disable once UnusedMethodReturnValue.Local
    private static LasTemplate WithCurrentVersion(this LasTemplate lasTemplate) {
      // Same version stamping as the schema overload, applied to templates before they are
      // written.
      return lasTemplate.Version != CurrentVersion ? lasTemplate with { Version = CurrentVersion } : lasTemplate;
    }

    // ReSharper disable once UnusedMember.Global
    public static async Task<LasSchema> DeserializeLasSchemaFromFileAsync(string filePath, CancellationToken cancellationToken = default) {
      try {
        // Opened read-only and disposed asynchronously; a missing file or malformed JSON throws,
        // is logged under this method's name, and then propagates to the caller.
        await using var fileStream = File.OpenRead(filePath);
        return await JsonSerializer.DeserializeAsync<LasSchema>(fileStream, JsonOptions, cancellationToken);
      } catch (Exception ex) {
        ex.LogExceptionToTrace(nameof(LasSchemaSerializer), nameof(DeserializeLasSchemaFromFileAsync));
        throw;
      }
    }

    public static LasSchema DeserializeLasSchemaFromFile(string filePath) {
      try {
        using var fileStream = File.OpenRead(filePath);
        // Synchronous counterpart of the async reader, blocking the caller for the whole read and
        // parse.
        return JsonSerializer.Deserialize<LasSchema>(fileStream, JsonOptions);
      } catch (Exception ex) {
        ex.LogExceptionToTrace(nameof(LasSchemaSerializer), nameof(DeserializeLasSchemaFromFile));
        throw;
      }
    }

    public static async Task SerializeLasSchemaToFile(LasSchema lasSchema, string filePath,
      CancellationToken cancellationToken = default) {
      // These argument checks sit outside the try block, so their exceptions reach the caller
      // without being logged.
      ArgumentNullException.ThrowIfNull(lasSchema);
      if (string.IsNullOrWhiteSpace(filePath)) {
        throw new ArgumentException("File path is null or empty.", nameof(filePath));
      }

      try {
        // For a bare file name such as "schema.json" the directory part is empty, so nothing is
        // created and the path resolves against the current directory.
        var dirPath = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(dirPath) && !Directory.Exists(dirPath)) {
          Directory.CreateDirectory(dirPath);
        }

        // FileMode.Create truncates an existing file, so a schema already at this path is fully
        // replaced rather than appended to.
        await using var fileStream = File.Open(filePath, FileMode.Create);
        await JsonSerializer.SerializeAsync(fileStream, lasSchema.WithCurrentVersion(), JsonOptions,
          cancellationToken);
      } catch (Exception ex) {
        ex.LogExceptionToTrace(nameof(LasSchemaSerializer), nameof(SerializeLasSchemaToFile));
        throw;
      }
    }

    /// <summary>
    /// Get the las schema from dataset metadata.
    /// </summary>
    /// <param name="datasetPath">catalog path of the dataset</param>
    /// <returns>
    /// A bool indicating whether the dataset has metadata
    /// <para/> The las schema, or <see langword="null"/> if not stored
    /// <para/> An exception if any error occurs during the operation, or <see langword="null"/> if no error occurs.
    /// </returns>
    public static (bool success, LasSchema lasSchema, Exception exception) LoadLasSchemaFromMetadata(
      string datasetPath) {
      try {
        // An absent or blank XML string means the dataset has no metadata at all, which is
        // reported as (false, null, null): no success, but no exception either.
        var xml = ItemInfoHelper.GetMetadata(datasetPath, string.Empty).xml;
        if (string.IsNullOrWhiteSpace(xml)) {
          return (false, null, null);
        }

        var xmlDocument = new XmlDocument();
        xmlDocument.LoadXml(xml);
        // The XPath is absolute, so the node is found only when the root element is metadata with
        // Esri and then Analyst3D beneath it.
        var lasSchemaNode = xmlDocument.SelectSingleNode("/metadata/Esri/Analyst3D/LasSchema") as XmlNode;

        // success indicates whether the dataset has metadata.
        // no las schema is stored
        if ((lasSchemaNode == null) || string.IsNullOrWhiteSpace(lasSchemaNode.InnerText)) {
          return (true, null, null);
        }

        // Malformed JSON inside the node throws here and comes back as (false, null, ex) through
        // the catch block, not as a thrown exception.
        var lasSchema = JsonSerializer.Deserialize<LasSchema>(lasSchemaNode.InnerText, JsonOptions);
        return (true, lasSchema, null);
      } catch (Exception ex) {
        return (false, null, ex);
      }
    }

    /// <summary>
    /// Save or overwrite the las schema to dataset metadata asynchronously.
    /// </summary>
    /// <param name="datasetPath">catalog path of the dataset</param>
    /// <param name="lasSchema">the las schema</param>
    /// <returns>
    /// A bool indicating whether the dataset is valid and can edit metadata
    /// <para/> An exception if any error occurs during the operation, or <see langword="null"/> if no error occurs.
    /// </returns>
    // ReSharper disable once UnusedMember.Global
    public static async Task<(bool success, Exception exception)> SaveLasSchemaToMetadataAsync(string datasetPath,
      LasSchema lasSchema) {
      try {
        // All item-info access and the final metadata write happen inside QueuedTask.Run; the
        // lambda returns false when the item cannot be resolved or its metadata is not editable.
        var success = await QueuedTask.Run(async () => {
          var itemInfoValue = ItemInfoHelper.GetItemInfoValue(datasetPath);
          if (itemInfoValue is not { } itemInfo || !ItemInfoHelper.GetCanEditMetadata(itemInfo)) {
            return false;
          }

          var xml = ItemInfoHelper.GetMetadata(ref itemInfo).xml;
          // Empty metadata counts as failure: this method adds to existing metadata and never
          // builds a document from nothing.
          if (string.IsNullOrWhiteSpace(xml)) {
            return false;
          }

          var xmlDocument = new XmlDocument();
          xmlDocument.LoadXml(xml);
          // Guarantees the metadata/Esri/Analyst3D chain exists before the LasSchema node is
          // placed under it.
          var analyst3DElement = xmlDocument.GetOrCreateAnalyst3DElement();

          // use manual serialization and manual metadata update to update json only
          // because asynchronous overloads of ItemInfoHelper.SetMetadata do not work

          // metadata node
          var jsonNode = xmlDocument.CreateElement("LasSchema");
          var json = JsonSerializer.Serialize(lasSchema.WithCurrentVersion(), JsonOptions);
          jsonNode.InnerText = json;
          // Replacing the existing node instead of appending keeps a single LasSchema child, so
          // repeated saves overwrite the schema rather than piling up nodes.
          var existingNode = analyst3DElement.SelectSingleNode("LasSchema");
          if (existingNode != null) {
            analyst3DElement.ReplaceChild(jsonNode, existingNode);
          } else {
            analyst3DElement.AppendChild(jsonNode);
          }

          // document node
          using var stringWriter = new StringWriter();
          using var xmlTextWriter = XmlWriter.Create(stringWriter);
          xmlDocument.WriteTo(xmlTextWriter);
          // Flush pushes the XmlWriter's buffered output into the StringWriter; reading the string
          // before this could yield truncated XML.
          xmlTextWriter.Flush();
          var xmlOutput = stringWriter.ToString();

          // The whole document, including all unrelated metadata, is written back in this one
          // call.
          await ItemInfoHelper.PutMetadata(itemInfo, xmlOutput);
          return true;
        });
        // A false success with a null exception means the item was missing, not editable, or had
        // empty metadata.
        return (success, null);
      } catch (Exception ex) {
        return (false, ex);
      }
    }

    // ReSharper disable once UnusedMember.Global
    public static async Task<(bool success, Exception exception)> RemoveLasSchemaFromMetadataAsync(
      string datasetPath) {
      try {
        var success = await QueuedTask.Run(async () => {
          var itemInfoValue = ItemInfoHelper.GetItemInfoValue(datasetPath);
          if (itemInfoValue is not { } itemInfo || !ItemInfoHelper.GetCanEditMetadata(itemInfo)) {
            return false;
          }

          var xml = ItemInfoHelper.GetMetadata(ref itemInfo).xml;
          if (string.IsNullOrWhiteSpace(xml)) {
            return true; // nothing to remove
          }

          var xmlDocument = new XmlDocument();
          xmlDocument.LoadXml(xml);

          var analyst3DNode = xmlDocument.SelectSingleNode("/metadata/Esri/Analyst3D");
          // The null-propagation covers metadata that has no Analyst3D element; when no LasSchema
          // node exists, nothing is written back and the call still reports success.
          var lasSchemaNode = analyst3DNode?.SelectSingleNode("LasSchema");
          if (lasSchemaNode != null) {
            analyst3DNode.RemoveChild(lasSchemaNode);

            using var stringWriter = new StringWriter();
            using var xmlTextWriter = XmlWriter.Create(stringWriter);
            xmlDocument.WriteTo(xmlTextWriter);
            xmlTextWriter.Flush();
            var xmlOutput = stringWriter.ToString();

            await ItemInfoHelper.PutMetadata(itemInfo, xmlOutput);
          }

          return true;
        });
        return (success, null);
      } catch (Exception ex) {
        return (false, ex);
      }
    }

    /// <summary>
    /// Walks metadata, Esri and Analyst3D down from the root, creating and appending each missing
    /// level, and returns the Analyst3D element; existing children are reused by first match.
    /// </summary>
    private static XmlElement GetOrCreateAnalyst3DElement(this XmlDocument xmlDocument) {
      ArgumentNullException.ThrowIfNull(xmlDocument);

      // get or create metadata element
      var metadataElement = xmlDocument.DocumentElement;
      // The name comparison is ordinal, so a root named "Metadata" does not count as the metadata
      // element.
      if ((metadataElement == null) || !string.Equals(metadataElement.Name, "metadata", StringComparison.Ordinal)) {
        metadataElement = xmlDocument.CreateElement("metadata");
        xmlDocument.AppendChild(metadataElement);
      }

      // get or create Esri element
      if (metadataElement.SelectSingleNode("Esri") is not XmlElement esriElement) {
        esriElement = xmlDocument.CreateElement("Esri");
        metadataElement.AppendChild(esriElement);
      }

      // get or create Analyst3D element
      if (esriElement.SelectSingleNode("Analyst3D") is not XmlElement analyst3DElement) {
        analyst3DElement = xmlDocument.CreateElement("Analyst3D");
        esriElement.AppendChild(analyst3DElement);
      }

      return analyst3DElement;
    }

    /// <summary>
    /// The template reader and writer methods mirror the schema ones, including log-and-rethrow,
    /// and differ only in the record type.
    /// </summary>
    public static async Task<LasTemplate> DeserializeLasTemplateFromFileAsync(string filePath,
      CancellationToken cancellationToken = default) {
      try {
        await using var fileStream = File.OpenRead(filePath);
        return await JsonSerializer.DeserializeAsync<LasTemplate>(fileStream, JsonOptions, cancellationToken);
      } catch (Exception ex) {
        ex.LogExceptionToTrace(nameof(LasSchemaSerializer), nameof(DeserializeLasTemplateFromFileAsync));
        throw;
      }
    }

    public static LasTemplate DeserializeLasTemplateFromFile(string filePath) {
      try {
        using var fileStream = File.OpenRead(filePath);
        return JsonSerializer.Deserialize<LasTemplate>(fileStream, JsonOptions);
      } catch (Exception ex) {
        ex.LogExceptionToTrace(nameof(LasSchemaSerializer), nameof(DeserializeLasTemplateFromFile));
        throw;
      }
    }

    public static async Task SerializeLasTemplateToFileAsync(LasTemplate lasTemplate, string filePath,
      CancellationToken cancellationToken = default) {
      ArgumentNullException.ThrowIfNull(lasTemplate);
      if (string.IsNullOrWhiteSpace(filePath)) {
        throw new ArgumentException("File path is null or empty.", nameof(filePath));
      }

      try {
        var dirPath = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(dirPath) && !Directory.Exists(dirPath)) {
          Directory.CreateDirectory(dirPath);
        }

        await using var fileStream = File.Open(filePath, FileMode.Create);
        await JsonSerializer.SerializeAsync(fileStream, lasTemplate.WithCurrentVersion(), JsonOptions,
          cancellationToken);
      } catch (Exception ex) {
        ex.LogExceptionToTrace(nameof(LasSchemaSerializer), nameof(SerializeLasTemplateToFileAsync));
        throw;
      }
    }
  }
}
