/*
 * Handles XML notifications from a geoprocessing service and answers its requests to approve a
 * Python toolbox (.pyt). Toolbox events are posted to the WPF dispatcher. Access requests are
 * answered from a static dictionary that is loaded lazily from a JSON file under local app data,
 * and the user is asked when no stored answer applies. Each stored answer holds the toolbox file's
 * last write time, so editing the file makes the answer stale. connect must run first, because it
 * registers this object for notifications; disconnect unregisters it. A denial goes back to the
 * caller as an access-denied HRESULT exception.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Internal;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.GeoProcessing.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Runtime.InteropServices;
using System.Windows;
using System.Xml.Linq;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Security.RightsManagement;
using System.Collections.Concurrent;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// receive notifications from the sync service on the engine thread
	/// </summary>
	class GPServiceSync : IGPServiceSync
	{
		/// <summary>
		/// Held weakly so this sink does not keep the service alive; connect sets it and disconnect
		/// clears it.
		/// </summary>
		WeakReference<IGPService> _service;

		/// <summary>
		/// Marshal.ThrowExceptionForHR turns this into an UnauthorizedAccessException for the
		/// caller.
		/// </summary>
		const int E_ACCESSDENIED = unchecked((int)0x80070005);

		#region pyt security

		static readonly string local_appdata_path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		/// <summary>
		/// Read once by check_init and rewritten in full by store_pyt_access.
		/// </summary>
		static readonly string access_pyt_path = $@"{local_appdata_path}\ESRI\ElraVo\Geoprocessing\.access_pyt";

		// pyt path -> {access granted true/false, own pyt stamp, or external pyt file modified long value}
		static Dictionary<string, long[]> _access_pyt = null;

		// one write of the answers file at a time
		static readonly System.Threading.SemaphoreSlim _store_lock = new(1, 1);

		/// <summary>
		/// Returns the shared dictionary by reference and loads it on the first call. Because the
		/// field is set before loading, a failed or partial load is never retried.
		/// </summary>
		static ref Dictionary<string, long[]> check_init()
		{
			if (_access_pyt != null)
				return ref _access_pyt;

			_access_pyt = new();

			// load from app data folder
			try
			{
				if (System.IO.File.Exists(access_pyt_path))
				{
					using (System.IO.FileStream fio = System.IO.File.OpenRead(access_pyt_path))
					{
						foreach (string it in JsonSerializer.Deserialize<string[]>(fio))
						{
							string[] keyvalue = it.Split('|');
							// Each entry is "granted|stamp|path": for example, "1|0|C:\t\a.pyt"
							// becomes key C:\t\a.pyt with [1, 0]. Entries whose numbers don't
							// parse are skipped, and for a duplicate path the first entry wins.
							if (long.TryParse(keyvalue[0], out long h) && long.TryParse(keyvalue[1], out long m))
								_access_pyt.TryAdd(keyvalue[2], [h, m]);
						}
					}
				}
			}
			catch
			{
				; // ignore errors
			}

			return ref _access_pyt;
		}

		/// <summary> check pyt access, returns granted, denied or null when unknown </summary>
		static bool? check_pyt_access(string path)
		{
			try
			{
				// remove the '@notebook_name' in case
				int p = path.IndexOf(".pyt", StringComparison.OrdinalIgnoreCase);
				// A path without ".pyt" is not a Python toolbox, so the answer stays unknown.
				if (p < 0)
					return null;

				// Cuts the path just after ".pyt", so "C:\t\a.pyt@nb" becomes "C:\t\a.pyt". It is
				// made a full path so it matches the keys stored by grant_pyt_access.
				path = System.IO.Path.GetFullPath(path[..(p + 4)]);
				long mod_time = System.IO.File.GetLastWriteTimeUtc(path).ToFileTimeUtc();

				if (check_init().TryGetValue(path, out long[] granted))
				{
					// Stamp 0 is written only for an own toolbox, which is accepted whatever its
					// write time.
					if (granted[1] == 0)
						return true; // in case, that pyt file is the own pyt
					
					// A stored answer counts only while the file is unchanged. [0, T] with the
					// file still at T means denied; any other time falls through to null, so the
					// user is asked again.
					if (mod_time == granted[1])
						return granted[0] != 0;
				}
			}
			catch
			{
				; // ignore errors, so ask access for the file
			}

			return null;
		}

		/// <summary>
		/// Returns true only when an entry existed and was removed. Unlike the other methods, a
		/// path without ".pyt" is still normalized and looked up whole.
		/// </summary>
		public static bool remove_pyt_access(string path)
		{
			try
			{
				// remove the '@notebook_name' in case
				int p = path.IndexOf(".pyt", StringComparison.OrdinalIgnoreCase);
				if (p >= 0)
					path = path[..(p + 4)];
				path = System.IO.Path.GetFullPath(path);
				// Nothing is written when the path was not stored.
				if (check_init().Remove(path))
				{
					store_pyt_access();
					return true;
				}
			}
			catch
			{
				; // ignore errors
			}

			return false;
		}

		/// <summary>
		/// The caller does not await this. The semaphore keeps overlapping saves from writing the
		/// file at once, and FileMode.Create truncates the file so the whole list is rewritten.
		/// </summary>
		static async void store_pyt_access()
		{
			if (_access_pyt == null)
				return;

			try
			{
				// Same "granted|stamp|path" form that check_init parses.
				string[] value = _access_pyt.Select(it => $"{it.Value[0]}|{it.Value[1]}|{it.Key}").ToArray();

				string dir = System.IO.Path.GetDirectoryName(access_pyt_path);
				if (!System.IO.Directory.Exists(dir))
					System.IO.Directory.CreateDirectory(dir);

				await _store_lock.WaitAsync();
				try
				{
					using (System.IO.FileStream fio = new System.IO.FileStream(access_pyt_path, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read, bufferSize: 4096, System.IO.FileOptions.Asynchronous))
						await JsonSerializer.SerializeAsync(fio, value);
				}
				finally
				{
					_store_lock.Release();
				}
			}
			catch
			{
				; // ignore errors
			}
		}

		/// <summary>
		/// Adds or overwrites the answer for a toolbox and saves it. own stores stamp 0, which
		/// check_pyt_access accepts without a time check; otherwise the file's current write time
		/// is stored. Paths without ".pyt" are ignored.
		/// </summary>
		public static void grant_pyt_access(string path, bool granted, bool own)
		{
			if (own && !granted)
				throw new ArgumentException("own pyt must be accesable");

			try
			{
				var access_pyt = check_init();

				// remove the '@notebook_name' in case
				int p = path.IndexOf(".pyt", StringComparison.OrdinalIgnoreCase);
				if (p < 0)
					return;

				path = System.IO.Path.GetFullPath(path[..(p + 4)]);
				long mod_time = own ? 0 : System.IO.File.GetLastWriteTimeUtc(path).ToFileTimeUtc();

				access_pyt[path] = [granted ? 1 : 0, mod_time];
				store_pyt_access();
			}
			catch
			{
				; // ignore errors
			}
		}

		#endregion

		#region IGPServiceSync implementation

		/// <summary>
		/// Only a service that implements IDesktopServiceRegisterSync is registered for
		/// notifications and given the BlockNonSystemPythonToolbox option; any other service is
		/// just remembered.
		/// </summary>
		internal void connect(IGPService service)
		{
			_service = new WeakReference<IGPService>(service);
			if (service is IDesktopServiceRegisterSync dsrs)
			{
				dsrs.Advise(this);

				// GeoProcessing settings
				string setting = GeoprocessingSettings.BlockNonSystemPythonToolbox?.GetValue();
				if (setting != null)
					service.SetOption("BlockNonSystemPythonToolbox", setting);
			}
		}

		/// <summary>
		/// Acts only while the service is still alive; if it has been collected, nothing is
		/// unregistered.
		/// </summary>
		internal void disconnect()
		{
			if (_service != null && _service.TryGetTarget(out IGPService gp_service))
			{
				(gp_service as IDesktopServiceRegisterSync).Unadvise();
				_service = null;
			}
		}

		/// <summary>
		/// Input that fails to parse is ignored, and so is any unknown type. Toolbox events return
		/// at once, but an access request blocks the calling thread until it is answered.
		/// </summary>
		void IGPServiceSync.OnNotify(string xml_event)
		{
			XElement xml = null;

			try
			{
				xml = XDocument.Parse(xml_event).Root;
			}
			catch
			{
				return;
			}

			switch (xml?.Attribute("type").Value)
			{
				case "toolbox":
					// Queued at ContextIdle and not awaited; errors in the handler are swallowed.
					System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ContextIdle, new Action(() =>
					{
						try
						{
							toolbox_notiffications(xml.Attribute("name").Value, xml);
						}
						catch
						{
							; // ignore errors
						}
					})).Task.ConfigureAwait(false);

					break;

				case "user_ask_access_pyt":
					string path = xml.Attribute("path").Value;

					// A known answer is returned, or thrown as a denial, without asking the user.
					if (check_pyt_access(path) is bool granted)
					{
						if (!granted)
							Marshal.ThrowExceptionForHR(E_ACCESSDENIED);

						break;
					}

					string ask = string.Format(GpResources.pyt_access_question, path);
					// .Result blocks this thread until the user closes the Yes/No box on the UI
					// thread; "No" counts as a denial.
					bool denied = System.Windows.Application.Current.Dispatcher.InvokeAsync(() => DialogManager.ShowMessageBox(ask, "", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No).Result;
					// The answer is stored before it is reported, so the next request for the
					// unchanged file is not asked again.
					grant_pyt_access(path, !denied, false);

					if (denied)
						Marshal.ThrowExceptionForHR(E_ACCESSDENIED);

					break;
			}
		}

		#endregion

		/// <summary>
		/// Only OnToolStored has an effect: it publishes ValidateToolDialogEvent with no tool name.
		/// Added, deleted and unknown kinds do nothing.
		/// </summary>
		static void toolbox_notiffications(string kind, XElement root)
		{
			try
			{
				switch (kind)
				{
					case "OnToolAdded":
					case "OnToolDeleted":
						break;

					case "OnToolStored":
						ValidateToolDialogEvent.Publish();
						break;
				}
			}
			catch
			{
				; // ignore
			}
		}
	}
}
