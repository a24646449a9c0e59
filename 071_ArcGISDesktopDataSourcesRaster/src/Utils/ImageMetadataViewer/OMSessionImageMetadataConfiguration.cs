/*
 * Builds an image metadata list from a CSV that sits in the same folder as the workspace's primary
 * database. Each data row after the header gives a camera identifier and an image file path, and
 * the image's size text and creation time are read from the file on disk. Each row becomes an
 * ImageConfigurationInfo passed to AddImageInfo. Refresh runs once, after all rows are added, and
 * the base constructor receives the workspace name before the CSV is read.
 */
using ArcGIS.Desktop.Internal.DesktopService;
using Microsoft.VisualBasic.FileIO;
using System;
using System.IO;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.ImageMetadataViewer
{
    internal class OMSessionImageMetadataConfiguration : ImageMetadataConfigurationBase
    {
        public OMSessionImageMetadataConfiguration(IOrthoWorkspaceInfoInterop wksInfo)
            : base(wksInfo.GetName())
        {
            // The CSV name is fixed and only the folder varies; for example, a primary DB path of
            // C:\proj\ws\ortho.gdb resolves to C:\proj\ws\DroneImageCollectionInfo.csv.
            string imagesCollectionCSVPath = Path.Combine(Path.GetDirectoryName(wksInfo.GetPrimaryDBPath()), "DroneImageCollectionInfo.csv");
            Initialize(imagesCollectionCSVPath);
        }

        /// <summary>
        /// Initializes the image metadata configuration.
        /// </summary>
        /// <param name="imageCollectionPath">Image metadata CSV file</param>
        private void Initialize(string imageCollectionPath)
        {
            if (!string.IsNullOrEmpty(imageCollectionPath))
            {
                // The using block disposes the parser, which closes the file even when a row
                // throws.
                using (TextFieldParser parser = new TextFieldParser(imageCollectionPath))
                {
                    parser.TextFieldType = FieldType.Delimited;
                    parser.SetDelimiters(",");
                    //eat the first line which has the columns titles
                    parser.ReadFields();

                    while (!parser.EndOfData)
                    {
                        //Processing row
                        string[] fields = parser.ReadFields();
                        // Zero-based indexes 5 and 6 are the sixth and seventh columns, and the
                        // earlier columns are ignored.
                        string cameraId = fields[5];
                        string imagefile = fields[6];
                        string size = ImageMetadataUtils.Instance.FileSizeToHumanReadableSize(imagefile, false);
                        DateTime creationDate = System.IO.File.GetCreationTime(imagefile);
                        AddImageInfo(new ImageConfigurationInfo(imagefile, cameraId, imagefile, size, creationDate));
                    }
                }
                // Refresh is called after the parser is closed and once for the whole file, not
                // once per row.
                Refresh();
            }
        }
    }
}
