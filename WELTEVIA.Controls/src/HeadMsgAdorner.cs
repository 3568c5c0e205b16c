/*
 * Draws a rounded badge with short text over an element's adorner layer. A root Border that fills
 * the adorned area holds the badge Border, which holds a TextBlock, and the root is the only
 * visual child exposed through the two overrides. ArrangeOverride gives the root the full arranged
 * size, so the badge's alignments place it inside the adorned bounds, top-right by default.
 * Foreground and Background pass straight through to the text and the badge, and SetText hides the
 * text when it is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace WELTEVIA.Controls
{
    /// <summary>
    /// 叠加层元素(角标效果) 
    /// </summary>
    public class HeadMsgAdorner : Adorner
    {
        #region 私有变量
        /// <summary>
        /// Owned by this adorner; its single entry is _bdRoot, which is what makes the badge part
        /// of the visual tree.
        /// </summary>
        private VisualCollection _visualCollection;
        private Border _bdRoot = null;
        private Border _bdMsg = null;
        private TextBlock _textBlock = null;
        #endregion

        private Thickness? _msgMargin = null;
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="adornedElement">叠加层元素</param>
        public HeadMsgAdorner(UIElement adornedElement) : base(adornedElement)
        {
            _visualCollection = new VisualCollection(this);
            _bdRoot = new Border();

            _bdMsg = new Border();
            _bdMsg.Tag = this;
            _bdMsg.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            _bdMsg.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
            // A radius far larger than any badge size rounds the corners fully, giving a circle at
            // the 8x8 minimum and a pill when the text is wider.
            _bdMsg.CornerRadius = new CornerRadius(1000);
            _bdMsg.Padding = new Thickness(2);
            _bdMsg.MinHeight = 8;
            _bdMsg.MinWidth = 8;
            _bdRoot.Child = _bdMsg;
            
            //角标文字
            _textBlock = new TextBlock();
            _textBlock.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            _textBlock.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            _textBlock.FontSize =10;
            _textBlock.FontFamily = new FontFamily("Arail");
            _bdMsg.Child = _textBlock;

            _visualCollection.Add(_bdRoot);
            // Default colours are white text on a red badge; both can be changed through the
            // properties below.
            this.Foreground = Brushes.White;
            this.Background = Brushes.Red;
        }
     
        private static void OnOverlayActualWidthPropertyChanged(object sender, EventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 必须重写
        /// </summary>
        protected override int VisualChildrenCount
        {
            // Always 1, the root Border added in the constructor.
            get { return _visualCollection.Count; }
        }

        /// <summary>
        /// 必须重写
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override Visual GetVisualChild(int index)
        {
            return _visualCollection[index];
        }

        /// <summary>
        /// 控制显示样式
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The root is arranged at the adorner's origin over the whole final size, so the
            // badge's Top and Right alignment is measured against that box.
            _bdRoot.Arrange(new Rect(finalSize));
            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// 角标文字颜色
        /// </summary>
        public Brush Foreground
        {
            get { return this._textBlock.Foreground; }
            set { this._textBlock.Foreground = value; }
        }

        /// <summary>
        /// 角标背景颜色
        /// </summary>
        public Brush Background
        {
            get { return this._bdMsg.Background; }
            set { this._bdMsg.Background = value; }
        }
        /// <summary>
        /// 角标垂直位置
        /// </summary>
        /// <param name="ver"></param>
        public void SetVerAlignment(VerticalAlignment ver)
        {
            _bdMsg.VerticalAlignment = ver;
        }

        /// <summary>
        /// 角标水平位置
        /// </summary>
        /// <param name="hor"></param>
        public void SetHorAlignment(HorizontalAlignment hor)
        {
            _bdMsg.HorizontalAlignment = hor;
        }

        /// <summary>
        /// 角标显示文字
        /// </summary>
        /// <param name="msg"></param>
        public void SetText(string msg)
        {
            _textBlock.Text = msg;
            // Null or empty text collapses the TextBlock, but the badge Border stays, so it
            // shrinks to its 8-pixel minimum and shows as a plain dot.
            _textBlock.Visibility = string.IsNullOrEmpty(msg)? Visibility.Collapsed:Visibility.Visible;
        }
    }
}
