/*
 * Loads connection and label-offset settings from setting.json in the working directory once, on
 * first use of Setting, and writes a file with default values first when none exists.
 */
using Newtonsoft.Json;
using System;
using System.IO;

namespace Altetro.TagPrint
{
    public class AltetroSetting
    {
        public static AltetroSetting Setting { get; set; }
        
        static AltetroSetting()
        {
            var path = Path.Combine(Environment.CurrentDirectory, "setting.json");
            if (!File.Exists(path))
            {
                var json = JsonConvert.SerializeObject(new AltetroSetting()
                {
                    IP = "192.168.10.46",
                    Port = 6379,
                    Secret = "<redis-password>"
                });
                
                File.Create(path).Close();
                File.WriteAllText(path, json);
            }
            var data = File.ReadAllText(path);
            // An empty or whitespace-only file becomes "{}", so every property keeps its default:
            // a null IP and zero Port, Left and Top.
            if (string.IsNullOrWhiteSpace(data))
            {
                data = "{}";
            }
            Setting = JsonConvert.DeserializeObject<AltetroSetting>(data);
        }

        public string IP { get; set; }
        
        public int Port { get; set; }
        
        public string Secret { get; set; }
        
        /// <summary>
        /// Left and Top are added to the x and y of every sticker text line.
        /// </summary>
        public int Left { get; set; }
        
        public int Top { get; set; }

        public string GetRedisConn()
        {
            return $"{IP}:{Port},password={Secret},connectTimeout=1000,connectRetry=1,syncTimeout=10000";
        }
    }
}
