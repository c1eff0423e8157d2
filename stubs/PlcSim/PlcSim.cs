// Stand-in for the line's PLCs (devices that can't be had here): a PLC memory of address -> text value on a
// loopback TCP port, one request per line: "R <address>" answers the value (empty if unset),
// "W <address> <value>" stores the value and answers "OK". PlcLinkForm talks to it through the PlcAddress
// setting; anyone can set a value the same way: printf 'W DB1.10 1\n' | nc 127.0.0.1 9600
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PlcSim
{
    public class PlcSimServer
    {
        private readonly ConcurrentDictionary<string, string> memory = new ConcurrentDictionary<string, string>();
        private readonly TcpListener listener;

        public PlcSimServer(IPEndPoint endPoint)
        {
            listener = new TcpListener(endPoint);
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public static void Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1:9600";
            string[] parts = address.Split(':');
            var server = new PlcSimServer(new IPEndPoint(IPAddress.Parse(parts[0]), int.Parse(parts[1])));
            server.Start();
            Console.WriteLine("PlcSim listening on " + address);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try { client = listener.AcceptTcpClient(); }
                    catch (Exception) { return; }
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true, Name = "PlcSim" }.Start();
        }

        public void Stop() => listener.Stop();

        private void Serve(TcpClient client)
        {
            using (client)
            using (var reader = new StreamReader(client.GetStream(), new UTF8Encoding(false)))
            using (var writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" })
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                        writer.WriteLine(Answer(line.TrimEnd('\r')));
                }
                catch (IOException)
                {
                }
            }
        }

        private string Answer(string request)
        {
            string[] parts = request.Split(new[] { ' ' }, 3);
            if (parts.Length >= 2 && parts[0] == "R")
                return memory.TryGetValue(parts[1], out string value) ? value : "";
            if (parts.Length >= 2 && parts[0] == "W")
            {
                memory[parts[1]] = parts.Length > 2 ? parts[2] : "";
                return "OK";
            }
            return "ERR " + request;
        }
    }
}
