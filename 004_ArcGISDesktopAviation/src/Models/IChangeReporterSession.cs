/*
 * Contract for a change reporter session: its connection, ID, name, preference and filter, its
 * child tree items, and the base and comparison versions, each with a workspace connection string
 * and an existence flag.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Internal.Core;

namespace ArcGIS.Desktop.Aviation.Models
{
	internal interface IChangeReporterSession
	{
		CIMDataConnection CIMConnection { get; }
		string SessionIDString { get; } 
		string SessionName { get; }
		string SessionPreference { get; }
		string Filter { get; }
		ThreadSafeObservableCollection<ICRTreeItem> Children2 { get; }
		bool HasChildren { get; }
		string BaseVersion { get; }
		string BaseWKSConnection { get; }
		bool BaseVersionExists { get; }
		string ComparisonVersion { get; }
		string ComparisonWKSConnection { get; }
		bool ComparisonVersionExists { get; }
	}
}
