/*
 * Represents an .ifc file in the catalog and lets it be renamed. PreviewRename builds the new item
 * info, keeping the base name and forcing the .ifc extension. Rename checks the calling thread and
 * skips the rename when names match, ignoring case. Otherwise it runs the management.Rename
 * geoprocessing tool, blocking until it finishes, and then updates Name, Path and the stored item
 * info. PreviewRenameAsync runs the preview on Task.Run, and RenameAsync runs Rename through
 * QueuedTask.Run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal class IfcFileItem : ItemInfoCrawl, IProjectItemRename
    {
        #region Constructors

        public IfcFileItem(ItemInfoValue iiv) : base(iiv) { }
        #endregion


        #region IProjectItemRename

        public bool CanRename { get { return true; } }

        public ItemInfoValue PreviewRename(string newName)
        {
            var catPath = ItemInfoValue;
            string newExtenstion = _extension;
            // The typed extension is dropped and .ifc is appended, for example "report.txt"
            // becomes "report.ifc" and "model" becomes "model.ifc".
            catPath.name = System.IO.Path.GetFileNameWithoutExtension(newName) + newExtenstion;
            return catPath;
        }

        // Async version of PreviewRename
        public Task<ItemInfoValue> PreviewRenameAsync(string newName)
        {
            return System.Threading.Tasks.Task.Run(() => PreviewRename(newName));
        }

        private const string _extension = ".ifc";

        public void Rename(string newName)
        {
            Interop.ThrowOnWrongThread();
            string oldName = ItemInfoValue.name;
            var catPath = PreviewRename(newName);

            // The comparison uses the raw newName, not the forced name: "MODEL.IFC" against
            // "model.ifc" returns early, but "model" against "model.ifc" still runs the tool.
            if (GDBItemGHelper.CanRenameType(this) && String.Compare(newName, oldName, true) == 0)
            {// identical names (ignoring case)
                return;
            }
            // use the GP tool to rename
            List<string> parameters = new List<string>();
            parameters.Add(catPath.catalogPath);
            // The tool gets the name with the forced extension, the same name that Name receives.
            parameters.Add(catPath.name);
            var gpResultAsync = Geoprocessing.ExecuteToolAsync("management.Rename", parameters.ToArray(),
                flags: GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.AddToHistory);
            // Wait blocks the calling thread until the tool ends; an exception thrown inside the
            // task surfaces here as an AggregateException.
            gpResultAsync.Wait(); // wait for the result
            IGPResult gpResult = gpResultAsync.Result;
            // On failure the method throws before Name, Path or item info change, so the item
            // keeps its old values.
            if (gpResult.IsFailed || gpResult.ErrorCode > 0)
                throw new GPItemException(gpResult);

            Name = catPath.name;
            // The catalog path still holds the old location, so its directory plus the new name
            // gives, for example, C:\data\b.ifc from C:\data\a.ifc.
            Path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(catPath.catalogPath), catPath.name);

            // update the item info
            var iiv = ItemInfoValue;
            iiv.catalogPath = Path;
            SetItemInfoValue(iiv);
        }

        // Async version of Rename
        public System.Threading.Tasks.Task RenameAsync(string newName)
        {
            return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
            {
                Rename(newName);
            }, TaskCreationOptions.None);
        }

        #endregion
    }
}
