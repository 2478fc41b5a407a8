using System;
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
    }
}
