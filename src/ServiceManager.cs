/*
 * Runs a WebSocket server on port 8055 with Capture and Barcode services, and pushes text to every
 * connected client. The server object is created lazily on first use and shared through Instance.
 * Each Send method walks every service host and sends the same string to every active session id,
 * and does nothing unless the server is listening.
 */
using DorlanoScan.Core;
using System.IO;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace BrileRa
{
    public class ServiceManager
    {

        private static WebSocketServer _instance;

        /// <summary>
        /// Created on first access and kept for the process lifetime. Stop does not clear it.
        /// </summary>
        public static WebSocketServer Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new WebSocketServer(8055);
                return _instance;
            }
        }

        /// <summary>
        /// Sets trace logging and maps the Capture type to "/Capture" and the Barcode type to
        /// "/Barcode" before listening begins.
        /// </summary>
        public static void Start()
        {
            Instance.Log.Level = LogLevel.Trace;
            Instance.AddWebSocketService<Capture>("/Capture");
            Instance.AddWebSocketService<Barcode>("/Barcode");
            Instance.Start();
        }

        public static void Stop()
        {
            Instance.Stop();
        }

        /// <summary>
        /// Sends the path string itself, not the file contents, and only when the file exists.
        /// </summary>
        public static void SendFile(string path)
        {
            if (File.Exists(path) && Instance.IsListening)
            {
                foreach (var host in Instance.WebSocketServices.Hosts)
                {
                    var sessions = host.Sessions;
                    foreach (var id in sessions.ActiveIDs)
                        sessions.SendTo(path, id);
                }
            }
        }

        public static void SendImage(string path)
        {
            if (File.Exists(path))
            {
                // The image is loaded, passed through ResizeImageLimit(1000) and base64-encoded
                // before the listening check, so the work is done even when no one can receive it.
                string base64Image = ImageHelpers.FileToBitmap(path).ResizeImageLimit(1000).ToBase64String();

                if (Instance.IsListening)
                {
                    foreach (var host in Instance.WebSocketServices.Hosts)
                    {
                        var sessions = host.Sessions;
                        foreach (var id in sessions.ActiveIDs)
                            sessions.SendTo(base64Image, id);
                    }
                }
            }
        }

        public static void SendData(string data)
        {
            if (Instance.IsListening)
            {
                foreach (var host in Instance.WebSocketServices.Hosts)
                {
                    var sessions = host.Sessions;
                    foreach (var id in sessions.ActiveIDs)
                        sessions.SendTo(data, id);
                }
            }
        }
    }
}
