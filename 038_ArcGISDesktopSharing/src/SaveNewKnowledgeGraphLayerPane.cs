/*
 * Button that opens the sharing pane in save-as-new knowledge graph layer mode. The click makes
 * sure the user is signed in, prompting once if needed. It then goes on only when exactly one
 * layer is selected in the active contents and that layer is a knowledge graph layer.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Sharing
{
    internal class SaveNewKnowledgeGraphLayerPane : Button
    {
        public SaveNewKnowledgeGraphLayerPane() : base() { }
        protected override async void OnClick() => await this.ApplyAsync();

        public async Task ApplyAsync()
        {
            var signOn = SharingModule.CoreInternal.GetSignOn();
            if (signOn == null)
                return;

            // Sign-in is checked again after the prompt because the prompt may end without a
            // signed-in user.
            if (!await signOn.GetIsSignedInAsync(""))
                await signOn.SignInAsync((IntPtr)0, "");

            if (!await signOn.GetIsSignedInAsync(""))
                return;
            if(SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count != 1 || (SharingModule.MappingInternal.ActiveTOC.SelectedLayers.Count == 1 && (!(SharingModule.MappingInternal.ActiveTOC.SelectedLayers[0] is ArcGIS.Desktop.Internal.Mapping.KnowledgeGraphLayer))))
                return;

            await SharingUtilities.OpenSharingPane(Internal.Core.Sharing.SharingType.SaveAsNewKnowledgeGraphLayer);
        }
    }
}
