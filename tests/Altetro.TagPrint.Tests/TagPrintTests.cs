/*
 * Checks the program end to end. Each test starts it in its own folder, publishes order JSON on
 * Redis and waits for console markers. It then compares the bytes sent to the printer, decoded,
 * with the command text built by Label.
 */
using System;
using System.IO;
using Xunit;

namespace Altetro.TagPrint.Tests
{
    /// <summary>
    /// All tests share one Redis and channel. xUnit runs the tests of one class one after another,
    /// so only one program is subscribed at a time.
    /// </summary>
    public class TagPrintTests : IClassFixture<Redis>
    {
        /// <summary>
        /// The first item's Quantity 2 gives two labels. The second item's blank Format leaves only
        /// "热" in its options line.
        /// </summary>
        private const string DineIn = """{"Order":{"DeskName":"B12","DayNo":7,"StoreName":"总店","Goods":[{"Name":"奶茶","Quantity":2,"ActualCost":18,"SubmitTime":"2026-12-13T08:05:00+08:00","Info":{"Format":"大杯","Attribute":"少糖","Unit":"杯"}},{"Name":"咖啡","Quantity":1,"ActualCost":25.5,"SubmitTime":"2026-12-13T08:06:00+08:00","Info":{"Format":" ","Attribute":"热","Unit":"杯"}}]}}""";
        private readonly Redis _redis;

        public TagPrintTests(Redis redis)
        {
            _redis = redis;
        }

        /// <summary>
        /// The vertical TEXT offsets are 7, 42, 97, 132 and 162, plus top, and every line starts at
        /// x = left. The name line differs only in its last number. Header and time lines are
        /// padded to 22 columns, where a Chinese character or ￥ counts as two. For example, "12-13
        /// 08:06" (11) + 5 spaces + "￥25.5" (6) = 22.
        /// </summary>
        private static string Label(string header, string name, string options, string timeAndPrice, string store, int left = 0, int top = 0)
        {
            return "SIZE 35 mm,25 mm\r\nGAP 2 mm,0 mm\r\nOFFSET 15 mm\r\nCLS\r\nDENSITY 7\r\nREFERENCE 0,0\r\n"
                + $"TEXT {left},{top + 7},\"TSS24.BF2\",0,1,1,\"{header}\"\r\n"
                + $"TEXT {left},{top + 42},\"TSS24.BF2\",0,1,2,\"{name}\"\r\n"
                + $"TEXT {left},{top + 97},\"TSS24.BF2\",0,1,1,\"{options}\"\r\n"
                + $"TEXT {left},{top + 132},\"TSS24.BF2\",0,1,1,\"{timeAndPrice}\"\r\n"
                + $"TEXT {left},{top + 162},\"TSS24.BF2\",0,1,1,\"{store}\"\r\n"
                + "PRINT 1,1\r\n";
        }

        /// <summary>The three labels of <see cref="DineIn"/>.</summary>
        private static string DineInLabels(int left = 0, int top = 0)
        {
            // In the header the first number is the item's Quantity and the second is this label's
            // place, so 2/1 and 2/2 come before the coffee's 1/1. The price is the item's
            // ActualCost, repeated on each label rather than split.
            return Label("餐台:B12           2/1", "奶茶(杯)", "大杯,少糖", "12-13 08:05       ￥18", "总店", left, top)
                + Label("餐台:B12           2/2", "奶茶(杯)", "大杯,少糖", "12-13 08:05       ￥18", "总店", left, top)
                + Label("餐台:B12           1/1", "咖啡(杯)", "热", "12-13 08:06     ￥25.5", "总店", left, top);
        }

        [Fact]
        public void TestPrintsTheSampleLabelAndWritesTheDefaultSetting()
        {
            // With no setting.json and the "test" argument, the program prints one sample label
            // and writes the default setting asserted below.
            using var service = new Service(null, "test");
            service.WaitFor("测试成功");

            var labels = service.Labels;
            Assert.StartsWith("SIZE 35 mm,25 mm\r\n", labels);
            Assert.Contains("TEXT 0,7,\"TSS24.BF2\",0,1,1,\"餐台:A01           1/1\"\r\n", labels);
            Assert.Contains("TEXT 0,42,\"TSS24.BF2\",0,1,2,\"珍珠奶茶(桶)\"\r\n", labels);
            Assert.Contains("TEXT 0,97,\"TSS24.BF2\",0,1,1,\"大杯,少糖,多冰\"\r\n", labels);
            // The time comes from the program rather than the message, so only its shape is
            // matched.
            Assert.Matches(@"TEXT 0,132,""TSS24.BF2"",0,1,1,""\d\d-\d\d \d\d:\d\d    ￥29.62""\r\n", labels);
            Assert.EndsWith("TEXT 0,162,\"TSS24.BF2\",0,1,1,\"门店测试\"\r\nPRINT 1,1\r\n", labels);
            Assert.Equal("""{"IP":"192.168.10.46","Port":6379,"Secret":"<redis-password>","Left":0,"Top":0}""",
                File.ReadAllText(Path.Combine(service.Folder, "setting.json")));
        }

        [Fact]
        public void EmptySettingRefusesToListen()
        {
            // The empty setting.json makes the program refuse to connect, but it still waits for
            // Enter before exiting.
            using var service = new Service("");
            service.WaitFor("请先配置Redis连接！");

            var output = service.Stop();
            Assert.DoesNotContain("开始监听", output);
            Assert.Contains("服务退出...", output);
            Assert.False(File.Exists(Path.Combine(service.Folder, "usb0.prn")));
        }

        [Fact]
        public void DineInOrderPrintsOneLabelPerUnitShiftedByLeftAndTop()
        {
            // Left 10 and Top 5 move the header to TEXT 10,12 and the name to 10,47.
            using var service = new Service(_redis.Setting(left: 10, top: 5));
            service.WaitFor("开始监听标签打印信息...");
            _redis.Publish(DineIn);
            service.WaitFor("----订单打印完成----");

            Assert.Equal(DineInLabels(10, 5), service.Labels);
            var output = service.Stop();
            // The log file is named with today's date, in the logs folder inside the working
            // directory.
            var log = File.ReadAllText(Path.Combine(service.Folder, "logs", $"logs{DateTime.Now:yyyyMMdd}.txt"));
            foreach (var line in new[] { "----打印订单：餐台[B12], 当日流水[7]----", "打印商品：奶茶", "打印商品：咖啡", "----订单打印完成----", "服务退出..." })
            {
                Assert.Contains(line, output);
                Assert.Contains(line, log);
            }
        }

        [Fact]
        public void DeliveryOrderIsHeadedByItsDayNumberAndStampedWithTheItemTime()
        {
            using var service = new Service(_redis.Setting());
            // The header uses DayNo 12, not Code W1. The time 12-13 11:30 comes from the item's
            // CreatedTime, not the order's.
            _redis.Publish("""{"OutOrder":{"Code":"W1","DayNo":12,"StoreName":"外卖店","CreatedTime":"2026-12-01T10:00:00+08:00","Goods":[{"Name":"炒饭","Quantity":1,"ActualCost":32,"CreatedTime":"2026-12-13T11:30:00+08:00","Info":{"Format":"大份","Attribute":"加辣","Unit":"份"}}]}}""");
            service.WaitFor("----外卖订单打印完成----");

            Assert.Equal(Label("外卖单号: 12       1/1", "炒饭(份)", "大份,加辣", "12-13 11:30       ￥32", "外卖店"), service.Labels);
            Assert.Contains("----打印外卖订单：单号[W1], 当日流水[12]----", service.Stop());
        }

        [Fact]
        public void PlatformOrderIsHeadedByItsSourceAndStampedWithTheOrderTime()
        {
            // Platform items carry Unit and Spec directly instead of an Info object. The printed
            // time 12-13 12:00 is the order's CreatedTime, not the item's.
            static string Platform(string source)
            {
                return $$"""{"Code":"P1","DayNo":5,"OrderSource":"{{source}}","StoreName":"平台店","CreatedTime":"2026-12-13T12:00:00+08:00","Goods":[{"Name":"汉堡","Quantity":1,"ActualCost":20,"CreatedTime":"2026-12-01T09:00:00+08:00","Unit":"个","Spec":"加芝士"}]}""";
            }
            static string Burger(string header)
            {
                return Label(header, "汉堡(个)", "加芝士", "12-13 12:00       ￥20", "平台店");
            }

            using var service = new Service(_redis.Setting());
            // The first three sources get 京东, 美团 and 饿了么 before 单号, and Douyin gets no prefix.
            // Waiting for the i+1-th marker keeps the labels in publish order.
            var sources = new[] { "Jingdong", "Meituan", "Eleme", "Douyin" };
            for (int i = 0; i < sources.Length; i++)
            {
                _redis.Publish($$"""{"PlatformOrder":{{Platform(sources[i])}}}""");
                service.WaitFor("----平台订单打印完成----", i + 1);
            }
            // Dropping DineIn's last "}" and appending PlatformOrder gives one message with both
            // orders. Its labels show the dine-in order printed first.
            var both = DineIn.Substring(0, DineIn.Length - 1) + $",\"PlatformOrder\":{Platform("Meituan")}}}";
            _redis.Publish(both);
            service.WaitFor("----平台订单打印完成----", 5);

            Assert.Equal(Burger("京东单号: 5        1/1") + Burger("美团单号: 5        1/1")
                + Burger("饿了么单号: 5      1/1") + Burger("单号: 5            1/1")
                + DineInLabels()
                + Burger("美团单号: 5        1/1"), service.Labels);
        }

        [Fact]
        public void FailingMessagesAreLoggedWithTheirTextAndTheServiceGoesOn()
        {
            using var service = new Service(_redis.Setting());
            // Bad JSON, an order with no goods, and a header of 25 columns (over 22) each fail.
            // Each failure is logged with its message text and writes nothing to usb0.prn.
            _redis.Publish("not json");
            service.WaitFor("订单信息：not json");
            _redis.Publish("""{"Order":{"DeskName":"C3"}}""");
            service.WaitFor("""订单信息：{"Order":{"DeskName":"C3"}}""");
            // A header wider than the label line fails after the port is linked; the port must be
            // closed again for the next order.
            _redis.Publish("""{"Order":{"DeskName":"二楼大包间靠窗一号桌","Goods":[{"Name":"奶茶","Quantity":1,"Info":{}}]}}""");
            // Only a prefix is awaited, because the logged text goes on past the desk name.
            service.WaitFor("订单信息：{\"Order\":{\"DeskName\":\"二楼大包间靠窗一号桌\"");
            _redis.Publish(DineIn);
            service.WaitFor("----订单打印完成----");

            Assert.Equal(DineInLabels(), service.Labels);
            var output = service.Stop();
            // Splitting on the error text gives one more part than there are errors, so the 3 here
            // means exactly three failures.
            Assert.Equal(3, output.Split("打印订单出错").Length - 1);
        }

        [Fact]
        public void ServiceRetriesUntilRedisAnswersThenPrints()
        {
            // Nothing listens on this port yet, and the setting omits Left and Top.
            var port = Redis.FreePort();
            using var service = new Service($"{{\"IP\":\"127.0.0.1\",\"Port\":{port},\"Secret\":\"\"}}");
            // A second connection error shows that the program retries instead of exiting.
            service.WaitFor("Redis连接异常，请确保主收银台已开启！", 2);

            using var redis = Redis.On(port);
            // Publish waits until the program has connected and subscribed.
            redis.Publish(DineIn);
            service.WaitFor("----订单打印完成----");
            Assert.Equal(DineInLabels(), service.Labels);
            Assert.Contains("服务退出...", service.Stop());
        }
    }
}
