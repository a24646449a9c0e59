using System;
using System.Windows;
using System.Windows.Media;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Mapping;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// What the wizard needs from the host: whether it runs inside the application, its colours,
    /// the mapping module, the project (repository) id, the active map's path, and the engine's objects.
    /// </summary>
    internal static class ServiceMethods
    {
        /// <summary>True when the wizard runs inside the application (its framework application is up).</summary>
        internal static bool isPro => FrameworkApplication.Current != null;

        /// <summary>The text colour of the application's theme, as #AARRGGBB; black outside it.</summary>
        internal static string fg_color => brush_color("Esri_TextControlBrush", Colors.Black);

        /// <summary>The background colour of the application's theme, as #AARRGGBB; white outside it.</summary>
        internal static string bg_color => brush_color("Esri_ControlBackgroundBrush", Colors.White);

        static string brush_color(string key, Color fallback)
        {
            var brush = Application.Current?.TryFindResource(key) as SolidColorBrush;
            return (brush?.Color ?? fallback).ToString();
        }

        /// <summary>The mapping module, found by its id; null when it is not loaded.</summary>
        internal static IInternalMappingModule MappingInternal
        {
            get { return isPro ? FrameworkApplication.FindModule("esri_mapping") as IInternalMappingModule : null; }
        }

        /// <summary>The id of the open project, which the engine knows as its repository; 0 without one.</summary>
        internal static int repID
        {
            get { return Project.Current != null ? Project.Current.GetID() : 0; }
        }

        /// <summary>The uri of the active view's map; empty without one.</summary>
        internal static string mapPath
        {
            get { return MappingInternal?.ActiveMapView?.MapURI ?? string.Empty; }
        }

        /// <summary>
        /// The engine's object of the interface, found through the service manager (a service
        /// registered in this process first); throws when there is none.
        /// </summary>
        internal static T CreateObject<T>() where T : class
        {
            var obj = ServiceManager.Find<T>();
            if (obj == null)
                throw new InvalidOperationException($"No {typeof(T).Name} is available.");
            return obj;
        }
    }
}
