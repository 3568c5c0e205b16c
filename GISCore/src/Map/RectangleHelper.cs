using System.Windows.Shapes;

namespace GISCore.Map
{
    /// <summary>
    /// A handle of a fence vertex on the Bing map. Name is the handle's tag; Index is, for a
    /// midpoint handle, the vertex index it is inserted at when dragged.
    /// </summary>
    public class RectangleHelper
    {
        public string Name { get; set; }
        public int Index { get; set; }
        public Rectangle Rectangle { get; set; }
    }
}
