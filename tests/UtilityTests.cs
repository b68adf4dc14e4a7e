/*
 * Tests the library's utility classes by round trips: each test builds fresh objects, writes input
 * to a file or socket, then reads it back and compares it with the original. Files are written
 * relative to the working folder. Each socket test uses its own port. Socket handlers store into
 * captured locals, and the test polls them with Wait.Until because the events fire on other
 * threads. The channel frames messages by the "</DATA>" ending, so text without it is held until
 * the rest arrives.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading;
using DORTATOR.Demo.Components;
using DORTATOR.Net;
using DORTATOR.Utility;
using NUnit.Framework;
using TimeMgr.Data;

namespace DORTATOR.Tests
{
    /// <summary>
    /// Zipper, the data and config transforms, Tool and the socket channel (ports 9110-9114).
    /// </summary>
    [TestFixture]
    public class UtilityTests
    {
        [Test]
        public void ZipperRoundTripsFilesDirectoriesAndBytes()
        {
            Zipper zp = new Zipper();
            File.WriteAllText("zip_src.txt", "file text");
            zp.zipFile("zip_src.txt", "zip_file.zip", 6, 4);
            // The entry is looked up by the source path given to zipFile.
            Assert.AreEqual("file text", System.Text.Encoding.UTF8.GetString(zp.unzipFromByte(File.ReadAllBytes("zip_file.zip"), "zip_src.txt")));

            byte[] zipped = zp.zipToByte("zip_src.txt");
            Assert.AreEqual("file text", System.Text.Encoding.UTF8.GetString(zp.unzipFromByte(zipped, "zip_src.txt")));
            // An entry name that is not in the archive gives an empty array rather than an
            // exception.
            Assert.AreEqual(0, zp.unzipFromByte(zipped, "other.txt").Length);

            Directory.CreateDirectory("zip_dir");
            File.WriteAllText("zip_dir/a.txt", "first");
            File.WriteAllText("zip_dir/b.txt", "second");
            zp.zipDirectoryFiles("zip_dir", "zip_dir.zip");
            byte[] dir = File.ReadAllBytes("zip_dir.zip");
            // Entries zipped from a directory keep the folder prefix, so they are looked up as
            // "zip_dir/a.txt".
            Assert.AreEqual("first", System.Text.Encoding.UTF8.GetString(zp.unzipFromByte(dir, "zip_dir/a.txt")));
            Assert.AreEqual("second", System.Text.Encoding.UTF8.GetString(zp.unzipFromByte(dir, "zip_dir/b.txt")));
        }

        [Test]
        public void GuardedDataTransformHidesAndRestoresTheXml()
        {
            ParametersHelper ph = new ParametersHelper();
            ph.addParameter(new Parameter("p1", "secret"));
            DefaultDataTransform guarded = new DefaultDataTransform(new DefaultGuard());

            string data = guarded.toXml(ph);
            // The guarded XML must not show the plain value, yet toObject on the same transform
            // restores it.
            StringAssert.DoesNotContain("secret", data);
            Assert.AreEqual("secret", ((ParametersHelper)guarded.toObject(data, typeof(ParametersHelper)))["p1"]);
        }

        [Test]
        public void ConfigTransformSavesToATempFile()
        {
            Directory.CreateDirectory("TEMP");
            DefaultConfigTransform dct = new DefaultConfigTransform();
            ConfigFile cfg = new ConfigFile(new ConfigSection[] { new ConfigSection("s1", new ConfigItem[] { new ConfigItem("k1", 12) }) });

            // save returns a name inside the TEMP folder, which is why the folder is created first
            // and the load adds the "TEMP/" prefix.
            string file = dct.save(cfg);
            ConfigFile loaded = (ConfigFile)dct.load("TEMP/" + file, typeof(ConfigFile));
            // The int 12 comes back from the loaded file as the string "12".
            Assert.AreEqual("12", loaded["s1"]["k1"]);
        }

        [Test]
        public void ToolEncryptedFileRoundTrip()
        {
            Tool.saveEncryptFile("tool_enc.txt", "中文 text", true);

            // Loading without the flags returns the stored text as it is, which must not contain
            // the plain word.
            StringAssert.DoesNotContain("text", Tool.loadFile("tool_enc.txt"));
            // With both flags, the Chinese and ASCII text come back unchanged.
            Assert.AreEqual("中文 text", Tool.loadFile("tool_enc.txt", true, true));
            // A missing file gives an empty result instead of an exception.
            Assert.AreEqual(0, Tool.loadBlobFromFile("no_such_file.txt").Length);
        }

        [Test]
        public void ToolIsNumeric()
        {
            // A leading sign and a decimal point are accepted, while empty text, a trailing letter
            // or a lone sign are rejected.
            Assert.IsTrue(Tool.IsNumeric("12"));
            Assert.IsTrue(Tool.IsNumeric("-3"));
            Assert.IsTrue(Tool.IsNumeric("+1.5"));
            Assert.IsFalse(Tool.IsNumeric(""));
            Assert.IsFalse(Tool.IsNumeric("1a"));
            Assert.IsFalse(Tool.IsNumeric("-"));
        }

        [Test]
        public void ToolPropertyHelpers()
        {
            ToDoItem item = new ToDoItem("before");
            Tool.setPropertyValue(item, "Remark", "after");

            Assert.AreEqual("after", Tool.getPropertyValue(item, "Remark"));
            Assert.IsNull(Tool.getPropertyValue(null, "Remark"));
            // Assert.Throws checks the exact type, so only a plain System.Exception passes, not a
            // subclass.
            Assert.Throws<System.Exception>(() => Tool.setPropertyValue(new Product(), "Price", 1));
        }

        [Test]
        public void SocketChannelJoinsASplitMessage()
        {
            string atServer = null, atClient = null;
            SocketServer server = new SocketServer(9110);
            server.OnReceived += (text, index) => atServer = text;
            SocketClient client = new SocketClient("localhost", 9110, 5);
            client.OnReceived += (text, index) => atClient = text;

            client.sendMsg("hello ");
            Thread.Sleep(200);
            // Without the ending tag, the server holds the partial text, so no message is raised
            // after 200 ms.
            Assert.IsNull(atServer);
            client.sendMsg("world</DATA>");
            Wait.Until(() => atServer != null, 5);
            // Both sends arrive joined as one message that still ends with the tag.
            Assert.AreEqual("hello world</DATA>", atServer);

            // With one client connected, index 1 reaches that client.
            server.sendMsgToClient("pong</DATA>", 1);
            Wait.Until(() => atClient != null, 5);
            Assert.AreEqual("pong</DATA>", atClient);
        }

        [Test]
        public void SocketServerGetsTextSplitAcrossReadsAndBothMessagesOfOneRead()
        {
            List<string> received = new List<string>();
            SocketServer server = new SocketServer(9111);
            server.OnReceived += (text, index) => received.Add(text);
            SocketClient client = new SocketClient("localhost", 9111, 5);
            // 1022 bytes put the first Chinese character across the end of the first 1024-byte read.
            string first = new string('x', 1022) + "中文消息</DATA>";
            // Both messages go out in one send, so the server must split at the first tag and keep
            // the rest for the second message.
            client.sendMsg(first + "second</DATA>");

            // The failure text reports how many messages did arrive.
            Assert.IsTrue(Wait.Until(() => received.Count == 2, 5), received.Count + " message(s)");
            Assert.AreEqual(first, received[0]);
            Assert.AreEqual("second</DATA>", received[1]);
            client.close();
            server.close();
        }

        [Test]
        public void SocketClosesAreReportedOnceAndSendsToGoneClientsAreDropped()
        {
            List<string> connected = new List<string>(), serverLost = new List<string>(), clientLost = new List<string>();
            SocketServer server = new SocketServer(9112);
            server.OnConnected += text => connected.Add(text);
            server.OnDisconnect += text => serverLost.Add(text);
            // Sending while no client is connected must not throw.
            server.sendMsg("nobody yet</DATA>");

            SocketClient first = new SocketClient("localhost", 9112, 60);
            Assert.IsTrue(Wait.Until(() => server.Opened, 5));
            first.close();
            Assert.IsTrue(Wait.Until(() => serverLost.Count == 1, 5), "the server missed the close");
            // The one-second wait is expected to time out, which shows that the closed client did
            // not reconnect.
            Assert.IsFalse(Wait.Until(() => connected.Count > 1, 1), "the closed client connected again");
            // Sends to the closed client are dropped without throwing.
            server.sendMsgToClient("gone</DATA>", 1);
            server.sendMsg("gone</DATA>");

            SocketClient second = new SocketClient("localhost", 9112, 60);
            second.OnDisconnect += text => clientLost.Add(text);
            Assert.IsTrue(Wait.Until(() => connected.Count == 2, 5));
            server.close();
            // The server's close must reach the client through its OnDisconnect event.
            Assert.IsTrue(Wait.Until(() => clientLost.Count > 0, 5), "the client missed the close");
            second.close();
        }

        /// <summary>
        /// The test host swallows exceptions of pool threads, so the close runs in Tests.exe started
        /// from the output folder, which such an exception ends.
        /// </summary>
        [Test]
        public void SocketServerClosesWithoutEndingItsProgram()
        {
            // The body is empty: starting the program with the "socket" argument and the expected
            // text, and then disposing it, is the whole check.
            using (RunningProgram program = new RunningProgram("Tests.exe", "socket", "socket checks passed"))
            {
            }
        }

        /// <summary>
        /// Carries no Test attribute, so NUnit does not run it directly.
        /// </summary>
        public static void closeSocketServerWithAClient()
        {
            // The client closes first, and the server closes while a pool thread handles that close.
            SocketServer closedLast = new SocketServer(9114);
            SocketClient closedFirst = new SocketClient("localhost", 9114, 60);
            Assert.IsTrue(Wait.Until(() => closedLast.Opened, 5));
            closedFirst.close();
            // The 5 ms pause is kept short so that the client's close is still being handled when
            // the server closes.
            Thread.Sleep(5);
            closedLast.close();

            SocketServer server = new SocketServer(9113);
            SocketClient client = new SocketClient("localhost", 9113, 60);
            Assert.IsTrue(Wait.Until(() => server.Opened, 5));
            server.close();
            // Waits before the client closes, so the client's close comes well after the server
            // has closed.
            Thread.Sleep(500);
            client.close();
        }
    }
}
