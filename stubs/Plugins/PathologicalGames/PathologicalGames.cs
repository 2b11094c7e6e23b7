// Stand-in for the PoolManager asset's PathologicalGames namespace (plugin stand-in): src only
// imports the namespace and uses none of its types, so it is declared with a marker.
namespace PathologicalGames
{
    internal static class NamespaceMarker
    {
    }
}
