using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        private sealed partial class doz
        {
            internal bool ProcessBatch(IEnumerable<ExifTags> batch)
            {
                var newImages = new List<dynamic>();

                foreach (var imageRecord in batch)
                {
                    if (!imageRecord.IsValidImage)
                    {
                        // Do not add non image files to the list
                        invalidImages.Add(imageRecord.Name);
                        continue;
                    }
                    else
                    {
                        dynamic imageItemRecord = aisp.aisl.CreateImageItemRecord(imageRecord, existingImages, aisp.aisl.Settings.IsSourceTypeFolder ? aisp.path : "");
                        // A null record means the photo is already in the collection; it is
                        // counted as existing and not added again.
                        if (imageItemRecord == null)
                            nExistingImages++;
                        else
                        {
                            newImages.Add(imageItemRecord);

                            // IsValidGeoTags is compared with false and true separately, so a
                            // value that is neither adds to neither count.
                            if (imageRecord.IsValidGeoTags == false)
                                nInvalidGPSInfoImages++;
                            else if (imageRecord.IsValidGeoTags == true)
                            {
                                if (!imageRecord.HasLonRef || !imageRecord.HasLatRef || !imageRecord.HasAltRef)
                                    aisp.aisl._nEXIFMissingGPSRefImages++;
                            }
                        }

                        // Camera details are recorded for every valid image, including ones
                        // already in the collection.
                        aisp.aisl.CreateCameraRecord(imageRecord, cameras, aisp.aisl.Settings.IsSourceTypeFolder ? aisp.path : "");

                        aisp.aisl.Settings.Status = $"Image: {imageRecord.ImageFile} ";
                    }
                }

                nNewImages += newImages.Count;
                if (newImages.Count > 0)
                {
                    // New records are added in one block under the lock, because the shared
                    // collection is also used by other threads.
                    lock (aisp.aisl._imageCollectionSyncLock)
                    {
                        newImages.ForEach(i => aisp.aisl._imageCollection.Add(i));
                    }
                    aisp.aisl._hasImages = true;

                    // Only a generic sensor whose camera properties the user has not edited is
                    // filled in, so manual edits are kept.
                    if (OrthoUtils.IsGenericUAVSensorType(aisp.aisl.Settings.RasterType) && !aisp.aisl.Settings.EditedCameraProperties)
                    {
                        // Camera settings come from the first valid image record of the batch;
                        // it is taken only when this batch added at
                        // least one new photo.
                        var imageRecord = batch.FirstOrDefault(r => r.IsValidImage);

                        if (imageRecord != null)
                        {
                            aisp.aisl.Settings.CameraMake = imageRecord.CameraMaker;
                            aisp.aisl.Settings.CameraModel = imageRecord.CameraModel;
                            aisp.aisl.Settings.CameraID = imageRecord.CameraID;

                            aisp.aisl.Settings.Columns = imageRecord.ImageWidth;
                            aisp.aisl.Settings.Rows = imageRecord.ImageHeight;

                            aisp.aisl.Settings.FocalLength = imageRecord.FocalLength;
                            aisp.aisl.Settings.PixelSize = imageRecord.PixelSize;
                        }
                    }
                }
                // The method returns true on every path.
                return true;
            }
        }
    }
}
