/*
 * Exercises Client against a recorder with known credentials; each test logs in through LoggedIn
 * and most log out at the end. The tests cover the one-login rule and error reporting through
 * Win32Exception and LastError. They also cover live view per channel and record queries with
 * their count and time bounds. Further tests check playback control until Stop, parameter counts
 * for PTZ commands, and Cleanup ending a login held by another Client object.
 */
using System;
using System.ComponentModel;
using NetSDKCS;
using Xunit;

// The stand-in recorder and Client's init flag are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ClientTests
{
    // The stand-in's recorder: 127.0.0.1:37777, admin/admin, 4 channels
    static Client LoggedIn()
    {
        Client client = new Client();
        // Asserting here makes a refused login fail the calling test at setup rather than at a
        // later call.
        Assert.True(client.Login("admin", "admin", "127.0.0.1", 37777));
        return client;
    }

    static DateTime At(NET_TIME t)
    {
        // DateTime throws on out-of-range fields, so a malformed record time fails the test
        // instead of being compared.
        return new DateTime(t.dwYear, t.dwMonth, t.dwDay, t.dwHour, t.dwMinute, t.dwSecond);
    }

    [Fact]
    public void LoginOnceFromArgumentsOrClientInfo()
    {
        Client client = LoggedIn();
        Assert.True(client.Logined);
        // A second Login on a Client that is already logged in returns false rather than throwing.
        Assert.False(client.Login("admin", "admin", "127.0.0.1", 37777));
        client.Logout();

        Client other = new Client();
        CLIENT_INFO info = new CLIENT_INFO();
        info.Name = "admin";
        info.Password = "admin";
        info.DeviceIP = "127.0.0.1";
        info.DevicePort = 37777;
        // Login without arguments uses the credentials set through ClientInfo.
        other.ClientInfo = info;
        Assert.True(other.Login());
        other.Logout();
    }

    [Fact]
    public void WrongPasswordThrowsAndSetsLastError()
    {
        Client client = new Client();
        Assert.Throws<Win32Exception>(() => client.Login("admin", "nope", "127.0.0.1", 37777));
        // Besides throwing, the refused login leaves its reason in LastError and keeps Logined
        // false.
        Assert.Equal("wrong password", client.LastError.errMessage);
        Assert.False(client.Logined);
    }

    [Fact]
    public void LogoutForgetsTheCredentials()
    {
        Client client = LoggedIn();
        client.Logout();
        Assert.False(client.Logined);
        // Logout clears the stored credentials, so the argument-free Login throws instead of
        // reconnecting.
        Assert.Throws<Win32Exception>(() => client.Login());
    }

    [Fact]
    public void LiveViewStartsAndStops()
    {
        Client client = LoggedIn();
        Assert.NotEqual(0, client.RealPlay(3, IntPtr.Zero));
        Assert.True(client.StopRealPlay(3));
        // Channel 4 is past the last channel, and RealPlay reports this by returning a 0 handle
        // rather than throwing.
        Assert.Equal(0, client.RealPlay(4, IntPtr.Zero));
        client.Logout();
    }

    [Fact]
    public void QueryFindsTheRecordingOfTheStart()
    {
        Client client = LoggedIn();
        DateTime start = new DateTime(2026, 12, 13, 23, 25, 0);
        NetSDK.NET_RECORDFILE_INFO record;
        int count;
        // A ten-minute window beginning at start yields exactly one file, on the requested
        // channel, whose span covers start.
        Assert.True(client.QueryRecordFile(2, 0, start, start.AddMinutes(10), null, out record, 1, out count, 3000, false));
        Assert.Equal(1, count);
        Assert.Equal(2, record.nChannel);
        Assert.True(At(record.stuStartTime) <= start && start < At(record.stuEndTime));

        // The recorder holds three files here, but there is room for one record only.
        Assert.True(client.QueryRecordFile(2, 0, start, start.AddHours(2), null, out record, 3, out count, 3000, false));
        // Three files match, but with a single out struct count stays 1, and the file returned is
        // still the one holding start.
        Assert.Equal(1, count);
        Assert.True(At(record.stuStartTime) <= start && start < At(record.stuEndTime));

        // A window whose start equals its end finds nothing, returns false and sets count to 0.
        Assert.False(client.QueryRecordFile(2, 0, start, start, null, out record, 1, out count, 3000, false));
        Assert.Equal(0, count);
        client.Logout();
    }

    [Fact]
    public void PlayBackByFile()
    {
        Client client = LoggedIn();
        DateTime start = DateTime.Now.AddHours(-1);
        NetSDK.NET_RECORDFILE_INFO record;
        int count;
        // The query result is not asserted; the call is there to fill record for the playback
        // call.
        client.QueryRecordFile(1, 0, start, start.AddMinutes(1), null, out record, 1, out count, 3000, false);
        Assert.NotEqual(0, client.PlayBackByRecordFile(record, IntPtr.Zero, null, IntPtr.Zero));
        client.Logout();
    }

    [Fact]
    public void PlayBackByTimeIsControlledUntilStopped()
    {
        Client client = LoggedIn();
        DateTime start = DateTime.Now.AddHours(-2);
        Assert.True(client.PlayBackByTime(1, start, start.AddHours(1), IntPtr.Zero, null, IntPtr.Zero));
        // Every non-seek control is accepted while playback runs, with Stop last because it ends
        // the playback.
        foreach (PlayCon control in new[] { PlayCon.Pause, PlayCon.Play, PlayCon.Fast, PlayCon.Slow, PlayCon.StepPlay, PlayCon.StepStop, PlayCon.Stop })
        {
            Assert.True(client.PlayBackControl(1, control), control.ToString());
        }
        // After Stop the channel has no playback, so any further control returns false.
        Assert.False(client.PlayBackControl(1, PlayCon.Pause));
        client.Logout();
    }

    [Fact]
    public void SeekByTimeAndByByte()
    {
        Client client = LoggedIn();
        DateTime start = DateTime.Now.AddHours(-2);
        client.PlayBackByTime(0, start, start.AddHours(1), IntPtr.Zero, null, IntPtr.Zero);
        Assert.True(client.PlayBackControl(0, PlayCon.SeekByTime, 60));
        Assert.True(client.PlayBackControl(0, PlayCon.SeekByBit, 4096));
        // Pause given a value is rejected; only the seek controls accept one.
        Assert.False(client.PlayBackControl(0, PlayCon.Pause, 60));
        client.Logout();
    }

    [Fact]
    public void PTZControlReportsWhatTheRecorderDid()
    {
        Client client = LoggedIn();
        Assert.True(client.PTZControl(0, PTZControlType.EXTPTZ_FASTGOTO, (char)1, (char)2, (char)3, false));
        Assert.True(client.PTZControl(0, PTZControlType.EXTPTZ_LEFTTOP, (char)4, (char)4, false));
        // Channel 4 is refused as in live view, and giving either command the other's parameter
        // count makes it fail.
        Assert.False(client.PTZControl(4, PTZControlType.EXTPTZ_FASTGOTO, (char)1, (char)2, (char)3, false));
        Assert.False(client.PTZControl(0, PTZControlType.EXTPTZ_LEFTTOP, (char)1, (char)2, (char)3, false));
        Assert.False(client.PTZControl(0, PTZControlType.EXTPTZ_FASTGOTO, (char)4, (char)4, false));
        client.Logout();
    }

    [Fact]
    public void CleanupDropsEveryLogin()
    {
        Client client = LoggedIn();
        // Cleanup on a fresh Client ends the login held by client, so the next call on client
        // throws.
        new Client().Cleanup();
        Win32Exception e = Assert.Throws<Win32Exception>(() => client.RealPlay(0, IntPtr.Zero));
        // Trim allows for whitespace around the message text.
        Assert.Equal("Invalid handle", e.Message.Trim());
    }
}
