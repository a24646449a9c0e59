/*
 * Button that opens the Upload File To Portal geoprocessing tool dialog with an empty parameter
 * list.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowUploadFilePane : Button
    {
        protected override void OnClick()
        {
            Geoprocessing.OpenToolDialog("management.UploadFileToPortal", new List<string>());
        }

        public ShowUploadFilePane() : base() { }
    }
}
