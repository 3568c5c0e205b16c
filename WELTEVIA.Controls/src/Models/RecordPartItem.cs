/*
 * Bindable row for one recorded segment and its conversion state. Setting RecordInfo resolves the
 * owning Device and VideoChannel from DataEntry and builds a one-based channel label. The other
 * properties hold the time range, check state and conversion progress for the UI.
 */
using System;
using Prism.Mvvm;
using WELTEVIA.DataCore;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Model;

namespace WELTEVIA.Controls.Models
{
	public class RecordPartItem : BindableBase
	{
		public RecordPartItem()
		{
		}

		/// <summary>
		/// Starts at -1 until a handle is assigned.
		/// </summary>
		public int ConvertHandle { get; set; } = -1;

		private DateTime _beginTime;

		public DateTime BeginTime
		{
			get => _beginTime;
			// BeginTime and EndTime raise no change notification, so bound views do not refresh
			// when they change after binding.
			set => _beginTime = value;
		}

		private DateTime _endTime;

		public DateTime EndTime
		{
			get => _endTime;
			set => _endTime = value;
		}

		private bool? _isChecked = false;

		public bool? IsChecked
		{
			get => _isChecked;
			set
			{
				_isChecked = value;
				OnPropertyChanged("IsChecked");
			}
		}

		private RecordInfo _recordInfo;

		public RecordInfo RecordInfo
		{
			get => _recordInfo;
			set
			{
				_recordInfo = value;
				OnPropertyChanged("RecordInfo");
				// Null clears Device and CH but leaves CHInfo unchanged.
				if (value == null)
				{
					Device = null;
					CH = null;
				}
				else
				{
					// Device is looked up by DeviceNo and set first, because the channel lookup
					// below reads its Channels.
					Device = DataEntry.Instance.GetModel<Device>(d => d.DeviceNo == value.DeviceNo);
					if (Device != null)
					{
						// A channel number that is negative or not below the channel count gives a
						// null CH, not an exception.
						if (value.ChannelNum >= 0 && value.ChannelNum < Device.Channels.Count)
						{
							CH = Device.Channels[(int)value.ChannelNum];
						}
						else
						{
							CH = null;
						}
					}
					else
					{
						// For an unknown device a placeholder channel is built from the zero-based
						// number, so ChannelNum 0 is named "CH1".
						CH = new VideoChannel() { Number = value.ChannelNum, Name = "CH" + ((int)value.ChannelNum + 1).ToString() };
					}

					// CHInfo is filled even when CH is null; for example, ChannelNum 3 gives
					// "CH4".
					CHInfo = "CH" + ((int)value.ChannelNum + 1).ToString();
				}
			}
		}

		private string _RecordTime;

		public string RecordTime
		{
			get => _RecordTime;
			set
			{
				_RecordTime = value;
				OnPropertyChanged("RecordTime");
			}
		}

		private Device _device;

		public Device Device
		{
			get => _device;
			set
			{
				_device = value;
				OnPropertyChanged("Device");
			}
		}

		private VideoChannel _ch;

		public VideoChannel CH
		{
			get => _ch;
			set
			{
				_ch = value;
				OnPropertyChanged("CH");
			}
		}

		private string _chInfo;

		public string CHInfo
		{
			get => _chInfo;
			set
			{
				_chInfo = value;
				OnPropertyChanged("CHInfo");
			}
		}

		private double _convertProgress;

		public double ConvertProgress
		{
			get => _convertProgress;
			set
			{
				_convertProgress = value;
				OnPropertyChanged("ConvertProgress");
			}
		}

		private string _ProgressText;

		public string ProgressText
		{
			get => _ProgressText;
			set
			{
				_ProgressText = value;
				OnPropertyChanged("ProgressText");
			}
		}

		private string _fileNameConverted;

		public string FileNameConverted
		{
			get => _fileNameConverted;
			set
			{
				_fileNameConverted = value;
				OnPropertyChanged("FileNameConverted");
			}
		}
	}
}
