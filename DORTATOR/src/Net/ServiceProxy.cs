/*
 * Routes a named service request either to a component resolved by name from the Windsor container
 * or, when that resolve throws, to a message queue, and returns the resulting DTO. Callers such as
 * SimpleContainer.handle enter through handle, which logs the request, times the call and
 * delegates to run. run tries the local component first and falls back to the queue only inside
 * the catch around the resolve. Forwarding sends once and then polls for the result by the
 * returned request id, blocking the calling thread until a result arrives or the poll count runs
 * out.
 */
using System;
using Castle.Windsor;
using DORTATOR.Interface;
using DORTATOR.Utility;
using System.Threading;

namespace DORTATOR.Net
{
    /// <summary>
    /// 代理实现服务请求。
    /// 首选是本地服务调用，当不存在服务实现时，则请求转发到中介消息服务器上。
    /// </summary>
    internal class ServiceProxy
    {
        /// <summary>
        /// Queue broker used only when no local component is found; its MaxTryNum bounds how many
        /// times run polls for a result.
        /// </summary>
        private IMessageQueue _mq;
        private IWindsorContainer _container;
        /// <summary>
        /// Resolved once in the constructor and used for every log call in run and handle, so the
        /// container must already hold an ILogService when this proxy is built.
        /// </summary>
        private readonly ILogService log;
        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="container">组件容器</param>
        /// <param name="mq">消息中介</param>
        public ServiceProxy(IWindsorContainer container, IMessageQueue mq)
        {
            _container = container;
            _mq = mq;
            log = container.Resolve(typeof(ILogService)) as ILogService;
        }

        /// <summary>
        /// 运行代理。
        /// 先尝试获取存在的服务，如果没有得到，则直接请求转发到中央服务器上。
        /// 转发阶段，多次尝试等待请求结果的返回。
        /// 
        /// 采用阻塞等待.
        /// </summary>
        /// <param name="ServiceName"></param>
        /// <param name="InputData"></param>
        /// <returns></returns>
        private DTO run(string ServiceName, DTO InputData)
        {
            //返回结果
            DTO OutputData = null;
            // The outer catch only sees exceptions from the resolve, because a failure inside the
            // local handle call is caught and logged by the inner catch; a failing local service
            // therefore returns null and is never forwarded.
            try
            {
                //注意，当容器中没有对应的服务者时，会抛出异常。因此这里需要try.
                IService s = _container.Resolve(ServiceName, typeof(object)) as IService;
                //是否存在服务。
                try
                {
                    // A component registered under this name that does not implement IService
                    // gives null here, so the request is neither handled nor forwarded and null is
                    // returned.
                    if (s != null)
                    {//本地请求
                        OutputData = s.handle(InputData);
                    }
                }
                catch (Exception ex)
                {
                    log.ERROR("请检查" + ServiceName, ex);
                }
            }
            catch
            {//没有本地的服务者，请求转发到队列中介上。
                // If MaxTryNum is zero or less the loop never runs, so the request is sent but no
                // result is read and null is returned.
                int maxRetryTimes = _mq.MaxTryNum;
                log.INFO("转发请求到队列中介--" + ServiceName + ":" + new ParametersHelper(InputData.RequestArgs).ToString());
                //转发请求到队列中介。
                string mqResultRequestId = _mq.sendRequestToQueue(ServiceName, InputData);
                //多次请求结果
                for (int i = 0; i < maxRetryTimes; i++)
                {
                    //检索请求，等待
                    OutputData = _mq.receieveResultFromQueue(mqResultRequestId);
                    //已取到返回结果
                    if (OutputData != null)
                    {
                        break;
                    }
                    else
                    {//还没有结果
                        log.DEBUG("Try...... " + (i + 1));
                        // Each miss pauses 10 ms, including after the last attempt; for example
                        // MaxTryNum 50 with no result spends about 500 ms sleeping before giving
                        // up with null.
                        Thread.Sleep(10);
                    }
                }
            }

            // resultCount only feeds the debug log; OutputData is returned unchanged whichever
            // path produced it.
            int resultCount = 0;
            if (OutputData != null)//打印结果
            {
                log.INFO("结果：" + ServiceName + "-->" + new ParametersHelper(OutputData.ResponseArgs).ToString());
                if (OutputData.OutputData != null && OutputData.OutputData.Tables.Count > 0)
                {
                    // Only the first table is counted.
                    resultCount = OutputData.OutputData.Tables[0].Rows.Count;
                    log.DEBUG("Return records:" + resultCount);
                }
            }

            return OutputData;
        }


        /// <summary>
        /// 请求服务。可多线程请求。
        /// </summary>
        /// <param name="ServiceName"></param>
        /// <param name="InputData"></param>
        /// <returns></returns>
        public DTO handle(string ServiceName, DTO InputData)
        {
            // InputData must not be null, because RequestArgs is read here before any check.
            log.INFO("收到服务请求：" + ServiceName + "-->" + new ParametersHelper(InputData.RequestArgs).ToString());
            if (InputData.InputData != null && InputData.InputData.Tables.Count > 0)
            {
                log.DEBUG("Records：" + InputData.InputData.Tables[0].Rows.Count);
            }

            // Environment.TickCount is in milliseconds, so the logged span covers the local call
            // or the whole send-and-poll cycle.
            long startTime = Environment.TickCount;
            DTO OutputData = run(ServiceName, InputData);
            long spanTime = Environment.TickCount - startTime;
            log.INFO("处理时间：(" + spanTime + ")ms ");
            return OutputData;
        }
    }
}
