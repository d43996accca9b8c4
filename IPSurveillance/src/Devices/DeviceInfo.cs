/*
 * Holds the settings of one camera channel: address and login, grouping and sort order, buzzer and
 * alarm flags, recording mode and scheduler, connection mode, PTZ and e-mail options. All values
 * come in through the one constructor. Most can be changed later through properties, but
 * ChannelID, IpAddress, Port and SpecifyChannel have getters only, so they are fixed for the life
 * of the object. Clone gives a shallow copy, and ToString gives the text shown for the device.
 */
using System;

namespace IPSurveillance.Devices
{
    public class DeviceInfo : ICloneable
    {
        /// <summary>
        /// Continuous starts at 1, so Event is 2, and the default value 0 matches no named member.
        /// </summary>
        public enum DeviceRecordMode 
        {
            Continuous = 1,
            Event
        };

        /// <summary>
        /// LAN is 0 and Internet is 1.
        /// </summary>
        public enum ConnectMode
        {
            LAN = 0,
            Internet,
        }

        /// <summary>
        /// Values are set explicitly, so RS232 is 0 and RS485 is 1.
        /// </summary>
        public enum PtzProtocolType
        {
            RS232 = 0,
            RS485 = 1,
        };
        
        /*For Multiple Record Schedulers design setting*/
        RecScheduler m_RecSchedule = null;

        /// <summary>
        /// Has no setter, so the channel ID can only be chosen when the object is built.
        /// </summary>
        int channelID;             //channel ID
        string groupName;          //Group Name
        int groupSort;
        int channelSort;            //channel sort
        /// <summary>
        /// The address and the port below are read-only after construction.
        /// </summary>
        string ipAddress;          //IP Settings
        short port;                //TCP Port
        string adminAccount;       //Login Account
        /// <summary>
        /// Held as a plain string; Clone gives a copy that refers to the same string.
        /// </summary>
        string adminPassword;      //Login Password
        string deviceTitle;        //Device Title
        bool motionBuzzer;          //Buzzer for Motion
        bool sensorBuzzer;          //Buzzer for Sensor
        bool alarmFocus;            //Local output

        DeviceRecordMode recordMode;         //Recording Mode
        bool motionAlarmRec;       //Motion Alarm
        bool sensorAlarmRec;       //Sensor Alarm
        short useQuota;            //Quota
        
        ConnectMode connectMode;    //connect mode for the device(LAN/Internet)
        /// <summary>
        /// Read-only like the address; it is only set by the constructor.
        /// </summary>
        short specifyChannel;      //specify channel for NVR

        bool ptzEnabled;                //ptz
        string ptzModel;                //PTZ model name(name with *.ptz config file)
        /// <summary>
        /// Neither the constructor nor the PtzID setter checks the 0–255 range, so any short value
        /// is stored.
        /// </summary>
        short ptzID;                    //PTZ id ( 0~255 )
        PtzProtocolType ptzProtocol;    //RS232/RS485
                
        //email
        bool emailMotion;    //send email for the motion
        bool emailSensor;    //send email for the sensor
        bool emailFull;      //send email for the disk full


        /// <summary>
        /// Each argument is stored as given, with no validation and no null checks.
        /// </summary>
        public DeviceInfo(int ChannelID,  string GroupName, int GroupSort, 
				int ChannelSort,
				String IpAddress, short Port,
                String adminAccount, String AdminPassword,
                String DeviceTitle,
                bool MotionBuzzer, bool SensorBuzzer,
                bool AlarmFocus, DeviceRecordMode RecordMode,
                bool MotionAlarmRec, bool SensorAlarmRec,
                short UseQuota,
                RecScheduler recScheduler,
                ConnectMode connectMode, short specifyChannel,
                bool ptzEnabled, string ptzModel, short ptzID, PtzProtocolType ptzProtocol,
                bool emailMotion, bool emailSensor, bool emailFull)
        {
            this.channelID = ChannelID;
            this.groupName = GroupName;
            groupSort = GroupSort;
            channelSort = ChannelSort;
            this.ipAddress = IpAddress;
            this.port = Port;
            this.adminAccount = adminAccount;
            adminPassword = AdminPassword;
            this.deviceTitle = DeviceTitle;
            motionBuzzer = MotionBuzzer;
            sensorBuzzer = SensorBuzzer;
            alarmFocus = AlarmFocus;
            recordMode = RecordMode;
            motionAlarmRec = MotionAlarmRec;
            sensorAlarmRec = SensorAlarmRec;
            useQuota = UseQuota;
            // The scheduler is stored by reference, so changes the caller makes to that object
            // show through here.
            m_RecSchedule = recScheduler;
            
            this.connectMode = connectMode;
            this.specifyChannel = specifyChannel;

            this.ptzEnabled = ptzEnabled;
            this.ptzModel = ptzModel;
            this.ptzID = ptzID;
            this.ptzProtocol = ptzProtocol;

            this.emailMotion = emailMotion;
            this.emailSensor = emailSensor;
            this.emailFull = emailFull;
        }


        /// <summary>
        /// Unlike the other constructor-only values, the scheduler can be replaced after
        /// construction.
        /// </summary>
        public RecScheduler RecordScheduler
        {
            get { return m_RecSchedule; }
            set { m_RecSchedule = value; }
        }

        /// <summary>
        /// Getter only; the value is fixed by the constructor.
        /// </summary>
        public int ChannelID
        {
            get { return channelID; }
        }

        public string GroupName
        {
            get { return groupName; }
            set { groupName = value;  }                
        }

        public int GroupSort
        {
            get { return groupSort; }
            set { groupSort = value; }
        }
        
        public int ChannelSort
        {
            get { return channelSort; }
            set { channelSort = value; }
        }

        /// <summary>
        /// Getter only, as is Port below; both can be changed only by building a new DeviceInfo.
        /// </summary>
        public String IpAddress
        {
            get { return ipAddress; }
        }
        public short Port
        {
            get { return port; }
        }

        public String AdminAccount
        {
            get { return adminAccount; }
            set { adminAccount = value; }
        }
        public String AdminPassword
        {
            get { return adminPassword; }
            set { adminPassword = value; }
        }
        public String DeviceTitle
        {
            get { return deviceTitle; }
            set { deviceTitle = value; }
        }
        public bool MotionBuzzer
        {
            get { return motionBuzzer; }
            set { motionBuzzer = value; }
        }
        public bool SensorBuzzer
        {
            get { return sensorBuzzer; }
            set { sensorBuzzer = value; }
        }
        public bool AlarmFocus
        {
            get { return alarmFocus; }
            set { alarmFocus = value; }
        }
        public DeviceRecordMode RecordMode
        {
            get { return recordMode; }
            set { recordMode = value; }
        }
        public bool IncludeMotionAlarmRec
        {
            get { return motionAlarmRec; }
            set { motionAlarmRec = value; }
        }
        public bool IncludeSensorAlarmRec
        {
            get { return sensorAlarmRec; }
            set { sensorAlarmRec = value; }
        }
        public short UseQuota
        {
            get { return useQuota; }
            set { useQuota = value; }
        }

        public ConnectMode Connect_Mode
        {
            get { return connectMode; }
            set { connectMode = value; }
        }

        /// <summary>
        /// Getter only; it is set once by the constructor.
        /// </summary>
        public short SpecifyChannel
        {
            get { return specifyChannel; }
        }

        public bool PtzEnabled
        {
            get { return ptzEnabled; }
            set { ptzEnabled = value; }
        }
        public string PtzModelName
        {
            get { return ptzModel; }
            set { ptzModel = value; }
        }
        public short PtzID
        {
            get { return ptzID; }
            set { ptzID = value; }
        }
        public PtzProtocolType PtzProtocol
        {
            get { return ptzProtocol; }
            set { ptzProtocol = value; }
        }

        public bool EmailMotion
        {
            get { return emailMotion; }
            set { emailMotion = value; }
        }

        public bool EmailSensor
        {
            get { return emailSensor; }
            set { emailSensor = value; }
        }

        public bool EmailDiskFull
        {
            get { return emailFull; }
            set { emailFull = value; }
        }

        /// <summary>
        /// Gives the title, then " : ", then the IP address; a null title joins as empty text, but
        /// a null address throws when ToString is called on it.
        /// </summary>
        public override string ToString()
        {
            //IPAddress + Title
            return (deviceTitle + " : "+ipAddress.ToString());
        }

        /// <summary>
        /// MemberwiseClone copies value fields, but strings and the scheduler are shared with the
        /// original. Changing the shared scheduler's contents affects both copies, while assigning
        /// a new one through RecordScheduler affects only that copy.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
