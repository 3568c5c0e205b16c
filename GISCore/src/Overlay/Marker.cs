/*
 * Describes a map marker that IMap.MarkerAdd turns into a mar_add script call. GUID and Name come
 * from OverlayBase, the position from LatLng, and the image, size, label text and edit and track
 * flags from the fields below. String fields default to empty and the size to 20 by 20; a blank
 * ImageFile makes MarkerAdd use its own default image and size.
 */
namespace GISCore.Overlay
{
    public class Marker:OverlayBase
    {
        private string _marType = "";
        public string MarkerType
        {
            get { return _marType; }
            set { _marType = value; }
        }
        public LatLng LatLng { get; set; }
        private string _toolTip = "";
        public string ToolTip
        {
            get { return _toolTip; }
            set { _toolTip = value; }
        }

        private string _text = "";
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        private bool _textVisible = true;
        public bool TextVisible
        {
            get { return _textVisible; }
            set { _textVisible = value; }
        }
        private int _width = 20;
        public int Width
        {
            get { return _width; }
            set { _width = value; }
        }
        private int _height = 20;
        public int Height
        {
            get { return _height; }
            set { _height = value; }
        }
        private string _imageFile = "";
        public string ImageFile
        {
            get { return _imageFile; }
            set { _imageFile = value; }
        }

        private bool _canEdit = false;
        public bool CanEdit
        {
            get { return _canEdit; }
            set { _canEdit = value; }
        }
        private bool _withTrack;

        public bool WithTrack
        {
            get { return _withTrack; }
            set { _withTrack = value; }
        }

    }
}
