/*
 * Declares an internal Circle type in the overlay namespace; it has no members.
 */
namespace GISCore.Overlay
{
    class Circle
    {
    }
}
