/*
 * Stand-in for the upload tool's server (see QuickPassServer.cs). Usage:
 *   mono QuickPassServer.exe [port] [storage folder]
 * The port defaults to the Port setting in QuickPassServer.exe.config, the folder to "files" beside
 * the program. Runs until Enter is pressed (or until killed when there is no console input).
 */
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace QuickPassServer
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : (ConfigurationManager.AppSettings["Port"] ?? "8090"));
            string storeDir = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "files");
            QuickPassServer server = new QuickPassServer(port, storeDir);
            server.Start();
            Console.WriteLine("QuickPass server stand-in on http://127.0.0.1:{0}/, files in {1}", port, storeDir);
            if (Console.In.ReadLine() == null)
            {
                Thread.Sleep(Timeout.Infinite);
            }
            server.Stop();
        }
    }
}
