// A namespace the designer's files name in a using line and take nothing from; it is declared by a part this one does not reference.
namespace ArcGIS.Desktop.Internal.Framework.Dialogs { }
