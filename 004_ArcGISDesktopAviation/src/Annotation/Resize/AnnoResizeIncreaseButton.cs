/*
 * A ribbon button that enlarges annotation by asking AnnoService.Resize for a one-step positive
 * size change when it is clicked.
 */
using System;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts; // Include to use base ArcGIS.Desktop.Framework.Contracts.Button
using ArcGIS.Desktop.Aviation.ServiceContracts;

namespace ArcGIS.Desktop.Aviation.Annotation.Resize
{    
    internal class AnnoResizeIncreaseButton : Button
    {
        protected override async void OnClick()
        {
            base.OnClick();
            await AnnoService.Resize(new ResizeInfo { SizeChange = 1, PositiveChange = true });
        }
    }
}
