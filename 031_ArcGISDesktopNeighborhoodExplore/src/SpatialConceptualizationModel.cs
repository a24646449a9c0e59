/*
 * Describes the neighborhood methods offered in a gallery. SpatialConceptualizationItem holds one
 * method's display name, internal id, icon names, tooltip and category.
 * SpatialConceptualizationInformation keeps a fixed table of eight such items keyed by
 * SpatialConceptualizationEnumeration. Each item takes its display name and internal id from the
 * NeighborhoodUtils maps ConceptualizationToString and ConceptualizationInternalID. Its 32-pixel
 * image path is resolved once in the constructor through NEUtilities.GetResourcePath, and the
 * table is built the first time the static class is touched.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using static ArcGIS.Desktop.NeighborhoodExplorer.NeighborhoodUtils;


namespace ArcGIS.Desktop.NeighborhoodExplorer
{
    /// <summary>
    /// A gallery entry whose base GalleryItem receives the display name, the raw 16-pixel icon
    /// name, the tooltip text and the category. The public fields keep the constructor arguments
    /// for later reads.
    /// </summary>
    internal class SpatialConceptualizationItem : GalleryItem
    {
        /// <summary>
        /// The image path returned by ImagePath; unlike _icon32, it holds the resolved path.
        /// </summary>
        string _imagePath;
        public string _name;
        public string _tool_id;
        public string _icon;
        public string _icon32;
        public string _title;
        /// <summary>
        /// When true, GetIcon16 and GetIcon32 pass the icon names through
        /// NEUtilities.GetGPIconPath.
        /// </summary>
        public bool _gpIcon;
        public string _delegateFnc;
        public string _toolTipHeader;
        public string _toolTipText;
        public string _category;

        /// <summary>
        /// The internal id from ConceptualizationInternalID, kept apart from the display name in
        /// _name.
        /// </summary>
        public string Name;


        /// <summary>
        /// Optional string arguments default to empty strings and gpIcon to false. icon32 must not
        /// be null, since EndsWith is called on it.
        /// </summary>
        public SpatialConceptualizationItem(SpatialConceptualizationEnumeration name, string tool_id = "",
string icon = "", string tittle = "", string icon32 = "", string delegateName = "", bool gpIcon = false,
                               string toolTipHeader = "", string toolTipText = "", string category = "") :
            base(ConceptualizationToString[name], icon, toolTipText, category)
        {

            // Both maps are indexed by the same enum value, and a value missing from either throws
            // KeyNotFoundException; inside the static table that surfaces when the class is first
            // used.
            Name = ConceptualizationInternalID[name];
            _name = ConceptualizationToString[name];
            _tool_id = tool_id;
            _icon = icon;
            _title = tittle;
            _icon32 = icon32;
            _gpIcon = gpIcon;
            _delegateFnc = delegateName;
            _toolTipHeader = toolTipHeader;
            _toolTipText = toolTipText;
            _category = category;

            // Names that already end in .png are used as given, and any other value, such as
            // SSDistanceBand32, is turned into a path by GetResourcePath. Only the local parameter
            // changes, so _icon32 keeps the bare name.
            if (!icon32.EndsWith(".png")) icon32 = NEUtilities.GetResourcePath(icon32);

            _imagePath = icon32;
        }
        /// <summary>
        /// Reads and writes _name, the display name; the tittle argument stored in _title does not
        /// feed it.
        /// </summary>
        public string Title
        {
            get
            {
                return _name;
            }
            set { _name = value; }
        }

        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set { _imagePath = value; }
        }

        /// <summary>
        /// Shares _toolTipText with the public field, so a change through either is seen by the
        /// other.
        /// </summary>
        public string ToolTip
        {
            get
            {
                return _toolTipText;
            }
            set { _toolTipText = value; }
        }

        /// <summary>
        /// Backed by _category, the same value passed to the base as its group.
        /// </summary>
        public string Category
        {
            get
            {
                return _category;
            }
            set { _category = value; }
        }

        public string GetIcon16()
        {
            // With _gpIcon false, the stored name is returned unchanged.
            if (_gpIcon) return NEUtilities.GetGPIconPath(_icon);
            return _icon;
        }

        public string GetIcon32()
        {
            // This writes the GetGPIconPath result back into _icon32, so with _gpIcon set, each
            // call applies GetGPIconPath to the previous result.
            if (_gpIcon) _icon32 = NEUtilities.GetGPIconPath(_icon32);
            return _icon32;
        }
    }


    /// <summary>
    /// A lookup of gallery items per method. All eight entries here leave tool_id, title and gpIcon
    /// at their defaults and use _delegate as the delegate name.
    /// </summary>
    static class SpatialConceptualizationInformation
    {
        /// <summary>
        /// Three entries fall in the distance category (fixed_distance, inverse_distance, knn),
        /// three in contiguity (contiguity_edges_only, contiguity_edges_corner,
        /// delaunay_triangulation) and two in weights (swm, manual). Tooltip texts and categories
        /// come from localized resources, while the toolTipHeader strings are literals that are
        /// only stored in _toolTipHeader. The dictionary is public and mutable, so entries can be
        /// replaced at run time.
        /// </summary>
        public static Dictionary<SpatialConceptualizationEnumeration, SpatialConceptualizationItem> GeneralFunctions = new Dictionary<SpatialConceptualizationEnumeration, SpatialConceptualizationItem>
                {
                        {SpatialConceptualizationEnumeration.fixed_distance,
                                 new SpatialConceptualizationItem(SpatialConceptualizationEnumeration.fixed_distance,
                                    icon32: "SSDistanceBand32",
                                    icon: "SSDistanceBand16",
                                    delegateName: "_delegate",
                                    toolTipText: LocalResources.NeighborhoodResources.FixedDistanceDesc,
                                    toolTipHeader: "Distance band",
                                    category: LocalResources.NeighborhoodResources.DistanceCategoryLabel)
                        },



                        {SpatialConceptualizationEnumeration.inverse_distance,
                                 new SpatialConceptualizationItem(SpatialConceptualizationEnumeration.inverse_distance,
                                    icon32: "SSInverseDistance32",
                                    icon: "SSInverseDistance16",
                                    delegateName: "_delegate",
                                    toolTipHeader: "Distance band",
                                    toolTipText: LocalResources.NeighborhoodResources.InversedDistanceDesc,
                                    category: LocalResources.NeighborhoodResources.DistanceCategoryLabel)
                        },


                        {SpatialConceptualizationEnumeration.knn,
                                 new SpatialConceptualizationItem(SpatialConceptualizationEnumeration.knn,
                                    icon32:"SSKNearestNeighbors32",
                                    icon: "SSKNearestNeighbors16",
                                    delegateName: "_delegate",
                                    toolTipHeader:"K Neighbor for each feature",
                                    toolTipText: LocalResources.NeighborhoodResources.KnnDesc,
                                    category: LocalResources.NeighborhoodResources.DistanceCategoryLabel)
                        },


                        {SpatialConceptualizationEnumeration.contiguity_edges_only,
                                 new SpatialConceptualizationItem(SpatialConceptualizationEnumeration.contiguity_edges_only,
                                    icon32:"SSContiguityRook32",
                                    icon: "SSContiguityRook16",
                                    delegateName: "_delegate",
                                    toolTipHeader:"Contiguity",
                                    toolTipText: LocalResources.NeighborhoodResources.ContiguityEdgeOnlyDesc,
                                    category: LocalResources.NeighborhoodResources.ContiguityCategoryLabel)
                        },


                        { SpatialConceptualizationEnumeration.contiguity_edges_corner,
                                 new SpatialConceptualizationItem(SpatialConceptualizationEnumeration.contiguity_edges_corner,
                                    icon32:"SSContiguityQueen32",
                                    icon: "SSContiguityQueen16",
                                    delegateName: "_delegate",
                                    toolTipHeader:"Contiguity",
                                    toolTipText: LocalResources.NeighborhoodResources.ContiguityEdgesCornerDesc,
                                    category:LocalResources.NeighborhoodResources.ContiguityCategoryLabel)
                        },


                        {SpatialConceptualizationEnumeration.delaunay_triangulation,
                                 new SpatialConceptualizationItem(SpatialConceptualizationEnumeration.delaunay_triangulation,
                                    icon32:"SSDelaunayTriangulation32",
                                    icon: "SSDelaunayTriangulation16",
                                    delegateName: "_delegate",
                                    toolTipHeader:"Method based in thiessen neighboors",
                                    toolTipText: LocalResources.NeighborhoodResources.DelaunyTriangulationDesc,
                                    category:LocalResources.NeighborhoodResources.ContiguityCategoryLabel)
                        },


                        {SpatialConceptualizationEnumeration.swm,
                                 new SpatialConceptualizationItem(SpatialConceptualizationEnumeration.swm,
                                    icon32:"SSOpenSWM32",
                                    icon: "SSOpenSWM16",
                                    delegateName: "_delegate",
                                    toolTipHeader:"Spatial Weights Matrix",
                                    toolTipText: LocalResources.NeighborhoodResources.SWMDesc,
                                    category: LocalResources.NeighborhoodResources.WeightCategoryLabel)
                        },


                        {SpatialConceptualizationEnumeration.manual,
                                 new SpatialConceptualizationItem(SpatialConceptualizationEnumeration.manual,
                                    icon32:"CustomizeRibbon32",
                                    icon: "CustomizeRibbon16",
                                    delegateName: "_delegate",
                                    toolTipHeader:"Customized neighborhood",
                                    toolTipText: LocalResources.NeighborhoodResources.ManualDesc,
                                    category: LocalResources.NeighborhoodResources.WeightCategoryLabel )
                        }
                };



    }
}
