/*
 * Runs the built program as a child process and a private Redis server, so that tests can drive
 * the program from outside. Service starts the program in a new temp folder, optionally after
 * writing setting.json there. It merges stdout and stderr into one locked buffer that WaitFor
 * polls and Stop returns, and reads the printer bytes back from usb0.prn in that folder. Redis
 * starts redis-server on a loopback port with persistence off. Its Publish waits until something
 * subscribes to the print channel, because Redis pub/sub drops messages that have no subscriber.
 */
using StackExchange.Redis;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Altetro.TagPrint.Tests
{
    /// <summary>
    /// The built program, started as its users start it in a fresh folder, with its console read
    /// and Enter sent to end it.
    /// </summary>
    public sealed class Service : IDisposable
    {
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();

        /// <summary>
        /// Without this provider .NET Core has no code page 54936, and the GetEncoding call in
        /// Labels would throw.
        /// </summary>
        static Service()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <param name="setting">The setting.json to write first, or null for none.</param>
        public Service(string setting, string argument = "")
        {
            // An empty string still writes an empty file, which differs from passing null.
            if (setting != null)
            {
                // Folder is already set here, because property initializers run before the
                // constructor body.
                File.WriteAllText(Path.Combine(Folder, "setting.json"), setting);
            }
            var program = Path.Combine(AppContext.BaseDirectory, "Altetro.TagPrint.dll");
            _process = Process.Start(new ProcessStartInfo("dotnet", $"\"{program}\" {argument}")
            {
                WorkingDirectory = Folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8
            });
            // One handler serves both streams, so lines appear in arrival order. The lock is
            // needed because these events arrive on pool threads while tests read Output.
            DataReceivedEventHandler read = (sender, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.OutputDataReceived += read;
            _process.ErrorDataReceived += read;
            // Reading starts only after both handlers are attached, so no early line is missed.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        /// <summary>
        /// A unique directory per Service means usb0.prn, setting.json and logs always start
        /// absent.
        /// </summary>
        public string Folder { get; } = Directory.CreateTempSubdirectory("tagprint").FullName;

        public string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        /// <summary>What the printer stand-in received, decoded as the printer reads it.</summary>
        public string Labels
        {
            get
            {
                var path = Path.Combine(Folder, "usb0.prn");
                // The file is appended to, so it holds every label sent during this run; it reads
                // as "" when nothing was printed.
                return File.Exists(path) ? Encoding.GetEncoding(54936).GetString(File.ReadAllBytes(path)) : "";
            }
        }

        public void WaitFor(string text, int count = 1)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            // Escape makes brackets and other punctuation literal. The loop counts occurrences, so
            // a count of 3 waits for the third one.
            while (Regex.Matches(Output, Regex.Escape(text)).Count < count)
            {
                Assert.True(DateTime.Now < deadline, $"waited for {count} x {text}:\n{Output}");
                Thread.Sleep(100);
            }
        }

        /// <summary>Presses Enter and waits for the program to end.</summary>
        public string Stop()
        {
            _process.StandardInput.WriteLine();
            Assert.True(_process.WaitForExit(15000), Output);
            // The timed WaitForExit does not wait for the async readers to drain; this
            // parameterless call does, so Output is complete.
            _process.WaitForExit();
            return Output;
        }

        public void Dispose()
        {
            // The kill covers a test that failed before Stop; the process must be gone before its
            // folder can be deleted.
            if (!_process.HasExited)
            {
                _process.Kill();
                _process.WaitForExit();
            }
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// A redis-server of the tests' own, from PATH, on a loopback port, with a client that
    /// publishes on the print channel.
    /// </summary>
    public sealed class Redis : IDisposable
    {
        private const string Channel = "altetro-desk:events:TagPrint";
        private readonly Process _server;
        private readonly ConnectionMultiplexer _client;

        /// <summary>
        /// The parameterless form is used by IClassFixture, giving one server per test class.
        /// </summary>
        public Redis() : this(FreePort())
        {
        }

        private Redis(int port)
        {
            Port = port;
            // The options turn off RDB snapshots and AOF, so the server writes no files.
            _server = Process.Start(new ProcessStartInfo("redis-server",
                $"--port {port} --bind 127.0.0.1 --save \"\" --appendonly no --loglevel warning") { RedirectStandardOutput = true });
            // abortConnect=false lets Connect return while the server is not yet listening;
            // Publish then checks IsConnected.
            _client = ConnectionMultiplexer.Connect($"127.0.0.1:{port},abortConnect=false");
        }

        public int Port { get; }

        public static Redis On(int port)
        {
            return new Redis(port);
        }

        public static int FreePort()
        {
            // Port 0 makes the OS choose a free port; stopping the listener leaves that port
            // unused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string Setting(int left = 0, int top = 0)
        {
            return $"{{\"IP\":\"127.0.0.1\",\"Port\":{Port},\"Secret\":\"\",\"Left\":{left},\"Top\":{top}}}";
        }

        /// <summary>Publishes once the service has subscribed to the channel.</summary>
        public void Publish(string message)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            // PUBSUB NUMSUB returns [channel, count], so index 1 is the number of subscribers.
            while (!_client.IsConnected || (long)_client.GetDatabase().Execute("PUBSUB", "NUMSUB", Channel)[1] < 1)
            {
                Assert.True(DateTime.Now < deadline, "no subscriber on " + Channel);
                Thread.Sleep(100);
            }
            _client.GetSubscriber().Publish(RedisChannel.Literal(Channel), message);
        }

        public void Dispose()
        {
            _client.Dispose();
            _server.Kill();
            _server.WaitForExit();
        }
    }
}
