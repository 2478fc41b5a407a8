using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelneNia.Models;

namespace WelneNia
{
    /// <summary>
    /// Client of the backend API. Every request is a POST of a JSON object holding the method's
    /// parameters to the API base address (setting API_Base_URL, ending in "data_model/") followed
    /// by the method's name in lower case, e.g. User_Login posts {"mobile","password",...} to
    /// ".../data_model/user_login". The session token (Settings CST_ID) goes with every request as
    /// "Authorization: Bearer &lt;token&gt;" once the user has signed in.
    /// The reply is the envelope {status, message, data, time, interval, limit, cd_time}; data is
    /// converted to the type that the caller casts it to, or left as the JSON the server sent where
    /// the caller reads it as text. No member returns null or throws: a failure (no connection, an
    /// HTTP error without an envelope, a reply that is not JSON) comes back with status false and a
    /// message, and a server message (such as one saying the user is logged in elsewhere) passes
    /// through unchanged, since callers log out on "logged". Members block until the reply has
    /// come, without needing the calling thread's dispatcher.
    /// </summary>
    public static partial class API_Manager
    {
        /// <summary>
        /// One client for every request, so connections are reused.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient() { Timeout = TimeSpan.FromSeconds(60) };

        /// <summary>
        /// Reads replies leniently: a field of an unexpected shape is left at its default instead
        /// of failing the whole reply.
        /// </summary>
        private static readonly JsonSerializer Lenient_Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Error = (sender, args) => { args.ErrorContext.Handled = true; }
        });

        /// <summary>
        /// Base of the web pages (payment, tests, notes) that callers open. It starts as the API
        /// address, which ends in "data_model/" (callers strip that part), and the dashboard sets it
        /// to the web domain. Requests themselves always go to the API_Base_URL setting.
        /// </summary>
        public static string BASE_WEB_URL { get; set; } = Properties.Settings.Default.API_Base_URL;

        #region Start and account

        /// <summary>
        /// Application version and the client's switches. data: Application_Version_Data.
        /// </summary>
        public static API_Response Get_Version()
        {
            return Call("get_version", new { }, typeof(Application_Version_Data));
        }

        /// <summary>
        /// Profile of the signed-in user. data: User_Data.
        /// </summary>
        public static API_Response Get_User_Profile()
        {
            return Call("get_user_profile", new { }, typeof(User_Data));
        }

        /// <summary>
        /// Sign-in with mobile number and password. data: JWT_Data.
        /// </summary>
        public static API_Response User_Login(string mobile, string password)
        {
            return Call("user_login", new { mobile, password, device_token = Device_ID() }, typeof(JWT_Data));
        }

        /// <summary>
        /// Sends (or sends again) a one-time password to the number. status and message only.
        /// </summary>
        public static API_Response Send_OTP(string mobile, bool resend, bool is_registration)
        {
            return Call("send_otp", new { mobile, resend, is_registration }, null);
        }

        /// <summary>
        /// Checks the one-time password. data: the JSON of JWT_Data {jwt, is_registered}, read as text.
        /// </summary>
        public static API_Response Verrify_OTP(string mobile, string otp, bool resend, bool is_registration)
        {
            return Call("verrify_otp", new { mobile, otp, resend, is_registration, device_token = Device_ID() }, null);
        }

        /// <summary>
        /// Sets a new password after the one-time password was checked. status and message only.
        /// </summary>
        public static API_Response Change_Password(string mobile, string password, string otp)
        {
            return Call("change_password", new { mobile, password, otp }, null);
        }

        /// <summary>
        /// Creates an account. data: JWT_Data of the new session.
        /// </summary>
        public static API_Response User_Registration(string name, string mobile, string email, string password, string country_code, string city, string referral_code, string state, string otp)
        {
            return Call("user_registration", new { name, mobile, email, password, country_code, city, referral_code, state, otp, device_token = Device_ID() }, typeof(JWT_Data));
        }

        /// <summary>
        /// Completes the profile of a user who signed in with a one-time password. status and
        /// message only.
        /// </summary>
        public static API_Response User_UpdateProfile(string name, string mobile, string email, string password, string country_code, string city, string referral_code, string state, string otp)
        {
            return Call("user_updateprofile", new { name, mobile, email, password, country_code, city, referral_code, state, otp }, null);
        }

        /// <summary>
        /// Countries with their calling codes. data: List of Get_Country_List.Country.
        /// </summary>
        public static API_Response Get_CountryListCode()
        {
            return Call("get_countrylistcode", new { }, typeof(List<Get_Country_List.Country>));
        }

        /// <summary>
        /// States of a country. Runs on the thread pool, so reading Result on the UI thread does not
        /// wait for the UI. data is never null (empty on failure), since callers add to it.
        /// </summary>
        public static Task<Root> Get_State_List(string country_id)
        {
            return Task.Run(() =>
            {
                API_Response res = Call("get_state_list", new { country_id }, typeof(List<Models.Get_State_List>));
                return new Root
                {
                    status = res.status,
                    message = res.message,
                    data = res.data as List<Models.Get_State_List> ?? new List<Models.Get_State_List>(),
                    time = (int)res.time,
                    interval = res.interval,
                    limit = res.limit,
                    cd_time = res.cd_time
                };
            });
        }

        /// <summary>
        /// Cities of a state. Runs on the thread pool like Get_State_List; data is never null.
        /// </summary>
        public static Task<Root2_City> Get_City_List(string state_id)
        {
            return Task.Run(() =>
            {
                API_Response res = Call("get_city_list", new { state_id }, typeof(List<Get_city_List>));
                return new Root2_City
                {
                    status = res.status,
                    message = res.message,
                    data = res.data as List<Get_city_List> ?? new List<Get_city_List>(),
                    time = (int)res.time,
                    interval = res.interval,
                    limit = res.limit,
                    cd_time = res.cd_time
                };
            });
        }

        /// <summary>
        /// Ends the session on the server. The reply is not used.
        /// </summary>
        public static API_Response Logout_Api()
        {
            return Call("logout_api", new { }, null);
        }

        #endregion

        #region Dashboard and shop

        /// <summary>
        /// Versions of the cached master data; cd_time is the last change time. data: API_Version_Data.
        /// </summary>
        public static API_Response Get_API_Version()
        {
            return Call("get_api_version", new { }, typeof(API_Version_Data));
        }

        /// <summary>
        /// Whether coupons are assigned to the user. data: Is_Coupon_Available_Responce_Params.
        /// </summary>
        public static API_Response Is_Coupon_Available()
        {
            return Call("is_coupon_available", new { }, typeof(Is_Coupon_Available_Responce_Params));
        }

        /// <summary>
        /// One page of the user's purchases. data: List of Course_Purchase_History.
        /// </summary>
        public static API_Response Get_Purchase_History(int page)
        {
            return Call("get_purchase_history", new { page }, typeof(List<Course_Purchase_History>));
        }

        /// <summary>
        /// Categories, preferences and exam types of the shop. data: Master_Hit_Content_Data.
        /// </summary>
        public static API_Response Get_Master_Hit_Content()
        {
            return Call("get_master_hit_content", new { }, typeof(Master_Hit_Content_Data));
        }

        /// <summary>
        /// Web settings of the client, among them its web domains. data: Master_web_data.
        /// </summary>
        public static API_Response Get_web_data_Content()
        {
            return Call("get_web_data_content", new { }, typeof(Master_web_data));
        }

        /// <summary>
        /// Language and type filters of a sub-category. data: Course_Filter_Data.
        /// </summary>
        public static API_Response Get_Cources_Filters(int sub_cat_id)
        {
            return Call("get_cources_filters", new { sub_cat_id }, typeof(Course_Filter_Data));
        }

        /// <summary>
        /// One page of shop courses; limit is the page size. data: List of Course_Data.
        /// </summary>
        public static API_Response Get_Cources(int course_type, int sub_cat_id, int page, int language_id, int payment_type)
        {
            return Call("get_cources", new { course_type, sub_cat_id, page, language_id, payment_type }, typeof(List<Course_Data>));
        }

        /// <summary>
        /// Details of a course (with its parent combo, or its own id). data: Course_Details_Data.
        /// </summary>
        public static API_Response Get_Cources_Details(int course_id, int parent_id)
        {
            return Call("get_cources_details", new { course_id, parent_id }, typeof(Course_Details_Data));
        }

        /// <summary>
        /// Content of a folder inside a course tile. data: the JSON the server sent, which the
        /// caller reads into whichever content type it fits.
        /// </summary>
        public static API_Response Get_Folder_Details(int course_id, int tile_id, string revert_api, int folder_id, int page, int type)
        {
            return Call("get_folder_details", new { course_id, tile_id, revert_api, folder_id, page, type }, null);
        }

        /// <summary>
        /// One page of the courses in a combo, optionally searched. data: the JSON the server sent.
        /// </summary>
        public static API_Response Get_Combo_Course_List(string course_id, int page, string search)
        {
            return Call("get_combo_course_list", new { course_id, page, search }, null);
        }

        /// <summary>
        /// PDFs of a course resource. data: the JSON array of NewPdfData, read as text.
        /// </summary>
        public static API_Response Get_PDf_List_Api(string id, string course_id)
        {
            return Call("get_pdf_list_api", new { id, course_id }, null);
        }

        /// <summary>
        /// Courses in the user's library. data: List of Course_Data.
        /// </summary>
        public static API_Response Get_My_Library()
        {
            return Call("get_my_library", new { }, typeof(List<Course_Data>));
        }

        /// <summary>
        /// Removes a free course from the library. status and message only.
        /// </summary>
        public static API_Response Remove_From_Library(string course_id, string txn_id)
        {
            return Call("remove_from_library", new { course_id, txn_id }, null);
        }

        /// <summary>
        /// The user's coupons. data: Coupon_List_Data_Responce_Params.
        /// </summary>
        public static API_Response Get_Coupon_List()
        {
            return Call("get_coupon_list", new { }, typeof(Coupon_List_Data_Responce_Params));
        }

        /// <summary>
        /// Instalments still due on a purchase. data: List of Get_EMI_Installment_Payments.
        /// </summary>
        public static API_Response Pending_Installment(string course_id, string parent_id, string subscription_code, string user_id)
        {
            return Call("pending_installment", new { course_id, parent_id, subscription_code, user_id }, typeof(List<Get_EMI_Installment_Payments>));
        }

        #endregion

        #region Live classes and tests

        /// <summary>
        /// One page of live classes of a type (live, upcoming, completed); limit is the page size.
        /// data: List of Live_Video_Data_New.
        /// </summary>
        public static API_Response Get_Live_Videos(int page, int type)
        {
            return Call("get_live_videos", new { page, type }, typeof(List<Live_Video_Data_New>));
        }

        /// <summary>
        /// One page of live tests of a type; limit is the page size. data: List of Test_Series_Data.
        /// </summary>
        public static API_Response Get_Live_Test(int page, int type)
        {
            return Call("get_live_test", new { page, type }, typeof(List<Test_Series_Data>));
        }

        /// <summary>
        /// Playable link and details of a resource. data: Resource_Meta_Info.
        /// </summary>
        public static API_Response Get_Resource_Meta_Info(string id, string course_id, string tile_id, string type)
        {
            return Call("get_resource_meta_info", new { id, course_id, tile_id, type }, typeof(Resource_Meta_Info));
        }

        /// <summary>
        /// Submits the uploaded answer sheet of a subjective test. status and message only.
        /// </summary>
        public static API_Response Subjective_test_api(string id, string url, string test_id, string user_id)
        {
            return Call("subjective_test_api", new { id, url, test_id, user_id }, null);
        }

        /// <summary>
        /// Marks and checked copy of a subjective test. data: Subjective_test_Model.
        /// </summary>
        public static API_Response Subjective_Result_api(string test_id, string user_id)
        {
            return Call("subjective_result_api", new { test_id, user_id }, typeof(Subjective_test_Model));
        }

        /// <summary>
        /// Discussion video of a subjective test. data: subjective_video_data.
        /// </summary>
        public static API_Response Subjective_Video_api(string test_id, string user_id, string video_token)
        {
            return Call("subjective_video_api", new { test_id, user_id, video_token }, typeof(subjective_video_data));
        }

        /// <summary>
        /// Rating and feedback after a class. status only.
        /// </summary>
        public static API_Response Feedback_Method_Api(string video_id, int rating, string message, string type)
        {
            return Call("feedback_method_api", new { video_id, rating, message, type }, null);
        }

        /// <summary>
        /// Leaderboard of a poll. data: the JSON of a List of leadData, read as text.
        /// </summary>
        public static API_Response GetLeaderboard(string key)
        {
            return Call("getleaderboard", new { key }, null);
        }

        /// <summary>
        /// Polls, PDFs, index, bookmarks and chat settings of a video. data: Get_Video_Data.
        /// </summary>
        public static API_Response Get_Poll(int video_id)
        {
            return Call("get_poll", new { video_id }, typeof(Get_Video_Data));
        }

        /// <summary>
        /// Saves a bookmark at a time of a video. data: the saved Bookmark.
        /// </summary>
        public static API_Response Save_Bookmark_To_Server(string video_id, string time, string info)
        {
            return Call("save_bookmark_to_server", new { video_id, time, info }, typeof(Bookmark));
        }

        #endregion

        #region Request helpers

        /// <summary>
        /// Posts body as JSON to the API base address + path with the session token, waits for the
        /// reply and reads it into an API_Response. data is converted to dataType, or left as the
        /// JToken the server sent when dataType is null (so data.ToString() is its JSON). Never
        /// returns null and never throws; a failure gives status false with a message.
        /// </summary>
        internal static API_Response Call(string path, object body, Type dataType)
        {
            string reply;
            bool http_ok;
            string http_status;
            try
            {
                using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, Properties.Settings.Default.API_Base_URL + path))
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body ?? new { }), Encoding.UTF8, "application/json");
                    string token = Properties.Settings.Default.CST_ID;
                    if (!string.IsNullOrWhiteSpace(token))
                    {
                        request.Headers.TryAddWithoutValidation("Authorization", "Bearer " + token);
                    }
                    // The synchronous Send blocks this thread only; it needs no dispatcher.
                    using (HttpResponseMessage response = Client.Send(request))
                    using (StreamReader reader = new StreamReader(response.Content.ReadAsStream(), Encoding.UTF8))
                    {
                        reply = reader.ReadToEnd();
                        http_ok = response.IsSuccessStatusCode;
                        http_status = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception)
            {
                return Failure("Unable to reach the server. Please check your internet connection and try again.");
            }

            API_Response res = Read_Response(reply, dataType);
            if (res == null)
            {
                return Failure(http_ok ? "The server sent a reply that could not be read." : "The server could not handle the request (" + http_status + ").");
            }
            if (!http_ok)
            {
                res.status = false;
            }
            if (res.time > 0)
            {
                Set_Server_Time(res.time);
            }
            return res;
        }

        /// <summary>
        /// Reads a reply envelope; data is converted to dataType (null when it does not fit) or kept
        /// as a JToken when dataType is null. Returns null when the reply is not a JSON object.
        /// </summary>
        private static API_Response Read_Response(string reply, Type dataType)
        {
            JObject root;
            try
            {
                root = JToken.Parse(reply) as JObject;
            }
            catch (JsonException)
            {
                return null;
            }
            if (root == null)
            {
                return null;
            }
            JToken data = root["data"];
            root.Remove("data");
            API_Response res = root.ToObject<API_Response>(Lenient_Serializer) ?? new API_Response();
            res.message = res.message ?? "";
            if (data == null || data.Type == JTokenType.Null)
            {
                res.data = null;
            }
            else if (dataType == null)
            {
                res.data = data;
            }
            else
            {
                try
                {
                    res.data = data.ToObject(dataType, Lenient_Serializer);
                }
                catch (Exception)
                {
                    res.data = null;
                }
            }
            return res;
        }

        /// <summary>
        /// A failed call: status false, the given message, no data.
        /// </summary>
        private static API_Response Failure(string message)
        {
            return new API_Response { status = false, message = message, data = null };
        }

        /// <summary>
        /// Hands a reply's time to App.Server_Time. Where App cannot load (tests), the time is
        /// dropped.
        /// </summary>
        private static void Set_Server_Time(long time)
        {
            try
            {
                Update_Server_Time(time);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The only statement that touches App, kept apart so that the rest runs without WPF. A new
        /// time from the server resets App's running clock (Unix seconds).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Update_Server_Time(long time)
        {
            App.Server_Time = DateTimeOffset.FromUnixTimeSeconds(time);
        }

        /// <summary>
        /// This machine's id (Helper.GetPCID), sent at sign-in so that the server can tell one
        /// device's session from another's; "" when it cannot be read.
        /// </summary>
        private static string Device_ID()
        {
            try
            {
                return Helper.GetPCID();
            }
            catch (Exception)
            {
                return "";
            }
        }

        #endregion
    }
}
