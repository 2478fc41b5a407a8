// Stand-in for uPLibrary.Networking.M2Mqtt.MqttClient (M2Mqtt, not served by the registry). It keeps
// M2Mqtt's blocking calls and hands each one on to MQTTnet's client (MQTTnet 5, served).
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Formatter;
using MQTTnet.Protocol;
using uPLibrary.Networking.M2Mqtt.Messages;

namespace uPLibrary.Networking.M2Mqtt
{
    /// <summary>
    /// A client of one broker on the MQTT port 1883. Connect, Subscribe, Publish and Disconnect block
    /// until the broker answers; they run MQTTnet's calls on the thread pool, so a caller on the UI
    /// thread does not deadlock. Subscriptions made before Connect are kept and sent once connected.
    /// </summary>
    public class MqttClient
    {
        public delegate void MqttMsgPublishEventHandler(object sender, MqttMsgPublishEventArgs e);

        /// <summary>Raised, on a thread-pool thread and in order, for each message received on a subscribed topic.</summary>
        public event MqttMsgPublishEventHandler MqttMsgPublishReceived;

        private const int Broker_Port = 1883;
        private readonly string Broker_Host;
        private readonly IMqttClient Client;
        private readonly List<Tuple<string[], byte[]>> Pending_Subscriptions = new List<Tuple<string[], byte[]>>();
        private ushort Message_Id;
        private Task Dispatch_Queue = Task.CompletedTask;

        public MqttClient(string brokerHostName)
        {
            Broker_Host = brokerHostName;
            Client = new MqttClientFactory().CreateMqttClient();
            // Handlers run one after another on a queue of their own, as on M2Mqtt's dispatch thread,
            // so MQTTnet's receive loop (and Disconnect, which waits for it) never waits for a handler.
            Client.ApplicationMessageReceivedAsync += e =>
            {
                var args = new MqttMsgPublishEventArgs(e.ApplicationMessage.Payload.ToArray());
                lock (Pending_Subscriptions)
                    Dispatch_Queue = Dispatch_Queue.ContinueWith(_ => MqttMsgPublishReceived?.Invoke(this, args));
                return Task.CompletedTask;
            };
        }

        public bool IsConnected => Client.IsConnected;

        /// <summary>
        /// Connects with a clean session and a 60 second keep-alive, as M2Mqtt does.
        /// </summary>
        public byte Connect(string clientId, string username, string password)
        {
            return Connect(clientId, username, password, true, 60);
        }

        /// <summary>
        /// Connects (MQTT 3.1.1) and returns the broker's CONNACK code: 0 accepted, 1 protocol version,
        /// 2 client id, 3 server unavailable, 4 user name or password, 5 not authorised. A broker that
        /// cannot be reached throws. Once accepted, subscriptions made before are sent.
        /// </summary>
        public byte Connect(string clientId, string username, string password, bool cleanSession, ushort keepAlivePeriod)
        {
            var options = new MqttClientOptionsBuilder()
                .WithTcpServer(Broker_Host, Broker_Port)
                .WithClientId(clientId)
                .WithCredentials(username, password)
                .WithCleanSession(cleanSession)
                .WithKeepAlivePeriod(TimeSpan.FromSeconds(keepAlivePeriod))
                .WithProtocolVersion(MqttProtocolVersion.V311)
                .Build();
            var result = Task.Run(() => Client.ConnectAsync(options)).GetAwaiter().GetResult();
            switch (result.ResultCode)
            {
                case MqttClientConnectResultCode.Success: break;
                case MqttClientConnectResultCode.UnsupportedProtocolVersion: return 1;
                case MqttClientConnectResultCode.ClientIdentifierNotValid: return 2;
                case MqttClientConnectResultCode.BadUserNameOrPassword: return 4;
                case MqttClientConnectResultCode.NotAuthorized: return 5;
                default: return 3;
            }
            List<Tuple<string[], byte[]>> pending;
            lock (Pending_Subscriptions)
            {
                pending = new List<Tuple<string[], byte[]>>(Pending_Subscriptions);
                Pending_Subscriptions.Clear();
            }
            foreach (var subscription in pending)
                Send_Subscribe(subscription.Item1, subscription.Item2);
            return 0;
        }

        /// <summary>
        /// Subscribes to each topic at the QoS level of the same index. Before Connect the
        /// subscription is kept and sent on connecting. Returns the message id.
        /// </summary>
        public ushort Subscribe(string[] topics, byte[] qosLevels)
        {
            lock (Pending_Subscriptions)
            {
                if (!Client.IsConnected)
                {
                    Pending_Subscriptions.Add(Tuple.Create(topics, qosLevels));
                    return ++Message_Id;
                }
            }
            Send_Subscribe(topics, qosLevels);
            return ++Message_Id;
        }

        private void Send_Subscribe(string[] topics, byte[] qosLevels)
        {
            var builder = new MqttClientSubscribeOptionsBuilder();
            for (int i = 0; i < topics.Length; i++)
            {
                string topic = topics[i];
                var qos = (MqttQualityOfServiceLevel)qosLevels[i];
                builder.WithTopicFilter(f => f.WithTopic(topic).WithQualityOfServiceLevel(qos));
            }
            var options = builder.Build();
            Task.Run(() => Client.SubscribeAsync(options)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Publishes the message at QoS 0, not retained, as M2Mqtt's Publish(topic, message) does.
        /// Returns the message id.
        /// </summary>
        public ushort Publish(string topic, byte[] message)
        {
            var application_message = new MqttApplicationMessageBuilder().WithTopic(topic).WithPayload(message).Build();
            Task.Run(() => Client.PublishAsync(application_message)).GetAwaiter().GetResult();
            return ++Message_Id;
        }

        public void Disconnect()
        {
            Task.Run(() => Client.DisconnectAsync()).GetAwaiter().GetResult();
        }
    }
}
