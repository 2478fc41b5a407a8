using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelneNia.Models;
using Xunit;

namespace WelneNia.Tests
{
    public class API_Manager_Tests
    {
        [Fact]
        public void Sign_In_Returns_The_Session_Token()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"message\":\"ok\",\"data\":{\"jwt\":\"abc.def\",\"is_registered\":\"0\"},\"time\":1700000000}");

            API_Response login = API_Manager.User_Login("9876543210", "secret");
            Assert.True(login.status);
            Assert.Equal("abc.def", (login.data as JWT_Data).jwt);
            Assert.Equal("/data_model/user_login", server.Path);
            Assert.Equal("secret", (string)JObject.Parse(server.Body)["password"]);

            API_Response otp = API_Manager.Verrify_OTP("9876543210", "123456", false, true);
            JWT_Data session = JsonConvert.DeserializeObject<JWT_Data>(otp.data.ToString());
            Assert.Equal("abc.def", session.jwt);
            Assert.Equal("0", session.is_registered);
        }

        [Fact]
        public void Course_Page_Is_A_Typed_List_With_Its_Limit()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"message\":\"\",\"data\":[{\"id\":\"5\",\"title\":\"Physics\"},{\"id\":\"7\",\"title\":\"Maths\"}],\"limit\":20}");

            API_Response res = API_Manager.Get_Cources(1, 2, 3, -1, -1);

            var courses = res.data as List<Course_Data>;
            Assert.Equal(new[] { "Physics", "Maths" }, courses.ConvertAll(c => c.title));
            Assert.Equal(20, res.limit);
        }

        [Fact]
        public void Failures_Come_Back_As_Status_False_With_A_Message()
        {
            using (var server = new Loopback.Loopback_Server(401, "{\"status\":false,\"message\":\"You are logged in on another device.\",\"data\":null}"))
            {
                API_Response res = API_Manager.Get_My_Library();
                Assert.False(res.status);
                Assert.Equal("You are logged in on another device.", res.message);
            }
            using (var server = new Loopback.Loopback_Server(500, "<html>Internal Server Error</html>"))
            {
                API_Response res = API_Manager.Get_User_Profile();
                Assert.False(res.status);
                Assert.DoesNotContain("logged", res.message.ToLower());
            }

            // The last server is closed, so nothing listens on its port any more.
            API_Response dead = API_Manager.Get_Coupon_List();
            Assert.False(dead.status);
            Assert.NotNull(dead.message);
            Assert.DoesNotContain("logged", dead.message.ToLower());
        }

        [Fact]
        public void Session_Token_Goes_With_The_Request()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"message\":\"\",\"data\":{\"id\":\"42\",\"name\":\"Asha\"}}");
            Loopback.Settings["CST_ID"] = "token-42";
            try
            {
                API_Response res = API_Manager.Get_User_Profile();

                Assert.Equal("Bearer token-42", server.Authorization);
                Assert.Equal("42", (res.data as User_Data).id);
            }
            finally
            {
                Loopback.Settings["CST_ID"] = "";
            }
        }

        /// <summary>
        /// A context that never runs posted work, as a UI thread blocked on Result would not.
        /// </summary>
        private sealed class Blocked_Context : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) { }
            public override void Send(SendOrPostCallback d, object state) { }
        }

        [Fact]
        public void State_List_Result_Completes_On_A_Blocked_UI_Thread()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"message\":\"\",\"data\":[{\"id\":\"10\",\"name\":\"Kerala\"}]}");
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new Blocked_Context());
            try
            {
                // Login_Window reads Result on the UI thread, so the test does too.
#pragma warning disable xUnit1031
                var states = API_Manager.Get_State_List("101").Result.data;
#pragma warning restore xUnit1031

                Assert.Equal("Kerala", Assert.Single(states).name);
                Assert.Equal("101", (string)JObject.Parse(server.Body)["country_id"]);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
