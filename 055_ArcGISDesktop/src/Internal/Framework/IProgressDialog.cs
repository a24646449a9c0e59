/*
 * Minimal progress dialog contract offering only Show and Hide.
 */
using System.Windows;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Framework
{
	public interface IProgressDialog
	{
		void Show();

		void Hide();
	}
}
