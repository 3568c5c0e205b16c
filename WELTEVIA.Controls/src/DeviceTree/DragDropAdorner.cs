/*
 * Draws a copy of the dragged element at the mouse position while dragging. OnRender reads the
 * screen cursor through user32 GetCursorPos and converts it to this adorner's coordinates. It then
 * paints a VisualBrush of the element at its actual size there. The position is read at render
 * time, so the copy moves only when the adorner is rendered again.
 */
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;

namespace WELTEVIA.Controls.DeviceTree
{
    //该类是实现拖动时放大镜样式的Adorner
    class DragDropAdorner : Adorner
    {
        private FrameworkElement mDraggedElement = null;
        public DragDropAdorner(UIElement parent) : base(parent)
        {
            // Hit testing is off so the copy under the cursor does not take mouse and drop events
            // meant for the elements beneath it.
            this.IsHitTestVisible = false;
            // If the adorned element is not a FrameworkElement, this stays null and OnRender draws
            // nothing.
            mDraggedElement = parent as FrameworkElement;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (mDraggedElement != null)
            {
                POINT p = new POINT();
                if (GetCursorPos(ref p))
                {
                    Point pt = this.PointFromScreen(new Point(p.X, p.Y));
                    var rect = new Rect(pt.X, pt.Y, mDraggedElement.ActualWidth, mDraggedElement.ActualHeight);
                    drawingContext.PushOpacity(1.0);
                    drawingContext.DrawRectangle(new VisualBrush(mDraggedElement), new Pen(Brushes.Transparent, 0), rect);
                    drawingContext.Pop();
                }
            }
        }

        #region 引用user32.dll库，获取鼠标位置坐标
        public struct POINT
        {
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(ref POINT point);
        #endregion
    }
}
