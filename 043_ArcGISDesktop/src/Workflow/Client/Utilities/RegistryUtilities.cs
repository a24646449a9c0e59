using Microsoft.Win32;
using System.Security;

namespace ArcGIS.Desktop.Workflow.Client.Utilities
{
	/// <summary>
	/// Contains helper functions for registry access.
	/// </summary>
	internal static class RegistryUtilities
	{
		/// <summary>
		/// Returns string value if the specified value in the registry has string type.
		/// </summary>
		public static string? GetStringValue(string keyName, string valueName)
		{
			// A value of any other type, such as a DWORD, yields null.
			return GetValue(keyName, valueName) as string;
		}

		/// <summary>
		/// Returns int value if the specified value in the registry has DWORD type
		/// </summary>
		public static int? GetDWORDValue(string keyName, string valueName)
		{
			// DWORD values are boxed as int. Other types, including QWORD and strings, yield null.
			return GetValue(keyName, valueName) as int?;
		}

		/// <summary>
		/// Returns the value of the specified value in the registry.
		/// </summary>
		private static object? GetValue(string keyName, string valueName)
		{
			// The current user's value wins. The local machine key is read only when the user has
			// no value.
			object? objectValue = null;
			using (RegistryKey? userKey = Registry.CurrentUser.OpenSubKey(keyName))
			{
				if (userKey != null)
					objectValue = userKey.GetValue(valueName, null);

				if (objectValue == null)
				{
					// A SecurityException on the machine key is ignored and leaves the result
					// null.
					try
					{
						using RegistryKey? machineKey = Registry.LocalMachine.OpenSubKey(keyName);
						if (machineKey != null)
							objectValue = machineKey.GetValue(valueName, null);
					}
					catch (SecurityException)
					{
						// The user does not have the permissions required to read from the registry key.
					}
				}
			}

			return objectValue;
		}
	}
}
