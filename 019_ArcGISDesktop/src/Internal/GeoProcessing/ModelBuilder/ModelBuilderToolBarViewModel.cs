using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.GeoProcessing;

namespace ArcGIS.Desktop.Internal.GeoProcessing.ModelBuilder
{
	/// <summary>
	/// The model pane's toolbar: the search of the model's elements by their text. Typing fills
	/// SearchedList with the texts of the elements that hold the search text; choosing one selects
	/// the elements of that text in the diagram. The pane makes a new one on each read of toolBarVM.
	/// </summary>
	internal class ModelBuilderToolBarViewModel : PropertyChangedBase
	{
		private readonly ModelBuilderPaneViewModel _pane;
		private string _searchText = "";

		public ModelBuilderToolBarViewModel(ModelBuilderPaneViewModel pane)
		{
			_pane = pane;
		}

		public ObservableCollection<string> SearchedList { get; } = new ObservableCollection<string>();

		public string SearchText
		{
			get { return _searchText; }
			set
			{
				SetProperty(ref _searchText, value, () => SearchText);
				FillSearchedList();
			}
		}

		/// <summary>Clears the search (the search box's clear and Escape).</summary>
		public ICommand SerachTextBox => new RelayCommand(o =>
		{
			SearchText = "";
			SearchedList.Clear();
		});

		/// <summary>Selects the diagram's elements whose text is the chosen one.</summary>
		public ICommand SelectExactCommand => new RelayCommand(o =>
		{
			var text = o as string;
			var diagram = _pane.diagram;
			if (string.IsNullOrEmpty(text) || diagram == null)
				return;
			diagram.Selection.Clear();
			foreach (var node in diagram.Nodes.Where(n => n.Text == text))
				node.Selected = true;
		});

		private void FillSearchedList()
		{
			SearchedList.Clear();
			var diagram = _pane.diagram;
			if (string.IsNullOrEmpty(_searchText) || diagram == null)
				return;
			foreach (var text in diagram.Nodes.Select(n => n.Text)
				.Where(t => !string.IsNullOrEmpty(t) && t.IndexOf(_searchText, StringComparison.CurrentCultureIgnoreCase) >= 0)
				.Distinct().OrderBy(t => t))
				SearchedList.Add(text);
		}
	}
}
