/*
 * Holds a category made of an id, a name and small, medium and large icons, and loads it from
 * JSON. DeserializeJSON reads the id and name, then each icon's name and base64 PNG data, which
 * GetEncodedBitmap decodes. Each icon also has a native GDI bitmap handle that the object owns,
 * and Dispose deletes those handles, whether it is called directly or from the finalizer. DeepCopy
 * builds a separate copy by cloning the bitmaps and duplicating the handles with CopyImage.
 * CopyBitmapSource re-renders a WPF bitmap through GDI+ on the UI dispatcher.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Windows.Media.Imaging;
using Image = System.Drawing.Image;
using SysColor = System.Drawing.Color;
using SysBitmap = System.Drawing.Bitmap;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using System.Drawing;
using Point = System.Windows.Point;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using System.Drawing.Imaging;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Internal.Indoors
{
	internal class CategoryBase : ArcGIS.Desktop.Framework.Contracts.PropertyChangedBase, IDisposable
	{
		/// <summary>
		/// Starts as a fresh Guid, which DeserializeJSON or DeepCopy then overwrite.
		/// </summary>
		private Guid _id = Guid.NewGuid();
		private string _name = string.Empty;
		private string _smallIconName = string.Empty;
		private BitmapSource _smallIcon;
		/// <summary>
		/// Each icon keeps a name, a decoded bitmap and a native handle; Dispose deletes only the
		/// handles and leaves the bitmaps alone.
		/// </summary>
		private IntPtr _hSmallIcon = IntPtr.Zero;
		private string _mediumIconName = string.Empty;
		private BitmapSource _mediumIcon;
		private IntPtr _hMediumIcon = IntPtr.Zero;
		private string _largeIconName = string.Empty;
		private BitmapSource _largeIcon;
		private IntPtr _hLargeIcon = IntPtr.Zero;
		bool _disposed = false;

		public CategoryBase() : base() { }

		~CategoryBase()
		{
			if (!_disposed)
			{
				Dispose();
			}
		}

		public virtual void Dispose()
		{
			// The _disposed flag makes a second call do nothing. Each handle is zeroed after it is
			// deleted, so it is never deleted twice.
			if (!_disposed)
			{
				if (_hSmallIcon != IntPtr.Zero)
				{
					ResourceUtilities.DeleteObject(_hSmallIcon);
					_hSmallIcon = IntPtr.Zero;
				};

				if (_hMediumIcon != IntPtr.Zero)
				{
					ResourceUtilities.DeleteObject(_hMediumIcon);
					_hMediumIcon = IntPtr.Zero;
				};

				if (_hLargeIcon != IntPtr.Zero)
				{
					ResourceUtilities.DeleteObject(_hLargeIcon);
					_hLargeIcon = IntPtr.Zero;
				};

				_disposed = true;
			}
		}

		public System.Guid Id { get => _id; set => SetProperty(ref _id, value, () => Id); }
		public string Name { get => _name; set => SetProperty(ref _name, value, () => Name); }

		public string SmallIconName { get => _smallIconName; set => SetProperty(ref _smallIconName, value, () => SmallIconName); }
		public System.Windows.Media.Imaging.BitmapSource SmallIcon { get => _smallIcon; set => SetProperty(ref _smallIcon, value, () => SmallIcon); }
		/// <summary>
		/// The handle setters store the value as given. Dispose deletes whatever handles are held
		/// at that moment, so this object owns any handle assigned here.
		/// </summary>
		public System.IntPtr HandleSmallIcon { get => _hSmallIcon; set => SetProperty(ref _hSmallIcon, value, () => HandleSmallIcon); }
		public string MediumIconName { get => _mediumIconName; set => SetProperty(ref _mediumIconName, value, () => MediumIconName); }
		public System.Windows.Media.Imaging.BitmapSource MediumIcon { get => _mediumIcon; set => SetProperty(ref _mediumIcon, value, () => MediumIcon); }
		public System.IntPtr HandleMediumIcon { get => _hMediumIcon; set => SetProperty(ref _hMediumIcon, value, () => HandleMediumIcon); }
		public string LargeIconName { get => _largeIconName; set => SetProperty(ref _largeIconName, value, () => LargeIconName); }
		public System.Windows.Media.Imaging.BitmapSource LargeIcon { get => _largeIcon; set => SetProperty(ref _largeIcon, value, () => LargeIcon); }
		public System.IntPtr HandleLargeIcon { get => _hLargeIcon; set => SetProperty(ref _hLargeIcon, value, () => HandleLargeIcon); }

		public virtual bool DeserializeJSON(string categoryJson)
		{
			// JObject.Parse throws on malformed JSON. Guid.Parse below throws on an id that is not
			// a valid Guid.
			var cat = JObject.Parse(categoryJson);

			JToken? jvalue;
			if (cat.TryGetValue("id", out jvalue))
			{
				Id = Guid.Parse(jvalue.ToString());
			}
			else
				return false;

			// Id is already assigned at this point, so input with an id but no name returns false
			// and still leaves the new Id in place.
			if (cat.TryGetValue("name", out jvalue))
			{
				Name = jvalue.ToString();
			}
			else
				return false;

			// The three icons are optional. If an icon is present but has no "name", SelectToken
			// with errorWhenNoMatch throws. If it has no "data", its bitmap is cleared to null.
			// The handle properties are never changed here.
			if (cat.TryGetValue("largeIcon", out jvalue))
			{
				var icon = jvalue.SelectToken("name", true);
				LargeIconName = icon.ToString();
				if (jvalue is JObject && (jvalue as JObject).ContainsKey("data"))
				{
					icon = jvalue.SelectToken("data", true);
					LargeIcon = GetEncodedBitmap(LargeIconName, icon.ToString());
				}
				else
					LargeIcon = null;
			}
			if (cat.TryGetValue("mediumIcon", out jvalue))
			{
				var icon = jvalue.SelectToken("name", true);
				MediumIconName = icon.ToString();
				if (jvalue is JObject && (jvalue as JObject).ContainsKey("data"))
				{
					icon = jvalue.SelectToken("data", true);
					MediumIcon = GetEncodedBitmap(MediumIconName, icon.ToString());
				}
				else
					MediumIcon = null;
			}
			if (cat.TryGetValue("smallIcon", out jvalue))
			{
				var icon = jvalue.SelectToken("name", true);
				SmallIconName = icon.ToString();
				if (jvalue is JObject && (jvalue as JObject).ContainsKey("data"))
				{
					icon = jvalue.SelectToken("data", true);
					SmallIcon = GetEncodedBitmap(SmallIconName, icon.ToString());
				}
				else
					SmallIcon = null;
			}
			return true;
		}

		internal static BitmapSource GetEncodedBitmap(string name, string encodedPNG)
		{
			BitmapSource bitmapImageFrame = null;
			try
			{
				// Null or empty data returns null without logging. Any failure in base64 or PNG
				// decoding is logged with the icon name and also returns null.
				if (!String.IsNullOrEmpty(encodedPNG))
				{
					byte[] buffer = Convert.FromBase64String(encodedPNG);
					MemoryStream ms = new MemoryStream(buffer);
					PngBitmapDecoder iDec = new PngBitmapDecoder(ms, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.Default);
					// Only the first frame of the PNG is used.
					bitmapImageFrame = iDec.Frames[0];
				}
			}
			catch
			{
				Logger.Error("error decoding icon " + name);
			}
			return bitmapImageFrame;
		}

		internal static BitmapSource CopyBitmapSource(System.Windows.Media.Imaging.BitmapSource inputBitmapSource)
		{
			if (inputBitmapSource == null)
				return null;

			BitmapSource copy = null;
			Bitmap bmp = null;
			IntPtr hBitmap = IntPtr.Zero;

			// The conversion runs on the application's UI thread. Invoke blocks until the delegate
			// finishes, so copy is set before it is returned.
			System.Windows.Threading.Dispatcher uiDispatcher = System.Windows.Application.Current.Dispatcher;
			try
			{
				uiDispatcher.Invoke(() =>
				{
					FormatConvertedBitmap converted = new FormatConvertedBitmap();

					converted.BeginInit();
					converted.Source = inputBitmapSource;
					// Pbgra32 and Format32bppPArgb are both premultiplied 32-bit BGRA, so the
					// pixels can be copied byte for byte.
					converted.DestinationFormat = System.Windows.Media.PixelFormats.Pbgra32;
					converted.EndInit();

					bmp = new SysBitmap(converted.PixelWidth, converted.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
					System.Drawing.Imaging.BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bmp.Size),
							System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
					// Int32Rect.Empty copies the whole image. For a 16x16 icon the stride is 16 ×
					// 4 = 64 bytes, and the buffer is 16 × 64 = 1024 bytes.
					converted.CopyPixels(System.Windows.Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
					bmp.UnlockBits(data);

					hBitmap = bmp.GetHbitmap(System.Drawing.Color.Transparent);

					copy = BitmapUtil.CreateBitmap(hBitmap, false, converted.PixelHeight, converted.PixelWidth);
				});
				return copy;
			}
			catch (Exception ex)
			{
				Logger.Error("Exception copying icon: " + ex.Message);
				return null;
			}
			finally
			{
				// The GDI+ bitmap is disposed whether or not the copy succeeded. The result is
				// built from hBitmap, not from bmp, and hBitmap is deleted as well.
				if (bmp != null)
					bmp.Dispose();
				if (hBitmap != IntPtr.Zero)
					ResourceUtilities.DeleteObject(hBitmap);
			}
		}

		/// <summary>
		/// Bitmaps are cloned, and each native handle is duplicated, so each object holds its own
		/// native handles.
		/// </summary>
		public static CategoryBase DeepCopy(ref CategoryBase original)
		{
			// The copy is a plain CategoryBase, so fields added by a derived type are not carried
			// over. The original is only read, even though it is passed by ref.
			CategoryBase copy = new CategoryBase()
			{
				Id = original.Id,
				Name = original.Name,
				SmallIconName = original.SmallIconName,
				SmallIcon = original.SmallIcon != null ? original.SmallIcon.Clone() : null,
				HandleSmallIcon = CopyHandle(original.HandleSmallIcon),
				MediumIconName = original.MediumIconName,
				MediumIcon = original.MediumIcon != null ? original.MediumIcon.Clone() : null,
				HandleMediumIcon = CopyHandle(original.HandleMediumIcon),
				LargeIconName = original.LargeIconName,
				LargeIcon = original.LargeIcon != null ? original.LargeIcon.Clone() : null,
				HandleLargeIcon = CopyHandle(original.HandleLargeIcon)
			};

			return copy;
		}

		/// <summary>
		/// SetLastError lets a failed CopyImage report its Win32 error through
		/// Marshal.GetLastWin32Error.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
		private static extern IntPtr CopyImage(IntPtr hImage, uint uType, int cxDesired, int cyDesired, uint fuFlags);

		/// <summary>
		/// A zero width and height keep the source size. A zero handle stays zero, and so does a
		/// failed copy, which Dispose then skips.
		/// </summary>
		protected static IntPtr CopyHandle(IntPtr handle)
		{
			// IMAGE_BITMAP (0), LR_CREATEDIBSECTION (0x2000)
			return handle == IntPtr.Zero ? IntPtr.Zero : CopyImage(handle, 0, 0, 0, 0x2000);
		}
	}
}
