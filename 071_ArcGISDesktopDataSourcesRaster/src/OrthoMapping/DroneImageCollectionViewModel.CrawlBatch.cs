/*
 * Handles one batch of EXIF records from an image crawl. Files that are not images are recorded by
 * name and skipped. Each valid image gets an item record, a camera record and a status update.
 * Images that already exist, new images and images with missing or incomplete GPS data are
 * counted. New records are then added in one step to the view model's shared image collection. For
 * generic UAV sensor types, camera settings the user has not edited are copied from the batch's
 * first valid image.
 */
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
    internal partial class DroneImageCollectionViewModel : ImageCollectionViewModelBase
    {
        private sealed partial class CrawlState
        {
            internal bool ProcessBatch(IEnumerable<ExifTags> batch)
            {
                // New records are gathered locally so that the shared collection is locked once
                // per batch, not once per image.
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
                        // Folder sources pass the crawl path and other source types pass an empty
                        // string; the same rule applies to the camera record below.
                        dynamic imageItemRecord = source.viewModel.CreateImageItemRecord(imageRecord, existingImages, source.viewModel.Settings.IsSourceTypeFolder ? source.path : "");
                        // A null result is counted as an image that is already in the collection,
                        // and nothing is added for it.
                        if (imageItemRecord == null)
                            nExistingImages++;
                        else
                        {
                            newImages.Add(imageItemRecord);

                            if (imageRecord.IsValidGeoTags == false)
                                nInvalidGPSInfoImages++;
                            else if (imageRecord.IsValidGeoTags == true)
                            {
                                // Missing longitude, latitude or altitude reference tags are
                                // counted only for images whose geotags are valid.
                                if (!imageRecord.HasLonRef || !imageRecord.HasLatRef || !imageRecord.HasAltRef)
                                    source.viewModel._nEXIFMissingGPSRefImages++;
                            }
                        }

                        // This runs for every valid image, including those counted as existing.
                        source.viewModel.CreateCameraRecord(imageRecord, cameras, source.viewModel.Settings.IsSourceTypeFolder ? source.path : "");

                        source.viewModel.Settings.Status = $"Image: {imageRecord.ImageFile} ";
                    }
                }

                nNewImages += newImages.Count;
                if (newImages.Count > 0)
                {
                    // The collection is shared with the view model, so additions are made under
                    // its sync lock.
                    lock (source.viewModel._imageCollectionSyncLock)
                    {
                        newImages.ForEach(i => source.viewModel._imageCollection.Add(i));
                    }
                    source.viewModel._hasImages = true;

                    // Camera properties the user has edited are never overwritten by crawled
                    // values.
                    if (OrthoUtils.IsGenericUAVSensorType(source.viewModel.Settings.RasterType) && !source.viewModel.Settings.EditedCameraProperties)
                    {
                        // Camera settings come from the first valid image record of the batch;
                        // it is taken only when this batch added at
                        // least one new photo.
                        var imageRecord = batch.FirstOrDefault(r => r.IsValidImage);

                        if (imageRecord != null)
                        {
                            source.viewModel.Settings.CameraMake = imageRecord.CameraMaker;
                            source.viewModel.Settings.CameraModel = imageRecord.CameraModel;
                            source.viewModel.Settings.CameraID = imageRecord.CameraID;

                            source.viewModel.Settings.Columns = imageRecord.ImageWidth;
                            source.viewModel.Settings.Rows = imageRecord.ImageHeight;

                            source.viewModel.Settings.FocalLength = imageRecord.FocalLength;
                            source.viewModel.Settings.PixelSize = imageRecord.PixelSize;
                        }
                    }
                }
                // The result is always true, whatever the batch held.
                return true;
            }
        }
    }
}
