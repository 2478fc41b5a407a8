using Microsoft.AspNetCore.Builder;

namespace Backend
{
    public static partial class Api_Course
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
