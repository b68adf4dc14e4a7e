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
    /// Zipper, the data and config transforms, Tool and the socket channel.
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
            Assert.AreEqual("file text", System.Text.Encoding.UTF8.GetString(zp.unzipFromByte(File.ReadAllBytes("zip_file.zip"), "zip_src.txt")));

            byte[] zipped = zp.zipToByte("zip_src.txt");
            Assert.AreEqual("file text", System.Text.Encoding.UTF8.GetString(zp.unzipFromByte(zipped, "zip_src.txt")));
            Assert.AreEqual(0, zp.unzipFromByte(zipped, "other.txt").Length);

            Directory.CreateDirectory("zip_dir");
            File.WriteAllText("zip_dir/a.txt", "first");
            File.WriteAllText("zip_dir/b.txt", "second");
            zp.zipDirectoryFiles("zip_dir", "zip_dir.zip");
            byte[] dir = File.ReadAllBytes("zip_dir.zip");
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
            StringAssert.DoesNotContain("secret", data);
            Assert.AreEqual("secret", ((ParametersHelper)guarded.toObject(data, typeof(ParametersHelper)))["p1"]);
        }

        [Test]
        public void ConfigTransformSavesToATempFile()
        {
            Directory.CreateDirectory("TEMP");
            DefaultConfigTransform dct = new DefaultConfigTransform();
            ConfigFile cfg = new ConfigFile(new ConfigSection[] { new ConfigSection("s1", new ConfigItem[] { new ConfigItem("k1", 12) }) });

            string file = dct.save(cfg);
            ConfigFile loaded = (ConfigFile)dct.load("TEMP/" + file, typeof(ConfigFile));
            Assert.AreEqual("12", loaded["s1"]["k1"]);
        }

        [Test]
        public void ToolEncryptedFileRoundTrip()
        {
            Tool.saveEncryptFile("tool_enc.txt", "中文 text", true);

            StringAssert.DoesNotContain("text", Tool.loadFile("tool_enc.txt"));
            Assert.AreEqual("中文 text", Tool.loadFile("tool_enc.txt", true, true));
            Assert.AreEqual(0, Tool.loadBlobFromFile("no_such_file.txt").Length);
        }

        [Test]
        public void ToolIsNumeric()
        {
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
            Assert.IsNull(atServer);
            client.sendMsg("world</DATA>");
            Wait.Until(() => atServer != null, 5);
            Assert.AreEqual("hello world</DATA>", atServer);

            server.sendMsgToClient("pong</DATA>", 1);
            Wait.Until(() => atClient != null, 5);
            Assert.AreEqual("pong</DATA>", atClient);
        }
    }
}
