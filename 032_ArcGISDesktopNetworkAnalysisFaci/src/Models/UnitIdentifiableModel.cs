/*
 * Holds one unit-identifiable row's identity and unit range as change-notifying properties, with
 * each setter going through SetProperty so bound views refresh. LastUnit keeps NumUnits in step:
 * when its value actually changes, NumUnits becomes LastUnit - FirstUnit + 1.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.NetworkAnalysis.Facility.LocalResources;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility.Models
{
	internal class UnitIdentifiableModel : PropertyChangedBase
	{
		private long _sourceId;
		private string _globalId;
		private long _oid;
		private long _firstUnit;
		private long _lastUnit;
		private long _numUnits;
		private string _tableName;
		private MapMember _mapMember;

		public long SourceId
		{
			get { return _sourceId; }
			set { SetProperty(ref _sourceId, value, () => SourceId); }
		}
		public string GlobalId
		{
			get { return _globalId; }
			set { SetProperty(ref _globalId, value, () => GlobalId); }
		}
		public long Oid
		{
			get { return _oid; }
			set { SetProperty(ref _oid, value, () => Oid); }
		}
		public long FirstUnit
		{
			get { return _firstUnit; }
			set { SetProperty(ref _firstUnit, value, () => FirstUnit); }
		}
		public long LastUnit
		{
			get { return _lastUnit; }
			set
			{
				// SetProperty returns true only when the value differs, so NumUnits is recomputed
				// only then, and changing FirstUnit alone leaves it as it was. For example,
				// FirstUnit 3 and LastUnit 7 give NumUnits 5.
				if (SetProperty(ref _lastUnit, value, () => LastUnit))
				{
					NumUnits = _lastUnit - _firstUnit + 1;
				}
			}
		}
		public long NumUnits
		{
			get { return _numUnits; }
			set { SetProperty(ref _numUnits, value, () => NumUnits); }
		}
		public string TableName
		{
			get { return _tableName; }
			set { SetProperty(ref _tableName, value, () => TableName); }
		}
		public MapMember MapMember
		{
			get { return _mapMember; }
			set { SetProperty(ref _mapMember, value, () => MapMember); }
		}


		public UnitIdentifiableModel(long sourceId, string globalId, long oid, long firstUnit, long lastUnit, string tableName, MapMember mapMember)
		{
			SourceId = sourceId;
			GlobalId = globalId;
			Oid = oid;
			// FirstUnit is assigned before LastUnit so that the setter's count uses the new first
			// unit.
			FirstUnit = firstUnit;
			LastUnit = lastUnit;
			// The count is repeated because LastUnit's setter skips it when lastUnit equals the
			// current field. On a fresh object, lastUnit 0 with firstUnit 1 skips the setter's
			// count, and this line sets NumUnits to 0.
			NumUnits = lastUnit - firstUnit + 1;
			TableName = tableName;
			MapMember = mapMember;
		}
	}
}
