using Newtonsoft.Json;
using System.Text.Json;

namespace WelneNia
{
    public partial class ClientAppId
    {
        /// <summary>
        /// Public parameterless constructor lets either JSON library create instances when
        /// deserializing.
        /// </summary>
        public ClientAppId(){ }
    }
}
