/*
 * Bindable on-screen-display setting: Visible starts false and Position starts at LeftTop, the
 * first OSDPosition member; eight positions exist, none of them centered.
 */
using Prism.Mvvm;

namespace WELTEVIA.Infrastructure.LocalParam
{
    public class OSDItem : BindableBase
    {
        private bool _visible;
        public bool Visible
        {
            get { return _visible; }
            set { SetProperty(ref _visible, value); }
        }

        private OSDPosition _position;
        public OSDPosition Position
        {
            get { return _position; }
            set { SetProperty(ref _position, value); }
        }

    }


    public enum OSDPosition
    {
        LeftTop, Left, LeftBottom, Top, Bottom, RightTop, Right, RightBottom,
    }
}
