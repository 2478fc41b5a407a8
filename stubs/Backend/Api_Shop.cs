// Part of the stand-in for the platform's servers (see Program.cs): the shop (master data, course
// lists, search, filters), the user's library, coupons, purchase history and the payment pages.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace Backend
{
    public static partial class Api_Shop
    {
        /// <summary>
        /// Courses in one page of the shop, the search and the purchase history.
        /// </summary>
        private const int Page_Size = 10;

        /// <summary>
        /// When each course entered each user's library (Unix seconds), by "user id/course id".
        /// </summary>
        private static readonly Dictionary<string, long> Added_At = new Dictionary<string, long>();

        /// <summary>
        /// The purchases and instalments that billing recorded in this run. Billing answers unpaid,
        /// so nothing is ever recorded.
        /// </summary>
        private static readonly JArray Purchases = new JArray();
        private static readonly JArray Installments = new JArray();

        public static void Map(WebApplication app)
        {
            Api.Signed_In(app, "get_api_version", request => Api.Ok(Store.Data["api_version"]));
            Api.Signed_In(app, "is_coupon_available", Is_Coupon_Available);
            Api.Signed_In(app, "get_master_hit_content", request => Api.Ok(Store.Data["master_hit_content"]));
            Api.Signed_In(app, "get_web_data_content", request => Api.Ok(Store.Data["web_data"]));
            Api.Signed_In(app, "get_cources_filters", Get_Cources_Filters);
            Api.Signed_In(app, "get_cources", Get_Cources);
            Api.Signed_In(app, "search_shop_cources", Search_Shop_Cources);
            Api.Signed_In(app, "get_my_library", Get_My_Library);
            Api.Signed_In(app, "add_course_to_library", Add_Course_To_Library);
            Api.Signed_In(app, "remove_from_library", Remove_From_Library);
            Api.Signed_In(app, "get_coupon_list", Get_Coupon_List);
            Api.Signed_In(app, "get_purchase_history", Get_Purchase_History);
            Api.Signed_In(app, "pending_installment", Pending_Installment);

            app.MapGet("/website/buy_now/window_buy_course/{id}/", (string id, HttpContext context) => Payment_Page("Buy course", id, context));
            app.MapGet("/web/Payment/paymentwindow", (HttpContext context) => Payment_Page("Buy course", null, context));
            app.MapGet("/web/Payment/extend_payment_window", (HttpContext context) => Payment_Page("Extend validity", null, context));
            app.MapGet("/web/book_store", Book_Store_Page);
        }

        /// <summary>
        /// How many coupons the user can still use.
        /// </summary>
        private static JObject Is_Coupon_Available(Api_Request request)
        {
            int available = Coupons().Count(coupon => Coupon_State(coupon) == "available");
            return Api.Ok(new JObject { ["total_assigned_coupon"] = available.ToString() });
        }

        /// <summary>
        /// The languages of the courses of a sub-category.
        /// </summary>
        private static JObject Get_Cources_Filters(Api_Request request)
        {
            HashSet<string> used = new HashSet<string>(Courses().Where(course => (int)course["sub_cat_id"] == request.Int("sub_cat_id")).Select(course => (string)course["lang_id"]));
            JArray languages = new JArray((Store.Data["languages"] as JArray ?? new JArray()).Where(language => used.Contains((string)language["id"])));
            return Api.Ok(new JObject { ["languages"] = languages });
        }

        /// <summary>
        /// One page (the first is 1) of the courses of a sub-category, of a course type (0: all),
        /// a language (-1: all) and free (0) or paid (1) ones (-1: both); limit is the page size.
        /// </summary>
        private static JObject Get_Cources(Api_Request request)
        {
            int course_type = request.Int("course_type");
            int language_id = request.Int("language_id");
            int payment_type = request.Int("payment_type");
            IEnumerable<JToken> found = Courses().Where(course =>
                (int)course["sub_cat_id"] == request.Int("sub_cat_id")
                && (course_type == 0 || (string)course["type_id"] == course_type.ToString())
                && (language_id <= 0 || (string)course["lang_id"] == language_id.ToString())
                && (payment_type == -1 || Is_Free(course) == (payment_type == 0)))
                .Select(course => Shop_Course(course, request.User));
            return Api.Ok(Api.Page(found, request.Int("page") - 1, Page_Size), "", Page_Size);
        }

        /// <summary>
        /// One page (the first is 1) of the courses of a type (0: all) whose titles hold the
        /// search, grouped by sub-category, each with its detail block and the standard and exam it
        /// is published for.
        /// </summary>
        private static JObject Search_Shop_Cources(Api_Request request)
        {
            int course_type = request.Int("course_type");
            int sub_cat_id = request.Int("sub_cat_id");
            string search = request.Str("search").Trim();
            IEnumerable<JToken> found = Courses().Where(course =>
                (course_type == 0 || (string)course["type_id"] == course_type.ToString())
                && (sub_cat_id == 0 || (int)course["sub_cat_id"] == sub_cat_id)
                && ((string)course["title"]).Contains(search, StringComparison.OrdinalIgnoreCase))
                .Select(course => Shop_Course(course, request.User));
            JArray page = Api.Page(found, request.Int("page") - 1, Page_Size);
            JArray groups = new JArray(page.GroupBy(course => (int)course["sub_cat_id"]).Select(group =>
            {
                JObject exam = Category(group.Key.ToString());
                JObject standard = Category((string)exam?["parent_id"]);
                foreach (JObject course in group)
                {
                    course["course_detail"] = new JObject
                    {
                        ["id"] = course["id"],
                        ["title"] = course["title"],
                        ["cover_image"] = course["cover_image"],
                        ["desc_header_image"] = course["desc_header_image"],
                        ["mrp"] = course["mrp"],
                        ["course_sp"] = course["course_sp"],
                        ["validity"] = course["validity"],
                        ["is_purchased"] = course["is_purchased"]
                    };
                    course["standard_data"] = standard == null ? null : new JObject { ["id"] = standard["id"], ["name"] = standard["name"] };
                    course["exam_data"] = exam == null ? null : new JObject { ["id"] = exam["id"], ["name"] = exam["name"] };
                }
                return new JObject { ["data"] = new JArray(group) };
            }));
            return Api.Ok(new JObject { ["data"] = groups, ["count"] = page.Count, ["limit"] = Page_Size }, "", Page_Size);
        }

        /// <summary>
        /// The courses in the user's library, with the date each was added and its expiry by the
        /// course's validity. Nothing is ever bought (billing answers unpaid), so only added free
        /// courses are here.
        /// </summary>
        private static JObject Get_My_Library(Api_Request request)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            JArray library = new JArray();
            foreach (string id in Store.Library_Of(request.User))
            {
                JObject course = Find_Course(id);
                if (course == null)
                {
                    continue;
                }
                string key = (string)request.User["id"] + "/" + id;
                if (!Added_At.TryGetValue(key, out long added))
                {
                    added = now;
                    Added_At[key] = added;
                }
                JObject item = Shop_Course(course, request.User);
                int.TryParse(((string)course["validity"] ?? "").Split(' ')[0], out int days);
                item["purchase_date"] = added.ToString();
                item["expiry_date"] = (added + days * 86400L).ToString();
                item["txn_id"] = "";
                library.Add(item);
            }
            return Api.Ok(new JArray(library.OrderBy(item => long.Parse((string)item["purchase_date"]))));
        }

        /// <summary>
        /// Adds a free course to the user's library; a paid one is refused.
        /// </summary>
        private static JObject Add_Course_To_Library(Api_Request request)
        {
            JObject course = Find_Course(request.Str("course_id"));
            if (course == null)
            {
                return Api.Fail("Course not found.");
            }
            if (!Is_Free(course))
            {
                return Api.Fail("This is a paid course. Please buy it to get access.");
            }
            if (!Store.Library_Of(request.User).Add((string)course["id"]))
            {
                return Api.Ok(null, "This course is already in your library.");
            }
            Added_At[(string)request.User["id"] + "/" + (string)course["id"]] = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return Api.Ok(null, "Course added to your library.");
        }

        /// <summary>
        /// Removes a course from the user's library.
        /// </summary>
        private static JObject Remove_From_Library(Api_Request request)
        {
            string id = request.Str("course_id");
            if (!Store.Library_Of(request.User).Remove(id))
            {
                return Api.Fail("This course is not in your library.");
            }
            Added_At.Remove((string)request.User["id"] + "/" + id);
            return Api.Ok(null, "Course removed from your library.");
        }

        /// <summary>
        /// The coupons sorted into available, redeemed and expired, each with its eligible courses
        /// and the discount it gives on each.
        /// </summary>
        private static JObject Get_Coupon_List(Api_Request request)
        {
            JObject lists = new JObject { ["available"] = new JArray(), ["redeemed"] = new JArray(), ["expired"] = new JArray() };
            foreach (JObject coupon in Coupons())
            {
                JObject item = (JObject)coupon.DeepClone();
                item.Remove("course_ids");
                item["courses"] = new JArray((coupon["course_ids"] as JArray ?? new JArray())
                    .Select(id => Find_Course((string)id)).Where(course => course != null)
                    .Select(course => Eligible_Course(coupon, course)));
                ((JArray)lists[Coupon_State(coupon)]).Add(item);
            }
            return Api.Ok(lists);
        }

        /// <summary>
        /// One page (the first is 1) of the user's purchases.
        /// </summary>
        private static JObject Get_Purchase_History(Api_Request request)
        {
            IEnumerable<JToken> mine = Purchases
                .Where(purchase => (string)purchase["user_id"] == (string)request.User["id"])
                .Select(purchase =>
                {
                    JObject item = (JObject)purchase.DeepClone();
                    item.Remove("user_id");
                    return item;
                });
            JArray page = Api.Page(mine, request.Int("page") - 1, Page_Size);
            return page.Count == 0 ? Api.Fail("No purchase history found.") : Api.Ok(page, "", Page_Size);
        }

        /// <summary>
        /// The instalments of a purchase, found by its subscription code.
        /// </summary>
        private static JObject Pending_Installment(Api_Request request)
        {
            JArray installments = new JArray(Installments.Where(installment => (string)installment["subscription_code"] == request.Str("subscription_code")));
            return installments.Count == 0 ? Api.Fail("No instalments found for this purchase.") : Api.Ok(installments);
        }

        /// <summary>
        /// A payment page that names the course (from the address or the base64 JSON of ?data=)
        /// and says that payment is not available. It never moves to another address, so the
        /// payment window never sees a "success" one.
        /// </summary>
        private static IResult Payment_Page(string heading, string course_id, HttpContext context)
        {
            course_id = course_id ?? (string)Api.Read_Page_Data(context)["course_id"];
            JObject course = course_id == null ? null : Find_Course(course_id);
            string title = course == null ? "Unknown course" : (string)course["title"];
            return Api.Html_Page(heading, "<h2>" + heading + "</h2><p>Course: <b>" + WebUtility.HtmlEncode(title) + "</b></p>"
                + "<p>Payment is not available here. Close this window to go back.</p>");
        }

        /// <summary>
        /// The book store that the side menu opens (book_store_link): the shop's courses and their prices.
        /// </summary>
        private static IResult Book_Store_Page()
        {
            string rows = string.Concat(Courses().Select(course => "<li>" + WebUtility.HtmlEncode((string)course["title"]) + ": " + WebUtility.HtmlEncode((string)course["course_sp"]) + "</li>"));
            return Api.Html_Page("Book Store", "<h2>Book Store</h2><ul>" + rows + "</ul>");
        }

        /// <summary>
        /// The shop's courses (data.json).
        /// </summary>
        private static IEnumerable<JObject> Courses()
        {
            return (Store.Data["courses"] as JArray ?? new JArray()).OfType<JObject>();
        }

        /// <summary>
        /// The course of an id, or null.
        /// </summary>
        public static JObject Find_Course(string id)
        {
            return Courses().FirstOrDefault(course => (string)course["id"] == id);
        }

        /// <summary>
        /// A course as the user sees it: is_purchased is "1" only for a free course in the user's
        /// library, since billing answers unpaid.
        /// </summary>
        private static JObject Shop_Course(JObject course, JObject user)
        {
            JObject item = (JObject)course.DeepClone();
            item["is_purchased"] = Is_Purchased(user, course) ? "1" : "0";
            return item;
        }

        /// <summary>
        /// Whether the user has the course: a free course in the user's library. Billing answers
        /// unpaid, so a paid course never counts as bought.
        /// </summary>
        public static bool Is_Purchased(JObject user, JObject course)
        {
            return Is_Free(course) && Store.Library_Of(user).Contains((string)course["id"]);
        }

        /// <summary>
        /// Whether a course costs nothing.
        /// </summary>
        private static bool Is_Free(JToken course)
        {
            return Amount(course["mrp"]) <= 0 && Amount(course["course_sp"]) <= 0;
        }

        /// <summary>
        /// A price field as a number (0 when blank).
        /// </summary>
        private static double Amount(JToken value)
        {
            return double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out double amount) ? amount : 0;
        }

        /// <summary>
        /// The category (all_cat of the master data) of an id, or null.
        /// </summary>
        private static JObject Category(string id)
        {
            return (Store.Data["master_hit_content"]?["all_cat"] as JArray ?? new JArray()).OfType<JObject>().FirstOrDefault(category => (string)category["id"] == id);
        }

        /// <summary>
        /// The coupons (data.json).
        /// </summary>
        private static IEnumerable<JObject> Coupons()
        {
            return (Store.Data["coupons"] as JArray ?? new JArray()).OfType<JObject>();
        }

        /// <summary>
        /// "redeemed" when the coupon was used, "expired" when its end has passed, else "available".
        /// </summary>
        private static string Coupon_State(JObject coupon)
        {
            if ((coupon["redeem_json"] as JArray)?.Count > 0)
            {
                return "redeemed";
            }
            return long.TryParse((string)coupon["end"], out long end) && end <= DateTimeOffset.UtcNow.ToUnixTimeSeconds() ? "expired" : "available";
        }

        /// <summary>
        /// A course a coupon applies to, with the discount (type "2": a percentage up to
        /// max_discount; otherwise a flat amount) and the price after it.
        /// </summary>
        private static JObject Eligible_Course(JObject coupon, JObject course)
        {
            double price = Amount(course["course_sp"]);
            double discount = (string)coupon["coupon_type"] == "2"
                ? Math.Min(price * Amount(coupon["coupon_value"]) / 100, Amount(coupon["max_discount"]) > 0 ? Amount(coupon["max_discount"]) : double.MaxValue)
                : Amount(coupon["coupon_value"]);
            discount = Math.Min(discount, price);
            return new JObject
            {
                ["id"] = course["id"],
                ["title"] = course["title"],
                ["cover_image"] = course["cover_image"],
                ["mrp"] = course["mrp"],
                ["course_sp"] = course["course_sp"],
                ["validity"] = course["validity"],
                ["discount"] = discount.ToString("0.##", CultureInfo.InvariantCulture),
                ["final_mrp"] = (price - discount).ToString("0.##", CultureInfo.InvariantCulture)
            };
        }
    }
}
