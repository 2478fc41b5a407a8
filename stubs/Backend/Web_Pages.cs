using Microsoft.AspNetCore.Builder;

namespace Backend
{
    public static partial class Web_Pages
    {
        public static void Map(WebApplication app)
        {
        }
    }
}
