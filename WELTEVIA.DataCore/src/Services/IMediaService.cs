using System;
using System.Threading.Tasks;
using WELTEVIA.DataCore.Media;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using VSBase;

namespace WELTEVIA.DataCore.Services
{
	/// <summary>
	///     媒体服务器， 抽象接口
	/// </summary>
	public interface IMediaService
	{
		/// <summary>
		///     插件品牌， （多个插件，UI层根据品牌类型加载对应插件）
		/// </summary>
		DeviceBrands PluginBrand { get; }

		/// <summary>
		///     插件版本
		/// </summary>
		DeviceVersions PluginVersion { get; }

		/// <summary>
		///     视频解码回调事件
		/// </summary>
		event VideoDecodingCallback VideoDecoding;

		/// <summary>
		/// 录像拨放进度事件处理
		/// </summary>
		event RecordVideoPlayCallback RecordVideoPlay;
		/// <summary>
		/// 本地媒体服务
		/// </summary>
		FilePlayer.IPlayer FilePlayer { get; }

		/// <summary>
		///     初始化
		/// </summary>
		ErrorCodes Init();

		/// <summary>
		///     反初始化
		/// </summary>
		ErrorCodes UnInit();

		/// <summary>
		///     停止播放
		/// </summary>
		/// <param name="playHandle"></param>
		/// <param name="pm"></param>
		/// <returns></returns>
		ErrorCodes StopPlay(int playHandle, PlayMode pm);

		/// <summary>
		///     开启播放
		/// </summary>
		/// <param name="playHandle"></param>
		/// <param name="cam"></param>
		/// <param name="ctrlHandle">播放窗体句柄</param>
		/// <param name="streamType"></param>
		/// <returns></returns>
		ErrorCodes StartLiveVideo(out int playHandle, Model.VideoChannel cam, IntPtr ctrlHandle,BitStreamTypes streamType = BitStreamTypes.Sub);

		/// <summary>
		///     开始录制
		/// </summary>
		/// <param name="cam"></param>
		/// <param name="sessionID"></param>
		/// <param name="path"></param>
		/// <param name="isEnable"></param>
		/// <returns></returns>
		ErrorCodes RecordWhileBroadcasting(Model.VideoChannel cam, string sessionID, string path, bool isEnable = true);

		/// <summary>
		///     开启播放
		/// </summary>
		/// <param name="playHandle"></param>
		/// <param name="cam"></param>
		/// <param name="streamMode"></param>
		/// <param name="streamType"></param>
		/// <param name="ctrlHandle">播放窗体句柄</param>
		/// <returns></returns>
		ErrorCodes StartLiveVideo(out int playHandle, Model.VideoChannel cam, IntPtr ctrlHandle, VideoStreamMode streamMode,
			BitStreamTypes streamType = BitStreamTypes.Sub);

		/// <summary>
		///     播视频声音
		/// </summary>
		/// <param name="realHandle"></param>
		/// <param name="open"></param>
		/// <returns></returns>
		ErrorCodes LiveSoundControl(int realHandle, bool open);

		/// <summary>
		///     视频流改成流畅
		/// </summary>
		/// <param name="realHandle"></param>
		/// <param name="mode"></param>
		ErrorCodes SetLiveStreamMode(int realHandle, VideoStreamMode mode);

		/// <summary>
		/// 开启本地录像
		/// </summary>
		/// <param name="playHandle"></param>
		/// <param name="path">要保存到的位置，可以为空</param>
		/// <param name="realPath">返回实际保存到的位置</param>
		/// <returns></returns>
		ErrorCodes StartLocalRecord(int playHandle, string path,out string realPath);

		/// <summary>
		/// 关闭本地录像
		/// </summary>
		/// <param name="playHandle"></param>
		/// <returns></returns>
		ErrorCodes StopLocalRecord(int playHandle);

		/// <summary>
		///     录像查询
		/// </summary>
		/// <param name="handle"> </param>
		/// <param name="dev"></param>
		/// <param name="channels"></param>
		/// <param name="begin"></param>
		/// <param name="end"></param>
		/// <param name="location"></param>
		/// <param name="recordType"></param>
		/// <param name="alarmType"></param>
		/// <param name="qt"> </param>
		/// <param name="callback">查询回调函数</param>
		/// <returns></returns>
		ErrorCodes MediaQuery(out int handle, Model.Device dev, System.Collections.Generic.List<Model.VideoChannel> channels, DateTime begin, DateTime end,
			ResourceLocation location, RecordType recordType, EventType alarmType, PlaybackQueryType qt, RecordQueryCallback callback);

		/// <summary>
		///     取消录像查询 异步的方式
		/// </summary>
		/// <param name="handle"></param>
		/// <returns></returns>
		ErrorCodes RecordQueryCancel(int handle);

		/// <summary>
		///     按文件方式播放录像
		/// </summary>
		/// <returns></returns>
		ErrorCodes StartPlaybackByFile(out int playHandle, RecordInfo file, DateTime begin, DateTime end, IntPtr ctrlHandle);

		/// <summary>
		///     按文件方式播放录像
		/// </summary>
		/// <returns></returns>
		ErrorCodes StartPlaybackByFile(out int playHandle, string chs, string deviceNo, DateTime begin, DateTime end, IntPtr[] ctrlHandle, bool isAsyncPlay);

		/// <summary>
		///     按事件方式播放录像
		/// </summary>
		/// <returns></returns>
		ErrorCodes StartPlaybackByTime(out int playhandle, Model.Device dev, Model.VideoChannel channel, DateTime begin, DateTime end, ResourceLocation location, IntPtr ctrlHandle);

		/// <summary>
		///     加载本地录像查询
		/// </summary>
		/// <param name="path"></param>
		/// <param name="callback"></param>
		/// <returns></returns>
		ErrorCodes SearchDirectory(string path, Action<RecordInfo, bool> callback, RecordType recordType = RecordType.All);

		/// <summary>
		///     播放本地录像
		/// </summary>
		/// <param name="playHandle"></param>
		/// <param name="playBegin">开始播放的时间偏移量（播放【file】将会从 File开始时间+ playBegin 开始播放）</param>
		/// <param name="file"></param>
		/// <returns></returns>
		ErrorCodes PlayLocalFile(out int playHandle, RecordInfo file, DateTime playBegin, IntPtr ctrlHandle);
        /// <summary>
        /// 播放本地录像，异步的
        /// </summary>
        /// <param name="file"></param>
        /// <param name="playBegin"></param>
        /// <returns></returns>
        Task<Tuple<ErrorCodes , int>> PlayLocalFileAsync(RecordInfo file, DateTime playBegin, IntPtr ctrlHandle);

		/// <summary>
		///     播放多个本地录像文件
		/// </summary>
		/// <param name="playHandle"></param>
		/// <param name="playBegin"></param>
		/// <param name="files"></param>
		/// <returns></returns>
		ErrorCodes PlayLocalFiles(out int playHandle, System.Collections.Generic.List<RecordInfo> files, DateTime playBegin, System.Collections.Generic.List<IntPtr> ctrlHandle);

		/// <summary>
		///     转码视频文件
		/// </summary>
		/// <returns></returns>
		ErrorCodes ConvertRecord(out int handle, RecordInfo recordFile, FileExtensions extension, string storeFile);


		/// <summary>
		///     控制播放
		/// </summary>
		/// <param name="playHandle"></param>
		/// <param name="vs"> </param>
		/// <param name="cmd"></param>
		/// <param name="paramOut">播放进度，或者当前时间，或者其它状态值</param>
		/// <param name="paramIn">跳转时间，或者跳转进度</param>
		/// <param name="argEx"></param>
		/// <returns></returns>
		ErrorCodes PlayControl(int playHandle, PlayMode vs, PlayControlCmd cmd, out int paramOut, int paramIn = -1, object argEx = null);

		/// <summary>
		///     下载多个录像文件
		/// </summary>
		/// <returns></returns>
		ErrorCodes DownloadRecordFile(out int downloadHandle, RecordInfo recordInfo, DateTime? begin, DateTime? end, string storeFileName, out string realStoreFileName);

		/// <summary>
		///     下载GPS文件
		/// </summary>
		/// <returns></returns>
		ErrorCodes DownloadRecordGps(out int downloadHandle, Model.Device device, DateTime? begin, DateTime? end, string storeFileName, out string realStoreFileName);

		/// <summary>
		///     下载文件，可能是图片或者视频或者GPS等等
		/// </summary>
		/// <returns></returns>
		ErrorCodes DownloadFile(out int downloadHandle, RecordInfo info, string storeFileName, out string realStoreFileName);

		/// <summary>
		///     停止下载录像
		/// </summary>
		ErrorCodes StopDownloadRecordFile(int downloadHandle);

		/// <summary>
		///     获取下载进度
		/// </summary>
		/// <param name="Progress"></param>
		/// <param name="downloadHandle"></param>
		/// <returns></returns>
		ErrorCodes GetDownloadProgress(out int Progress, int downloadHandle);

		/// <summary>
		///     视频抓拍
		/// </summary>
		/// <param name="playHandle"></param>
		/// <param name="vs">播放方式，实景还是回放</param>
		/// <param name="storeFile">要保存到哪里</param>
		/// <param name="snapFile">实际保存到哪里</param>
		/// <returns></returns>
		ErrorCodes Snap(int playHandle, PlayMode vs, string storeFile, out string snapFile);


		/// <summary>
		///     视频抓拍
		/// </summary>
		/// <param name="camera"></param>
		/// <param name="userParam"></param>
		/// <returns></returns>
		ErrorCodes SnapDevice(Model.VideoChannel camera, object userParam);

		/// <summary>
		///     球机控制
		/// </summary>
		/// <param name="realHandle"></param>
		/// <param name="cmd"></param>
		/// <param name="speed"></param>
		/// <param name="preset"></param>
		/// <param name="channel"></param>
		/// <param name="dev"></param>
		/// <returns></returns>
		ErrorCodes PTZControl(int realHandle, PTZCommand cmd, string speed, string preset, string channel, Model.Device dev);

		/// <summary>
		///     监听
		/// </summary>
		/// <param name="listenHandle"></param>
		/// <param name="camera"></param>
		/// <returns></returns>
		ErrorCodes StartAudioListen(out int listenHandle, Model.VideoChannel camera);

		/// <summary>
		///     停止监听
		/// </summary>
		/// <param name="listenHandle"></param>
		/// <returns></returns>
		ErrorCodes StopAudioListen(int listenHandle);

		/// <summary>
		///     获取视频流量
		/// </summary>
		/// <returns></returns>
		ErrorCodes GetVideoFlowRate(out int flowRate, int realHandle);

		/// <summary>
		///     订阅
		/// </summary>
		/// <param name="talkHandle"></param>
		/// <param name="camera"></param>
		/// <returns></returns>
		ErrorCodes StartTalkback(out int talkHandle, Model.VideoChannel camera);

		/// <summary>
		///     停止通话
		/// </summary>
		/// <param name="talkHandle"></param>
		/// <returns></returns>
		ErrorCodes StopTalkback(int talkHandle);

		/// <summary>
		///     广播
		/// </summary>
		/// <param name="broHandle"></param>
		/// <param name="devs"></param>
		/// <returns></returns>
		ErrorCodes StartBroadcast(out int broHandle, System.Collections.Generic.List<Model.Device> devs);

		/// <summary>
		///     停止广播
		/// </summary>
		/// <param name="broHandle"></param>
		/// <returns></returns>
		ErrorCodes StopBroadcast(int broHandle);
	}

	/// <summary>
	/// Metadata that describes a media or data plugin without creating it, so the UI can pick the
	/// plugin that matches a device brand and version. With the Managed Extensibility Framework,
	/// metadata views are matched to export metadata by property name, so renaming a member here
	/// stops existing plugins from being found.
	/// </summary>
	public interface IServerProviderMetadata
	{

		/// <summary>
		/// Brand the exported plugin serves. It should agree with that plugin's PluginBrand,
		/// otherwise the plugin picked by this value differs from what it reports once it is
		/// created.
		/// </summary>
		DeviceBrands Provider { get; }

		/// <summary>
		/// Version the exported plugin serves. It should agree with that plugin's PluginVersion for
		/// the same reason: selection uses this value, while the running plugin reports its own.
		/// </summary>
		DeviceVersions Version { get; }
	}



	/// <summary>
	///     服务心跳接口
	/// </summary>
	public interface IHeartBeat
	{
		/// <summary>
		///     开始心跳
		/// </summary>
		void StartHeartBeat();

		/// <summary>
		///     结束心跳
		/// </summary>
		void StopHeartBeat();
	}
}
