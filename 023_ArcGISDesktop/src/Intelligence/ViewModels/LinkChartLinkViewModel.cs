/*
 * Holds one link chart link's state: its link set URI, user-drawn and label-override flags, and an
 * IsInPath flag that notifies bound views when it changes.
 */
using System.ComponentModel;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Intelligence.ViewModels
{
	public sealed class LinkChartLinkViewModel : PropertyChangedBase
	{
		public LinkChartLinkViewModel() { }
		public LinkChartLinkViewModel(string linkSetUri, bool isUserDrawn = false)
		{
			LinkSetUri = linkSetUri;
			IsUserDrawn = isUserDrawn;
		}

		public string LinkSetUri { get; set; } = "";

		private bool _isInPath;
		/// <summary>
		/// Only IsInPath raises PropertyChanged, through SetProperty; Hidden keeps it out of
		/// designer serialization.
		/// </summary>
		[DesignerSerializationVisibility((DesignerSerializationVisibility.Hidden))]
		public bool IsInPath 
		{ 
			get => _isInPath;
			set { SetProperty(ref _isInPath, value); } 
		}

		[DefaultValue(false)]
		public bool IsUserDrawn { get; set; }

		[DefaultValue(false)]
		public bool IsDefaultLabelOverridden { get; set; }
	}
}
