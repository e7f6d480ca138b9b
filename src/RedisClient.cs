/*
 * Holds one shared Redis connection, opened by the static constructor on first use and retried
 * every five seconds until it succeeds; setting Redis also refreshes Database.
 */
using Serilog;
using StackExchange.Redis;
using System.Threading.Tasks;

namespace Altetro.TagPrint
{
    public class RedisClient
    {
        private static ConnectionMultiplexer _redis;

        public static ConnectionMultiplexer Redis
        {
            get
            {
                return _redis;
            }

            set
            {
                _redis = value;
                Database = value.GetDatabase();
            }
        }

        public static IDatabase Database { get; private set; }

        static RedisClient()
        {
            // Each failed attempt is logged and the loop repeats with no limit.
            while (true)
            {
                try
                {
                    Redis = ConnectionMultiplexer.Connect(AltetroSetting.Setting.GetRedisConn());
                    break;
                }
                catch (System.Exception e)
                {
                    Log.Error(e, "Redis连接异常，请确保主收银台已开启！");
                    Task.Delay(5000).Wait();
                }
            }
        }
    }
}
