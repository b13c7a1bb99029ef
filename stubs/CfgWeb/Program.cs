// Stand-in for the CfgWeb HTTP interface of a Multicam server; see CfgWebServer.cs.
using System;
using System.Threading;

namespace CfgWeb
{
    public static class Program
    {
        /// <summary>
        /// Usage: mono CfgWeb.exe [--address 127.0.0.1] [--version 4.5.0] [--serial SN] [--chassis 8] [--rs422 6]
        /// [--options 5,6] [--running Mulsetup|Multicam|Mulboot|None] [--line 1] [--locked]
        /// </summary>
        public static void Main(string[] args)
        {
            using (var server = new CfgWebServer(CfgWebOptions.Parse(args)))
            {
                server.Start();
                Console.WriteLine("CfgWeb stand-in listening on " + server.Prefix);
                new ManualResetEvent(false).WaitOne();
            }
        }
    }
}
