/*
 * Tests whether a named string value under a current-user registry key equals an expected string.
 */
using System;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Core.Intelligence
{
	internal static class RegistryHelpers
	{
		internal static bool RegistryValueMatch(string registryKey, string registryValueName,
		                                        string expectedValue, bool defaultReturn = false)
		{
			// Only a blank key path or value name returns defaultReturn; a missing key, missing
			// value, mismatch or thrown exception all return false.
			if (string.IsNullOrWhiteSpace(registryKey))
			{
				return defaultReturn;
			}

			if (string.IsNullOrWhiteSpace(registryValueName))
			{
				return defaultReturn;
			}

			try
			{
				using (RegistryKey versionKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(registryKey))
				{
					if (versionKey == null)
					{
						return false;
					}

					string registryValue = RegistrySettings.ReadString(versionKey, registryValueName, out bool valueFound);
					if (!valueFound)
					{
						return false;
					}

					// Ordinal and case-sensitive, so "True" does not match "true".
					if (string.Equals(registryValue, expectedValue))
					{
						return true;
					}
				}
			}
			catch (Exception)
			{
			}

			return false;
		}
	}
}
