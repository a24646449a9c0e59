/*
 * Serves item, resource-listing and resource requests for one item backed by a single file, whose
 * location is the "url" entry of the item content. The constructor captures that path once.
 * GetAllResourcesJson reports the file as the item's only resource, and GetItemResourceJson pairs
 * the requested resource name with that same path.
 */
using System;
using System.IO;

namespace ArcGIS.Desktop.BusinessAnalyst.ReportEditor
{
    internal class SdcxItemHelper : ItemHelper
    {
        private string path_;

        public SdcxItemHelper(string id, System.Collections.Generic.Dictionary<string, object> content, BAWebAppMessageJson parameters)
        {
            parameters_ = parameters;
            content_ = content;
            id_ = id;
            // Throws KeyNotFoundException when content has no "url" key, and InvalidCastException
            // if its value is not a string.
            path_ = (string)content_["url"];
        }

        public override string AddItem()
        {
            throw new NotImplementedException();
        }

        public override string DeleteItem()
        {
            throw new NotImplementedException();
        }

        public override string GetAllResourcesJson()
        {
            // Only the file name, not the directory, becomes the resource name; a url ending in
            // reports\a.sdcx yields "a.sdcx".
            string resourceJson = "{\"resource\":\"" + Path.GetFileName(path_) + "\",\"created\":-1,\"size\":12345,\"access\":\"inherit\"}";
            var total = 1;
            var num = 1;
            // Doubled braces and doubled quotes are the escapes of an interpolated verbatim
            // string, so the result is a JSON object with a one-element resources array.
            var r = $@"
                {{
                    ""total"":{total},
                    ""start"":1,
                    ""num"":{num},
                    ""nextStart"":-1,
                    ""resources"":[{resourceJson}]
                }}";
            return r;
        }

        public override string GetItemDataJson()
        {
            throw new NotImplementedException();
        }

        public override string GetItemJson()
        {
            return CreateItemJson(id_, content_);
        }

        public override string GetItemResourceJson()
        {
            string resourceName = (string)parameters_.content["resource_name"];
            return GetItemFileResourceJson(resourceName, path_);
        }

        public override string UpdateItemJson()
        {
            throw new NotImplementedException();
        }
    }

}
