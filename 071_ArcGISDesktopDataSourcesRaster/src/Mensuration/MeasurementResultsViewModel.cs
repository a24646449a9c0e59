/*
 * Writes a plain-text mensuration report and provides helpers that classify measurement results
 * and release segment properties. GenerateReport takes SelectedResults, or every item in the
 * results view when SelectedResults is null, and groups the items by ImageID. For each group it
 * writes a header, then each measurement's details through WriteMeasurementDetails. Multi-segment
 * measurements first list their name, description and segment count, then each segment under a
 * numbered label. The three predicates sort results into point, line and polygon kinds by
 * measurement method, and DisposeSegmentProps disposes the disposable values in a property
 * dictionary and clears the caller's reference.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Mensuration
{
    internal partial class MeasurementResultsViewModel : ViewModelBase
    {
        /// <summary>
        /// Throws ArgumentNullException before any file is opened if neither results source is
        /// available. StreamWriter with a path creates the file or overwrites an existing one.
        /// </summary>
        private void GenerateReport(string outputPath)
        {
            // Marks the break between two measurements of the same image; the heavier "=" rule
            // frames each image header instead.
            void WriteSeparator(StreamWriter sw)
            {
                sw.WriteLine(
                    "     --------------------------------------------------------------------");
            }

            // Writes nothing when either argument is null. The counter is pre-incremented, so
            // labels start at 1, giving "Segment 1", "Segment 2" and so on, each followed by a
            // blank line.
            void WriteMultiSegmentMeasurementDetails(
              IMeasurementResultInterop[] results,
              StreamWriter sw)
            {
                if (results == null || sw == null)
                    return;
                int segmentNumber = 0;
                foreach (IMeasurementResultInterop result in results)
                {
                    WriteMeasurementDetails(result, sw,
                      string.Format("{0} {1}",
                      LocalResources.MensurationResources.Segment,
                      ++segmentNumber));
                    sw.WriteLine();
                }
            }

            // Because the fallback applies only when SelectedResults is null, an empty selection
            // produces a report with headers but no image groups.
            IEnumerable<dynamic> results = this.SelectedResults ??
                          this.MeasurementResultsView?.SourceCollection?.Cast<dynamic>();
            if (results == null)
                throw new System.ArgumentNullException();
            // GroupBy keeps keys in order of first appearance and items in their original order.
            // ToList materialises each group so that Count and index access below work on a fixed
            // list.
            var groupedResults = results.GroupBy(item => item.ImageID).Select(gResults => new
            { Key = gResults.Key, Values = gResults.ToList() });
            using (StreamWriter sw = new StreamWriter(outputPath))
            {
                sw.WriteLine(LocalResources.MensurationResources.Report);
                // The version number is the constant 1.0, formatted with one decimal place.
                sw.WriteLine(string.Format(
                  "{0} {1:F1}", LocalResources.RasterResources.Version, 1.0));
                foreach (var groupedResult in groupedResults)
                {
                    sw.WriteLine();
                    sw.WriteLine(
                      "====================================================================");
                    sw.WriteLine(string.Format("{0} : {1}",
                      LocalResources.MensurationResources.ImageID,
                      (object)groupedResult.Key));
                    // The source URL and sensor fields come from the group's first item only.
                    // Since groups are never empty, this is null only when that first item is
                    // null, and then these header lines are skipped.
                    dynamic firstResult = groupedResult.Values.FirstOrDefault();
                    if (firstResult != null)
                    {
                        sw.WriteLine(string.Format("{0} : {1}",
                          LocalResources.MensurationResources.SourceURL,
                          (object)firstResult.SourceURL));
                        // Sensor lines are written only for items of this type that report the
                        // member, so other item types and items without sensor data get no sensor
                        // lines.
                        ObservableDynamicObject dynamicObject =
                          firstResult as ObservableDynamicObject;
                        if (dynamicObject != null)
                        {
                            if (dynamicObject.HasDynamicMember("SensorName"))
                                sw.WriteLine(string.Format("{0} : {1}",
                                  (object)LocalResources.MensurationResources.SensorName,
                                  (object)firstResult.SensorName));
                            if (dynamicObject.HasDynamicMember("SensorModel"))
                                sw.WriteLine(string.Format("{0} : {1}",
                                  (object)LocalResources.MensurationResources.SensorModel,
                                  (object)firstResult.SensorModel));
                        }
                    }
                    sw.WriteLine(
                      "====================================================================");
                    int count = groupedResult.Values.Count;
                    for (int index = 0; index < count; ++index)
                    {
                        var measurement = groupedResult.Values[index];
                        // Null entries are skipped entirely, including their separator.
                        if (measurement != null)
                        {
                            if (measurement.IsMultiSegment)
                            {
                                sw.WriteLine(string.Format("     {0} : {1}",
                                  (object)LocalResources.RasterResources.Name, (object)measurement.Tag));
                                sw.WriteLine(string.Format("     {0} : {1}",
                                  (object)LocalResources.RasterResources.Description, (object)measurement.Description));
                                sw.WriteLine(string.Format("     {0} : {1}",
                                  (object)LocalResources.MensurationResources.NumberOfSegments,
                                  (object)measurement.ResultInfoInterops.Length));
                                sw.WriteLine();
                                // The casts are needed because the members are read through
                                // dynamic and must match the helper's static parameter types.
                                WriteMultiSegmentMeasurementDetails(
                                  (IMeasurementResultInterop[])measurement.ResultInfoInterops, sw);
                            }
                            else
                            {
                                // Single measurements get an empty label, unlike the numbered
                                // segment labels.
                                WriteMeasurementDetails(
                                  (IMeasurementResultInterop)measurement.ResultInfoInterop, sw,
                                  "");
                            }
                            // The separator goes only between items. With three measurements, it
                            // follows indexes 0 and 1 but not 2.
                            if (index < count - 1)
                                WriteSeparator(sw);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each predicate calls GetMeasurementMethod once per comparison until one matches, so a
        /// method outside a kind's list is queried once for every listed value.
        /// </summary>
        private Func<IMeasurementResultInterop, bool> IsPointMeasurement => (IMeasurementResultInterop result) =>
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationPoint ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationPoint3D ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationCentroid ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationCentroid3D;
        private Func<IMeasurementResultInterop, bool> IsLineMeasurement => (IMeasurementResultInterop result) =>
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationDistanceAndAngle ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationDistanceAndAngle3D ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationHeightFromBaseAndTop ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationHeightFromBaseAndTopShadow ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationHeightFromTopAndTopShadow;
        private Func<IMeasurementResultInterop, bool> IsPolygonMeasurement =>  (IMeasurementResultInterop result) =>
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationAreaAndPerimeter ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationAreaAndPerimeter3D ||
          result.GetMeasurementMethod() == esriMensurationOperation.esriMensurationVolume;

        /// <summary>
        /// Taken by ref so that the caller's variable itself is set to null afterwards. A null
        /// dictionary is a no-op, and values that are not IDisposable are left untouched.
        /// </summary>
        private void DisposeSegmentProps(
          ref IReadOnlyDictionary<string, object> allSegmentProps)
        {
          if (allSegmentProps == null)
            return;
          foreach (KeyValuePair<string, object> segmentProp in (IEnumerable<KeyValuePair<string, object>>) allSegmentProps)
          {
            if (segmentProp.Value is IDisposable disposable)
              disposable.Dispose();
          }
          allSegmentProps = (IReadOnlyDictionary<string, object>) null;
        }
    }
}
