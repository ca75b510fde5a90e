/*
 * Declares the plain data that Client and its callers exchange: a broken-down time, device details
 * from login, the last error, per-channel preview and playback state, and the command enums for
 * playback and PTZ control. The NetSDK namespace adds the record-file layout that record queries
 * fill, with its name as an inline 128-byte buffer. It also adds a progress callback type and
 * empty configuration types.
 */
using System;
using System.Runtime.InteropServices;

namespace NetSDKCS
{
    /// <summary>
    /// 时间，按年、月、日、时、分、秒
    /// </summary>
    public struct NET_TIME
    {
        /// <summary>
        /// The fields hold plain calendar values, which the tests pass straight to the DateTime
        /// constructor; that constructor throws if any field is out of range.
        /// </summary>
        public int dwYear;
        public int dwMonth;
        public int dwDay;
        public int dwHour;
        public int dwMinute;
        public int dwSecond;
    }

    /// <summary>
    /// 登录时设备返回的信息
    /// </summary>
    public struct NET_DEVICEINFO
    {
        public byte byAlarmInPortNum;
        public byte byAlarmOutPortNum;
        public byte byChanNum;
        public byte byDiskNum;
        public byte byDVRType;
    }

    /// <summary>
    /// 最近一次操作的错误码和错误信息
    /// </summary>
    public struct ErrInfo
    {
        public string errCode;
        public string errMessage;
    }

    /// <summary>
    /// 通道的预览和回放状态
    /// </summary>
    public struct DEVCHANNEL_INFO
    {
        public bool blnRealPlay;
        public int RealPlayHandle;
        public bool blnPlayBack;
        public int PlayBackHandle;
    }

    /// <summary>
    /// 录像回放控制
    /// </summary>
    public enum PlayCon
    {
        Play,
        Pause,
        Slow,
        Fast,
        StepPlay,
        StepStop,
        Stop,
        /// <summary>
        /// SeekByTime and SeekByBit are the controls that take the extra value in PlayBackControl,
        /// such as 60 and 4096 in the tests; the tests expect Pause with a value to fail.
        /// </summary>
        SeekByTime,
        SeekByBit
    }

    /// <summary>
    /// 云台控制命令
    /// </summary>
    public enum PTZControlType
    {
        EXTPTZ_LEFTTOP,
        EXTPTZ_RIGHTTOP,
        EXTPTZ_LEFTDOWN,
        EXTPTZ_RIGHTDOWN,
        EXTPTZ_ADDTOLOOP,
        EXTPTZ_DELFROMLOOP,
        /// <summary>
        /// The tests drive FASTGOTO with three parameters and the corner moves with two, and they
        /// expect either command to fail with the other count.
        /// </summary>
        EXTPTZ_FASTGOTO,
        EXTPTZ_AUXIOPEN,
        EXTPTZ_AUXICLOSE
    }
}

namespace NetSDK
{
    /// <summary>
    /// 一个录像文件的信息
    /// </summary>
    public struct NET_RECORDFILE_INFO
    {
        public int nChannel;
        /// <summary>
        /// 文件名，以 0 结尾
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] szFileName;
        /// <summary>
        /// The tests expect a query's start time to fall within the half-open range from
        /// stuStartTime to stuEndTime.
        /// </summary>
        public NetSDKCS.NET_TIME stuStartTime;
        public NetSDKCS.NET_TIME stuEndTime;
    }

    public delegate void fTimeDownLoadPosCallBack(int lPlayHandle, int dwTotalSize, int dwDownLoadSize, IntPtr dwUser);

    public struct AV_CFG_VideoColor
    {
    }

    public enum CFG_AUDIO_FORMAT
    {
    }

    public enum CFG_BITRATE_CONTROL
    {
    }

    public enum CFG_VIDEO_COMPRESSION
    {
    }

    public enum CFG_IMAGE_QUALITY
    {
    }
}
