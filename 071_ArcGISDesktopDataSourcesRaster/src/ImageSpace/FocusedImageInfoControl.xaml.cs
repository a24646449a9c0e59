/*
 * A map overlay that shows details about the focused image layer. SetFocusedImageLayerAsync
 * records the layer and map URIs, which IsSourcedBy later compares against. It reads the dynamic
 * DataContext on the UI thread and sets a title. For raster layers it queries an image-info
 * dictionary and builds multi-line text through AddLineToDetail, which drops any line that carries
 * a "Missing" or "Not available" marker. Once a data context is found, the finally block writes
 * the accumulated text to DetailedInfoText on every exit path.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using ArcGIS.Desktop.DataSourcesRaster.LocalResources;
using ArcGIS.Desktop.Internal.DataSourcesRaster;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Internal.Mapping;


namespace ArcGIS.Desktop.DataSourcesRaster.ImageSpace
{
	internal partial class FocusedImageInfoControl : MovableOverlayControl        
	{
		#region Constants

		/// <summary>
		/// Holds the keys into the image-info dictionary plus the two marker strings that
		/// AddLineToDetail filters on.
		/// </summary>
		private static class Consts
		{
			public const string Container = @"\Container";
			public const string DatasetName = "DatasetName";
			public const string AcquisitionDate = "AcquisitionDate";
			public const string Missing = "Missing";
			public const string NoAvail = "Not available";
			public const string OffNadir = "OffNadir";
			public const string NitfFileClassification = "NITF File Classification";
			public const string PredictedNiirs = "Predicted NIIRS";
			public const string AverageZ = "AverageZ";
			public const string Niirs = "NIIRS";
		}

		#endregion

		/// <summary>
		/// These URIs are empty until the first non-null call to SetFocusedImageLayerAsync, and
		/// IsSourcedBy compares against both.
		/// </summary>
		string _mapURI = string.Empty;
		string _layerURI = string.Empty;

		public FocusedImageInfoControl()
		{
			InitializeComponent();

			InitDataContext();
		}

		public async Task SetFocusedImageLayerAsync(Layer layer)
		{
			// A null layer leaves the recorded URIs and the shown text unchanged.
			if (layer is null) return;

			_layerURI = layer.URI;
			_mapURI = layer.Map.URI;

			dynamic context = null;
            // DataContext is read on the UI thread and held as dynamic, so InfoControlTitle and
            // DetailedInfoText are resolved at run time.
            DataSourcesRasterUtils.RunOnUIThread(() => context = this.DataContext);

			// This return comes before the try block, so the finally assignment is skipped and the
			// text stays as it was.
			if (context == null) return;

			string details = string.Empty;
			try
			{
				//InfoControlTitle
				var title = layer.Name;
				context.InfoControlTitle = ImageSpaceResources.FocusedImage + " " + title;

				// Layers that are not raster layers get only the title, and the finally block then
				// clears the detail text to an empty string.
				if (layer is not IInternalBasicRasterLayer)
					return;

				var imageInfo = await DataSourcesRasterModule.QueryFocusedImageInfoAsync(layer.GetFullURI());
				if (imageInfo is null)
				{
					// This line carries the Missing marker, so AddLineToDetail discards it and the
					// finally block writes empty text.
					this.AddLineToDetail($"{ImageSpaceResources.Obliquity} {Consts.Missing} {Environment.NewLine}", ref details);
					return;
				}

                // Absent keys map to the Missing marker, so later checks and AddLineToDetail
                // filter them out.
                var getInfo = new Func<string, string>(k =>
                {
                    return imageInfo.ContainsKey(k) ? imageInfo.GetValue(k) as string : Consts.Missing;
                });
				// Units are appended only to real values; for example, label "Z:", value "12.5"
				// and unit " m" give "Z: 12.5 m".
				var addValueWithUnits = new Func<string, string, string, string>((label, val, units) =>
				{
					return val == Consts.Missing ? label + " " + val : label + " " + val + units;
				});

				var nitfClassification = getInfo(Consts.NitfFileClassification);
				if (nitfClassification != Consts.Missing)
				{
					this.AddLineToDetail($"{ImageSpaceResources.Classification} {nitfClassification} {Environment.NewLine}", ref details);
				}

				var dataSource = String.Empty;
				if (imageInfo.ContainsKey(Consts.DatasetName))
				{
					dataSource = imageInfo.GetValue(Consts.DatasetName) as string;
					dataSource = dataSource.Trim();
					// Only the trailing suffix is removed, e.g. "D:\img\Container"
					// becomes "D:\img".
					if (dataSource.EndsWith(Consts.Container))
					{
						dataSource = dataSource.Substring(0, dataSource.Length - Consts.Container.Length);
					}
				}

				// The data-source line is added even when no dataset name exists; in that case it
				// shows the label followed by blanks.
				this.AddLineToDetail($"{ImageSpaceResources.DataSource} {dataSource} {Environment.NewLine}", ref details);

				var predictedNiirs = getInfo(Consts.PredictedNiirs);
				// The Contains test skips any value that merely includes either marker text, not
				// only exact matches.
				if (predictedNiirs.Contains(Consts.Missing) == false &&
					predictedNiirs.Contains(Consts.NoAvail) == false)
				{
					this.AddLineToDetail($"{ImageSpaceResources.NIIRS} {predictedNiirs} {Environment.NewLine}", ref details);
				}

				var averageZ = getInfo(Consts.AverageZ);
				if (averageZ.Contains(Consts.Missing) == false &&
					averageZ.Contains(Consts.NoAvail) == false)
				{
					this.AddLineToDetail(addValueWithUnits(ImageSpaceResources.AverageZ, averageZ, " m") + Environment.NewLine, ref details);
				}

				var offNadir = getInfo(Consts.OffNadir);
				// When the off-nadir value is missing, the line reads "label Missing", and
				// AddLineToDetail then drops it.
				this.AddLineToDetail(addValueWithUnits(ImageSpaceResources.Obliquity, offNadir, "°") + Environment.NewLine, ref details);
				               
            	var acDate = imageInfo.GetValue(Consts.AcquisitionDate) as string;
                // The text is first tried as four-digit year, abbreviated month name, two-digit
                // day and then hours, minutes and seconds with no separators, and otherwise as a
                // general parse. Both attempts treat the value as UTC.
                if (DateTime.TryParseExact(acDate, ("yyyyMMMddHHmmss"), null, (System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal), out var acquisitionTime)
                    || DateTime.TryParse(acDate, null, (System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal), out acquisitionTime))
				{
					// Days since acquisition are rounded to the nearest whole day, so 2.6 days
					// shows as "3".
					var deltaTime = DateTime.UtcNow - acquisitionTime;

					this.AddLineToDetail(ImageSpaceResources.AcquisitionDate + " " + acquisitionTime.ToString("yyyy MMM dd").ToUpper() + Environment.NewLine, ref details);
					this.AddLineToDetail($"{ImageSpaceResources.AcquisitionTime} {acquisitionTime.ToString("HH:mm:ss")} {ImageSpaceResources.UTC} " + Environment.NewLine, ref details);
					this.AddLineToDetail(string.Format(ImageSpaceResources.TimeSinceAcquisition, Math.Round(deltaTime.TotalDays).ToString()) ?? "", ref details);
				}
				else
				{
					// If the value could not be parsed, the raw text is shown as it is.
					this.AddLineToDetail(ImageSpaceResources.AcquisitionDate + " " + acDate + Environment.NewLine, ref details);
				}

				// When filtering has removed every line, a placeholder message is shown instead of
				// empty text.
				if (details.Length == 0)
				{
					this.AddLineToDetail(ImageSpaceResources.EmptyHudMessage + Environment.NewLine, ref details);
				}

			}
			finally
			{
                context.DetailedInfoText = details;
			}
		}

		public bool IsSourcedBy(Layer layer)
		{
			if (layer is null) return false;

			if (layer.URI == _layerURI)
			{
				return layer.Map?.URI == _mapURI;
			}

			return false;
		}

		/// <summary>
		/// The filter is a case-sensitive substring test, so a real value that happens to contain
		/// either marker also hides its line.
		/// </summary>
		private void AddLineToDetail(string line, ref string details)
		{
			if (line.Contains(Consts.NoAvail) == false &&
				line.Contains(Consts.Missing) == false)
			{
				details = details + line;
			}
		}
	}
}
