// Stand-in for the platform's servers, which can't be had: the API, the poll service, the web
// pages and S3's upload on 127.0.0.1:8080, the realtime database on 127.0.0.1:9000, an MQTT broker
// on 127.0.0.1:1883 and CloudFront on https://localhost:8443 (the ASP.NET Core development
// certificate). Answers come from data.json and the request; all state lives in memory.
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
            Object_Store.Map(api);

            WebApplication database = Build_App("http://127.0.0.1:9000");
            Realtime_Database.Map(database);

            WebApplication cdn = Build_App("https://localhost:8443");
            Object_Store.Map_Cdn(cdn);

            await Mqtt_Broker.Start();
            Console.WriteLine("API, poll service, web pages and S3 uploads on http://127.0.0.1:8080/, realtime database on http://127.0.0.1:9000/, MQTT on 127.0.0.1:1883, uploaded files on https://localhost:8443/");
            await Task.WhenAll(api.RunAsync(), database.RunAsync(), cdn.RunAsync());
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
