// The web services stand-in's start: serves on 127.0.0.1 at the port given as its argument until it is stopped.
using System;
using System.Threading;

namespace Fenrito.TV.Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var services = new WebServices(int.Parse(args[0]));
            services.Start();
            Console.WriteLine("Web services on http://127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
