using Amazon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// The client profiles the program ships with, read from ClientAppId.json beside the program:
    /// the live ones in Clients, the staging ones in Staging_Clients. S3_Region is written there
    /// as a region's system name, for example "ap-south-1".
    /// </summary>
    public partial class ClientAppId
    {
        /// <summary>
        /// Public parameterless constructor lets either JSON library create instances when
        /// deserializing.
        /// </summary>
        public ClientAppId(){ }

        /// <summary>
        /// Profiles of the live server
        /// </summary>
        public List<Client_details> Clients { get; set; }
        /// <summary>
        /// Profiles of the staging server
        /// </summary>
        public List<Client_details> Staging_Clients { get; set; }

        /// <summary>
        /// The data file, copied beside the program
        /// </summary>
        public static string Data_File = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ClientAppId.json");

        /// <summary>
        /// The live profile of the app id given. Throws when the data file has none.
        /// </summary>
        public static Client_details ClientId(string appid)
        {
            return Load().Clients.First(c => c.appid == appid);
        }

        /// <summary>
        /// Reads every profile from the data file.
        /// </summary>
        public static ClientAppId Load()
        {
            return JsonConvert.DeserializeObject<ClientAppId>(File.ReadAllText(Data_File), new Region_Endpoint_Converter());
        }

        /// <summary>
        /// Reads and writes a RegionEndpoint as its system name.
        /// </summary>
        class Region_Endpoint_Converter : Newtonsoft.Json.JsonConverter<RegionEndpoint>
        {
            public override RegionEndpoint ReadJson(JsonReader reader, Type objectType, RegionEndpoint existingValue, bool hasExistingValue, Newtonsoft.Json.JsonSerializer serializer)
            {
                string System_Name = reader.Value as string;
                return string.IsNullOrEmpty(System_Name) ? null : RegionEndpoint.GetBySystemName(System_Name);
            }

            public override void WriteJson(JsonWriter writer, RegionEndpoint value, Newtonsoft.Json.JsonSerializer serializer)
            {
                writer.WriteValue(value?.SystemName);
            }
        }
    }

    /// <summary>
    /// The staging profiles of ClientAppId.json, used when App.Staging is set.
    /// </summary>
    public static class ClientAppId_staging
    {
        /// <summary>
        /// The staging profile of the app id given. Throws when the data file has none.
        /// </summary>
        public static Client_details ClientId(string appid)
        {
            return ClientAppId.Load().Staging_Clients.First(c => c.appid == appid);
        }
    }
}
