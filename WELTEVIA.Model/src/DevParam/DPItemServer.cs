/*
 * Models four server connection entries as a bindable section that serializes under the SERVER XML
 * root. DPItemServer holds the nullable slots server0 to server3 and identifies itself through a
 * fixed Catalog and root name. Each DPItemServerItem keeps an enable flag, a connection type, and
 * a main and a backup address, each with a port and a UDP port. All of these are raw strings, and
 * every setter raises its notification.
 */
using Prism.Mvvm;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    /// <summary>
    /// Must stay equal to the text XmlRootName returns below.
    /// </summary>
    [XmlRoot("SERVER")]
    public class DPItemServer : RootItem
    {
        private DPItemServerItem? _server0;
        private DPItemServerItem? _server1;
        private DPItemServerItem? _server2;
        private DPItemServerItem? _server3;

        /// <summary>
        /// Excluded from both serializers; always returns Server.
        /// </summary>
        [XmlIgnore][JsonIgnore]
        public override ConfigCatalog Catalog => ConfigCatalog.Server;
        [JsonIgnore]
        public override string XmlRootName => "SERVER";

        /// <summary>
        /// Slots start null, and assigning null is accepted and notified like any other value.
        /// </summary>
        public DPItemServerItem? server0
        {
            get => _server0;
            set { _server0 = value; OnPropertyChanged(nameof(server0)); }
        }
        public DPItemServerItem? server1
        {
            get => _server1;
            set { _server1 = value; OnPropertyChanged(nameof(server1)); }
        }
        public DPItemServerItem? server2
        {
            get => _server2;
            set { _server2 = value; OnPropertyChanged(nameof(server2)); }
        }
        public DPItemServerItem? server3
        {
            get => _server3;
            set { _server3 = value; OnPropertyChanged(nameof(server3)); }
        }
    }
    /// <summary>
    /// Values are not parsed, so an empty or non-numeric port is stored as given.
    /// </summary>
    public class DPItemServerItem : BindableBase
    {
        private string? _enable;
        private string? _conntype;
        private string? _mainip;
        private string? _mainport;
        private string? _mainudpport;
        /// <summary>
        /// The bak fields mirror the main fields one for one; nothing here copies between them or
        /// falls back from one to the other.
        /// </summary>
        private string? _bakip;
        private string? _bakport;
        private string? _bakudpport;
        public string? enable
        {
            get => _enable;
            set { _enable = value; OnPropertyChanged(nameof(enable)); }
        }
        public string? conntype
        {
            get => _conntype;
            set { _conntype = value; OnPropertyChanged(nameof(conntype)); }
        }
        public string? mainip
        {
            get => _mainip;
            set { _mainip = value; OnPropertyChanged(nameof(mainip)); }
        }
        public string? mainport
        {
            get => _mainport;
            set { _mainport = value; OnPropertyChanged(nameof(mainport)); }
        }
        public string? mainudpport
        {
            get => _mainudpport;
            set { _mainudpport = value; OnPropertyChanged(nameof(mainudpport)); }
        }
        public string? bakip
        {
            get => _bakip;
            set { _bakip = value; OnPropertyChanged(nameof(bakip)); }
        }
        public string? bakport
        {
            get => _bakport;
            set { _bakport = value; OnPropertyChanged(nameof(bakport)); }
        }
        public string? bakudpport
        {
            get => _bakudpport;
            set { _bakudpport = value; OnPropertyChanged(nameof(bakudpport)); }
        }
    }
}
