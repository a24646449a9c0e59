/*
 * Ribbon button that opens the Enable Attachments geoprocessing tool dialog with its one input
 * dataset left blank, so the user chooses the dataset in the dialog.
 */
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Contracts;
using System;

namespace ArcGIS.Desktop.Intelligence.Configuration.Controls
{
    internal class EnableAttachmentsButton : Button
    {
        protected override void OnClick()
        {
            object inputDataset = "";

            System.Collections.Generic.IReadOnlyList<String> parameters =
            Geoprocessing.MakeValueArray(inputDataset);
            Geoprocessing.OpenToolDialog("management.EnableAttachments", parameters);
        }
    }
}
