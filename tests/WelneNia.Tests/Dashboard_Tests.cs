using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using WelneNia.Models;
using Xunit;

namespace WelneNia.Tests
{
    /// <summary>
    /// The non-UI pieces the dashboard's shop, side menu and live lists rest on.
    /// </summary>
    public class Dashboard_Tests
    {
        /// <summary>
        /// The shop paging state is kept in the cache file as JSON; the language/price entry is
        /// rebuilt through its constructor, which must not reset the page reached.
        /// </summary>
        [Fact]
        public void Shop_Filter_State_Survives_The_Cache_Round_Trip()
        {
            var filter = new Shop_Course_Data_Filter(12, new List<int> { 1, 2 });
            filter.Page_Number = 4;
            filter.Shop_Course_Data_Sub_Filter_List.First(x => x.Course_Type == 2).Is_Loading_Completed = true;
            filter.Shop_Course_Language_Price_Filter_List.Add(new Shop_Course_Language_Price_Filter(1, 3, 0) { Page_Number = 3, Is_Loading_Completed = true });

            var back = JsonConvert.DeserializeObject<List<Shop_Course_Data_Filter>>(JsonConvert.SerializeObject(new List<Shop_Course_Data_Filter> { filter })).Single();

            Assert.Equal(12, back.Sub_Cat_Id);
            Assert.Equal(4, back.Page_Number);
            Assert.False(back.Shop_Course_Data_Sub_Filter_List.Single(x => x.Course_Type == 1).Is_Loading_Completed);
            Assert.True(back.Shop_Course_Data_Sub_Filter_List.Single(x => x.Course_Type == 2).Is_Loading_Completed);
            var price = back.Shop_Course_Language_Price_Filter_List.Single();
            Assert.Equal((1, 3, 0, 3, true), (price.Course_Type, price.Language_ID, price.Payment_Type, price.Page_Number, price.Is_Loading_Completed));
        }

        /// <summary>
        /// The shop home and the side menu are built from the master content reply: categories fill
        /// the combos (shown by name), course types become tiles, the menu flags hide items.
        /// </summary>
        [Fact]
        public void Master_Content_Reply_Gives_Categories_Course_Types_And_Menu_Flags()
        {
            string json = @"{
                ""master_cat"": [ { ""id"": ""1"", ""cat"": ""Engineering"", ""app_hide"": ""0"" } ],
                ""all_cat"": [ { ""id"": ""7"", ""name"": ""JEE"", ""parent_id"": ""0"", ""master_type"": ""1"", ""app_hide"": ""0"" } ],
                ""course_type_master"": [ { ""id"": ""3"", ""name"": ""Courses"", ""master_category_id"": ""1"", ""view_type"": ""1"", ""course_id"": ""0"" } ],
                ""settings"": {
                    ""left_menu"": { ""coursetransfer"": ""0"", ""purchasehistory"": ""1"", ""coupon"": ""1"", ""book_store"": ""0"" },
                    ""bottom"": { ""filter"": ""1"", ""live_test"": ""1"", ""create_test"": ""0"", ""batch_course"": ""0"" }
                }
            }";

            var data = JsonConvert.DeserializeObject<Master_Hit_Content_Data>(json);

            Assert.Equal("Engineering", data.master_cat[0].ToString());
            Assert.Equal("JEE", data.all_cat.Single(x => x.master_type == data.master_cat[0].id && x.parent_id == "0").ToString());
            Assert.Equal("1", data.course_type_master[0].master_category_id);
            Assert.Equal("0", data.settings.left_menu.coursetransfer);
            Assert.Equal("1", data.settings.bottom.filter);
            Assert.Equal("0", data.settings.bottom.create_test);
        }
    }
}
