/*
 * Routes a named service request either to a service resolved from the container or, when lookup
 * throws, to a message queue whose reply is polled. handle is the public entry: it logs the
 * request, times the call to run, and returns run's result, which may be null. Local failures and
 * queue timeouts are logged rather than rethrown.
 */
using System;
using DORTATOR.Utility;
using DORTATOR.Interface;
using System.Threading;

namespace DORTATOR
{
    internal class ServiceProxy
    {
        /// <summary>
        /// A single static logger taken from SimpleContainer, shared by every instance.
        /// </summary>
        private static readonly ILogService log = SimpleContainer.SysLogger;
        private SimpleContainer _container;
        public ServiceProxy(SimpleContainer container)
        {
            this._container = container;
        }

        /// <summary>
        /// 尝试n次，如果本地没找到service，就用队列中介
        /// </summary>
        private const int MAX_TRY = 20;

        private DTO run(string ServiceName, DTO InputData)
        {
            DTO d = null;
            try
            {
                // Only an exception from this lookup sends the request to the queue; a found
                // object that isn't an IService casts to null, so d stays null with no queue
                // fallback.
                var s = _container[ServiceName] as IService;
                try
                {
                    if (s != null)
                        d = s.handle(InputData);
                }
                catch (Exception ef)
                {
                    // A throwing local service is logged and run returns null instead of
                    // rethrowing.
                    log.ERROR("请检查"+ServiceName,ef);
                }
            }
            catch
            {
                log.INFO("转发请求到队列中介" + ServiceName + ":" + new ParametersHelper(InputData.RequestArgs).ToString());
                string msgID = SimpleContainer.MessageQueue.sendRequestToQueue(ServiceName, InputData);
                // Polls up to MAX_TRY (20) times, sleeping 3 ms after each empty receive, so about
                // 60 ms of sleep at most before giving up with d null.
                for (int i = 0; i < MAX_TRY; i++)
                {
                    d = SimpleContainer.MessageQueue.receieveResultFromQueue(msgID);
                    if (d == null)
                    {
                        log.DEBUG("Try...... " + (i + 1));
                        Thread.Sleep(3);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            // records only feeds the debug log; it does not change the returned DTO.
            int records = 0;
            if (d != null)
            {
                log.INFO("结果：" + ServiceName + "-->" + new ParametersHelper(d.ResponseArgs).ToString());
                if (d.OutputData != null && d.OutputData.Tables.Count > 0)
                {
                    // Only the first table is counted.
                    records = d.OutputData.Tables[0].Rows.Count;
                    log.DEBUG("Return records:" + records);
                }
            }
            return d;
        }

        public DTO handle(string ServiceName, DTO InputData)
        {
            log.INFO("收到服务请求：" + ServiceName + "-->" + new ParametersHelper(InputData.RequestArgs).ToString());
            if (InputData.InputData != null && InputData.InputData.Tables.Count > 0)
                log.DEBUG("Records：" + InputData.InputData.Tables[0].Rows.Count);
            // The timing covers the whole of run, including any queue polling.
            long StartTime = Environment.TickCount;
            var rs = run(ServiceName, InputData);
            long duration = Environment.TickCount - StartTime;
            log.INFO("处理时间：(" + duration + ")ms ");
            return rs;
        }

    }
}
