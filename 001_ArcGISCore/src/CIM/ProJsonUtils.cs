// The CIM classes call the JSON helpers of this namespace as ProJsonUtils (ProJsonUtils.Clone,
// ProJsonUtils.TrySetExternalObjectMember), the name that tells them from the shared JsonUtils of
// ArcGIS.Shared.Internal.CIM.
global using ProJsonUtils = ArcGIS.Core.CIM.JsonUtils;
