// Stand-in for the maker's server (which can't be had here): the app's HTTP API under
// api/apimain/ and the web pages its WebViews show, on a free 127.0.0.1 port.
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Server
{
    public sealed class StandInServer : IDisposable
    {
        readonly WebApplication app;
        int inFlight;

        StandInServer(WebApplication app, Store store)
        {
            this.app = app;
            Store = store;
        }

        /// <summary>The server's data; tests call it directly for what only billing may do.</summary>
        public Store Store { get; }

        /// <summary>The server's address, such as http://127.0.0.1:40123.</summary>
        public string Url { get; private set; }

        /// <summary>Requests being answered now; the phone waits for none.</summary>
        public int InFlight => Volatile.Read(ref inFlight);

        public static StandInServer Start(string stateFile, Action<string> print)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            var server = new StandInServer(builder.Build(), Store.Load(stateFile));
            server.app.Use(async (context, next) =>
            {
                Interlocked.Increment(ref server.inFlight);
                try { await next(context); }
                finally { Interlocked.Decrement(ref server.inFlight); }
            });
            Api.Map(server.app, server.Store, print);
            Pages.Map(server.app, server.Store, print);
            server.app.StartAsync().GetAwaiter().GetResult();
            server.Url = server.app.Urls.First();
            return server;
        }

        public void Dispose() => app.StopAsync().GetAwaiter().GetResult();
    }
}
