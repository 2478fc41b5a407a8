/*
 * Describes a past course purchase, holding order, payment and shipping details as strings plus a
 * list of price options. Course_Purchase_History_Price has the same members as Price in
 * Course_Data_Model, but it is a separate type, so lists of the two are not interchangeable.
 */
using System.Collections.Generic;

namespace WelneNia.Models
{
    public class Course_Purchase_History_Price
    {
        public string id { get; set; }
        public string price { get; set; }
        public string attribute { get; set; }
        public string validity { get; set; }
        public string course_id { get; set; }
    }

    public class Course_Purchase_History
    {
        public string id { get; set; }
        public string title { get; set; }
        public string cover_image { get; set; }
        public string batch_id { get; set; }
        public string expiry_date { get; set; }
        public string purchase_date { get; set; }
        public string mrp { get; set; }
        public string txn_id { get; set; }
        public string invoice_no { get; set; }

        public string payment_id { get; set; }
        public string transaction_status { get; set; }
        public string invoice_url { get; set; }
        public string payment_mode { get; set; }
        public string emi_payment { get; set; }
        public string pay_via { get; set; }
        public string subscription_code { get; set; }
        public string track_url { get; set; }
        public string shipment_status { get; set; }
        public string cat_type { get; set; }

        public string desc_header_image { get; set; }
        /// <summary>
        /// This is null until assigned, not an empty list, so loop over it only after a null check.
        /// </summary>
        public List<Course_Purchase_History_Price> prices { get; set; }


    }


}
