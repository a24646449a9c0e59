using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.MotionImagery.Controls.Extensions;

namespace ArcGIS.Desktop.Internal.MotionImagery
{
	/// <summary>
	/// Lets a form start a check as this.ValidateAsync(validator): a class does not see the members
	/// that its interface implements by default, so the call is handed on through the interface. It
	/// stands in the namespace that holds every form of the part.
	/// </summary>
	internal static class INotifyDataErrorInfoImplExtensions
	{
		internal static Task ValidateAsync(this INotifyDataErrorInfoImpl form, Validator validator, [CallerMemberName] string propertyName = "")
			=> form.ValidateAsync(validator, propertyName);
	}
}
