using System.Windows;
using WebBrowserLib;

namespace GISCore
{
    /// <summary>
    /// 坐标系类型
    /// </summary>
    public enum CoordinateTypes
    {
        /// <summary>
        /// 不转换
        /// </summary>
        None,
        /// <summary>
        /// 代表GPS原生坐标系, 在国际标准坐标系。
        /// 在高德地图、百度地图中,GPS获取到的原始坐标
        /// </summary>
        WGS84,
        /// <summary>
        /// 谷歌地球国内偏离GPS坐标系
        /// </summary>
        Google,
        /// <summary>
        /// 必应
        /// 属于地图底图坐标系,
        /// web地图底层使用该坐标系来绘制地图,
        /// 国内使用该坐标系的地图:高德地图,搜搜地图
        /// </summary>
        Bing,
        /// <summary>
        /// 属于地图底图坐标系,
        /// web地图底层使用该坐标系来绘制地图
        /// 国内使用该坐标系的地图:百度地图
        /// </summary>
        Baidu
    }

    /// <summary>
    /// 元素状态
    /// </summary>
    public enum MapElementStates
    {
        /// <summary>
        /// 正常状态
        /// </summary>
        Normal,
        /// <summary>
        /// 不显示
        /// </summary>
        Hidden,
        /// <summary>
        /// 闪烁
        /// </summary>
        Flashing,
        /// <summary>
        /// 选中空白
        /// </summary>
        Selected,
        /// <summary>
        /// 取消选中
        /// </summary>
        UnSelected,
    }

    /// <summary>
    /// 地图操作模式
    /// </summary>
    public enum MapModes
    {
        /// <summary>
        /// 无操作
        /// </summary>
        None,
        /// <summary>
        /// 地图标记
        /// </summary>
        PlaceMarker,
        /// <summary>
        /// 绘制线
        /// </summary>
        DrawPolyline,
        /// <summary>
        /// 绘制多边形
        /// </summary>
        DrawPolygon,
        /// <summary>
        /// 绘制圆形
        /// </summary>
        DrawCircle,
        /// <summary>
        /// 绘制矩形
        /// </summary>
        DrawRect,
        /// <summary>
        /// 距离测量
        /// </summary>
        DistanceMeasure,
    }

    /// <summary>
    /// 地图提供器
    /// </summary>
    public enum MapProviders
    {
        /// <summary>
        /// 无
        /// </summary>
        NULL = -1,
        /// <summary>
        /// 谷歌地图
        /// </summary>
        Google = 3,
        /// <summary>
        /// 百度地图
        /// </summary>
        Baidu = 1,
        /// <summary>
        /// 微软地图
        /// </summary>
        Bing = 2,
        /// <summary>
        /// 开源地图 OpenStreetMap
        /// </summary>
        OSM = 4,
        /// <summary>
        ///  谷歌未授权地图
        /// </summary>
        GoogleUnauthorized = 5,
        /// <summary>
        /// Yandex 地图。The explicit numbers do not follow declaration order, so code that stores or
        /// exchanges providers must use the numeric values, not their position.
        /// </summary>
        Yandex = 6,
        Gaode = 7,
        Transit = 8
    }

    /// <summary>
    /// 地图类型
    /// </summary>
    public enum MapType
    {
        /// <summary>
        /// 路途
        /// </summary>
        Road,
        /// <summary>
        /// 卫星
        /// </summary>
        Satellite,
        /// <summary>
        /// 卫星路图
        /// </summary>
        SatelliteWithRoad
    }

    /// <summary>
    /// js响应相应逻辑
    /// </summary>
    public enum ScriptCommands
    {
        /// <summary>
        /// 无命令。The members after this one are numbered in declaration order starting at 1, so
        /// inserting or reordering members shifts every later value.
        /// </summary>
        None = 0,
        /// <summary>
        /// 页面加载完成
        /// </summary>
        OnPageLoaded,
        /// <summary>
        /// 地图加载完成
        /// </summary>
        OnMapLoaded,
        /// <summary>
        /// 地图点击 x, y, globalX, globalY
        /// </summary>
        OnMapClick,
        /// <summary>
        /// 地图右击  lng, lat, globalX,  globalY
        /// </summary>
        OnMapRClick,
        /// <summary>
        /// 地图鼠标移动  lng, lat, globalX,  globalY
        /// </summary>
        OnMapMouseMove,
        /// <summary>
        /// 地图渲染时需要的参数
        /// </summary>
        OnOrderFromMap,
        /// <summary>
        /// 退出绘画状态
        /// </summary>
        OnStopDraw,
        /// <summary>
        /// 标点点击时触发
        /// </summary>
        OnMarkerClick,
        /// <summary>
        /// 标点双击
        /// </summary>
        OnMarkerDblClick,
        /// <summary>
        /// 标点右击
        /// </summary>
        OnMarkerRightClick,
        /// <summary>
        /// 标点拖专完成的时候
        /// </summary>
        OnMarkerMarkerDragend,
        /// <summary>
        /// 圆形右击
        /// </summary>
        OnCircleRClick,
        /// <summary>
        /// 圆形半径改变
        /// </summary>
        OnCircleRadiusChanged,
        /// <summary>
        /// 圆形圆心改变
        /// </summary>
        OnCircleCenterChanged,
        /// <summary>
        /// 完成坐标转换
        /// </summary>
        OnConvertCompleted,
        /// <summary>
        /// 车辆处理控制动作   注：已弃用
        /// </summary>
        OnCarControl,
        /// <summary>
        /// 地图InfoWindow打开动作时触发
        /// </summary>
        OnInfoWindowOpened,
        /// <summary>
        /// 地图InfoWindow关闭动作时触发
        /// </summary>
        OnInfoWindowClosed,
        /// <summary>
        /// InfoBox播放事件;
        /// </summary>
        OnInfoBoxPlay,
        /// <summary>
        /// 保存电子围栏数据
        /// </summary>
        SaveFencePath,
        /// <summary>
        /// 选中车辆 (the Bing map sends it once it has loaded)
        /// </summary>
        SelectedVehicle,
        /// <summary>
        /// 可视区域变化结束 (the Bing map sends it once it has loaded)
        /// </summary>
        SelectedAreaChangeEnd
    }
}
