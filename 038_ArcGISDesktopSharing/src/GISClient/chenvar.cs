using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace GISClient
{
	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriDataStatType
	{
		esriDataStatTypeCount = 0,
		esriDataStatTypeSum = 1,
		esriDataStatTypeMin = 2,
		esriDataStatTypeMax = 3,
		esriDataStatTypeAverage = 4,
		esriDataStatTypeStdDev = 5,
		esriDataStatTypeVariance = 6,
	}

	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriDatasetType
	{
		esriDTAny = 0,
		esriDTContainer = 1,
		esriDTGeo = 2,
		esriDTFeatureDataset = 3,
		esriDTFeatureClass = 4,
		esriDTPlanarGraph = 5,
		esriDTGeometricNetwork = 6,
		esriDTText = 7,
		esriDTTable = 8,
		esriDTRelationshipClass = 9,
		esriDTRasterDataset = 10,
		esriDTRasterBand = 11,
		esriDTTin = 12,
		esriDTCadDrawing = 13,
		esriDTRasterCatalog = 14,
		esriDTTopology = 15,
		esriDTToolbox = 16,
		esriDTTool = 17,
        esriDTNetworkDataset = 18,
        esriDTTerrain = 19,
        esriDTRepresentationClass = 20,
        esriDTCadastralFabric = 21,
        esriDTSchematicDataset = 22,
        esriDTLocator = 23,
	    esriDTMap = 24,
	    esriDTLayer = 25,
	    esriDTStyle = 26,
        esriDTMosaicDataset = 27,
        esriDTLasDataset = 28,
        esriDTLayout = 29,
        esriDTStandaloneTable = 30,
        esriDTUtilityNetwork = 31,
        esriDTDiagramDataset = 32,
        esriDTDiagramFolder = 33,
	    esriDTNetworkDiagram = 34
	}

	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriAttachmentsSyncDirection
	{
		esriAttachmentsSyncDirectionNone = 0,
		esriAttachmentsSyncDirectionUpload = 1,
		esriAttachmentsSyncDirectionBidirectional = 2,
		esriAttachmentsSyncDirectionUndefined = 3,
	}

	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriAssociationRoleType
	{
		esriARTNone = 0,
		esriARTContainer = 1,
		esriARTStructure = 2,
	}

	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriAssociationDeleteType
	{
		esriADTCascade = 0,
		esriADTSetToNone = 1,
		esriADTRestricted = 2,
	}

	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriConditionType
	{
		esriCTNetworkAttribute = 0,
		esriCTCategory = 1,
	}

	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriClassifyMethod
	{
		esriClassifyNaturalBreaks = 0,
		esriClassifyEqualInterval = 1,
		esriClassifyQuantile = 2,
		esriClassifyStandardDeviation = 3,
		esriClassifyGeometricalInterval = 4,
	}

	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum esriCachedMapServiceType
	{
		esriSingleFusedMapCache = 0,
		esriIndividualLayerCaches = 1,
	}

	[Serializable]
	[GeneratedCode("xsd", "4.6.1055.0")]
	[XmlType(Namespace = "http://www.esri.com/schemas/ArcGIS/3.7.0")]
	public enum zalviVoExpandType
	{
		zalviVoExpandNone = 0,
		zalviVoExpandChildren = 1,
		zalviVoExpandDescendants = 2,
	}
}
