/*
 * Puts the program's map interface on top of the Bing Maps WPF control. It keeps vehicle markers,
 * alarm nodes, event sources and polylines in collections keyed by their IDs, and draws them on
 * map layers. Most mutating methods check their state on the calling thread and then queue the UI
 * work through AppDispatcher.BeginInvoke, so changes take effect later, in call order. Each
 * incoming coordinate goes through AdjustLngLat before it is placed. Clicks become CommandFromMap
 * events carrying ScriptCommands codes. A separate group of handlers lets the user draw and edit a
 * fence shape, and reverse geocoding calls the REST Locations service, falling back to the base
 * implementation.
 */
using GISCore;
using GISCore.Controls;
using GISCore.Overlay;
using Microsoft.Maps.MapControl.WPF;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Xml;
using Microsoft.Maps.MapControl.WPF.Core;
using System.Windows.Shapes;
using Location = Microsoft.Maps.MapControl.WPF.Location;
using VSBase;
using Log = VSBase.Log;

namespace GISCore.Map
{
	/// <summary>
	/// Besides the overridden map operations, this class exposes ViewChangedEnd and internal marker
	/// hooks to other GISCore code. Its state is not locked, so it relies on the UI thread for
	/// every collection change made inside dispatcher callbacks.
	/// </summary>
	public class Bing : IMap
	{
		/// <summary>
		/// These four bounds form the box that AdjustLngLat tests. A point with longitude 97 to 122
		/// and latitude 17.7 to 43, edges included, is transformed; any other point passes through
		/// unchanged.
		/// </summary>
		private const double minLongitude = 97;
		private const double maxLongitude = 122;
		private const double minLatitude = 17.7;
		private const double maxLatitude = 43;

		/// <summary>
		/// ReverseGeocoding compares this value with "zh-CN", and only that exact value adds a
		/// culture parameter to the request.
		/// </summary>
		private string _cultureKey = "";
		private Microsoft.Maps.MapControl.WPF.Map _map = null;
		/// <summary>
		/// Entries are added and removed only inside dispatcher callbacks. A ContainsKey check on
		/// the calling thread therefore does not yet see an add or remove that is still queued.
		/// </summary>
		private Dictionary<string, VehicleBing> _vehicles = new Dictionary<string, VehicleBing>();
		/// <summary>
		/// PolylineAddPoint and PolylineRemove look lines up with List.Find, so if the same GUID is
		/// added twice, only the first entry is ever matched.
		/// </summary>
		private List<PolylineBing> _polylines = new List<PolylineBing>();
		/// <summary>
		/// Keyed by alarm ID. Only the first image added for an ID is recorded here, and
		/// AlarmMarkerRemove and AlarmMarkerClear remove only recorded images.
		/// </summary>
		private Dictionary<string, System.Windows.Controls.Image> _alarmNodes = new Dictionary<string, System.Windows.Controls.Image>();
		/// <summary>
		/// Keyed by event-source ID, with the same first-add-wins rule as _alarmNodes.
		/// </summary>
		private Dictionary<string, UCAlarmPoint> _eventSources = new Dictionary<string, UCAlarmPoint>();
		private bool _redressLibInited = false;
		private bool _redressValid = false;
		private UCInfoWindow _infoWindow = null;
		/// <summary>
		/// GetJsonResponse sets this after an HTTP 403. From then on ReverseGeocoding skips the web
		/// service and goes straight to the base fallback. Nothing in this class resets it.
		/// </summary>
		private bool _serviceForbidden = false;
		private string _serviceForbiddenMsg = null;
		/// <summary>
		/// Static, so every constructor overwrites it. All instances build their REST URLs with the
		/// key of the most recently constructed instance.
		/// </summary>
		static private string SessionKey = "";

		/// <summary>
		/// Vehicle markers, alarm images and event-source controls share this layer.
		/// EnsureVehicleOnTop moves it to the end of the map's children so it draws above
		/// polylines.
		/// </summary>
		MapLayer _vehicleLayer = new MapLayer();
		/// <summary>
		/// Holds only the shared info window. MapShowInfoWindow moves this layer to the top each
		/// time it shows the window.
		/// </summary>
		MapLayer _vehicleInfoLayer = new MapLayer();
		#region 电子围栏
		/// <summary>
		/// NewPolygonLayer holds the fence shape itself. polygonPointLayer holds the 20x20 handle
		/// rectangles for vertices and midpoints.
		/// </summary>
		MapLayer NewPolygonLayer;
		MapLayer polygonPointLayer;
		MapShapeBase mapShapeBase;
		/// <summary>
		/// listRec holds vertex handles and must stay index-aligned with mapShapeBase.Locations.
		/// The drag code writes Locations[i] for the handle at listRec[i].
		/// </summary>
		List<RectangleHelper> listRec = new List<RectangleHelper>();
		/// <summary>
		/// Midpoint handles. Each records in Index the position in listRec and Locations where it
		/// becomes a new vertex if it is dragged.
		/// </summary>
		List<RectangleHelper> listEditRec = new List<RectangleHelper>();
		/// <summary>
		/// curPointName and currentRec identify the handle being dragged. Both are set on a left
		/// press in edit mode and cleared on each mouse-up.
		/// </summary>
		string curPointName = "";
		Rectangle currentRec;
		/// <summary>
		/// Timestamp of the first mouse move with the left button held. Dragging starts only after
		/// more than 100 ms from it, and it is reset to 0 when the button is up.
		/// </summary>
		long _lastClick = 0;
		private bool _isEdit = false;
		#endregion
		/// <summary>
		/// 构造
		/// </summary>
		public Bing(WebBrowserLib.WebBrowserTypes wb, string cultureKey) : base(wb)
		{
			// If the config entry is missing or blank, the map is still created with an empty key,
			// and only an error is logged.
			var key = string.Empty;
			try
			{
				var cfg = WELTEVIA.DataCore.DataEntry.Instance.DataService.Config;
				key = cfg.AppSettings.Settings["bingkey"].Value;
				if (string.IsNullOrWhiteSpace(key))
				{
					Log.Logger.Error("应用程序中的bingKey参数无效。");
				}
			}
			catch
			{
				Log.Logger.Error("应用程序中缺少bingKey参数。");
			}

			// Not focusable by default. The fence click handler calls Focus explicitly after each
			// added point.
			_map = new Microsoft.Maps.MapControl.WPF.Map() { CredentialsProvider = new ApplicationIdCredentialsProvider(key), Focusable = false, Mode = new RoadMode() };
			_map.Culture = cultureKey;
			_cultureKey = cultureKey;
			_map.Loaded += _map_Loaded;
			_map.ScaleVisibility = Visibility.Visible;
			// The vehicle layer is added before the info layer, so info windows draw above
			// vehicles until other children are added.
			_map.Children.Add(_vehicleLayer);
			_map.Children.Add(_vehicleInfoLayer);
			_map.MouseDown += (s, e) =>
			{
			};

			// Every mouse-up that reaches the map raises OnMapClick with no parameters.
			_map.MouseUp += _map_MouseUp;
			// The same key is reused for the REST geocoding URLs.
			SessionKey = key;
			_map.ViewChangeEnd += _map_ViewChangeEnd;
		}

		private void _map_ViewChangeEnd(object sender, MapEventArgs e)
		{
			// Forwards the control's end-of-pan/zoom notification to internal listeners.
			ViewChangedEnd?.Invoke();
		}

		private void _map_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				CommandFromMap?.Invoke(this, new WebBrowserLib.ScriptEventArgs() { Command = (int)ScriptCommands.OnMapClick });
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		public override event EventHandler PageLoaded;
		public override event EventHandler MapLoaded;
		public override event CommandFromMapEventHandle CommandFromMap;
		/// <summary>
		/// 当地图视野改变后执行
		/// </summary>
		internal event Action ViewChangedEnd;
		/// <summary>
		/// WPF can raise Loaded more than once. The IsMapLoaded guard makes PageLoaded, MapLoaded
		/// and the two initial commands fire only on the first load.
		/// </summary>
		private void _map_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				if (!IsMapLoaded)
				{
					IsMapLoaded = true;
					IsPageLoaded = true;
					PageLoaded?.Invoke(this, e);
					MapLoaded?.Invoke(this, e);
					// After the load events, SelectedVehicle and then SelectedAreaChangeEnd are
					// sent with no parameters, in that order.
					CommandFromMap?.Invoke(this, new WebBrowserLib.ScriptEventArgs() { Command = (int)ScriptCommands.SelectedVehicle });
					CommandFromMap?.Invoke(this, new WebBrowserLib.ScriptEventArgs() { Command = (int)ScriptCommands.SelectedAreaChangeEnd });
				}
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}
		public override MapProviders MapProvider
		{
			get
			{
				return MapProviders.Bing;
			}
		}

		public override CoordinateTypes CoordinateType
		{
			get
			{
				return CoordinateTypes.Bing;
			}
		}
		/// <summary>
		/// The removal is queued. The try only covers queuing, so an error inside the callback is
		/// not logged here.
		/// </summary>
		private void RemoveVehicleInfoFromMap(UIElement element)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					_vehicleInfoLayer.Children.Remove(element);
				}));
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		/// <summary>
		/// Clearing InfoWindowIDOpened means a later ClearInfoWindow for the same ID does nothing.
		/// The UCInfoWindow object itself is kept and reused.
		/// </summary>
		private void _infoWindow_Close(UCInfoWindow obj)
		{
			try
			{
				RemoveVehicleInfoFromMap(obj);
				InfoWindowIDOpened = null;
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		/// <summary>
		/// Synchronous, so it blocks the calling thread. With XmlResolver set to null, loading the
		/// document fetches no external DTDs or entities.
		/// </summary>
		private XmlDocument GetXmlResponse(string requestUrl)
		{
			var request = WebRequest.Create(requestUrl) as HttpWebRequest;
			using (var response = request.GetResponse() as HttpWebResponse)
			{
				if (response.StatusCode != HttpStatusCode.OK)
					throw new Exception(string.Format("Server error (HTTP {0}: {1}).", response.StatusCode, response.StatusDescription));
				var xmlDoc = new XmlDocument() { XmlResolver = null };
				xmlDoc.Load(response.GetResponseStream());
				return xmlDoc;
			}
		}

		/// <summary>
		/// The callback runs on a thread-pool thread, not the UI thread. Anything it throws is
		/// caught and logged here. The response is disposed as soon as the callback returns, so the
		/// callback must read the stream before returning.
		/// </summary>
		private void GetResponse(Uri uri, Action<WebResponse> callback)
		{
			var request = WebRequest.Create(uri);
			request.BeginGetResponse((x) =>
			{
				try
				{
					using (var response = request.EndGetResponse(x))
					{
						callback?.Invoke(response);
					}
				}
				catch (Exception ex)
				{
					Log.Logger.Exp(ex);
				}
			}, null);
		}

		/// <summary>
		/// The body is written synchronously as UTF-8 text, and ContentLength is the encoded byte
		/// count. Only the response is awaited asynchronously.
		/// </summary>
		private void GetPOSTResponse(Uri uri, string data, Action<WebResponse> callback)
		{
			var request = (HttpWebRequest)WebRequest.Create(uri);
			request.Method = "POST";
			request.ContentType = "text/plain;charset=utf-8";
			var encoding = new UTF8Encoding();
			byte[] bytes = encoding.GetBytes(data);
			request.ContentLength = bytes.Length;
			using (var requestStream = request.GetRequestStream())
			{
				requestStream.Write(bytes, 0, bytes.Length);
			}
			request.BeginGetResponse((x) =>
			{
				using (var response = (HttpWebResponse)request.EndGetResponse(x))
				{
					if (callback != null)
					{
						var ser = new DataContractJsonSerializer(typeof(WebResponse));
						callback(ser.ReadObject(response.GetResponseStream()) as WebResponse);
					}
				}
			}, null);
		}

		/// <summary>
		/// On success it returns true and the body text. On any exception it returns false and puts
		/// the exception message in responseStr, so callers must check the result before parsing.
		/// </summary>
		private bool GetJsonResponse(string requestUrl, out string responseStr)
		{
			try
			{
				var request = (HttpWebRequest)WebRequest.Create(requestUrl);
				using (var response = (HttpWebResponse)request.GetResponse())
				{
					if (response.StatusCode != HttpStatusCode.OK)
					{
						throw new Exception(string.Format("Server error (HTTP {0}: {1}).", response.StatusCode, response.StatusDescription));
					}
					using (var sr = new System.IO.StreamReader(response.GetResponseStream()))
					{
						responseStr = sr.ReadToEnd();
						return true;
					}
				}
			}
			catch (WebException ex)
			{
				Log.Logger.Exp(ex);
				// Only an HTTP 403 response switches the service off for later ReverseGeocoding
				// calls. Other failures are retried on the next call.
				if (ex.Response != null && ((HttpWebResponse)ex.Response).StatusCode == HttpStatusCode.Forbidden)
				{
					_serviceForbidden = true;
					_serviceForbiddenMsg = ex.Message;
				}
				responseStr = ex.Message;
				return false;
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
				responseStr = ex.Message;
				return false;
			}
		}

		/// <summary>
		/// Removing and re-adding puts the layer last in Children, which draws it above polylines
		/// added after it. It touches the control, so callers invoke it inside dispatcher
		/// callbacks.
		/// </summary>
		private void EnsureVehicleOnTop()
		{
			try
			{
				_map.Children.Remove(_vehicleLayer);
				_map.Children.Add(_vehicleLayer);
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		internal void AddMarker(UCTextIconOverlay marker) { }
		internal void RemoveMarker(UCTextIconOverlay marker) { }
		internal void AddMarker(UCMarker marker) { }
		internal void RemoveMarker(UCMarker marker) { }
		public override object UI
		{
			get { return _map; }
		}

		/// <summary>
		/// The uri argument is ignored. zoom is a percentage, and true only means the pan was
		/// queued, not that the view has changed.
		/// </summary>
		public override bool LoadMap(string uri, LatLng latLng, int zoom)
		{
			try
			{
				MapPanTo(latLng, zoom);
				return true;
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
				return false;
			}
		}

		/// <summary>
		/// MapType values other than these three leave the current mode as it is. AerialMode(true)
		/// shows aerial imagery with labels.
		/// </summary>
		public override void MapSetMapType(MapType type)
		{
			try
			{
				switch (type)
				{
					case MapType.Road:
						_map.Mode = new RoadMode();
						break;
					case MapType.Satellite:
						_map.Mode = new AerialMode();
						break;
					case MapType.SatelliteWithRoad:
						_map.Mode = new AerialMode(true);
						break;
				}
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		/// <summary>
		/// Example: (Lng 116.4, Lat 39.9) lies inside the box and goes through
		/// Coordtransform.Wgs84togcj02. (Lng 2.35, Lat 48.86) lies outside and is returned as the
		/// same object. A null argument throws inside the try and comes back as null. The new
		/// object keeps the input's CoordinateType.
		/// </summary>
		protected override LatLng AdjustLngLat(LatLng latLng)
		{
			try
			{
				if (latLng.Lng < minLongitude || latLng.Lng > maxLongitude
					|| latLng.Lat < minLatitude || latLng.Lat > maxLatitude)
				{
					return latLng;
				}
				// The result array holds longitude at index 0 and latitude at index 1.
				var arr = Coordtransform.Wgs84togcj02(latLng.Lng, latLng.Lat);
				return new LatLng() { Lat = arr[1], Lng = arr[0], CoordinateType = latLng.CoordinateType };

			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
				return latLng;
			}
		}

		/// <summary>
		/// Maps 0–100 onto the control's 1–21 zoom range by truncation. Example: 50 gives
		/// (int)(21.0 * 50 / 100) = (int)10.5 = 10. Values at or below 0 give 1, and values at or
		/// above 100 give 21.
		/// </summary>
		protected override int PercentToZoom(int percent)
		{
			if (percent <= 0)
				return 1;
			else if (percent >= 100)
				return 21;
			return (int)(21.0 * percent / 100);
		}

		/// <summary>
		/// The inverse, also truncated, so round trips drift. Example: zoom 10 gives (int)(10 /
		/// 21.0 * 100) = (int)47.6 = 47, not the 50 that produced it.
		/// </summary>
		protected override int ZoomToPercent(int zoom)
		{
			return (int)(zoom / 21.0 * 100);
		}

		/// <summary>
		/// zoom is a percentage, and 0 or less keeps the current ZoomLevel. Adjusting the
		/// coordinate and computing the zoom both happen inside the queued callback. The try only
		/// covers queuing.
		/// </summary>
		public override void MapPanTo(LatLng latLng, int zoom = 0)
		{
			try
			{
				if (_map == null)
					return;
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					var posAdjust = AdjustLngLat(latLng);
					var realZoom = zoom <= 0 ? _map.ZoomLevel : PercentToZoom(zoom);
					_map.SetView(new Location()
					{
						Latitude = posAdjust.Lat,
						Longitude = posAdjust.Lng
					}, realZoom);
				}));
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		public override void MapSetZoom(int zoom)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() => {
					_map.ZoomLevel = PercentToZoom(zoom);
				}));
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}

		}


		/// <summary>
		/// Reads ZoomLevel on the calling thread and truncates it before converting. Example: 10.8
		/// becomes 10, which gives 47.
		/// </summary>
		public override int MapGetZoom()
		{
			try
			{
				return ZoomToPercent((int)_map.ZoomLevel);
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
				return 0;
			}
		}

		public override void MapZoomIn() { }

		public override void MapZoomOut() { }

		public override void MapLocateToCity(string city, int zoom = 0) { }

		/// <summary>
		/// latLng is replaced by a new object even when false is returned. The map center is
		/// returned without undoing AdjustLngLat, and it is labelled CoordinateTypes.Google.
		/// </summary>
		public override bool MapGetCenter(ref LatLng latLng)
		{
			try
			{
				latLng = new LatLng();
				if (_map == null)
				{
					return false;
				}
				var ct = _map.Center;
				latLng.CoordinateType = CoordinateTypes.Google;
				latLng.Lng = ct.Longitude;
				latLng.Lat = ct.Latitude;
				return true;
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
				return false;
			}
		}

		/// <summary>
		/// The point is adjusted the same way markers are before it is compared. Points exactly on
		/// an edge count as inside. It reads BoundingRectangle directly, so it needs the UI thread.
		/// </summary>
		public override bool MapContainsPoint(LatLng latLng)
		{
			try
			{
				if (_map == null)
					return false;
				var rect = _map.BoundingRectangle;
				var adLatLng = AdjustLngLat(latLng);
				return adLatLng.Lng >= rect.West && adLatLng.Lng <= rect.East && adLatLng.Lat >= rect.South && adLatLng.Lat <= rect.North;
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
				return false;
			}
		}

		public override void MapSetMode(MapModes mode) { }

		public override MapModes MapGetMode()
		{
			return MapModes.None;
		}

		/// <summary>
		/// Acts only when the ID matches the open window. The removal is queued, and
		/// InfoWindowIDOpened is left as it is.
		/// </summary>
		public override void ClearInfoWindow(string id)
		{
			if (InfoWindowIDOpened == id && _infoWindow != null)
			{
				RemoveVehicleInfoFromMap(_infoWindow);
			}
		}

		/// <summary>
		/// Runs directly on the calling thread, unlike most methods here, so it needs the UI
		/// thread. One UCInfoWindow is created on the first call and reused afterwards. Its size is
		/// set from ui only at creation, with the height being ui.Height plus 107.
		/// </summary>
		public override void MapShowInfoWindow(string id, LatLng position, string htmlText, string title, FrameworkElement ui)
		{
			try
			{
				if (_infoWindow == null)
				{
					_infoWindow = new UCInfoWindow();
					if (!(ui.Width == double.NaN))
					{
						_infoWindow.Width = ui.Width;
					}
					if (!(ui.Height == double.NaN))
					{
						_infoWindow.Height = ui.Height + 107;
					}
					_infoWindow.Close += _infoWindow_Close;
				}
				_infoWindow.cc.Content = ui;

				// The window is removed before it is re-added, so showing it again moves it
				// instead of adding a second child. The removal runs at once, before the add.
				_vehicleInfoLayer.Children.Remove(_infoWindow);

				_infoWindow.ID = id;
				var pos = AdjustLngLat(position);
				_vehicleInfoLayer.AddChild(_infoWindow, new Location() { Latitude = pos.Lat, Longitude = pos.Lng }, PositionOrigin.BottomCenter);
				// Moving the info layer to the end of the map's children keeps the window above
				// polylines and fence layers added after it.
				_map.Children.Remove(_vehicleInfoLayer);
				_map.Children.Add(_vehicleInfoLayer);
				InfoWindowIDOpened = id;
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		public override System.Windows.Point MapLatLngToViewPortPoint(LatLng latLng)
		{
			return new System.Windows.Point();
		}

		/// <summary>
		/// Ignored unless a window exists and its ID matches. The new position is adjusted like
		/// every other coordinate.
		/// </summary>
		public override void MapMoveInfoWindow(string id, LatLng position)
		{
			if (_infoWindow == null || _infoWindow.ID != id)
				return;
			var pos = AdjustLngLat(position);
			MapLayer.SetPosition(_infoWindow, new Location() { Latitude = pos.Lat, Longitude = pos.Lng });
		}

		public override void MapSetInfoWindowContent(string id, string content)
		{
			try
			{
			}
			catch (Exception e)
			{
			}
		}

		public override void MarkerAdd(Overlay.Marker marker)
		{
			try
			{
				var pos = AdjustLngLat(marker.LatLng);
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}

		}

		public override void MarkerRemove(string id)
		{
		}

		public override void MarkerSetLabelVisible(string id, bool isvisible)
		{
		}

		public override void MarkerMoveTo(string id, LatLng latLng) { }

		public override void MarkerSetImage(string id, string imageFileFullName) { }

		public override void MarkerSetState(string id, MapElementStates state) { }

		public override void MarkerSetVisible(string id, bool visible) { }

		/// <summary>
		/// Creates an empty blue line, 5 px wide at 0.7 opacity. Points arrive later through
		/// PolylineAddPoint, whose queued callbacks run after this one.
		/// </summary>
		public override void PolylineAdd(string lineID, string name)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					var polyline = new MapPolyline();
					polyline.Stroke = new SolidColorBrush(Colors.Blue);
					polyline.StrokeThickness = 5;
					polyline.Opacity = 0.7;
					polyline.Locations = new LocationCollection();

					_map.Children.Add(polyline);
					EnsureVehicleOnTop();
					_polylines.Add(new PolylineBing() { GUID = lineID, Polyline = polyline });
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		/// <summary>
		/// line.Color goes through the WPF ColorConverter, and line.Opacity is a percentage.
		/// Example: 70 becomes 0.7. An unparsable color throws inside the queued callback, outside
		/// this method's try.
		/// </summary>
		public override void PolylineAdd(PolylineMap line)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					var polyline = new MapPolyline();
					polyline.Stroke = new SolidColorBrush((Color)ColorConverter.ConvertFromString(line.Color));
					polyline.StrokeThickness = line.Width;
					polyline.Opacity = line.Opacity / 100.0;
					polyline.Locations = new LocationCollection();

					_map.Children.Add(polyline);
					EnsureVehicleOnTop();
					_polylines.Add(new PolylineBing() { GUID = line.GUID, Polyline = polyline });
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		/// <summary>
		/// An unknown lineID is silently ignored. Each point is adjusted and appended, so points
		/// keep their call order.
		/// </summary>
		public override void PolylineAddPoint(string lineID, string pointID, LatLng latLng)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					var polyline = _polylines.Find(L => L.GUID == lineID);
					if (polyline != null)
					{
						var pos = AdjustLngLat(latLng);
						polyline.Polyline.Locations.Add(new Location() { Latitude = pos.Lat, Longitude = pos.Lng });
					}
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		public override void PolylineRemove(string lineID)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{

					// If no line matches, polyline is null. List.Remove(null) then finds nothing
					// and returns false, so the call has no effect.
					var polyline = _polylines.Find(L => L.GUID == lineID);
					if (polyline != null && polyline.Polyline != null)
					{
						_map.Children.Remove(polyline.Polyline);
					}

					_polylines.Remove(polyline);
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		/// <summary>
		/// Iterates a snapshot because PolylineRemove changes _polylines. Each removal is queued
		/// separately, and the list is only empty once they have all run.
		/// </summary>
		public override void PolylineClear()
		{
			try
			{
				var lists = new List<PolylineBing>(_polylines);
				foreach (var item in lists)
				{
					PolylineRemove(item.GUID);
				}
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		/// <summary>
		/// The icon is chosen as resources/images/{type}/{state}.png. Example: a Truck in Alarm
		/// state uses truck/alarm.png. Enum values not listed fall back to car and online. The
		/// marker's Tag holds the Vehicle, which the click handler and VehicleEnsureVisible read
		/// later.
		/// </summary>
		public override void VehicleAdd(Vehicle vehicle)
		{
			try
			{
				if (vehicle == null)
				{
					Log.Logger.Error("添加车辆失败：vehicle==null");
					return;
				}
				// The duplicate check runs before the add is queued and again inside the
				// dispatcher callback, so a second quick call for the same GUID is skipped.
				if (_vehicles.ContainsKey(vehicle.GUID))
				{
					Log.Logger.Error("添加车辆失败：车辆已添加过");
					return;
				}

				AppDispatcher.BeginInvoke(new Action(() =>
				{
					if (_vehicles.ContainsKey(vehicle.GUID))
					{
						Log.Logger.Error("添加车辆失败：车辆已添加过");
						return;
					}
					var pos = AdjustLngLat(vehicle.Location);
					var ui = new UCMarker();
					ui.Id = vehicle.GUID;

					var myBitmapImage = new BitmapImage();
					myBitmapImage.BeginInit();
					string type = "car";
					string state = "online";

					switch (vehicle.State)
					{
						case VehicleState.Online:
							state = "online";
							break;
						case VehicleState.Offline:
							state = "offline";
							break;
						case VehicleState.Alarm:
							state = "alarm";
							break;
					}
					switch (vehicle.VehicleType)
					{
						case VehicleType.Car:
							type = "car";
							break;
						case VehicleType.Truck:
							type = "truck";
							break;
						case VehicleType.Bus:
							type = "bus";
							break;
						case VehicleType.Schoolbus:
							type = "schoolbus";
							break;
						case VehicleType.Ship:
							type = "ship";
							break;
						case VehicleType.Person:
							type = "person";
							break;
					}
					string url = string.Format("pack://application:,,,/GISCore;component/resources/images/{0}/{1}.png", type, state);
					myBitmapImage.UriSource = new Uri(url, UriKind.RelativeOrAbsolute);
					myBitmapImage.EndInit();

					ui.Img = myBitmapImage;
					ui.ImgAngle = vehicle.Direction;
					// The label is the name and speed joined by one space. VehicleSetLabel later
					// replaces the whole text.
					ui.Text = vehicle.Name + " " + vehicle.Speed;
					ui.MouseUpEx += VehicleUI_MouseUpEx;
					ui.Tag = vehicle;
					_vehicleLayer.AddChild(ui, new Location() { Latitude = pos.Lat, Longitude = pos.Lng }, PositionOrigin.Center);
					_vehicles.Add(vehicle.GUID, new VehicleBing() { GUID = vehicle.GUID, Vehicle = vehicle, Marker = ui });
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		/// <summary>
		/// A left button release sends OnMarkerClick, and any other button sends
		/// OnMarkerRightClick. Params are GUID, "vehicle", and the longitude and latitude read from
		/// the Vehicle object, not the adjusted map position.
		/// </summary>
		private void VehicleUI_MouseUpEx(UCMarker mar, System.Windows.Input.MouseButtonEventArgs e)
		{
			try
			{
				if (mar != null && mar.Tag != null)
				{
					var vehicle = mar.Tag as Vehicle;
					if (vehicle != null)
					{
						if (e.ChangedButton == System.Windows.Input.MouseButton.Left)
						{
							CommandFromMap?.Invoke(this, new WebBrowserLib.ScriptEventArgs()
							{
								Command = (int)ScriptCommands.OnMarkerClick,
								Params = new object[]{
									vehicle.GUID,
									"vehicle",
									vehicle.Location.Lng,
									vehicle.Location.Lat
								}
							});
						}
						else
						{
							CommandFromMap?.Invoke(this, new WebBrowserLib.ScriptEventArgs()
							{
								Command = (int)ScriptCommands.OnMarkerRightClick,
								Params = new object[]{
									vehicle.GUID,
									"vehicle",
									vehicle.Location.Lng,
									vehicle.Location.Lat
								}
							});
						}
					}
				}
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		/// <summary>
		/// The existence check runs on the calling thread, but the adjustment is done before
		/// queuing. This method does not update vehicle.Location, so the click parameters and
		/// VehicleEnsureVisible still use whatever the Vehicle object holds.
		/// </summary>
		public override void VehicleMove(string vehicleID, LatLng latLng)
		{
			try
			{
				if (!_vehicles.ContainsKey(vehicleID))
				{
					Log.Logger.Error("移动车辆失败：车辆未添加" + vehicleID);
					return;
				}
				if (latLng == null)
				{
					Log.Logger.Error("移动车辆失败：latLng == null" + vehicleID);
					return;
				}
				var pos = AdjustLngLat(latLng);
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					if (_vehicleLayer.Children.Contains(_vehicles[vehicleID].Marker))
					{
						MapLayer.SetPosition(_vehicles[vehicleID].Marker,
						   new Location() { Latitude = pos.Lat, Longitude = pos.Lng });
					}

					// Only the selected (followed) marker recenters the map, and only when its new
					// position is outside the current view.
					if (_vehicles[vehicleID].Marker.IsSelected && !MapContainsPoint(latLng))
					{
						//当且将要移出可视地图范围
						_map.Center = new Location() { Latitude = pos.Lat, Longitude = pos.Lng };
					}
				}));
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		/// <summary>
		/// The ContainsKey check runs before queuing. A remove called right after an add whose
		/// callback has not yet run is therefore rejected as "not added".
		/// </summary>
		public override void VehicleRemove(string vehicleID)
		{
			try
			{
				if (!_vehicles.ContainsKey(vehicleID))
				{
					Log.Logger.Error("删除车辆失败：车辆未添加到地图" + vehicleID);
					return;
				}
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					_vehicleLayer.Children.Remove(_vehicles[vehicleID].Marker);
					_vehicles.Remove(vehicleID);
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}

		}

		/// <summary>
		/// The previous selection is cleared before the new one is set. A blank vehicleID only
		/// deselects. VehicleIDLocked takes the given ID even when that vehicle is not on the map.
		/// </summary>
		public override void VehicleFllow(string vehicleID)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					//取消之前选中车辆
					if (!string.IsNullOrWhiteSpace(VehicleIDLocked) && _vehicles.ContainsKey(VehicleIDLocked))
					{
						_vehicles[VehicleIDLocked].Marker.IsSelected = false;
					}
					//如果现在要选中，则选中
					if (!string.IsNullOrWhiteSpace(vehicleID) && _vehicles.ContainsKey(vehicleID))
					{
						_vehicles[vehicleID].Marker.IsSelected = true;
					}
					VehicleIDLocked = vehicleID;
				}));
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		/// <summary>
		/// Sets the angle directly on the calling thread, without going through the dispatcher.
		/// </summary>
		public override void VehicleSetDirection(string vehicleID, int direction)
		{
			try
			{
				if (_vehicles.ContainsKey(vehicleID))
				{
					_vehicles[vehicleID].Marker.ImgAngle = direction;
				}
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}

		}

		/// <summary>
		/// The stored Vehicle.State changes at once, and the bitmap is built on the calling thread.
		/// Only assigning it to the marker is queued. The icon path follows the same type/state
		/// rule as VehicleAdd.
		/// </summary>
		public override void VehicleSetState(string vehicleID, VehicleState state)
		{
			try
			{
				if (!(_vehicles.ContainsKey(vehicleID)))
				{
					return;
				}

				_vehicles[vehicleID].Vehicle.State = state;
				var vehicle = _vehicles[vehicleID];
				BitmapImage myBitmapImage = new BitmapImage();
				myBitmapImage.BeginInit();
				string type = "car";
				string state2 = "online";

				switch (state)
				{
					case VehicleState.Online:
						state2 = "online";
						break;
					case VehicleState.Offline:
						state2 = "offline";
						break;
					case VehicleState.Alarm:
						state2 = "alarm";
						break;
				}
				switch (vehicle.Vehicle.VehicleType)
				{
					case VehicleType.Car:
						type = "car";
						break;
					case VehicleType.Truck:
						type = "truck";
						break;
					case VehicleType.Bus:
						type = "bus";
						break;
					case VehicleType.Schoolbus:
						type = "schoolbus";
						break;
					case VehicleType.Ship:
						type = "ship";
						break;
					case VehicleType.Person:
						type = "person";
						break;
				}

				string url = string.Format("pack://application:,,,/GISCore;component/resources/images/{0}/{1}.png", type, state2);
				myBitmapImage.UriSource = new Uri(url, UriKind.RelativeOrAbsolute);
				myBitmapImage.EndInit();
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					_vehicles[vehicleID].Marker.Img = myBitmapImage;
				}));
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}

		}

		public override void VehicleSetLabel(string vehicleID, string title)
		{
			try
			{
				if (!(_vehicles.ContainsKey(vehicleID)))
				{
					return;
				}

				AppDispatcher.BeginInvoke(new Action(() =>
				{
					_vehicles[vehicleID].Marker.Text = title;
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}

		}

		/// <summary>
		/// 地图显示该车辆
		/// </summary>
		public override void VehicleEnsureVisible(string vehicleID)
		{
			if (!_vehicles.ContainsKey(vehicleID))
			{
				Log.Logger.Error("移动车辆失败：车辆未添加" + vehicleID);
				return;
			}
			AppDispatcher.BeginInvoke(new Action(() =>
			{
				var vehicle = _vehicles[vehicleID].Marker.Tag as Vehicle;
				var pos = vehicle.Location;
				if (!MapContainsPoint(pos))
				{
					MapPanTo(pos);
				}
			}));
		}

		public override void VehicleSetClusterEnable(bool enable) { }

		/// <summary>
		/// The image is sized to the icon's pixel dimensions. Marking MouseDown as handled stops
		/// the press from reaching the map's handlers. Any button release sends OnMarkerClick with
		/// the ID, "alarmNode" and zero coordinates.
		/// </summary>
		public override void AlarmMarkerAdd(string id, LatLng location, string toolTip = null)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					var pos = AdjustLngLat(location);

					BitmapImage bi = new BitmapImage();//创建图片
					bi.BeginInit();
					bi.UriSource = new Uri("pack://application:,,,/GISCore;component/resources/images/nodeAlarm.png", UriKind.RelativeOrAbsolute);
					bi.EndInit();
					var image = new System.Windows.Controls.Image();
					image.Tag = id;
					if (!string.IsNullOrWhiteSpace(toolTip))
					{
						image.ToolTip = toolTip;
					}
					image.Cursor = System.Windows.Input.Cursors.Hand;
					image.Width = bi.PixelWidth;
					image.Height = bi.PixelHeight;
					image.MouseDown += (node, e) =>
					{

						e.Handled = true;

					};

					image.MouseUp += (node, e) =>
					{
						var itemId = (node as System.Windows.Controls.Image).Tag.ToString();
						CommandFromMap?.Invoke(this, new WebBrowserLib.ScriptEventArgs()
						{
							Command = (int)ScriptCommands.OnMarkerClick,
							Params = new object[]{
									itemId,
									"alarmNode",
									0,
									0
								}
						});
					};

					image.Source = bi;
					_vehicleLayer.AddChild(image, new Location() { Latitude = pos.Lat, Longitude = pos.Lng }, PositionOrigin.Center);
					// A repeated ID still puts a new image on the layer, but the dictionary keeps
					// the first one.
					if (!_alarmNodes.ContainsKey(id))
					{
						_alarmNodes.Add(id, image);
					}
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		/// <summary>
		/// Removes every recorded alarm image from the shared vehicle layer, then empties the
		/// record.
		/// </summary>
		public override void AlarmMarkerClear()
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					foreach (var node in _alarmNodes.Values)
					{
						_vehicleLayer.Children.Remove(node);
					}
					_alarmNodes.Clear();
				}));
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		public override void AlarmMarkerRemove(string id)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					if (_alarmNodes.ContainsKey(id))
					{
						_vehicleLayer.Children.Remove(_alarmNodes[id]);
						_alarmNodes.Remove(id);
					}
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}


		/// <summary>
		/// Follows the same pattern as AlarmMarkerAdd, using a UCAlarmPoint control. The click type
		/// reported is "eventSource".
		/// </summary>
		public override void EventSourceAdd(string id, LatLng loc, string tooltip = null)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					var pos = AdjustLngLat(loc);
					var image = new UCAlarmPoint();
					image.Tag = id;
					if (!string.IsNullOrWhiteSpace(tooltip))
					{
						image.ToolTip = tooltip;
					}

					image.Cursor = System.Windows.Input.Cursors.Hand;
					image.MouseDown += (node, e) =>
					{
						e.Handled = true;
					};

					image.MouseUp += (node, e) =>
					{
						var itemId = (node as UCAlarmPoint).Tag.ToString();
						CommandFromMap?.Invoke(this, new WebBrowserLib.ScriptEventArgs()
						{
							Command = (int)ScriptCommands.OnMarkerClick,
							Params = new object[]{
									itemId,
									"eventSource",
									0,
									0
								}
						});
					};

					_vehicleLayer.AddChild(image, new Location() { Latitude = pos.Lat, Longitude = pos.Lng }, PositionOrigin.Center);
					if (!_eventSources.ContainsKey(id))
					{
						_eventSources.Add(id, image);
					}
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		public override void EventSourceRemove(string id)
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					if (_eventSources.ContainsKey(id))
					{
						_vehicleLayer.Children.Remove(_eventSources[id]);
						_eventSources.Remove(id);
					}
				}));
			}
			catch (Exception e)
			{
				Log.Logger.Exp(e);
			}
		}

		public override void EventSourceClear()
		{
			try
			{
				AppDispatcher.BeginInvoke(new Action(() =>
				{
					foreach (var node in _eventSources.Values)
					{
						_vehicleLayer.Children.Remove(node);
					}
					_eventSources.Clear();
				}));
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
			}
		}

		/// <summary>
		/// Synchronous, and blocks on the web request. It returns the service's formattedAddress
		/// when there is one. It falls back to base.ReverseGeocoding after a 403, for a null or
		/// (0,0) point, on request failure, or when the result has no address. Any other exception
		/// returns the exception message as the result.
		/// </summary>
		public override string ReverseGeocoding(LatLng latlng1)
		{
			try
			{
				var latlng = AdjustLngLat(latlng1);
				if (_serviceForbidden)
				{
					return base.ReverseGeocoding(latlng);
				}
				// A null input reaches this point as null, because AdjustLngLat catches the
				// dereference and returns its argument.
				if (latlng == null || (latlng.Lng == 0 && latlng.Lat == 0))
				{
					return base.ReverseGeocoding(latlng);
				}
				// latlng has already been adjusted above, so it is used as is.
				var posAdjust = latlng;
				var pos = new Location() { Latitude = posAdjust.Lat, Longitude = posAdjust.Lng };
				var culture = string.Empty;
				if (_cultureKey == "zh-CN")
				{
					culture = "&c=zh-Hans";
				}
				// InvariantCulture keeps the decimal point a '.' whatever the thread's culture,
				// which the URL needs.
				string url = string.Format(System.Globalization.CultureInfo.InvariantCulture, "http://dev.virtualearth.net/REST/v1/Locations/{0},{1}?o=json&key={2}{3}", pos.Latitude, pos.Longitude, SessionKey, culture);
				var ok = GetJsonResponse(url, out string retstr);
				if (!ok)
				{
					return base.ReverseGeocoding(latlng);
				}
				AddressJson addrJson = JsonConvert.DeserializeObject<AddressJson>(retstr);
				if (addrJson != null && addrJson.statusCode == 200 && addrJson.resourceSets.Count > 0 && addrJson.resourceSets[0].resources.Count > 0)
				{
					if (addrJson.resourceSets[0].resources[0].address != null && !string.IsNullOrWhiteSpace(addrJson.resourceSets[0].resources[0].address.formattedAddress))
					{
						return addrJson.resourceSets[0].resources[0].address.formattedAddress;
					}
				}

				return base.ReverseGeocoding(latlng);
			}
			catch (Exception ex)
			{
				Log.Logger.Exp(ex);
				return ex.Message;
			}
		}

		/// <summary>
		/// Unlike ReverseGeocoding, this skips the forbidden flag and the culture parameter. The
		/// callback runs on a thread-pool thread and only when an address is found. Failures,
		/// including the error thrown below, are only logged by GetResponse, and the callback is
		/// never called.
		/// </summary>
		public override void StartReverseGeocoding(LatLng latlng, Action<string> callback)
		{
			var posAdjust = AdjustLngLat(latlng);
			string url = string.Format(System.Globalization.CultureInfo.InvariantCulture, "http://dev.virtualearth.net/REST/v1/Locations/{0},{1}?o=json&key={2}", posAdjust.Lat, posAdjust.Lng, SessionKey);
			Uri reqUri = new Uri(url);
			GetResponse(reqUri, new Action<WebResponse>(x =>
			{
				HttpWebResponse httpResponse = x as HttpWebResponse;
				// This callback receives the raw HTTP response for the request.
				if (httpResponse.StatusCode != HttpStatusCode.OK)
				{
					throw new Exception(String.Format(
				"Server error (HTTP {0}: {1}).",
				httpResponse.StatusCode,
				httpResponse.StatusDescription));
				}

				using (System.IO.StreamReader sr = new System.IO.StreamReader(x.GetResponseStream()))
				{
					string retstr = sr.ReadToEnd();
					AddressJson addrJson = JsonConvert.DeserializeObject<AddressJson>(retstr);
					if (addrJson != null && addrJson.statusCode == 200 && addrJson.resourceSets.Count > 0 && addrJson.resourceSets[0].resources.Count > 0)
					{
						if (addrJson.resourceSets[0].resources[0].address != null && !string.IsNullOrWhiteSpace(addrJson.resourceSets[0].resources[0].address.formattedAddress))
						{
							callback?.Invoke(addrJson.resourceSets[0].resources[0].address.formattedAddress);
						}
					}
				}
			}));
		}

		/// <summary>
		/// Runs ReverseGeocoding on a task, then calls callback with its result and userData on
		/// that task's thread. The callback also gets called on failure, with the fallback address
		/// or the error message. It always returns true.
		/// </summary>
		public override bool ReverseGeocodingAsync(LatLng latlng, Action<string, object> callback, object userData)
		{
			Task.Factory.StartNew((arg) =>
			{
				var addr = ReverseGeocoding(latlng);
				(((arg as object[])[0]) as Action<string, object>).Invoke(addr, (arg as object[])[1]);
			}, new object[] { callback, userData });

			return true;
		}
		#region 围栏
		/// <summary>
		/// The Name argument is not read. type selects the shape: 1 is a polygon, 2 a polyline, 3 a
		/// circle, and any other value a polygon. Handlers are removed before they are added, so
		/// repeated calls never stack duplicates. The shape joins NewPolygonLayer on the first
		/// click.
		/// </summary>
		public override void AddElectronicFence(string Name, int type)
		{
			// Starting a new fence removes the earlier fence layers from the map. After that,
			// two new fence layers are added.
			ClearElectronicFence();
			_map.MouseUp -= _map_fence_MouseUp;
			_map.MouseUp += _map_fence_MouseUp;
			_map.MouseMove -= MapWithPolygon_MouseMove;
			_map.MouseMove += MapWithPolygon_MouseMove;
			_map.MouseLeftButtonUp -= _map_MouseLeftButtonUp; _map.MouseLeftButtonUp += _map_MouseLeftButtonUp;
			NewPolygonLayer = new MapLayer();
			polygonPointLayer = new MapLayer();
			_isEdit = false;
			_map.Children.Add(NewPolygonLayer);
			_map.Children.Add(polygonPointLayer);
			switch (type)
			{
				case 1:
					mapShapeBase = new MapPolygon();
					mapShapeBase.Locations = new LocationCollection();
					mapShapeBase.Fill = new SolidColorBrush(Colors.DarkCyan);
					mapShapeBase.Stroke = new SolidColorBrush(Colors.Blue);
					mapShapeBase.StrokeThickness = 2;
					mapShapeBase.Opacity = 0.3;
					break;
				case 2:
					mapShapeBase = new MapPolyline();
					mapShapeBase.Locations = new LocationCollection();
					mapShapeBase.Fill = new SolidColorBrush(Colors.Transparent);
					mapShapeBase.Stroke = new SolidColorBrush(Colors.Blue);
					mapShapeBase.StrokeThickness = 3;
					mapShapeBase.Opacity = 0.8;
					break;
				case 3:
					mapShapeBase = new MapCircle();
					mapShapeBase.Locations = new LocationCollection();
					mapShapeBase.Fill = new SolidColorBrush(Colors.Transparent);
					mapShapeBase.Stroke = new SolidColorBrush(Colors.Blue);
					mapShapeBase.StrokeThickness = 3;
					mapShapeBase.Opacity = 0.8;
					(mapShapeBase as MapCircle).ScreenToLocation += (p) => { return _map.ViewportPointToLocation(p); };
					break;
				default:
					mapShapeBase = new MapPolygon();
					mapShapeBase.Locations = new LocationCollection();
					mapShapeBase.Fill = new SolidColorBrush(Colors.DarkCyan);
					mapShapeBase.Stroke = new SolidColorBrush(Colors.Blue);
					mapShapeBase.StrokeThickness = 2;
					mapShapeBase.Opacity = 0.3;
					break;
			}
		}
		/// <summary>
		/// Removing the left-button handler stops clicks from adding vertices. The MouseUp and
		/// MouseMove fence handlers stay attached.
		/// </summary>
		public override void ClearElectronicFence()
		{
			listRec?.Clear();
			// Only the fence layers are removed; the vehicle and info layers stay on the map.
			if (NewPolygonLayer != null) _map?.Children.Remove(NewPolygonLayer);
			if (polygonPointLayer != null) _map?.Children.Remove(polygonPointLayer);
			mapShapeBase?.Locations.Clear();
			polygonPointLayer?.Children.Clear();
			_map.MouseLeftButtonUp -= _map_MouseLeftButtonUp;
		}
		/// <summary>
		/// 获取标绘的电子围栏坐标 
		/// </summary>
		public override void AddElectronicFence()
		{
			var data = mapShapeBase.Locations.Select(item => new { Lng = item.Longitude, Lat = item.Latitude });
			var point = new { Radius = (mapShapeBase as MapCircle)?.Radius ?? 0, Points = mapShapeBase is MapCircle ? data.Take(1) : data };
			var param = new[] { VSBase.Helper.ToJson(point) };


			CommandFromMap?.Invoke(this, new WebBrowserLib.ScriptEventArgs() { Command = (int)ScriptCommands.SaveFencePath, Params = param });

		}
		/// <summary>
		/// 停止编辑 1：编辑  0：停止编辑
		/// </summary>
		public override void EditElectronicFence(int type)
		{
			_isEdit = Convert.ToBoolean(type);
			// Midpoint handles are rebuilt from scratch on each call; earlier unused handles are
			// removed from polygonPointLayer first.
			foreach (var old in listEditRec.Where(d => !listRec.Contains(d)))
				polygonPointLayer.Children.Remove(old.Rectangle);
			listEditRec = new List<RectangleHelper>();
			foreach (var item in listRec)
			{
				if (_isEdit) item.Rectangle.Stroke = new SolidColorBrush(Colors.Black); else item.Rectangle.Stroke = new SolidColorBrush(Colors.Transparent);
				var index = listRec.FindIndex(d => d == item);
				if (index > 0)
				{
					var rec = new Rectangle();
					rec.Fill = new SolidColorBrush(Colors.Transparent);
					rec.Stroke = new SolidColorBrush(Colors.Black);
					rec.StrokeThickness = 1;
					rec.Width = 20;
					rec.Height = 20;
					rec.MouseDown += R_MouseDown;
					rec.MouseLeftButtonDown += R_MouseLeftButtonDown;
					rec.Tag = Guid.NewGuid().ToString();
					rec.AllowDrop = true;
					listEditRec.Add(new RectangleHelper { Name = rec.Tag.ToString(), Index = index, Rectangle = rec });
					double lat = (mapShapeBase.Locations[index].Latitude + mapShapeBase.Locations[index - 1].Latitude) / 2;
					double lng = (mapShapeBase.Locations[index].Longitude + mapShapeBase.Locations[index - 1].Longitude) / 2;
					polygonPointLayer.AddChild(rec, new Microsoft.Maps.MapControl.WPF.Location(lat, lng), PositionOrigin.Center);
				}
				item.Rectangle.Fill = new SolidColorBrush(Colors.Transparent);
			}
			_map.MouseLeftButtonUp -= _map_MouseLeftButtonUp;
		}
		/// <summary>
		/// Converts the click to a map location. For a circle, the second location is the point 100
		/// px right and 100 px down from the click, so the initial radius depends on the zoom. Each
		/// click replaces the circle's locations and resets it to two handles. For other shapes,
		/// each click appends one vertex and one handle.
		/// </summary>
		private void _map_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			var p = e.GetPosition(_map);
			var loc = _map.ViewportPointToLocation(new System.Windows.Point(p.X, p.Y));
			Location loc2 = null;
			if (mapShapeBase is MapCircle)
			{
				loc2 = _map.ViewportPointToLocation(new System.Windows.Point(p.X + 100, p.Y + 100));
				mapShapeBase.Locations = new LocationCollection() { loc, loc2 };
			}
			else
			{
				mapShapeBase.Locations.Add(loc);
			}
			Rectangle rec = new Rectangle();
			rec.Fill = new SolidColorBrush(Colors.Transparent);
			rec.Stroke = new SolidColorBrush(Colors.Transparent);
			rec.StrokeThickness = 2;
			rec.Width = 20;
			rec.Height = 20;
			rec.MouseDown += R_MouseDown;
			rec.MouseLeftButtonDown += R_MouseLeftButtonDown;
			rec.Tag = Guid.NewGuid().ToString();
			rec.AllowDrop = true;
			listRec.Add(new RectangleHelper { Name = rec.Tag.ToString(), Rectangle = rec });
			if (loc2 != null)
			{
				polygonPointLayer.Children.Clear();
				Rectangle rec2 = new Rectangle();
				rec2.Fill = new SolidColorBrush(Colors.Transparent);
				rec2.Stroke = new SolidColorBrush(Colors.Transparent);
				rec2.StrokeThickness = 2;
				rec2.Width = 20;
				rec2.Height = 20;
				rec2.MouseDown += R_MouseDown;
				rec2.MouseLeftButtonUp += R_MouseLeftButtonDown;
				rec2.Tag = Guid.NewGuid().ToString();
				rec2.AllowDrop = true;
				listRec = new List<RectangleHelper>();
				listRec.Add(new RectangleHelper { Name = rec.Tag.ToString(), Rectangle = rec });
				listRec.Add(new RectangleHelper { Name = rec2.Tag.ToString(), Rectangle = rec2 });

				polygonPointLayer.AddChild(rec, loc, PositionOrigin.Center);
				polygonPointLayer.AddChild(rec2, loc2, PositionOrigin.Center);
				NewPolygonLayer.Children.Clear();
				NewPolygonLayer.Children.Add(mapShapeBase);
			}
			else
			{
				polygonPointLayer.AddChild(rec, loc, PositionOrigin.Center);
				if (!NewPolygonLayer.Children.Contains(mapShapeBase)) NewPolygonLayer.Children.Add(mapShapeBase);
			}
			// The map is not focusable by default, so focus is set explicitly here after each
			// point.
			_map.Focus();
		}

		/// <summary>
		/// Outside edit mode, the drag target is cleared. In edit mode, this handle becomes the
		/// drag target, and the event is marked handled so the map's own handlers do not see the
		/// press.
		/// </summary>
		private void R_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (!_isEdit)
			{
				curPointName = "";
				currentRec = null;
			}
			else
			{
				curPointName = (sender as System.Windows.Shapes.Rectangle).Tag.ToString();
				currentRec = sender as System.Windows.Shapes.Rectangle;
				e.Handled = true;
			}
		}
		private void R_MouseLeftButtonUp1(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (!_isEdit)
			{
				curPointName = "";
				currentRec = null;
			}
			else
			{
				curPointName = (sender as System.Windows.Shapes.Rectangle).Tag.ToString();
				currentRec = sender as System.Windows.Shapes.Rectangle;
				e.Handled = true;
			}
		}
		/// <summary>
		/// Keeps presses on handles from bubbling to the map.
		/// </summary>
		private void R_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			e.Handled = true;
		}

		/// <summary>
		/// A drag moves the handle only after the left button has been held for more than 100 ms,
		/// measured from the first move. Dragging a midpoint promotes it: it is inserted into
		/// listRec at its Index, and a new location is inserted into the shape there. Example: a
		/// midpoint with Index 1 becomes vertex 1, and the old vertex 1 shifts to 2. The handle and
		/// Locations[index] then follow the pointer.
		/// </summary>
		private void MapWithPolygon_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
		{
			if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
			{
				if (_lastClick == 0)
				{
					_lastClick = e.Timestamp;
				}
				if (e.Timestamp - _lastClick > 100)
				{
					if (currentRec != null)
					{
						var p = e.GetPosition(_map);
						var loc = _map.ViewportPointToLocation(new System.Windows.Point(p.X, p.Y));

						if (listRec.Count(d => d.Name == curPointName) == 0)
						{
							var rec2 = listEditRec.FirstOrDefault(d => d.Name == curPointName);
							if (rec2 == null) return;
							listRec.Insert(rec2.Index, rec2);
							mapShapeBase.Locations.Insert(rec2.Index, loc);
						}
						var rec = listRec.First(d => d.Name == curPointName);
						polygonPointLayer.Children.Remove(rec.Rectangle);
						polygonPointLayer.AddChild(rec.Rectangle, loc, PositionOrigin.Center);

						var index = listRec.FindIndex(d => d.Name == curPointName);

						mapShapeBase.Locations[index] = loc;
					}
				}
			}
			else
			{
				// Releasing the button resets the timer, so the next drag waits another 100 ms.
				_lastClick = 0;
			}


		}
		/// <summary>
		/// Runs on every mouse-up while a fence is active. It rebuilds the midpoint handles for the
		/// current vertices, then clears the drag target, which ends any drag.
		/// </summary>
		private void _map_fence_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			foreach (var old in listEditRec.Where(d => !listRec.Contains(d)))
				polygonPointLayer.Children.Remove(old.Rectangle);
			listEditRec = new List<RectangleHelper>();
			foreach (var item in listRec)
			{
				if (_isEdit) item.Rectangle.Stroke = new SolidColorBrush(Colors.Black); else item.Rectangle.Stroke = new SolidColorBrush(Colors.Transparent);
				var index = listRec.FindIndex(d => d == item);
				// This mirrors EditElectronicFence. Earlier unused midpoint handles are removed
				// first, so each mouse-up leaves one handle for each vertex after the first.
				if (index > 0)
				{
					var rec = new Rectangle();
					rec.Fill = new SolidColorBrush(Colors.Transparent);
					rec.Stroke = new SolidColorBrush(Colors.Black);
					rec.StrokeThickness = 1;
					rec.Width = 20;
					rec.Height = 20;
					rec.MouseDown += R_MouseDown;
					rec.MouseLeftButtonDown += R_MouseLeftButtonDown;
					rec.Tag = Guid.NewGuid().ToString();
					rec.AllowDrop = true;
					listEditRec.Add(new RectangleHelper { Name = rec.Tag.ToString(), Index = index, Rectangle = rec });
					double lat = (mapShapeBase.Locations[index].Latitude + mapShapeBase.Locations[index - 1].Latitude) / 2;
					double lng = (mapShapeBase.Locations[index].Longitude + mapShapeBase.Locations[index - 1].Longitude) / 2;
					polygonPointLayer.AddChild(rec, new Microsoft.Maps.MapControl.WPF.Location(lat, lng), PositionOrigin.Center);
				}
				item.Rectangle.Fill = new SolidColorBrush(Colors.Transparent);
			}

			currentRec = null;
			curPointName = "";
		}
		#endregion

		#region 属性结构

		/// <summary>
		/// Mirrors the JSON returned by the REST Locations service. The geocoding code reads only
		/// statusCode, resourceSets[0].resources[0] and address.formattedAddress, after checking
		/// that each list has at least one entry.
		/// </summary>
		private class AddressJson
		{
			public List<resourceSet> resourceSets { get; set; }
			public int statusCode { get; set; }
			public string statusDescription { get; set; }
		}

		private class resourceSet
		{
			public List<resource> resources { get; set; }
		}
		private class resource
		{
			public string name { get; set; }
			public address address { get; set; }
		}

		private class address
		{
			public string addressLine { get; set; }
			public string adminDistrict { get; set; }
			public string adminDistrict2 { get; set; }
			public string countryRegion { get; set; }
			public string formattedAddress { get; set; }
			public string locality { get; set; }
			public string postalCode { get; set; }
		}

		#endregion
	}
}
