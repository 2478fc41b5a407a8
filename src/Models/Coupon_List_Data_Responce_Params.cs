/*
 * Sorts coupons into available, redeemed and expired lists of Coupon_Data. Each coupon carries a
 * redeem_json list of RedeemJson records and a courses list of Available_Courses. Every list
 * property starts as an empty list, so a new object can be enumerated without a null check.
 */
using System.Collections.Generic;
namespace WelneNia.Models
{
    public class Available_Courses
    {
        public string id { get; set; }
        public string title { get; set; }
        public string cover_image { get; set; }
        public string course_sp { get; set; }
        public string mrp { get; set; }
        public string validity { get; set; }
        public string tax { get; set; }
        public string discount { get; set; }
        public string final_mrp { get; set; }
    }

    public class RedeemJson
    {
        public string title { get; set; }
        public string c_title { get; set; }
        public string coupon_type { get; set; }
        public string coupon_value { get; set; }
        public string max_discount { get; set; }
        public string txn_id { get; set; }
        /// <summary>
        /// created is the only integer in RedeemJson; the amounts, coupon type and txn_id are
        /// strings.
        /// </summary>
        public int created { get; set; }
    }


    public class Coupon_Data
    {
        public string id { get; set; }
        public string image { get; set; }
        public string coupon_tilte { get; set; }
        public string coupon_type { get; set; }
        public string coupon_for { get; set; }
        /// <summary>
        /// max_discount, max_usage and coupon_value are strings, so callers parse them before
        /// comparing them or computing a discount.
        /// </summary>
        public string max_discount { get; set; }
        public string max_usage { get; set; }
        public string coupon_value { get; set; }
        public string end { get; set; }
        public List<RedeemJson> redeem_json { get; set; } = new List<RedeemJson>();
        public List<Available_Courses> courses { get; set; } = new List<Available_Courses>();
    }

    public class Coupon_List_Data_Responce_Params
    {
        public List<Coupon_Data> available { get; set; } = new List<Coupon_Data>();
        public List<Coupon_Data> redeemed { get; set; } = new List<Coupon_Data>();
        public List<Coupon_Data> expired { get; set; } = new List<Coupon_Data>();
    }

}
