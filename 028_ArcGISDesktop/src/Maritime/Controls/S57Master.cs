/*
 * A master tree node with two child groups: confirmed slaves at index 0 and candidate slaves at
 * index 1. AddSlave moves a child from candidates into slaves and sets its Parent. RemoveSlave and
 * ClearSlaves clear Parent and reset RelationshipRowOID to -1, which also turns HasRelationship
 * off. Expanding the node starts FilterCandidateSlavesAsync, which drops candidates whose geometry
 * is missing or does not intersect the master's.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Maritime.Properties;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Maritime.Controls
{
	internal class S57Master : S57ObjectBase
	{
		private ObservableCollection<RelationshipGroup> _slavesAndCandidates;
		private const int eSlavesIndex = 0;
		private const int eCandidatesIndex = 1;

		public ObservableCollection<RelationshipGroup> SlavesAndCandidates
		{
			get { return _slavesAndCandidates; }
			set
			{
				SetProperty(ref _slavesAndCandidates, value);
			}
		}


		public S57Master() : base()
		{
			_slavesAndCandidates = new ObservableCollection<RelationshipGroup>();
			_slavesAndCandidates.Add(new SlavesRelationshipGroup());
			_slavesAndCandidates.Add(new CandidateSlavesRelationshipGroup());
		}

		public IEnumerable<S57RelationshipChild> Slaves
		{
			get { return _slavesAndCandidates[eSlavesIndex].Relationships.Cast<S57RelationshipChild>(); }
			private set { }
		}

		public IEnumerable<S57RelationshipChild> CandidateSlaves
		{
			get { return _slavesAndCandidates[eCandidatesIndex].Relationships.Cast<S57RelationshipChild>(); }
			private set { }
		}

		public void AddSlave(S57RelationshipChild slave)
		{
			if(!_slavesAndCandidates[eSlavesIndex].Relationships.Contains(slave))
			{
				// Removing the child from candidates first keeps it from appearing in both groups.
				SlavesAndCandidates[eCandidatesIndex].Relationships.Remove(slave);
				_slavesAndCandidates[eSlavesIndex].Relationships.Add(slave);
				slave.Parent = this;
			}
		}

		public void RemoveSlave(S57RelationshipChild slave)
		{
			if(_slavesAndCandidates[eSlavesIndex].Relationships.Remove(slave))
			{
				slave.Parent = null;
				slave.RelationshipRowOID = -1;
			}
		}

		public void ClearSlaves()
		{
			ObservableCollection<S57ObjectBase> slaves = _slavesAndCandidates[eSlavesIndex].Relationships;
			foreach(var slave in slaves)
			{
				S57RelationshipChild s57RelationshipChild = slave as S57RelationshipChild;
				// The as-cast assumes every slave is an S57RelationshipChild; links are reset
				// before the list is emptied.
				s57RelationshipChild.Parent = null;
				s57RelationshipChild.RelationshipRowOID = -1;
			}
			slaves.Clear();
		}

		public void AddCandidateSlave(S57RelationshipChild candidate)
		{
			// No duplicate check is made here, unlike AddSlave.
			_slavesAndCandidates[eCandidatesIndex].Relationships.Add(candidate);
		}

		public void RemoveCandidateSlave(S57RelationshipChild candidate)
		{
			_slavesAndCandidates[eCandidatesIndex].Relationships.Remove(candidate);
		}

		public override bool IsExpanded
		{
			get
			{
				return _isExpanded;
			}
			set
			{
				// only filter overlapping candidates when expanding the tree
				if(value)
				{
					// Filtering runs without being awaited; a failure is only written to debug
					// output, and the expand state is set right away.
					FilterCandidateSlavesAsync().ContinueWith(t => System.Diagnostics.Debug.WriteLine(t.Exception), TaskContinuationOptions.OnlyOnFaulted);
				}
				SetProperty(ref _isExpanded, value);
			}
		}

		public async Task FilterCandidateSlavesAsync()
		{
			List<S57RelationshipChild> listNonCoLocatedSlaves = new List<S57RelationshipChild>();
			// The candidates are copied before switching to the QueuedTask thread, so the
			// intersection test reads a fixed list.
			var candidateSlaves = this.CandidateSlaves.ToList();
			await QueuedTask.Run(() =>
			{
				foreach(var candidateSlave in candidateSlaves)
				{
					// A candidate without geometry counts as not co-located and is removed.
					if(candidateSlave.Geometry is null ||
						!ArcGIS.Core.Geometry.GeometryEngine.Instance.Intersects(this.Geometry, candidateSlave.Geometry))
					{
						listNonCoLocatedSlaves.Add(candidateSlave);
					}
				}
			});

			// Removals happen after the await, on the caller's synchronization context if there is
			// one.
			foreach(var item in listNonCoLocatedSlaves)
			{
				this.RemoveCandidateSlave(item);
			}
			_slavesAndCandidates = new ObservableCollection<RelationshipGroup>(_slavesAndCandidates.Distinct());
		}
	}
}
