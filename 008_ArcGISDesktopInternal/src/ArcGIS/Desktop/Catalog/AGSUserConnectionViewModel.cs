/*
 * Provides the plain server connection dialog, exposing only an OK command that runs the base
 * connect-and-save routine.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.Catalog;
using System;
using System.Windows.Input;

namespace ArcGIS.Desktop.Catalog
{

	internal class AGSUserConnectionViewModel : ServerConnectionViewModel
	{
		public AGSUserConnectionViewModel(ServerConnectionManager serverConnMgr, CIMProjectServerConnection serverConn, Action<bool> callback = null)
			: base(serverConnMgr, serverConn, callback)
		{
		}

		public ICommand OnOK
		{
			get
			{
				// Each read builds a new command. CanApply is always true, so the real gate is the
				// OKEnabled check inside OnOKInternal.
				return new RelayCommand(() =>
					{
						this.OnOKInternal();
					},
					() =>
					{
						return this.CanApply;
					});
			}
		}

		public bool CanApply
		{
			get { return true; }
		}


	}
}
