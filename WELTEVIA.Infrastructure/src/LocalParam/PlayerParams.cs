/*
 * Serializable bindable bag of player settings: four OSD items, the player account list and the
 * playback hot keys. Every field starts with a fresh instance, so a new PlayerParams has non-null
 * members, though the setters accept null. Each setter raises change only when the reference
 * differs; edits inside an OSDItem, the hot key set or an account, and adds or removes on
 * Accounts, are not raised on this object.
 */
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using VSBase;


namespace WELTEVIA.Infrastructure.LocalParam
{
    [System.Serializable]
    public class PlayerParams : Prism.Mvvm.BindableBase
    {
        private OSDItem _osdCompanyInfo = new OSDItem();
        public OSDItem OSDCompanyInfo
        {
            get { return _osdCompanyInfo; }
            set { SetProperty(ref _osdCompanyInfo, value); }
        }

        private OSDItem _osdIOAlarmInfo = new OSDItem();
        public OSDItem OSDIOAlarmInfo
        {
            get { return _osdIOAlarmInfo; }
            set { SetProperty(ref _osdIOAlarmInfo, value); }
        }

        private OSDItem _osdACCAlarmInfo = new OSDItem();
        public OSDItem OSDACCAlarmInfo
        {
            get { return _osdACCAlarmInfo; }
            set { SetProperty(ref _osdACCAlarmInfo, value); }
        }

        private OSDItem _osdPlateNumber = new OSDItem();
        public OSDItem OSDPlateNumber
        {
            get { return _osdPlateNumber; }
            set { SetProperty(ref _osdPlateNumber, value); }
        }

        private ObservableCollection<PlayerAccountInfo> _accounts = new ObservableCollection<PlayerAccountInfo>();
        public ObservableCollection<PlayerAccountInfo> Accounts
        {
            get { return _accounts; }
            set { SetProperty(ref _accounts, value); }
        }

        private PlayHotKeys _hotKeys = new PlayHotKeys();
        public PlayHotKeys HotKeys
        {
            get { return _hotKeys; }
            set { SetProperty(ref _hotKeys, value); }
        }
    }
}
