// Stand-in for the Visifire.Commons namespace of the Visifire WPF chart library. UCTrackProfile
// imports it but calls no type in it; this internal marker only makes the namespace exist.
namespace Visifire.Commons
{
    internal static class NamespaceMarker
    {
    }
}
