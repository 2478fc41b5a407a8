using Microsoft.AspNetCore.Builder;

namespace Backend
{
    public static partial class Api_Shop
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
