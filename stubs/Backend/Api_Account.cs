// Part of the stand-in for the platform's servers (see Program.cs): the version check, accounts
// (sign-in by password or one-time password, sign-up, profile, log-out) and the country lists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Api_Account
    {
        /// <summary>
        /// The one-time password last sent to each mobile number; it stays valid until a new one is
        /// sent or a password change or sign-up uses it.
        /// </summary>
        private static readonly Dictionary<string, string> Otps = new Dictionary<string, string>();

        public static void Map(WebApplication app)
        {
            foreach (JObject account in (Store.Data["accounts"] as JArray ?? new JArray()).OfType<JObject>())
            {
                Store.Users.Add((JObject)account.DeepClone());
            }

            Api.Open(app, "get_version", Get_Version);
            Api.Signed_In(app, "get_user_profile", Get_User_Profile);
            Api.Open(app, "user_login", User_Login);
            Api.Open(app, "send_otp", Send_Otp);
            Api.Open(app, "verrify_otp", Verrify_Otp);
            Api.Open(app, "change_password", Change_Password);
            Api.Open(app, "user_registration", User_Registration);
            Api.Signed_In(app, "user_updateprofile", User_Updateprofile);
            Api.Open(app, "get_countrylistcode", Get_Countrylistcode);
            Api.Open(app, "get_state_list", Get_State_List);
            Api.Open(app, "get_city_list", Get_City_List);
            Api.Signed_In(app, "logout_api", Logout_Api);
        }

        /// <summary>
        /// The server's version of the client and its switches (Application_Version_Data), from
        /// data.json. The version equals the client's own, so no update is offered.
        /// </summary>
        private static JObject Get_Version(Api_Request request)
        {
            return Api.Ok(Store.Data["version"]);
        }

        /// <summary>
        /// The signed-in user's profile (User_Data).
        /// </summary>
        private static JObject Get_User_Profile(Api_Request request)
        {
            return Api.Ok(Profile_Of(request.User));
        }

        /// <summary>
        /// Sign-in with mobile number and password; a new session (JWT_Data).
        /// </summary>
        private static JObject User_Login(Api_Request request)
        {
            JObject user = Find_User(request.Str("mobile"));
            if (user == null || !Is_Registered(user))
            {
                return Api.Fail("This mobile number is not registered. Please sign up first.");
            }
            if ((string)user["password"] != request.Str("password"))
            {
                return Api.Fail("Incorrect password. Please try again.");
            }
            return Api.Ok(new JObject { ["jwt"] = New_Session(user, request), ["is_registered"] = "0" }, "Signed in successfully.");
        }

        /// <summary>
        /// Sends a one-time password: a new six-digit code, printed on the console, which is where
        /// the user reads it. A password reset (not a sign-up) needs a registered number.
        /// </summary>
        private static JObject Send_Otp(Api_Request request)
        {
            string mobile = request.Str("mobile").Trim();
            if (mobile.Length == 0 || !mobile.All(char.IsDigit))
            {
                return Api.Fail("Please enter a valid mobile number.");
            }
            JObject user = Find_User(mobile);
            if (!request.Bool("is_registration") && (user == null || !Is_Registered(user)))
            {
                return Api.Fail(mobile + " is not registered. Please sign up first.");
            }
            string otp = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
            Otps[mobile] = otp;
            Console.WriteLine("One-time password for " + mobile + ": " + otp);
            return Api.Ok(null, "OTP sent to " + mobile + ".");
        }

        /// <summary>
        /// Checks the one-time password and opens a session (JWT_Data as text). is_registered is
        /// "0" for a user whose profile is complete; a number not seen before gets an account
        /// without a profile and "1", and the program then asks for the profile.
        /// </summary>
        private static JObject Verrify_Otp(Api_Request request)
        {
            string mobile = request.Str("mobile").Trim();
            if (!Otp_Matches(mobile, request.Str("otp")))
            {
                return Api.Fail("Invalid OTP. Please try again.");
            }
            JObject user = Find_User(mobile);
            if (user == null)
            {
                user = New_User(mobile);
            }
            return Api.Ok(new JObject { ["jwt"] = New_Session(user, request), ["is_registered"] = Is_Registered(user) ? "0" : "1" }, "OTP verified.");
        }

        /// <summary>
        /// Sets a new password for a registered number with the one-time password just checked.
        /// </summary>
        private static JObject Change_Password(Api_Request request)
        {
            string mobile = request.Str("mobile").Trim();
            JObject user = Find_User(mobile);
            if (user == null || !Is_Registered(user))
            {
                return Api.Fail("This mobile number is not registered.");
            }
            if (!Otp_Matches(mobile, request.Str("otp")))
            {
                return Api.Fail("Invalid OTP. Please try again.");
            }
            if (string.IsNullOrWhiteSpace(request.Str("password")))
            {
                return Api.Fail("Please enter a password.");
            }
            user["password"] = request.Str("password");
            Otps.Remove(mobile);
            return Api.Ok(null, "Password changed successfully. Please log in with your new password.");
        }

        /// <summary>
        /// Creates an account with the one-time password that was checked, or completes one that a
        /// checked one-time password opened; a new session (JWT_Data).
        /// </summary>
        private static JObject User_Registration(Api_Request request)
        {
            string mobile = request.Str("mobile").Trim();
            if (!Otp_Matches(mobile, request.Str("otp")))
            {
                return Api.Fail("Invalid OTP. Please verify your mobile number again.");
            }
            JObject user = Find_User(mobile);
            if (user != null && Is_Registered(user))
            {
                return Api.Fail("This mobile number is already registered. Please log in.");
            }
            if (string.IsNullOrWhiteSpace(request.Str("name")) || string.IsNullOrWhiteSpace(request.Str("password")))
            {
                return Api.Fail("Please enter your name and a password.");
            }
            user = user ?? New_User(mobile);
            Fill_Profile(user, request);
            user["password"] = request.Str("password");
            Otps.Remove(mobile);
            return Api.Ok(new JObject { ["jwt"] = New_Session(user, request), ["is_registered"] = "0" }, "Registered successfully.");
        }

        /// <summary>
        /// Completes or changes the signed-in user's profile; a password is set only when one is
        /// sent (sign-in by one-time password sends none).
        /// </summary>
        private static JObject User_Updateprofile(Api_Request request)
        {
            if (string.IsNullOrWhiteSpace(request.Str("name")))
            {
                return Api.Fail("Please enter your name.");
            }
            Fill_Profile(request.User, request);
            if (!string.IsNullOrWhiteSpace(request.Str("password")))
            {
                request.User["password"] = request.Str("password");
            }
            return Api.Ok(null, "Profile updated successfully.");
        }

        /// <summary>
        /// Countries with their calling codes.
        /// </summary>
        private static JObject Get_Countrylistcode(Api_Request request)
        {
            return Api.Ok(Store.Data["countries"]);
        }

        /// <summary>
        /// The states of the country whose id the request names.
        /// </summary>
        private static JObject Get_State_List(Api_Request request)
        {
            return Api.Ok(Id_And_Name(Store.Data["states"], "country_id", request.Str("country_id")));
        }

        /// <summary>
        /// The cities of the state whose id the request names.
        /// </summary>
        private static JObject Get_City_List(Api_Request request)
        {
            return Api.Ok(Id_And_Name(Store.Data["cities"], "state_id", request.Str("state_id")));
        }

        /// <summary>
        /// Ends the session of the request's token.
        /// </summary>
        private static JObject Logout_Api(Api_Request request)
        {
            Store.Sessions.Remove(request.Token);
            return Api.Ok(null, "Signed out.");
        }

        /// <summary>
        /// The account of a mobile number, or null.
        /// </summary>
        private static JObject Find_User(string mobile)
        {
            return Store.Users.FirstOrDefault(user => (string)user["mobile"] == mobile.Trim());
        }

        /// <summary>
        /// Whether the account has its profile: one opened by a one-time password has no name yet.
        /// </summary>
        private static bool Is_Registered(JObject user)
        {
            return !string.IsNullOrWhiteSpace((string)user["name"]);
        }

        /// <summary>
        /// A new account of a mobile number, without a profile or password.
        /// </summary>
        private static JObject New_User(string mobile)
        {
            int id = Store.Users.Select(user => int.TryParse((string)user["id"], out int value) ? value : 0).DefaultIfEmpty(0).Max() + 1;
            JObject user = new JObject
            {
                ["id"] = id.ToString(),
                ["name"] = "",
                ["profile_picture"] = "",
                ["email"] = "",
                ["c_code"] = "",
                ["mobile"] = mobile,
                ["state"] = "",
                ["city"] = "",
                ["password"] = ""
            };
            Store.Users.Add(user);
            return user;
        }

        /// <summary>
        /// Copies the profile fields of a sign-up or profile request onto the account.
        /// </summary>
        private static void Fill_Profile(JObject user, Api_Request request)
        {
            user["name"] = request.Str("name").Trim();
            user["email"] = request.Str("email").Trim();
            user["c_code"] = request.Str("country_code");
            user["state"] = request.Str("state");
            user["city"] = request.Str("city");
        }

        /// <summary>
        /// Whether the code is the one-time password last sent to the number.
        /// </summary>
        private static bool Otp_Matches(string mobile, string otp)
        {
            return Otps.TryGetValue(mobile, out string sent) && sent == otp.Trim();
        }

        /// <summary>
        /// A new session of the user: a random token. The device that signed in is written to the
        /// realtime database's Device_status, where a copy signed in elsewhere sees it and logs out.
        /// </summary>
        private static string New_Session(JObject user, Api_Request request)
        {
            string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24)).ToLowerInvariant();
            Store.Sessions[token] = user;
            Realtime_Database.Write(Store.Data["app_id"] + "/chat_master/Device_status/" + user["id"], new JObject { ["device_token"] = request.Str("device_token") });
            return token;
        }

        /// <summary>
        /// The account as User_Data: every field but the password.
        /// </summary>
        private static JObject Profile_Of(JObject user)
        {
            JObject profile = (JObject)user.DeepClone();
            profile.Remove("password");
            return profile;
        }

        /// <summary>
        /// The id and name of the items of a list whose field `key` equals `value`.
        /// </summary>
        private static JArray Id_And_Name(JToken list, string key, string value)
        {
            return new JArray((list as JArray ?? new JArray()).Where(item => (string)item[key] == value)
                .Select(item => new JObject { ["id"] = item["id"], ["name"] = item["name"] }));
        }
    }
}
