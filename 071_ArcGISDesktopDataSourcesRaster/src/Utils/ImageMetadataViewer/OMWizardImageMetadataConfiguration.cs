/*
 * Keeps an image metadata list filled from collections of loosely typed image objects, whose
 * ImageFile and CameraID members are read through dynamic binding. The constructor fills the list
 * through Initialize without calling Refresh. AddImages appends entries and RemoveImages drops
 * them by file path, and each then calls Refresh. Both public methods ignore null input and pass
 * any exception to OrthoUtils.ProcessException with the class and method name, so errors do not
 * reach the caller. Size text and creation time come from the file on disk.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ImageMetadataViewer
{
    internal class OMWizardImageMetadataConfiguration : ImageMetadataConfigurationBase
    {
        /// <summary>
        /// Passed to the base constructor as this configuration's name.
        /// </summary>
        public static string c_OMWizardImageMetadataConfiguration_Name = "OMWizardImageMetadataConfiguration";

        public OMWizardImageMetadataConfiguration(ObservableCollection<Object> imageCollection)
            : base(c_OMWizardImageMetadataConfiguration_Name)
        {
            Initialize(imageCollection);
        }

        /// <summary>
        /// Initializes the image metadata configuration with image collection provided by the W8x/OM Wiard.
        /// </summary>
        /// <param name="imageCollection">image collection</param>
        private void Initialize(ObservableCollection <Object> imageCollection)
        {
            // Members are bound at runtime, so an item without ImageFile or CameraID throws here,
            // and nothing in Initialize catches it, so the exception leaves the constructor.
            foreach (dynamic image in imageCollection)
            {
                // Called with only the file path, whereas AddImages also passes false.
                var size = ImageMetadataUtils.Instance.FileSizeToHumanReadableSize(image.ImageFile);
                var creationDate = System.IO.File.GetCreationTime(image.ImageFile);

                AddImageInfo(new ImageConfigurationInfo(image.ImageFile, image.CameraID, image.ImageFile, size, creationDate));
            }
        }

        /// <summary>
        /// Adds images to the image metadata configuration.
        /// </summary>
        /// <param name="imageCollection">image collection</param>
        public void AddImages(ObservableCollection<Object> imageCollection)
        {
            try
            {
                if (imageCollection != null)
                {
                    foreach (dynamic image in imageCollection)
                    {
                        // The as string casts give null instead of throwing when a member is not a
                        // string. A null path then makes GetCreationTime throw, and the catch
                        // below handles it.
                        string imageFile = image.ImageFile as string;
                        string cameraID = image.CameraID as string;
                        string size = ImageMetadataUtils.Instance.FileSizeToHumanReadableSize(imageFile, false);
                        DateTime creationDate = System.IO.File.GetCreationTime(imageFile);

                        AddImageInfo(new ImageConfigurationInfo(imageFile, cameraID, imageFile, size, creationDate));
                    }
                    // If an item throws partway through, the earlier items stay added but this
                    // Refresh is skipped.
                    Refresh();
                }
            }
            catch (Exception e)
            {
                OrthoMapping.OrthoUtils.ProcessException("OMWizardImageMetadataConfiguration", "AddImages", e);
            }
        }

        /// <summary>
        /// Removes images from the image metadata configuration.
        /// </summary>
        /// <param name="imagesToRemove">images to remove</param>
        public void RemoveImages(dynamic imagesToRemove)
        {
            try
            {
                if (imagesToRemove != null)
                {
                    // The parameter is dynamic, so any runtime enumerable of items exposing
                    // ImageFile is accepted.
                    foreach (dynamic image in imagesToRemove)
                    {
                        var imageFile = image.ImageFile;
                        // Only the file path is passed, so removal matches entries by path, which
                        // was also the first argument given to ImageConfigurationInfo when they
                        // were added.
                        RemoveImageInfo(imageFile);
                    }
                    Refresh();
                }
            }
            catch (Exception e)
            {
                OrthoMapping.OrthoUtils.ProcessException("OMWizardImageMetadataConfiguration", "RemoveImages", e);
            }
        }
    }
}
