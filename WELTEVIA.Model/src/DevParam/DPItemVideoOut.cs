/*
 * Holds the video output settings: output mode, channel layout, number of channels in the patrol
 * and patrol time. All are strings under the VIDEOOUT root element. Catalog maps to
 * ConfigCatalog.VideoOut.
 */
using Newtonsoft.Json;
using System.Xml.Serialization;
using Prism.Mvvm;

namespace WELTEVIA.Model.DevParam
{
    [XmlRoot("VIDEOOUT")]
    public class DPItemVideoOut:RootItem
    {
        private string _mode;
        private string _chn;
        private string _showNum;
        private string _loopTime;
        
        [XmlIgnore]
        [JsonIgnore]
        public override ConfigCatalog Catalog
        {
            get { return ConfigCatalog.VideoOut; }
        }
        [JsonIgnore]
        public override string XmlRootName
        {
            get { return "VIDEOOUT"; }
        }
        /// <summary>
        /// 输出模式
        /// 取值范围:00 -- 多屏模式，01 -- 单屏模式，02 -- 关闭模式
        /// </summary>
        public string mode
        {
            get { return _mode; }
            // Codes such as 00 and 01 are kept as text, so a leading zero stays as written and 1
            // and 01 are different strings.
            set { _mode = value; OnPropertyChanged("mode"); }
        }
        /// <summary>
        /// 通道复合模式
        /// 取值范围：01 -- 1画面本地预览模式，如果分屏数大于1，则所有的画面都预览此通道
        /// 04 -- 4画面本地预览模式
        /// 06 -- 6画面本地预览模式
        /// 09 -- 9画面本地预览模式
        /// 16 -- 16画面本地预览模式
        /// </summary>
        public string chn
        {
            get { return _chn; }
            set { _chn = value; OnPropertyChanged("chn"); }
        }
        /// <summary>
        /// 轮巡通道数
        /// 00 -- 1个画面轮询
        /// 01 -- 2个画面轮询
        /// </summary>
        public string ShowNum
        {
            get { return _showNum; }
            // ShowNum and LoopTime are PascalCase while mode and chn are lowercase. The serialized
            // names follow each property name exactly.
            set { _showNum = value; OnPropertyChanged("ShowNum"); }
        }
        /// <summary>
        /// 轮巡时间，单位为秒
        /// </summary>
        public string LoopTime
        {
            get { return _loopTime; }
            set { _loopTime = value; OnPropertyChanged("LoopTime"); }
        }
    }
}
