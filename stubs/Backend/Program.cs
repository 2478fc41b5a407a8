// Stand-in for the platform's servers, which can't be had: the API, the poll service and the web
// pages on 127.0.0.1:8080, the realtime database on 127.0.0.1:9000 and an MQTT broker on
// 127.0.0.1:1883. Answers come from data.json and the request; all state lives in memory.
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace Backend
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            Store.Load();

            WebApplication api = Build_App("http://127.0.0.1:8080");
            Api_Account.Map(api);
            Api_Shop.Map(api);
            Api_Course.Map(api);
            Api_Live.Map(api);
            Poll_Service.Map(api);
            Web_Pages.Map(api);

            WebApplication database = Build_App("http://127.0.0.1:9000");
            Realtime_Database.Map(database);

            await Mqtt_Broker.Start();
            Console.WriteLine("API, poll service and web pages on http://127.0.0.1:8080/, realtime database on http://127.0.0.1:9000/, MQTT on 127.0.0.1:1883");
            await Task.WhenAll(api.RunAsync(), database.RunAsync());
        }

        /// <summary>
        /// A web application on one loopback address, logging only warnings.
        /// </summary>
        private static WebApplication Build_App(string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder();
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.UseUrls(url);
            return builder.Build();
        }
    }
}
