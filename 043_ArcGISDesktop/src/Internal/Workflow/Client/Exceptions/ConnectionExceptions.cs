using System;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Exceptions
{
	/// <summary>The portal could not be reached or gave no token, org id or user.</summary>
	public sealed class AGOLException : WorkflowManagerServerException
	{
		public AGOLException(string message) : base(message) { LocalizedMessage = message; }
	}

	/// <summary>The workflow server could not be reached.</summary>
	public sealed class WorkflowManagerConnectionException : WorkflowManagerServerException
	{
	}

	/// <summary>The workflow item's schema is older than this client can work with.</summary>
	public sealed class SchemaUpgradeRequiredException : WorkflowManagerServerException
	{
		public SchemaUpgradeRequiredException(string message) : base(message) { LocalizedMessage = message; }
	}

	/// <summary>The user cannot open all the layers that the workflow item names.</summary>
	public sealed class WorkflowLayerAccessException : WorkflowManagerServerException
	{
		public WorkflowLayerAccessException(string message) : base(message) { LocalizedMessage = message; }
	}
}
