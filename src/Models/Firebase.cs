/*
 * Holds DRM token replies and builds server-value payloads for counter updates. DrmData wraps a
 * status flag, a message, an error list and a Datas object with one token string.
 * FieldValue.Increment wraps a number in a FieldValueIncrement inside a ServerValue. The
 * JsonProperty attribute on ServerValue writes its Value under the ".sv" key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Runtime;
using static WelneNia.Models.Firebase_Count_Changer;
namespace WelneNia.Models
{
    public class DrmData
    {
        public bool status { get; set; }
        public string message { get; set; }
        public Datas data { get; set; }
        public List<object> error { get; set; }
    }
    public class Datas
    {
        public string token { get; set; }
    }

    class Firebase_Count_Changer
    {
        public class Count_Changer
        {
            public ServerValue Counts { get; set; }
        }
        public class ServerValue
        {
            public ServerValue(object value)
            {
                Value = value;
            }
            [JsonProperty(".sv")]
            public object Value { get; set; }
        }
        public class FieldValue
        {
            public class FieldValueIncrement
            {
                public FieldValueIncrement(Int64 value)
                {
                    increment = value;
                }
                public Int64 increment { get; private set; }
            }
            /// <summary>
            /// With Newtonsoft.Json, new Count_Changer { Counts = FieldValue.Increment(1) }
            /// serializes as {"Counts":{".sv":{"increment":1}}}. That is the server-value form the
            /// Firebase Realtime Database applies as an add on the server.
            /// </summary>
            public static ServerValue Increment(Int64 value) => new ServerValue(new FieldValueIncrement(value));
        }
    }
}
