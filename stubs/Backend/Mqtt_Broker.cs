// Part of the stand-in for the platform's servers (see Program.cs): the MQTT broker of the live
// chat (is_firebase "0"), on 127.0.0.1:1883, with MQTTnet's server. Any client is accepted; nothing is kept.
using System;
using System.Net;
using System.Threading.Tasks;
using MQTTnet.Server;

namespace Backend
{
    /// <summary>
    /// An MQTT broker on the loopback address: every client connects, whatever its id, user name
    /// and password, and each message published goes to the clients subscribed to its topic.
    /// </summary>
    public static class Mqtt_Broker
    {
        private static MqttServer Server;

        /// <summary>
        /// Starts the broker on 127.0.0.1:1883 (IPv4 only), without persistent sessions and without
        /// retaining anything once it stops.
        /// </summary>
        public static Task Start()
        {
            MqttServerFactory factory = new MqttServerFactory();
            MqttServerOptions options = factory.CreateServerOptionsBuilder()
                .WithDefaultEndpoint()
                .WithDefaultEndpointBoundIPAddress(IPAddress.Loopback)
                .WithDefaultEndpointBoundIPV6Address(IPAddress.None)
                .WithDefaultEndpointPort(1883)
                .Build();
            Server = factory.CreateMqttServer(options);
            return Server.StartAsync();
        }
    }
}
