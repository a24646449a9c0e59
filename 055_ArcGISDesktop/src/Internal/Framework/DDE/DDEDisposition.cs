/*
 * Internal result of IDDECallback.OnExecute: yes, no or busy.
 */
namespace ArcGIS.Desktop.Internal.Framework.DDE
{
  internal enum DDEDisposition
  {
    yes,
    no,
    busy,
  }	
}
