using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Amazon;
using WelneNia.Models;
using Xunit;

namespace WelneNia.Tests
{
    public class Start_Tests
    {
        [Fact]
        public void Client_Profile_Comes_From_The_Data_File()
        {
            Client_details profile = ClientAppId.ClientId(appid: "467");

            Assert.Equal("467", profile.appid);
            Assert.True(Guid.TryParse(profile.appGUID, out _));
            Assert.Equal(RegionEndpoint.APSouth1, profile.S3_Region);
            Assert.Matches("^#[0-9A-Fa-f]{6}$", profile.primarycolor);
            Assert.Equal(1, Convert.ToInt32(profile.version));
            Assert.StartsWith("pack://application:,,,/Images/", profile.logopath);
            Assert.True(new Uri(profile.firebaseurl).IsLoopback);
            Assert.Equal(profile.appGUID, ClientAppId_staging.ClientId(appid: "657").appGUID);
            Assert.Throws<InvalidOperationException>(() => ClientAppId.ClientId(appid: "1"));
        }

        /// <summary>
        /// A version baseline stored without master is replaced by the next one, and the one after
        /// that is compared: a raised ut_010 clears the shop cache.
        /// </summary>
        [Fact]
        public async Task Version_Refresh_Replaces_A_Baseline_Without_Master()
        {
            // Its constructor reads App (a WPF Application), so the cache is made without it and
            // given the file it saves to.
            var cache = (Cache_Management)RuntimeHelpers.GetUninitializedObject(typeof(Cache_Management));
            typeof(Cache_Management).GetField("Local_Cache_Data_File_URL", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(cache, Path.GetTempFileName());
            cache.Change_Decting_Data = new Change_Decting_Data { Last_Change_Time = 1, API_Version_Data = new API_Version_Data() };
            cache.Shop_Data = new List<Course_Data> { new Course_Data { id = "5" } };
            string reply = "{\"status\":true,\"message\":\"\",\"data\":{\"master\":{\"ut_009\":\"1\",\"ut_010\":\"#\",\"ut_012\":\"1\"}}}";

            using (new Loopback.Loopback_Server(200, reply.Replace("#", "1")))
                await cache.Chack_And_Update_Changes(2);
            Assert.Equal(2, cache.Change_Decting_Data.Last_Change_Time);
            Assert.Single(cache.Shop_Data);

            using (new Loopback.Loopback_Server(200, reply.Replace("#", "2")))
                await cache.Chack_And_Update_Changes(3);
            Assert.Equal(3, cache.Change_Decting_Data.Last_Change_Time);
            Assert.Empty(cache.Shop_Data);
        }
    }
}
