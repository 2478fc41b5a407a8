using Microsoft.AspNetCore.Builder;

namespace Backend
{
    public static partial class Api_Live
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
