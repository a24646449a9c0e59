/*
 * Supplies the base for every node of the network query tree: the parent link, the name and its
 * dot-joined qualified form, the nearest root, and the selected, visible, enabled and expanded
 * flags bound by views. A companion comparer judges two nodes equal by their identifying data
 * rather than by reference.
 */
using System;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.NetworkAnalysis.Transportation.ViewModels.NetworkDataSource
{
	public abstract class NetworkQueryViewModelBase : ViewModelBase
	{
		protected NetworkQueryViewModelBase(NetworkQueryViewModelBase parent)
		{
			Parent   = parent;
			// New nodes start visible, enabled and expanded; IsSelected starts false.
			_isVisible  = true;
			_isEnabled  = true;
			_isExpanded = true;
		}

		#region Properties

		public string               Name { get; protected set; }
		public string[] NameParts
		{
			get
			{
				var parts = new System.Collections.Generic.List<string>();

				// Builds the path down from the nearest root by walking Parent and inserting each
				// name at the front, keeping the root's own name and stopping there. For root,
				// Edge and a source named Streets the result is [root, Edge, Streets].
				var ndlvm                = this;
				do
				{
					parts.Insert(0, ndlvm.Name);
					ndlvm = ndlvm is RootNetworkQueryViewModel ? null : ndlvm.Parent;
				} while (ndlvm != null);

				return parts.ToArray();
			}
		}

		private static char          NamePartDelimiterChar => '.';
		private static string        NamePartDelimiterString => NamePartDelimiterChar.ToString();

		private static readonly char NamePartEscapeSurroundChar = '"';

		public string[] AdornedNameParts
		{
			get
			{
				// A part containing the delimiter is wrapped in double quotes, so a source named
				// a.b gives the qualified name root.Edge."a.b". Quotes already inside a part are
				// left as they are.
				return NameParts.Select(n => n.IndexOf(NamePartDelimiterChar) < 0 ?
					                             n :
					                             $"{NamePartEscapeSurroundChar}{n}{NamePartEscapeSurroundChar}").ToArray();
			}
		}
		public string               QualifiedName => string.Join(NamePartDelimiterString, AdornedNameParts);

		public NetworkQueryViewModelBase Parent { get; protected set; }
		public RootNetworkQueryViewModel Root
		{
			get
			{
				// Returns the nearest root up the Parent chain, or null if there is none. For a
				// node under an adjacency root, that adjacency root is returned.
				for (var ndlvm = this;
				     ndlvm != null;
				     ndlvm     = ndlvm.Parent)
				{
                    if (ndlvm is RootNetworkQueryViewModel root)
                        return root;
				}
				return null;
			}
		}

		#region View Properties

		private bool _isSelected;
		public bool IsSelected
		{
			get { return _isSelected; }
			set { SetProperty(ref _isSelected, value); }
		}
		private bool _isVisible;
		public bool IsVisible
		{
			get { return _isVisible; }
			set { SetProperty(ref _isVisible, value); }
		}
		private bool _isEnabled;
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set { SetProperty(ref _isEnabled, value); }
		}
		private bool _isExpanded;
		public bool IsExpanded
		{
			get { return _isExpanded; }
			set { SetProperty(ref _isExpanded, value); }
		}

		#endregion
		#endregion
	}

	internal sealed class NetworkQueryViewModelStructuralEqualityComparer : System.Collections.Generic.IEqualityComparer<NetworkQueryViewModelBase>
	{
		#region Interfaces
		#region IEqualityComparer
		public static System.Collections.Generic.IEqualityComparer<NetworkQueryViewModelBase> Factory => new NetworkQueryViewModelStructuralEqualityComparer();

		/// <summary>
		/// Nodes of the same kind are compared by their identifying data: elements by EID and
		/// element type, sources by name alone, and element types by ElementType. Any two roots are
		/// equal, and nodes of different kinds are unequal.
		/// </summary>
		public bool Equals(NetworkQueryViewModelBase a, NetworkQueryViewModelBase b)
		{
			if (a == null && b == null) return true;
			if (a == null || b == null) return false;
			if (a == b) return true;


			if (a is NetworkDatasetElementViewModel ndea &&
			    b is NetworkDatasetElementViewModel ndeb)
				return ndea.EID == ndeb.EID &&
				       ndea.ElementType == ndeb.ElementType;

			if (a is SourceNetworkQueryViewModel sea &&
			    b is SourceNetworkQueryViewModel seb)
				return sea.Name == seb.Name;

			if (a is ElementTypeNetworkQueryViewModel eta &&
			    b is ElementTypeNetworkQueryViewModel etb)
				return eta.ElementType == etb.ElementType;

			if (a is RootNetworkQueryViewModel nda &&
			    b is RootNetworkQueryViewModel ndb)
				return true;

			return false;
		}

		/// <summary>
		/// The hash depends only on the runtime type name, so all nodes of one type share a bucket
		/// and Equals decides.
		/// </summary>
		public int GetHashCode(NetworkQueryViewModelBase item) => item?.GetType().Name.GetHashCode() ?? 0;
		#endregion
		#endregion

		public NetworkQueryViewModelStructuralEqualityComparer()
		{
		}
	}
}
