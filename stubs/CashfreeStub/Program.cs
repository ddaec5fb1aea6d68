// STAND-IN: starts the local Cashfree gateway stand-in (see CashfreeServer.cs) until stopped.
// Usage: dotnet run --project stubs/CashfreeStub -- [prefix] [client id] [client secret]
using System;
using System.Threading;

namespace CashfreeStub
{
    static class Program
    {
        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8766/pg/";
            var server = new CashfreeServer(prefix, args.Length > 1 ? args[1] : "test-client", args.Length > 2 ? args[2] : "test-secret");
            server.Start();
            Console.WriteLine("Cashfree stand-in listening on " + prefix);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
