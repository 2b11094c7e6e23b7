// Stand-in for the AVPro Video asset's RenderHeads.Media.AVProVideo namespace (plugin stand-in):
// src only imports the namespace and uses none of its types, so it is declared with a marker.
namespace RenderHeads.Media.AVProVideo
{
    internal static class NamespaceMarker
    {
    }
}
