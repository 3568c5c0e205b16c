// A plain stand-in of the HW platform server for tests and tries.
// Usage: mono HWServer.exe <port> [data file]   (the data file defaults to data.json beside the exe)
using System;
using System.IO;
using System.Threading;

namespace HWServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.json");
            Server.Start(port, dataFile);
            Console.WriteLine($"HW stand-in server on http://127.0.0.1:{port}/vss/ and ws://127.0.0.1:{Server.PushPort}/ws with {dataFile}; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
