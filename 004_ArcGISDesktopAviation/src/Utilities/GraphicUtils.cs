/*
 * Keeps a shared static list of per-point graphic sets and builds the multi-line label shown
 * beside an obstacle in 2D. For each text property marked for display, the label adds one line
 * coloured with that property's RGB strings. Obstacle and ground elevations come from the first
 * intersected surface. Surface name, intersected elevation and delta come from the surface with
 * the largest DeltaHeight. Heights are converted from meters to the selected unit, then rounded to
 * each property's decimal places. The whole label is wrapped in a size-9 font tag, using ArcGIS
 * text formatting tags.
 */
using ArcGIS.Desktop.Aviation.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.CIM;
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Threading.Tasks;
using Geometry = ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Aviation.ViewModels;

namespace ArcGIS.Desktop.Aviation.Utilities
{
    class GraphicUtils : ViewModelBase
    {
        /// <summary>
        /// Shared by every caller; entries are added elsewhere and removed through ClearList.
        /// </summary>
        public static List<CoordinatePointGraphics> CoordinatePointGraphics = new List<CoordinatePointGraphics>();
        private static readonly object _lock = new object();
        /// <summary>
        /// The argument must not be CoordinatePointGraphics itself, because removing from a List
        /// while enumerating it throws InvalidOperationException. Overlays are disposed before each
        /// set leaves the shared list.
        /// </summary>
        public static void ClearList(List<CoordinatePointGraphics> graphicsToBeRemoved)
        {
            foreach (CoordinatePointGraphics coordinatePoint in graphicsToBeRemoved)
            {
                coordinatePoint.DisposeGraphics();
                CoordinatePointGraphics.Remove(coordinatePoint);
            }
        }

      
        static string WrapInColorTag(TextSymbolProperty properties, string text)
        {
            // With colour strings "255", "0" and "0", text "A" becomes "<CLR 255 0 0> A </CLR>".
            return $"<CLR {properties.RedColorString} {properties.GreenColorString} {properties.BlueColorString}> {text} </CLR>";
        }
        static string WrapInFontTag(int size, string text)
        {
            return $"<FNT size=\"{size}\">{text}</FNT>";
        }

        public static async Task<string> EvaluateObstacleGenerateIntersectedText(CoordinatePoint point)
        {
            List<string> texts = new List<string>();
            EvaluateObstacleModel firstIS = point.IntersectedSurfaces.FirstOrDefault();
          

            // Callers treat the empty result as "no label".
            if (firstIS == null)
            {
                return string.Empty;
            }
            await QueuedTask.Run(() =>
            {
                // Hidden properties are filtered out, so Find returns null for them and their
                // lines are omitted. Names are matched by exact string against the stored
                // SymbolProperty values.
                var textPropertyList = AviationModule.EvaluateObstacleVM.TextSymbolPropertiesCollection.Where(item => item.IsDisplay).ToList();
                var ObstacleElevation = textPropertyList.Find(p=>p.SymbolProperty == "ObstacleElevation");
                var ObstacleCoordinate = textPropertyList.Find(p => p.SymbolProperty == "ObstacleCoordinate");
                var GroundElevation = textPropertyList.Find(p => p.SymbolProperty == "GroundElevation");
                var IntersectedSurfaces = textPropertyList.Find(p => p.SymbolProperty == "IntersectedSurfaces");
                var InersectedElevation = textPropertyList.Find(p => p.SymbolProperty == "InersectedElevation");
                var DeltaHeight = textPropertyList.Find(p => p.SymbolProperty == "DeltaHeight");
                // The header is always added, so a count of 1 at the end means no property line
                // was produced.
                texts.Add(Resources.EvaluateObstacleResources.Header_ObstacleInformation + ":");
             
                if (ObstacleCoordinate != null)
                {
                    texts.Add(WrapInColorTag(ObstacleCoordinate, point.CoordinateLocation));
                }
                if (ObstacleElevation != null)
                {
                    texts.Add(WrapInColorTag(ObstacleElevation, StringFormatKeyValue(Resources.EvaluateObstacleResources.Header_ObstacleElevation, ToStringRoundedUOM(firstIS.ObstacleHeight, ObstacleElevation.DecimalPlace), ':')));
                }
                if (GroundElevation != null)
                {
                    texts.Add(WrapInColorTag(GroundElevation, StringFormatKeyValue(Resources.EvaluateObstacleResources.Header_GroundElevation, ToStringRoundedUOM(firstIS.GroundZ, GroundElevation.DecimalPlace), ':')));
                }
                if (point.IntersectedSurfaces.Count() > 0)
                {
                    // Keeps the surface with the largest DeltaHeight, and ties keep the earlier
                    // one. Deltas -4, 1.5 and 0.2 select 1.5.
                    EvaluateObstacleModel toDisplay = point.IntersectedSurfaces.First();
                    foreach (EvaluateObstacleModel EVModel in point.IntersectedSurfaces.ToList())
                    {
                        if (toDisplay.DeltaHeight < EVModel.DeltaHeight)
                        {
                            toDisplay = EVModel;
                        }
                    }
                    // Zero counts as intersected here.
                    string strIntersected = toDisplay.DeltaHeight >= 0 ? Resources.EvaluateObstacleResources.Intersected : Resources.EvaluateObstacleResources.NotIntersected;
                    if (IntersectedSurfaces != null)
                    {
                        texts.Add(WrapInColorTag(IntersectedSurfaces, StringFormatKeyValue(toDisplay.IntersectedSurfaceName, strIntersected,':')));
                    }
                    if (InersectedElevation != null)
                    {
                        texts.Add(WrapInColorTag(InersectedElevation, StringFormatKeyValue(Resources.EvaluateObstacleResources.Header_IntersectedElevation, ToStringRoundedUOM(toDisplay.IntersectedHeight, InersectedElevation.DecimalPlace),':')));
                    }
                    if (DeltaHeight != null)
                    {
                        texts.Add(WrapInColorTag(DeltaHeight, StringFormatKeyValue(Resources.EvaluateObstacleResources.Header_DeltaHeight, ToStringRoundedUOM(toDisplay.DeltaHeight, DeltaHeight.DecimalPlace),':')));
                    }
                }
            });
            // Only the header is present, so the label is suppressed.
            if (texts.Count == 1)
            {
                return "";
            }
            return WrapInFontTag(9,string.Join(Environment.NewLine, texts.ToArray()));
        }

        private static string ToStringRounded(double value, int decimalPlace)
        {
            // Math.Round uses round-half-to-even by default, so 2.5 at 0 places gives "2".
            // ToString follows the current culture's decimal separator.
            return Math.Round(value, decimalPlace).ToString();
        }
        private static string ToStringRoundedUOM(double value, int decimalPlace)
        {
            // The value is assumed to be in meters. The unit text is appended after a space, for
            // example "12.3" plus the selected unit string.
            var convertValue = Utils.ConvertUnits(value, esriUnits.esriMeters, AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnit);
            string unit = AviationModule.EvaluateObstacleVM.CurrentEvaluateObstacle.SelectedUnitString;
            return String.Format("{0} {1}", ToStringRounded(convertValue, decimalPlace), unit);
        }

        private static string StringFormatKeyValue(string key, string value,char seperator = ' ')
        {
            // ("Delta Height", "1.5 m", ':') gives "Delta Height : 1.5 m"; the default separator
            // yields three spaces between key and value.
            return string.Format("{0} {1} {2}", key, seperator, value);
        }
       
       
    }
}
