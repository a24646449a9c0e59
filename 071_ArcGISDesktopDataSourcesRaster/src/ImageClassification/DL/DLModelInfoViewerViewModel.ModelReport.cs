/*
 * Builds a self-contained HTML report that compares deep learning models listed in
 * Settings.Models, writes it next to the given location with an .html extension and opens it with
 * the system's default handler. The models are read through dynamic member access, so each item
 * must expose members such as ModelType.Value, FolderName, Classes, TrainValidLoss and HtmlPath.
 * The report gets one section per distinct model type, in order of first appearance. Each section
 * holds a training data table, a list of class names, a results table and, for object detection
 * and image classification, a sentence naming the best-scoring model. All markup is collected in
 * one StringBuilder and written in a single step before the file is opened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Catalog;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
    internal partial class DLModelInfoViewerViewModel : ViewModelBase
    {
        /// <summary>
        /// Convert.ToString turns dynamic or JSON-backed values into text, giving an empty string
        /// for null. HtmlEncode then escapes characters such as &lt; and &amp; so that model names
        /// and paths cannot break the markup.
        /// </summary>
        private static string EncodeHtml(object value)
        {
            return WebUtility.HtmlEncode(Convert.ToString(value));
        }

        private void CreateModelReportAtLocation(string location)
        {
            // A null, empty or whitespace location returns before anything is built, written or
            // opened.
            if (string.IsNullOrWhiteSpace(location))
                return;

            StringBuilder contentBuilder = new StringBuilder();
            List<string> allModelTypes = new List<string>();
            // Settings.Models must be an ObservableCollection<object> for the loops below. Every
            // item is then treated as dynamic, so a missing member fails only at run time when
            // that item is reached.
            ObservableCollection<object> Results = Settings.Models as ObservableCollection<object>;
            // The stylesheet is inlined into the style tag of the template, so the report needs no
            // external files.
            string appCss = @"body{
    font-family: Arial, Helvetica, sans-serif;
    font-size:14px;
    padding:1em;
    max-width:960px;
    margin: 0 auto;
}
h1 {
    color: #007AC2;
    font-size: 35px;
}
h2 {
    color: white;
    background-color: #007AC2;
    font-size: 25px;
}
/* section headers */
h3 {
    background-color: #d9dd69;
    font-size: 16px;
    line-height: 20px;
    padding: 3px;
    padding-left: 6px;
    margin-top:1.8em;
}
/* table styles */
table {
    border-collapse: collapse;
    border:1px solid #ccc;
    //border-top:7px solid #444;
    width:95%;
    margin: 0 0 0 5%;
}
table tbody tr td{
    border-bottom:1px solid #ccc;
}
table tbody tr td {
    width:auto;
    border-left:1px solid #ccc;
    padding: 5px;
    font-size:14px;
    color: #444;
}
table tbody tr td:nth-child(2n) {
    background-color:#eee;
}
table thead tr th {
    border-left:1px solid #ccc;
    padding:5px 3px;
    font-size:14px;
    text-align:left;
    border-top:#ccc 1px solid;
}
table thead tr th {
     background-color:#e9eea9;
}
div.center img {
     max-width:95%;
     margin:0 0 0 5%;
     border: none;
}
h5.caption {
     font-size:15px;
     color: #007AC2;
     margin:0 0 0 5%;
}
";

            // This base64 text goes unchanged into the src of a data URI img tag, which keeps the
            // report to a single file.
            string thumbnailData =
                    "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAAyhpVFh0WE1MOmNvbS5hZG9iZS54bXAAAAAAADw/eHBhY2tldCBiZWdpbj0i77u/IiBpZD0iVzVNME1wQ2VoaUh6cmVTek5UY3prYzlkIj8+IDx4OnhtcG1ldGEgeG1sbnM6eD0iYWRvYmU6bnM6bWV0YS8iIHg6eG1wdGs9IkFkb2JlIFhNUCBDb3JlIDUuNi1jMTQwIDc5LjE2MDQ1MSwgMjAxNy8wNS8wNi0wMTowODoyMSAgICAgICAgIj4gPHJkZjpSREYgeG1sbnM6cmRmPSJodHRwOi8vd3d3LnczLm9yZy8xOTk5LzAyLzIyLXJkZi1zeW50YXgtbnMjIj4gPHJkZjpEZXNjcmlwdGlvbiByZGY6YWJvdXQ9IiIgeG1sbnM6eG1wPSJodHRwOi8vbnMuYWRvYmUuY29tL3hhcC8xLjAvIiB4bWxuczp4bXBNTT0iaHR0cDovL25zLmFkb2JlLmNvbS94YXAvMS4wL21tLyIgeG1sbnM6c3RSZWY9Imh0dHA6Ly9ucy5hZG9iZS5jb20veGFwLzEuMC9zVHlwZS9SZXNvdXJjZVJlZiMiIHhtcDpDcmVhdG9yVG9vbD0iQWRvYmUgUGhvdG9zaG9wIENDIDIwMTggKE1hY2ludG9zaCkiIHhtcE1NOkluc3RhbmNlSUQ9InhtcC5paWQ6RjM1QTc0MDhDQzFGMTFFODhBM0NCMjI5NTZCQkVDQzIiIHhtcE1NOkRvY3VtZW50SUQ9InhtcC5kaWQ6RjM1QTc0MDlDQzFGMTFFODhBM0NCMjI5NTZCQkVDQzIiPiA8eG1wTU06RGVyaXZlZEZyb20gc3RSZWY6aW5zdGFuY2VJRD0ieG1wLmlpZDpGMzIyRDk3RkNDMUYxMUU4OEEzQ0IyMjk1NkJCRUNDMiIgc3RSZWY6ZG9jdW1lbnRJRD0ieG1wLmRpZDpGMzIyRDk4MENDMUYxMUU4OEEzQ0IyMjk1NkJCRUNDMiIvPiA8L3JkZjpEZXNjcmlwdGlvbj4gPC9yZGY6UkRGPiA8L3g6eG1wbWV0YT4gPD94cGFja2V0IGVuZD0iciI/PgPKTtwAAAOsSURBVHjaxFdtSFNhFH6n8yNjblkWCU03igqspiFCiJpFsH64CVH9nH391EEEBQWC/StDrR8RVFpQ9idnPzJEZEZQQuL8AD8wXUZ+VmyNlqa2zjPeO65zm3cf5guH+95z732f857znPOeK/N4PGwjRxzb4CGP5uOZ+kO1dKkUqep2VPSaw1lDFmkIAC5X7qxM2XeCyeITmWf5D3MPtbEl51RYRkQTAh+4dyd0xb2fR9aXAwK4+D4uSQHvZMWUAzcqXujo0kPSQmKprj/TAD3cLjYC938XXIxCYI+1B7DgQ5JjJPegcC9vfoyYA1QAxz2IGHYWnH0+osLOSIq4vpPEuOc9Ns1AKBM34ht/xh6NV2pLF5q61M7GfGGxAWeOyzpX3lAdbhaQAdZCraqIxKt8O+ZgHwamZzJ7B5O5YVXkdjuFwoY5CUJiJJ0uQKgs/JktHAM814+v5M3NdjtLt3/V37129I0fSDEH0cGoIHzxGgHe0DuyiDmgmpq9TwtaOSgWh4tAQFMgcAy+cyM3IvIQdPVPOhov6LYQqIm73c45M0ogpjWyRlzdNCSomAaRDtlkxiYEA1aRUPuxXx6/uNROL1XxRZ/xnX0iqUEqrlWK6RvE1VZQsl958HCm76W+7s/sXcegE2EMWoqFjzmog8RKglDA2Kri9NZcnXpaEaoU0xoWAjfszc5grc09bPLLD6bZvZ2VnDzAhgcmYURLUA7wGMPVT0ie8kywkVhJirOVPQoJpdiAnXe87veCY4yPznqN4R4xhCQhASEs30m20bxWaim+dfmBR8wDgIqHYIxCuSl0FtAicP9WFCCa+8fWVwX9S/GVmksycfpl7Epb8R7CgOFy/g5+FnCQBjEHSDdC19PQTbi1Xdqhtnx/DviV4hYinEFfluMNAzwBY8ABEBHPg5ZibYIcWVCLmHNjAP6K5DZJVt7VZgey4GdXY6iGxExEA3GV+rLcQFlgDlkH1H3DGtFZAG/kkczFsg4IIfCBY2BORqgWk5MmEuYXXiL9+FmAl2zgBidosJHDPZrJs8kYUSkm8ALsVii7dHUI3hCIuMZZILkf6ITbhYF5ont+BlNa0AfGT0MVd6klFDivGTKpZ4HUfgDVoxNewSFVmtGUrE4Z8+sH9IVSj2LJXTGPPdh/iquyzmnq7qSmpZb/r64YITjPzwOw15ES/6s8Fl1xNP8FHuWRi6v0ru4mVEON1MY0qrY8WClej6440KiLRVcsi+bveEP/DWM1/gkwAK5lLkfdY/NXAAAAAElFTkSuQmCC";


            // The template opens the html, head, body and div elements, which are closed only
            // after all sections are appended.
            string htmlTemplate = @"<html>
<head>
<title>AI Model Assessment Report</title>
<style>
" + appCss + @"</style>
<meta http-equiv = ""Content-Type"" content = ""text/html; charset=utf-8"">
<meta http-equiv = ""X-UA-Compatible"" content = ""IE=11,IE=10,IE=9,IE=Edge""/>
</head>
<body><div class=""left"">
<img style=""width:64px;"" src=""data:image/bmp;base64,"
            + thumbnailData +
            @"""/>
<h1>AI Model Assessment Report</h1>";

            contentBuilder.Append(htmlTemplate);

            //get all distinct model types
            foreach (dynamic result in Results)
            {
                // Model types are deduplicated while keeping first-seen order, which sets the
                // order of the report's sections.
                string modelType = result.ModelType.Value;
                if (!allModelTypes.Contains(modelType))
                    allModelTypes.Add(modelType);
            }

            //for each model type, generate a section of HTML
            foreach (var modelType in allModelTypes)
            {
                // Puts a space before each uppercase letter and trims the leading one, so
                // "ObjectDetection" becomes " Object Detection" and then "Object Detection".
                string title = modelType.Select(x => Char.IsUpper(x) ? " " + x : x.ToString()).Aggregate((a, b) => a + b).Trim();
                contentBuilder.AppendFormat("<h2>Model Type: {0}</h2>", EncodeHtml(title));

                //create table header
                string tableHeaderHTML = @"<h3>Training Data Infomation</h3>
<table cellspacing=""0"" cellpadding=""0"" >
<tbody>
<thead>
<tr>
<th class=""laligh"">Model Name</th>
<th>Tile Size Height</th>
<th>Tile Size Width</th>
<th>Number of Classes</th>
<th>MetaDataFormat</th>
</tr><tr></tr></thead>
";
                contentBuilder.Append(tableHeaderHTML);

                //create table body
                contentBuilder.AppendLine("<tbody>");
                // Each section scans every result again and keeps only those whose type matches
                // the current section.
                foreach (dynamic result in Results)
                {
                    string td = @"<tr>
<td class=""laligh""> {0} </td>
<td> {1} </td>
<td> {2} </td>
<td> {3} </td>
<td> {4} </td>
</tr>
";
                    // Classes.Count is a number, so it is the only cell value that is not
                    // HTML-encoded.
                    if (string.Equals(modelType, result.ModelType.Value))
                        contentBuilder.Append(string.Format(td,
                            EncodeHtml(result.FolderName),
                            EncodeHtml(result.TileSizeHeight),
                            EncodeHtml(result.TileSizeWidth),
                            result.Classes.Count,
                            EncodeHtml(result.MetaDataFormat)));

                }
                contentBuilder.AppendLine("</tbody>");
                contentBuilder.AppendLine("</table>");

                //create classlist title
                List<string> allClasss = new List<string>();
                // Collects the union of class names over all models of this type, deduplicated in
                // first-seen order. This list drives the heading and the per-class best-model
                // search below.
                foreach (dynamic result in Results)
                {
                    if (string.Equals(modelType, result.ModelType.Value))
                    {
                        foreach (dynamic eachclass in result.Classes)
                        {
                            // Each class entry is read by its "Name" key, and entries with the
                            // same name across models collapse into one.
                            string className = eachclass.GetValue("Name");
                            if (!allClasss.Contains(className))
                                allClasss.Add(className);
                        }
                    }
                }
                contentBuilder.AppendFormat("<h3>Classes: {0}</h3>", string.Join(", ", allClasss.Select(c => EncodeHtml(c))));

                //create result table
                string resultsHTML = @"<h3>Results</h3>
<table cellspacing=""0"" cellpadding=""0"" >
<tbody>
<thead>
<tr>
<th class=""laligh"">Model Name</th>
<th>Model Type</th>
<th>Learning Rate</th>
<th>Backbone</th>
<th>Model Metrics</th>
<th>Training Loss</th>
<th>Validation Loss</th>
<th>Time</th>
</tr><tr></tr></thead>
";
                contentBuilder.Append(resultsHTML);

                contentBuilder.AppendLine("<tbody>");
                foreach (dynamic result in Results)
                {
                    if (string.Equals(modelType, result.ModelType.Value))
                    {
                        string td = @"<tr>
<td class=""laligh""> {0} </td>
<td> {1} </td>
<td> {2} </td>
<td> {3} </td>
<td> {4} </td>
";
                        contentBuilder.Append(string.Format(td,
                        EncodeHtml(result.FolderName),
                        EncodeHtml(result.ModelName),
                        EncodeHtml(result.LearningRate),
                        EncodeHtml(result.BackBone),
                        EncodeHtml(result.AnalysisModel)));
                        // When a model has no loss history, the two loss cells and the time cell
                        // all show the same NotAvailable resource text.
                        if (!result.IsTrainValidLossExist)
                        {
                            td = @"<td> {0} </td>
<td> {0} </td>
<td> {0} </td>
";
                            contentBuilder.Append(string.Format(td, ImageClassificationResources.NotAvailable));
                        }
                        else
                        {
                            td = @"<td> {0} </td>
<td> {1} </td>
<td> {2} </td>
";
                            // Takes the last entry of TrainValidLoss for both losses, so when
                            // IsTrainValidLossExist is true the list must hold at least one entry.
                            contentBuilder.Append(string.Format(td,
                            EncodeHtml(result.TrainValidLoss[result.TrainValidLoss.Count - 1].TrainingLoss),
                            EncodeHtml(result.TrainValidLoss[result.TrainValidLoss.Count - 1].ValidationLoss),
                            EncodeHtml(result.TotalTrainingTime)));
                        }

                        contentBuilder.AppendLine("</tr>");
                    }
                }
                contentBuilder.AppendLine("</tbody>");
                contentBuilder.AppendLine("</table>");

                //compare the models and create result section based on that, considering the model type
                if (string.Equals(modelType, "ObjectDetection")) //model type = "ObjectDetection"
                {
                    // Maps each class name to the best model found so far as (folder name, average
                    // precision, html path). Every class is seeded with ("", 0, ""), so each key
                    // in allClasss exists and a score of 0 marks a class with no winner.
                    var bestModels = new Dictionary<string, Tuple<string, float, string>>();
                    foreach (var eachclass in allClasss)
                    {
                        bestModels.Add(eachclass, new Tuple<string, float, string>("", 0, ""));
                    }

                    foreach (dynamic result in Results)
                    {
                        // Models whose AveragePrecisionScore equals the NotAvailable resource are
                        // skipped. For the rest, the score is converted into a dictionary from
                        // class name to float.
                        if (string.Equals(modelType, result.ModelType.Value) &&
                            !Equals(result.AveragePrecisionScore, ImageClassificationResources.NotAvailable))
                        {
                            var apcjson = result.AveragePrecisionScore.ToObject<Dictionary<string, float>>();

                            foreach (var classes in allClasss)
                            {
                                // The comparison is strictly greater, so ties keep the earlier
                                // model. If models A and B both score 0.7 for "car", A stays the
                                // best. A class missing from a model's scores leaves that class
                                // unchanged.
                                if (apcjson.Keys.Contains(classes) && apcjson[classes] > bestModels[classes].Item2)
                                    bestModels[classes] = Tuple.Create(
                                        result.FolderName,
                                        apcjson[classes],
                                        result.HtmlPath);
                            }
                        }

                    }

                    foreach (var eachclass in allClasss)
                    {
                        // Only classes with a nonzero best score get a sentence, and the score is
                        // written with default float formatting.
                        if (bestModels[eachclass].Item2 != 0)
                        {
                            contentBuilder.AppendFormat("<br><h5 class=\"caption\">The best model for detecting class {0} is {1}. Average Precision Score is {2}. For more about the model click <a href=\" {3} \"> ClickMe </a>.</h5><br>",
                                EncodeHtml(eachclass),
                                EncodeHtml(bestModels[eachclass].Item1),
                                bestModels[eachclass].Item2,
                                EncodeHtml(bestModels[eachclass].Item3));
                        }
                    }
                }
                else if (string.Equals(modelType, "ImageClassification")) //model type = "ImageClassification"
                {
                    // Image classification keeps one overall winner instead of one per class,
                    // starting from accuracy 0 with empty name and path.
                    var bestModel = "";
                    var bestAccuracy = (float)0;
                    var bestModelURL = "";
                    foreach (dynamic result in Results)
                    {
                        // Accuracy.Value is parsed with NumberStyles.Float for the comparison and
                        // parsed again when stored. Because the test is strictly greater, the
                        // first model wins a tie and an accuracy of 0 or below is never chosen.
                        if (string.Equals(modelType, result.ModelType.Value) &&
                            !Equals(result.Accuracy, ImageClassificationResources.NotAvailable) &&
                            float.Parse(result.Accuracy.Value, System.Globalization.NumberStyles.Float) > bestAccuracy)
                        {
                            bestModel = result.FolderName;
                            bestAccuracy = float.Parse(result.Accuracy.Value, System.Globalization.NumberStyles.Float);
                            bestModelURL = result.HtmlPath;
                        }

                    }

                    // An accuracy still at 0 means no model qualified, so no sentence is written.
                    // Model types other than the two handled here get only their tables and class
                    // heading.
                    if (bestAccuracy != 0)
                    {
                        contentBuilder.AppendFormat("<br><h5 class=\"caption\">The best model is {0}. Accuracy is {1}. For more about the model click <a href=\" {2} \"> ClickMe </a>.</h5><br>",
                                EncodeHtml(bestModel),
                                bestAccuracy.ToString(),
                                EncodeHtml(bestModelURL));
                    }

                }
            }

            // These lines close the div, body and html elements that the template opened.
            contentBuilder.AppendLine("</div>");
            contentBuilder.AppendLine("</body>");
            contentBuilder.AppendLine("</html>");

            // Replaces or adds the extension, so "out/report.txt" becomes "out/report.html" and
            // "out/report" becomes "out/report.html".
            var reportPath = Path.ChangeExtension(location, ".html");
            // StreamWriter(string) creates or overwrites the file with UTF-8 encoding, which
            // matches the charset declared in the page's meta tag.
            using (var writer = new StreamWriter(reportPath))
            {
                writer.Write(contentBuilder.ToString());
                writer.Flush();
                writer.Close();
            }

            try
            {
                // UseShellExecute lets the operating system open the .html file with its
                // registered application. Any exception from starting it goes to ProcessException,
                // and the written report stays on disk.
                using (var process = new Process { StartInfo = { UseShellExecute = true, FileName = reportPath } })
                    process.Start();
            }
            catch (Exception e)
            {
                DataSourcesRasterUtils.ProcessException("DLModelInfoViewerViewModel", "CreateModelReportAtLocation", e, "");
            }

        }


    }
}
