/*
 * Wraps one RasterFunctionItem as a command that the customization interfaces can list, search and
 * show, reading its name, icons, description, license state and category from the item on demand.
 * Only Args is cached after its first build. The command ID comes from the function ID with
 * punctuation replaced by underscores. Every command uses the same class name and passes the
 * item's path, or its function ID when the path is null, as a "uri" parameter.
 */
using System;
using System.Xml.Linq;

using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DataSourcesRaster.RasterProcessing;
using ArcGIS.Desktop.DataSourcesRaster.LocalResources;

namespace ArcGIS.Desktop.DataSourcesRaster
{
    internal sealed class RFxCustomizationCommand : ICommandSearchTerm, ICustomizeCommand, ICustomizeItem
    {
        #region Variables
        private XElement _args;

        private RasterFunctionItem _rfxItem;
        #endregion

        #region ICommandSearchTerm Members
        /// <summary>
        /// The fixed keywords follow the item's tags after a comma, so a search for "rfx" or
        /// "raster function" matches every item.
        /// </summary>
        public string SearchTerms { get { return _rfxItem.Tags + ",rfx,function,raster function"; } }
        #endregion

        #region Constructors
        public RFxCustomizationCommand(RasterFunctionItem rfxItem)
        {
            _rfxItem = rfxItem;
        }
        #endregion

        #region ICustomizeCommand Members

        /// <summary>
        /// For example, a FunctionID of "a.b:c" gives "esri_dataSourcesRaster_rfx_a_b_c".
        /// </summary>
        public string ID { get { return "esri_dataSourcesRaster_rfx_" + MakeDAMLCompliant(_rfxItem.FunctionID); } }

        public string Caption { get { return _rfxItem.Name; } }

        public string SmallImagePath { get { return _rfxItem.SmallIconImage; } }

        public string LargeImagePath { get { return _rfxItem.LargeIconImage; } }

        public string Tooltip { get { return _rfxItem.Description; } }

        /// <summary>
        /// The tooltip is empty while the function is licensed.
        /// </summary>
        public string DisabledTooltip { get { return _rfxItem.IsLicensed ? string.Empty : RasterResources.FunctionNotLicensed; } }

        public string HelpContextID { get { return _rfxItem.HelpContextID; } }

        public string ExtendedCaption { get { return _rfxItem.FunctionCategory?.DisplayName ?? string.Empty; } }

        public string AssemblyPath { get { return string.Empty; } }

        public string ClassName { get { return "esri_datasourcesraster:ShowRasterFunctionProperties"; } }

        /// <summary>
        /// The element is built on first access and then reused, so a later change to FullPath is
        /// not picked up.
        /// </summary>
        public XElement Args { get { return _args = _args ?? new XElement("params", new XAttribute("uri", _rfxItem.FullPath ?? _rfxItem.FunctionID)); } }

        #endregion

        #region DAML related

        internal static string MakeDAMLCompliant(string id)
        {
            // A null id gives an empty string instead of throwing.
            id = id ?? string.Empty;
            // Each listed character is replaced on its own, so the result keeps the input's
            // length.
            foreach ( char c in "[{(<#@^*+&$%~`'\":-?!,.;\\|/>)}]".ToCharArray() )
                id = id.Replace(c, '_');
            return id;
        }
        #endregion
    }
}
