/*
 * Draws queried GPS tracks and live playback positions on a map control and keeps its vehicle
 * markers in step with several published events. For a track query, points accumulate in _allNodes
 * as they arrive, with an optional speed filter. On completion they are optionally sorted by time
 * and split into GPSTrack segments at large time gaps, and each segment is drawn with its alarm
 * markers. The first drawn segment places the track vehicle. Speed-profile clicks and track play
 * events move that same _vehicleForTrack, while video playback GPS moves a separate
 * _vehicleForPlayback. Clear resets all of this state, and it runs whenever a new query starts.
 */
using GISCore;
using GISCore.Overlay;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using WELTEVIA.Controls.Maps;
using WELTEVIA.Controls.TipBox;
using WELTEVIA.DataCore;
using WELTEVIA.DataCore.Events;
using WELTEVIA.DataCore.GPS;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.Events;
using WELTEVIA.Infrastructure.LocalParam;
using static WELTEVIA.Infrastructure.Runtime;
using WELTEVIA.Model;
using WELTEVIA.Playback.Events;
using VSBase;
using VSBase.Log;
using Vehicle = WELTEVIA.Model.Vehicle;

namespace WELTEVIA.Playback.Views
{
    /// <summary>
    /// 轨迹回放
    /// </summary>
    public partial class UCMapPnl : UserControl
    {
        /// <summary>
        /// One continuous segment of the queried track; the Finished handler splits _allNodes into
        /// these segments.
        /// </summary>
        private class GPSTrack
        {
            public GPSTrack()
            {
                // A fresh GUID per segment serves as the id under which UCMap.ShowTrack draws the
                // segment's polyline.
                TrackId = Guid.NewGuid().ToString();
                Nodes = new List<GPSData>();
            }

            public string TrackId { get; set; }

            public List<GPSData> Nodes { get; set; }
        }

        /// <summary>
        /// Time of the last accepted video-playback GPS update, used to throttle updates to one
        /// every 2 seconds; its default value lets the first update through.
        /// </summary>
        private DateTime _dtLastUpdateGPS;

        /// <summary>
        /// Segments from the last finished query; the alarm marker ids store indexes into this list
        /// and into each segment's Nodes, and Map_CommandFromMap resolves them.
        /// </summary>
        private List<GPSTrack> _tracks = new List<GPSTrack>();

        /// <summary>
        /// 当前轨迹回放显示的车辆
        /// </summary>
        private Vehicle _vehicleForTrack = null;

        /// <summary>
        /// 当前视频回放显示的车辆
        /// </summary>
        private Vehicle _vehicleForPlayback = null;

        /// <summary>
        /// Every point accepted during the current query, in arrival order until the Finished step
        /// sorts it.
        /// </summary>
        private List<GPSData> _allNodes = new List<GPSData>();

        /// <summary>
        /// Orange polyline traced while a track is being played; null when nothing is playing, so
        /// the next Playing event starts a new one.
        /// </summary>
        private PolylineMap _trackForPlaying = null;

        public UCMapPnl()
        {
            InitializeComponent();

            _ucMap = new UCMap(false);
            // Map commands are handled in Map_CommandFromMap, which resolves clicks on alarm
            // markers.
            _ucMap.Map.CommandFromMap += Map_CommandFromMap;

            // Track query results arrive as a Starting event, a stream of Transferring events with
            // one GPS point each, then a Finished event that builds and draws the segments.
            EventAggregator.GetEvent<TrackQueryDataCallbackEvent>().Subscribe(e =>
            {
                try
                {
                    if (e.EventType == TrackQueryCallbackEventType.Starting)
                    {
                        AppDispatcher.Invoke(() =>
                        {
                            // A new query wipes tracks, markers, vehicles and collected points so
                            // results from different queries never mix.
                            Clear();
                        });
                    }
                    else if (e.EventType == TrackQueryCallbackEventType.Transfering)
                    {
                        if (e.GPS == null)
                        {
                            return;
                        }

                        if (LocalParamManager.Config.GIS.TrackConfig.SpeedLimitEnable)
                        {
                            // The speed check compares against the last accepted point, so a
                            // rejected point does not become the reference for the next one.
                            if (_allNodes.Count > 0)
                            {
                                GPSData lastNode = _allNodes[_allNodes.Count - 1];

                                double distance = VSBase.Helper.GetDistance(lastNode.LatLng.Lat, lastNode.LatLng.Lng, e.GPS.LatLng.Lat, e.GPS.LatLng.Lng);

                                // Points with the same timestamp as the last accepted one are
                                // dropped, which also keeps the division below from using zero
                                // elapsed hours.
                                if (e.GPS.Time == lastNode.Time)
                                {
                                    return;
                                }

                                // Distance divided by elapsed hours and by 1000: for example 5000
                                // over 0.1 hours gives 50, and the point is dropped if that
                                // exceeds SpeedLimit. A point timestamped before the last one
                                // yields a negative value and so always passes.
                                if (((distance/ (e.GPS.Time - lastNode.Time).TotalHours / 1000.0)) > LocalParamManager.Config.GIS.TrackConfig.SpeedLimit)
                                {
                                    return;
                                }
                            }
                        }

                        _allNodes.Add(e.GPS);

                        // Only points that survive the filter are republished, so listeners see
                        // the same set that will be drawn.
                        EventAggregator.GetEvent<TrackQueryDataFilteredEvent>().Publish(new TrackQueryDataFilteredEventArg() { Node = e.GPS });
                    }
                    else if (e.EventType == TrackQueryCallbackEventType.Finished)
                    {
                        if (_allNodes.Count > 0)
                        {
                            //排序
                            if (LocalParamManager.Config.GIS.TrackConfig.TimeSortEnable)
                            {
                                // Ascending order by Time; equal times compare as 0, so their
                                // relative order is not fixed by List.Sort.
                                _allNodes.Sort((x, y) =>
                                {
                                    if (x.Time == y.Time)
                                    {
                                        return 0;
                                    }
                                    else
                                    {
                                        if (x.Time > y.Time)
                                        {
                                            return 1;
                                        }
                                        else
                                        {
                                            return -1;
                                        }
                                    }
                                });
                            }

                            // Seeds the first segment; every node below is appended to whichever
                            // segment is last in _tracks.
                            _tracks.Add(new GPSTrack());

                            if (LocalParamManager.Config.GIS.TrackConfig.TimeIntervalLimitEnable)
                            {
                                GPSData preNode = null;
                                foreach (var node in _allNodes)
                                {
                                    if (preNode != null)
                                    {
                                        // A gap of at least TimeIntervalLimit minutes starts a new
                                        // segment. With a limit of 30, points at 10:00, 10:05 and
                                        // 10:40 give the segments [10:00, 10:05] and [10:40].
                                        if ((node.Time - preNode.Time).TotalMinutes >= LocalParamManager.Config.GIS.TrackConfig.TimeIntervalLimit)
                                        {
                                            _tracks.Add(new GPSTrack());
                                        }
                                    }
                                    preNode = node;
                                    _tracks[_tracks.Count - 1].Nodes.Add(node);
                                }
                            }
                            else
                            {
                                // With splitting disabled the whole query becomes one segment.
                                _tracks[_tracks.Count - 1].Nodes.AddRange(_allNodes);
                            }

                            int trackIndex = 0;
                            bool vehicleCreated = false;
                            _ucMap.GPSDatas.Clear();
                            foreach (var track in _tracks)
                            {
                                var nodes = track.Nodes;
                                // Map calls run on the UI dispatcher, while the splitting above
                                // runs on whatever thread raised the event.
                                AppDispatcher.Invoke(() =>
                                {
                                    if (!_ucMap.ShowTrack(track.TrackId, "", nodes))
                                    {
                                        // If ShowTrack rejects a segment, its alarm markers are
                                        // skipped and vehicleCreated stays false, so the next
                                        // segment that draws places the vehicle.
                                        return;
                                    }

                                    //报警点标记
                                    if (LocalParamManager.Config.GIS.TrackConfig.AlarmPointVisible)
                                    {
                                        var alarmNodes = nodes.FindAll((n) => { return n.IsAlarm; });
                                        foreach (var n in alarmNodes)
                                        {
                                            // The marker id encodes the segment index and the
                                            // node's index within that segment; Map_CommandFromMap
                                            // splits on '_' to look the node up again.
                                            _ucMap.Map.AlarmMarkerAdd(string.Format("alarmNode_{0}_{1}", trackIndex, nodes.IndexOf(n).ToString()),
                                                new GISCore.LatLng() { Lat = n.LatLng.Lat, Lng = n.LatLng.Lng, CoordinateType = CoordinateTypes.Google },//默认按国测局坐标转换成百度坐标
                                                null);
                                        }
                                    }

                                    // The vehicle is placed only once per query, at the first node
                                    // of the first segment that drew.
                                    if (!vehicleCreated)
                                    {
                                        vehicleCreated = true;

                                        if (_vehicleForTrack == null)
                                        {
                                            _vehicleForTrack = CreateVisualVehicle(nodes[0]);
                                            _ucMap.AddVehicle(_vehicleForTrack);
                                        }
                                        else
                                        {
                                            _vehicleForTrack.Device.GPS.LatLng = new WELTEVIA.Model.LatLng()
                                            {
                                                Coor = WELTEVIA.Fenrolia.CoordinateTypes.Google,
                                                Lat = nodes[0].LatLng.Lat,
                                                Lng = nodes[0].LatLng.Lng
                                            };
                                            _vehicleForTrack.Device.GPS.Direction = nodes[0].Direction;
                                            _vehicleForTrack.Device.GPS.Speed = nodes[0].Speed;
                                            _vehicleForTrack.Device.GPS.Time = nodes[0].Time;
                                            _vehicleForTrack.Device.GPS.Address = nodes[0].Address;
                                            _vehicleForTrack.Device.GPS.Elevation = nodes[0].Elevation;
                                            _vehicleForTrack.Device.GPS.SatelliteNum = nodes[0].SatelliteNum;

                                            string txtSpeed = Infrastructure.Helper.ConvertSpeedToLocal(nodes[0].SpeedUnit, nodes[0].Speed, true);

                                            // The map label reads name / time / speed, with speed
                                            // converted to the local unit.
                                            _vehicleForTrack.GISLabel = string.Format("{0} / {1} / {2}", _vehicleForTrack.Name, nodes[0].Time, txtSpeed);
                                            _ucMap.UpdateVehicle(_vehicleForTrack);
                                        }
                                        _ucMap.Map.MapPanTo(new GISCore.LatLng()
                                        {
                                            CoordinateType = CoordinateTypes.Google,
                                            Lat = nodes[0].LatLng.Lat,
                                            Lng = nodes[0].LatLng.Lng,
                                        }, 0);
                                    }
                                });

                                trackIndex++;
                            }
                        }
                        else
                        {
                            // A finished query with no accepted points shows a no-record tip
                            // instead of drawing.
                            MessageTip.ShowTipCenter(this.GetLangText("msgNoRecord"));
                        }

                        // The working tip is closed whether or not anything was drawn.
                        MessageTip.CloseWorkingTip();
                    }
                }
                catch (Exception exp)
                {
                    Logger.Exp(exp);
                }
            });

            // Clicking a point on the speed profile moves the track vehicle to that point,
            // creating the vehicle if none exists yet, and pans the map there.
            EventAggregator.GetEvent<SpeedProfilePointClickEvent>().Subscribe(e =>
            {
                try
                {
                    if (_vehicleForTrack == null)
                    {
                        _vehicleForTrack = CreateVisualVehicle(e.GPS);
                        _ucMap.AddVehicle(_vehicleForTrack);
                    }
                    else
                    {
                        _vehicleForTrack.Device.GPS.LatLng = new WELTEVIA.Model.LatLng()
                        {
                            Coor = WELTEVIA.Fenrolia.CoordinateTypes.Google,
                            Lat = e.GPS.LatLng.Lat,
                            Lng = e.GPS.LatLng.Lng
                        };
                        _vehicleForTrack.Device.GPS.Direction = e.GPS.Direction;
                        _vehicleForTrack.Device.GPS.Speed = e.GPS.Speed;
                        _vehicleForTrack.Device.GPS.Time = e.GPS.Time;
                        _vehicleForTrack.Device.GPS.Address = e.GPS.Address;
                        _vehicleForTrack.Device.GPS.Elevation = e.GPS.Elevation;
                        _vehicleForTrack.Device.GPS.SatelliteNum = e.GPS.SatelliteNum;

                        string txtSpeed = Infrastructure.Helper.ConvertSpeedToLocal(e.GPS.SpeedUnit, e.GPS.Speed, true);

                        _vehicleForTrack.GISLabel = string.Format("{0} / {1} / {2}", _vehicleForTrack.Name, e.GPS.Time, txtSpeed);
                        _ucMap.UpdateVehicle(_vehicleForTrack);
                    }

                    _ucMap.Map.MapPanTo(new GISCore.LatLng()
                    {
                        CoordinateType = CoordinateTypes.Google,
                        Lat = e.GPS.LatLng.Lat,
                        Lng = e.GPS.LatLng.Lng,
                    }, 0);
                }
                catch (Exception exp)
                {
                    Logger.Exp(exp);
                }
            });

            // GPS reported during video playback drives a separate vehicle marker, so it does not
            // disturb the track vehicle.
            EventAggregator.GetEvent<PlaybackGPSCallbackEvent>().Subscribe(e =>
            {
                try
                {
                    if (e == null)
                    {
                        return;
                    }

                    // Updates arriving within 2 seconds of the last accepted one are ignored.
                    if ((DateTime.Now - _dtLastUpdateGPS).TotalSeconds < 2)
                    {
                        return;
                    }
                    _dtLastUpdateGPS = DateTime.Now;

                    if (_vehicleForPlayback == null)
                    {
                        // The first update creates the vehicle without checking for zero
                        // coordinates; only later updates skip them.
                        _vehicleForPlayback = CreateVisualVehicle(e.GPS);
                        _ucMap.AddVehicle(_vehicleForPlayback);
                        _ucMap.Map.MapSetZoom(80);
                    }
                    else
                    {
                        if (e.GPS.LatLng.Lat == 0 || e.GPS.LatLng.Lng == 0)
                        {
                            return;
                        }

                        // Here the whole GPS object is replaced, whereas the track vehicle
                        // handlers copy field by field into the existing GPS object.
                        _vehicleForPlayback.Device.GPS = e.GPS;
                        _ucMap.UpdateVehicle(_vehicleForPlayback);
                    }

                    _ucMap.CenterVehicle(_vehicleForPlayback);
                }
                catch (Exception exp)
                {
                    Logger.Exp(exp);
                }
            });

            // Track playback moves the track vehicle and grows the played polyline while the state
            // is Playing. On Stop it removes the polyline and sets the vehicle to the given point.
            EventAggregator.GetEvent<TrackPlayEvent>().Subscribe(e =>
            {
                try
                {
                    if (e == null)
                    {
                        return;
                    }

                    if (e.PlayState == TrackPlayState.Playing)
                    {
                        if (_trackForPlaying == null)
                        {
                            // The polyline is created on the first Playing event after a stop or
                            // jump and starts at that event's point.
                            _trackForPlaying = new PolylineMap();
                            _trackForPlaying.Color = "#f87c0e";
                            _trackForPlaying.Opacity = 100;
                            _trackForPlaying.Width = 5;
                            _trackForPlaying.GUID = Guid.NewGuid().ToString();
                            _trackForPlaying.Name = "";
                            _ucMap.Map.PolylineAdd(_trackForPlaying);
                            _ucMap.Map.PolylineAddPoint(_trackForPlaying.GUID, "0",
                                new GISCore.LatLng()
                                {
                                    CoordinateType = CoordinateTypes.Google,
                                    Lat = e.GPS.LatLng.Lat,
                                    Lng = e.GPS.LatLng.Lng,
                                });
                        }

                        if (_vehicleForTrack == null)
                        {
                            _vehicleForTrack = CreateVisualVehicle(e.GPS);
                            _ucMap.AddVehicle(_vehicleForTrack);
                        }
                        else
                        {
                            // Points with a zero latitude or longitude end the handler early, so
                            // the vehicle, polyline and pan all stay where they were.
                            if (e.GPS.LatLng.Lat == 0 || e.GPS.LatLng.Lng == 0)
                            {
                                return;
                            }

                            _vehicleForTrack.Device.GPS.LatLng = new WELTEVIA.Model.LatLng()
                            {
                                Coor = WELTEVIA.Fenrolia.CoordinateTypes.Google,
                                Lat = e.GPS.LatLng.Lat,
                                Lng = e.GPS.LatLng.Lng
                            };
                            _vehicleForTrack.Device.GPS.Direction = e.GPS.Direction;
                            _vehicleForTrack.Device.GPS.Speed = e.GPS.Speed;
                            _vehicleForTrack.Device.GPS.Time = e.GPS.Time;
                            _vehicleForTrack.Device.GPS.Address = e.GPS.Address;
                            _vehicleForTrack.Device.GPS.Elevation = e.GPS.Elevation;
                            _vehicleForTrack.Device.GPS.SatelliteNum = e.GPS.SatelliteNum;

                            string txtSpeed = Infrastructure.Helper.ConvertSpeedToLocal(e.GPS.SpeedUnit, e.GPS.Speed, true);

                            _vehicleForTrack.GISLabel = string.Format("{0} / {1} / {2}", _vehicleForTrack.Name, e.GPS.Time, txtSpeed);
                            _ucMap.UpdateVehicle(_vehicleForTrack);

                            // Each accepted playing point extends the polyline that was created
                            // when playback began.
                            _ucMap.Map.PolylineAddPoint(_trackForPlaying.GUID, "0",
                                new GISCore.LatLng()
                                {
                                    CoordinateType = CoordinateTypes.Google,
                                    Lat = e.GPS.LatLng.Lat,
                                    Lng = e.GPS.LatLng.Lng,
                                });
                        }

                        _ucMap.Map.MapPanTo(new GISCore.LatLng()
                        {
                            CoordinateType = CoordinateTypes.Google,
                            Lat = e.GPS.LatLng.Lat,
                            Lng = e.GPS.LatLng.Lng,
                        }, 0);
                    }
                    else if (e.PlayState == TrackPlayState.Stop)
                    {
                        if (_trackForPlaying != null)
                        {
                            // Stopping removes the played polyline, so the next Playing event
                            // starts a new one.
                            _ucMap.Map.PolylineRemove(_trackForPlaying.GUID);
                        }
                        _trackForPlaying = null;

                        if (_vehicleForTrack != null)
                        {
                            _vehicleForTrack.Device.GPS.LatLng = new WELTEVIA.Model.LatLng()
                            {
                                Coor = WELTEVIA.Fenrolia.CoordinateTypes.Google,
                                Lat = e.GPS.LatLng.Lat,
                                Lng = e.GPS.LatLng.Lng
                            };
                            _vehicleForTrack.Device.GPS.Direction = e.GPS.Direction;
                            _vehicleForTrack.Device.GPS.Speed = e.GPS.Speed;
                            _vehicleForTrack.Device.GPS.Time = e.GPS.Time;
                            _vehicleForTrack.Device.GPS.Address = e.GPS.Address;
                            _vehicleForTrack.Device.GPS.Elevation = e.GPS.Elevation;
                            _vehicleForTrack.Device.GPS.SatelliteNum = e.GPS.SatelliteNum;
                            _ucMap.UpdateVehicle(_vehicleForTrack);
                        }

                        _ucMap.Map.MapPanTo(new GISCore.LatLng()
                        {
                            CoordinateType = CoordinateTypes.Google,
                            Lat = e.GPS.LatLng.Lat,
                            Lng = e.GPS.LatLng.Lng,
                        }, 0);
                    }
                }
                catch (Exception exp)
                {
                    Logger.Exp(exp);
                }
            });

            EventAggregator.GetEvent<TrackPlayJumpEvent>().Subscribe(e =>
            {
                try
                {
                    // A jump discards the played polyline so that the line does not connect the
                    // old position to the new one; the next Playing event creates a fresh line.
                    if (_trackForPlaying != null)
                    {
                        _ucMap.Map.PolylineRemove(_trackForPlaying.GUID);
                        _trackForPlaying = null;
                    }
                }
                catch (Exception exp)
                {
                    Logger.Exp(exp);
                }
            });

            // The map control becomes this panel's entire content.
            Content = _ucMap;
        }

        private UCMap _ucMap;
        /// <summary>
        /// Gives other views in the assembly access to the map control.
        /// </summary>
        internal UCMap UCMap
        {
            get
            {
                return _ucMap;
            }
        }

        /// <summary>
        /// Handles commands raised from the map; only command 8 is acted on. For that command,
        /// Params[0] holds the marker id, and an alarm-node id such as "alarmNode_1_7" opens the
        /// info for node 7 of segment 1.
        /// </summary>
        private void Map_CommandFromMap(IMap sender, WebBrowserLib.ScriptEventArgs args)
        {
            try
            {
                switch (args.Command)
                {
                    case 8:
                        //AlarmNode
                        {
                            string nodeID = (args.Params as object[])[0].ToString();
                            if (nodeID.ToLower().Contains("alarmnode"))
                            {
                                // A malformed id makes int.Parse throw, and the catch below logs
                                // it.
                                int indexTrack = int.Parse(nodeID.Split('_')[1].ToString());
                                int indexNode = int.Parse(nodeID.Split('_')[2].ToString());
                                // The indexes are checked against the current _tracks, so markers
                                // left over from an earlier query cannot index past its segments.
                                if (indexTrack >= 0 && indexTrack < _tracks.Count)
                                {
                                    if (indexNode >= 0 && indexNode < _tracks[indexTrack].Nodes.Count)
                                    {
                                        GPSData node = _tracks[indexTrack].Nodes[indexNode];

                                        _ucMap.ShowGPSPointInfo(node, nodeID);
                                    }
                                }
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
            catch (Exception exp)
            {
                Logger.Exp(exp);
            }
        }

        /// <summary>
        /// 根据后台GPS返回对象，创建远程回放的可视车，参数gps需要先转换为VMP.Model.GPSData类型
        /// </summary>
        /// <param name="gps"></param>
        /// <returns></returns>
        private Vehicle CreateVisualVehicle(WELTEVIA.Model.GPSData gps)
        {
            try
            {
                // Looks up the registered vehicle whose device matches the point's DeviceID, then
                // builds a separate display vehicle from it.
                Vehicle vehicleSrc = DataEntry.Instance.GetModel<Vehicle>(v => v.Device.ID == gps.DeviceID);

                Vehicle vehicle = new Vehicle()
                {
                    ID = "pb" + vehicleSrc.ID,
                    Name = vehicleSrc.Name,
                    Device = new Device()
                    {
                        GPS = new WELTEVIA.Model.GPSData()
                        {
                            LatLng = new WELTEVIA.Model.LatLng()
                            {
                                Coor = WELTEVIA.Fenrolia.CoordinateTypes.Google,
                                Lat = gps.LatLng.Lat,
                                Lng = gps.LatLng.Lng
                            },
                            Direction = gps.Direction,
                            Speed = gps.Speed,
                            Time = gps.Time,
                            Address = gps.Address,
                            DeviceID = vehicleSrc.Device.ID,
                            Elevation = gps.Elevation,
                            SatelliteNum = gps.SatelliteNum
                        },
                        ID = vehicleSrc.Device.ID,
                        Name = vehicleSrc.Device.Name,
                        DeviceNo = vehicleSrc.Device.DeviceNo,
                        Icon = vehicleSrc.Device.Icon,
                        State = WELTEVIA.Fenrolia.DeviceStates.Online
                    }
                };

                return vehicle;
            }catch(Exception exp)
            {
                // Any failure while building is logged and the method returns null instead of a
                // vehicle.
                Logger.Exp(exp);
                return null;
            }
        }

        /// <summary>
        /// Resets the map and all query and vehicle state on the UI dispatcher. After this, the
        /// next Finished or playback event creates fresh vehicles, because both vehicle fields are
        /// null.
        /// </summary>
        public void Clear()
        {
            AppDispatcher.Invoke(() =>
            {
                _ucMap.Map.PolylineClear();
                _ucMap.ClearTrack();
                _ucMap.Map.AlarmMarkerClear();
                _tracks.Clear();
                _ucMap.ClearVehicles();
                _vehicleForTrack = null;
                _allNodes.Clear();
                _vehicleForPlayback = null;
            });
        }
    }
}
