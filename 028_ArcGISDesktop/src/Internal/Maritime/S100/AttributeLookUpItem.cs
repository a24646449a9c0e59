/*
 * Looks up the S-100 code for one stored row by reading that row's "Subtype" field value on the
 * QueuedTask thread and handing its text to GdbDataSource, which matches it, together with the
 * layer's dataset name, against the geodatabase's code mapping.
 */
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Mapping;
using System.Windows;
using ArcGIS.Desktop.Framework.Dialogs;
using System;
using ArcGIS.Core.Geometry;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;

namespace ArcGIS.Desktop.Internal.Maritime.S100
{
    /// <summary>
    /// Holds the ObjectID of a row to look up; Attribute is carried alongside it but is not read by
    /// either lookup.
    /// </summary>
    public class AttributeLookUpItem
    {
        public string Attribute;
        /// <summary>
        /// Row that both lookups load into an Inspector; it must exist in the layer's table for
        /// Load to succeed.
        /// </summary>
        public long ObjectID;

        // Return FC Code
        public async Task<string> GetFeatureS100CodeAsync(FeatureLayer featureLayer)
        {

            return await QueuedTask.Run(() =>
            {
                // A null layer yields a null code instead of an exception.
                if (featureLayer == null)
                {
                    return null;
                }

                using (var table = featureLayer.GetTable())
                using (var insp = new Inspector())
                {
                    insp.Load(table, ObjectID);
                    // The subtype key is the field value's string form, so it only matches mapping
                    // rows whose FCSubtype holds exactly that text.
                    return GdbDataSource.GetFeatureS100CodeAsync(featureLayer, insp["Subtype"].ToString()); 
                }

            });

            
        }

        /// <summary>
        /// Same flow as the feature lookup, but resolved against the information-type map, so a row
        /// maps to an information code rather than a feature code.
        /// </summary>
        public async Task<string> GetInformationS100CodeAsync(FeatureLayer featureLayer)
        {

            return await QueuedTask.Run(() =>
            {
                if (featureLayer == null)
                {
                    return null;
                }

                using (var table = featureLayer.GetTable())
                using (var insp = new Inspector())
                {
                    insp.Load(table, ObjectID);
                    return GdbDataSource.GetInformationS100CodeAsync(featureLayer, insp["Subtype"].ToString());
                }

            });


        }
    }
}
