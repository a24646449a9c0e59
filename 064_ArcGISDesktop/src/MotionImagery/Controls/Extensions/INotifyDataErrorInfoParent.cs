using System.Runtime.CompilerServices;

namespace ArcGIS.Desktop.MotionImagery.Controls.Extensions
{
	/// <summary>Casting required at child to parent</summary>
	internal interface INotifyDataErrorInfoParent : INotifyDataErrorInfoImpl
	{
		/// <summary>
		/// Recomputes validity from the current errors and pending state without starting a
		/// validation.
		/// </summary>
		protected internal void SetIsValid() => SetIsValid(!HasErrors && !IsValidating);
	}
}
