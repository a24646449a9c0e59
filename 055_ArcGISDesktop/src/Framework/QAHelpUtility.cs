/*
 * Declares a contract for supplying command search items asynchronously, each item joining
 * search-term and customization contracts with an executable WPF command.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Framework
{
	internal interface ICommandSearchComponent
	{
		Task<IEnumerable<ICommandSearchItem>> GetCommandsList();
	}

	internal interface ICommandSearchItem : Internal.Framework.ICommandSearchTerm, Internal.Framework.Controls.ICustomizeCommand, Internal.Framework.Controls.ICustomizeItem
	{
		System.Windows.Input.ICommand Command { get; }
	}
}
