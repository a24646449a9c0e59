/*
 * Button that asks NationalImageryModule to create an image viewer with arguments null, null and
 * -1 when clicked, and enables itself on every update.
 */
using System;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.NationalImagery.ImageUX
{
    internal class AddToNewImageViewButton : Button
    {
        protected override async void OnClick()
        {
            await NationalImageryModule.CreateImageViewerAsync(null, null, -1);
        }

        protected override void OnUpdate()
        {
            Enabled = true;
        }
    }
}
