/*
 * Reads a JSON file of web map export options and returns its dpi, or its output size converted to
 * twips; both methods return a fallback instead of throwing on any error.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Drawing;
using System.Text;


namespace dalraRa.ReportingCoreBase
{
	public class WebMapUtils
	{
		private static string ReadJsonFromImageSource(FileSource imageSource)
		{
			// Trailing NUL characters are removed before parsing, since text after the JSON value
			// makes deserializing fail.
			return Encoding.UTF8.GetString(imageSource.Directory.ReadAllBytes(imageSource.FileName)).TrimEnd('\0');
		}

		public static double? GetWebMapDpi(FileSource imageSource)
		{
			try
			{
				// Null exportOptions gives null. If the options exist without a dpi, the property
				// stays 0 and 0 is returned.
				int? exportDpi = JsonSerializer.Deserialize<WebMapJson>(ReadJsonFromImageSource(imageSource))?.exportOptions?.dpi;

				return exportDpi.HasValue ? exportDpi.Value : (double?)null;
			}
			catch
			{
				return (double?)null;
			}

		}

		public static Size GetWebMapSize(FileSource imageSource)
		{

			try
			{
				WebMapJson legendLayerData = JsonSerializer.Deserialize<WebMapJson>(ReadJsonFromImageSource(imageSource));
				// Each size number is treated as points, so [800, 600] gives 16000 by 12000 twips.
				// A missing size or a short array throws and yields 0 by 0.
				double outputWidth = legendLayerData.exportOptions.outputSize[0];
				double outputHeight = legendLayerData.exportOptions.outputSize[1];
				double width = Twips.PerPt * outputWidth;
				double height = Twips.PerPt * outputHeight;
				return new Size((int)width, (int)height);
			}
			catch
			{
				return new Size(0, 0);
			}
		}

		public class WebMapJson
		{
			public WebMapJsonExportOptions exportOptions { get; set; }

			public class WebMapJsonExportOptions
			{
				[JsonConverter(typeof(FractionalIntConverter))]
				public int dpi { get; set; }
				public double[] outputSize { get; set; }
			}
		}

		private class FractionalIntConverter : JsonConverter<int>
		{
			public override int Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
			{
				// Rounds a fractional dpi such as 96.4 to 96; Math.Round takes halves to the even
				// number, so 96.5 also gives 96.
				return (int)Math.Round(reader.GetDouble());
			}

			public override void Write(Utf8JsonWriter writer, int value, JsonSerializerOptions options)
			{
				writer.WriteNumberValue(value);
			}
		}
	}

}
