using Xunit;

namespace WelneNia.Tests
{
    public class LocalDatabase_Tests
    {
        [Fact]
        public void A_Write_Right_After_A_Count_Is_Not_Locked_Out()
        {
            var db = new LocalDatabase();
            db.Insert_Offline_Video("u2", "c2", "v2", "d2", "60", "/videos/b.enc", "b.enc", "360p", "1999999999", "Processing");
            db.Get_Offline_Video_Count_By_User_ID("u2");
            db.Get_Offline_Video_Count_By_Underprocessing_User_ID("u2", null);
            db.Get_Course_Data("u2");

            Assert.True(db.Delete_OfflineIncomlete_Video_File("u2", null));
        }

        [Fact]
        public void Course_Table_Lookup_Finds_The_Purchased_Course()
        {
            var db = new LocalDatabase();
            Assert.Empty(db.Get_Course_id_with_course_id("c3"));

            db.Insert_Course_Data("u3", "c3", "1999999999", "1700000000", "365", "1", "Physics");

            var course = Assert.Single(db.Get_Course_id_with_course_id("c3"));
            Assert.Equal("u3", course.User_Id);
            Assert.Equal("1", course.Is_purchased);
            Assert.Equal("Physics", course.Title);
        }

        [Fact]
        public void Poll_Cache_Keeps_One_Row_Per_Poll()
        {
            var db = new LocalDatabase();
            Assert.False(db.IsPollAlreadySaved("u4", "v4", "p4", "poll"));

            db.SaveOrUpdatePollData("u4", "v4", "p4", "{\"answer\":\"A\"}", "poll", "10011");
            db.SaveOrUpdatePollData("u4", "v4", "p4", "{\"answer\":\"B\"}", "poll", "10011");

            Assert.True(db.IsPollAlreadySaved("u4", "v4", "p4", "poll"));
            Assert.Equal("{\"answer\":\"B\"}", db.GetPollData("u4", "v4", "p4", "poll").Data);
            Assert.Null(db.GetPollData("u4", "v4", "p4", "result"));
        }
    }
}
