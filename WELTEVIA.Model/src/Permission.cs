/*
 * Permission flags arranged as a tree. Permission groups the feature areas, and each area is
 * either a single int or a nested object whose int members flag individual actions. No logic runs
 * here; what a given number grants is decided by the code that reads these values. Every value is
 * a plain settable member with no notification.
 */
namespace WELTEVIA.Model
{
    /// <summary>
    /// Top-level areas come in two forms. location, serversManagement, board and events are single
    /// ints, while the other members are nested objects that stay null until assigned.
    /// </summary>
    public class Permission
    {
        public int location { get; set; }
        
        public EvidenceCenter evidenceCenter { get; set; }

        public RealtimeVideo realtimeVideo { get; set; }
        public Fence fence { get; set; }
        public Report report { get; set; }
        public InformationManagement informationManagement { get; set; }
        public int serversManagement { get; set; }
        public Other other { get; set; }
        public int board { get; set; }
        public DeviceManagement DeviceManagement { get; set; }
        public int events { get; set; }
        public Playback playback { get; set; }

    }

    //更改类名这块要修改数据表字段
    public class Fence
    {
        /// <summary>
        /// Each action is an int flag with no range check.
        /// </summary>
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }

    /// <summary>
    /// One int flag per report type.
    /// </summary>
    public class Report
    {
        public int onofflineReport { get; set; }
        public int mileageReport { get; set; }
        public int alarmReport { get; set; }
        public int oilReport { get; set; }
        public int gpsReport { get; set; }
        public int dmsAndAdasReport { get; set; }
        public int driverAttendanceReport { get; set; }
        public int speedReport { get; set; }
        public int passengerFlowReport { get; set; }
    }

    /// <summary>
    /// Groups seven management blocks. Each block has the same add, delete, query and update shape
    /// but is a separate type.
    /// </summary>
    public class InformationManagement
    {
        public VehicleManagement vehicleManagement { get; set; }
        public FleetManagement fleetManagement { get; set; }
        public DriverManagement driverManagement { get; set; }
        public UserManagement userManagement { get; set; }
        public RoleManagement roleManagement { get; set; }
        public AlarmManagement alarmManagement { get; set; }
        public AutoDownloadManagement autoDownloadManagement { get; set; }

    }

    /// <summary>
    /// The four-action shape repeats in each management class below. Because they are distinct
    /// types, an instance of one cannot be assigned to a property of another.
    /// </summary>
    public class VehicleManagement
    {
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }

    public class FleetManagement
    {
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }


    public class DriverManagement
    {
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }

    public class UserManagement
    {
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }

    public class RoleManagement
    {
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }

    public class AlarmManagement
    {
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }

    public class AutoDownloadManagement
    {
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }

    /// <summary>
    /// Pairs a vehicle-management block with a server-management block.
    /// </summary>
    public class ServersManagement
    {
        public VehicleManagement vehicleManagement { get; set; }
        public ServerManagement serverManagement { get; set; }
    }

    public class ServerManagement
    {
        public int add { get; set; }
        public int delete { get; set; }
        public int query { get; set; }
        public int update { get; set; }
    }
    /// <summary>
    /// Apart from DeviceParameter, every entry is a nullable int, so null (not set) stays distinct
    /// from 0.
    /// </summary>
    public class DeviceManagement
    {

        public int DeviceParameter { get; set; }
        public int? Intercom { get; set; }
        public int? CloudBroadcast { get; set; }
        public int? listence { get; set; }
        public int? Reboot { get; set; }
        public int? Reset { get; set; }
        public int? Oiloff { get; set; }
        public int? Oilon { get; set; }
        public int? Poweroff { get; set; }
        public int? Poweron { get; set; }
        public int? Gsensor { get; set; }
        public int? Txt_send { get; set; }
        public int? DeviceUpdate { get; set; }
        public int? Format { get; set; }
        public int? FlowLimit { get; set; }
    }

    /// <summary>
    /// Flags for account actions and for handling alarm information.
    /// </summary>
    public class Other
    {
        public int login { get; set; }
        public int logout { get; set; }
        public int changePassword { get; set; }
        public int disposeAlarmInfo { get; set; }

    }

    /// <summary>
    /// One int flag per board type.
    /// </summary>
    public class Board
    {
        public int userBoard { get; set; }
        public int deviceBoard { get; set; }
        public int fleetBoard { get; set; }
        public int alarmBoard { get; set; }
    }

    /// <summary>
    /// Separate flags for the map view and the video view.
    /// </summary>
    public class RealtimeVideo
    {
        public int map { get; set; }
        public int video { get; set; }
    }

    /// <summary>
    /// These are public fields, not properties, so code that reflects only over properties will not
    /// see them.
    /// </summary>
    public class EvidenceCenter
    {
        public int share;

        public int download;

        public int view;
    }

    /// <summary>
    /// One flag per playback kind: video, track, picture, trip and voice.
    /// </summary>
    public class Playback
    {
        public int video { get; set; }
        public int track { get; set; }
        public int picture { get; set; }
        public int trip { get; set; }
        public int voice { get; set; }
    }
}
