using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using ArcGIS.Core.Data.Exceptions;

namespace ArcGIS.Core.Data.Topology
{
	/// <summary>
	/// Defines a Topology.
	/// 
	/// <para>The TopologyDefinition defines the properties of a Topology. 
	/// This includes information such as the cluster tolerance, the list of class names, and the list of rules.
	/// The TopologyDefinition has additional properties that enable you to ensure the topology retrieved from the database matches the expected topology.</para>
	/// <para>The TopologyDefinition for a Topology is a snapshot in time; in other words, it is a "plain old C# object", or a POCO. 
	/// The TopologyDefinition can be created by calling <see cref="ArcGIS.Core.Data.Topology.Topology.GetDefinition()"/>.</para>
	/// </summary>
	/// <remarks>
	/// <para>TopologyDefinition class cannot be directly instantiated. </para>
	/// </remarks>
	public sealed class TopologyDefinition : Definition
	{
		#region Member variables

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _disposed;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<TopologyRule> _rules;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IReadOnlyList<string> _featureClassNames;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private Topology _topology;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private bool _hasOwnershipOfTopology;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private IDictionary<string, string> _featureLayerAliasNameToNameLookupTable;

		#endregion

		#region Constructors

		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		internal TopologyDefinition(IntPtr topologyDefinitionHandle, Datastore datastore, Topology topology, bool isFullDefinition)
			: base(topologyDefinitionHandle)
		{
			GeodatabaseUtil.ThrowIfArgumentIsNull(datastore, "datastore");

			Datastore = datastore;
			_topology = topology;
			IsFullDefinition = isFullDefinition;
		}

		#endregion

		#region  Overrides of Definition

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override DatasetType DatasetType
		{
			get { return DatasetType.Topology; }
		}

		#endregion  

		#region Public Methods

		/// <summary>
		/// Returns the topological rules associated with the topology.
		/// </summary>
		/// <returns>Returns the topological rules associated with the topology.</returns>
		public IReadOnlyList<TopologyRule> GetRules()
		{
			ValidateCall();

			// Rules are read once and cached, so later calls return the same list even if the
			// topology changes.
			if (_rules != null)
				return _rules;

			try
			{
				var topologyRuleHandles = ArcGIS.Core.Internal.Interop.TopologyDefinition.TopologyDefinition_GetRules(Handle);

				if (topologyRuleHandles == null)
				{
					// A null result from the native call is cached as an empty list, so the native
					// call is not repeated.
					_rules = new List<TopologyRule>(0).AsReadOnly();

					return _rules;
				}

				List<TopologyRule> topologyRules = new List<TopologyRule>(topologyRuleHandles.Length);

				foreach (IntPtr ruleHandle in topologyRuleHandles)
				{
					try
					{
						topologyRules.Add(CreateRule(ruleHandle));
					}
					finally
					{
						// Each rule handle's reference is released after its rule is wrapped, even
						// when wrapping throws. Zero handles are skipped.
						if (ruleHandle != IntPtr.Zero)
							ArcGIS.Core.Internal.Interop.DecrementReference(ruleHandle);
					}
				}
				
				_rules = topologyRules.AsReadOnly();

				return _rules;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Returns the cluster tolerance of the topology for the xy-domain.
		/// </summary>
		/// <returns>The cluster tolerance for the xy-domain.</returns>
		/// <remarks>
		/// <para>The xy-cluster tolerance for a topology is the specified distance for which features within this threshold are treated as nodes. E.g. 
		/// a series of lines that originate (or terminate) within the cluster tolerance will be know treated as originating from a common node.</para>
		/// </remarks>
		public double GetClusterTolerance()
		{
			ValidateCall();

			try
			{
				return ArcGIS.Core.Internal.Interop.TopologyDefinition.TopologyDefinition_GetClusterTolerance(Handle);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		/// <summary>
		/// Returns the cluster tolerance of the topology for the z-domain.
		/// </summary>
		/// <returns>The cluster tolerance for the z-domain.</returns>
		/// <remarks>
		/// <para>The z-cluster tolerance for a topology is the specified distance for which features within this threshold are treated as nodes. E.g. 
		/// a series of lines that originate (or terminate) within the cluster tolerance will be know treated as originating from a common node.</para>
		/// </remarks>
		public double GetZClusterTolerance()
		{
			ValidateCall();

			try
			{
				return ArcGIS.Core.Internal.Interop.TopologyDefinition.TopologyDefinition_GetZClusterTolerance(Handle);
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		private TopologyRule CreateRule(IntPtr ruleHandle)
		{
			int id;
			TopologyRuleType ruleType;
			int originClassOrLayerID;
			int originSubtypeCode;
			int destinationClassOrLayerID;
			int destinationSubtypeCode;
			
			// The service-mode flag is passed so that rule details are read correctly for a
			// service-backed topology.
			ArcGIS.Core.Internal.Interop.TopologyDefinition.TopologyDefinition_GetRuleInfo(ruleHandle, Topology.IsInServiceMode, out id, out ruleType, out originClassOrLayerID, out originSubtypeCode,
				                                     out destinationClassOrLayerID, out destinationSubtypeCode);

			// Origin and destination IDs are resolved through the topology's shared cache, so a
			// class used by several rules is opened only once.
			FeatureClass originClass = Topology.GetFeatureClassInternal(originClassOrLayerID);
			FeatureClass destinationClass = Topology.GetFeatureClassInternal(destinationClassOrLayerID);

			string originClassName = originClass.GetName();
			string destinationClassName = destinationClass.GetName();
			
			// Subtype codes are turned into subtype objects through the class they belong to.
			return new TopologyRule(id, ruleType, originClassName, originClass.GetSubtypeInternal(originSubtypeCode), destinationClassName, destinationClass.GetSubtypeInternal(destinationSubtypeCode));
		}

		/// <summary>
		/// Returns the names of the datasets participating in this topology.
		/// </summary>
		/// <returns>A list of names of the datasets participating in the topology.</returns>
		public IReadOnlyList<string> GetFeatureClassNames()
		{
			ValidateCall();

			// Class names are cached after the first call, in the same way as the rules.
			if (_featureClassNames != null)
				return _featureClassNames;

			try
			{
				var featureClassNames = ArcGIS.Core.Internal.Interop.TopologyDefinition.TopologyDefinition_GetFeatureClassNames(Handle);

				if (featureClassNames == null)
				{
					_featureClassNames = new List<string>(0).AsReadOnly();
					return _featureClassNames;
				}

				List<string> featureClassNamesList = new List<string>(featureClassNames.Length);

				foreach (string name in featureClassNames)
				{
					// Each native name is normalized, so the returned names are either layer names
					// for a service or qualified table names otherwise.
					featureClassNamesList.Add(GetCanonicalNameForDataset(name));
				}

				_featureClassNames = featureClassNamesList;
				return _featureClassNames;
			}
			catch (COMException ex)
			{
				throw GeodatabaseExceptionUtil.TranslateException(ex);
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private string GetCanonicalNameForDataset(string name)
		{
	       // For a service geodatabase, a name found as a layer alias is mapped to that layer's
	       // name, and an unknown name is returned as it is. For any other geodatabase, the name
	       // is qualified against the datastore.
	       if (((Geodatabase)Datastore).GetGeodatabaseType() == GeodatabaseType.Service)
	       {
	           InitializeFeatureLayerLookupTablesIfNecessary();
	           
	           if (_featureLayerAliasNameToNameLookupTable.ContainsKey(name))
	           {
	               return _featureLayerAliasNameToNameLookupTable[name];
	           }
	           
	           return name;
	       }

			return GeodatabaseUtil.QualifyTableName(Datastore.Handle, name);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		private void InitializeFeatureLayerLookupTablesIfNecessary()
		{
	        // The alias table is built once per definition and then reused for every name.
	        if (_featureLayerAliasNameToNameLookupTable != null)
				return;
	        
	       try
	       {
				string[] featureLayerNames;
				string[] featureLayerAliasNames;
				int[] featureLayerIds;

				ArcGIS.Core.Internal.Interop.FeatureService.FeatureService_GetFeatureLayerNamesAndIDs(Datastore.Handle, out featureLayerNames,
			                                                                    out featureLayerAliasNames, out featureLayerIds);

				if ((featureLayerNames == null) || (featureLayerAliasNames == null) || (featureLayerIds == null))
				{
					// Missing native arrays leave an empty table, so every name passes through
					// unchanged.
					_featureLayerAliasNameToNameLookupTable = new Dictionary<string, string>(0);
				}
				else
				{
					// Alias lookup ignores case. When two layers share an alias, the first one
					// listed keeps it.
					_featureLayerAliasNameToNameLookupTable = new Dictionary<string, string>(featureLayerNames.Length, StringComparer.OrdinalIgnoreCase);

					for (int index = 0; index < featureLayerNames.Length; index++)
					{
						var featureLayerName = featureLayerNames[index];
						var featureLayerAliasName = featureLayerAliasNames[index];

						if (!_featureLayerAliasNameToNameLookupTable.ContainsKey(featureLayerAliasName))
						{
							_featureLayerAliasNameToNameLookupTable.Add(featureLayerAliasName, featureLayerName);
						}
					}
				}
	       }
	       catch (Exception)
	       {
	           // Any failure while reading layer names leaves an empty table rather than failing
	           // name lookup.
	           _featureLayerAliasNameToNameLookupTable = new Dictionary<string, string>(0);
	       }
		}

		#endregion
		
		#region Non-Public methods
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected internal override Definition Clone()
		{
			// The clone shares the native handle, so the reference count is raised first and each
			// definition holds its own reference.
			ArcGIS.Core.Internal.Interop.IncrementReference(Handle);

			return new TopologyDefinition(Handle, Datastore, Topology, IsFullDefinition);
		}
		
		[EditorBrowsable(EditorBrowsableState.Never)]
		private Topology Topology
		{
			get
			{
				bool handleIsValid = true;
				try
				{
					_topology.ValidateCall();
				}
				catch (Exception)
				{
					handleIsValid = false;
				}

				if (!handleIsValid)
				{
					// If the topology the definition was created with is no longer usable, it is
					// reopened by name. From then on this definition owns the reopened topology.
					_topology = ((Geodatabase)Datastore).OpenDataset<Topology>(GetName());

					// Ownership is recorded so that Dispose releases only a topology this
					// definition opened itself.
					_hasOwnershipOfTopology = true;
				}

				return _topology;
			}
		}
		#endregion

		#region Dispose

		/// <exclude />
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected override void Dispose(bool disposing)
		{
			if (_disposed)
				return;

			// A topology passed in by the creator is never disposed here. Only one reopened by the
			// Topology property is disposed.
			if (disposing && _hasOwnershipOfTopology && (_topology != null))
			{
				_topology.Dispose();
				_hasOwnershipOfTopology = false;
			}

			_disposed = true;

			base.Dispose(disposing);
		}
		#endregion
	}
}
