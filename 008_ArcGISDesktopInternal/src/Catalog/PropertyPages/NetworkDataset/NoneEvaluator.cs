/*
 * Evaluator model for the no-evaluator choice, identified by an empty guid and data version 1.
 */
using ArcGIS.Core.Internal.CIM;
using System;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset
{
    public sealed class NoneEvaluator : EvaluatorBase
    {
        internal NoneEvaluator() : base(Guid.Empty)
        { }

        protected override short CurrentVersion
        {
            get { return 1; }
        }
    }
}
