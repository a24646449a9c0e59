/*
 * Helper routines for the deep learning model info viewer. In dark theme, an icon is recoloured by
 * turning the WPF BitmapImage into a GDI+ Bitmap through an in-memory BMP, remapping its pixels
 * and converting it back. Other helpers build a JSON tree of a folder's contents and parse a
 * per-epoch loss list from a JSON file into observable dynamic rows. A comparison report is
 * started after a save folder is chosen. Errors from loading and comparing go to
 * DataSourcesRasterUtils.ProcessException and are not rethrown.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.DataSourcesRaster.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.ImageClassification.DL
{
    internal partial class DLModelInfoViewerViewModel : ViewModelBase
    {
        /* Adopt image color with theme
         *
        */
        private System.Windows.Media.Imaging.BitmapImage AdoptThemeImageColor(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            // Adopt Green color with theme only when dark theme
            if (FrameworkApplication.ApplicationTheme != ApplicationTheme.Dark)
            {
                // Outside the dark theme the same image instance is returned, with no conversion.
                return bitmapImage;
            }

            // convert bitmapImage to bitmap
            System.Drawing.Bitmap sourceBitmap = BitmapImage2Bitmap(bitmapImage);

            // Define the constant color for opaque white areas
            // TO (R:108, G:108, B:108)
            Color black_dark = Color.FromArgb(255, 108, 108, 108);
            // Define the constant color for opaque grey areas (R==G==B<=245)
            // TO (R:240, G:239, B:237)
            Color white_dark = Color.FromArgb(255, 240, 239, 237);

            // Iterate through each pixel of the bitmap
            Color pixelColor;
            // Pixels are written one at a time into a new bitmap of the same size. Opaque means
            // alpha above 150. Opaque pure white becomes (108,108,108). Any other opaque neutral
            // grey with channels at or below 245 becomes (240,239,237), so opaque black (0,0,0)
            // also turns light. Anything else is copied, for example (255,0,0) or a grey of
            // (250,250,250).
            Bitmap modified_bitmap = new Bitmap(sourceBitmap.Width, sourceBitmap.Height);
            for (int x = 0; x < sourceBitmap.Width; x++)
            {
                for (int y = 0; y < sourceBitmap.Height; y++)
                {
                    pixelColor = sourceBitmap.GetPixel(x, y);
                    // if pixelColor.A > 150, it is opaque
                    if (pixelColor.A > 150 && pixelColor.R == 255 && pixelColor.G == 255 && pixelColor.B == 255)
                    {
                        // Change it into wanted color
                        modified_bitmap.SetPixel(x, y, black_dark);
                    }
                    else if (pixelColor.A > 150 && pixelColor.R <= 245 && pixelColor.G <= 245 && pixelColor.B <= 245 && pixelColor.R == pixelColor.G && pixelColor.R == pixelColor.B)
                    {
                        // Change it into wanted color
                        modified_bitmap.SetPixel(x, y, white_dark);
                    }
                    else
                    {
                        modified_bitmap.SetPixel(x, y, pixelColor);
                    }
                }
            }

            // The source is disposed once every pixel has been read. The modified bitmap can be
            // disposed after conversion because the BitmapImage reads from a MemoryStream holding
            // its own saved BMP copy.
            sourceBitmap.Dispose();
            // convert bitmap back to bitmapImage
            BitmapImage result = Bitmap2BitmapImage(modified_bitmap);
            modified_bitmap.Dispose();
            return result;
        }
        /* Convert BitmapImage to Bitmap
         *
        */
        private System.Drawing.Bitmap BitmapImage2Bitmap(System.Windows.Media.Imaging.BitmapImage bitmapImage)
        {
            // The WPF image is encoded as a single-frame BMP into a memory stream, and the GDI+
            // Bitmap is constructed from that stream.
            using (MemoryStream outStream = new MemoryStream())
            {
                BmpBitmapEncoder enc = new BmpBitmapEncoder();
                enc.Frames.Add(BitmapFrame.Create(bitmapImage));
                enc.Save(outStream);
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(outStream);
                return bitmap;
            }
        }
        /* Convert Bitmap to BitmapImage
         *
        */
        private System.Windows.Media.Imaging.BitmapImage Bitmap2BitmapImage(System.Drawing.Bitmap bitMap)
        {
            // Saving leaves the stream position at the end, so it is rewound before becoming the
            // StreamSource. The stream is handed to the BitmapImage rather than disposed here.
            MemoryStream ms = new MemoryStream();
            bitMap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            ms.Seek(0, SeekOrigin.Begin);
            bitmapImage.StreamSource = ms;
            bitmapImage.EndInit();

            return bitmapImage;
        }
        // Generate the JToken of a directory
        private JToken GetDirectory(DirectoryInfo directory)
        {
            // Recurses into every subfolder. For a folder whose subfolder "a" holds "x.txt", the
            // result is {"Folders":{"a":{"Folders":{},"Files":["x.txt"]}},"Files":[]}. An empty
            // folder yields an empty dictionary and an empty list.
            return JToken.FromObject(new
            {
                Folders = directory.EnumerateDirectories().ToDictionary(x => x.Name, x => GetDirectory(x)),
                Files = directory.EnumerateFiles().Select(x => x.Name).ToList()
            });
        }
        /// <summary>
        /// Builds one ObservableDynamicObject row per entry of the file's
        /// "training_validation_loss_per_epoch" array. An unreadable file, invalid JSON or a
        /// missing key throws, which is reported, and null is returned.
        /// </summary>
        private ObservableCollection<Object> LoadTrainValidLoss(string filePath)
        {
            try
            {
                using (StreamReader sr = System.IO.File.OpenText(filePath))
                {
                    using (JsonTextReader reader = new JsonTextReader(sr))
                    {
                        List<Object> temp_epoch_val_train_val_list = new List<Object>();
                        // The value is typed dynamic, so the loops below iterate the array's
                        // objects and then their properties by runtime binding.
                        dynamic epoch_val_train_val_list = Newtonsoft.Json.Linq.JToken.ReadFrom(reader).ToObject<Dictionary<string, object>>()["training_validation_loss_per_epoch"];

                        foreach (var epoch_val_train_val in epoch_val_train_val_list)
                        {
                            dynamic temp_epoch_val_train_val = new ArcGIS.Desktop.Internal.DataSourcesRaster.Utils.ObservableDynamicObject();
                            // Others starts as a newline and collects every key not handled below.
                            temp_epoch_val_train_val.Others = System.Environment.NewLine;
                            foreach (var epoch_val_train_val_item in epoch_val_train_val)
                            {
                                string key = epoch_val_train_val_item.Name;
                                string value = epoch_val_train_val_item.Value;
                                // Every value, including epoch, is cut to its first 8 characters.
                                // For example "0.123456789" becomes "0.123456".
                                value = value != null && value.Length > 8 ? value.Substring(0, 8) : value;
                                int value_int = 0;
                                if (key.Equals("epoch"))
                                {
                                    // The stored epoch is shown one-based, so "0" becomes 1. A
                                    // missing or non-integer value gives 0.
                                    temp_epoch_val_train_val.EpochIndex = int.TryParse(value, out value_int) ? value_int + 1 : 0;
                                }
                                else if (key.Equals("training_loss"))
                                {
                                    // A null or empty loss is shown as the upper-cased "not
                                    // available" resource text; the same rule applies to
                                    // validation loss and time.
                                    temp_epoch_val_train_val.TrainingLoss = string.IsNullOrEmpty(value) ? LocalResources.ImageClassificationResources.NotAvailable.ToUpper() : value;
                                }
                                else if (key.Equals("validation_loss"))
                                {
                                    temp_epoch_val_train_val.ValidationLoss = string.IsNullOrEmpty(value) ? LocalResources.ImageClassificationResources.NotAvailable.ToUpper() : value;
                                }
                                else if (key.Equals("time"))
                                {
                                    temp_epoch_val_train_val.Time = string.IsNullOrEmpty(value) ? LocalResources.ImageClassificationResources.NotAvailable.ToUpper() : value;
                                }
                                else
                                {
                                    // Unrecognised keys are appended as lines such as "lr": 0.001,
                                    // with the value already truncated.
                                    string temp_item = "\"" + key + "\": " + value + System.Environment.NewLine;
                                    temp_epoch_val_train_val.Others += temp_item;
                                }
                            }
                            temp_epoch_val_train_val_list.Add(temp_epoch_val_train_val);
                        }
                        return new ObservableCollection<object>(temp_epoch_val_train_val_list);
                    }
                }
            }
            catch (Exception ex)
            {
                // Callers receive null on failure and must handle it.
                DataSourcesRasterUtils.ProcessException("DLModelInfoViewerViewModel", "LoadTrainValidLoss", ex, "");
                return null;
            }
        }
        private void OnCompareModels()
        {
            try
            {
                string reportDestinationFolder = ""; // initialize a report folder save destination

                // browse to save the report PDF file and save location as reportDestinationFolder
                reportDestinationFolder = OnBrowseReportFileSaveLocation();

                // A blank or whitespace-only location skips report creation entirely.
                if (!string.IsNullOrWhiteSpace(reportDestinationFolder))
                {
                    CompareModels(reportDestinationFolder);
                }
            }
            catch (Exception ex)
            {
                DataSourcesRasterUtils.ProcessException("DLModelInfoViewerViewModel", "OnCompareModels", ex, "");
            }
        }
        /// <summary>
        /// Without a host, the report is created synchronously on the calling thread. Otherwise the
        /// same call is wrapped in the host's RunWithBusyState.
        /// </summary>
        public void CompareModels(string location)
        {
            if (_host == null)
            {
                CreateModelReportAtLocation(location);
                return;
            }

            _host.RunWithBusyState(() => { CreateModelReportAtLocation(location); });
        }
    }
}
