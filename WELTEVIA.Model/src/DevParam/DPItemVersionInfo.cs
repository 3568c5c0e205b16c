/*
 * Holds the version strings for the boot, kernel, rootfs, app and logo segments, the MCU and the
 * hardware, serialized under the VERSIONINFO root element. Each property stores text as given and
 * raises its own change notification, so a view bound to one field updates without touching the
 * others. Catalog maps to ConfigCatalog.VersionInfo and is kept out of XML and JSON.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("VERSIONINFO")]
    public class DPItemVersionInfo : RootItem
    {
        private string _boot;
        private string _kernel;
        private string _rootfs;
        private string _app;
        private string _logo;
        private string _mcu;
        private string _hardware;

        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.VersionInfo; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            // Same text as the XmlRoot attribute. With no setter, XmlSerializer skips this
            // property, and JsonIgnore skips it for JSON.
            get { return "VERSIONINFO"; }
        }
        /// <summary>
        /// Boot段的版本号
        /// </summary>
        public string boot
        {
            get { return _boot; }
            // Element and JSON names come from the property names, so renaming a property such as
            // boot changes the name that is read and written.
            set { _boot = value; OnPropertyChanged("boot"); }
        }
        /// <summary>
        /// Kernel段的版本号
        /// </summary>
        public string kernel
        {
            get { return _kernel; }
            set { _kernel = value; OnPropertyChanged("kernel"); }
        }
        /// <summary>
        /// Rootfs段的版本号
        /// </summary>
        public string rootfs
        {
            get { return _rootfs; }
            set { _rootfs = value; OnPropertyChanged("rootfs"); }
        }
        /// <summary>
        /// APP段的版本号
        /// </summary>
        public string app
        {
            get { return _app; }
            set { _app = value; OnPropertyChanged("app"); }
        }
        /// <summary>
        /// Logo段的版本号
        /// </summary>
        public string logo
        {
            get { return _logo; }
            set { _logo = value;OnPropertyChanged("logo"); }
        }
        /// <summary>
        /// MCU版本号
        /// </summary>
        public string mcu
        {
            get { return _mcu; }
            set { _mcu = value; OnPropertyChanged("mcu"); }
        }
        /// <summary>
        /// 硬件版本号
        /// </summary>
        public string hardware
        {
            get { return _hardware; }
            set { _hardware = value; OnPropertyChanged("hardware"); }
        }
    }
}
