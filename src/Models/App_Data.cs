/*
 * Three separate nested data classes sit inside the partial class Local_filedata and carry app
 * profile and hosting details as plain public string properties, with no logic, checks or
 * defaults. Each property stays null until something assigns it, so readers must handle missing
 * values. The classes share no base type, so values move between them only by explicit copying.
 * Code outside refers to them through the outer name, such as Local_filedata.App_data.
 */
using System.Linq;

namespace WelneNia.Models
{
    public partial class Local_filedata
    {
        /// <summary>
        /// Holds the app's identity, colours, storage settings and logos. Many names repeat in
        /// ProfileModel, but the two types stay independent.
        /// </summary>
        public class App_data
        {
            /// <summary>
            /// app_guid
            /// </summary>
            public string app_guid { get; set; }
            /// <summary>
            /// login_resource
            /// </summary>
            public string login_resource { get; set; }
            /// <summary>
            /// The capital A differs from ProfileModel.attachment. Any code copying between the two
            /// classes has to pair these names by hand.
            /// </summary>
            public string Attachment { get; set; }
            public string color { get; set; }
            public string startup_background_color { get; set; }
            public string foreground_color_1 { get; set; }
            public string foreground_color_2 { get; set; }
            public string description { get; set; }
            public string name { get; set; }
            /// <summary>
            /// bucket_name
            /// </summary>
            public string bucket_name { get; set; }
            /// <summary>
            /// cloudfront_url
            /// </summary>
            public string cloudfront_url { get; set; }
            /// <summary>
            /// ClientID
            /// </summary>
            public string cognitoid { get; set; }
            /// <summary>
            /// ArnClientID
            /// </summary>
            public string identityarn { get; set; }
            /// <summary>
            /// Region, bucket and cloudfront values are raw text. Nothing here checks that they fit
            /// together.
            /// </summary>
            public string s3_region { get; set; }
            public string android_logo { get; set; }
            public string android_fav_icon { get; set; }

        }
        /// <summary>
        /// The wider record of the app, from contact, payment and policy text to storage settings.
        /// </summary>
        public class ProfileModel
        {
            public string app_id { get; set; }
            public string app_guid { get; set; }
            public string name { get; set; }
            public string login_resource { get; set; }
            public string attachment { get; set; }
            /// <summary>
            /// Fees, status, deleted and the timestamps are strings too, so callers must parse them
            /// into numbers or dates themselves.
            /// </summary>
            public string fees { get; set; }
            public string description { get; set; }
            public string status { get; set; }
            public string deleted { get; set; }
            public string created_at { get; set; }
            public string updated_at { get; set; }
            public string kind { get; set; }
            public string email { get; set; }
            public string icon { get; set; }
            public string primary_color { get; set; }
            public string startup_background_color { get; set; }
            public string foreground_color_1 { get; set; }
            public string foreground_color_2 { get; set; }
            public string App_information { get; set; }
            public string privacy_policy { get; set; }
            public string terms_of_service { get; set; }
            public string copyright_text { get; set; }
            public string s3_bucket { get; set; }
            public string fc_url { get; set; }
            public string lc_url { get; set; }
            public string willow_url { get; set; }
            public string willow_account_id { get; set; }
            public string cognitoid { get; set; }
            public string identityarn { get; set; }
            public string ccavenueaccesscode { get; set; }
            public string ccavenueworkingkey { get; set; }
            public string razorpaykey { get; set; }
            public string s3_region { get; set; }
            public string bucket_name { get; set; }
            public string contact_mobile_1 { get; set; }
            public string contact_mobile_2 { get; set; }
            public string android_logo { get; set; }
            public string android_fav_icon { get; set; }
        }

        /// <summary>
        /// Unrelated to the profile classes; it groups host, endpoint and subscription names, all
        /// as strings.
        /// </summary>
        public class result
        {
            public string NameSpaceId { get; set; }

            public string EndPoint { get; set; }

            public string HostName { get; set; }

            public string ServiceBusHostName { get; set; }
            public string ResourceGroup { get; set; }
            public string SubscriptionId { get; set; }
        }
    }
}
