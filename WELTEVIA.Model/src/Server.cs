/*
 * Bindable server entry, reported as ModelType Server through BaseModel. It holds an address, a
 * port and a server type, each notifying on assignment, plus a NodeGuid set without notification.
 * No validation is done, so any port number, including zero or negative, is stored.
 */
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model
{
    public class Server : BaseModel
    {
        private string _addr;
        private int _port;
        private ServerType _serType;

        public override ModelTypes ModelType => ModelTypes.Server;

        public string Addr
        {
            get { return _addr; }
            set
            {
                _addr = value;
                OnPropertyChanged("Addr");
            }
        }

        public int Port
        {
            get { return _port; }
            set
            {
                _port = value;
                OnPropertyChanged("Port");
            }
        }

        public ServerType SerType
        {
            get { return _serType; }
            set
            {
                _serType = value;
                OnPropertyChanged("SerType");
            }
        }

        public string NodeGuid { get; set; }
    }
}
