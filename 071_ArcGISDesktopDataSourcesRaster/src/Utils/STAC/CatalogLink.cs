/*
 * Holds one entry in a list of STAC catalog links and fills in its display name and icon when
 * asked. Link, ID and Icon raise property-change notifications through SetProperty, so a bound
 * view updates when FinishLoading sets them later. FinishLoading takes one of four paths: an empty
 * Link becomes a back entry, a canceled link is left as it is, a preset Title becomes the name,
 * and otherwise the link is fetched and the "id" from its JSON becomes the name.
 */
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using Newtonsoft.Json.Linq;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using System.Web;
using System.Collections.Concurrent;
using System.Net.Http;

namespace ArcGIS.Desktop.DataSourcesRaster.Utils.STAC
{
    class CatalogLink : PropertyChangedBase
    {
        public string Link
        {
            get { return _link; }
            set { SetProperty(ref _link, value, () => Link); }
        }

        /// <summary>
        /// Plain auto-property with no change notification; a non-empty Title set before
        /// FinishLoading runs skips the network request entirely.
        /// </summary>
        public string Title { get; set; } = string.Empty;

        public string ID
        {
            get { return _id; }
            set { SetProperty(ref _id, value, () => ID); }
        }

        private string _link = string.Empty;

        private string _id = string.Empty;

        /// <summary>
        /// Read only once, at the start of FinishLoading; setting it after the request has started
        /// does not stop ID and Icon from being assigned.
        /// </summary>
        public bool IsCanceled { get; set; } = false;

        public bool IsSearchable { get; set; } = false;

        public ImageSource Icon
        {
            get { return _icon; }
            set { SetProperty(ref _icon, value, () => Icon); }
        }
        private ImageSource _icon;

        public async Task FinishLoading()
        {
            // An empty Link marks the back entry, which gets the back-arrow icon and keeps an
            // empty ID.
            if (Link == string.Empty)
            {
                Icon = Application.Current.Resources["back_btn14"] as ImageSource;
            }
            else
            {
                if (IsCanceled == true)
                    return;

                if (!string.IsNullOrEmpty(Title))
                {
                    ID = Title;
                    Icon = Application.Current.Resources["STACFolder16"] as ImageSource;
                    return;
                }

                // Item1 reports whether the request succeeded and Item2 holds the reply text that
                // is parsed below.
                var response = await STACRequestHelper.Instance.GetRequestAsync(Link);
                // On a failed request, or a reply that is not a JSON object, ID and Icon stay unset,
                // so the row keeps its empty name and shows no icon.
                if (response.Item1.Success && response.Item2.ToJSONObject() is IDictionary<string, object> json)
                {
                    // Copying with a case-insensitive comparer lets the lookup below match "id",
                    // "Id" or "ID".
                    var itemObj = new Dictionary<string, object>(json, StringComparer.OrdinalIgnoreCase);
                    itemObj.TryGetValueAsString("id", out string id);
                    ID = id;

                    Icon = Application.Current.Resources["STACFolder16"] as ImageSource;
                }
            }
        }
    }

}
