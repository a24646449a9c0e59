/*
 * Fills PowerPoint slides from a template with content from the current video. Export checks the
 * session, or asks for a new one, then inserts every template slide at the end of the
 * presentation. On each new slide it writes a text dump of the metadata into the notes. It then
 * handles each shape by its alternative text, "Key=Value". Pictures tagged with the map key are
 * replaced by a map capture, pictures tagged with the frame key by a video frame image, and tagged
 * text boxes have their {field} tokens filled from the metadata. The COM helpers find an installed
 * or running PowerPoint.
 */
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.FullMotionVideo.Dialogs;
using ArcGIS.Desktop.FullMotionVideo.Events;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using ArcGIS.Desktop.FullMotionVideo.Metadata;
using MetadataInfo = ArcGIS.Desktop.FullMotionVideo.Metadata.MetadataInfo;
using ArcGIS.Desktop.FullMotionVideo.ServiceContracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping;
using AvDLL;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using ArcGIS.Desktop.FullMotionVideo.Local;
using ArcGIS.Desktop.Internal.DesktopService;
using Envelope = ArcGIS.Core.Internal.CIM.Geometry;
using Path = System.IO.Path;
using Point = System.Drawing.Point;
using Version = System.Version;

namespace ArcGIS.Desktop.FullMotionVideo.Utilities
{
	internal class PPTExportUtility : ExportUtility
	{
		public const int MainSection = 1;
		public const int NoteSection = 2;
		public const int DefaultSlideWidth = 1920;

		public const string MetadataKey = "Esri.Fmv.Metadata";
		public const string ImageMapKey = "Esri.Fmv.Image.Map";
		public const string ImageFrameKey = "Esri.Fmv.Image.Frame";
		public const string ImageMapView = "MapView";
		public const string ImageMapSensorView = "SensorView";

		public static string PPTVersion { get; private set; } = string.Empty;
		private const string ExtensionJPEG = "jpg";

		private PPTSession _session;

		public PPTExportUtility(Video video) : base(video) { }

		public static bool IsPPTInstalled
		{
			get
			{
				// PPTVersion is cached, so only the first successful call probes the registry.
				if (!string.IsNullOrEmpty(PPTVersion))
					return true;

				// ProgIDs are probed from version 20 down to 15 and the first one found is kept;
				// with only 16 registered, 20 to 17 fail and 16 is recorded.
				for (int i = 20; i >= 15; --i)
				{
					Type officeType = Type.GetTypeFromProgID(string.Format("Powerpoint.Application.{0}", i));
					if (officeType != null)
					{
						PPTVersion = string.Format("Powerpoint.Application.{0}", i);
						return true;
					}
				}

				return false;
			}
		}

		public static Microsoft.Office.Interop.PowerPoint.Application PPTApplication
		{
			get
			{
				try
				{
					// A running instance is reused only when its Active flag is not msoFalse; any
					// COM error from the lookup is swallowed so that a new instance is created
					// instead.
					if (ComMarshal.GetActiveObject("PowerPoint.Application") is Microsoft.Office.Interop.PowerPoint.Application rValue)
					{
						if (rValue.Active != MsoTriState.msoFalse)
							return rValue;
					}
				}
				catch
				{
				}

				//if no instance was returned from the above, we need to create a new one
				Guid clsid = new Guid("91493441-5A91-11CF-8700-00AA0060263B");
				var type = Marshal.GetTypeFromCLSID(clsid);
				return (Microsoft.Office.Interop.PowerPoint.Application)Activator.CreateInstance(type);
			}
		}

		private PPTSession ConfigureSession(PPTSession session)
		{
			// Stores whatever the configuration view model returns as the current session, which
			// may differ from the session passed in.
			return _session = PPTExportConfigurationViewModel.Instance.ConfigureSession(session);
		}

		private void ReplaceImage(string path, Shape oImage, Slide slide)
		{
			// The new picture is embedded rather than linked and takes the placeholder's exact
			// bounds.
			Shape oImage2 = slide.Shapes.AddPicture(path, MsoTriState.msoFalse, MsoTriState.msoTrue, oImage.Left, oImage.Top, oImage.Width, oImage.Height);
			// A new shape lands on top; sending it back until it is no longer above the
			// placeholder leaves it just below, so after the delete it holds the placeholder's
			// stacking slot.
			while (oImage2.ZOrderPosition > oImage.ZOrderPosition)
				oImage2.ZOrder(MsoZOrderCmd.msoSendBackward);
			oImage.Delete();
		}

		private async Task ExportMapView(string value, Shape image, Slide slide)
		{
			// The map extent is saved so the finally block can restore it after any zoom done for
			// the capture.
			Envelope current = ((ArcGIS.Desktop.Internal.Mapping.View)_video.AssociatedMapView).Extent;
			try
			{
				if (value == ImageMapSensorView)
				{
					FullMotionVideoModule.Current.SuspendFollowing(_video.AssociatedMap.URI, true);
					await _video.ZoomToVideoAsync(VideoEnvelopeType.FrameOutline, 2.3);

					// Polls every 200 ms while the map is still drawing, for at most 15 rounds
					// (about 3 seconds), so the capture doesn't catch a half-drawn map.
					int waitCount = 0;
					do
					{
						waitCount++;
						await Task.Delay(200);
					} while (((ArcGIS.Desktop.Internal.Mapping.View)_video.AssociatedMapView).IsDrawing && waitCount < 15);
				}

				// The capture is 1920 pixels wide scaled by the DPI ratio; e.g. at ratio 1, a
				// 400x300 placeholder gives 1920x1440.
				int width = (int)(DefaultSlideWidth * VideoPaneView.DpiRatio());
				// Height is the width scaled by the placeholder's height/width ratio.
				int height = (int)(DefaultSlideWidth * VideoPaneView.DpiRatio() * (image.Height / image.Width));

				BitmapSource thumb = _video.AssociatedMapView.CaptureThumbnail(width, height);

				// If no thumbnail comes back, the placeholder picture stays on the slide
				// unchanged.
				if (thumb != null)
				{
					// GetTempFileName creates a .tmp file; the JPEG is written beside it with a
					// .jpg extension, and both files are deleted.
					string tempFile = Path.GetTempFileName();
					string path = Path.ChangeExtension(tempFile, ExtensionJPEG);
					using (FileStream stream = File.OpenWrite(path))
					{
						ImageExportUtility.Export(thumb, stream, 1);
					}

					ReplaceImage(path, image, slide);
					File.Delete(path);
					File.Delete(tempFile);
				}
			}
			catch (Exception ex)
			{
				GeneralUtil.NotifyOnException(ex);
			}
			finally
			{
				// Following is resumed and the extent restored for both the map view and the
				// sensor view, even if an exception was thrown.
				FullMotionVideoModule.Current.SuspendFollowing(_video.AssociatedMap.URI, false);
				((ArcGIS.Desktop.Internal.Mapping.View)_video.AssociatedMapView).Extent = current;
			}
		}

		private async Task ExportFrameView(string value, Shape image, Slide slide)
		{
			try
			{
				// The value is a '+'-separated list of flags, e.g. "Full+Graphics" enables the
				// video and graphics layers but not Enhancement.
				string[] enhancements = value.Split('+');
				bool video = enhancements.Contains("Full");
				bool thermal = enhancements.Contains("Enhancement");
				bool graphics = enhancements.Contains("Graphics");

				image.LockAspectRatio = MsoTriState.msoFalse;
				float curRatio = image.Width / image.Height;
				float actRatio = (float)_video.Width / _video.Height;

				// Shrinks the placeholder to the video's aspect ratio inside its old box: a
				// 400x400 box with 1920x1080 video is narrower (1.0 < 1.78), so its height becomes
				// 400/1.78 ≈ 225.
				if (curRatio < actRatio)
				{
					image.Height = image.Width / actRatio;
				}
				else
				{
					image.Width = image.Height * actRatio;
				}

				string tempFile = Path.GetTempFileName();
				string path = Path.ChangeExtension(tempFile, ExtensionJPEG);
				using (var stream = new MemoryStream())
				using (var bitmap = await ImageExportUtility.GetDrawingBitmap(_video, stream, video, thermal, graphics))
				{
					bitmap.Save(path, ImageFormat.Jpeg);
				}

				ReplaceImage(path, image, slide);
				File.Delete(path);
				File.Delete(tempFile);
			}
			catch (Exception ex)
			{
				GeneralUtil.NotifyOnException(ex);
			}
		}

		private async Task ExportMetadata(string format, MetadataInfo metadata, Shape text)
		{
			var builder = new StringBuilder(format);

			// Matches tokens {name}, {name:type} or {name:type(format)}, where name can't contain
			// '}' or ':' and format allows letters, digits and '/'.
			var regEx = new Regex(@"\{(?<name>[^\}\:]+)(?:\:(?<type>[A-Za-z]*)(?:\((?<format>[A-Za-z0-9\/]+)\))*)*\}");
			var parsed = regEx.Matches(format);

			// Matches are replaced from last to first so that each replacement, which may change
			// the text length, doesn't shift the Index of matches still to be handled.
			for (int i = parsed.Count - 1; i >= 0; --i)
			{
				var match = parsed[i];
				var type = string.Empty;
				var custom = string.Empty;

				if (!match.Groups["name"].Success) continue;

				var fieldName = match.Groups["name"].Value;
				if (string.IsNullOrWhiteSpace(fieldName)) continue;

				if (match.Groups["type"].Success)
				{
					type = match.Groups["type"].Value;
				}

				if (match.Groups["format"].Success)
				{
					custom = match.Groups["format"].Value;
				}

				var value = string.Empty;
				// Metadata fields are looked up by LDSName first; only names with no such
				// attribute fall through to the location names below.
				var attribute = metadata.MetadataAttributes.FirstOrDefault(a => a.Value.LDSName == fieldName).Value;
				if (attribute != null)
				{
					value = attribute.FormatValue;
					// The custom format is applied only for types Date and Float; any other type
					// keeps FormatValue.
					if (!string.IsNullOrEmpty(custom))
					{
						if (type == "Date")
						{
							value = Convert.ToDateTime(attribute.Value).ToString(custom);
						}
						else if (type == "Float")
						{
							// For Float the format is the number of decimal places, e.g.
							// {X:Float(2)} rounds to two places; a non-numeric format makes
							// Convert.ToInt32 throw, and the exception reaches the caller.
							value = Math.Round(Convert.ToDouble(attribute.Value), Convert.ToInt32(custom)).ToString();
						}
					}
				}
				else
				{
					var location = GetLocation(fieldName);
					// GetCorner returns a nullable WKSPoint; when boxed, a value gives a WKSPoint
					// and no value gives null, so the type tests below cover both cases.
					if (location is WKSPointZ pointZ)
					{
						if (string.IsNullOrEmpty(custom))
						{
							value = $"{pointZ.X}/{pointZ.Y}/{pointZ.Z}";
						}
						else
						{
							var point = new WKSPoint { X = pointZ.X, Y = pointZ.Y };
							value = await VideoUtil.FormatLocation(point, custom);
						}
					}
					else if (location is WKSPoint corner)
					{
						if (string.IsNullOrEmpty(custom))
						{
							value = $"{corner.X}/{corner.Y}";
						}
						else
						{
							value = await VideoUtil.FormatLocation(corner, custom);
						}
					}
				}

				// Tokens that produce no value are left in the text as written, e.g. an unknown
				// name.
				if (!string.IsNullOrEmpty(value))
				{
					builder.Remove(match.Index, match.Length).Insert(match.Index, value);
				}
			}

			text.TextFrame.TextRange.Text = builder.ToString();

			WKSPoint? GetCorner(MetaDataUID longitude, MetaDataUID latitude)
			{
				// A corner is produced only when both its longitude and its latitude are present,
				// with longitude as X and latitude as Y.
				if (metadata.TryGetAttribute(longitude, out double lng) && metadata.TryGetAttribute(latitude, out double lat))
				{
					return new WKSPoint { X = lng, Y = lat };
				}

				return null;
			}

			object GetLocation(string name)
			{
				switch (name)
				{
					case "Frame Center":
						return metadata.FrameCenterPoint;
					case "Platform Position":
						return metadata.CameraPoint;
					case "Frame Corner 1":
						return GetCorner(MetaDataUID.UID_CORNER_LONGITUDE_POINT_1, MetaDataUID.UID_CORNER_LATITUDE_POINT_1);
					case "Frame Corner 2":
						return GetCorner(MetaDataUID.UID_CORNER_LONGITUDE_POINT_2, MetaDataUID.UID_CORNER_LATITUDE_POINT_2);
					case "Frame Corner 3":
						return GetCorner(MetaDataUID.UID_CORNER_LONGITUDE_POINT_3, MetaDataUID.UID_CORNER_LATITUDE_POINT_3);
					case "Frame Corner 4":
						return GetCorner(MetaDataUID.UID_CORNER_LONGITUDE_POINT_4, MetaDataUID.UID_CORNER_LATITUDE_POINT_4);
					default:
						return null;
				}
			}
		}

		internal async Task Export()
		{
			// A missing or invalid session, whose dead presentation or missing template has been
			// cleared by Validate, opens the configuration flow.
			if (!(_session?.Validate() ?? false))
			{
				ConfigureSession(_session);
			}

			var presentation = _session?.Presentation;
			if (presentation == null) return;

			// Built once before the slide loop, so the notes and every slide's tokens read from
			// this one MetadataInfo.
			var misb = new MetadataInfo(_video.MISBMetadata);
			// Started now and awaited later inside the slide loop, so the notes text is built
			// while PowerPoint inserts the slides.
			var formattedMISB = BackgroundTask.Run(() =>
			{
				try
				{
					var MISB = FMVResources.PowerPointVideoSourceUri + _video.SourceURI.AbsolutePath + "\n";
					foreach (var attribute in misb.MetadataAttributes.OrderBy(a => a.Value.LDSName))
					{
						try
						{
							MISB += attribute.Value.LDSName + " = " + attribute.Value.FormatValue + "\n";
						}
						catch
						{
							// ignored
						}
					}

					return MISB;
				}
				catch
				{
					// A null result leaves the notes of every slide as they are.
					return null;
				}
			}, BackgroundProgressor.None);

			await QueuedTask.Run(async () =>
			{
				var progress = new ProgressDialog(FMVNotificationResources.ExportingToPowerPoint, false);
				try
				{
					//Show a progress dialog
					progress.Show();

					// All template slides are inserted after the current last slide, and the
					// number inserted is returned.
					var newCount = presentation.Slides.InsertFromFile(_session.TemplatePath, presentation.Slides.Count);

					if (newCount <= 0) return;

					var idx = newCount - 1;
					while (idx >= 0)
					{
						// Slides are 1-based, and idx counting down visits the new slides in
						// order: with 5 existing and 3 inserted, the count is 8 and idx 2, 1, 0
						// gives slides 6, 7, 8.
						var slide = presentation.Slides[presentation.Slides.Count - idx];

						var notes = await formattedMISB;
						if (notes != null)
						{
							slide.NotesPage.Shapes[NoteSection].TextFrame.TextRange.Text = notes;
						}

						var shapes = slide.Shapes.GetEnumerator();
						while (shapes.MoveNext())
						{
							var metadata = string.Empty;
							var value = string.Empty;
							var shape = shapes.Current as Shape;
							// Alternative text such as "Esri.Fmv.Image.Frame=Full+Graphics" splits
							// into the key and its value; shapes without a recognised key are left
							// alone.
							var parts = shape.AlternativeText?.Split('=');
							if (parts?.Length > 0)
							{
								metadata = parts[0];
							}

							if (parts?.Length > 1)
							{
								value = parts[1];
							}

							if (shape.Type == MsoShapeType.msoPicture)
							{
								if (metadata == ImageMapKey)
								{
									await ExportMapView(value, shape, slide);
								}
								else if (metadata == ImageFrameKey)
								{
									await ExportFrameView(value, shape, slide);
								}
							}
							else if (shape.Type == MsoShapeType.msoTextBox || shape.Type == MsoShapeType.msoAutoShape)
							{
								if (metadata == MetadataKey)
								{
									var text = shape.TextFrame.TextRange.Text;
									// The shape's existing text is the token template that
									// ExportMetadata fills in.
									if (text != null && !string.IsNullOrEmpty(text))
									{
										await ExportMetadata(text, misb, shape);
									}
								}
							}
						}

						idx--;
					}

					FMVProductSavedEvent.Publish(new FMVProductSavedEventArgs(_video.MapMemberID, _session.Presentation.Name, ProductType.PowerPoint));
				}
				catch (Exception ex)
				{
					GeneralUtil.NotifyOnException(ex);
					DialogManager.ShowMessageBox(FMVResources.PowerPointTemplateErrorMessage, FMVResources.ExportPowerPointErrorTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk);
				}
				finally
				{
					//Close the progress dialog
					progress.Hide();
					progress.Dispose();
				}
				
			}, TaskCreationOptions.None);
		}

		internal void Configure()
		{
			// Called for its side effect of clearing a dead presentation or missing template; the
			// configuration opens whatever the result.
			_session?.Validate();
			ConfigureSession(_session);
		}
	}
}
