/*
 * An in-memory message queue published over .NET Remoting. Requests wait in one synchronized Queue
 * per catalog name, created the first time that name is used, and results wait in a synchronized
 * table keyed by transaction ID until one read removes them. Construction reads the endpoint
 * settings, registers a TCP or HTTP channel, marshals this instance and starts a timer. Each
 * enqueue notifies broadcast subscribers, starting at a random one, and each timer tick drops
 * requests older than the check interval from every catalog, logging what it removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DORTATOR.Interface;
using DORTATOR.Utility;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Runtime.Serialization.Formatters;
using DORTATOR.MMQ;
using System.Timers;

namespace DORTATOR
{
    class DefaultMessageQueue:MarshalByRefObject,IMessageQueue,IBroadCast
    {
        #region 定义变量
        private ILogService log;
        /// <summary>
        /// Maps a catalog name to a synchronized Queue of DTO requests; getQueue adds entries and
        /// no method here removes them.
        /// </summary>
        private IDictionary _catalogs = Hashtable.Synchronized(new Hashtable());
        /// <summary>
        /// Maps a transaction ID to its result DTO; a later result for the same ID replaces the
        /// earlier one, and reading it removes it.
        /// </summary>
        private IDictionary _results = Hashtable.Synchronized(new Hashtable());
        private readonly int PORT = 9000;
        /// <summary>
        /// Serves both as the minutes between cleanup passes and as the age limit for queued
        /// requests.
        /// </summary>
        private readonly int CHECK_MIN = 2;
        private System.Timers.Timer _timer;
        /// <summary>
        /// Only exposed through MaxTryNum and logged at startup; nothing in this class acts on it.
        /// </summary>
        private int MQ_MaxTryNum = 20;
        #endregion
        #region 定义属性
        /// <summary>
        /// Order matters: the logger must exist before StartServer logs, and the first cleanup runs
        /// one full interval after the endpoint is registered.
        /// </summary>
        void init() {
            log = new DefaultLogger();            
            StartServer();
            // The interval is in milliseconds, so the default of 2 minutes gives 60000 * 2 =
            // 120000.
            _timer = new Timer(60000 * CHECK_MIN);
            _timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            _timer.Enabled = true;
        }
        public DefaultMessageQueue() {
            init();
        }

        public int MaxTryNum
        {
            get { return MQ_MaxTryNum; }
        }

        public DefaultMessageQueue(int port,int minute,int retry) {
            PORT = port;
            // Folds minute into 1..60: 60 stays 60, 61 becomes 1 and 90 becomes (89 % 60) + 1 =
            // 30.
            CHECK_MIN = (minute - 1) % 60 + 1;
            // Retry counts of 20 or less become 20, and larger ones fold into 1..200: 150 stays
            // 150 and 250 becomes (249 % 200) + 1 = 50.
            MQ_MaxTryNum = retry > 20 ? (retry - 1) % 200 + 1 : 20;
            init();
        }
        #endregion

        #region 启动MessageQueue
        private void StartServer() {
            //设置通道安全
            BinaryServerFormatterSinkProvider serverProv = new BinaryServerFormatterSinkProvider();
            BinaryClientFormatterSinkProvider clientProv = new BinaryClientFormatterSinkProvider();
            // Full filter level lets the binary formatter accept delegates and object references
            // in incoming calls, which remote subscribers to OnBroadCast pass in.
            serverProv.TypeFilterLevel = TypeFilterLevel.Full;
            //启动端口监听
            IDictionary ht = new Hashtable();
            // Remoting refuses a second channel with the same name, so only one instance can start
            // per process.
            ht["name"] = "DORTATOR_MMQ";
            ht["port"] = PORT;
            //加载配置文件
            DefaultDataTransform transform = new DefaultDataTransform();
            string reqText = Tool.loadFile("Config/mq_config.xml");
            ParametersHelper phelper = transform.toObject(reqText, typeof(ParametersHelper)) as ParametersHelper;
            string Url = phelper["MQ_Protocol"].ToString();            //(tcp://|HTTP://)
            Url = Url.ToLower();
            if (Url.IndexOf("://") < 0)
            {
                Url += "://";
            }
            Url += phelper["MQ_Server"].ToString() + ":";              //localhost
            Url += phelper["MQ_Server_Port"].ToString() + "/MQ_Helper";
            log.DEBUG("MQ--->" + Url);
            IChannel channel;
            // Any URL containing "tcp" anywhere gets a TcpChannel, and every other URL gets an
            // HttpChannel.
            if (Url.IndexOf("tcp") >= 0)
            {
                //tcp通讯
                channel = new TcpChannel(ht, clientProv, serverProv);
            }
            else
            {
                //HTTP通讯
                channel = new HttpChannel(ht, clientProv, serverProv);
            }
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(IMessageQueue), Url, WellKnownObjectMode.Singleton);
            ChannelServices.RegisterChannel(channel);
            // Publishes this existing instance rather than a new one, so remote clients and the
            // in-process socket gateway share the same queues.
            RemotingServices.Marshal(this, "MQ_Helper");
            log.DEBUG("Memory Message Queue Started(port: " + PORT + ")");
            log.DEBUG("MMQ 清理时间间隔(分钟)："+CHECK_MIN);
            log.DEBUG("MMQ重试次数：" + MQ_MaxTryNum);
        }
        #endregion

        #region IMessageQueue 成员
        /// <summary>
        /// 添加请求到队列
        /// </summary>
        /// <param name="catalog"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public virtual String sendRequestToQueue(string catalog, DTO msg)
        {
            // getQueue creates the catalog queue when it is absent, so a new catalog name needs no
            // setup.
            getQueue(catalog).Enqueue(msg);
            NotifyArgs args = new NotifyArgs();
            args.RequestServiceName = catalog;
            // Subscribers are notified only after the enqueue, so a handler that reads the catalog
            // at once finds the message.
            BroadCastingInfo(args);
            log.DEBUG(string.Format("AddRequestToQueue({0}){1}{2}", catalog, Environment.NewLine, new ParametersHelper(msg.RequestArgs)));
            // The caller-supplied TransactionID is the key later passed to sendResultToQueue and
            // receieveResultFromQueue.
            return msg.TransactionID;
        }
        /// <summary>
        /// Does not block: it returns null when the queue is empty, and asking about an unknown
        /// catalog creates an empty queue for it.
        /// </summary>
        public virtual DTO receieveRequestFromQueue(string catalog)
        {

            DTO dto = null;
            Queue queue = getQueue(catalog);
            if (queue.Count > 0)
            {
                dto = queue.Dequeue() as DTO;
                log.DEBUG(string.Format("GetRequestFromQueue({0})", catalog));
            }
            return dto;
        }
        /// <summary>
        /// 将处理结果存储到队列
        /// </summary>
        /// <param name="id"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public virtual bool sendResultToQueue(string id, DTO data)
        {
            // Both branches store data, so the last result written for an ID wins.
            if (!_results.Contains(id))
            {
                _results.Add(id, data);
            }
            else
            {
                _results[id] = data;
            }
            log.DEBUG(string.Format("AddResultToQueue--{0}", id));
            return true;
        }
        /// <summary>
        /// 客户端获取结果
        /// </summary>
        /// <param name="id"></param>
        public virtual DTO receieveResultFromQueue(string id)
        {
            // Results are read once: the method gives null while none is stored, and otherwise
            // returns the result and removes it.
            if (!_results.Contains(id))
            {
                return null;
            }
            DTO dto = (DTO)_results[id];
            log.DEBUG("ReceieveResultFromQueue"+Environment.NewLine+new ParametersHelper(dto.ResponseArgs).ToString());           
            _results.Remove(id);
            return dto;
        }
       
        private Queue getQueue(string catalog)
        {
            // The lock makes check-and-add atomic, so two threads asking for the same new catalog
            // get the same queue.
            lock (_catalogs.SyncRoot)
            {
                if (!_catalogs.Contains(catalog))
                {
                    _catalogs.Add(catalog, Queue.Synchronized(new System.Collections.Queue()));
                }
            }
            return _catalogs[catalog] as Queue;
        }

        #endregion

        #region IBroadCast 成员

        public event BroadCastEventHandler OnBroadCast;

        /// <summary>
        /// Calls each subscriber on its own, starting at a random offset so the first one notified
        /// changes between calls; with 3 subscribers and start 2 the order is 2, 0, 1. A subscriber
        /// that throws is removed from the event.
        /// </summary>
        public void BroadCastingInfo(NotifyArgs info)
        {
            if (OnBroadCast != null)
            {
                Random rd = new Random();
                BroadCastEventHandler handler = null;
                // Taking a snapshot of the invocation list keeps the loop stable when a failing
                // handler is unsubscribed inside it.
                Delegate[] invokeArray = OnBroadCast.GetInvocationList();
                int start=rd.Next(invokeArray.Length);
                for (int i = 0; i < invokeArray.Length; i++)
                {
                    try
                    {
                        Delegate d=invokeArray[(i+start)%invokeArray.Length];
                        handler = (BroadCastEventHandler)d;                       
                        handler(info);
                    }
                    catch
                    {
                        log.DEBUG("事件订阅者" + (i + 1).ToString() + "发生错误,系统将取消事件订阅!");
                        OnBroadCast -= handler;
                    }
                }
            }
            else
            {
                log.DEBUG("事件未被订阅或订阅发生错误!");
            }
        }

        #endregion

        /// <summary>
        /// A null lease keeps the marshaled instance alive for as long as the process runs.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            return null;
        }

        #region IMessageQueue 成员


        /// <summary>
        /// Copies the catalog names so the timer can visit each queue.
        /// </summary>
        public string[] getQueueNames()
        {
           string[] list = new string[_catalogs.Count];
            int index=0;
            foreach(string name in _catalogs.Keys){
                list[index++] = name;
            }
            return list;
        }

        /// <summary>
        /// Rotates the queue exactly once under its SyncRoot: each of the original Count items is
        /// dequeued and put back if newer than dt, otherwise collected. Kept items keep their
        /// order; [old1, new1, old2] becomes [new1], and two descriptions are returned. An item
        /// whose time equals dt is removed.
        /// </summary>
        public string[] deleteOldData(string QueueName, DateTime dt)
        {
            Queue queue = getQueue(QueueName);
            ArrayList list = new ArrayList();
            //清理期间其他线程不能存取该队列
            lock (queue.SyncRoot)
            {
                int qcount = queue.Count;
                for (int i = 0; i < qcount; i++) { 
                    DTO dto=queue.Dequeue() as DTO;
                    if (dto.RequestTime > dt) {
                        queue.Enqueue(dto);
                    }
                    else {
                        list.Add(dto);
                    }                
                }
            }
            string[] result= showDeletedData( list);
            //清空list
            list.Clear();
            return result;
        }
        #endregion
        /// <summary>
        /// Each entry reads "TransactionID[RequestTime]", then a newline, then the request
        /// arguments.
        /// </summary>
        private string[] showDeletedData(ArrayList list)
        {
            string[] result = new string[list.Count];
            for (int i = 0; i < result.Length; i++) {
                DTO dto = list[i] as DTO;
                result[i] = dto.TransactionID + "[" + dto.RequestTime.ToString() + "]"+Environment.NewLine +new ParametersHelper(dto.RequestArgs).ToString();
            }
            return result;
        }
        /// <summary>
        /// 定时器触发清理方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread once per interval.
            string[] QueueNames =this.getQueueNames();
            TimeSpan ts=new TimeSpan(0,CHECK_MIN,0);
            for (int i = 0; i < QueueNames.Length; i++)
            {
                log.DEBUG("开始清理：" + QueueNames[i]);
                // The cutoff is now minus CHECK_MIN minutes: with CHECK_MIN 2, a request queued 3
                // minutes before the tick is dropped and one queued 1 minute before is kept.
                string[] datas = this.deleteOldData(QueueNames[i], DateTime.Now-ts);
                foreach (string s in datas) { 
                    log.DEBUG(s);
                }
            }
        }
    }
}
