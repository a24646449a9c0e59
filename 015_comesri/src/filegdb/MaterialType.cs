/*
 * Material attribute kinds such as color, texture map, transparency, shininess, back-face culling
 * and edge color and width, followed by materialLast and unknown.
 */
namespace com.esri.filegdb
{
    internal enum MaterialType
    {
        material0, 
        materialColor,
        materialTextureMap,
        materialTransparency,
        materialShininess,
        materialSharedTexture,
        materialCullBackFaces,
        material7,
        material8,
        materialEdgeColor,
        materialEdgeWidth,
        materialLast,
        unknown
    }
}
