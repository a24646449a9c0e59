/*
 * Defines an abstract base that binds one NetworkSource to one NetworkAttribute and leaves the
 * evaluated result to subclasses through the untyped Value property. The constructor requires both
 * arguments to be non-null, and the read-only fields keep the pair fixed for the evaluator's
 * lifetime.
 */
using System;
using System.ComponentModel;

namespace ArcGIS.Core.Data.UtilityNetwork
{
	internal abstract class NetworkEvaluator
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly NetworkSource _networkSource;

		[EditorBrowsable(EditorBrowsableState.Never)]
		private readonly NetworkAttribute _networkAttribute;

		public NetworkSource NetworkSource
		{
			get
			{
				return _networkSource;
			}
		}

		public NetworkAttribute NetworkAttribute
		{
			get
			{
				return _networkAttribute;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		protected NetworkEvaluator(NetworkSource networkSource, NetworkAttribute networkAttribute)
		{
			if (networkSource == null)
			{
				throw new ArgumentNullException("networkSource");
			}
			if (networkAttribute == null)
			{
				throw new ArgumentNullException("networkAttribute");
			}
			_networkSource = networkSource;
			_networkAttribute = networkAttribute;
		}

		public abstract object Value { get; }
	}
}
