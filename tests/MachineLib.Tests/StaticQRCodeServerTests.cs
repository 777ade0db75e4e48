/*
 * Tests StaticQRCodeServer's polling loop against HTTP listeners on loopback. FakePlatform serves
 * both as the platform and as the callback host. It queues each request's path and body, answers
 * pull paths with its queued answers in turn, then "{}", and answers all other paths with "ok".
 * Each test starts the server with a park id, the platform URL, an interval in seconds and an
 * optional encryptor. The handler records each entry and accepts only openid o1, so only o1 should
 * appear in the callback.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UtilsLib.EncryptUtils;
using Xunit;

namespace MachineLib.Tests
{
    /// <summary>
    /// The parking platform on 127.0.0.1: records each request and answers pulls in turn.
    /// </summary>
    public class FakePlatform : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Each queued answer is used once, in the given order.
        /// </summary>
        private readonly ConcurrentQueue<string> pullAnswers;
        public readonly BlockingCollection<(string Path, string Body)> Requests = new BlockingCollection<(string, string)>();
        public readonly string Url;

        public FakePlatform(params string[] pullAnswers)
        {
            this.pullAnswers = new ConcurrentQueue<string>(pullAnswers);
            // Binds port 0 to get a free port, then releases it, because HttpListener needs an
            // explicit prefix with a port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(Serve);
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // GetContext throws once Dispose closes the listener, which ends the loop.
                    return;
                }
                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string path = context.Request.Url.PathAndQuery;
                Requests.Add((path, body));
                string answer = "ok";
                // Only paths under /bumblebee/ take a queued answer; once the queue is empty, they
                // get "{}".
                if (path.StartsWith("/bumblebee/") && !pullAnswers.TryDequeue(out answer))
                {
                    answer = "{}";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        public (string Path, string Body) Next()
        {
            // Fails if no request arrives within 5 seconds.
            Assert.True(Requests.TryTake(out (string, string) request, 5000));
            return request;
        }

        public void Dispose() => listener.Close();
    }

    public class Base64Encrypt : IEncrypt
    {
        /// <summary>
        /// A reversible encoding, so the test can read what the server sent and prepare answers it
        /// will decode.
        /// </summary>
        public string Encrypt(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        public string Decrypt(string text) => Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }

    public class StaticQRCodeServerTests
    {
        private const string Pull = "/bumblebee/open.do?method=get";
        private readonly ListLog log = new ListLog();
        private readonly BlockingCollection<string> entries = new BlockingCollection<string>();

        /// <summary>
        /// A pull answer holding one noplate_qrcode command with a callback_url and two entries: o1
        /// in lane L1 and o2 in lane L2.
        /// </summary>
        private static string Commands(string callbackUrl) => new JObject
        {
            ["commands"] = new JArray(new JObject
            {
                ["command"] = "noplate_qrcode",
                ["callback_url"] = callbackUrl,
                ["data"] = new JObject { ["data"] = new JArray(new JObject { ["openid"] = "o1", ["lane"] = "L1" }, new JObject { ["openid"] = "o2", ["lane"] = "L2" }) }
            })
        }.ToString();

        private StaticQRCodeServer Start(string parkId, string url, int interval, IEncrypt encrypt = null)
        {
            StaticQRCodeServer server = new StaticQRCodeServer(log, interval, parkId, url) { EncryptClass = encrypt };
            server.Event_noplate_qrcode += entry =>
            {
                entries.Add(entry);
                // Accepts only o1; the callback is expected to list only the accepted entries.
                return (string)JObject.Parse(entry)["openid"] == "o1";
            };
            server.Start();
            return server;
        }

        private void AssertEntriesSeen()
        {
            Assert.True(entries.TryTake(out string first, 5000));
            Assert.True(entries.TryTake(out string second, 5000));
            // Entries reach the handler one at a time as JSON strings, in order.
            Assert.Equal(("o1", "L1", "o2"), ((string)JObject.Parse(first)["openid"], (string)JObject.Parse(first)["lane"], (string)JObject.Parse(second)["openid"]));
        }

        private static void AssertCallback(string body, string parkId)
        {
            JObject callback = JObject.Parse(body);
            Assert.Equal(parkId, (string)callback["parkno"]);
            // The callback's data must be exactly o1 with rescode "0" and resmsg "success"; o2 was
            // rejected.
            Assert.True(JToken.DeepEquals(JArray.Parse("[{openid:'o1',rescode:'0',resmsg:'success'}]"), callback["data"]));
        }

        [Fact]
        public void PullHandsEachEntryToTheHandlerAndPostsTheAcceptedOnesBack()
        {
            using FakePlatform callbackHost = new FakePlatform();
            using FakePlatform platform = new FakePlatform(Commands(callbackHost.Url + "cb"));
            Start("P1", platform.Url, 1);

            (string path, string body) = platform.Next();
            Assert.Equal((Pull, "P1"), (path, (string)JObject.Parse(body)["parkno"]));
            AssertEntriesSeen();
            (path, body) = callbackHost.Next();
            Assert.Equal("/cb", path);
            AssertCallback(body, "P1");
        }

        [Fact]
        public void EncryptedBodiesGoOutAndAnswersAreDecrypted()
        {
            Base64Encrypt encrypt = new Base64Encrypt();
            using FakePlatform callbackHost = new FakePlatform();
            using FakePlatform platform = new FakePlatform(encrypt.Encrypt(Commands(callbackHost.Url + "cb")));
            Start("P2", platform.Url, 1, encrypt);

            // The pull body is the encrypted form of {"parkno":"P2"}.
            Assert.Equal("{\"parkno\":\"P2\"}", encrypt.Decrypt(platform.Next().Body));
            AssertEntriesSeen();
            AssertCallback(encrypt.Decrypt(callbackHost.Next().Body), "P2");
        }

        [Fact]
        public void EmptyAnswersMakeNoCallback()
        {
            using FakePlatform platform = new FakePlatform("", "{}");
            // The answers are "", then "{}", then the default "{}". Three pulls confirm that
            // polling continues, and no entry reaches the handler.
            Start("P3", platform.Url, 1);

            Assert.Equal(Pull, platform.Next().Path);
            Assert.Equal(Pull, platform.Next().Path);
            Assert.Equal(Pull, platform.Next().Path);
            Assert.Empty(entries);
            // The empty answers must also leave no line with this prefix in the log.
            Assert.DoesNotContain(log.Lines, l => l.StartsWith("处理拉取返回的数据异常"));
        }

        [Fact]
        public void BadParametersAreLoggedAndStartNothing()
        {
            using FakePlatform platform = new FakePlatform();
            // The cases are an empty park id, an empty URL and an interval of 0. Each is logged
            // once, in order, and none starts polling.
            Start("", platform.Url, 1);
            Start("P4", "", 1);
            Start("P4", platform.Url, 0);

            Assert.Equal(new[] { "车场ID不可为空", "机器人服务地址不可为空", "定时拉取数据时间间隔不可小于1秒" }, log.Lines.ToArray());
            // No request reaches the platform within 1.5 seconds.
            Assert.False(platform.Requests.TryTake(out _, 1500));
        }
    }
}
