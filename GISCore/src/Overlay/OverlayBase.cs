/*
 * Base for overlays, with a GUID that the map methods send as the element id and a Name; both
 * default to an empty string, not null.
 */
namespace GISCore.Overlay
{
    public abstract class OverlayBase
    {
        private string _guid = "";

        public string GUID
        {
            get { return _guid; }
            set { _guid = value; }
        }

        private string _name = "";

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

    }
}
