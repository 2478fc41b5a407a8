// Stand-in for uPLibrary.Networking.M2Mqtt.Messages.MqttMsgPublishEventArgs (M2Mqtt, not served by the
// registry): the payload of a received message.
using System;

namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public class MqttMsgPublishEventArgs : EventArgs
    {
        public MqttMsgPublishEventArgs(byte[] message)
        {
            Message = message;
        }

        public byte[] Message { get; }
    }
}
