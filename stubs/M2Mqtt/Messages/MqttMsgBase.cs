// Stand-in for uPLibrary.Networking.M2Mqtt.Messages.MqttMsgBase (M2Mqtt, not served by the registry):
// the QoS level constant the project names.
namespace uPLibrary.Networking.M2Mqtt.Messages
{
    public abstract class MqttMsgBase
    {
        public const byte QOS_LEVEL_EXACTLY_ONCE = 0x02;
    }
}
