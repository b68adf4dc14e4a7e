/*
 * Builds a Castle Windsor container from two XML configuration files, registers a message queue
 * and caller-supplied component types in it, and exposes lookup, release, request handling and
 * dependency-graph queries over it. The constructor fixes the order: configuration is loaded, the
 * startable facility and the addDbFacility hook are added, and only then does init resolve the
 * logger, create the queue and build the ServiceProxy that handle delegates to. The logger and
 * queue are also published through static properties, so every instance shares them and they
 * reflect the most recently constructed one. The graph queries walk Kernel.GraphNodes and describe
 * each component by name, first service type and implementation type.
 */
using System;
using System.Collections;

using DORTATOR.Interface;
using DORTATOR.Utility;
using Castle.Windsor;

using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor.Configuration.Interpreters;
using DORTATOR.Net;
using Castle.MicroKernel;
using Castle.Core;
using Castle.Core.Internal;
using Castle.MicroKernel.Registration;
using System.Linq;

namespace DORTATOR
{
    /// <summary>
    /// 容器，实现 IOC （依赖注入）
    /// </summary>
    public class SimpleContainer
    {
        protected IWindsorContainer _container;

        private Net.ServiceProxy _serviceProxy;

        /// <summary>
        /// Static and set in init, so it stays null until the first SimpleContainer is built and is
        /// overwritten by each later one; MessageQueue below behaves the same way.
        /// </summary>
        public static ILogService SysLogger { get; private set; }

        public static IMessageQueue MessageQueue { get; private set; }

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="ht">组件类型</param>
        public SimpleContainer(IDictionary ht)
        {
            DefaultConfigurationStore store = new DefaultConfigurationStore();
            // sys_config.xml is processed before app_config.xml, and both feed the same store.
            XmlInterpreter intp = new XmlInterpreter("Config/sys_config.xml");
            XmlInterpreter intp2 = new XmlInterpreter("Config/app_config.xml");

            // The interpreters only read the kernel's resource subsystem.
            IKernel kernel = new DefaultKernel();
            intp.ProcessResource(intp.Source, store, kernel);
            intp2.ProcessResource(intp2.Source, store, kernel);

            // The container is built from the already filled store, before any facility is added
            // or any component is registered in code.
            _container = new WindsorContainer(store);

            _container.AddFacility(new Castle.Facilities.Startable.StartableFacility());
            // Subclasses override this hook to add facilities; it runs after the startable
            // facility and before init, so anything it adds is in place before init registers
            // components.
            addDbFacility();
            init(ht);
        }

        protected virtual void addDbFacility()
        { }

        private void init(IDictionary ht)
        {
            // Requires an ILogService from the configuration files; the same logger is passed to
            // RemoteHelper here and is resolved again by ServiceProxy.
            SysLogger = this[typeof(ILogService)] as ILogService;
            IMessageQueue mq = new RemoteHelper(SysLogger).MessageQueue;
            // The queue is created by RemoteHelper rather than by the container; registering the
            // instance afterwards under a fixed name lets other components resolve it.
            MessageQueue = mq;
            //注册消息中介
            _container.Register(Component.For<IMessageQueue>().Instance(mq).Named("dortator.mqhelper"));
            //注入组件
            if (ht != null && ht.Count > 0)
                registerComponents(ht);

            //服务代理
            _serviceProxy = new Net.ServiceProxy(_container, mq);
        }

        public void Dispose()
        {
            _container.Dispose();
        }

        public IKernel Kernel
        {
            get { return  _container.Kernel; }
        }

        /// <summary>
        /// 批量注册
        /// </summary>
        /// <param name="ht"></param>
        private void registerComponents(IDictionary ht)
        {
            // Each key's text becomes the component name and each value must be a Type, otherwise
            // the cast throws; the type is registered as its own service.
            IDictionaryEnumerator em = ht.GetEnumerator();
            while (em.MoveNext())
            {
                string key = em.Key.ToString();
                Type cls_t = (Type)em.Value;
                _container.Register(Component.For(cls_t).Named(key));
            }
        }

        /// <summary>
        /// 注册一个组件类型
        /// </summary>
        /// <param name="key"></param>
        /// <param name="service"></param>
        /// <param name="clsType"></param>
        public void registerComponent(string key, Type service, Type clsType)
        {
            // Unlike registerComponents, this registers a separate service type implemented by
            // clsType, so callers can resolve it by the service type or by key.
            _container.Register(Component.For(service).ImplementedBy(clsType).Named(key));
        }
        /// <summary>
        /// 释放组件资源
        /// </summary>
        /// <param name="obj"></param>
        public void Release(Object obj)
        {
            // Hands an object obtained from the indexers back to Windsor so the container can
            // release what it tracks for it.
            _container.Release(obj);
        }

        public Object this[string Key]
        {
            get
            {
                // Looks up by component name, the key given in registerComponents,
                // registerComponent or the configuration files.
                return _container.Resolve(Key, typeof(object));
            }
        }

        public Object this[Type Servicetype]
        {
            get
            {
                // Looks up by service type; init uses this to obtain the logger.
                return _container.Resolve(Servicetype);
            }
        }

        /// <summary>
        /// 请求处理方法
        /// </summary>
        /// <param name="ServiceName"></param>
        /// <param name="InputData"></param>
        /// <returns></returns>
        public DTO handle(string ServiceName, DTO InputData)
        {
            return _serviceProxy.handle(ServiceName, InputData);
        }

        #region Components ManageMent
        /// <summary>
        /// Linear scan of all graph nodes with a case-sensitive name match; it returns the first
        /// match, or null for an unknown key.
        /// </summary>
        private ComponentModel getComponentModelByKey(string key)
        {
            GraphNode[] nodes = Kernel.GraphNodes;
            foreach (GraphNode node in nodes)
            {
                ComponentModel item = (ComponentModel)node;
                if (item.Name.Equals(key))
                {
                    return item;
                }
            }
            return null;
        }

        private IDictionary getGraphNodes()
        {
            GraphNode[] nodes = Kernel.GraphNodes;
            // A new Hashtable keyed by ComponentModel is built on every call, so the GraphNodes
            // property gives a fresh snapshot on each access and editing it does not change the
            // container.
            IDictionary items = new Hashtable();
            foreach (GraphNode item in nodes)
            {
                ComponentModel cm = (ComponentModel)item;
                ComponentNodeInfo node_info = new ComponentNodeInfo();
                node_info.Key = cm.Name;
                // Only the first service type is shown, so a component with several services lists
                // just one.
                node_info.Service = GetPossibleNullName(cm.Services.FirstOrDefault());
                node_info.Implementation = GetPossibleNullName(cm.Implementation);
                items[cm] = node_info;
            }

            return items;
        }

        public IDictionary GraphNodes
        {
            get { return getGraphNodes(); }
        }

        public IDictionary getDependers(string key)
        {
            // True selects the nodes whose Dependents hold cm and false selects cm.Dependents; an
            // unknown key gives an empty dictionary, not null.
            return getLinkedNode(key, true);
        }

        /// <summary>
        /// Returns the components listed in cm.Dependents; for example, if component A lists B
        /// among its Dependents, getDependents of A contains B while getDependers of B contains A.
        /// </summary>
        public IDictionary getDependents(string key)
        {
            return getLinkedNode(key, false);
        }

        private IDictionary getLinkedNode(string nodeKey, bool isDepender)
        {
            IDictionary items = new Hashtable();

            ComponentModel cm = getComponentModelByKey(nodeKey);
            if (cm == null)
            {
                return items;
            }

            // The depender case checks every graph node, so its cost grows with the number of
            // components; the dependent case reads one list directly.
            GraphNode[] nodes = isDepender ? Array.FindAll(Kernel.GraphNodes, n => n.Dependents.Contains(cm)) : cm.Dependents;

            foreach (GraphNode item in nodes)
            {
                ComponentModel model = (ComponentModel)item;
                ComponentNodeInfo node_info = new ComponentNodeInfo();
                node_info.Key = model.Name;
                node_info.Service = GetPossibleNullName(model.Services.FirstOrDefault());
                node_info.Implementation = GetPossibleNullName(model.Implementation);
                items[model] = node_info;
            }

            return items;
        }
        private string GetPossibleNullName(Type type)
        {
            if (type == null)
                return "<Null>";
            // Type.Name drops the namespace, so two types with the same short name print
            // identically.
            return type.Name;
        }

        #endregion Componet Management
    }
}
