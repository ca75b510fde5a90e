/*
 * Wraps native calls from dhnetsdk.dll so that a caller can sign in to a recording device, show
 * live video, search and play back recordings, and drive pan-tilt commands. Init runs CLIENT_Init
 * once per process. Login then fills pClientInfo with the login ID and the device counts, and
 * sizes its Channel array from the channel count. RealPlay and PlayBackByTime store native handles
 * in those Channel entries, and StopRealPlay and PlayBackControl read them back, so Login must
 * succeed first. Most native calls are followed by ThrowLastError, which turns a nonzero native
 * error into an exception. The NetSDK namespace holds sequential structs with fixed-size inline
 * arrays for marshalling.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace NetSDKCS
{



    public class Client
    {
        /// <summary>
        /// Static, so it is shared by every Client. CLIENT_Init runs once until Cleanup, and later
        /// instances skip it.
        /// </summary>
        static bool initialized = false;

        /// <summary>
        /// Set to the fixed string "1.0" in the constructor and never read from the native library.
        /// </summary>
        private string pSDKVersion;
        public string SDKVersion
        {
            get
            {
                return pSDKVersion;
            }
        }
        /// <summary>
        /// Reflects only what the most recent ThrowLastError call recorded. Calls that skip
        /// ThrowLastError, such as PlayBackControl and PTZControl, leave it unchanged.
        /// </summary>
        public ErrInfo LastError
        {
            get
            {
                return pLastError;
            }
        }
        /// <summary>
        /// CLIENT_INFO is a struct, so the setter stores a copy and later edits to the caller's
        /// variable do not reach this client. Assigning it replaces the stored login ID and Channel
        /// array too, so doing it while logged in changes which session later calls use.
        /// </summary>
        public CLIENT_INFO ClientInfo
        {
            set
            {
                pClientInfo = value;
            }
        }
        public bool Logined
        {
            get
            {
                return pLogined;
            }
        }


        /// <summary>
        /// Construction can throw, because Init raises a Win32Exception when the native library
        /// reports an error after CLIENT_Init.
        /// </summary>
        public Client()
        {
            pSDKVersion = "1.0";
            pClientInfo = new CLIENT_INFO();
            Init();
        }

        /// <summary>
        /// Passed a null disconnect callback and a zero user pointer, so no fDisConnect delegate is
        /// registered.
        /// </summary>
        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_Init(fDisConnect cbDisConnect, IntPtr dwUser);

        /// <summary>
        /// Login treats a returned ID of zero as failure and any other value as the session ID for
        /// later calls.
        /// </summary>
        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_Login(string pchDVRIP, ushort wDVRPort, string pchUserName, string pchPassword, out NET_DEVICEINFO lpDeviceInfo, out int error);

        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_StartListen(int lLoginID);

        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_StopListen(int lLoginID);

        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_Logout(int lLoginID);

        /// <summary>
        /// 按时间下载录像文件
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelId"></param>
        /// <param name="nRecordFileType"></param>
        /// <param name="tmStart"></param>
        /// <param name="tmEnd"></param>
        /// <param name="sSavedFileName"></param>
        /// <param name="cbTimeDownLoadPos"></param>
        /// <param name="dwUserData"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_DownloadByTime(int lLoginID, int nChannelId, int nRecordFileType,
         ref NET_TIME tmStart, ref NET_TIME tmEnd, string sSavedFileName, NetSDK.fTimeDownLoadPosCallBack cbTimeDownLoadPos, IntPtr dwUserData);

        /// <summary>
        /// 停止下载录像文件
        /// </summary>
        /// <param name="lFileHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_StopDownload(int lFileHandle);

        /// <summary>
        /// 按时间回放,  回调EXUSER,远程按时间回放扩展接口，可以指定回放哪些数据
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelID"> 回放录像的通道号</param>
        /// <param name="lpStartTime">开始时间</param>
        /// <param name="lpStopTime">结束时间</param>
        /// <param name="hWnd">回放窗口句柄</param>
        /// <param name="cbDownLoadPos">时间回调函数</param>
        /// <param name="dwPosUser">时间回调的用户参数</param>
        /// <param name="fDownLoadDataCallBack">数据回放回调函数</param>
        /// <param name="dwDataUser">返回数据回调用户参数</param>
        /// <returns>回放句柄</returns>
        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_PlayBackByTimeEx(int lLoginID, int nChannelID,
            ref NET_TIME lpStartTime, ref NET_TIME lpStopTime, IntPtr hWnd, fDownLoadPosCallBack cbDownLoadPos, int dwPosUser, fDataCallBack fDownLoadDataCallBack, IntPtr dwDataUser);

        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_OpenSound(int hPlayHandle);

        /// <summary>
        /// 开始预览
        /// </summary>
        /// <param name="lLoginID">CLIENT_Login登录返回的ID</param>
        /// <param name="nChannelID">预览通道，取值从0开始</param>
        /// <param name="hWnd">预览窗口句柄</param>
        /// <returns>注释：大于0为预览成功，其它值失败，失败时可立即调用CLIENT_GetLastError()来获取错误码。</returns>
        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_RealPlay(int lLoginID, int nChannelID, IntPtr hWnd);

        /// <summary>
        /// 停止预览
        /// </summary>
        /// <param name="lRealHandle"></param>
        /// <returns></returns>
        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_StopRealPlay(int lRealHandle);

        /// <summary>
        /// 按时间查询录像文件
        /// </summary>
        /// <param name="lLoginID"></param>
        /// <param name="nChannelId"></param>
        /// <param name="nRecordFileType">录像类型</param>
        /// <param name="tmStart">录像开始时间</param>
        /// <param name="tmEnd">录像结束时间</param>
        /// <param name="pchCardid"></param>
        /// <param name="nriFileinfo">获得录像文件信息</param>
        /// <param name="maxlen">获得录像文件的最大个数</param>
        /// <param name="filecount">已获得录像的个数</param>
        /// <param name="waittime">时间</param>
        /// <param name="bTime">时间</param>
        /// <returns></returns>
        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_QueryRecordFile(int lLoginID, int nChannelId, int nRecordFileType, ref NET_TIME tmStart, ref NET_TIME tmEnd, string pchCardid, ref NetSDK.NET_RECORDFILE_INFO nriFileinfo, int maxlen, ref int filecount, int waittime, bool bTime);

        [DllImport("dhnetsdk.dll")]
        private static extern long CLIENT_PlayBackByRecordFile(int lLoginID, ref NetSDK.NET_RECORDFILE_INFO lpRecordFile, IntPtr hWnd, fDownLoadPosCallBack cbDownLoadPos, IntPtr dwUserData);

        /// <summary>
        /// 按时间回放
        /// </summary>
        /// <param name="nChannelID">通道号，从0开始</param>
        /// <param name="lLoginID">LoginID由CLIENT_Login返回</param>
        /// <param name="lpStartTime">开始时间</param>
        /// <param name="lpStopTime">结束时间</param>
        /// <param name="hWnd">回放窗口句柄</param>
        /// <param name="cbDownLoadPos">时间回调函数</param>
        /// <param name="dwUserData">时间回调的用户参数</param>
        /// <returns>回放句柄</returns>
        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_PlayBackByTime(int lLoginID, int nChannelID, ref NET_TIME lpStartTime, ref NET_TIME lpStopTime, IntPtr hWnd, fDownLoadPosCallBack cbDownLoadPos, IntPtr dwUserData);

        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_StopPlayBack(int lPlayHandle);

        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_PausePlayBack(int lPlayHandle, int bPause);

        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_SeekPlayBack(int lPlayHandle, uint offsettime, uint offsetbyte);

        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_StepPlayBack(int lPlayHandle, bool bStop);

        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_FastPlayBack(int lPlayHandle);

        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_SlowPlayBack(int lPlayHandle);

        [DllImport("dhnetsdk.dll")]
        private static extern bool CLIENT_DHPTZControl(int lLoginID, int nChannelID, int dwPTZCommand, char param1, char param2, char param3, bool dwStop);

        /// <summary>
        /// 关闭音频播放
        /// </summary>
        /// <returns></returns>
        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_CloseSound();

        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_SetVolume(int lPlayHandle, int nVolume);

        [DllImport("dhnetsdk.dll")]
        private static extern void CLIENT_Cleanup();

        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_GetLastError();

        [DllImport("dhnetsdk.dll")]
        private static extern int CLIENT_SetupDeviceTime(int lLoginID, ref NET_TIME pDeviceTime);

        /// <summary>
        /// Reads the native error code and records it in pLastError. A nonzero code is stored as a
        /// signed decimal string, mapped to text and thrown. For example, native 0x80000064 arrives
        /// as int -2147483548, which becomes errCode "-2147483548", while the uint cast gives
        /// GetLastErrorName the value that matches its "wrong password" case. A zero code only
        /// resets pLastError and returns normally.
        /// </summary>
        private void ThrowLastError()
        {
            int lError = CLIENT_GetLastError();
            if (lError != 0)
            {
                pLastError.errCode = lError.ToString();
                pLastError.errMessage = GetLastErrorName((uint)lError);
                // The exception carries the native code as NativeErrorCode and the mapped text as
                // Message, so callers can branch on either.
                throw (new System.ComponentModel.Win32Exception(lError, pLastError.errMessage));
            }
            else
            {
                pLastError.errCode = "0";
                pLastError.errMessage = "he recent operation without exception occurs";
            }
        }
        /// <summary>
        /// A plain lookup from the unsigned native code to fixed English text. Any value with no
        /// case, including gaps in the sequence such as 0x80000032 to 0x80000036, falls through to
        /// "Unknown Error".
        /// </summary>
        static string GetLastErrorName(uint errorCode)
        {
            switch (errorCode)
            {
                case 0x80000001: return "Windows system error";

                case 0x80000002: return "network error,Probably because the network timeout";

                case 0x80000003: return "Equipment agreement does not match";

                case 0x80000004: return " Invalid handle";

                case 0x80000005: return "Open the channel failure";

                case 0x80000006: return "Colse the channel failure";

                case 0x80000007: return "The user parameter is illegal";

                case 0x80000008: return "SDKInitialization error";

                case 0x80000009: return "SDK clearing error";

                case 0x8000000A: return "apply for render resource error";

                case 0x8000000B: return "The error of Open the decoding library ";

                case 0x8000000C: return "The error of coles the decoding library";

                case 0x8000000D: return "Detected more picture preview channel number is 0";

                case 0x8000000E: return "The tape library initialization failed";

                case 0x8000000F: return "The tape library uninitialized";

                case 0x80000010: return "the error of sending audio data";

                case 0x80000011: return "Real-time data is in a state of preservation";

                case 0x80000012: return "Unsaved real time data";

                case 0x80000013: return "Error of  Reading Form";

                case 0x80000014: return "Start the yuntai timer control failure";

                case 0x80000015: return "the error of  returning the data validation ";

                case 0x80000016: return "There is not enough cache";

                case 0x80000017: return "The current SDK does not support this feature";

                case 0x80000018: return "Can't find the video";

                case 0x80000019: return "No operation permissions";

                case 0x8000001A: return "Temporarily unable to perform";

                case 0x8000001B: return "";

                case 0x8000001C: return "Not found the intercom";

                case 0x8000001D: return "CLientSDK is  uninitialized";

                case 0x8000001E: return "The download has finished";

                case 0x8000001F: return "The query result is empty";

                case 0x80000020: return "Failed to get the configuration location：system property";

                case 0x80000021: return "Failed to get the configuration location：serial number";

                case 0x80000022: return "Failed to get the configuration location： General Properties";

                case 0x80000023: return "Failed to get the configuration location：DSPcapability description";

                case 0x80000024: return "Failed to get the configuration location：Network Properties";

                case 0x80000025: return "Failed to get the configuration location：Channel Names";

                case 0x80000026: return "Failed to get the configuration location：video attribute";

                case 0x80000027: return "Failed to get the configuration location：The video timing configuration";

                case 0x80000028: return "Failed to get the configuration location：Decoder protocol name";

                case 0x80000029: return "Failed to get the configuration location：232serial port function name";

                case 0x8000002A: return "Failed to get the configuration location：Decoder properties";

                case 0x8000002B: return "Failed to get the configuration location：232serial port attributes";

                case 0x8000002C: return "Failed to get the configuration location：External alarm input attribute";

                case 0x8000002D: return "Failed to get the configuration location：Image detection alarm properties";

                case 0x8000002E: return "Failed to get the configuration location： Equipment Time";

                case 0x8000002F: return "Failed to get the configuration location：Preview the parameters";

                case 0x80000030: return "Failed to get the configuration location：Automatic maintenance configuration";

                case 0x80000031: return "Failed to get the configuration location：Video matrix configuration";

                case 0x80000037: return "Failed to set the configuration location：General Properties";

                case 0x80000038: return "Failed to set the configuration location：Network Properties";

                case 0x80000039: return "Failed to set the configuration location：Channel Names";

                case 0x8000003A: return "Failed to set the configuration location：video attribute";

                case 0x8000003B: return "Failed to set the configuration location：The video timing configuration";

                case 0x8000003C: return "Failed to set the configuration location：Decoder properties";

                case 0x8000003D: return "Failed to set the configuration location：232serial port attributes";

                case 0x8000003E: return "Failed to set the configuration location：External alarm input attribute";

                case 0x8000003F: return "Failed to set the configuration location：Image detection alarm properties";

                case 0x80000040: return "Failed to set the configuration location：Equipment Time";

                case 0x80000041: return "Failed to set the configuration location：Preview the parameters";

                case 0x80000042: return "Failed to set the configuration location：Automatic maintenance configuration";

                case 0x80000043: return "Failed to set the configuration location：Video matrix configuration";

                case 0x80000046: return "Audio coding interface failed initialization";

                case 0x80000047: return "Data too large";

                case 0x80000048: return "The device does not support this operation";

                case 0x80000049: return "Lack of equipment resources";

                case 0x8000004A: return "he server has been started";

                case 0x8000004B: return "The server has not been successful";

                case 0x80000050: return "Enter the serial number is wrong";


                case 0x80000064: return "wrong password";

                case 0x80000065: return "There is no account";

                case 0x80000066: return "Return to timeout waiting for login";

                case 0x80000067: return "The account is logged in";

                case 0x80000068: return "The account has been locked";

                case 0x80000069: return "Account has been listed as blacklist";

                case 0x8000006A: return "Insufficient resources, the system is busy";

                case 0x8000006B: return "Connection host failed";

                case 0x8000006C: return "network connection is failed";

                case 0x80000078: return "Render open audio error";

                case 0x80000079: return "Render close audio error";

                case 0x8000007A: return "Render Control the volume error";

                case 0x8000007B: return "Render Set the picture parameter error";

                case 0x8000007C: return "Render Pause playback error";

                case 0x8000007D: return "Render Grasp the figure error";

                case 0x8000007E: return "Render Step wrong";

                case 0x8000007F: return "Render Set the frame error rate";


                case 0x800003E7: return "Temporarily can't set";

                case 0x800003E8: return "The configuration data is illegal";


                default:
                    return "Unknown Error";
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            // The flag is set only after ThrowLastError returns, so a failed init leaves it false
            // and the next Init or new Client tries CLIENT_Init again.
            if (!initialized)
            {
                CLIENT_Init(null, IntPtr.Zero);
                this.ThrowLastError();
                initialized = true;
            }
        }

        /// <summary>
        /// 设备登录
        /// </summary>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns>注释：成功返回true，失败返回false。</returns>
        public bool Login(string ip, int port)
        {
            // Only the address changes here, and the user name and password already stored in
            // pClientInfo are reused.
            this.pClientInfo.DeviceIP = ip;
            this.pClientInfo.DevicePort = port;
            return this.Login();
        }

        /// <summary>
        /// 设备登录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="userPassword"></param>
        /// <param name="ip"></param>
        /// <param name="port"></param>
        /// <returns>注释：成功返回true，失败返回false。</returns>
        public bool Login(string userName, string userPassword, string ip, int port)
        {
            this.pClientInfo.Name = userName;
            this.pClientInfo.Password = userPassword;
            this.pClientInfo.DeviceIP = ip;
            this.pClientInfo.DevicePort = port;
            return this.Login();
        }

        /// <summary>
        /// 设备登录
        /// </summary>
        /// <returns>注释：成功返回true，失败返回false。</returns>
        public bool Login()
        {
            // Returns false without calling native code when the library is not initialized or
            // this instance is already logged in, so Logout is needed before signing in to another
            // device.
            bool bResult = false;
            if (initialized && (!pLogined))
            {
                NET_DEVICEINFO lpDeviceInfo;
                int error;

                // The port is truncated to 16 bits without a check. For example, 70000 becomes
                // 4464 (70000 − 65536).
                int lLoginID = CLIENT_Login(pClientInfo.DeviceIP, (ushort)pClientInfo.DevicePort, pClientInfo.Name, pClientInfo.Password, out lpDeviceInfo, out error);
                // Runs before the ID check, so a native failure that sets an error code throws
                // here and the else branch below never runs.
                this.ThrowLastError();
                if (lLoginID != 0)
                {
                    pLogined = true;
                    pClientInfo.ID = lLoginID;
                    pClientInfo.DeviceAlarmInPortCount = lpDeviceInfo.byAlarmInPortNum;
                    pClientInfo.DeviceAlarmOutPortCount = lpDeviceInfo.byAlarmOutPortNum;
                    pClientInfo.DeviceChannelCount = lpDeviceInfo.byChanNum;
                    pClientInfo.DeviceDiskCount = lpDeviceInfo.byDiskNum;
                    pClientInfo.DeviceType = lpDeviceInfo.byDVRType;
                    bResult = true;
                    // Channel must be sized from the channel count just copied above. RealPlay,
                    // StopRealPlay and the playback methods index it by channel number.
                    if (!pClientInfo.ChannelInit()) pClientInfo.Channel = null;
                }
                else
                {
                    pLogined = false;
                    pClientInfo.ID = 0;
                    pClientInfo.DeviceAlarmInPortCount = 0;
                    pClientInfo.DeviceAlarmOutPortCount = 0;
                    pClientInfo.DeviceChannelCount = 0;
                    pClientInfo.DeviceDiskCount = 0;
                    pClientInfo.DeviceType = 0;
                    bResult = false;
                }
            }
            return bResult;
        }

        /// <summary>
        /// 退出设备
        /// </summary>
        public void Logout()
        {
            // Does nothing when not logged in, so calling it twice is harmless.
            if (pLogined)
            {
                CLIENT_Logout(pClientInfo.ID);
                pLogined = false;
                // State is reset before ThrowLastError, so the client counts as logged out even if
                // that call throws. The reset also clears the stored name, password and address,
                // so a later parameterless Login has no credentials unless ClientInfo is set
                // again.
                pClientInfo = new CLIENT_INFO();
                this.ThrowLastError();
            }
        }

        /// <summary>
        /// Clearing the static flag means the next Init or new Client runs CLIENT_Init again. Only
        /// this instance's pLogined is cleared, and other Client objects keep their own login
        /// flags.
        /// </summary>
        public void Cleanup()
        {
            CLIENT_Cleanup();
            initialized = false;
            pLogined = false;
            this.ThrowLastError();
        }

        /// <summary>
        /// 初始化设备
        /// </summary>
        /// <param name="intChannelID">通道号</param>
        /// <param name="hWnd">句柄</param>
        /// <returns></returns>
        public int RealPlay(int intChannelID, IntPtr hWnd)
        {
            int lRealHandle;

            // A channel at or past the device's channel count returns 0 without a native call. For
            // example, with 4 channels, index 4 returns 0 and index 3 is played.
            if (intChannelID >= pClientInfo.DeviceChannelCount)
            {
                return 0;
            }
            else
            {
                lRealHandle = CLIENT_RealPlay(pClientInfo.ID, intChannelID, hWnd);
                this.ThrowLastError();
                // The handle is stored even when it is zero. blnRealPlay, set below, is what
                // StopRealPlay checks before stopping.
                pClientInfo.Channel[intChannelID].RealPlayHandle = lRealHandle;
            }
            if (lRealHandle != 0)
            {
                pClientInfo.Channel[intChannelID].blnRealPlay = true;
            }
            else
            {
                pClientInfo.Channel[intChannelID].blnRealPlay = false;
            }
            return lRealHandle;
        }

        /// <summary>
        /// Returns true without calling native code when not logged in, when the channel is out of
        /// range, or when that channel was never marked as playing.
        /// </summary>
        public bool StopRealPlay(int intChannelID)
        {
            bool bResult = true;
            if (pLogined)
            {
                // Written as count >= id + 1. With 4 channels, index 3 passes (4 >= 4) and index 4
                // does not (4 >= 5 is false).
                if (pClientInfo.DeviceChannelCount >= intChannelID + 1)
                {
                    if (pClientInfo.Channel[intChannelID].blnRealPlay)
                    {
                        bResult = CLIENT_StopRealPlay(pClientInfo.Channel[intChannelID].RealPlayHandle);
                        this.ThrowLastError();
                    }
                }
            }
            return bResult;
        }

        /// <summary>
        /// 录像文件查询
        /// </summary>
        /// <param name="nChannelId">通道号</param>
        /// <param name="nRecordFileType">录像类型</param>
        /// <param name="tmStart"></param>
        /// <param name="tmEnd"></param>
        /// <param name="pchCardid"></param>
        /// <param name="nriFileinfo"></param>
        /// <param name="maxlen"></param>
        /// <param name="filecount"></param>
        /// <param name="waittime"></param>
        /// <param name="bTime"></param>
        /// <returns></returns>
        public bool QueryRecordFile(int nChannelId, int nRecordFileType, DateTime tmStart, DateTime tmEnd, string pchCardid, out NetSDK.NET_RECORDFILE_INFO nriFileinfo, int maxlen, out int filecount, int waittime, bool bTime)
        {
            // Both out values are set before any check, so callers always get a blank record and a
            // zero count on early return.
            bool Result = false;
            nriFileinfo = new NetSDK.NET_RECORDFILE_INFO();
            filecount = 0;
            //判断时间是否合法
            if (tmStart >= tmEnd) return Result;

            // ToNetTime drops the milliseconds, so the device sees whole-second bounds.
            NET_TIME nStartTime = ToNetTime(tmStart);
            NET_TIME nEndTime = ToNetTime(tmEnd);
            // A single NET_RECORDFILE_INFO is passed by ref, so at most one record is asked for
            // here whatever maxlen says.
            Result = CLIENT_QueryRecordFile(this.pClientInfo.ID, nChannelId, nRecordFileType, ref nStartTime, ref nEndTime, pchCardid, ref nriFileinfo, Math.Min(maxlen, 1), ref filecount, waittime, bTime);
            this.ThrowLastError();
            return Result;
        }

        /// <summary>
        /// The record is passed by value and then by ref to native code, so any change the native
        /// side makes to it stays inside this method. The returned handle is not stored in Channel,
        /// so PlayBackControl cannot address this playback by channel.
        /// </summary>
        public long PlayBackByRecordFile(NetSDK.NET_RECORDFILE_INFO lpRecordFile, IntPtr hWnd, fDownLoadPosCallBack cbDownLoadPos, IntPtr dwUserData)
        {
            long Result = 0;

            Result = CLIENT_PlayBackByRecordFile(this.pClientInfo.ID, ref lpRecordFile, hWnd, cbDownLoadPos, dwUserData);
            this.ThrowLastError();
            return Result;
        }

        /// <summary>
        /// 按时间回放文件
        /// </summary>
        /// <param name="nChannelID">要回放的通道ID</param>
        /// <param name="tmStart">开始时间</param>
        /// <param name="tmEnd">结束时间</param>
        /// <param name="hWnd">窗口句柄</param>
        /// <param name="cbDownLoadPos">回调函数</param>
        /// <param name="dwUserData"></param>
        /// <returns></returns>
        public bool PlayBackByTime(int nChannelID, DateTime tmStart, DateTime tmEnd, IntPtr hWnd, fDownLoadPosCallBack cbDownLoadPos, IntPtr dwUserData)
        {
            // Neither the time order nor the channel range is checked here, unlike QueryRecordFile
            // and RealPlay. The channel entry must exist, because a nonzero handle is written into
            // it.
            bool Result = false;
            NET_TIME nStartTime = ToNetTime(tmStart);
            NET_TIME nEndTime = ToNetTime(tmEnd);

            var PlayBackHandle = CLIENT_PlayBackByTime(this.pClientInfo.ID, nChannelID, ref nStartTime, ref nEndTime, hWnd, cbDownLoadPos, dwUserData);
            // Channel state is recorded only for a nonzero handle, and before ThrowLastError. A
            // successful start that still reports an error keeps its handle stored even though the
            // call throws.
            if (PlayBackHandle != 0)
            {
                pClientInfo.Channel[nChannelID].blnPlayBack = true;
                pClientInfo.Channel[nChannelID].PlayBackHandle = PlayBackHandle;
                Result = true;
            }
            this.ThrowLastError();
            return Result;
        }

        /// <summary>
        /// 录像回放控制
        /// </summary>
        /// <param name="nChannelID"></param>
        /// <param name="playControl"></param>
        /// <returns></returns>
        public bool PlayBackControl(int nChannelID, PlayCon playControl)
        {
            // Every command uses the PlayBackHandle saved by PlayBackByTime for that channel.
            // Failures show only as false, because ThrowLastError is not called here.
            bool Result = false;
            switch (playControl)
            {
                case PlayCon.Play:
                    // Resume and pause share one native call that differs only in its second
                    // argument, 0 to resume and 1 to pause.
                    Result = CLIENT_PausePlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle, 0);
                    break;
                case PlayCon.Pause:
                    Result = CLIENT_PausePlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle, 1);
                    break;
                case PlayCon.Slow:
                    Result = CLIENT_SlowPlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle);
                    break;
                case PlayCon.Fast:
                    Result = CLIENT_FastPlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle);
                    break;
                case PlayCon.StepPlay:
                    Result = CLIENT_StepPlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle, false);
                    break;
                case PlayCon.StepStop:
                    Result = CLIENT_StepPlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle, true);
                    break;
                case PlayCon.Stop:
                    Result = CLIENT_StopPlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle);
                    break;
                default:
                    Result = false;
                    break;
            }
            return Result;
        }

        /// <summary>
        /// 录像回放控制
        /// </summary>
        /// <param name="nChannelID"></param>
        /// <param name="playControl">操作</param>
        /// <param name="seekNum">操作参数,为零时为按文件时间定位,否则为按文件大小定位</param>
        /// <returns></returns>
        public bool PlayBackControl(int nChannelID, PlayCon playControl, uint seekNum)
        {
            bool Result = false;
            // The offset not being used is filled with 0xFFFFFFFF, which is uint.MaxValue. The
            // mode comes from playControl and not from the value of seekNum, so a SeekByTime call
            // with seekNum 0 still seeks by time.
            uint uintDefalueSize = 0xFFFFFFFF;
            switch (playControl)
            {
                case PlayCon.SeekByTime:
                    Result = CLIENT_SeekPlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle, seekNum, uintDefalueSize);
                    break;
                case PlayCon.SeekByBit:
                    Result = CLIENT_SeekPlayBack(pClientInfo.Channel[nChannelID].PlayBackHandle, uintDefalueSize, seekNum);
                    break;
                default:
                    Result = false;
                    break;
            }
            return Result;
        }

        #region 云台控制
        /// <summary>
        /// 云台守御
        /// </summary>
        /// <param name="nChannelID"></param>
        /// <param name="dwPTZCommand"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="dwStop"></param>
        /// <returns></returns>
        public bool PTZControl(int nChannelID, PTZControlType dwPTZCommand, char param1, char param2, char param3, bool dwStop)
        {
            // Only EXTPTZ_FASTGOTO is forwarded with all three parameters. Any other command
            // returns false without a native call.
            bool Result = false;
            switch (dwPTZCommand)
            {
                case PTZControlType.EXTPTZ_FASTGOTO:
                    Result = CLIENT_DHPTZControl(pClientInfo.ID, nChannelID, (int)dwPTZCommand, param1, param2, param3, dwStop);
                    break;
            }
            return Result;
        }

        /// <summary>
        /// 云台守御控制
        /// </summary>
        /// <param name="nChannelID"></param>
        /// <param name="dwPTZCommand"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="dwStop"></param>
        /// <returns></returns>
        public bool PTZControl(int nChannelID, PTZControlType dwPTZCommand, char param1, char param2, bool dwStop)
        {
            // These eight commands take two parameters, and a space character is passed as the
            // third. Any other command returns false without a native call.
            bool Result = false;
            switch (dwPTZCommand)
            {
                case PTZControlType.EXTPTZ_LEFTTOP:
                case PTZControlType.EXTPTZ_RIGHTTOP:
                case PTZControlType.EXTPTZ_LEFTDOWN:
                case PTZControlType.EXTPTZ_RIGHTDOWN:
                case PTZControlType.EXTPTZ_ADDTOLOOP:
                case PTZControlType.EXTPTZ_DELFROMLOOP:

                case PTZControlType.EXTPTZ_AUXIOPEN:
                case PTZControlType.EXTPTZ_AUXICLOSE:
                    Result = CLIENT_DHPTZControl(pClientInfo.ID, nChannelID, (int)dwPTZCommand, param1, param2, ' ', dwStop);
                    break;
            }
            return Result;
        }

        public bool PTZControl(int nChannelID, PTZControlType dwPTZCommand, char param1, bool dwStop)
        {
            bool Result = false;
            return Result;
        }
        #endregion

        #region 工具
        /// <summary>
        /// 将DateTime类型的时间转换为NET_TIME类型的时间
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        private static NET_TIME ToNetTime(DateTime dateTime)
        {
            // Copies the calendar and clock fields as they are, without converting the DateTime's
            // Kind. A time of 10:15:30.750 is sent as 10:15:30.
            NET_TIME netTime = new NET_TIME();

            netTime.dwYear = dateTime.Year;
            netTime.dwMonth = dateTime.Month;
            netTime.dwDay = dateTime.Day;
            netTime.dwHour = dateTime.Hour;
            netTime.dwMinute = dateTime.Minute;
            netTime.dwSecond = dateTime.Second;

            return netTime;
        }

        #endregion

        #region  Delegate

        public delegate void fDisConnect(int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser);

        /// <summary>
        /// PlayBackByTime and PlayBackByRecordFile hand this delegate to native code without
        /// keeping a reference to it. The caller must keep the delegate alive for as long as
        /// playback can call it back, or the garbage collector may free it.
        /// </summary>
        public delegate void fDownLoadPosCallBack(int lPlayHandle, int dwTotalSize, int dwDownLoadSize, IntPtr dwUser);

        public delegate int fDataCallBack(int lRealHandle, int dwDataType, ref byte pBuffer, int dwBufSize, IntPtr dwUser);
        #endregion

        #region 字段
        /// <summary>
        /// ErrInfo's errCode and errMessage are written only by ThrowLastError.
        /// </summary>
        private ErrInfo pLastError;

        /// <summary>
        /// Holds the credentials, session ID, device counts and per-channel handles. Logout
        /// replaces the whole value with a fresh default.
        /// </summary>
        private CLIENT_INFO pClientInfo;

        /// <summary>
        /// Per-instance flag. Login sets it, and Logout and Cleanup clear it.
        /// </summary>
        private bool pLogined = false;
        #endregion
    }

    /// <summary>
    /// Copying this struct copies the Channel array reference, so copies share channel entries
    /// while their other fields are independent.
    /// </summary>
    public struct CLIENT_INFO
    {
        public int ID;
        public string Name;
        public string Password;
        public string DeviceName;
        public string DeviceIP;
        public byte DeviceAlarmInPortCount;
        public int DevicePort;
        public byte DeviceAlarmOutPortCount;
        public byte DeviceChannelCount;
        public byte DeviceType;
        public byte DeviceDiskCount;
        public DEVCHANNEL_INFO[] Channel;
        /// <summary>
        /// Allocates a new array and drops any earlier entries and handles. A channel count of 0
        /// gives an empty array, and RealPlay then returns 0 for every index before indexing it.
        /// </summary>
        public bool ChannelInit()
        {
            try
            {
                // DeviceChannelCount is a byte, so the array holds between 0 and 255 entries.
                this.Channel = new DEVCHANNEL_INFO[this.DeviceChannelCount];
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}

namespace NetSDK
{
    /// <summary>
    /// Has no StructLayout attribute, so C# lays it out sequentially by default, in field order,
    /// for marshalling.
    /// </summary>
    public struct ALARM_NET_INFO
    {
        public uint dwSize;
        public int nAction;
        public int nChannelID;
    };

    public struct ALARMCTRL_PARAM
    {
        public uint dwSize;
        /// <summary>
        /// Both fields are plain 32-bit ints, so alarm number and action are marshalled as 4 bytes
        /// each.
        /// </summary>
        public int nAlarmNo;				/// Sports testing alarm input channel-based, range [0, GENERAL_INFO of wAlarmInChannel-1] 
        public int nAction;				/// 0: start alarm channels, 1: stop alarm channel 
    };



    /// <summary>
    /// Two 16-bit fields, so the struct occupies 4 bytes when marshalled.
    /// </summary>
    public struct ALARM_CONTROL
    {
        public ushort index;
        public ushort state;
    }

    public struct ALARM_RECORD_FAILED_INFO
    {
        public uint dwSize;
        public int nAction;
        public int nIndex;
    }

    public struct ALARM_RECORDING_CHANGED
    {
        public int nChannel;
        /// <summary>
        /// Twelve bytes are embedded inline after nChannel, so the managed array has to hold 12
        /// elements when the struct is marshalled to native code.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public byte[] reserved;
    }

    public struct ALGO_PARAM_INFO
    {
        /// <summary>
        /// A ushort followed by a byte and 13 inline bytes, so the fields after wEncryptLenth total
        /// 14 bytes.
        /// </summary>
        public ushort wEncryptLenth;
        public byte byAlgoWorkMode;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 13)]
        public byte[] reserved;
    };

    public struct AV_CFG_AccessFilter
    {
        public int nStructSize;
        /// <summary>
        /// A C# bool in a marshalled struct defaults to a 4-byte Win32 BOOL, which keeps the
        /// following ints aligned.
        /// </summary>
        public bool bEnable;
        public int nType;
        public int nWhiteListNum;
        /// <summary>
        /// Each list is 128 * 6 * 128 = 98304 bytes inline, so the two lists alone make this struct
        /// 196608 bytes when marshalled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (128 * 6 * 128))]
        public byte[] szWhiteList;
        public int nBlackListNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (128 * 6 * 128))]
        public byte[] szBlackList;
    }

    public struct AV_CFG_AutoMaintain
    {
        public int nStructSize;
        public int nAutoRebootDay;
        public int nAutoRebootHour;
        public int nAutoRebootMinute;
        public int nAutoShutdownDay;
        public int nAutoShutdownHour;
        public int nAutoShutdownMinute;
        public int nAutoStartupDay;
        public int nAutoStartupHour;
        public int nAutoStartupMinute;
    }

    public struct AV_CFG_ChannelDisplaySource
    {
        public int nStructSize;
        public int nWindowNum;
        /// <summary>
        /// Holds 128 display-source structs inline, and each of those embeds its own 64-byte device
        /// ID array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public AV_CFG_DisplaySource[] stuSource;
    }

    public struct AV_CFG_ChannelName
    {
        public int nStructSize;
        /// <summary>
        /// 窗口索引
        /// </summary>
        public int nSerial;
        /// <summary>
        /// 窗口通道名
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (32 * 2))]
        public byte[] szName;
    }

    public struct AV_CFG_ChannelVideoColor
    {
        public int nStructSize;
        public int nColorNum;
        /// <summary>
        /// Twenty-four colour entries are embedded inline, and nColorNum records how many of them
        /// are meant to be used.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public AV_CFG_VideoColor[] stuColor;
    }

    public struct AV_CFG_Color
    {
        public int nStructSize;
        public int nRed;
        public int nGreen;
        public int nBlue;
        public int nAlpha;
    }

    public struct AV_CFG_DSTTime
    {
        public int nStructSize;
        public int nYear;
        public int nMonth;
        public int nWeek;
        public int nDay;
        public int nHour;
        public int nMinute;
    }

    public struct AV_CFG_DisplaySource
    {
        public int nStructSize;
        public bool bEnable;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] szDeviceID;
        /// <summary>
        /// The video and audio channel and stream fields follow the 64-byte device ID directly in
        /// sequential layout.
        /// </summary>
        public int nVideoChannel;
        public int nVideoStream;
        public int nAudioChannle;
        public int nAudioStream;
    }

    public struct AV_CFG_Encode
    {
        public int nStructSize;
        /// <summary>
        /// Main, extra and snapshot streams each get three format entries inline, so the struct
        /// embeds nine AV_CFG_EncodeFormat values.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (3))]
        public AV_CFG_EncodeFormat[] stuMainFormat;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (3))]
        public AV_CFG_EncodeFormat[] stuExtraFormat;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = (3))]
        public AV_CFG_EncodeFormat[] stuSnapFormat;
    }

    public struct AV_CFG_EncodeFormat
    {
        public int nStructSize;
        public bool bAudioEnable;
        public int nAudioBitRate;
        /// <summary>
        /// The enum fields in this struct marshal at the size of their underlying enum type.
        /// </summary>
        public CFG_AUDIO_FORMAT emAudioCompression;
        public int nAudioDepth;
        public int nAudioFrequency;
        public int nAudioMode;
        public int nAudioPack;
        public bool bVideoEnable;
        public int nVideoBitRate;
        public CFG_BITRATE_CONTROL emVideoBitRateControl;
        public CFG_VIDEO_COMPRESSION emVideoCompression;
        public int nVideoFPS;
        public int nVideoGOP;
        public int nVideoWidth;
        public int nVideoHeight;
        public CFG_IMAGE_QUALITY emVideoQuality;
        public int nVideoPack;
    }
}
