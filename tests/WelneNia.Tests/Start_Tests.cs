using System;
using System.Text.RegularExpressions;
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

        [Fact]
        public void Time_From_Seconds_Leaves_Out_A_Zero_Minute()
        {
            Assert.Equal("1 : 2 : 5", Helper.GetTimeFromSeconds(3725));
            Assert.Equal("1 : 5", Helper.GetTimeFromSeconds(3605));
        }

        [Fact]
        public void Strip_Tags_Drops_An_Unclosed_Tag_To_The_End()
        {
            Assert.Equal("Hello world", Helper.StripTagsCharArray("<b>Hello</b> world"));
            Assert.Equal("a", Helper.StripTagsCharArray("a<b c"));
        }

        [Fact]
        public void Base64_Round_Trip_Keeps_Utf8()
        {
            Assert.Equal("नमस्ते ✓", Helper.Base64Decode(Helper.Base64Encode("नमस्ते ✓")));
            Assert.Throws<FormatException>(() => Helper.Base64Decode("not base64!"));
        }
    }
}
