using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Xml.Serialization;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.Exceptions;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
	/// <summary>
	/// Defines a view of the reviewer results data grid.
	/// </summary>
	public class ViewDefinition
	{
		private object _lockColumns;
		private object _lockSortBy;
		private object _lockGroupBy;
		private object _lockDetailSections;

		/// <summary>
		/// Creates a new instance of a ViewDefinition and initializes the constituent collections.
		/// </summary>
		public ViewDefinition()
		{
			Columns = new ObservableCollection<ViewColumn>();
			SortBy = new ObservableCollection<ViewSortBy>();
			GroupBy = new ObservableCollection<string>();
			DetailSections = new ObservableCollection<ViewDetailSection>();

			_lockColumns = new object();
			_lockSortBy = new object();
			_lockGroupBy = new object();
			_lockDetailSections = new object();

			// Test mode is only true in unit tests. In a unit test we aren't using the same thread
			// to test collection sync as the collection is used on, this causes and exception. In the
			// real product, we want to always be using the UI thread.
			if (FrameworkApplication.TestMode)
			{
				// Collection synchronization lets WPF bindings see changes made on other threads
				// by locking the given object, so writes from background threads must take the
				// same lock.
				BindingOperations.EnableCollectionSynchronization(Columns, _lockColumns);
				BindingOperations.EnableCollectionSynchronization(SortBy, _lockSortBy);
				BindingOperations.EnableCollectionSynchronization(GroupBy, _lockGroupBy);
				BindingOperations.EnableCollectionSynchronization(DetailSections, _lockDetailSections);
			}
			else
			{
				// Outside test mode the registration is marshalled to the UI dispatcher, so
				// constructing a view requires a running WPF Application; Application.Current
				// being null would throw here.
				Application.Current.Dispatcher.Invoke(() =>
				{
					BindingOperations.EnableCollectionSynchronization(Columns, _lockColumns);
					BindingOperations.EnableCollectionSynchronization(SortBy, _lockSortBy);
					BindingOperations.EnableCollectionSynchronization(GroupBy, _lockGroupBy);
					BindingOperations.EnableCollectionSynchronization(DetailSections, _lockDetailSections);
				});
			}
		}

		/// <summary>
		/// The name of the view. This name should not change once the view has been created.
		/// </summary>
		public string Name
		{
			get;
			set;
		}

		/// <summary>
		/// The localized caption for the view that will be displayed in the results viewer.
		/// </summary>
		public string Caption
		{
			get;
			set;
		}

		/// <summary>
		/// The localized tooltip for the view that will be displayed in the results viewer.
		/// </summary>
		public string Tooltip
		{
			get;
			set;
		}

		/// <summary>
		/// The filter that is applied to the view.
		/// </summary>
		public string Filter
		{
			get;
			set;
		}

		/// <summary>
		/// The list of view columns to include in the view.
		/// </summary>
		public ObservableCollection<ViewColumn> Columns
		{
			get;
			set;
		}

		/// <summary>
		/// The list of columns to sort by and the order in which to sort the columns.
		/// </summary>
		public ObservableCollection<ViewSortBy> SortBy
		{
			get;
			set;
		}

		public ObservableCollection<string> GroupBy
		{
			get;
			set;
		}

		public ObservableCollection<ViewDetailSection> DetailSections
		{
			get;
			set;
		}

		/// <summary>
		/// Not serialized, so a loaded view always starts with Modified false.
		/// </summary>
		[XmlIgnore]
		public bool Modified
		{
			get;
			set;
		}

		/// <summary>
		/// Serializes the view definition to the file specified.
		/// </summary>
		/// <param name="strFile">The file to save. If the file does not exist it will be created. If it does exist
		/// it does not append to it, it overwrites it.</param>
		public void Save(string strFile)
		{
			// Create an XmlSerializer to describe the view definition
			XmlSerializer mySerializer = new XmlSerializer(typeof(ViewDefinition));

			// Open a stream to write the file to
			using (TextWriter writer = new StreamWriter(strFile))
			{
				// The writer is closed even if Serialize throws.
				mySerializer.Serialize(writer, this);
				writer.Close();
			}
		}

		/// <summary>
		/// Creates a new instace of a ViewDefinition from the file specified.
		/// </summary>
		/// <param name="strFile">The ILF file containing the definition</param>
		/// <returns></returns>
		public static ViewDefinition Open(string strFile)
		{
			XmlSerializer mySerializer = new XmlSerializer(typeof(ViewDefinition));
			object oRet;
			using (TextReader reader = new StreamReader(strFile))
			{
				oRet = mySerializer.Deserialize(reader);
			}
			// Deserialize either returns a ViewDefinition or throws on malformed XML, so this
			// check only guards against a null or unexpected root object.
			if (oRet == null || !(oRet is ViewDefinition))
			{
				throw new Exception(String.Format(LocalResources.DataReviewerRes.ErrorDeserializingViewDefinition, strFile));
			}

			return oRet as ViewDefinition;
		}

		/// <summary>
		/// Gets the view column for the column name specified, or null.
		/// </summary>
		/// <param name="strColumnName"></param>
		/// <returns></returns>
		public ViewColumn GetColumn(string strColumnName)
		{
			int iIndex = IndexOfColumn(strColumnName);
			if (iIndex > -1)
			{
				return Columns[iIndex];
			}
			return null;
		}

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <returns>Copy of instance.</returns>
		public ViewDefinition Copy()
		{
			// The new instance registers its own collection synchronization, so a copy has the
			// same dispatcher requirement as the constructor.
			ViewDefinition copy = new ViewDefinition();

			copy.Name = Name;
			copy.Caption = Caption;
			copy.Tooltip = Tooltip;
			copy.Filter = Filter;

			foreach (ViewColumn col in Columns)
			{
				// Columns, sort entries and sections are cloned through their copy constructors so
				// edits to the copy never touch this instance; each clone starts with Modified
				// false.
				copy.Columns.Add(new ViewColumn(col));
			}

			foreach (ViewSortBy sortBy in SortBy)
			{
				copy.SortBy.Add(new ViewSortBy(sortBy));
			}

			// Group-by entries are strings and can be shared as they stand.
			foreach (string strGroupBy in GroupBy)
			{
				copy.GroupBy.Add(strGroupBy);
			}

			foreach (ViewDetailSection section in DetailSections)
			{
				copy.DetailSections.Add(new ViewDetailSection(section));
			}

			return copy;
		}

		/// <summary>
		/// Column lookup is case-insensitive and returns the first match, so two columns differing
		/// only in case resolve to the earlier one. Null or empty names give -1.
		/// </summary>
		private int IndexOfColumn(string strColumnName)
		{
			if (String.IsNullOrEmpty(strColumnName))
			{
				return -1;
			}

			for (int iIndex = 0; iIndex < Columns.Count; ++iIndex)
			{
				ViewColumn viewColumn = Columns[iIndex];
				if (String.Equals(strColumnName, viewColumn.Name, StringComparison.OrdinalIgnoreCase))
				{
					return iIndex;
				}
			}
			return -1;
		}
	}
}
