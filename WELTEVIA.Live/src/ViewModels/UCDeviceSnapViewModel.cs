/*
 * Handles device snapshot results published through DeviceSnapResultEvent. Each result's image
 * bytes are decoded, saved as a JPEG file in the configured snapshot folder, and wrapped in a
 * DeviceSnapMessage that is appended to Records on the UI dispatcher. If saving fails, the error
 * is logged and FileName stays null, but the message is still added. The message's Location is
 * filled in later by an asynchronous address lookup. Choosing a row through RecordSelected copies
 * its image into ImageSnap for the preview.
 */
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using WELTEVIA.DataCore.Events;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using VSBase;
using VSBase.Log;

namespace WELTEVIA.Live.ViewModels
{
    class UCDeviceSnapEventViewModel : BindableBase
    {
        public UCDeviceSnapEventViewModel()
        {
            // The subscription uses Prism's default thread option, so decoding and file writing
            // run on the publisher's thread; only the list update is dispatched.
            WELTEVIA.Infrastructure.Runtime.EventAggregator.GetEvent<DeviceSnapResultEvent>().Subscribe(e =>
            {
                try
                {
                    // Decoding happens before the save, so a decode failure reaches the outer
                    // catch and skips both the file and the record.
                    var img = VSBase.Helper.GetImageByBytes(e.ImageData,300);
                    string fileName = null;
                    try
                    {
                        // The path is the snapshot folder with trailing backslashes trimmed, then
                        // DVR name, channel name and a timestamp down to the second, as
                        // folder\DVR_Channel_yyyyMMddHHmmss.jpg; two snaps of one channel within
                        // the same second share a name, and FileMode.Create overwrites the first.
                        // A null Channel or DVR throws here, and the error is logged with fileName
                        // left null.
                        fileName = $"{LocalParamManager.Config.Video.SnapPath.TrimEnd('\\')}\\{e.Channel.DVR.Name}_{e.Channel.Name}_{DateTime.Now.ToString("yyyyMMddHHmmss")}.jpg";
                        // Whatever the variable name says, the encoder writes JPEG data, which
                        // matches the .jpg extension.
                        BitmapEncoder encoder_png = new JpegBitmapEncoder();
                        encoder_png.Frames.Add(BitmapFrame.Create(img));
                        var fs = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                        encoder_png.Save(fs);
                        fs.Close();
                    }
                    catch (Exception ex)
                    {
                        Logger.Exp(ex);
                        fileName = null;
                    }
                    // The message is created and added on the dispatcher because Records is bound
                    // to the view; the image is passed in as the argument but is used from the
                    // outer variable.
                    VSBase.AppDispatcher.Invoke<BitmapImage>((m) =>
                    {
                        var msg = new DeviceSnapMessage();
                        msg.ImageSnap = img;
                        // Time is the moment the message is built, not when the device took the
                        // picture, so it can differ from the timestamp in the file name.
                        msg.Time = DateTime.Now;
                        msg.FileName = fileName;
                        msg.Channel = e.Channel == null ? "" : e.Channel.Name;
                        if (e.Channel != null && e.Channel.DVR != null)
                        {
                            var v = e.Channel.DVR.Vehicle;
                            msg.Vehicle = v == null ? "" : v.Name;
                            // The lookup completes later; its callback writes the address into the
                            // message passed as state, and Location raises change notification, so
                            // the shown row updates when the address arrives.
                            Infrastructure.Helper.UpdateDeviceAddressAsync(e.Channel.DVR, (d, addr, dsm) =>
                            {
                                (dsm as DeviceSnapMessage).Location = addr;
                            }, msg);
                        }
                        Records.Add(msg);
                    }, img);
                }
                catch (Exception ex)
                {
                    
                    Logger.Exp(ex);
                }
            });
        }

        ObservableCollection<DeviceSnapMessage> _records = new ObservableCollection<DeviceSnapMessage>();
        public ObservableCollection<DeviceSnapMessage> Records
        {
            get { return _records; }
            set
            {
                _records = value;
                this.OnPropertyChanged("Records");
            }
        }

        /// <summary>
        /// Setting a selection also sets ImageSnap to that message's image, and clearing the
        /// selection clears the preview.
        /// </summary>
        DeviceSnapMessage _recordSelected;
        public DeviceSnapMessage RecordSelected
        {
            get { return _recordSelected; }
            set
            {
                _recordSelected = value;
                this.OnPropertyChanged("RecordSelected");
                this.ImageSnap = value == null ? null : value.ImageSnap;
            }
        }

        BitmapImage _imageSnap;
        public BitmapImage ImageSnap
        {
            get { return _imageSnap; }
            set
            {
                _imageSnap = value;
                this.OnPropertyChanged("ImageSnap");
            }
        }
    }

    /// <summary>
    /// Vehicle and Channel raise no change notification, so they are set before the message is
    /// added to Records; Location, FileName, Time and ImageSnap do notify.
    /// </summary>
    public class DeviceSnapMessage : BindableBase
    {
        DateTime _time;
        BitmapImage _imgSnap;
        string _vehicle;
        string _channel;
        string _location;
        string _fileName;


        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time { get { return _time; } set { _time = value; this.OnPropertyChanged("Time"); } }

        /// <summary>
        /// 图片
        /// </summary>
        public BitmapImage ImageSnap { get { return _imgSnap; } set { _imgSnap = value; this.OnPropertyChanged("ImageSnap"); } }

        /// <summary>
        /// 车辆
        /// </summary>
        public string Vehicle { get { return _vehicle; } set { _vehicle = value; } }

        /// <summary>
        /// 通道
        /// </summary>
        public string Channel { get { return _channel; } set { _channel = value; } }

        /// <summary>
        /// 位置
        /// </summary>
        public string Location { get { return _location; } set { _location = value; this.OnPropertyChanged("Location"); } }

        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get { return _fileName; } set { _fileName = value; this.OnPropertyChanged("FileName"); } }
    }
}
