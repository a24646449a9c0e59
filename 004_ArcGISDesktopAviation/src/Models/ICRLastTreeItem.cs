/*
 * Defines change status and change type enums and the contract for an item in a change report
 * tree. CR_ChangeType puts its None last, at 5. The item exposes row and source OIDs, version
 * headers, status, a field list with a view over it, and loading flags. UpdateValues fetches the
 * values, and UpdateStatus takes a status both as a string and as an integer.
 */
using ArcGIS.Desktop.Aviation.ViewModels.ChangeReporter;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ArcGIS.Desktop.Aviation.Models
{	
	internal enum CR_ChangeStatus
	{
		None = -1, // not read yet; the stored values from ToReview on keep 0, 1, 2
		ToReview,
		Reviewed,
		Verified
	}

	internal enum CR_ChangeType
	{
		Insert,
		Delete,
		Attribute,
		Geometry,
		Both,
		None
	}

	internal interface ICRLastTreeItem
	{
		long RowOID { get; }
		long SourceOID { get; }
		string Status { get; }

		string SourceName { get; }

		string BaseVersionHeader { get; }
		string ComparisonVersionHeader { get; }
		CR_ChangeStatus ChangeStatus { get; }
		CR_ChangeType ChangeType { get; }
		bool IsFeature { get; }
		bool LoadingValues { get; }
		bool ValuesRetrieved { get; }
		bool CanBeCompared{ get; }
		ObservableCollection<IChangeReportFields> Fields { get; }
		ICollectionView FieldsCollectionView { get; }
		void UpdateValues();
		void UpdateStatus(string newStatus, int newStatusInt);
	}
}
