// Stand-in replacing FenvaTra's backend for local runs and tests; not the real server.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("FENVATRA_SERVER_PORT");
            var prefix = "http://127.0.0.1:" + int.Parse(string.IsNullOrEmpty(port) ? "6398" : port) + "/";
            using var done = new ManualResetEventSlim();
            Action<PosixSignalContext> stop = c => { c.Cancel = true; done.Set(); };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, stop);
            using var intr = PosixSignalRegistration.Create(PosixSignal.SIGINT, stop);
            var state = Environment.GetEnvironmentVariable("FENVATRA_SERVER_STATE");
            using var backend = new Backend(new Settings());
            if (!string.IsNullOrEmpty(state)) backend.Load(state);
            backend.Start(prefix);
            Console.WriteLine("server listening on " + prefix);
            done.Wait();
            if (!string.IsNullOrEmpty(state)) backend.Save(state);
            return 0;
        }
    }
}
