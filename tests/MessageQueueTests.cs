/*
 * Exercises the message queue end to end. A request handled here travels through the queue to the
 * demo e-mail sender, which answers and sends a mail that appears in the SMTP server's output. The
 * socket gateway queues a request and returns its answer when polled by transaction id. A server
 * on an edited config reports its new settings, and a request no service takes gives null. The
 * SMTP server and the demo run for the whole fixture and are stopped in reverse order.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using DORTATOR.Net;
using DORTATOR.Utility;
using NUnit.Framework;

namespace DORTATOR.Tests
{
    /// <summary>
    /// The MMQ server, DORTATORDemo's EmailSender and an SMTP server in their own processes; this
    /// process calls them through SimpleContainer.handle and the socket gateway.
    /// </summary>
    [TestFixture]
    public class MessageQueueTests
    {
        private RunningProgram _smtp;
        private RunningProgram _demo;
        private SimpleContainer _container;

        [OneTimeSetUp]
        public void StartPrograms()
        {
            // An empty ready text is contained in any output, so the start-up wait returns at
            // once.
            _smtp = new RunningProgram("/usr/bin/python3", "-u -m aiosmtpd -n -l localhost:2525", "");
            _demo = new RunningProgram("DORTATORDemo.exe", "", "email_sender Started");
            _container = new SimpleContainer(new Hashtable());
        }

        [OneTimeTearDown]
        public void StopPrograms()
        {
            _container.Dispose();
            _demo.Dispose();
            _smtp.Dispose();
        }

        private static DTO mailRequest(string to)
        {
            DTO dto = new DTO();
            dto.setInputData(new Parameter[] { new Parameter("To", to), new Parameter("Subject", "hi"), new Parameter("Body", "hello " + to) }, null);
            return dto;
        }

        [Test]
        public void EmailSenderAnswersThroughTheQueueAndSendsTheMail()
        {
            DTO result = _container.handle("dortator.email_sender", mailRequest("a@example.org"));

            Assert.AreEqual("Put msg to queue-->a@example.org", new ParametersHelper(result.ResponseArgs)["Msg"]);
            // WaitFor gives the mail up to 20 seconds to appear, and the SMTP output becomes the
            // failure message.
            Assert.IsTrue(_smtp.WaitFor("hello a@example.org"), _smtp.Output);
            StringAssert.Contains("To: a@example.org", _smtp.Output);
            StringAssert.Contains("Subject: hi", _smtp.Output);
        }

        [Test]
        public void GatewayQueuesARequestAndReturnsItsAnswer()
        {
            string answer = null;
            SocketClient client = new SocketClient("localhost", 9002, 5);
            client.OnReceived += (text, index) => answer = text;
            DTO request = mailRequest("b@example.org");
            // The gateway request is the service name, a ||| separator and the DTO as XML.
            client.sendMsg("dortator.email_sender|||" + new DefaultDataTransform().toXml(request));
            // This makes up to 50 polls 200 ms apart, about ten seconds, each asking for the
            // answer by the request's transaction id; OnReceived sets answer, which ends the loop.
            for (int i = 0; i < 50 && answer == null; i++)
            {
                Thread.Sleep(200);
                client.sendMsg("TID=" + request.TransactionID + "</DATA>");
            }

            DTO result = (DTO)new DefaultDataTransform().toObject(answer, typeof(DTO));
            Assert.AreEqual(request.TransactionID, result.TransactionID);
            Assert.AreEqual("Put msg to queue-->b@example.org", new ParametersHelper(result.ResponseArgs)["Msg"]);
        }

        [Test]
        public void ServerStartsWithAnHourlyCleaningAndTwoHundredRetries()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            string folder = Path.Combine(Path.GetTempPath(), "mmq_hourly");
            Directory.CreateDirectory(Path.Combine(folder, "Config"));
            File.Copy(Path.Combine(bin, "Config/config.log4net"), Path.Combine(folder, "Config/config.log4net"), true);
            // Replace works on the whole text, so every element whose text is exactly 9000, 2 or
            // 100 is changed.
            File.WriteAllText(Path.Combine(folder, "Config/mq_config.xml"), File.ReadAllText(Path.Combine(bin, "Config/mq_config.xml"))
                .Replace(">9000<", ">9006<").Replace(">2<", ">60<").Replace(">100<", ">200<"));

            // Started in the temporary folder, the server reads the edited Config/, and waiting
            // for the ready text puts its start-up lines in Output before the checks run.
            using (RunningProgram mmq = new RunningProgram(Path.Combine(bin, "MMQ.exe"), "", "Data GW Started", folder))
            {
                StringAssert.Contains("(分钟)：60", mmq.Output);
                StringAssert.Contains("重试次数：200", mmq.Output);
            }
        }

        [Test]
        public void RequestNobodyServesGivesNullAfterTheRetries()
        {
            DTO dto = new DTO();
            dto.setInputData(new Parameter[] { new Parameter("x", 1) }, null);

            Assert.IsNull(_container.handle("nobody.serves", dto));
        }
    }
}
