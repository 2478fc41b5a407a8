using Microsoft.AspNetCore.Builder;

namespace Backend
{
    public static partial class Api_Account
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
