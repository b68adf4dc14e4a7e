/*
 * Plain holder for a key, a service name and an implementation name. ToString renders them as
 * key/[service]implementation, e.g. a/[b]c for key a, service b and implementation c.
 */
namespace DORTATOR.Utility
{
  /// <summary>
  /// 组件知识库节点信息，包含节点key，节点的服务对象和节点的实现类
  /// </summary>
  public class ComponentNodeInfo
  {
    private string _key;
    private string _service;
    private string _implementation;

    public ComponentNodeInfo()
    {
    }

    public string Key
    {
        set { _key = value; }
        get { return _key; }
    } 
    public string Service
    {
        set { _service = value; }
        get { return _service; }
    }
 
    public string Implementation
    {
        set { _implementation = value; }
        get { return _implementation; }
    }

    public override string ToString()
    {
        return _key + "/["+_service+"]" + _implementation;
    }
  }
}
