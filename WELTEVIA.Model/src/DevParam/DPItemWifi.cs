/*
 * Holds the Wi-Fi settings, each as a string under the WIFI root element: on/off, encryption
 * switch, authentication mode, cipher, purpose, DHCP, SSID, password, IP address, subnet mask and
 * gateway. Every setter stores the value and raises PropertyChanged with the property's name; for
 * EncSw this differs in case from its backing field _encsw. Catalog maps to ConfigCatalog.Wifi and
 * is kept out of XML and JSON.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("WIFI")]
    public class DPItemWifi : RootItem
    {
        /// <summary>
        /// All eleven fields are strings, so numeric codes such as 0 and 1 are neither parsed nor
        /// range-checked here.
        /// </summary>
        private string _isOpen;
        private string _encsw;
        private string _authMode;
        private string _encrypt;
        private string _purpose;
        private string _dhcp;
        private string _ssid;
        private string _pwd;
        private string _ipAddr;
        private string _subNet;
        private string _gateWay;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.Wifi; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            // Same text as the XmlRoot attribute. It has no setter, so XmlSerializer does not
            // write it.
            get { return "WIFI"; }
        }
        /// <summary>
        /// 是否开启Wi-Fi, - 0:不开启;1:开启
        /// </summary>
        public string isOpen
        {
            get { return _isOpen; }
            // The serialized element name follows the property name. Here it is isOpen in lower
            // camel case, while the later properties start with a capital.
            set { _isOpen = value; OnPropertyChanged("isOpen"); }
        }
        /// <summary>
        /// 是否开启加密 - 0:禁用1:开启Attribute
        /// </summary>
        public string EncSw
        {
            get { return _encsw; }
            set { _encsw = value; OnPropertyChanged("EncSw"); }
        }
        /// <summary>
        ///  身份验证 - 0:开放 1:共享 2:只启动WPA/WPA2 3:只启动PSK/WPA2 PSK
        /// </summary>
        public string AuthMode
        {
            get { return _authMode; }
            set { _authMode = value; OnPropertyChanged("AuthMode"); }
        }
        /// <summary>
        /// 数据加密方式 - 0:禁用 1:WEP 64位 2:WEP 128位 3:TKIP 4:ASE 5:TKIP/AES
        /// </summary>
        public string Encrypt
        {
            get { return _encrypt; }
            set { _encrypt = value; OnPropertyChanged("Encrypt"); }
        }
        /// <summary>
        /// 目的 - 0:接入点  1:点对点
        /// </summary>
        public string Purpose
        {
            get { return _purpose; }
            set { _purpose = value; OnPropertyChanged("Purpose"); }
        }
        /// <summary>
        /// DHCP - 0:禁用 1:启动
        /// </summary>
        public string Dhcp
        {
            get { return _dhcp; }
            // Dhcp and the three address fields below are set independently. Nothing here clears
            // or requires IpAddr, SubNet or GateWay when Dhcp changes.
            set { _dhcp = value; OnPropertyChanged("Dhcp"); }
        }
        /// <summary>
        /// SSID
        /// </summary>
        public string SSID
        {
            get { return _ssid; }
            set { _ssid = value; OnPropertyChanged("SSID"); }
        }
        /// <summary>
        /// PWD
        /// </summary>
        public string Pwd
        {
            get { return _pwd; }
            set { _pwd = value; OnPropertyChanged("Pwd"); }
        }
        /// <summary>
        /// IP 地址 - 0:无效 1:有效
        /// </summary>
        public string IpAddr
        {
            get { return _ipAddr; }
            set { _ipAddr = value; OnPropertyChanged("IpAddr"); }
        }
        /// <summary>
        /// 子网掩码 - 0:无效 1:有效
        /// </summary>
        public string SubNet
        {
            get { return _subNet; }
            set { _subNet = value; OnPropertyChanged("SubNet"); }
        }
        /// <summary>
        /// 默认网关 - 0:无效 1:有效
        /// </summary>
        public string GateWay
        {
            get { return _gateWay; }
            set { _gateWay = value; OnPropertyChanged("GateWay"); }
        }
    }
}
