/*
 * Holds power settings under catalog entry Power and XML root POWER. These cover a switch and
 * delay, screen-off, power-on and power-off times, the AccPowerOffRecEnable and AccOffRecTime
 * recording values, a seven-entry weekly plan and timed reboot settings. Each weekly entry is a
 * bindable object with four time slots, so the full plan carries up to 7 × 4 = 28 time strings.
 * All values are text, and nothing here parses times or checks their order.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;
using WELTEVIA.Fenrolia;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("POWER")]
    public class DPItemPower : RootItem
    {
        private string _switch;
        private string _delay;

        private string _screenOffTime;
        private string _powerOnTime;
        private string _powerOfTime;
        private string _accPowerOffRecEnable;
        private DPItemPowerPlan _week0;
        private DPItemPowerPlan _week1;
        private DPItemPowerPlan _week2;
        private DPItemPowerPlan _week3;
        private DPItemPowerPlan _week4;
        private DPItemPowerPlan _week5;
        private DPItemPowerPlan _week6;

        private string _accOffRecTime;
        private string _timeRebootEn;
        private string _rebootTime;
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get
            {
                return ConfigCatalog.Power;
            }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get
            {
                return "POWER";
            }
        }

        /// <summary>
        /// switch is a C# keyword, so the property is named switchEx and the attributes map it back
        /// to switch in both XML and JSON. The change notice still uses switchEx, which is the name
        /// bindings must refer to.
        /// </summary>
        [XmlElement(ElementName = "switch")]
        [JsonProperty(PropertyName = "switch")]
        public string switchEx
        {
            get { return _switch; }
            set { _switch = value; OnPropertyChanged("switchEx"); }
        }

        public string delay
        {
            get { return _delay; }
            set { _delay = value; OnPropertyChanged("delay"); }
        }

        public string ScreenOffTime
        {
            get { return _screenOffTime; }
            set { _screenOffTime = value; OnPropertyChanged("ScreenOffTime"); }
        }

        public string PowerOnTime
        {
            get { return _powerOnTime; }
            set { _powerOnTime = value; OnPropertyChanged("PowerOnTime"); }
        }

        /// <summary>
        /// The property is PowerOffTime while its field is _powerOfTime. The stored element and key
        /// follow the property, so they read PowerOffTime.
        /// </summary>
        public string PowerOffTime
        {
            get { return _powerOfTime; }
            set { _powerOfTime = value; OnPropertyChanged("PowerOffTime"); }
        }

        public string AccPowerOffRecEnable
        {
            get { return _accPowerOffRecEnable; }
            set { _accPowerOffRecEnable = value; OnPropertyChanged("AccPowerOffRecEnable"); }
        }

        /// <summary>
        /// The weekly plan uses seven named slots, week0 to week6, instead of an array. Each slot
        /// starts null and is reached by name.
        /// </summary>
        public DPItemPowerPlan week0
        {
            get { return _week0; }
            set { _week0 = value; OnPropertyChanged("week0"); }
        }

        public DPItemPowerPlan week1
        {
            get { return _week1; }
            set { _week1 = value; OnPropertyChanged("week1"); }
        }

        public DPItemPowerPlan week2
        {
            get { return _week2; }
            set { _week2 = value; OnPropertyChanged("week2"); }
        }

        public DPItemPowerPlan week3
        {
            get { return _week3; }
            set { _week3 = value; OnPropertyChanged("week3"); }
        }

        public DPItemPowerPlan week4
        {
            get { return _week4; }
            set { _week4 = value; OnPropertyChanged("week4"); }
        }

        public DPItemPowerPlan week5
        {
            get { return _week5; }
            set { _week5 = value; OnPropertyChanged("week5"); }
        }

        public DPItemPowerPlan week6
        {
            get { return _week6; }
            set { _week6 = value; OnPropertyChanged("week6"); }
        }

        public string AccOffRecTime
        {
            get { return _accOffRecTime; }
            set { _accOffRecTime = value; OnPropertyChanged("AccOffRecTime"); }
        }

        public string TimeRebootEn
        {
            get { return _timeRebootEn; }
            set { _timeRebootEn = value; OnPropertyChanged("TimeRebootEn"); }
        }

        /// <summary>
        /// RebootTime and TimeRebootEn are separate text values, and nothing here makes one depend
        /// on the other.
        /// </summary>
        public string RebootTime
        {
            get { return _rebootTime; }
            set { _rebootTime = value; OnPropertyChanged("RebootTime"); }
        }
    }

    /// <summary>
    /// Holds four fixed time slots, time0 to time3, for one weekly entry. The format of these
    /// strings is not checked on assignment or load.
    /// </summary>
    public class DPItemPowerPlan : BindableBase
    {
        private string _time0;
        private string _time1;
        private string _time2;
        private string _time3;

        public string time0
        {
            get { return _time0; }
            set { _time0 = value; OnPropertyChanged("time0"); }
        }

        public string time1
        {
            get { return _time1; }
            set { _time1 = value; OnPropertyChanged("time1"); }
        }

        public string time2
        {
            get { return _time2; }
            set { _time2 = value; OnPropertyChanged("time2"); }
        }

        public string time3
        {
            get { return _time3; }
            set { _time3 = value; OnPropertyChanged("time3"); }
        }
    }
}
