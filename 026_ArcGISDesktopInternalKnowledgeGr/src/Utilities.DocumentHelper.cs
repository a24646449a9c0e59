/*
 * Converts knowledge graph schema values into the request types used for graph query generation,
 * finds the data connection behind a pane or view model, and fetches documents and their text from
 * file paths or URLs. The converters are pure switch mappings that fall back to a default for any
 * unlisted input. Data connection lookups that touch the map run on QueuedTask, and knowledge
 * graph connections are turned into workspace connections before they are returned. Document
 * handling takes a URL, resolves a file name and local path, then extracts text only when the
 * extension passes the backstage include or exclude list. That list is built on first use and
 * cached in a static field.
 */
using System.Text.Json;
using System.Windows.Ink;
using yWorks.Canvas;
using yWorks.Geometry;
using yWorks.Layout.Grouping;
using yWorks.Layout.Labeling;
using yWorks.Layout;
using context = System.Runtime.InteropServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data.Knowledge;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Controls;
using ArcGIS.Desktop.Internal.Mapping.Events;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.TOC;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using esriFieldType = quaraRel.esriFieldType;
using mitaDorType = mitaDor.mitaDorType;
using esriGraphPropertyRole = quaraRel.esriGraphPropertyRole;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  internal static partial class Utilities
  {
    #region types
    internal partial class AiAssistantHelper
    {
      /// <summary>
      /// Maps each listed role to the request enum member of matching name; any value not listed,
      /// including future roles, becomes Regular, so an unknown role never throws.
      /// </summary>
      private static ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole ConvertTypePropertyRole(esriGraphPropertyRole role)
      {
        return role switch
        {
          esriGraphPropertyRole.esriGraphPropertyRoleRegular => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Regular,
          esriGraphPropertyRole.esriGraphPropertyRoleDocumentName => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Document_Name,
          esriGraphPropertyRole.esriGraphPropertyRoleDocumentTitle => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Document_Title,
          esriGraphPropertyRole.esriGraphPropertyRoleDocumentUrl => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Document_Url,
          esriGraphPropertyRole.esriGraphPropertyRoleDocumentText => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Document_Text,
          esriGraphPropertyRole.esriGraphPropertyRoleDocumentKeywords => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Document_Keywords,
          esriGraphPropertyRole.esriGraphPropertyRoleDocumentContentType => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Document_ContentType,
          esriGraphPropertyRole.esriGraphPropertyRoleDocumentMetadata => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Document_Metadata,
          esriGraphPropertyRole.esriGraphPropertyRoleDocumentFileExtension => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Document_FileExtension,
          esriGraphPropertyRole.esriGraphPropertyRoleProvenanceInstanceId => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Provenance_InstanceId,
          esriGraphPropertyRole.esriGraphPropertyRoleProvenanceSourceType => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Provenance_SourceType,
          esriGraphPropertyRole.esriGraphPropertyRoleProvenanceSourceName => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Provenance_SourceName,
          esriGraphPropertyRole.esriGraphPropertyRoleProvenanceSource => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Provenance_Source,
          esriGraphPropertyRole.esriGraphPropertyRoleProvenanceComment => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Provenance_Comment,
          esriGraphPropertyRole.esriGraphPropertyRoleProvenanceTypeName => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Provenance_TypeName,
          esriGraphPropertyRole.esriGraphPropertyRoleProvenancePropertyName => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Provenance_PropertyName,
          esriGraphPropertyRole.esriGraphPropertyRoleEditorTrackingCreator => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.EditorTracking_Creator,
          esriGraphPropertyRole.esriGraphPropertyRoleEditorTrackingCreateDate => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.EditorTracking_CreateDate,
          esriGraphPropertyRole.esriGraphPropertyRoleEditorTrackingEditor => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.EditorTracking_Editor,
          esriGraphPropertyRole.esriGraphPropertyRoleEditorTrackingEditDate => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.EditorTracking_EditDate,
          _ => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphPropertyRole.Regular,
        };
      }


      /// <summary>
      /// Builds the request geometry definition from the schema one; a null input yields null
      /// instead of an object with default flags.
      /// </summary>
      private static ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphGeometryDef ConvertGeometryDef(quaraRel.IGeometryDef geometryDef)
      {
        if (geometryDef == null)
          return null;

        // Only the type, HasM and HasZ are carried over; the type goes through
        // ConvertGeometryType, so an unmapped type ends up as mitaDorPoint.
        return new ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.GraphGeometryDef
        {
          GeometryType = ConvertGeometryType(geometryDef.GeometryType),
          HasM = geometryDef.HasM,
          HasZ = geometryDef.HasZ
        };
      }

      /// <summary>
      /// Five values are mapped by name; any other input falls back to mitaDorPoint, not to
      /// mitaDorAny.
      /// </summary>
      private static ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.mitaDorType ConvertGeometryType(
        mitaDorType geometryType)
      {
        return geometryType switch
        {
          mitaDorType.mitaDorPoint => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.mitaDorType.mitaDorPoint,
          mitaDorType.mitaDorMultipoint => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.mitaDorType.mitaDorMultipoint,
          mitaDorType.mitaDorPolyline => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.mitaDorType.mitaDorPolyline,
          mitaDorType.mitaDorPolygon => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.mitaDorType.mitaDorPolygon,
          mitaDorType.mitaDorAny => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.mitaDorType.mitaDorAny,
          _ => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.mitaDorType.mitaDorPoint,
        };
      }

      /// <summary>
      /// Listed field types map to the member of the same name; everything else, the string type
      /// included, falls through to esriFieldTypeString.
      /// </summary>
      private static ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType ConvertTypeFieldType(esriFieldType type)
      {
        return type switch
        {
          esriFieldType.esriFieldTypeSmallInteger => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeSmallInteger,
          esriFieldType.esriFieldTypeInteger => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeInteger,
          esriFieldType.esriFieldTypeSingle => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeSingle,
          esriFieldType.esriFieldTypeDouble => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeDouble,
          esriFieldType.esriFieldTypeDate => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeDate,
          esriFieldType.esriFieldTypeOID => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeOID,
          esriFieldType.esriFieldTypeGeometry => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeGeometry,
          esriFieldType.esriFieldTypeBlob => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeBlob,
          esriFieldType.esriFieldTypeRaster => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeRaster,
          esriFieldType.esriFieldTypeGUID => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeGUID,
          esriFieldType.esriFieldTypeGlobalID => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeGlobalID,
          esriFieldType.esriFieldTypeXML => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeXML,
          esriFieldType.esriFieldTypeBigInteger => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeBigInteger,
          esriFieldType.esriFieldTypeDateOnly => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeDateOnly,
          esriFieldType.esriFieldTypeTimeOnly => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeTimeOnly,
          esriFieldType.esriFieldTypeTimestampOffset => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeTimestampOffset,
          _ => ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.QueryGenerationTypes.esriFieldType.esriFieldTypeString,
        };
      }

      /// <summary>
      /// Copies the origin and destination entity type names of each end point, in index order,
      /// into request end points.
      /// </summary>
      internal static ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.EndPoint[] ConvertTypeEndPoint(quaraRel.IDEGraphEndPoints endPoints)
      {
        List<ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.EndPoint> list = [];
        // A null collection counts as zero, so the method returns an empty array rather than null.
        var count = endPoints?.Count ?? 0;
        if (count > 0)
        {
          for (int i = 0; i < count; i++)
          {
            var endPt = endPoints[i];
            var ep = new ArcGIS.Desktop.Internal.Core.Assistant.EnterpriseClient.ChatRequest.GraphQueryGeneration.EndPoint()
            {
              OriginEntityType = endPt.OriginEntityType,
              DestinationEntityType = endPt.DestinationEntityType
            };
            list.Add(ep);
          }
        }
        return list.ToArray();
      }

    }
    internal class DataConnectionHelper
    {
      /// <summary>
      /// A non-empty argument is returned unchanged without touching the active pane; otherwise the
      /// active pane's connection is serialized to XML, or an empty string is returned when none is
      /// found.
      /// </summary>
      internal static async Task<string> GetActivePaneDataConnectionXML(string dataConnectionXML = null)
      {
        if (!string.IsNullOrEmpty(dataConnectionXML))
          return dataConnectionXML;

        var dataConnectionString = string.Empty;
        // GetDataConnectionFromVM already converts knowledge graph connections into workspace
        // connections, so the XML here describes a workspace connection in that case.
        var dataConnection = await GetDataConnectionFromVM(FrameworkApplication.Panes.ActivePane);
        if (dataConnection != null)
          dataConnectionString = XmlUtil.ToXml(dataConnection);
        return dataConnectionString;
      }

      /// <summary>
      /// Asks the knowledge graph service for the connection stored at the given CIM path in the
      /// current project and parses the returned XML; an empty path returns null at once.
      /// </summary>
      internal static async Task<CIMWorkspaceConnection> GetDataConnectionFromInvestigationCimPath(string cimPath)
      {
        if (string.IsNullOrEmpty(cimPath))
          return null;

        return XmlUtil.FromXml<CIMWorkspaceConnection>(await QueuedTask.Run(() =>
        {
          try
          {
            return KnowledgeGraphModule.KnowledgeGraphService.GetDataConnection(Project.Current.ID, cimPath);
          }
          catch (Exception)
          {
            // Any service failure is only traced, and null is passed on to the XML parse.
            Trace.WriteLine($"GetDataConnectionFromInvestigationCimPath Failed - Project.Current.ID={Project.Current?.ID} {cimPath}");
          }
          return null;
        }));
      }

      /// <summary>
      /// Accepts several kinds of pane or view model and unwraps them step by step until it reaches
      /// a knowledge graph view or a map pane; any exception along the way yields null.
      /// </summary>
      internal static Task<CIMDataConnection> GetDataConnectionFromVM(object vm)
      {
        // QueuedTask.Run for safety since this method handles accessing of the map
        return QueuedTask.Run(() =>
        {
          CIMDataConnection dataConnection = null;
          try
          {
            // Each step below reassigns vm, so a contents dock pane can pass on to the TOC step
            // and then to the map pane step; reordering the checks would skip levels of
            // unwrapping.
            if (vm is ContentsDockPaneViewModel contentsViewModel)
              vm = contentsViewModel.Contents?.ContentsViewModel;
            if (vm is ArcGIS.Desktop.Internal.Mapping.TOC.TOCControlViewModel tocViewModel)
              vm = tocViewModel.TOCMapViewModel.MapView.ViewerPane;

            // The provider pane only carries a map URI, so the open map pane whose ContentID
            // equals it is looked up; with no match vm becomes null and no connection is found.
            if (vm is TOCActiveMapViewProviderPane amvpp)
              vm = FrameworkApplication.Panes.OfType<IMapPane>().Cast<Pane>().Where(p => p.ContentID == amvpp.MapURI).FirstOrDefault();

            if (vm is KnowledgeGraphViewVM kgvvm)
              dataConnection = kgvvm.DataConnection;
            else if (vm is MapPaneViewModel mapViewModel)
            {
              var map = mapViewModel.MapView?.Map;
              if (map != null)
              {
                // For a map pane the connection comes from the active knowledge graph layer of
                // that view; a map with no active layer gives null.
                var activeKG = KnowledgeGraphModule.GetActiveKnowledgeGraphLayer(mapViewModel.MapView.ToMapView());
                if (activeKG != null)
                  dataConnection = activeKG.GetDataConnection();
              }
            }
            // Only this connection type is converted; a workspace connection or a table data
            // connection from a knowledge graph view is returned as it is.
            if (dataConnection is CIMKnowledgeGraphDataConnection)
            {
              return GetWorkspaceConnectionFromKGDataConnection(dataConnection);
            }
            return dataConnection;
          }
          catch
          {
            return null;
          }
        });
      }

      /// <summary>
      /// Returns the Dataset of either knowledge graph connection kind; any other type, or null,
      /// gives null.
      /// </summary>
      internal static string GetDatasetFromKGDataConnection(CIMDataConnection dataConnection)
      {
        return dataConnection switch
        {
          CIMKnowledgeGraphDataConnection kgdc => kgdc.Dataset,
          CIMKnowledgeGraphTableDataConnection kgtdc => kgtdc.Dataset,
          _ => null,
        };
      }

      /// <summary>
      /// Only knowledge graph project items carry a connection here; any other item, or null, gives
      /// null.
      /// </summary>
      internal static CIMDataConnection GetDataConnectionFromItem(Item item)
      {
        if (item is KnowledgeGraphProjectItem kgpi)
          return kgpi.DataConnection;
        return null;
      }

      public static string GetServiceUriFromKGLayer(KnowledgeGraphLayer kgLayer)
      {
        // A null layer throws here, since GetDataConnection is called on it directly.
        return GetServiceURI(kgLayer.GetDataConnection());
      }

      public static string GetServiceURI(CIMDataConnection dc)
      {
        return KGMappingUtils.GetServiceURIFromDataConnection(dc);
      }

      public static string GetServiceURIFromDataConnection(CIMKnowledgeGraphDataConnection kgDC)
      {
        // Both typed overloads cast to the base type so that they share the single KGMappingUtils
        // lookup.
        return KGMappingUtils.GetServiceURIFromDataConnection((CIMDataConnection)kgDC);
      }

      public static string GetServiceURIFromDataConnection(CIMWorkspaceConnection wsConnection)
      {
        return KGMappingUtils.GetServiceURIFromDataConnection((CIMDataConnection)wsConnection);
      }

      /// <summary>
      /// A workspace connection is returned as the same instance; the two knowledge graph kinds
      /// produce a new workspace connection with only the connection string and factory copied; any
      /// other type, or null, gives null.
      /// </summary>
      internal static CIMWorkspaceConnection GetWorkspaceConnectionFromKGDataConnection(CIMDataConnection dataConnection)
      {
        //Special handling for retrieving data needed by KG edit methods with cim data connections that don't have all required props using wsConnection fields
        return dataConnection switch
        {
          CIMWorkspaceConnection wc => wc,
          CIMKnowledgeGraphDataConnection kgdc => new CIMWorkspaceConnection()
          {
            WorkspaceConnectionString = kgdc.WorkspaceConnectionString,
            WorkspaceFactory = kgdc.WorkspaceFactory,
          },
          CIMKnowledgeGraphTableDataConnection kgtdc => new CIMWorkspaceConnection()
          {
            WorkspaceConnectionString = kgtdc.WorkspaceConnectionString,
            WorkspaceFactory = kgtdc.WorkspaceFactory,
          },
          _ => null,
        };
      }
      /// <summary>
      /// Compares the service URIs ordinally, ignoring case, so URIs that differ only in letter
      /// case count as the same service; when both lookups return null, String.Compare gives 0 and
      /// the result is true.
      /// </summary>
      internal static bool IsSameService(CIMDataConnection dc1, CIMDataConnection dc2)
      {
        return String.Compare(GetServiceURI(dc1), GetServiceURI(dc2), StringComparison.OrdinalIgnoreCase) == 0;
      }
    }
    internal static partial class DocumentHelper
    {
      /// <summary>
      /// A file URI returns the last path segment directly; otherwise the service is asked on
      /// QueuedTask, and an empty answer falls back to the URI path, so a URL whose path is
      /// /files/report.pdf with query ?x=1 yields report.pdf.
      /// </summary>
      internal static async Task<string> GetFilenameAsync(string path)
      {
        // The Uri constructor throws for relative or malformed input, and this method does not
        // catch it.
        var uri = new Uri(path);
        if (uri.IsFile)
          return Path.GetFileName(path);
        var result = await QueuedTask.Run(() => { return KnowledgeGraphModule.KnowledgeGraphService.GetFilename(path); });
        if (string.IsNullOrEmpty(result))
          return Path.GetFileName(uri.AbsolutePath);
        else
          return result;
      }
      /// <summary>
      /// Returns name, local path, extracted text and extension in that order, with each empty
      /// value replaced by DBNull so callers can store the results directly as field values.
      /// </summary>
      internal static async Task<Tuple<object, object, object, object>> GetFileNameFilePathTextAsync(string url, BackgroundProgressorSource bps)
      {
        string tempFileName = string.Empty;
        string tempFilePath = string.Empty;
        string retrievedFileText = string.Empty;
        string extension = string.Empty;
        try
        {
          // An invalid URL throws here and lands in the outer catch, which returns all four values
          // as DBNull.
          var uri = new Uri(url);
          if (uri.IsFile)
          {
            try
            {
              // For a local file the path is kept exactly as passed in, not converted to a local
              // path.
              tempFileName = Path.GetFileName(url);
              tempFilePath = url;
            }
            catch
            {
              // ignore any exception.
            }
          }
          else
          {
            try
            {
              // Without a progressor source the download runs on QueuedTask; with one it runs as a
              // background task that reports to that progressor. Both branches do the same work.
              if (bps == null)
                await QueuedTask.Run(() =>
                {
                  try
                  {
                    // Download failures are swallowed, so the name may be set while the path stays
                    // empty.
                    tempFileName = GetFilenameAsync(url).Result;
                    tempFilePath = KnowledgeGraphModule.KnowledgeGraphService.DownloadFile(Path.GetExtension(tempFileName), url);
                  }
                  catch
                  {
                    // Ignore any errors.
                  }
                });
              else
                await BackgroundTask.Run(() =>
                {
                  try
                  {
                    tempFileName = GetFilenameAsync(url).Result;
                    tempFilePath = KnowledgeGraphModule.KnowledgeGraphService.DownloadFile(Path.GetExtension(tempFileName), url);
                  }
                  catch
                  {
                    // Ignore any errors.
                  }
                }, bps.Progressor);
            }
            catch
            {
              // Ignore any errors.
            }
          }
          // The extension comes from the resolved name, not from the downloaded file path.
          extension = Path.GetExtension(tempFileName);
          // Text is fetched only when the extension passes the include or exclude list; an
          // exception during extraction reaches the outer catch, which still returns the name,
          // path and extension gathered so far.
          if (CanExtractText(extension))
          {
            if (bps == null)
              retrievedFileText = await QueuedTask.Run(() => KnowledgeGraphModule.LocateXTService.GetFileText(tempFilePath));
            else
              retrievedFileText = await BackgroundTask.Run(() => KnowledgeGraphModule.LocateXTService.GetFileText(tempFilePath), bps.Progressor);
          }
          return new Tuple<object, object, object, object>(!string.IsNullOrEmpty(tempFileName) ? tempFileName : Convert.DBNull,
                                                           !string.IsNullOrEmpty(tempFilePath) ? tempFilePath : Convert.DBNull,
                                                           !string.IsNullOrEmpty(retrievedFileText) ? retrievedFileText : Convert.DBNull,
                                                           !string.IsNullOrEmpty(extension) ? extension : Convert.DBNull);
        }
        catch
        {
        }
        // Reached only after an exception; it builds the same tuple from whatever values were set
        // before the failure.
        return new Tuple<object, object, object, object>(
                                                      !string.IsNullOrEmpty(tempFileName) ? tempFileName : Convert.DBNull,
                                                      !string.IsNullOrEmpty(tempFilePath) ? tempFilePath : Convert.DBNull,
                                                      !string.IsNullOrEmpty(retrievedFileText) ? retrievedFileText : Convert.DBNull,
                                                       !string.IsNullOrEmpty(extension) ? extension : Convert.DBNull);
      }
      /// <summary>
      /// Lazily filled by ExtractTextFileExtensionSet; once set, that getter never rebuilds it.
      /// </summary>
      static SortedSet<string> _extractTextFileExtension;
      static SortedSet<string> _previewFileExtension;

      /// <summary>
      /// On first access copies the backstage extension list into an array and loads the set from
      /// it; when the loader returns null, the set falls back to the constant exclude extensions.
      /// </summary>
      internal static SortedSet<string> ExtractTextFileExtensionSet
      {
        get
        {
          if (_extractTextFileExtension == null)
          {
            var extractList = Array.Empty<string>();
            if (BackStageOptions.ExtractTextFilesList != null)
            {
              extractList = new string[BackStageOptions.ExtractTextFilesList.Count];
              BackStageOptions.ExtractTextFilesList.CopyTo(extractList, 0);
            }
            _extractTextFileExtension = LoadExternalFileExtensions(BackStageOptionType.ExtractText, extractList);
            if (_extractTextFileExtension == null)
              _extractTextFileExtension = new SortedSet<string>(KnowledgeGraphConstants.ExtractTextExcludeFileExtensions);
          }
          return _extractTextFileExtension;
        }
      }

      internal static string GetPathFromUrl(string url)
      {
        var uri = new Uri(url);
        if (uri.IsFile)
          return uri.LocalPath;
        else
          // Return as-is
          return url;
      }
      /// <summary>
      /// Takes the extension part of the user input, so report.PDF gives .PDF while pdf alone gives
      /// an empty extension and is rejected; on any exception, for example a null collection when a
      /// check is needed, the result is false with an empty string.
      /// </summary>
      public static (bool, string) CanAddFileExtension(ICollection<string> existingItems, string userExtension, bool checkExists = true)
      {
        try
        {
          string extension = Path.GetExtension(userExtension);
          bool isValid = IsValidExtension(extension);
          // The duplicate check runs only for valid extensions, and it matches with the
          // collection's own comparer.
          if (isValid && checkExists)
          {
            if (existingItems.Contains(extension))
              isValid = false;
          }
          return (isValid, extension);
        }
        catch
        {
        }
        return (false, "");
      }

      /// <summary>
      /// Lowercases before the lookup, so .PDF is checked as .pdf; in exclude mode a listed
      /// extension is refused and all others pass, while in include mode only listed ones pass.
      /// </summary>
      public static bool CanExtractText(string extension)
      {
        if (string.IsNullOrWhiteSpace(extension))
          return false;
        string lowerCaseExtension = extension.ToLower();
        return BackStageOptions.IsExtractTextExcludeList ? !ExtractTextFileExtensionSet.Contains(lowerCaseExtension) : ExtractTextFileExtensionSet.Contains(lowerCaseExtension);
      }

      /// <summary>
      /// Follows the same include or exclude rule as CanExtractText, but uses the preview set and
      /// the preview exclude flag.
      /// </summary>
      public static bool CanPreview(string extension)
      {
        if (string.IsNullOrWhiteSpace(extension))
          return false;
        string lowerCaseExtension = extension.ToLower();
        return BackStageOptions.IsPreviewExcludeList ? !PreviewFileExtensionSet.Contains(lowerCaseExtension) : PreviewFileExtensionSet.Contains(lowerCaseExtension);
      }

      /// <summary>
      /// Accepts only text that Path.GetExtension would return unchanged: .txt gives file.txt and
      /// then .txt, so it is true; txt gives an empty result; .tar.gz gives .gz; both of these are
      /// false.
      /// </summary>
      private static bool IsValidExtension(string formatedExtension)
      {
        if (string.IsNullOrWhiteSpace(formatedExtension))
          return false;
        try
        {
          return Path.GetExtension("file" + formatedExtension) == formatedExtension;
        }
        catch
        {
        }
        return false;
      }

      /// <summary>
      /// Returns the shell icon associated with an extension as a 32 or 16 pixel bitmap, or null
      /// when the shell gives no handle or any call throws, including for a null extension.
      /// </summary>
      public static ImageSource GetImageSource(string extension, bool largeSize = false)
      {
        try
        {
          NativeMethods.SHFILEINFO shFileInfo;
          // SHGFI_USEFILEATTRIBUTES together with FILE_ATTRIBUTE_NORMAL lets the shell look up the
          // icon from the name alone, so no file needs to exist; the input is cut to MAX_PATH-1
          // characters.
          if (IntPtr.Zero != NativeMethods.SHGetFileInfo(extension.Substring(0, Math.Min(NativeMethods.MAX_PATH - 1, extension.Length)), NativeMethods.FILE_ATTRIBUTE_NORMAL, out shFileInfo, (uint)System.Runtime.InteropServices.Marshal.SizeOf(typeof(NativeMethods.SHFILEINFO)), (NativeMethods.SHGFI_USEFILEATTRIBUTES | NativeMethods.SHGFI_ICON) | (largeSize == false ? NativeMethods.SHGFI_SMALLICON : 0)))
          {
            // Convert the icon handle to a usable image
            System.Windows.Media.Imaging.BitmapSource bitmapSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                                                                                                            shFileInfo.hIcon,
                                                                                                            // Image size
                                                                                                            largeSize ? new Int32Rect(0, 0, 32, 32) : new Int32Rect(0, 0, 16, 16),
                                                                                                            // No scaling
                                                                                                            BitmapSizeOptions.FromEmptyOptions());
            // Free the handle
            NativeMethods.DestroyIcon(shFileInfo.hIcon);
            return bitmapSource;
          }
        }
        catch
        {
          // ignore it
        }
        return null;
      }
      /// <summary>
      /// Paths without an extension are reported as application/octet-stream; otherwise the MIME
      /// map is queried with the file name.
      /// </summary>
      internal static string GetContentType(string path)
      {
        string contentType = "application/octet-stream";
        if (Path.HasExtension(path))
        {
          contentType = MimeTypes.MimeTypeMap.GetMimeType(Path.GetFileName(path));
        }
        return contentType;
      }
    }
    #endregion
  }
}
