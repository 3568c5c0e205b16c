/*
 * Plays a queried GPS track point by point on a background thread and lets the user pause, resume,
 * stop and pick a speed multiplier. OnPlay and OnStop change PlayState and then set a shared
 * AutoResetEvent; the worker wakes from its timed or blocking wait, reads PlayState, and
 * continues, pauses or breaks. Each step publishes a TrackPlayEvent with the current point. A
 * click on the speed profile reverse-geocodes that point into Location and, while playing, jumps
 * playback to it; choosing a query type other than Track stops playback.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.Fenrolia;
using WELTEVIA.Infrastructure;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Model;
using WELTEVIA.Playback.Events;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Playback.ViewModels
{
    /// <summary>
    /// Speed multiplier option: Multiple divides the one-second step interval, and Text is its
    /// label.
    /// </summary>
    public class MultipleClass
    {
        public int Multiple { get; set; }
        public string Text { get; set; }
    }
    class UCTrackProfileViewModel : BindableBase
    {
        private string _location;
        private TrackPlayState _playState;
        private string _playToolTip;
        private SpeedUnit speedUnit;
        private int _selectIndex;
        private ObservableCollection<MultipleClass> _items;
        private Thread thread;
        /// <summary>
        /// Shared wake-up signal between the command handlers and the playback worker; if it is set
        /// while no worker waits, it stays signaled and the next wait returns at once.
        /// </summary>
        private AutoResetEvent _playSignal = new AutoResetEvent(false);
        /// <summary>
        /// Index of the point being played, written by the worker and by speed-profile clicks; it
        /// is -1 before any playback.
        /// </summary>
        private int _indexPlaying = -1;
        private List<GPSData> _track = new List<GPSData>();
        public UCTrackProfileViewModel()
        {
            PlayCommand = new DelegateCommand(OnPlay);
            StopCommand = new DelegateCommand(OnStop);
            DownloadCommand = new DelegateCommand(OnDownload);
            PlayToolTip = this.GetLangText("strPlay");

            // The step interval is 1000 / Multiple milliseconds: x4 gives 250 ms per point, and
            // x32 gives 31 ms after integer division.
            Items = new ObservableCollection<MultipleClass>();
            Items.Add(new MultipleClass() { Multiple=1, Text="x1"});
            Items.Add(new MultipleClass() { Multiple = 2, Text = "x2" });
            Items.Add(new MultipleClass() { Multiple = 4, Text = "x4" });
            Items.Add(new MultipleClass() { Multiple = 8, Text = "x8" });
            Items.Add(new MultipleClass() { Multiple = 16, Text = "x16" });
            Items.Add(new MultipleClass() { Multiple = 32, Text = "x32" });

            Runtime.EventAggregator.GetEvent<SpeedProfilePointClickEvent>().Subscribe(e =>
            {
                try
                {
                    if (e == null || e.GPS == null)
                        return;
                    Task.Factory.StartNew(() =>
                    {
                        // Geocoding runs off the UI thread, and the address is posted back through
                        // the dispatcher because Location is bound.
                        string addr = Runtime.Map.ReverseGeocoding(new GISCore.LatLng { Lat = e.GPS.LatLng.Lat, Lng = e.GPS.LatLng.Lng, CoordinateType= GISCore.CoordinateTypes.Baidu });
                        AppDispatcher.BeginInvoke(() => { Location = addr; });
                    });
                    if (this.PlayState == TrackPlayState.Playing)
                    {
                        Runtime.EventAggregator.GetEvent<TrackPlayJumpEvent>().Publish(new TrackPlayJumpEventArgs { GPS = e.GPS });
                        //改变指示项
                        int n = _track.IndexOf(e.GPS);
                        // Worked example: clicking point 10 sets the index to 10; after the
                        // worker's current wait it increments to 11, so playback resumes right
                        // after the clicked point. A point not found in the current track leaves
                        // the position unchanged.
                        if (n != -1)
                            _indexPlaying = n;
                        
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            Runtime.EventAggregator.GetEvent<QueryTypeSelectedChangedEvent>().Subscribe(e => {
                if (e.QueryType != PlaybackQueryType.Track)
                    OnStop();
            });
        }
        public string Location
        {
            get
            {
                return _location;
            }

            set
            {
                _location = value;
                OnPropertyChanged("Location");
            }
        }

        public TrackPlayState PlayState
        {
            get { return _playState; }
            set { _playState = value; OnPropertyChanged("PlayState"); }
        }

        public string PlayToolTip
        {
            get { return _playToolTip; }
            set { _playToolTip = value; OnPropertyChanged("PlayToolTip"); }
        }

        public ICommand PlayCommand { get; private set; }
        public ICommand StopCommand { get; private set; }
        public ICommand DownloadCommand { get; private set; }
        public SpeedUnit SpeedUnit
        {
            get
            {
                return speedUnit;
            }

            set
            {
                speedUnit = value;
                OnPropertyChanged("SpeedUnit");
            }
        }
        public int SelectIndex
        {
            get { return _selectIndex; }
            set { _selectIndex = value;OnPropertyChanged("SelectIndex"); }
        }
        public ObservableCollection<MultipleClass> Items
        {
            get { return _items; }
            set { _items = value;OnPropertyChanged("Items"); }
        }

        void OnDownload()
        {
        }
        void OnPlay()
        {
            try
            {
                // An empty or null track shows a localized tip instead of starting a worker.
                if (_track == null || _track.Count==0)
                {
                    MessageTip.ShowTipCenter(this.GetLangText("msgDataInvalid"));
                    return;
                }
                if (this.PlayState == TrackPlayState.None || PlayState == TrackPlayState.Stop)//从开始播放
                {
                    PlayState = TrackPlayState.Playing;
                    PlayToolTip = this.GetLangText("strPause");
                    // Only this branch starts a new worker; resume and pause just wake the
                    // existing one.
                    PlayProc();
                }
                else if (PlayState == TrackPlayState.Pause)//从暂停到播放
                {
                    PlayState = TrackPlayState.Playing;
                    PlayToolTip = this.GetLangText("strPause");
                    // During a pause the worker is blocked in its untimed wait; this releases it
                    // with PlayState already set to Playing.
                    _playSignal.Set();
                }
                else if (PlayState == TrackPlayState.Playing)//从播放到暂停
                {
                    PlayState = TrackPlayState.Pause;
                    PlayToolTip = this.GetLangText("strPlay");
                    // Setting the signal cuts the current timed wait short, so the worker sees
                    // Pause at once instead of after the step interval.
                    _playSignal.Set();
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        void OnStop()
        {
            try
            {
                if (PlayState == TrackPlayState.Playing || PlayState == TrackPlayState.Pause)//播放和暂停都可以中输出
                {
                    PlayState = TrackPlayState.Stop;
                    PlayToolTip = this.GetLangText("strPlay");
                    // This wakes the worker from either wait, and it then reads Stop and leaves
                    // its loop; from None or Stop nothing happens.
                    _playSignal.Set();
                }
            }
            catch (Exception ex)
            {
                Logger.Exp(ex);
            }
        }
        void PlayProc()
        {
            // SelectIndex must point into Items. The interval is read from the selected multiplier
            // here and again only after a resume, so a speed change made while playing takes
            // effect after the next pause.
            int time = 1000 / Items[SelectIndex].Multiple;
            thread = new Thread(() =>
            {
                try
                {
                    if (_track == null || _track.Count == 0)
                    {
                        return;
                    }
                    // The loop keeps iterating the list captured here even if Track is replaced;
                    // it ends when it sees the Stop set by the setter.
                    var data = _track;
                    _indexPlaying = 0;
                    while (_indexPlaying < data.Count)
                    {
                        Runtime.EventAggregator.GetEvent<TrackPlayEvent>().Publish(new TrackPlayEventArgs
                        {
                            GPS = data[_indexPlaying],
                            PlayState = TrackPlayState.Playing
                        });
                        _playSignal.WaitOne(time);//超时或收到信号
                        if (this.PlayState == TrackPlayState.Pause)//收到暂停信号
                        {
                            // Pause is announced once, with a null point, before the worker
                            // blocks.
                            Runtime.EventAggregator.GetEvent<TrackPlayEvent>().Publish(new TrackPlayEventArgs
                            {
                                GPS = null,
                                PlayState = TrackPlayState.Pause
                            });
                            _playSignal.WaitOne();//阻塞直到收到继续播放信号
                            time = 1000 / Items[SelectIndex].Multiple;
                        }
                        if (this.PlayState == TrackPlayState.Stop)//收到结束信号
                            break;
                        _indexPlaying++;
                    }
                    // Whether the loop reaches the end or breaks on Stop, PlayState is reset on
                    // the UI thread, and then Stop is announced with the track's first point.
                    AppDispatcher.Invoke(() =>
                    {
                        this.PlayState = TrackPlayState.Stop;
                    });
                    Runtime.EventAggregator.GetEvent<TrackPlayEvent>().Publish(new TrackPlayEventArgs
                    {
                        GPS = data[0],
                        PlayState = TrackPlayState.Stop
                    });
                }
                catch (Exception ex)
                {
                    Logger.Exp(ex);
                }
            });
            // A background thread does not keep the process alive if the app closes mid-playback.
            thread.IsBackground = true;
            thread.Start();
        }

        public List<GPSData> Track
        {
            get
            {
                return _track;
            }

            set
            {
                _track = value;
                // Replacing the track stops any running playback: the state becomes Stop, and the
                // signal wakes the worker so it breaks out.
                PlayState = TrackPlayState.Stop;
                _playSignal.Set();
            }
        }
    }
}
