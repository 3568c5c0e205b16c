/*
 * Base for the bindable device-parameter sections: its constructor subscribes to its own
 * PropertyChanged, so any notification a subclass raises sets Changed to true, and no code here
 * ever clears it.
 */
using Newtonsoft.Json;
using Prism.Mvvm;
using System.Xml.Serialization;

namespace WELTEVIA.Model.DevParam
{
    public abstract class ConfigItem : BindableBase, IConfig
    {
        [XmlIgnore]
        [JsonIgnore]
        public bool Changed { get; private set; }

        public abstract ConfigCatalog Catalog { get; }

        public virtual string XmlRootName
        {
            get { return ""; }
        }

        public ConfigItem()
        {
            this.PropertyChanged += ConfigItem_PropertyChanged;
        }

        void ConfigItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Changed = true;
        }
    }
}
