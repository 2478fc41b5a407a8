/*
 * Carries the count of assigned coupons as a string, so callers parse it before comparing it with
 * zero.
 */
namespace WelneNia.Models
{
    public class Is_Coupon_Available_Responce_Params
    {
        public string total_assigned_coupon { get; set; }
    }
}
