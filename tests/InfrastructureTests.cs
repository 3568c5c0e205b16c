/*
 * Tests the client's infrastructure without a UI. LocalParamManager settings are saved, reloaded
 * and read from damaged files in a temporary folder. DESEncrypter is checked for round trips, and
 * player accounts keep their password in both plain and encrypted form. Helper's alarm-type list
 * and speed conversion are covered, as are DownloadTask's progress and size rules. The settings
 * tests change static state, so they run one after another in a single collection.
 */
using System;
using System.IO;
using System.Linq;
using VSBase.Localization;
using WELTEVIA.Fenrolia;
using WELTEVIA.Fenrolia.Media;
using WELTEVIA.Infrastructure;
using WELTEVIA.Infrastructure.LocalParam;
using WELTEVIA.Infrastructure.Services;
using Xunit;

namespace WELTEVIA.Tests
{
    /// <summary>
    /// LocalParamManager keeps its settings in static fields, so every test that reads them is in
    /// this one class (xunit runs a class's tests one after another). Each test points the manager
    /// at files in its own temporary folder, as the client does at start-up. Other tests that use
    /// LocalParamManager can join the collection "LocalParamManager" so as not to run alongside.
    /// </summary>
    [Collection("LocalParamManager")]
    public class LocalParamManagerTests : LocalSettingsInTempFolder
    {
        /// <summary>
        /// Clearing Config makes the next read of it load from the file again, which is how these
        /// tests tell a saved value from one still held in memory.
        /// </summary>
        private static LocalParams Reload()
        {
            LocalParamManager.Config = null;
            return LocalParamManager.Config;
        }

        [Fact]
        public void Settings_are_saved_and_loaded_back_with_the_player_password_stored_encrypted()
        {
            // With no settings file in the temporary folder, this first read builds the defaults
            // that the tests then change.
            LocalParams cfg = LocalParamManager.Config;
            cfg.Normal.Theme = "skin.dark";
            cfg.Normal.Culture = Cultures.en_US;
            cfg.Normal.HomeModule = ModuleTypes.Playback;
            cfg.GIS.SpeedUnit = SpeedUnit.Mile;
            cfg.GIS.TrackConfig.SpeedLimit = 150;
            cfg.Video.CellMax = 16;
            cfg.Video.VideoUnClose.Add(new VideoParamCH { DeviceNo = "D100", Number = 3 });
            cfg.Alarm.IO3 = "Door";
            cfg.MultiScreens.Items.Add(new ScreenDisplayItem { ScreenIndex = 1, ModuleType = ModuleTypes.Live });
            cfg.Player.Accounts.Add(new PlayerAccountInfo { Index = 2, UserName = "op", Password = "S3cret!" });
            var account = new LogInAccount { Account = "boss", RememberPassword = true, Password = DESEncrypter.DesEncrypt("pw") };
            var record = new LogInRecord { Server = new LogInServer { Address = "127.0.0.5", Port = 6608, Name = "HQ" }, LastLogInAccount = account };
            record.Accounts.Add(account);
            cfg.LoginParameters.LoginRecords.Add(record);
            cfg.LoginParameters.LastLoginRecordId = record.GUID;
            LocalParamManager.Save();

            string xml = File.ReadAllText(LocalParamManager.ConfigFile);
            // The plain player password must not reach the file. Encryption gives the same output
            // for the same input, so the expected cipher text can be built here and searched for.
            Assert.DoesNotContain("S3cret!", xml);
            Assert.Contains(DESEncrypter.DesEncrypt("S3cret!"), xml);

            LocalParams loaded = Reload();
            Assert.NotSame(cfg, loaded);
            Assert.Equal("skin.dark", loaded.Normal.Theme);
            Assert.Equal(Cultures.en_US, loaded.Normal.Culture);
            Assert.Equal(ModuleTypes.Playback, loaded.Normal.HomeModule);
            Assert.Equal(SpeedUnit.Mile, loaded.GIS.SpeedUnit);
            Assert.Equal(150, loaded.GIS.TrackConfig.SpeedLimit);
            Assert.Equal(16, loaded.Video.CellMax);
            Assert.Equal("D100", loaded.Video.VideoUnClose.Single().DeviceNo);
            // IO3 is read back through IONames[2], so the IO names are indexed from zero.
            Assert.Equal("Door", loaded.Alarm.IONames[2]);
            Assert.Equal(ModuleTypes.Live, loaded.MultiScreens.Items.Single().ModuleType);

            PlayerAccountInfo op = loaded.Player.Accounts.Single(a => a.UserName == "op");
            Assert.Equal("S3cret!", op.Password);
            Assert.Equal(2, op.Index);

            LogInRecord rec = loaded.LoginParameters.LoginRecords.Single();
            Assert.Equal(record.GUID, loaded.LoginParameters.LastLoginRecordId);
            Assert.Equal(record.GUID, rec.GUID);
            Assert.Equal("127.0.0.5", rec.Server.Address);
            Assert.Equal(6608, rec.Server.Port);
            Assert.Equal("boss", rec.LastLogInAccount.Account);
            // The login password was encrypted by the caller before saving, so it comes back still
            // encrypted and has to be decrypted here.
            Assert.Equal("pw", DESEncrypter.DesDecrypt(rec.Accounts.Single().Password));
        }

        [Fact]
        public void First_load_without_a_file_gives_defaults_with_the_builtin_admin_account()
        {
            LocalParams cfg = LocalParamManager.Config;

            PlayerAccountInfo admin = Assert.Single(cfg.Player.Accounts);
            Assert.Equal("admin", admin.UserName);
            Assert.Equal("admin", admin.Password);
            Assert.True(admin.IsAdmin);
            Assert.Equal(Cultures.zh_CN, cfg.Normal.Culture);
            Assert.Equal(SpeedUnit.KM, cfg.GIS.SpeedUnit);
            // Reading Config creates no settings file, and only Save writes one.
            Assert.False(File.Exists(LocalParamManager.ConfigFile));

            LocalParamManager.Save();
            // The built-in admin password survives being encrypted on save and decrypted on load.
            Assert.Equal("admin", Reload().Player.Accounts.Single().Password);
        }

        [Fact]
        public void A_player_mode_login_record_is_dropped_on_load()
        {
            LocalParams cfg = LocalParamManager.Config;
            // Of these two records, only the Server-mode one should still be there after the
            // reload.
            cfg.LoginParameters.LoginRecords.Add(new LogInRecord { LogInMode = LogInMode.Player, Server = new LogInServer { Name = "player" } });
            cfg.LoginParameters.LoginRecords.Add(new LogInRecord { LogInMode = LogInMode.Server, Server = new LogInServer { Name = "HQ" } });
            LocalParamManager.Save();

            LogInRecord left = Assert.Single(Reload().LoginParameters.LoginRecords);
            Assert.Equal("HQ", left.Server.Name);
        }

        [Fact]
        public void A_damaged_settings_file_falls_back_to_defaults()
        {
            // A truncated document that cannot be read as settings.
            File.WriteAllText(LocalParamManager.ConfigFile, "<LocalParams><Normal>");

            LocalParams cfg = LocalParamManager.Config;

            // The defaults come back in place of the unreadable file: the blue theme and the
            // single admin account.
            Assert.Equal("skin.blue", cfg.Normal.Theme);
            Assert.Equal("admin", cfg.Player.Accounts.Single().UserName);

            // A damaged language list alone keeps the settings that were read.
            cfg.Normal.Theme = "skin.dark";
            LocalParamManager.Save();
            // Only the language list is damaged here, after the settings were saved.
            File.WriteAllText(LocalParamManager.CulturesConfigFile, "<CulturesConfig>");
            Assert.Equal("skin.dark", Reload().Normal.Theme);
        }

        [Fact]
        public void The_language_list_is_written_on_first_load_and_read_from_the_file_afterwards()
        {
            // The read is done only for its side effect: loading the settings writes the language
            // list when it is missing.
            _ = LocalParamManager.Config;

            Assert.True(File.Exists(LocalParamManager.CulturesConfigFile));
            var langs = LocalParamManager.CulturesConfig.Langs;
            // The list holds one entry for each Cultures value.
            Assert.Equal(Enum.GetValues(typeof(Cultures)).Length, langs.Count);
            Assert.Equal("English", langs.Single(l => l.Culture == Cultures.en_US).Text);
            // A culture without a description shows its name, '_' as '-'.
            Assert.Equal("GlobalSetting", langs.Single(l => l.Culture == Cultures.GlobalSetting).Text);

            var mine = new CulturesConfig();
            mine.Langs.Add(new LanaguageInfo { Culture = Cultures.en_US, Text = "EN only" });
            // A list written by hand is read from the file on the next load instead of being
            // rebuilt.
            VSBase.Helper.SerializeToXml(mine, LocalParamManager.CulturesConfigFile);
            Reload();
            Assert.Equal("EN only", LocalParamManager.CulturesConfig.Langs.Single().Text);
        }

        /// <summary>
        /// Results are rounded to two decimals with trailing zeros dropped: 100 km/h is about
        /// 53.996 knots and shows as "54". A KNOT source gives an empty string here.
        /// </summary>
        [Theory]
        [InlineData(SpeedUnit.KM, 100, SpeedUnit.KM, "100")]
        [InlineData(SpeedUnit.KM, 100, SpeedUnit.Mile, "62.14")]
        [InlineData(SpeedUnit.KM, 100, SpeedUnit.KNOT, "54")]
        [InlineData(SpeedUnit.Mile, 50, SpeedUnit.NauticalMile, "43.45")]
        [InlineData(SpeedUnit.Mile, 10, SpeedUnit.KM, "16.09")]
        [InlineData(SpeedUnit.NauticalMile, 10, SpeedUnit.KM, "18.52")]
        [InlineData(SpeedUnit.NauticalMile, 10, SpeedUnit.Mile, "11.51")]
        [InlineData(SpeedUnit.KNOT, 10, SpeedUnit.KM, "")]
        public void Speeds_are_shown_in_the_configured_unit(SpeedUnit from, double speed, SpeedUnit shown, string expected)
        {
            // The conversion reads its target unit from the shared settings, so the unit is set
            // before the call.
            LocalParamManager.Config.GIS.SpeedUnit = shown;

            Assert.Equal(expected, Helper.ConvertSpeedToLocal(from, speed, false));
        }
    }

    public class DESEncrypterTests
    {
        [Theory]
        [InlineData("admin")]
        [InlineData("")]
        [InlineData("Pässwörd 密码 with a longer tail!")]
        public void Encrypted_text_is_base64_and_decrypts_back(string plain)
        {
            // DES works on 8-byte blocks, so the decoded Base64 length is a multiple of 8, even
            // for the empty string.
            string enc = DESEncrypter.DesEncrypt(plain);

            Assert.NotEqual(plain, enc);
            Assert.Equal(0, Convert.FromBase64String(enc).Length % 8);
            // The same input always gives the same cipher text, which lets saved files be
            // compared.
            Assert.Equal(enc, DESEncrypter.DesEncrypt(plain));
            Assert.Equal(plain, DESEncrypter.DesDecrypt(enc));
        }

        [Fact]
        public void Player_account_keeps_only_the_encrypted_password_for_saving()
        {
            // Password and PasswordEncrypted are two views of one value, and setting either one
            // updates the other.
            var acc = new PlayerAccountInfo { Password = "1234" };
            Assert.Equal("1234", DESEncrypter.DesDecrypt(acc.PasswordEncrypted));

            acc.PasswordEncrypted = DESEncrypter.DesEncrypt("5678");
            Assert.Equal("5678", acc.Password);

            // A blank encrypted value clears both views to null instead of failing.
            acc.PasswordEncrypted = " ";
            Assert.Null(acc.Password);
            Assert.Null(acc.PasswordEncrypted);
        }
    }

    public class AlarmTypeTests
    {
        [Fact]
        public void Alarm_types_are_the_event_types_between_1000_and_2000()
        {
            // Alarm types are the event types numbered 1001 to 1999. Speed and ACC events fall
            // outside that range.
            var alarms = Helper.GetAlarmTypes();

            Assert.Contains(EventType.H_VideoLost, alarms);
            Assert.Contains(EventType.H_ALARM_EC_ADAS_FORWARD_COLLISION, alarms);
            Assert.DoesNotContain(EventType.H_UnknowEvent, alarms);
            Assert.DoesNotContain(EventType.OverSpeed, alarms);
            Assert.DoesNotContain(EventType.ParkAccOn, alarms);
            Assert.All(alarms, et => Assert.InRange((int)et, 1001, 1999));
            // Every call returns the same list instance, so the list is built only once.
            Assert.Same(alarms, Helper.GetAlarmTypes());
        }
    }

    public class DownloadTaskTests
    {
        [Theory]
        [InlineData(-1, 0, null)]
        [InlineData(101, 0, null)]
        [InlineData(0, 0, "0%")]
        [InlineData(45, 45, "45%")]
        [InlineData(100, 100, "100%")]
        public void Progress_outside_0_to_100_is_ignored(int value, int progress, string desc)
        {
            // A value outside 0 to 100 is ignored: Progress stays 0 and ProgressDesc stays null.
            // Any accepted value is shown as a percentage.
            var task = new DownloadTask();

            task.Progress = value;

            Assert.Equal(progress, task.Progress);
            Assert.Equal(desc, task.ProgressDesc);
        }

        [Fact]
        public void Download_range_defaults_to_the_record_and_size_follows_the_share_downloaded()
        {
            var begin = new DateTime(2026, 1, 1, 8, 0, 0);
            // The download range defaults to the record's own begin and end.
            var task = new DownloadTask { RecordInfo = new RecordInfo { Begin = begin, End = begin.AddSeconds(60), FileLenght = 100 } };

            Assert.Equal(begin, task.DownloadBegin);
            Assert.Equal(begin.AddSeconds(60), task.DownloadEnd);
            Assert.Equal(100, task.RecordSize);

            // RecordSize scales the file length by the part of the record's time being downloaded:
            // 30 of 60 seconds of a 100-byte file gives 50. A task without a record gives 0.
            task.DownloadEnd = begin.AddSeconds(30);
            Assert.Equal(50, task.RecordSize);
            Assert.Equal(0, new DownloadTask().RecordSize);
        }
    }
}
