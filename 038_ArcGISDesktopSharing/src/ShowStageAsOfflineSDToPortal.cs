/*
 * Three buttons that differ only in the SharingType they pass to StageMapAsOfflineSD: portal,
 * standalone server and offline service definition selection. Each click awaits the inherited
 * ApplyAsync, which opens the sharing pane for that type. Only the standalone server type also
 * passes a map URI.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Core.Sharing;
using ArcGIS.Desktop.Internal.Framework;
using System;
using System.Windows;

namespace ArcGIS.Desktop.Sharing
{
    internal class ShowStageAsOfflineSDToPortal : StageMapAsOfflineSD
    {
        public ShowStageAsOfflineSDToPortal()
            : base(SharingType.StageOfflineSDToPortal)
        {
        }

        protected override async void OnClick()
        {
            await ApplyAsync();
        }
    }


    internal class ShowStageAsOfflineSDToStandaloneServer : StageMapAsOfflineSD
    {
        public ShowStageAsOfflineSDToStandaloneServer()
            : base(SharingType.StageOfflineSDToStandaloneServer)
        {
        }

        protected override async void OnClick()
        {
            await ApplyAsync();
        }
    }

    internal class ShowOfflineSDSelection : StageMapAsOfflineSD
    {
        public ShowOfflineSDSelection()
            : base(SharingType.OfflineSDSelection)
        {
        }

        protected override async void OnClick()
        {
            await ApplyAsync();
        }
    }
}
