using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;

namespace ArcGIS.Desktop.Indoors
{
	/// <summary>
	/// Exposes <see cref="ArcGIS.Desktop.Indoors"/> model members.
	/// </summary>
	public class IndoorsModel : IDisposable
	{
		private ServiceContracts.IIndoorsService _service;

		internal IndoorsExtension ProExtension { get; private set; }

		/// <summary>
		/// Exposes <see cref="ArcGIS.Desktop.Indoors"/> model members.
		/// </summary>
		internal IndoorsModel()
		{	
			// The service may be null if none is registered; callers of Service must handle that.
			_service = ServiceManager.Find<ServiceContracts.IIndoorsService>();

			ProExtension = new IndoorsExtension();
		}

		internal ServiceContracts.IIndoorsService Service
		{
			get { return _service; }
		}

		/// <summary>
		/// Cleanup resources.
		/// </summary>
		public void Dispose()
		{
			// Null check and reset make a second Dispose call do nothing instead of unsubscribing
			// twice.
			if (ProExtension != null)
			{
				ProExtension.Dispose();
				ProExtension = null;
			}
			_service = null;
		}
	}

}
