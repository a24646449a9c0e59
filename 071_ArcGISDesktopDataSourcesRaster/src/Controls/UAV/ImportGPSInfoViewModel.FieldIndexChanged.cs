/*
 * Keeps the orientation parameters in step with the user's column mapping for GPS import. Each
 * mapping row is a dynamic observable object carrying a Name and a FieldIndex. When a row's
 * FieldIndex changes, the handler recomputes that row's IsRequired flag from the _optionalFields
 * and _ioFields sets and HasStripNum, then copies the index into the matching
 * OrientationParameters property. Changing the Name mapping also starts a mismatch check without
 * waiting for it.
 */
using System;
using System.ComponentModel;
using System.Dynamic;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Text.Json;
using System.Web;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Templates;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Internal.DataSourcesRaster.Utils;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Mapping.Locate;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

using Microsoft.VisualBasic.FileIO;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls.UAV
{
	internal partial class ImportGPSInfoViewModel : ViewModelBase
	{
		private void OnFieldIndexChanged(object sender, PropertyChangedEventArgs e)
		{
			// The sender is read through dynamic, so Name, FieldIndex and IsRequired are resolved
			// at run time on the observable object.
			dynamic propInfo = sender as ObservableDynamicObject;
			if (sender == null) return;

			// Only FieldIndex changes with a value are handled; other property notifications,
			// including the IsRequired write below, fall through here.
			if (e.PropertyName == "FieldIndex" && propInfo.FieldIndex != null)
			{
				var currentField = propInfo.Name as string;

				// 可选字段：允许不设置
				if (!_optionalFields.Contains(currentField))
				{
					// A negative index means the column is unmapped, so the row is flagged as
					// required. Rows in _ioFields are exempt while HasStripNum is true. For
					// example, index -1 on a field outside _ioFields gives true, and index 3 gives
					// false.
					propInfo.IsRequired = !(_ioFields.Contains(currentField) && HasStripNum) && propInfo.FieldIndex < 0;
				}

				// Names with no case here leave OrientationParameters unchanged.
				switch (currentField)
				{
					case "ImageID":
						OrientationParameters.ImageIDIndex = propInfo.FieldIndex;
						break;
					case "Lat":
						OrientationParameters.LatitudeIndex = propInfo.FieldIndex;
						break;
					case "Lon":
						OrientationParameters.LongitudeIndex = propInfo.FieldIndex;
						break;
					case "Alt":
						OrientationParameters.AltitudeIndex = propInfo.FieldIndex;
						break;
					case "CameraID":
						OrientationParameters.CameraIDIndex = propInfo.FieldIndex;
						break;
					case "Name":
						OrientationParameters.NameIndex = propInfo.FieldIndex;
						// The dynamic index is cast to int for the check, which runs in the
						// background while the handler returns at once.
						Util.NonAwaitCall(() => CheckMisMatchAsync((int)propInfo.FieldIndex));
						break;
					case "PerspectiveX":
						OrientationParameters.XIndex = propInfo.FieldIndex;
						break;
					case "PerspectiveY":
						OrientationParameters.YIndex = propInfo.FieldIndex;
						break;
					case "PerspectiveZ":
						OrientationParameters.ZIndex = propInfo.FieldIndex;
						break;
					case "StdX":
						OrientationParameters.StdXIndex = propInfo.FieldIndex;
						break;
					case "StdY":
						OrientationParameters.StdYIndex = propInfo.FieldIndex;
						break;
					case "StdZ":
						OrientationParameters.StdZIndex = propInfo.FieldIndex;
						break;
					case "Omega":
						OrientationParameters.OmegaIndex = propInfo.FieldIndex;
						break;
					case "Phi":
						OrientationParameters.PhiIndex = propInfo.FieldIndex;
						break;
					case "Kappa":
						OrientationParameters.KappaIndex = propInfo.FieldIndex;
						break;
					case "StdOmega":
						OrientationParameters.StdOmegaIndex = propInfo.FieldIndex;
						break;
					case "StdPhi":
						OrientationParameters.StdPhiIndex = propInfo.FieldIndex;
						break;
					case "StdKappa":
						OrientationParameters.StdKappaIndex = propInfo.FieldIndex;
						break;
					case "FCS":
						OrientationParameters.FCSIndex = propInfo.FieldIndex;
						break;
					case "StripNum":
						OrientationParameters.StripNumIndex = propInfo.FieldIndex;
						break;
				}
			}
		}
    }
}
