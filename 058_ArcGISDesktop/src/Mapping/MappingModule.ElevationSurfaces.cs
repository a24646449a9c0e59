using System;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

namespace ArcGIS.Desktop.Mapping
{
  /// <summary>What the elevation surfaces ask of the module: the map's definition now, and the user told of transformations and unknown coordinate systems.</summary>
  internal sealed partial class MappingModule
  {
    /// <summary>The CIM definition of the project's map at the path (null when the engine has none); on the worker thread.</summary>
    internal CIMMap QueryMapDefinition(int repositoryID, string mapPath)
    {
      var payloads = MapAuthoringService.QueryMapDefinitions(repositoryID, new[] { mapPath }, CIMPayloadFormat.XML);
      return payloads == null || payloads.Length == 0 ? null : InternalCoreModule.CIMPayloadUtil.Deserialize<CIMMap>(payloads[0]);
    }

    /// <summary>A transformation was added to the map for the new data: the user is told, to check it.</summary>
    internal static void ConfirmTransformation(string mapURI) =>
      FrameworkApplication.AddNotification(new Notification { Title = AddDataRes.TransformationWarningTitle, Message = $"{AddDataRes.TransformationWarningMessage} ({Current.FindMap(mapURI)?.Name})" });

    /// <summary>The new data needs a transformation the map has none of: the user is told.</summary>
    internal static void NotifyMissingTransformation(string mapURI) =>
      FrameworkApplication.AddNotification(new Notification { Title = AddDataRes.TransformationWarningTitle, Message = $"{AddDataRes.MissingTransformationWarningNotificationMessage} ({Current.FindMap(mapURI)?.Name})" });

    /// <summary>Data of an unknown coordinate system was not added to the map: the user is told which (their names one a line).</summary>
    internal static void PrepareToastForUndefinedCoordinateSystem(Map map, int count, string names) =>
      FrameworkApplication.AddNotification(new Notification
      {
        Title = $"{(count == 1 ? AddDataRes.Unknown_CoordinateSystem_ToastTitle : AddDataRes.Unknown_CoordinateSystems_ToastTitle)} ({map?.Name})",
        Message = $"{(count == 1 ? AddDataRes.Unknown_CoordinateSystem_ToastMessage : AddDataRes.Unknown_CoordinateSystems_ToastMessage)}{Environment.NewLine}{names}",
      });
  }
}
