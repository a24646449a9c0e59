/*
 * Internal interface exposing one Uri getter for a knowledge graph ID set.
 */
using System;
using ArcGIS.Core.Data.Knowledge;

namespace ArcGIS.Core.Internal.Data.Knowledge
{
  internal interface IKnowledgeGraphIDSetInternal
  {
    Uri GetServiceUri();
  }
}
