namespace com.esri.tool
{
    /// <summary>What can be hovered and selected in the editor: shapes, their components, scene nodes.</summary>
    internal interface ISelectable
    {
    }
}
