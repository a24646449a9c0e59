/*
 * Ribbon button that selects every element on the active presentation page. It is enabled only
 * when a page is active and the target graphics layer of the page graphics map holds at least one
 * element.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Presentations;
using System;
using System.Linq;

namespace ArcGIS.Desktop.Internal.Presentations.Ribbon
{
    public class PresentationSelectAllButton : Button
    {
        public PresentationSelectAllButton()
        {

        }

        protected override async void OnClick()
        {
            var vm = PresentationsModule.ActiveVM;
            if (vm?.HasActivePage == true)
            {
                await vm.SelectAllElements();
            }

            base.OnClick();
        }

        protected override void OnUpdate()
        {
            var vm = PresentationsModule.ActiveVM;
            Enabled = vm?.HasActivePage == true;

            if (Enabled)
            {
                // Any null along the chain disables the button instead of throwing.
                Enabled = vm?.PageGraphicsMap?.TargetGraphicsLayer?.GetElements()?.Any() == true;
            }

            base.OnUpdate();
        }
    }
}
