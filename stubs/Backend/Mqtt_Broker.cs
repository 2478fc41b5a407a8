using System.Threading.Tasks;

namespace Backend
{
    public static class Mqtt_Broker
    {
        public static Task Start()
        {
            return Task.CompletedTask;
        }
    }
}
