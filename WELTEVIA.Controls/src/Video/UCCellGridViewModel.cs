/*
 * View model for a grid of video cells. It holds the bindable state for the playback buttons, the
 * layout picker, the channel checkboxes and the hotkey tooltips. Every playback command forwards
 * straight to CellGrid, so the owner must assign CellGrid before any command runs; the handlers
 * call it without a null check. UpdateChannelList rebuilds the channel checkboxes, and toggling
 * any one of them refreshes the summary text and raises ChannelCheckedChanged. Tooltips join
 * localized text with the configured hotkey, and they are rebuilt whenever the hotkey
 * configuration raises PropertyChanged.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Model;
using WELTEVIA.Infrastructure;
using TimeBarVs;
using WELTEVIA.Fenrolia;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Controls.Video
{
    public class UCCellGridViewModel : BindableBase
    {
        private Device _currentDevice = null;
        private UCVideoCell _cellSelected = null;
        /// <summary>
        /// Grid that receives every playback command. The owning control sets it, and it stays null
        /// until then.
        /// </summary>
        internal UCCellGrid CellGrid { get; set; }
        private ObservableCollection<RecordInfo> _recordInfos = new ObservableCollection<RecordInfo>();
        private ObservableCollection<CellLayoutItem> _cellLayoutItems = new ObservableCollection<CellLayoutItem>();
        private CellLayoutItem _cellLayoutItemSelected;
        private string _dateTimeSelected;
        private Visibility _btnExportVisible = Visibility.Collapsed;
        private bool _btnExportChecked = false;
        private Visibility _PlaybackControlUIVisible = Visibility.Collapsed;
        private Visibility _btnAVIConvertVisible = Visibility.Collapsed;
        private Visibility _BtnDownloadVisible = Visibility.Visible;
        private Visibility _BtnDownloadGpsVisible = Visibility.Visible;
        private bool _btnDownloadChecked = false;
        private bool _btnDownloadGpsChecked = false;
        private bool _enblePlayButton = false;
        private bool _btnExportAVIChecked = false;
        private Visibility _btnWindowSplitVisible = Visibility.Visible;
        private Visibility _channelsListVisible = Visibility.Collapsed;
        private ObservableCollection<ChannelCheckItem> _channelItems = new ObservableCollection<ChannelCheckItem>();
        /// <summary>
        /// Raised once for each checkbox toggle in the channel list, with the zero-based channel
        /// index and its new checked state.
        /// </summary>
        internal event Action<int, bool> ChannelCheckedChanged;
        /// <summary>
        /// The setter calls OnPropertyChanged directly, so it notifies even when the value has not
        /// changed. The SetProperty-based properties below skip equal values.
        /// </summary>
        public Visibility PlaybackControlUIVisible
        {
            get { return _PlaybackControlUIVisible; }
            set
            {
                _PlaybackControlUIVisible = value;
                OnPropertyChanged("PlaybackControlUIVisible");
            }
        }
        public UCVideoCell CellSelected
        {
            get { return _cellSelected; }
            set { SetProperty(ref _cellSelected, value); }
        }
        public Device CurrentDevice
        {
            get { return _currentDevice; }
            set { SetProperty(ref _currentDevice, value); }
        }

        public ObservableCollection<RecordInfo> RecordInfos
        {
            get { return _recordInfos; }
            set { SetProperty(ref _recordInfos, value); }
        }
        public ObservableCollection<CellLayoutItem> CellLayoutItems
        {
            get { return _cellLayoutItems; }
            set { SetProperty(ref _cellLayoutItems, value); }
        }
        public CellLayoutItem CellLayoutItemSelected
        {
            get { return _cellLayoutItemSelected; }
            set { SetProperty(ref _cellLayoutItemSelected, value); }
        }

        public string RecordDateTimeSelected
        {
            get { return _dateTimeSelected; }
            set { SetProperty(ref _dateTimeSelected, value); }
        }

        public DelegateCommand PlayCommand { get; set; }
        public DelegateCommand StopPlayCommand { get; set; }
        public DelegateCommand FastForwardCommand { get; set; }
        public DelegateCommand SlowForwardCommand { get; set; }
        public DelegateCommand PlayIFrameCommand { get; set; }
        public DelegateCommand FrameBackCommand { get; set; }
        public DelegateCommand FrameForwardCommand { get; set; }
        public DelegateCommand PlayOneFrameForwardCommand { get; set; }
        public DelegateCommand PlayOneFrameBackCommand { get; set; }

        public Visibility BtnExportVisible
        {
            get { return _btnExportVisible; }
            set { SetProperty(ref _btnExportVisible, value); }
        }

        public bool BtnExportChecked
        {
            get { return _btnExportChecked; }
            set { SetProperty(ref _btnExportChecked, value); }
        }
        public Visibility BtnAVIConvertVisible
        {
            get { return _btnAVIConvertVisible; }
            set { SetProperty(ref _btnAVIConvertVisible, value); }
        }

        public Visibility BtnDownloadVisible
        {
            get { return _BtnDownloadVisible; }
            set { SetProperty(ref _BtnDownloadVisible, value); }
        }
        public Visibility BtnDownloadGpsVisible
        {
            get { return _BtnDownloadGpsVisible; }
            set { SetProperty(ref _BtnDownloadGpsVisible, value); }
        }

        public bool BtnDownloadChecked
        {
            get { return _btnDownloadChecked; }
            set { SetProperty(ref _btnDownloadChecked, value); }
        }
        public bool BtnDownloadGpsChecked
        {
            get { return _btnDownloadGpsChecked; }
            set { SetProperty(ref _btnDownloadGpsChecked, value); }
        }
        public bool EnblePlayButton
        {
            get { return _enblePlayButton; }
            set { SetProperty(ref _enblePlayButton, value); }
        }
        public bool BtnExportAVIChecked
        {
            get { return _btnExportAVIChecked; }
            set { SetProperty(ref _btnExportAVIChecked, value); }
        }
        public Visibility BtnWindowSplitVisible
        {
            get { return _btnWindowSplitVisible; }
            set { SetProperty(ref _btnWindowSplitVisible, value); }
        }
        public Visibility ChannelsListVisible
        {
            get { return _channelsListVisible; }
            set { SetProperty(ref _channelsListVisible, value); }
        }
        /// <summary>
        /// Plain auto-property with no change notification, so a binding will not see values set
        /// from code.
        /// </summary>
        public bool SyncMode { get; set; }

        public UCCellGridViewModel()
        {
            PlayCommand = new DelegateCommand(OnPlay);
            StopPlayCommand = new DelegateCommand(OnStopPlay);
            FastForwardCommand = new DelegateCommand(OnFastForward);
            SlowForwardCommand = new DelegateCommand(OnSlowForward);
            PlayIFrameCommand = new DelegateCommand(OnPlayIFrame);
            FrameBackCommand = new DelegateCommand(OnFrameBack);
            FrameForwardCommand = new DelegateCommand(OnFrameForward);
            PlayOneFrameForwardCommand = new DelegateCommand(OnPlayOneFrameForward);
            PlayOneFrameBackCommand = new DelegateCommand(OnPlayOneFrameBack);
            // ChannelItems is still empty here, so the summary starts as the localized
            // "strSelectChannel" prompt.
            UpdateChannelsText();
            // CellSelected is null during construction, so the play tooltip starts with the plain
            // play text.
            UpdateButtonToolTip();
            // Layout choices in ascending cell count: 1, 4, 6, 9, 16 and 36.
            // UpdateCellLayoutItemSelected can only select one of these exact counts.
            CellLayoutItems.Add(new CellLayoutItem() { CellsCount = 1, Icon = Application.Current.Resources["icon_videoWindow1"] });
            CellLayoutItems.Add(new CellLayoutItem() { CellsCount = 4, Icon = Application.Current.Resources["icon_videoWindow4"] });
            CellLayoutItems.Add(new CellLayoutItem() { CellsCount = 6, Icon = Application.Current.Resources["icon_videoWindow6"] });
            CellLayoutItems.Add(new CellLayoutItem() { CellsCount = 9, Icon = Application.Current.Resources["icon_videoWindow9"] });
            CellLayoutItems.Add(new CellLayoutItem() { CellsCount = 16, Icon = Application.Current.Resources["icon_videoWindow16"] });
            CellLayoutItems.Add(new CellLayoutItem() { CellsCount = 36, Icon = Application.Current.Resources["icon_videoWindow36"] });
            // Any property change on the hotkey configuration rebuilds all seven tooltips, not
            // only the one whose key changed.
            LocalParamManager.Config.Player.HotKeys.PropertyChanged += (s, e) =>
              {
                  UpdateButtonToolTip();
              };
        }

        private void OnPlay()
        {
            CellGrid.Play();
        }

        private void OnStopPlay()
        {
            CellGrid.Stop();
        }
        private void OnFastForward()
        {
            CellGrid.FastPlay();
        }
        private void OnSlowForward()
        {
            CellGrid.SlowPlay();
        }

        private void OnFrameForward()
        {
            CellGrid.StepForward();
        }
        private void OnFrameBack()
        {
            CellGrid.StepBack();
        }
        private void OnPlayIFrame()
        {
            CellGrid.IFramePlay();
        }
        /// <summary>
        /// The forward and backward single-frame commands differ only in the first argument (true
        /// or false). Both pass false as the second argument.
        /// </summary>
        private void OnPlayOneFrameForward()
        {
            CellGrid.PlayOneFrame(true, false);
        }
        private void OnPlayOneFrameBack()
        {
            CellGrid.PlayOneFrame(false, false);
        }

        public ObservableCollection<ChannelCheckItem> ChannelItems
        {
            get { return _channelItems; }
            set { SetProperty(ref _channelItems, value); }
        }

        private string _frameForwardToolTip;
        public string FrameForwardToolTip
        {
            get { return _frameForwardToolTip; }
            set { SetProperty(ref _frameForwardToolTip, value); }
        }
        private string _frameBackToolTip;
        public string FrameBackToolTip
        {
            get { return _frameBackToolTip; }
            set { SetProperty(ref _frameBackToolTip, value); }
        }
        private string _playToolTip;
        public string PlayToolTip
        {
            get { return _playToolTip; }
            set { SetProperty(ref _playToolTip, value); }
        }
        private string _stopToolTip;
        public string StopToolTip
        {
            get { return _stopToolTip; }
            set { SetProperty(ref _stopToolTip, value); }
        }
        private string _fastForwardToolTip;
        public string FastForwardToolTip
        {
            get { return _fastForwardToolTip; }
            set { SetProperty(ref _fastForwardToolTip, value); }
        }
        private string _slowForwardToolTip;
        public string SlowForwardToolTip
        {
            get { return _slowForwardToolTip; }
            set { SetProperty(ref _slowForwardToolTip, value); }
        }
        private string _exportToolTip;
        public string ExportToolTip
        {
            get { return _exportToolTip; }
            set { SetProperty(ref _exportToolTip, value); }
        }

        private string _channelsDescSelected;
        /// <summary>
        /// Like PlaybackControlUIVisible, this setter notifies on every assignment.
        /// </summary>
        public string ChannelsDescSelected
        {
            get { return _channelsDescSelected; }
            set
            {
                _channelsDescSelected = value;
                OnPropertyChanged("ChannelsDescSelected");
            }
        }

        /// <summary>
        /// Builds a slash-separated list of the checked channels, numbered from 1. For example, if
        /// the checked indexes are 0 and 2, the loop yields "1/3/" and the trim leaves "1/3". An
        /// IsChecked of null counts as unchecked.
        /// </summary>
        private void UpdateChannelsText()
        {
            string desc = "";
            foreach (var c in ChannelItems)
            {
                if (c.IsChecked.HasValue && c.IsChecked.Value)
                {
                    desc += (c.Index + 1).ToString() + "/";
                }
            }
            // Removes the trailing slash that the loop adds after the last number.
            desc = desc.TrimEnd(new char[] { '/' });
            // If no channel is checked or the list is empty, the localized prompt is shown instead
            // of a blank.
            if (string.IsNullOrWhiteSpace(desc))
            {
                desc = this.GetLangText("strSelectChannel");
            }
            ChannelsDescSelected = desc;
        }
        /// <summary>
        /// Runs through AppDispatcher.Invoke because ChannelItems is bound to the UI. The method
        /// replaces the whole list with chCount items, all checked. A chCount of zero or less
        /// leaves the list empty, and the summary then shows the prompt.
        /// </summary>
        internal void UpdateChannelList(int chCount)
        {
            AppDispatcher.Invoke(() =>
            {
                ChannelItems.Clear();
                for (int i = 0; i < chCount; i++)
                {
                    var s = new ChannelCheckItem();
                    s.Index = i;
                    s.Name = (i + 1).ToString();
                    // IsChecked is set before the handler is attached, so this initial true does
                    // not fire ChannelCheckedChanged or a text update for each item.
                    s.IsChecked = true;
                    s.PropertyChanged += (sender, e) =>
                    {
                        // Only IsChecked changes matter. Changes to other properties are ignored.
                        if (e.PropertyName == "IsChecked")
                        {
                            UpdateChannelsText();
                            ChannelCheckedChanged?.Invoke((sender as ChannelCheckItem).Index, (sender as ChannelCheckItem).IsChecked.Value);
                        }
                    };
                    ChannelItems.Add(s);
                }
                // One summary update after the list is built. For chCount 3 the result is "1/2/3".
                UpdateChannelsText();
            });
        }

        /// <summary>
        /// Exceptions are logged rather than thrown, so a failure cannot escape the constructor or
        /// the hotkey handler. Tooltips assigned before the failing line keep their new text, and
        /// later ones keep their old text.
        /// </summary>
        private void UpdateButtonToolTip()
        {
            try
            {
                FastForwardToolTip = GetToolTip(LocalParamManager.Config.Player.HotKeys.FastForward, "strPlayFastForward");
                SlowForwardToolTip = GetToolTip(LocalParamManager.Config.Player.HotKeys.SlowForward, "strPlaySlowForward");
                FrameForwardToolTip = GetToolTip(LocalParamManager.Config.Player.HotKeys.FrameForward, "strFrameForward");
                FrameBackToolTip = GetToolTip(LocalParamManager.Config.Player.HotKeys.FrameBack, "strFrameBack");
                // The play text depends on the play status of CellSelected at the moment this
                // runs. This class recomputes it only at construction and when the hotkeys change.
                PlayToolTip = GetToolTip(LocalParamManager.Config.Player.HotKeys.Play, GetPlayTipText());
                StopToolTip = GetToolTip(LocalParamManager.Config.Player.HotKeys.Stop, "strStop");
                ExportToolTip = GetToolTip(LocalParamManager.Config.Player.HotKeys.ExportSelect, "msgSelectVideoOnTimeline");
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        /// <summary>
        /// Selects the layout whose cell count matches exactly. A count that is not offered, such
        /// as 8, sets the selection to null.
        /// </summary>
        internal void UpdateCellLayoutItemSelected(int currentWinCount)
        {
            var d = CellLayoutItems.FirstOrDefault(c => c.CellsCount == currentWinCount);
            CellLayoutItemSelected = d;
        }
        /// <summary>
        /// Maps the selected cell's play state to the play button's text: Playing gives pause;
        /// fast, slow, frame-back and I-frame-back give normal speed; everything else, including no
        /// selection, gives play.
        /// </summary>
        private string GetPlayTipText()
        {
            if (CellSelected == null)
                return this.GetLangText("strPlay");
            switch (CellSelected.ViewModel.PlayStatus)
            {
                case PlayStatus.IFrameForward:
                    return this.GetLangText("strPlay");
                case PlayStatus.Stop:
                    return this.GetLangText("strPlay");
                case PlayStatus.Playing:
                    return this.GetLangText("strPause");
                case PlayStatus.FastForward:
                case PlayStatus.SlowForward:
                case PlayStatus.FrameBack:
                case PlayStatus.IFrameBack:
                    return this.GetLangText("strPlayNormalSpeed");
                default:
                    return this.GetLangText("strPlay");
            }
        }
        /// <summary>
        /// Appends the hotkey in parentheses to the localized text, for example "text
        /// (Ctrl+Shift+F5)". Modifiers always appear in the order Ctrl, Shift, Alt. A null hotKey
        /// returns the text unchanged.
        /// </summary>
        private string GetToolTip(HotKey hotKey, string langKey)
        {
            var str = this.GetLangText(langKey);
            if (hotKey != null)
            {
                string modKey = "";
                if ((hotKey.ModifierKey & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    modKey = "Ctrl";
                }
                if ((hotKey.ModifierKey & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    // The plus sign is added only when a modifier is already present, so a lone
                    // Shift gives "Shift", not "+Shift".
                    modKey += string.IsNullOrWhiteSpace(modKey) ? "Shift" : "+Shift";
                }
                if ((hotKey.ModifierKey & ModifierKeys.Alt) == ModifierKeys.Alt)
                {
                    modKey += string.IsNullOrWhiteSpace(modKey) ? "Alt" : "+Alt";
                }
                // Two cases are handled here. With no modifiers, the raw key name is appended,
                // e.g. "(F5)", and Key.None appends nothing. With modifiers but Key.None, nothing
                // is appended and the modifiers are dropped.
                if (string.IsNullOrWhiteSpace(modKey) || hotKey.Key == System.Windows.Input.Key.None)
                {
                    // Digit keys are not converted on this path, so an unmodified D3 appears as
                    // "(D3)".
                    str = hotKey.Key == Key.None ? str : str + $" ({hotKey.Key.ToString()})";
                }
                else
                {
                    var key = hotKey.Key.ToString();
                    // Turns the top-row and numpad digit keys into their digit by subtracting from
                    // the D0 and NumPad0 enum values. Those values are consecutive, so Ctrl with
                    // Key.D3 shows as "Ctrl+3".
                    if (hotKey.Key >= Key.D0 && hotKey.Key <= Key.D9)
                    {
                        key = ((int)(hotKey.Key - Key.D0)).ToString();
                    }
                    else if (hotKey.Key >= Key.NumPad0 && hotKey.Key <= Key.NumPad9)
                    {
                        key = ((int)(hotKey.Key - Key.NumPad0)).ToString();
                    }
                    str = str + $" ({modKey}+{key})";
                }
            }
            return str;
        }
    }
    /// <summary>
    /// One checkbox in the channel list. Only IsChecked raises change notifications; Name and Index
    /// are fixed when UpdateChannelList creates the item.
    /// </summary>
    public class ChannelCheckItem : BindableBase
    {
        public string Name { get; set; }
        private bool? _isChecked = false;
        public bool? IsChecked
        {
            get { return _isChecked; }
            set { SetProperty(ref _isChecked, value); }
        }
        public int Index { get; set; }
    }
    /// <summary>
    /// One layout choice: a cell count and the resource used as its icon. It has no change
    /// notification, so its values are meant to stay fixed after creation.
    /// </summary>
    public class CellLayoutItem
    {
        public Object Icon { get; set; }
        public int CellsCount { get; set; }
    }
}
