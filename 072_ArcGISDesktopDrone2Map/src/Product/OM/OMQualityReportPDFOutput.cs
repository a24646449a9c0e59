/*
 * PDF quality report marked as task-derived, with one creation dependency on AdjustmentReport. It
 * is kept when its source is removed.
 */
using ArcGIS.Desktop.Drone2Map.Product.Model;
using ArcGIS.Desktop.Drone2Map.Project;
using ArcGIS.Desktop.Drone2Map.Properties;
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Drone2Map.Product.OM
{
    internal class OMQualityReportPDFOutput : QualityReportPDFOutput, IDerivedOutput, IDependencyOutput
    {
        private readonly List<ProductDependencySet> _depSet;
        internal OMQualityReportPDFOutput() : base()
        {
            _depSet = new List<ProductDependencySet>
            {
                new ProductDependencySet(ProjectProductTypeEnum.AdjustmentReport)
            };
            Flags |= ProjectOutputFlags.TaskDerivedOutput;
        }
        /// <summary>
        /// Nothing in this class assigns this property, so it stays null unless a subclass sets it.
        /// </summary>
        public ProductDependencySet SourceDependencySet { get; protected set; }

        public bool RemoveOnSourceRemoved => false;

        /// <summary>
        /// Virtual, so subclasses can replace the single AdjustmentReport dependency.
        /// </summary>
        public virtual IReadOnlyList<ProductDependencySet> CreationDependencies => _depSet;
    }
}
