using Microsoft.AspNetCore.Builder;

namespace Backend
{
    public static partial class Poll_Service
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
