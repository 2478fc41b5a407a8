using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelneNia.Models;
using Xunit;
using static WelneNia.Models.websocket_Poll_Model;

namespace WelneNia.Tests
{
    /// <summary>
    /// The live-class chat's messages as its receivers read them (Chat_Control.Sending.cs reads the MQTT
    /// payloads; the poll service reads the managePoll and manageDoubt bodies), and the poll cache
    /// in LocalDatabase as Chat_Control fills and reads it.
    /// </summary>
    public class Live_Chat_Tests
    {
        [Fact]
        public void Mqtt_Poll_Payload_Gives_A_Poll_Whose_Expiry_Parses()
        {
            string payload = "{\"type\":\"poll\",\"poll_id\":\"12\",\"video_id\":\"9\",\"message\":{\"id\":\"12\",\"question\":\"2+2?\"," +
                "\"option_1\":\"3\",\"option_2\":\"4\",\"option_3\":\"5\",\"option_4\":\"6\",\"answer\":\"2\",\"attempt_1\":\"0\"," +
                "\"attempt_2\":\"1\",\"attempt_3\":\"0\",\"attempt_4\":\"0\",\"valid_till\":1715793614,\"delay\":1715793554," +
                "\"status\":\"1\",\"video_id\":\"9\",\"disable_result\":\"0\"}}";

            Assert.Equal("poll", JObject.Parse(payload)["type"]?.ToString());
            Message poll = JsonConvert.DeserializeObject<websocket_Poll_DataNew>(payload).message;

            Assert.Equal("12", poll.id);
            Assert.Equal("2", poll.answer);
            Assert.Equal(1715793554, poll.delay);
            // Chat_Control keeps valid_till as text and Add_Poll parses it back as a number.
            Assert.Equal(1715793614, long.Parse(poll.valid_till?.ToString()));
        }

        [Fact]
        public void Mqtt_Text_Payload_Reads_Into_MessageToSend_With_Its_Millisecond_Date()
        {
            var sent = new MessageToSend { id = "77", course_id = "5", date = 1715793614123, message = "hello", name = "Asha", platform = "3", type = "text" };
            string payload = JsonConvert.SerializeObject(sent, new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                DefaultValueHandling = DefaultValueHandling.Ignore
            });

            Assert.Equal("text", JObject.Parse(payload)["type"]?.ToString());
            MessageToSend read = JsonConvert.DeserializeObject<MessageToSend>(payload);
            Assert.Equal("77", read.id);
            Assert.Equal("hello", read.message);
            Assert.Equal(1715793614123, read.date);
            Assert.Null(read.pin);
        }

        [Fact]
        public void Poll_And_Upvote_Bodies_Carry_The_Keys_The_Poll_Service_Echoes()
        {
            var update = new PollUpdate { type = "UPDATE_POLL", poll_id = "p1", video_id = "9", user_id = "77", timeleft = "25", attempted = "2", name = "Asha" };
            UpvotesData echoed = JsonConvert.DeserializeObject<UpvotesData>(JsonConvert.SerializeObject(update));
            Assert.Equal("UPDATE_POLL", echoed.type?.ToString());
            Assert.Equal("p1", echoed.poll_id?.ToString());
            Assert.Equal("2", echoed.attempted?.ToString());
            Assert.Equal("25", echoed.timeleft?.ToString());
            Assert.Equal("77", echoed.user_id);

            var upvotes = new UpvotesData { video_id = "9", user_id = "77", upvoted_key = "3,7" };
            JObject body = JObject.Parse(JsonConvert.SerializeObject(upvotes));
            Assert.Equal("3,7", body["upvoted_key"]?.ToString());
            Assert.Equal("9", body["video_id"]?.ToString());

            string reply = "{\"type\":\"upVotes\",\"message\":\"Submitted\",\"data\":" + body.ToString(Formatting.None) + "}";
            Assert.Equal("Submitted", JsonConvert.DeserializeObject<UpvotesPositiveResponseFromServer>(reply).message);
        }

        [Fact]
        public void Leaderboard_Saved_As_Chat_Control_Saves_It_Is_Found_And_Read_Back()
        {
            var db = new LocalDatabase();
            string reply = "{\"type\":\"GET_LEADERBOARD\",\"status_code\":\"10011\",\"poll_id\":\"p9\",\"data\":[" +
                "{\"name\":\"A\",\"correct_count\":\"3\",\"user_id\":1,\"rank\":1},{\"name\":\"B\",\"correct_count\":\"2\",\"user_id\":2,\"rank\":2}]}";
            Assert.False(db.IsPollAlreadySaved("77", "9", "p9", "GET_LEADERBOARD"));

            // Chat_Control.SavePollListIfNotExists stores a 10011 reply without its status code.
            db.InsertPollData(new PollDataLocal { UserId = "77", VideoId = "9", PollId = "p9", Data = reply, Type = "GET_LEADERBOARD" });

            Assert.True(db.IsPollAlreadySaved("77", "9", "p9", "GET_LEADERBOARD"));
            Assert.False(db.IsPollAlreadySaved("77", "9", "p9", "GET_POLL"));
            var leaders = JsonConvert.DeserializeObject<websocket_Poll_Data_Leader>(db.GetPollData("77", "9", "p9", "GET_LEADERBOARD").Data);
            Assert.Equal(2, leaders.data.Count);
            Assert.Equal("A", leaders.data[0].name);
        }
    }
}
