/*
 * Records metadata packets to a temporary file while the export timer runs, then turns that file
 * into a CSV when the export is stopped. Enable opens the temporary file, writes the current
 * packet and subscribes to MetadataReceived. Each packet the timer lets through is written as one
 * JSON object per line, and its field names are added to a shared header set. Disable
 * unsubscribes, closes the temporary file and reads it back line by line into the CSV. The header
 * set defines the CSV columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Mapping.Events;
using System.Web.Script.Serialization;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
	internal class MetadataExportUtility : ExportUtility
	{
		/// <summary>
		/// Timestamp of the packet current when Enable ran; it is used as the start part of the CSV
		/// file name.
		/// </summary>
		private DateTime? _start = null;
		private string _jsonPath;
		private TextWriter _jsonWriter;
		/// <summary>
		/// Union of every field name seen in any written packet, so the CSV has a column for each
		/// field that appeared at least once.
		/// </summary>
		private readonly HashSet<string> _headers = new HashSet<string>();
		private readonly JavaScriptSerializer _serializer = new JavaScriptSerializer();

		public MetadataExportUtility(Video video) : base(video) { }

		protected override void CleanUp()
		{
			base.CleanUp();
			_start = null;
			_jsonPath = "";
			_headers.Clear();
			_jsonWriter?.Close();
		}

		private  void Export(MetadataInfo metadata)
		{
			// Packets are written only when the timer's Step returns true; the rest are dropped.
			if (!_exportTimer.Step()) return;

			try
			{
				// ToDictionary throws if two attributes share an LDSName; the catch then reports
				// it and that packet is skipped.
				var meta = metadata.MetadataAttributes.Values.ToDictionary(
					m => m.LDSName,
					m => m.FormatValue);
				_headers.UnionWith(meta.Keys);
				_jsonWriter.WriteLine(_serializer.Serialize(meta));
			}
			catch (Exception e)
			{
				GeneralUtil.NotifyOnException(e);
			}
		}

		internal async Task<bool> Enable()
		{
			_exportParams = ExportParamsUtility.GetMTDTToCSVExportParams(_video);

			if (ExportDialogUtility.GetMTDTToCSVParams(ref _exportParams) && _exportTimer.Start(_exportParams.RateUnit, _exportParams.Rate))
			{
				try
				{
					var metadata = _video.MISBMetadata;
					_start = metadata?.Timestamp;
					_video.MetadataReceived += OnMetadataReceived;

					await BackgroundTask.Run(() =>
					{
						_jsonPath = Path.ChangeExtension(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), "dat");
						_jsonWriter = TextWriter.Synchronized(new StreamWriter(_jsonPath));

						Export(metadata);
					}, BackgroundProgressor.None);

					FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, "", _video.ElapsedTime, null, ProductType.MetadataCSV));

					return true;
				}
				catch (Exception ex)
				{
					GeneralUtil.NotifyOnException(ex);
					FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, "", ProductType.MetadataCSV));
					CleanUp();
				}
			}

			return false;
		}

		internal Task Disable()
		{
			return BackgroundTask.Run(() =>
			{
				try
				{
					// Returning here still runs the finally block, so CleanUp happens even when no
					// export was running.
					if (!_exportTimer.Enabled) return;

					_exportTimer.Stop();
					_video.MetadataReceived -= OnMetadataReceived;
					_jsonWriter.Flush();
					_jsonWriter.Close();

					// The file is named prefix_start_end.csv, where start comes from Enable and
					// end is the packet timestamp at the time of stopping.
					var csvFilename = Path.Combine(_exportParams.LocationPath, _exportParams.FilePrefix + "_" + VideoUtil.FormatForExport(_start) + "_" + VideoUtil.FormatForExport(_video.MISBMetadata?.Timestamp) + ".csv");

					using (var writer = new StreamWriter(csvFilename))
					using (var reader = new StreamReader(_jsonPath))
					{
						writer.WriteLine(string.Join(",", _headers));
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							var packet = _serializer.Deserialize<Dictionary<string, string>>(line);
							// Every row walks the same header set as the header line, so the cells
							// line up with the columns; a field missing from a packet becomes an
							// empty cell, e.g. headers A,B with packet {A:"1"} gives "1,".
							writer.WriteLine(string.Join(",", _headers.Select(h => packet.TryGetValue(h, out var v) ? v : "")));
						}
					}

					FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, Path.GetFileName(csvFilename), null, _video.ElapsedTime, ProductType.MetadataCSV));
				}
				catch (Exception ex)
				{
					GeneralUtil.NotifyOnException(ex);
					FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, "", ProductType.MetadataCSV));
				}
				finally
				{
					CleanUp();
				}
			}, BackgroundProgressor.None);
		}

		private void OnMetadataReceived(object sender, MetadataInfo metadata)
		{
			Export(metadata);
		}
	}
}
