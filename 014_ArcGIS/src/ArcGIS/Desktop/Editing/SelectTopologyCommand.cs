/*
 * Editing button whose click makes the tool with id esri_editing_SelectTopologyTool current
 * through EditingModule; Execute is static, so other code can do the same without a button
 * instance.
 */
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing;

namespace ArcGIS.Desktop.Editing
{
	internal sealed class SelectTopologyCommand : EditingButton
	{
		protected override Task OnClickAsync()
		{
			return Execute();
		}

		public static Task Execute()
		{
			return EditingModule.SetCurrentToolAsync("esri_editing_SelectTopologyTool");
		}

		public SelectTopologyCommand() :
			base(true)
		{
		}
	}
}
