// Stand-in for the EasyWebCam asset's EasyWebCam namespace (plugin stand-in): src only imports the
// namespace and uses none of its types, so it is declared with a marker.
namespace EasyWebCam
{
    internal static class NamespaceMarker
    {
    }
}
