/*
 * Turns ortho-mapping tool settings held in a native property set into the strings, environment
 * entries and dictionaries passed on to processing tools. A pyramid builder object, reached
 * through dynamic, raises property changes that rebuild its parent's PyramidSettings string, and
 * RemovePyramidBuilderProps unhooks and disposes it. Lidar data references travel through a
 * temporary JSON file: WriteLidarDataRefsInfoFile writes it and returns its path, and
 * CheckAddLidarDataRefsToOptions reads the point cloud and trajectory path lists back from the
 * file GetLidarDataRefsInfoFile gives for a workspace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Framework;
using System.IO;

using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Catalog;
using System.Xml.Serialization;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Core.Data.DDL;
using System.ComponentModel;
using ArcGIS.Desktop.Editing;
using System.Collections;
using System.Net.Http;
using ArcGIS.Desktop.DataSourcesRaster.RasterFunctionEditor;

namespace ArcGIS.Desktop.DataSourcesRaster.OrthoMapping
{
	internal static partial class OrthoUtils
	{
		/// <summary>
		/// Any property change rebuilds the whole string; Build true, Levels -1, Resampling
		/// NEAREST, Compression JPEG, Quality 75, SkipFirst false gives "PYRAMIDS -1 NEAREST JPEG
		/// 75 NO_SKIP". Exceptions, such as a member missing on the dynamic object, go to
		/// ProcessException instead of leaving the handler.
		/// </summary>
		private static void OnPyramidBuilderPropsChanged(object sender, PropertyChangedEventArgs e)
		{
			try
			{
                dynamic builderProps = sender;
                if (e.PropertyName == "Compression")
                {
                    // IsJPEG is refreshed only when Compression itself changes; a null Compression
                    // throws here and lands in the catch.
                    builderProps.IsJPEG = (builderProps.Compression as string).Contains("JPEG");
                }
				builderProps.Parent.PyramidSettings = string.Format("{0} {1} ", builderProps.Build ? "PYRAMIDS" : "NONE", builderProps.Levels) +
					                   string.Format("{0} {1} {2} ", builderProps.Resampling, builderProps.Compression, builderProps.Quality) + 
					                   (builderProps.SkipFirst  ? "SKIP_FIRST" : "NO_SKIP");
            }
			catch (Exception ex)
			{
				ProcessException("OrthoUtils", "OnPyramidBuilderPropsChanged", ex);
			}
		}

		public static void RemovePyramidBuilderProps(dynamic dynObj)
		{
			// Only a disposable builder is torn down; unhooking the handler first stops later
			// changes from writing to the parent, and Parent is cleared before disposal.
			if(dynObj.PyramidBuilderProps is IDisposable)
			{
				(dynObj.PyramidBuilderProps as INotifyPropertyChanged).PropertyChanged -= OnPyramidBuilderPropsChanged;
				dynObj.PyramidBuilderProps.Parent = null;
				(dynObj.PyramidBuilderProps as IDisposable).Dispose();
				dynObj.PyramidBuilderProps = null;
			}
		}

		public static void CheckAddPyramidSettings(INativePropertySet nps, IList<KeyValuePair<string, string>> env)
		{
			// A null property set or an empty setting adds nothing to the environment list.
			string pyramids = nps != null ? GetValue(nps, "PyramidSettings", "") : null;
			if (!String.IsNullOrEmpty(pyramids) && env != null)
			{
                env.Add(new KeyValuePair<string, string>("pyramid", pyramids));
            }
		}

		public static void CheckAddRollingShutterFlag(INativePropertySet nps, ref string options)
        {
            if (nps != null && GetValue(nps, "RollingShutter", false))
            {
                // A semicolon is added only when options already has text: "" becomes
                // "rollingshutter 1", and "a 1" becomes "a 1;rollingshutter 1".
                options += ((string.IsNullOrEmpty(options) ? "" : ";") + "RollingShutter".ToLower() + " 1");
            }
        }

        /// <summary>
        /// Both the SLPK and OBJ entries are always present; with a null property set, srs is empty
        /// and exportAsSingleFile is false.
        /// </summary>
        public static IDictionary<string, object> ToMeshSettingsJO(INativePropertySet nps)
        {
            Dictionary<string, object> settingsJO = new Dictionary<string, object>();

            settingsJO.Add("SLPK",
                new Dictionary<string, object>() 
                { 
                    { "srs", (nps != null ? GetValue(nps, "SLPKSpatialReference", string.Empty) : null) ?? string.Empty },
                });

            settingsJO.Add("OBJ",
                new Dictionary<string, object>()
                {
                    {"exportAsSingleFile", nps != null ? GetValue(nps, "GenerateSingleOBJFile", false) : false},
                });

            return settingsJO;
        }

        public static void CheckAddLidarDataRefsToOptions(IOrthoWorkspaceInfoInterop wksInfo, IDictionary<string, object> options)
        {
            var infoFilePath = wksInfo != null ? GetLidarDataRefsInfoFile(wksInfo) : null;
			// A null workspace gives a null path, which Path.Exists reports as missing, so options
			// stay untouched.
			if (!Path.Exists(infoFilePath))
				return;

			string jsonText = File.ReadAllText(infoFilePath);
			if (String.IsNullOrWhiteSpace(jsonText))
				return;

			IDictionary<string, object> jo = FromJSONString<object>(jsonText);
			if (jo == null)
				return;

			foreach (string propName in new string[] { c_propName_LidarPointCloudPaths,
				 											c_propName_LidarTrajectoryPaths } )
			{
				// Only keys found in the file are copied; options.Add throws if options already
				// holds that key.
				if (jo.ContainsKey(propName))
                    options.Add(propName, jo[propName]);
            }
        }

        public static string WriteLidarDataRefsInfoFile(string[] pointCloudFiles, string[] trajectoryFiles)
        {
            Dictionary<string, object> jo = new Dictionary<string, object>();
			// Null or empty arrays are left out, so the written JSON may hold neither list.
			if (pointCloudFiles != null && pointCloudFiles.Length > 0)
				jo.Add(c_propName_LidarPointCloudPaths, pointCloudFiles);
			if (trajectoryFiles != null && trajectoryFiles.Length > 0)
				jo.Add(c_propName_LidarTrajectoryPaths, trajectoryFiles);

			string jsonStr = RFxEditorUtils.SerializeJSONObject(jo);
			if (string.IsNullOrEmpty(jsonStr))
				return string.Empty;

			// Dots in the random name are replaced so the file carries only the .json extension.
			string filePath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName().Replace(".", "___") + ".json");
			File.WriteAllText(filePath, jsonStr);
			
			return filePath;
        }

        private static string MakeBrowsablePropInfoName(string propName)
        {
            // For example, "Levels" gives "LevelsPropInfo".
            return propName + "PropInfo";
        }
    }
}
