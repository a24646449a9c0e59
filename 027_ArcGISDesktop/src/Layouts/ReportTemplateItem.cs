/*
 * Wraps a report template file as a catalog item: the constructor stores the given path on the
 * base item and holds no other state.
 */
using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Core.Events;

namespace ArcGIS.Desktop.Layouts
{
    internal class ReportTemplateItem : CatalogItem
    {
        public ReportTemplateItem(string path)
         : base()
        {
            base.Path = path;
        }

        protected override IEnumerable<IDisposable> GetResources()
        {
            // The sequence is empty, so there is nothing for callers to dispose.
            yield break;
        }
    }
}
