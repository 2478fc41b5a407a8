using System.Collections.Generic;
using System.Text.Json;
using WelneNia.Models;
using Xunit;

namespace WelneNia.Tests
{
    /// <summary>
    /// The course group chat reads socket.io payloads with System.Text.Json, as SocketIOResponse.GetValue does.
    /// </summary>
    public class Group_Chat_Tests
    {
        [Fact]
        public void Join_Reply_Gives_The_Room_Settings_And_The_Pinned_Message()
        {
            string reply = "{\"message\":\"joined\",\"groups\":{\"id\":9,\"course_id\":41,\"group_name\":\"Physics\",\"is_send_message\":0,"
                + "\"GroupMessage\":[{\"id\":3,\"group_id\":9,\"created\":\"2026-12-01T10:00:00\",\"message\":{\"id\":77,\"pin\":1,"
                + "\"date\":1764583200000,\"name\":\"Tutor\",\"type\":\"pdf\",\"userId\":5,\"message\":\"https://cdn.example/notes/a.pdf\",\"group_id\":9}}]}}";

            var room = JsonSerializer.Deserialize<GroupChatModel.GroupRoot>(reply);

            Assert.Equal(0, room.groups.is_send_message);
            GroupChatModel.Message pinned = room.groups.GroupMessage[0].message;
            Assert.Equal(77, pinned.id);
            Assert.Equal("pdf", pinned.type);
            Assert.Equal(1, pinned.pin);
        }

        [Fact]
        public void History_And_Live_Messages_Accept_Numeric_Or_Text_Ids()
        {
            string history = "[{\"id\":1,\"group_id\":9,\"created\":\"x\",\"message\":{\"id\":\"101\",\"pin\":\"0\",\"date\":1764583200000,"
                + "\"name\":\"Asha\",\"type\":\"text\",\"userId\":\"12\",\"message\":\"Hello\",\"is_edited\":\"1\"}},"
                + "{\"id\":2,\"group_id\":9,\"created\":\"x\",\"message\":{\"id\":102,\"pin\":1,\"date\":1764583260000,"
                + "\"name\":\"Ravi\",\"type\":\"reply\",\"userId\":13,\"message\":\"Thanks\",\"reply_Id\":\"101\",\"reply_Content\":\"Hello\"}}]";

            var messages = JsonSerializer.Deserialize<List<GroupChatModel.Root>>(history);

            Assert.Equal(new[] { "101", "102" }, new[] { messages[0].message.id.ToString(), messages[1].message.id.ToString() });
            Assert.Equal("1", messages[1].message.pin.ToString());
            Assert.Equal("1", messages[0].message.is_edited);
            Assert.Equal("reply", messages[1].message.type);
            Assert.Equal("Hello", messages[1].message.reply_Content);
        }

        [Fact]
        public void Sent_Message_Carries_The_Room_The_Edited_Chat_And_The_Message_Replied_To()
        {
            var send = new GroupChatModel.SendMessage
            {
                roomId = 9,
                chatId = "101",
                message = new GroupChatModel.MessageModel { id = "101", type = "reply", message = "Hi", userId = "12", group_id = 9, is_edited = "1",
                    reply_Id = "100", reply_Content = "Hello" }
            };

            using var json = JsonDocument.Parse(JsonSerializer.Serialize(send));

            Assert.Equal(9, json.RootElement.GetProperty("roomId").GetInt32());
            Assert.Equal("101", json.RootElement.GetProperty("chatId").GetString());
            Assert.Equal("Hi", json.RootElement.GetProperty("message").GetProperty("message").GetString());
            Assert.Equal("1", json.RootElement.GetProperty("message").GetProperty("is_edited").GetString());
            Assert.Equal("100", json.RootElement.GetProperty("message").GetProperty("reply_Id").GetString());
            Assert.Equal("Hello", json.RootElement.GetProperty("message").GetProperty("reply_Content").GetString());
        }
    }
}
