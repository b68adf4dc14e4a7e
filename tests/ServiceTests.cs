/*
 * Checks services through SimpleContainer. demo.math answers directly through handle and through
 * the message queue, including its error answers. A BaseAutoService picks up a request that was
 * queued before it started. The tests also cover the component dependency graph and SaleMgr's
 * stock and price rules. Queue tests send a request, keep its id and poll the shared static
 * MessageQueue for the result.
 */
using System.Collections;
using DORTATOR.Demo.Components;
using DORTATOR.Interface;
using DORTATOR.Services;
using DORTATOR.Utility;
using NUnit.Framework;

namespace DORTATOR.Tests
{
    /// <summary>
    /// demo.math from Config/app_config.xml, BaseService's answers through the MMQ, BaseAutoService's
    /// poll, the component graph and the demo components.
    /// </summary>
    [TestFixture]
    public class ServiceTests
    {
        private SimpleContainer _container;

        [SetUp]
        public void Init()
        {
            _container = new SimpleContainer(new Hashtable());
        }

        [TearDown]
        public void Finish()
        {
            _container.Dispose();
        }

        private static DTO request(params Parameter[] args)
        {
            DTO dto = new DTO();
            dto.setInputData(args, null);
            return dto;
        }

        /// <summary>Polls the queue for the answer to request id, for at most the given seconds.</summary>
        private static DTO waitForResult(string id, int seconds)
        {
            DTO result = null;
            // The lambda stores each poll's result in the captured variable, so the fetched answer
            // is returned, or null when none came in time.
            Wait.Until(() => (result = SimpleContainer.MessageQueue.receieveResultFromQueue(id)) != null, seconds);
            return result;
        }

        /// <summary>Queues the request for serviceName and waits for the answer.</summary>
        private static ParametersHelper askQueue(string serviceName, DTO dto)
        {
            DTO result = waitForResult(SimpleContainer.MessageQueue.sendRequestToQueue(serviceName, dto), 5);
            return result == null ? null : new ParametersHelper(result.ResponseArgs);
        }

        [Test]
        public void MathAnswersLocallyThroughHandle()
        {
            // 6*7 gives the string 42 in Result.
            DTO result = _container.handle("demo.math", request(new Parameter("F(x,y)", "x*y"), new Parameter("x", "6"), new Parameter("y", "7")));

            Assert.AreEqual("42", new ParametersHelper(result.ResponseArgs)["Result"]);
        }

        [Test]
        public void MathAnswersThroughTheQueue()
        {
            Assert.IsInstanceOf<MathService>(_container["demo.math"]);

            ParametersHelper ok = askQueue("demo.math", request(new Parameter("F(x,y)", "x-y"), new Parameter("x", "6"), new Parameter("y", "7")));
            Assert.AreEqual(0, ok["ErrorCode"]);
            // 6-7 gives -1, with ErrorCode 0 for success.
            Assert.AreEqual("-1", ok["Result"]);

            ParametersHelper missing = askQueue("demo.math", request(new Parameter("F(x,y)", "x+y"), new Parameter("x", "6")));
            // Without y, the service answers with ErrorCode -1 and an InvalidParameters message
            // instead of throwing.
            Assert.AreEqual(-1, missing["ErrorCode"]);
            Assert.AreEqual("InvalidParameters:没有y！", missing["ErrorMsg"]);

            ParametersHelper byZero = askQueue("demo.math", request(new Parameter("F(x,y)", "x/y"), new Parameter("x", "6"), new Parameter("y", "0")));
            // Dividing by y=0 gives ErrorCode 1002.
            Assert.AreEqual(1002, byZero["ErrorCode"]);
        }

        private class EchoService : BaseAutoService
        {
            public EchoService(IMessageQueue mq, ILogService log) : base("test.echo", mq, log) { }

            public override DTO handle(DTO data)
            {
                // Echo sends the value of the first request argument back in the same DTO.
                data.setOutputData(new Parameter[] { new Parameter("Echo", data.RequestArgs[0].Value) }, null);
                return data;
            }
        }

        [Test]
        public void AutoServiceTakesAQueuedRequestOnItsPoll()
        {
            // Queued before the service subscribes, so only its timer can find the request.
            string id = SimpleContainer.MessageQueue.sendRequestToQueue("test.echo", request(new Parameter("text", "ping")));
            EchoService service = new EchoService(SimpleContainer.MessageQueue, SimpleContainer.SysLogger);
            service.Start();
            // Eight seconds cover the 3-second poll named in the assertion more than twice.
            DTO result = waitForResult(id, 8);
            service.Stop();

            Assert.IsNotNull(result, "no answer within the 3 s poll");
            Assert.AreEqual("ping", new ParametersHelper(result.ResponseArgs)["Echo"]);
        }

        private static ArrayList keys(IDictionary nodes)
        {
            // Collects each node's Key from the dictionary's values, so the assertions compare
            // component names.
            ArrayList list = new ArrayList();
            foreach (ComponentNodeInfo info in nodes.Values)
                list.Add(info.Key);
            return list;
        }

        [Test]
        public void ComponentGraphShowsDependencies()
        {
            CollectionAssert.IsSubsetOf(new string[] { "dortator.logger", "dortator.mqhelper", "p1", "p2", "p3", "demo.math" }, keys(_container.GraphNodes));
            // demo.math depends on exactly the queue helper and the logger, and the reverse lookup
            // lists it among the logger's dependers.
            CollectionAssert.AreEquivalent(new string[] { "dortator.mqhelper", "dortator.logger" }, keys(_container.getDependents("demo.math")));
            CollectionAssert.Contains(keys(_container.getDependers("dortator.logger")), "demo.math");
            // An unknown key gives an empty collection, not null.
            Assert.AreEqual(0, _container.getDependents("no.such.component").Count);
        }

        [Test]
        public void SaleMgrTakesStockAndRefusesTooLargeOrders()
        {
            Product prd = new Product("pen", 10, 5);
            SaleMgr mgr = new SaleMgr(Role.Employee);

            // With price 10 and stock 5, selling 3 leaves 2. A second order of 3 then exceeds the
            // stock, throws "stock lack!" and leaves the stock at 2.
            mgr.acceptOrder(prd, 3);
            Assert.AreEqual(2, prd.Stocks);
            Assert.AreEqual("stock lack!", Assert.Throws<System.Exception>(() => mgr.acceptOrder(prd, 3)).Message);
            Assert.AreEqual(2, prd.Stocks);
            mgr.adjustPrice(prd, 12);
            Assert.AreEqual(12, prd.Price);
        }
    }
}
