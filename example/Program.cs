/*
 * Runs a console walk-through of Client against one recorder and prints each step's result as it
 * comes. It logs in, starts and stops live view, finds a recording and plays it, plays an hour
 * back by time under pause, play, seek and stop, and sends a PTZ fast go-to. It then logs out and
 * cleans up. A Win32Exception from any of these steps ends the run with exit code 1 after printing
 * LastError; a run without one returns 0.
 */
using System;
using System.ComponentModel;
using System.Text;
using NetSDKCS;

class Program
{
    // Arguments: recorder address, port, user, password (the stand-in's by default)
    static int Main(string[] args)
    {
        // Arguments are read by position, so a port can only be given after an address, a user
        // after a port, and so on.
        string ip = args.Length > 0 ? args[0] : "127.0.0.1";
        int port = args.Length > 1 ? int.Parse(args[1]) : 37777;
        string user = args.Length > 2 ? args[2] : "admin";
        string password = args.Length > 3 ? args[3] : "admin";

        Client client = new Client();
        try
        {
            Console.WriteLine("Login: " + client.Login(user, password, ip, port));
            Console.WriteLine("RealPlay channel 0, handle: " + client.RealPlay(0, IntPtr.Zero));
            Console.WriteLine("StopRealPlay channel 0: " + client.StopRealPlay(0));

            // The query window is the one minute starting an hour before now, so what is found
            // depends on the clock and the recorder's contents.
            DateTime hourAgo = DateTime.Now.AddHours(-1);
            NetSDK.NET_RECORDFILE_INFO record;
            int count;
            bool found = client.QueryRecordFile(1, 0, hourAgo, hourAgo.AddMinutes(1), null, out record, 1, out count, 3000, false);
            // szFileName is a fixed 128-byte buffer padded with zero bytes, so TrimEnd drops the
            // padding before the name is printed.
            Console.WriteLine("QueryRecordFile channel 1: " + found + ", " + count + " file: "
                + Encoding.ASCII.GetString(record.szFileName).TrimEnd('\0'));
            Console.WriteLine("PlayBackByRecordFile, handle: " + client.PlayBackByRecordFile(record, IntPtr.Zero, null, IntPtr.Zero));

            Console.WriteLine("PlayBackByTime channel 1: " + client.PlayBackByTime(1, hourAgo, hourAgo.AddHours(1), IntPtr.Zero, null, IntPtr.Zero));
            Console.WriteLine("Pause: " + client.PlayBackControl(1, PlayCon.Pause));
            Console.WriteLine("Play: " + client.PlayBackControl(1, PlayCon.Play));
            // The extra value is the seek target, 60 seconds by this label.
            Console.WriteLine("Seek to 60 s: " + client.PlayBackControl(1, PlayCon.SeekByTime, 60));
            Console.WriteLine("Stop: " + client.PlayBackControl(1, PlayCon.Stop));

            Console.WriteLine("PTZ fast go-to on channel 0: " + client.PTZControl(0, PTZControlType.EXTPTZ_FASTGOTO, (char)1, (char)1, (char)1, false));

            client.Logout();
            // Printing the negation of Logined shows True once the logout has taken effect.
            Console.WriteLine("Logout: " + !client.Logined);
            client.Cleanup();
            Console.WriteLine("Cleanup: done");
            return 0;
        }
        catch (Win32Exception)
        {
            // LastError holds the code and message of the step that threw.
            Console.WriteLine("Error " + client.LastError.errCode + ": " + client.LastError.errMessage);
            return 1;
        }
    }
}
