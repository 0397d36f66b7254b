using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

using UnityEngine;

using Jalsato.Sentry;
using Jalsato.Ville;

namespace Jalsato.Service.Eden
{
    using LitJson = Jalsato.Ville.LitJson;

    public class Logger
    {
        /// <summary>
        /// 重大なエラー.
        /// </summary>
        public class Fatal : LoggerBase
        {
            public Fatal() : base(FATAL_ID, "ext://log/fatal_log", "Fatal", string.Empty)
            {
            }

            public static void Add(int errorCode, string format, string callStack, params object[] args)
            {
                ((Fatal)GetLoggerInstance(typeof(Logger.Fatal))).add(errorCode, format, callStack, args);
            }

            public void add(int errorCode, string format, string callStack, params object[] args)
            {
                // ログを作るコストが高くなるので、推奨は、string.Formatを通してくること.
                string param = getStringWithFormat(format, args);
                Log log = new Log(Id);
                log.Add(Logger.Key.ErrorCode, errorCode.ToString());
                log.Add(Logger.Key.Message, LogMessage<EdenLogMessage>.EscapeNewLine(param));
                log.Add(Logger.Key.CallStack, callStack);

                Add(log);
            }
        }

        /// <summary>
        /// エラー.
        /// </summary>
        public class Error : Message
        {
            public Error() : base(ERROR_ID, "ext://log/error_log", "Error")
            {
            }

            public static void Add(string format, params object[] args)
            {
                ((Error)GetLoggerInstance(typeof(Logger.Error))).add(format, args);
            }
        }
        /// <summary>
        /// 警告.
        /// </summary>
        public class Warning : Message
        {
            public Warning() : base(WARNING_ID, "ext://log/warning_log", "Warning")
            {
            }

            public static void Add(string format, params object[] args)
            {
                ((Warning)GetLoggerInstance(typeof(Logger.Warning))).add(format, args);
            }
        }

        public class Info
        {
            public Info(){}

            public class Device : LoggerBase
            {
                public Device() : base(INFO_DEVICE_ID, null, "Info", "Device")
                {
                }

                public override void OnSend()
                {
                    Log log = new Log(Id);

                    Dictionary<string, object> device = GetDeviceInfo();
                    foreach (string key in device.Keys)
                    {
                        log.Add(key, device[key].ToString());
                    }

                    Add(log);
                }
            }
        }

        public class Trace
        {
            public Trace(){}

            public class Progress : LoggerBase
            {
                public enum CheckPoint
                {
                    START,
                    JALSATO_LOGIN,
                    APP_LOGIN,
                    MASTER_LOAD,
                    ASSET_LOAD,
                    NOTICE,
                    OPENING,
                    MESSAGE,
                    INTRODUCTION,
                    PLANTING,
                    PLANT_GEM,
                    HARVESTING,
                    ANIMAL,
                    RARE_ANIMAL,
                    ANIMAL_MAX,
                    ENDING,
                    GARDEN_READY
                }

                private float lastEventTime = UnityEngine.Time.time;
                private static bool hasOldApp;

                public Progress() : base(TRACE_PROGRESS_ID, "ext://log/trace_progress_log", "Trace", "Progress")
                {
                }

                public static bool HasOldApp
                {
                    set { hasOldApp = value; }
                }

                public static void Add(CheckPoint cp)
                {
                    ((Trace.Progress)GetLoggerInstance(typeof(Logger.Trace.Progress))).add(cp);
                }

                public void add(CheckPoint cp)
                {
                    ErrorEngine.Log("trace progress " + cp);
                    float current = UnityEngine.Time.time;
                    Log log = new Log(Id);
                    log.Add(Key.CheckPoint, cp.ToString());
                    log.Add(Key.Network, getNetwork());
                    log.Add(Key.TimeSinceStart, current.ToString());
                    log.Add(Key.Elapsed, (current - lastEventTime).ToString());
                    log.Add(Key.Os, SystemInfo.operatingSystem);
                    log.Add(Key.Device, SystemInfo.deviceModel);
                    log.Add(Key.HasOldApp, hasOldApp ? 1 : 0);
                    Add(log);
                    lastEventTime = UnityEngine.Time.time;
                }

                private int getNetwork()
                {
                    switch (Application.internetReachability)
                    {
                        case NetworkReachability.NotReachable: return 0;
                        case NetworkReachability.ReachableViaCarrierDataNetwork: return 1;
                        case NetworkReachability.ReachableViaLocalAreaNetwork: return 2;
                    }
                    return (int)Application.internetReachability;
                }
            }

            public class Gem : LoggerBase
            {
                public enum RouteCode
                {
                    PURCHASE_LP = 4,
                    PURCHASE_PLANT = 5,
                    PURCHASE_DECORATION = 6,
                    REDUCE_PLANT_GROWTH_AT_PLANT_TAP = 7,
                    REDUCE_PLANT_GROWTH_AT_PLANT_MAX = 8,
                    CONTINUE_ANIMAL_HUNT = 9,
                    EXPAND_PLANT_MAX = 10,
                    EXPAND_ANIMAL_MAX_AT_PLUS_TAP = 11,
                    EXPAND_ANIMAL_MAX_AT_PLANT_TAP = 12,
                    EXPAND_STORED_MAX_AT_PLUS_TAP = 13,
                    EXPAND_STORED_MAX_AT_STORED_TAP = 14,
                    EXPAND_PLANT_MAX_AT_PLANT_TAP = 15,
                    NEIGHBOR_INCENTIVE_PICKUP = 16,
                    ANIMAL_GROWTH = 17,
                    ANIMAL_BREEDING = 18,
                    RETRY_ANIMAL_BREEDING = 19,
                    REDUCE_BREEDING_AT_BREEDING_MAX = 20,
                    REDUCE_BREEDING_AT_BREEDING_TAP = 21,
                    EXPAND_BREEDING_MAX_AT_PLUS_TAP = 22,
                    EXPAND_ANIMAL_MAX_AT_BREEDING_TAP = 23,
                    PURCHASE_MINIGAME_HEART = 24,
                    CONTINUE_MINIGAME = 25,
                    EXPAND_ANIMAL_STORED_MAX_AT_STORED_TAP = 26,
                    EXPAND_ANIMAL_STORED_MAX_AT_PLUS_TAP = 27,
                    EXPAND_ANIMAL_MAX_AT_ANIMAL_STORED = 28,
                    EXPAND_STORED_MAX_AT_PRESENT_BOX = 29,
                    EXPAND_BREEDING_MAX_AT_BREEDING_TAP_AND_SALE = 30,
                    EXPAND_PLANT_MAX_AT_PLANT_TAP_AND_SALE = 31,
                    CONTINUE_CONCENTRATION = 32,
                }

                public Gem() : base(TRACE_GEM_ID, "ext://log/trace_gem_log", "Trace", "Gem")
                {
                }

                public static void Add(RouteCode code, int activeIslandId, bool isDiscount = false)
                {
                    ((Trace.Gem)GetLoggerInstance(typeof(Logger.Trace.Gem))).AddLog(code, isDiscount, activeIslandId);
                }

                public void AddLog(RouteCode code, bool isDiscount, int activeIslandId)
                {
                    Log log = new Log(Id);
                    log.Add(Key.RouteCode, (int)code);
                    log.Add(Key.IsDiscount, isDiscount ? 1 : 0);
                    log.Add(Key.ActiveIslandId, activeIslandId);
                    Add(log);
                }
            }

            public class Payment : LoggerBase
            {
                public enum Status
                {
                    Succeeded = 1,
                    Failed = 2
                }

                public Payment() : base(TRACE_PAYMENT_ID, "ext://log/trace_payment_log", "Trace", "Payment")
                {
                }

                public static void Add(string id, string key, Status status)
                {
                    ((Trace.Payment)GetLoggerInstance(typeof(Logger.Trace.Payment))).AddLog(id, key, status);
                }

                public void AddLog(string id, string key, Status status)
                {
                    Log log = new Log(Id);
                    log.Add(Key.PaymentId, id);
                    log.Add(Key.PaymentKey, key);
                    log.Add(Key.PaymentStatus, (int)status);
                    Add(log);
                }
            }

            public class Playtime : LoggerBase
            {
                public enum StartEvent
                {
                    Start = 1,
                    Resume = 2
                }

                public enum EndEvent
                {
                    Pause = 1,
                    Restart = 2
                }

                private static StartEvent startEvent;
                private static float startTime;

                public Playtime() : base(TRACE_PLAYTIME_ID, "ext://log/trace_playtime_log", "Trace", "Playtime")
                {
                }

                public static void Start(StartEvent e)
                {
                    ((Trace.Playtime)GetLoggerInstance(typeof(Logger.Trace.Playtime))).AddStart(e);
                }

                public static void End(EndEvent e)
                {
                    ((Trace.Playtime)GetLoggerInstance(typeof(Logger.Trace.Playtime))).AddEnd(e);
                }

                public void AddStart(StartEvent e)
                {
                    startEvent = e;
                    startTime = UnityEngine.Time.time;
                }

                public void AddEnd(EndEvent e)
                {
                    Log log = new Log(Id);
                    log.Add(Key.Playtime, (UnityEngine.Time.time - startTime).ToString());
                    log.Add(Key.StartEvent, (int)startEvent);
                    log.Add(Key.EndEvent, (int)e);
                    Add(log);
                }
            }

            public class Invite : LoggerBase
            {
                public enum RouteType
                {
                    InviteNormal = 1,
                    InvitePack = 2,
                }

                public Invite() : base(TRACE_INVITE_ID, "ext://log/trace_invite_log", "Trace", "Invite")
                {
                }

                public static void Add(RouteType type, string inviteUserIds)
                {
                    ((Trace.Invite)GetLoggerInstance(typeof(Logger.Trace.Invite))).AddLog(type, inviteUserIds);
                }

                public void AddLog(RouteType type, string inviteUserIds)
                {
                    Log log = new Log(Id);
                    log.Add(Key.RouteType, (int)type);
                    log.Add(Key.InviteUserIds, inviteUserIds);
                    Add(log);
                }
            }
        }

        private static bool enable = false;

        private const int FATAL_ID = 1;
        private const int ERROR_ID = 2;
        private const int WARNING_ID = 3;

        private const int INFO_DEVICE_ID = 4;

        private const int TRACE_MEMORY_ID = 5;
        private const int TRACE_FPS_ID = 6;
        private const int TRACE_PROGRESS_ID = 7;
        private const int TRACE_GEM_ID = 8;
        private const int TRACE_PAYMENT_ID = 9;
        private const int TRACE_PLAYTIME_ID = 10;
        private const int TRACE_INVITE_ID = 11;

        public const int FATAL_2_ID = 12;
        public const int ERROR_2_ID = 13;
        public const int WARNING_2_ID = 14;

        private const int ERROR_LOG_INTERVAL = 10;//分

        public class Key
        {
            public const string Message = "message";
            public const string ErrorCode = "code";
            public const string CallStack = "call_stack";
            public const string CheckPoint = "check_point";
            public const string Network = "network";
            public const string RouteCode = "route_code";
            public const string IsDiscount = "is_discount";
            public const string PaymentId = "payment_id";
            public const string PaymentKey = "payment_key";
            public const string PaymentStatus = "status";
            public const string TimeSinceStart = "time_since_start";
            public const string Elapsed = "elapsed";
            public const string Os = "os";
            public const string Device = "device";
            public const string HasOldApp = "has_old_app";
            public const string Playtime = "playtime";
            public const string StartEvent = "start_event";
            public const string EndEvent = "end_event";
            public const string RouteType = "route_type";
            public const string InviteUserIds = "invite_user_ids";
			public const string ActiveIslandId = "active_island_id";
        }

        public class LogBuffer
        {
            public List<Log> log;
            public bool overflow;
            public LogBuffer()
            {
                log = new List<Log>();
                overflow = false;
            }
        }

        private sealed class LegacyLogBinder : System.Runtime.Serialization.SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new System.Runtime.Serialization.SerializationException("unexpected type in client log: " + typeName);
                }
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                if (type.IsArray) return IsAllowed(type.GetElementType());
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) || type.Assembly == typeof(Log).Assembly) return true;
                if (type.IsGenericType && type.Namespace == "System.Collections.Generic")
                {
                    foreach (Type arg in type.GetGenericArguments())
                    {
                        if (!IsAllowed(arg)) return false;
                    }
                    return true;
                }
                return false;
            }
        }

        public abstract class LoggerBase
        {
            protected const int version = 2;

            private LogBuffer logBuffer;
            protected readonly int Id;
            public readonly string Filename;
            public readonly string currentFile;
            public readonly string Type;
            public readonly string Name;
            protected int MaxEntries = 20;

            protected LoggerBase(int id, string filename, string type, string name = "")
            {
                logBuffer = new LogBuffer();
                Id = id;
                Type = type;
                Name = name;

                if (filename == null) return;

                Filename = filename;
                currentFile = filename + version;

                byte[] buffer = TripleDESUtility.ReadEncryptedBytes(this.Filename);
                if (buffer != null)
                {
                    // avoid hard deserialization of LogBuffer
                    MemoryStream ms = new MemoryStream(buffer);
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new LegacyLogBinder();

                    try
                    {
                        logBuffer.log = (List<Log>)bf.Deserialize(ms);
                    }
                    catch (System.Runtime.Serialization.SerializationException e)
                    {
                        ErrorEngine.LogError("failed to deserialize: " + e);
                        logBuffer.log = new List<Log>();
                    }
                    
                    try
                    {
                        logBuffer.overflow = (bool)bf.Deserialize(ms);
                    }
                    catch (System.IO.EndOfStreamException)
                    {
                        logBuffer.overflow = false;
                    }
                    catch (System.Runtime.Serialization.SerializationException)
                    {
                        logBuffer.overflow = false;
                    }
                }
                else
                {
                    //hardcode json
                    byte[] jsonBuffer = TripleDESUtility.ReadEncryptedBytes(this.currentFile);
                    if (jsonBuffer != null)
                    {
                        string json = Encoding.UTF8.GetString(jsonBuffer);
                        logBuffer = LitJson.JsonMapper.ToObject<LogBuffer>(json);
                    }
                }
            }

            protected string getStringWithFormat(string format, params object[] args)
            {
                string param = string.Empty;
                // integerでなく、objectを利用している為nullチェックを行う.
                try
                {
                    param = args.Length > 0 ? String.Format(format, args) : format;
                }
                catch (FormatException)
                {
                    param = format;
					for (int i = 0; i < args.Length; i++)
					{
						if (args[i] != null)
						{
							param += " " + args[i].ToString();
						}
					}
                }
                param = param.Replace("{", "_");
                param = param.Replace("}", "_");
                param = param.Replace("[", "_");
                param = param.Replace("]", "_");
                return param;
            }

            protected void Add(Log log)
            {
                try
                {
                    int maxEntries = MasterLogClientModel.GetSize(Id);
                    if (maxEntries <= 0)
                    {
                        maxEntries = MaxEntries;
                    }

                    if (maxEntries == 0)
                    {
                        logBuffer.overflow = true;
                        return;
                    }
                    else if (logBuffer.log.Count >= maxEntries )
                    {
                        logBuffer.log.RemoveRange(0, logBuffer.log.Count - maxEntries);
                        logBuffer.overflow = true;
                    }

                    logBuffer.log.Add(log);

                    if (Type.Equals("Warning"))
                    {
                        LitJson.JsonData json = new LitJson.JsonData();
                        json["time"] = log.Time;
                        json["data"] = new LitJson.JsonData();

                        LitJson.JsonData kv = new LitJson.JsonData();
                        foreach (string key in log.KeyValue.Keys)
                        {
                            kv[key] = log.KeyValue[key];
                        }

                        json["data"] = kv;
                    }
                }
                catch (System.Exception)
                {
                }
            }

            public void Save()
            {
                if (Filename == null) return;

                if (logBuffer.log.Count == 0) return; // skip

                try
                {
                    string json = LitJson.JsonMapper.ToJson(logBuffer);
                    byte[] jsonData = Encoding.UTF8.GetBytes(json);
                    TripleDESUtility.WriteEncryptedBytes(currentFile, jsonData);
                }
                catch (Exception e)
                {
                    ErrorEngine.LogWarning("failed to write client log for " + Type + "." + Name + " due to " + e.ToString());
                }

                if (Filename != null && FileUtility.FileExists(Filename))
                {
                    FileUtility.DeleteFile(Filename);
                }
            }

            public virtual void OnSend()
            {
            }

            public void Send(int forceCount = 0)
            {
                try
                {
                    OnSend();

                    int count = 0;
                    if (forceCount == 0)
                    {
                        int maxEntries = MasterLogClientModel.GetSize(Id);
                        if (maxEntries < 0)
                        {
                            maxEntries = MaxEntries;
                        }
                        count = Math.Min(logBuffer.log.Count, maxEntries);
                    }
                    else
                    {
                        count = Math.Min(logBuffer.log.Count, forceCount);
                    }

                    if (count == 0) return;

                    if (logBuffer.log.Count > count)
                    {
                        ErrorEngine.LogWarning("[Logger(" +Name +")] reduced log size from " + logBuffer.log.Count + " to " + count);
                        logBuffer.log.RemoveRange(0, logBuffer.log.Count - count);
                        logBuffer.overflow = true;
                    }

                    LitJson.JsonData json = new LitJson.JsonData();
                    for (int i = 0; i < count; i++)
                    {
                        Log log = logBuffer.log[i];
                        if (log == null)
                            continue;

                        LitJson.JsonData jd = new LitJson.JsonData();
                        jd["time"] = log.Time;
                        jd["data"] = new LitJson.JsonData();
                        LitJson.JsonData kv = new LitJson.JsonData();
                        foreach (string key in log.KeyValue.Keys)
                        {
                            kv[key] = log.KeyValue[key];
                        }
                        jd["data"] = kv;
                        json.Add(jd);
                    }

                    CommunicationModule model = new CommunicationModule();
                    model.LogClient(
                        this.Id,
                        logBuffer.overflow ? 1 : 0,
                        json.ToJson(), response =>
                    {
                        // 12001: Hour is not between 0 and 23
                        // 12002: Log is disappeared
                        if (response.ErrorCode != 200 && response.ErrorCode != 12002)
                        {
                            ErrorEngine.LogError("failed to send client log. response=" + response + " json=" + json.ToJson());
                        }
                    }, new List<int> { 12001, 12002 });//400,200で返ってくる時があるが、正常として扱ってもらわないと、正しかったものも削除されてしまう
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    try
                    {
                        logBuffer.log.Clear();

                        if (Filename != null && FileUtility.FileExists(Filename))
                        {
                            FileUtility.DeleteFile(Filename);
                        }

                        if ( currentFile != null && FileUtility.FileExists(currentFile) )
                        {
                            FileUtility.DeleteFile(currentFile);
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            public void Dump(string s = "") 
            {
                StringBuilder sb = new StringBuilder(s);

                sb.Append("Dump ").AppendLine(this.GetType().ToString())
                    .AppendFormat("count={0}", logBuffer.log.Count).AppendLine();

                foreach (Log log in logBuffer.log)
                {
                    sb.AppendLine(log.ToString());
                }
            }
        }

        public abstract class Message : LoggerBase
        {
            public Message(int id, string type, string name = "")
                : base(id, type, name, string.Empty)
            {
            }
            protected void add(string format, params object[] args)
            {
                // ログを作るコストが高くなるので、推奨は、string.Formatを通してくること.
                string param = getStringWithFormat(format, args);
                StackTrace st = new StackTrace(true);
                Log log = new Log(Id);
                log.Add(Logger.Key.Message, LogMessage<EdenLogMessage>.EscapeNewLine(param));
                log.Add(Logger.Key.CallStack, st.ToString());

                Add(log);
            }
        }

        private Dictionary<Type, LoggerBase> LoggerMap;
        private Logger()
        {
            LoggerMap = new Dictionary<Type, LoggerBase>();

            addLogger(new Fatal());
            addLogger(new Error());
            addLogger(new Warning());

            addLogger(new Info.Device());

            addLogger(new Trace.Progress());
            addLogger(new Trace.Gem());
            addLogger(new Trace.Payment());
            addLogger(new Trace.Playtime());
            addLogger(new Trace.Invite());
        }

        private static Logger sInst = null;
        
        public void SetEnable(bool enable)
        {
            Logger.enable = enable;
        }

        private DateTime lastSent = DateTime.MinValue;
        private int interval = ERROR_LOG_INTERVAL;
        public void SetInterval(int interval)
        {
            this.interval = interval;
        }


        private void addLogger(LoggerBase logger)
        {
            LoggerMap.Add(logger.GetType(), logger);
        }

        public static Logger GetInstance()
        {
            if (sInst == null)
            {
                sInst = new Logger();
            }
            return sInst;
        }

        public void DestroyInstance()
        {
            Save();
        }

        public static LoggerBase GetLoggerInstance(Type type)
        {
            return Logger.GetInstance().LoggerMap[type];
        }

        public void Save()
        {
            string logDir = "ext://log/";
            if (!FileUtility.DirectoryExists(logDir))
            {
                FileUtility.CreateDirectory(logDir);
#if UNITY_IPHONE
				NativeMisc.AddSkipBackupAttribute( FileUtility.GetTrueFilePath( logDir ) );
#endif
            }
            foreach (LoggerBase logger in LoggerMap.Values)
            {
                logger.Save();
            }
            sInst = null;
        }

        public void Send(bool skipDevInfo = false)
        {
            foreach (LoggerBase logger in LoggerMap.Values)
            {
                if (skipDevInfo && logger is Info.Device) continue;

                logger.Send();
            }
        }

        public void SendPeriodically()
        {
            if (DateTime.Now - TimeSpan.FromMinutes(interval) < lastSent)
            {
                return;
            }

            if (enable == false)
            {
                //これ以降もログが削除されない
                return;
            }

            Send(true);
            lastSent = DateTime.Now;
        }

        public static Dictionary<string, object> GetDeviceInfo()
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();

            dic.Add("dui", SystemInfo.deviceUniqueIdentifier);
            dic.Add("dm", SystemInfo.deviceModel);
            dic.Add("dn", SystemInfo.deviceName);
            dic.Add("dt", SystemInfo.deviceType);
            dic.Add("os", SystemInfo.operatingSystem);
            dic.Add("sms", SystemInfo.systemMemorySize);
            dic.Add("gms", SystemInfo.graphicsMemorySize);
            dic.Add("pc", SystemInfo.processorCount);
            dic.Add("pt", SystemInfo.processorType);
            dic.Add("gpf", SystemInfo.graphicsPixelFillrate);
            dic.Add("gsl", SystemInfo.graphicsShaderLevel);
            dic.Add("country", "JP");
            dic.Add("shgt", Screen.height);
            dic.Add("swdt", Screen.width);
            dic.Add("sdpi", Screen.dpi);
            dic.Add("av", "1.0.2394");
            /**
             * #6243 ログイン落ちが大量発生。null参照ログ大量発生。お知らせダウンロードできない事象
             * CPUが判定できない端末での例外.
             */
            string ess = null;
            long aes = 0L;
            long ais = 0L;
            try
            {
                ess = Stats.GetExternalStorageState();
                aes = Stats.GetAvailableExternalStorage();
                ais = Stats.GetAvailableInternalStorage();
            }
            catch(Exception)
            {
            }
            finally
            {
                dic.Add("ess", ess);
                dic.Add("aes", aes);
                dic.Add("ais", ais);
            }

            return dic;
        }
    }
}
