/*
 * Runs as a console listener: it configures logging, reads settings, subscribes to a Redis channel
 * and, for each message, deserializes a notification that may carry a store, take-out or platform
 * order. It prints one sticker per unit of every good on each linked USB label printer. Three
 * Print overloads share a single UsbOperation, the header-width helper chineseLength, and
 * SendData2USB, which encodes command text to bytes. Running with the argument "test" prints one
 * sample sticker instead and exits.
 */
using libUsbContorl;
using Newtonsoft.Json;
using Serilog;
using Serilog.Events;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Altetro.TagPrint
{
    public class Program
    {
        /// <summary>
        /// The channel name is matched literally, not as a pattern, so only this exact channel
        /// delivers messages.
        /// </summary>
        private static readonly RedisChannel _channel = RedisChannel.Literal("altetro-desk:events:TagPrint");
        /// <summary>
        /// One USB handle is shared by all Print calls; each call links and closes ports on it in
        /// turn.
        /// </summary>
        private static readonly UsbOperation _usb = new UsbOperation();
        static void Main(string[] args)
        {
            // This must run before any sticker is sent, because SendData2USB asks for code page
            // 54936, which is only available after this provider is registered.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

            // The path is relative to the working directory, and the file rolls over daily.
            var path = Path.Combine(Environment.CurrentDirectory, @"logs/logs.txt");
            Serilog.Log.Logger = new LoggerConfiguration().WriteTo.Console()
            .WriteTo.File(path, rollingInterval: RollingInterval.Day, restrictedToMinimumLevel: LogEventLevel.Information).CreateLogger();

            // The argument check ignores case; test goes straight to printing and never touches
            // Redis, though it still loads setting.json for the Left and Top offsets.
            if (args != null && args.Length > 0 && args[0].ToLower() == "test")
            {
                test();

                Log.Logger.Information("测试成功");

                return;
            }


            // Reading AltetroSetting here runs its static constructor, which creates setting.json
            // on first run.
            if (string.IsNullOrEmpty(AltetroSetting.Setting.IP))
            {
                // With no IP nothing is subscribed, but the process still waits at
                // Console.ReadLine below.
                Log.Logger.Information("请先配置Redis连接！");
            }
            else
            {
                Log.Logger.Information("开始监听标签打印信息...");

                // First access to RedisClient.Redis runs its static constructor, which blocks
                // here, retrying every five seconds until the connection opens.
                RedisClient.Redis.GetSubscriber().Subscribe(_channel,
                    (channel, val) =>
                    {
                        try
                        {
                            // One message may carry any mix of the three order kinds; each
                            // non-null one is printed in turn, store order first.
                            var model = JsonConvert.DeserializeObject<TagPrintNotifyDto>(val);
                            var order = model.Order;
                            if (order != null)
                            {
                                Log.Logger.Information($"----打印订单：餐台[{order.DeskName}], 当日流水[{order.DayNo}]----");

                                // A failure on one good stops the rest of this message, including
                                // later order kinds; the catch below logs it with the raw payload.
                                foreach (var good in order.Goods)
                                {
                                    Print(good, order);

                                    Log.Logger.Information($"打印商品：{good.Name}");
                                }

                                Log.Logger.Information("----订单打印完成----");
                            }
                            var outOrder = model.OutOrder;
                            if (outOrder != null)
                            {
                                Log.Logger.Information($"----打印外卖订单：单号[{outOrder.Code}], 当日流水[{outOrder.DayNo}]----");

                                foreach (var good in outOrder.Goods)
                                {
                                    Print(good, outOrder);

                                    Log.Logger.Information($"打印商品：{good.Name}");
                                }

                                Log.Logger.Information("----外卖订单打印完成----");
                            }
                            var platformOrder = model.PlatformOrder;
                            if (platformOrder != null)
                            {
                                Log.Logger.Information($"----打印平台订单：单号[{platformOrder.Code}], 当日流水[{platformOrder.DayNo}]----");

                                foreach (var good in platformOrder.Goods)
                                {
                                    Print(good, platformOrder);

                                    Log.Logger.Information($"打印商品：{good.Name}");
                                }

                                Log.Logger.Information("----平台订单打印完成----");
                            }
                        }
                        catch (Exception ex)
                        {
                            // The raw payload is logged so a failed message can be examined; since
                            // the exception is caught, later messages are still handled.
                            Log.Logger.Error("打印订单出错：" + ex.Message + Environment.NewLine + "订单信息：" + val + Environment.NewLine + ex.ToString());
                        }
                    });
            }

            // Keeps the process alive while messages arrive through the subscription callback;
            // pressing Enter ends the program.
            Console.ReadLine();

            Log.Logger.Information("服务退出...");
        }

        /// <summary>
        /// Store-order sticker: the header shows the desk name, the attribute line joins Format and
        /// Attribute, and the time comes from the good's SubmitTime.
        /// </summary>
        private static void Print(StoreOrderGoodDto good, StoreOrderDto order)
        {
            _usb.FindUSBPrinter();

            var des = "餐台:" + order.DeskName;
            // Display width in half-width columns: each counted wide character adds one more.
            // "餐台:A01" has six characters, two of them wide, so the width is eight.
            var desLen = chineseLength(des) + des.Length;

            var attrs = new List<string>();
            // A null Info throws here and is logged by the caller; blank Format or Attribute
            // values are skipped, so "大杯" and "少糖,多冰" join to "大杯,少糖,多冰".
            if (!string.IsNullOrWhiteSpace(good.Info.Format))
            {
                attrs.Add(good.Info.Format);
            }

            if (!string.IsNullOrWhiteSpace(good.Info.Attribute))
            {
                attrs.Add(good.Info.Attribute);
            }

            // ActualCost uses the current culture's format; "￥29.62" is six characters, padded
            // with four spaces to ten so it sits right-aligned after the time.
            var price = ("￥" + good.ActualCost.ToString()).PadLeft(10);
            var attr = string.Join(",", attrs);
            // Every port that links prints the full set of this good's stickers, so two connected
            // printers each print all copies.
            for (int i = 0; i < _usb.USBPortCount; i++)
            {
                if (_usb.LinkUSB(i))
                {
                    try
                    {
                        // One label per unit; a zero or negative Quantity prints none.
                        for (int j = 0; j < good.Quantity; j++)
                        {
                            // The unit count is right-aligned to fill a 22-column line. With width 8
                            // the padding target is 14; if the header is wider than 22 columns,
                            // PadLeft gets a negative width and throws.
                            var index = des + $"{good.Quantity}/{j + 1}".PadLeft(22 - desLen);

                            // Label setup for each copy: a 35 by 25 mm label with a 2 mm gap, then
                            // CLS clears the image buffer before drawing.
                            SendData2USB("SIZE 35 mm,25 mm\r\n");
                            SendData2USB("GAP 2 mm,0 mm\r\n");
                            SendData2USB("OFFSET 15 mm\r\n");
                            SendData2USB("CLS\r\n");
                            SendData2USB("DENSITY 7\r\n");
                            SendData2USB("REFERENCE 0,0\r\n");
                            // Each TEXT line gives x, y, font, rotation and the x and y
                            // multipliers, then the quoted text; y steps from Top+7 to Top+162.
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 7},\"TSS24.BF2\",0,1,1,\"{index}\"\r\n");
                            // The name is drawn at double height (y multiplier 2), which is why
                            // the next line sits 55 units lower instead of the usual 30 to 35.
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 42},\"TSS24.BF2\",0,1,2,\"{good.Name}({good.Info.Unit})\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 97},\"TSS24.BF2\",0,1,1,\"{attr}\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 132},\"TSS24.BF2\",0,1,1,\"{good.SubmitTime:MM-dd HH:mm}{price}\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 162},\"TSS24.BF2\",0,1,1,\"{order.StoreName}\"\r\n");
                            // Prints one set of one copy; the loop repeats the whole command block
                            // so each copy carries its own count, such as 3/2.
                            SendData2USB("PRINT 1,1\r\n");
                        }
                    }
                    finally
                    {
                        // The port is closed after each printer, even when a label fails, so the next index
                        // and the next item can be linked.
                        _usb.CloseUSBPort();
                    }
                }
            }
        }

        /// <summary>
        /// Take-out sticker: same layout, with the day number as header and the good's own
        /// CreatedTime as the time.
        /// </summary>
        private static void Print(OutOrderGoodDto good, OutOrderDto order)
        {
            _usb.FindUSBPrinter();

            var des = $"外卖单号: {order.DayNo}";
            // For "外卖单号: 12" the four wide characters plus a length of 8 give 12, so the count is
            // padded to 10.
            var desLen = chineseLength(des) + des.Length;

            var attrs = new List<string>();
            if (!string.IsNullOrWhiteSpace(good.Info.Format))
            {
                attrs.Add(good.Info.Format);
            }

            if (!string.IsNullOrWhiteSpace(good.Info.Attribute))
            {
                attrs.Add(good.Info.Attribute);
            }

            var attr = string.Join(",", attrs);
            var price = ("￥" + good.ActualCost.ToString()).PadLeft(10);
            for (int i = 0; i < _usb.USBPortCount; i++)
            {
                if (_usb.LinkUSB(i))
                {
                    try
                    {
                        for (int j = 0; j < good.Quantity; j++)
                        {
                            var index = des + $"{good.Quantity}/{j + 1}".PadLeft(22 - desLen);

                            SendData2USB("SIZE 35 mm,25 mm\r\n");
                            SendData2USB("GAP 2 mm,0 mm\r\n");
                            SendData2USB("OFFSET 15 mm\r\n");
                            SendData2USB("CLS\r\n");
                            SendData2USB("DENSITY 7\r\n");
                            SendData2USB("REFERENCE 0,0\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 7},\"TSS24.BF2\",0,1,1,\"{index}\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 42},\"TSS24.BF2\",0,1,2,\"{good.Name}({good.Info.Unit})\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 97},\"TSS24.BF2\",0,1,1,\"{attr}\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 132},\"TSS24.BF2\",0,1,1,\"{good.CreatedTime:MM-dd HH:mm}{price}\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 162},\"TSS24.BF2\",0,1,1,\"{order.StoreName}\"\r\n");
                            SendData2USB("PRINT 1,1\r\n");
                        }
                    }
                    finally
                    {
                        _usb.CloseUSBPort();
                    }
                }
            }
        }

        /// <summary>
        /// Platform sticker: the header names the source platform, the unit comes straight from the
        /// good, the attribute line is Spec alone, and the time is the order's CreatedTime.
        /// </summary>
        private static void Print(PlatformOrderGood good, PlatformOrderDto order)
        {
            // Exact, case-sensitive comparison with three source codes; any other value returns
            // null, which interpolates as empty, so the header begins with "单号".
            string getSource()
            {
                if (order.OrderSource == "Jingdong")
                {
                    return "京东";
                }
                if (order.OrderSource == "Meituan")
                {
                    return "美团";
                }
                if (order.OrderSource == "Eleme")
                {
                    return "饿了么";
                }
                return default;
            }
            _usb.FindUSBPrinter();

            var des = $"{getSource()}单号: {order.DayNo}";
            var desLen = chineseLength(des) + des.Length;
            var attr = good.Spec;
            var price = ("￥" + good.ActualCost.ToString()).PadLeft(10);

            for (int i = 0; i < _usb.USBPortCount; i++)
            {
                if (_usb.LinkUSB(i))
                {
                    try
                    {
                        for (int j = 0; j < good.Quantity; j++)
                        {
                            var index = des + $"{good.Quantity}/{j + 1}".PadLeft(22 - desLen);

                            SendData2USB("SIZE 35 mm,25 mm\r\n");
                            SendData2USB("GAP 2 mm,0 mm\r\n");
                            SendData2USB("OFFSET 15 mm\r\n");
                            SendData2USB("CLS\r\n");
                            SendData2USB("DENSITY 7\r\n");
                            SendData2USB("REFERENCE 0,0\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 7},\"TSS24.BF2\",0,1,1,\"{index}\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 42},\"TSS24.BF2\",0,1,2,\"{good.Name}({good.Unit})\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 97},\"TSS24.BF2\",0,1,1,\"{attr}\"\r\n");
                            // A null order CreatedTime prints no time, only the padded price.
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 132},\"TSS24.BF2\",0,1,1,\"{order.CreatedTime:MM-dd HH:mm}{price}\"\r\n");
                            SendData2USB($"TEXT {AltetroSetting.Setting.Left},{AltetroSetting.Setting.Top + 162},\"TSS24.BF2\",0,1,1,\"{order.StoreName}\"\r\n");
                            SendData2USB("PRINT 1,1\r\n");
                        }
                    }
                    finally
                    {
                        _usb.CloseUSBPort();
                    }
                }
            }
        }

        /// <summary>
        /// Counts characters treated as double width: each CJK ideograph from U+4E00 to U+9FA5 and
        /// each listed full-width punctuation mark; a punctuation run is one match but adds its
        /// full length, while ASCII colons and letters count zero.
        /// </summary>
        private static int chineseLength(string input)
        {
            MatchCollection matches = Regex.Matches(input, @"[\u4e00-\u9fa5]|[（）《》—；，。“”！：…？【】｛｝￥·]+");
            var count = 0;
            foreach (Match match in matches)
            {
                count += match.Value.Length;
            }

            return count;
        }

        private static void SendData2USB(string str)
        {
            // The byte count, not the string length, is sent, since wide characters take more than
            // one byte in this code page.
            byte[] data = Encoding.GetEncoding(54936).GetBytes(str);
            _usb.SendData2USB(data, data.Length);
        }

        /// <summary>
        /// Builds a one-unit store order for desk A01 and prints it through the normal path; Main
        /// reports success only if this returns without throwing.
        /// </summary>
        private static void test()
        {
            var good = new StoreOrderGoodDto()
            {
                ActualCost = 29.62,
                Quantity = 1,
                Name = "珍珠奶茶",
                SubmitTime = DateTime.Now,
                Info = new StoreOrderGoodInfo()
                {
                    Format = "大杯",
                    Attribute = "少糖,多冰",
                    Unit = "桶"
                }
            };

            var order = new StoreOrderDto()
            {
                DeskName = "A01",
                StoreName = "门店测试"
            };

            Print(good, order);
        }
    }
}
