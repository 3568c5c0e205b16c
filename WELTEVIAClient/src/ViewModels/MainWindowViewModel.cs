/*
 * Builds the main window's alarm state from events on the Prism event aggregator. A title-message
 * event shows or hides the message panel, and each alarm event goes through OnAlarm. OnAlarm can
 * open a talkback prompt, queue alarm sounds, and add a Linkage entry with a colour to the bound
 * Linkages list. Each Linkage carries two commands: one reopens the alarm-linkage view for its
 * event and the other opens the evidence window. Changes to the list and the counter are
 * marshalled onto the UI dispatcher, and CommandClearLinkage resets both together.
 */
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Prism.Regions;
using System.IO;
using Prism.Events;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Infrastructure;
using WELTEVIA.Model;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Infrastructure.Services;
using Prism.Commands;
using System.Windows.Input;
using WELTEVIA.Fenrolia;
using WELTEVIA.Alarm.Views;
using WELTEVIA.Playback.Views;
using System.Timers;
using WELTEVIA.Alarm.ViewModels;
using WELTEVIA.Controls;
using Microsoft.Practices.ServiceLocation;
using WELTEVIA.Controls.Base;
using WELTEVIA.Infrastructure.Events;
using VSBase;

namespace WELTEVIAClient.ViewModels
{
    /// <summary>
    /// Exported through MEF so the shell can import it, and built through the importing constructor
    /// with the event aggregator.
    /// </summary>
    [Export]
    /// <summary>
    /// 主窗口
    /// </summary>
    public class MainWindowViewModel : BindableBase
    {
        /// <summary>
        /// Holds the event shown in the title message panel, or null while the panel is hidden.
        /// </summary>
        private AppTitleMessageEventArg _appTitleMessage;
        public AppTitleMessageEventArg AppTitleMessage
        {
            get => _appTitleMessage;
            set
            {
                _appTitleMessage = value;
                this.OnPropertyChanged("AppTitleMessage");
            }
        }

        /// <summary>
        /// Alarm colour table, keyed by event type number as a string; it is loaded on the first
        /// alarm and then reused.
        /// </summary>
        public Dictionary<string, string> alarmColorConfig;
        /// <summary>
        /// Open talkback prompts keyed by device name, so that one device never has two prompts
        /// open at once.
        /// </summary>
        private Dictionary<string, WELTEVIA.Controls.Bussiness.UCTalk> _talks = new Dictionary<string, WELTEVIA.Controls.Bussiness.UCTalk>();

        [ImportingConstructor]
        public MainWindowViewModel(IEventAggregator eg)
        {
            if (eg != null)
            {
                // Runs on the UI thread because it sets bound properties; a visible message slides
                // the panel to 0, and a hidden one moves it back to -34 and drops the message.
                eg.GetEvent<ShowAppTitleMessageEvent>().Subscribe((e) =>
                {
                    try
                    {
                        GlobalMessagePanelPosY = e.Visible ? 0 : -34;
                        MessageVisible = e.Visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
                        AppTitleMessage = e.Visible ? e : null;
                    }
                    catch (Exception ex)
                    {
                        Log.Logger.Exp(ex);
                    }
                }, ThreadOption.UIThread);
            }
            if (eg != null)
            {
                // Subscribed without a thread option, so OnAlarm runs on the publisher's thread
                // and has to marshal all UI work itself.
                eg.GetEvent<AlarmEvent>().Subscribe(OnAlarm);
            }
            // Clears the list and resets the counter together, so the badge never shows a count
            // for entries that are gone.
            CommandClearLinkage = new DelegateCommand(() =>
            {
                Linkages.Clear();
                LinkageCount = "0";
            });
        }

        public ICommand CommandClearLinkage { get; private set; }

        /// <summary>
        /// Starts at the hidden offset, matching the collapsed visibility below.
        /// </summary>
        private double _globalMessagePanelPosY = -34;
        private System.Windows.Visibility _MessageVisible = System.Windows.Visibility.Collapsed;

        public double GlobalMessagePanelPosY
        {
            get => _globalMessagePanelPosY;
            set
            {
                _globalMessagePanelPosY = value;
                OnPropertyChanged("GlobalMessagePanelPosY");
            }
        }
        public System.Windows.Visibility MessageVisible
        {
            get => _MessageVisible;
            set
            {
                _MessageVisible = value;
                OnPropertyChanged("MessageVisible");
            }
        }

        private ObservableCollection<Linkage> _linkages = new ObservableCollection<Linkage>();
        public ObservableCollection<Linkage> Linkages
        {
            get => _linkages;
            set
            {
                _linkages = value;
                OnPropertyChanged("Linkages");
            }
        }
        
        private string _linkageCount = "0";
        /// <summary>
        /// Text for the count badge rather than a number, so it can read "99+".
        /// </summary>
        public string LinkageCount
        {
            get => _linkageCount;
            set
            {
                _linkageCount = value;
                OnPropertyChanged("LinkageCount");
            }
        }



        #region 事件

        //报警联动显示
        private void OnAlarm(AlarmEventArgs args)
        {
            try
            {
                EventInfo obj = args.Info;
                // Device looked up by number in the shared data service; it may be null, and it is
                // what the talkback accept handler publishes.
                var dev = DataEntry.Instance.DataService.Devices.Find(d => d.DeviceNo == obj.Device.DeviceNo);
                //对讲请求
                if (obj.EventType == EventType.DeviceTalkbackRequest && obj.Num == "17")
                {
                    // The prompt is built on the UI dispatcher and not awaited, so the rest of
                    // OnAlarm goes on at once, even when it returns early below.
                    AppDispatcher.BeginInvoke(new Action(() =>
                    {
                        var t = new WELTEVIA.Controls.Bussiness.UCTalk(args.Info.Device.Name + "  " + "".GetLangText("strTalk"));
                        // The control is created before this check, and a second request from a
                        // device that already has a prompt open is dropped.
                        if (_talks.ContainsKey(args.Info.Device.Name))
                            return;
                        _talks.Add(args.Info.Device.Name, t);
                        var wx = new WindowEx();
                        t.Accept += () =>
                        {
                            WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<TalkEvent>().Publish(new TalkEventtArgs() { Device = dev });
                            wx.Close();
                            // Removes the entry as soon as the user answers, so a new request from
                            // the same device can open a prompt even before ShowDialog returns.
                            if (_talks.ContainsKey(args.Info.Device.Name))
                                _talks.Remove(args.Info.Device.Name);
                        };
                        t.Refuse += () =>
                        {
                            wx.Close();
                            if (_talks.ContainsKey(args.Info.Device.Name))
                                _talks.Remove(args.Info.Device.Name);
                        };
                        wx.Width = 300;
                        wx.Height = 200;
                        wx.Content = t;
                        wx.ShowDialog();
                        // The entry is removed only if it still points to this prompt, so a newer
                        // prompt for the same device keeps its entry.
                        if (_talks.ContainsKey(args.Info.Device.Name) && _talks[args.Info.Device.Name] == t)
                            _talks.Remove(args.Info.Device.Name);
                    }));
                }


                // Alarms that neither lock the map nor open video channels make no sound and no
                // linkage entry.
                if (obj.LockMap == false && string.IsNullOrWhiteSpace(obj.OpenVideoChs))
                {
                     return;
                }
                //报警声音放入队列
                if (obj.OpenSound)
                {
                    if (!string.IsNullOrWhiteSpace(args.Info.Device.voiceFilePath))
                    {
                        // The device's relative path has its slashes turned into backslashes and
                        // is added straight after "Resources\MP3"; for example "/alarm/a.mp3"
                        // becomes "Resources\MP3\alarm\a.mp3". A missing file is skipped without a
                        // message.
                        var mp3File = AppDomain.CurrentDomain.BaseDirectory+ @"Resources\MP3" +string.Join("\\",args.Info.Device.voiceFilePath.Split('/'));
                        if (System.IO.File.Exists(mp3File))
                            DataEntry.Instance.CustomAlarmPlayConcurrentQueue.Enqueue(mp3File);
                    }
                    // Custom sounds are keyed by event type minus 1000, so type 1005 looks up key
                    // 5. When there is no such key, the default file is queued, even if a device
                    // sound was already queued above.
                    if (DataEntry.Instance.CustomAlarm?.Keys.Contains((int)args.Info.EventType - 1000) == true)
                    {                        
                            var mp3File = AppDomain.CurrentDomain.BaseDirectory + @"Resources\MP3"+string.Join("\\", DataEntry.Instance.CustomAlarm[(int)args.Info.EventType - 1000].Split('/'));
                        if (System.IO.File.Exists(mp3File))
                            DataEntry.Instance.CustomAlarmPlayConcurrentQueue.Enqueue(mp3File);                        
                    }
                    else
                    {
                        DataEntry.Instance.CustomAlarmPlayConcurrentQueue.Enqueue(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "MP3", "147.mp3"));
                    }
                }
                
                string Text = "";
                //带通道的报警消息显示方式
                if (obj.EventType == EventType.Custom || obj.EventType == EventType.Disk1NotExist || obj.EventType == EventType.DiskSpaceLow
                    || obj.EventType == EventType.Custom    || obj.EventType == EventType.H_IOAlarm
                    || obj.EventType == EventType.VideoMotion      ||  obj.EventType == EventType.VideoLost)
                {
                    // These event types show their channel, for example "Motion[CH3]".
                    Text = string.Format("{0}[CH{1}]", Localization.GetEventTypeString(obj.EventType, args.Info.Device), obj.Channel);
                }
                else if (obj.EventType == EventType.GSensor)
                {
                    // The G-sensor flags are listed with commas and the last comma is cut off;
                    // with AccX and Collision set, the text reads "...[X,Collision]".
                    var evt = obj as EventInfoGSensor;
                    string s = "";
                    if (evt.AccX)
                        s += Localization.GetLanguageText("strGensorX") + ",";
                    if (evt.AccY)
                        s += Localization.GetLanguageText("strGensorY") + ",";
                    if (evt.AccZ)
                        s += Localization.GetLanguageText("strGensorZ") + ",";
                    if (evt.RolloverSide)
                        s += Localization.GetLanguageText("strRolloverSide") + ",";
                    if (evt.Collision)
                        s += Localization.GetLanguageText("strCollision") + ",";
                    s = s.TrimEnd(',');
                    Text = Localization.GetEventTypeString(obj.EventType, args.Info.Device) + "[" + s + "]";
                }
                else
                {
                    Text = Localization.GetEventTypeString(obj.EventType, args.Info.Device);
                }

                var temp = DataEntry.Instance.DataService.Devices.Find((d) => d.DeviceNo == obj.Device.DeviceNo);

                if (alarmColorConfig == null)
                {
                    alarmColorConfig = DataEntry.Instance.GetAlarmColorConfig();
                }
                // Types above 1000 map to a colour key by subtracting 1000; any other type uses
                // key 4.
                int alarmInt = (int)obj.EventType > 1000 ? (int)obj.EventType - 1000:4;


                // Linkages is bound to the view, so the add and the counter update both run on the
                // UI dispatcher.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The colour comes from the entry for alarmInt, falls back to the "0" entry
                    // when that key is absent, and uses a fixed string when no table was loaded.
                    Linkages.Add(new Linkage()
                    {
                        Message = obj.Device.Name + " [" + Text + "]",
                        DateTime = obj.EventTime.ToString(),
                        Device = temp,
                        Color = alarmColorConfig == null ? "#55555" : alarmColorConfig.ContainsKey(alarmInt.ToString()) ? alarmColorConfig[alarmInt.ToString()] : alarmColorConfig[0.ToString()],
                        EventInfo = obj
                    });
                    // For example, 100 entries show "99+" and 42 show "42".
                    LinkageCount = Linkages.Count() > 99 ? "99+" : Linkages.Count().ToString();
                }));                
            }
            catch (Exception e)
            {
                Log.Logger.Exp(e);
            }
        }
        #endregion
    }

    /// <summary>
    /// One row in the alarm linkage list. It holds the event, its device, display text and colour,
    /// plus commands that open views for that event.
    /// </summary>
    public class Linkage
    {
        public Linkage()
        {
            // Closes any open window that shows an alarm-linkage view, so that only one stays
            // open. It then shows a new one through UCFlow.OpenDialog, passing the event and
            // device as navigation parameters.
            AlarmCommand = new DelegateCommand(() =>
            {
                var param = new NavigationParameters();
                param.Add("EventInfo", this.EventInfo);
                param.Add("DVR", this.Device);
                foreach (var win in System.Windows.Application.Current.Windows)
                {
                    if (win is System.Windows.Window wind)
                        if (wind.Content is UCAlarmLinkage)
                            wind.Close();
                }
                WELTEVIA.Controls.Bussiness.UCFlow.OpenDialog(Device, () =>
                {
                    // Non-modal and sized by hand; events that lock the map get a wider window
                    // (1160 instead of 700) for the extra content.
                    WindowService.Show("UCAlarmLinkage", new WindowArgs()
                    {
                        IsModal = false,
                        Title = Device?.Name,
                        Width = EventInfo?.LockMap == true ? 1160 : 700,
                        Height = 700,
                        SizeToContent = System.Windows.SizeToContent.Manual,
                    }, param);
                }, null);

            });
            // Opens a modal evidence window for this event's device and ID, and blocks until the
            // window is closed.
            EvidenceCommand = new DelegateCommand(() =>
            {
                var win = new WELTEVIA.Controls.Base.WindowEx()
                {
                    Width = 1250,
                    Height = 680,
                    Title = this.GetLangText("strEvidence"),
                    Content = new WELTEVIA.DeviceParam.Views.Shell(Device.DeviceNo, "-evidence", "all", EventInfo.ID),
                };
                win.ShowDialog();

            });
        }
        public EventInfo EventInfo { get; set; }
        public WELTEVIA.Model.Device Device { get; set; }
        public string Message { get; set; }
        public string DateTime { get; set; }
        public ICommand AlarmCommand { get; private set; }
        public string Color { get; set; }
        public ICommand EvidenceCommand { get; private set; }
    }

}
