/*
 * Client-specific app settings: brand name and colors, images, contact details, version and terms,
 * ids, and AWS storage settings such as bucket, CloudFront URL, Cognito id and region. The appid
 * names the folder of the local cache file in Cache_Management.
 */
using Amazon;
using System;

namespace WelneNia.Models
{
    public class Client_details
    {
        public String Companyname { get; set; }
        /// <summary>
        /// primarycolor, secondarycolor and complementary_color feed the theme colors bound in
        /// Resource_List_Viewer.
        /// </summary>
        public String primarycolor { get; set; }
        public String secondarycolor { get; set; }
        public String firebaseurl { get; set; }
        public String Firebasekey { get; set; }
        public String logopath { get; set; }
        public String login_resource { get; set; }
        public String Startup_image { get; set; }
        public String version { get; set; }
        public String termsandservice { get; set; }
        public String appid { get; set; }
        public string accountid { get; set; }
        public string acesskey { get; set; }
        public string secretkey { get; set; }

        public String complementary_color { get; set; }
        public string startup_background_color { get; set; }
        public string primary_mobileNo { get; set; }
        public string secondary_mobileNo { get; set; }
        public string contact_email { get; set; }
        public string contact_address { get; set; }
        public string appGUID { get; set; }
        public string foreground_color_1 { get; set; }
        public string foreground_color_2 { get; set; }
        
        public String Bucket_Name { get; set; }
        public String CloudFront_URL { get; set; }
        public String Cognito_ID { get; set; }
        /// <summary>
        /// The region is held as the AWS SDK's RegionEndpoint object, while the other fields are
        /// strings.
        /// </summary>
        public RegionEndpoint S3_Region { get; set; }
    }
}
