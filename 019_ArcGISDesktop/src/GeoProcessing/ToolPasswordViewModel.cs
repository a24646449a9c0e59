using System;
using System.Security;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GeoProcessing
{
	/// <summary>
	/// The password asked for a model protected by one (the model pane's password control): it holds
	/// the password entered; disposing it clears the password.
	/// </summary>
	internal class ToolPasswordViewModel : PropertyChangedBase, IDisposable
	{
		private SecureString _password = new SecureString();

		public SecureString Password => _password;

		public void Dispose()
		{
			_password?.Dispose();
			_password = null;
		}
	}
}
