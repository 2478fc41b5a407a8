using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelneNia.Models;
using Xunit;

namespace WelneNia.Tests
{
    public class Course_Flow_Tests
    {
        [Fact]
        public void Tile_Content_Keeps_Its_Locks_And_Page_Size()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"message\":\"\",\"limit\":10,\"data\":{\"layer\":\"3\",\"list\":[{\"id\":\"9\",\"file_type\":\"3\",\"is_locked\":\"1\",\"isDayWiseValidate\":\"0\",\"isValidDateForVideo\":\"12 Jan\"}]}}");

            API_Response res = API_Manager.Get_Course_Master_Data(12, 4, "course#3", 2, 5, 6, 1);

            JObject body = JObject.Parse(server.Body);
            Assert.Equal("/data_model/get_course_master_data", server.Path);
            Assert.Equal(new[] { 12, 4, 2, 5, 6, 1 }, new[] { "course_id", "tile_id", "layer", "subject_id", "topic_id", "page" }.Select(k => (int)body[k]));
            Assert.Equal("course#3", (string)body["revert_api"]);
            // The dashboard reads the untyped data through a JSON round trip.
            var master = JsonConvert.DeserializeObject<Course_Master_Data>(JsonConvert.SerializeObject(res.data));
            Assert.Equal("3", master.layer);
            Assert.Equal("1", master.list[0].is_locked);
            Assert.Equal("0", master.list[0].isDayWiseValidate);
            Assert.Equal(10, res.limit);
        }

        [Fact]
        public void Adding_A_Free_Course_Posts_Its_Id()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"message\":\"Course added to your library.\",\"data\":null}");

            API_Response res = API_Manager.Add_Course_To_Library("77");

            Assert.True(res.status);
            Assert.Equal("Course added to your library.", res.message);
            Assert.Equal("/data_model/add_course_to_library", server.Path);
            Assert.Equal("77", (string)JObject.Parse(server.Body)["course_id"]);
        }

        [Fact]
        public void Course_Details_Give_The_Purchase_State_And_Tile_Layer()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"data\":{\"course_detail\":{\"id\":12,\"is_purchased\":0,\"mrp\":\"0\",\"course_sp\":\"0\",\"tax_rate\":\"0\",\"validity\":\"30 Days\"},\"tiles\":[{\"id\":\"4\",\"type\":\"content\",\"revert_api\":\"course#3\"}]}}");

            var details = API_Manager.Get_Cources_Details(12, 12).data as Course_Details_Data;

            // Numbers arrive as text, and the purchase lock compares text.
            Assert.Equal("0", details.course_detail.is_purchased);
            Assert.Equal("12", details.course_detail.id);
            Assert.Equal(3, int.Parse(details.tiles[0].revert_api.Split('#')[1]));
        }

        [Fact]
        public void Coupon_Reply_Without_A_Bucket_Reads_As_No_Coupons()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"data\":{\"available\":[{\"id\":\"1\",\"coupon_type\":\"1\",\"courses\":[{\"id\":\"5\",\"title\":\"Physics\"}]}]}}");

            var coupons = API_Manager.Get_Coupon_List().data as Coupon_List_Data_Responce_Params;

            Assert.Empty(coupons.redeemed);
            Assert.Empty(coupons.expired);
            Assert.Equal("Physics", coupons.available[0].courses[0].title);
            Assert.Empty(coupons.available[0].redeem_json);
        }

        [Fact]
        public void Live_Test_Set_Type_And_Subjective_Result_Read_As_The_Dashboard_Tests_Them()
        {
            using (var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"limit\":10,\"data\":[{\"id\":\"8\",\"set_type\":3,\"start_date\":1700000000,\"upload_allowed\":1}]}"))
            {
                var test = (API_Manager.Get_Live_Test(1, 0).data as List<Test_Series_Data>)[0];
                // "3" and "6" open the subjective dialog.
                Assert.Equal("3", test.set_type);
                Assert.Equal(1700000000L, long.Parse(test.start_date));
                Assert.Equal("1", test.upload_allowed);
            }
            using (var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"data\":{\"test_series_name\":\"Essay\",\"marks\":45,\"solutions\":\"\"}}"))
            {
                var result = API_Manager.Subjective_Result_api("8", "3").data as Subjective_test_Model;
                // Without a discussion video the result window opens with no video token.
                Assert.Null(result.discussion_video);
                Assert.Equal("45", result.marks.ToString());
            }
        }

        [Fact]
        public void Search_Reply_Groups_Courses_With_Their_Details()
        {
            using var server = new Loopback.Loopback_Server(200, "{\"status\":true,\"data\":{\"count\":10,\"limit\":10,\"data\":[{\"data\":[{\"id\":\"5\",\"sub_cat_id\":2,\"course_detail\":{\"id\":\"5\",\"title\":\"Physics\"},\"standard_data\":{\"name\":\"Class 12\"},\"exam_data\":[{\"name\":\"JEE\"}]}]}]}}");

            var reply = API_Manager.Search_Shop_Cources(1, "phy", 2, 1).data as Published_Course_Responce_Parameter;

            Assert.Equal("phy", (string)JObject.Parse(server.Body)["search"]);
            Course_Data course = reply.data[0].data[0];
            Assert.Equal("Physics", course.course_detail.title);
            Assert.Equal("Class 12", (string)((JObject)course.standard_data)["name"]);
            Assert.IsType<JArray>(course.exam_data);
            // A full page opens the result row for more.
            Assert.Equal(reply.limit, reply.count);
        }
    }
}
