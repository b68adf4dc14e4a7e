/*
 * Parameter is a named value, and ParametersHelper keys Parameters by Name in a HybridDictionary,
 * so each name appears once. The helper converts between that dictionary and Parameter arrays,
 * looks values up by name or by position, and renders a query-string form for logs. Adding a
 * Parameter whose name already exists replaces the old one.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.Collections.Specialized;
using System.Text;

namespace DORTATOR.Utility
{
	[XmlRoot("Parameter")]
	[Serializable]
	public class Parameter
	{
		[XmlAttribute]
		public string Name;
		public object Value;

		public Parameter()
		{

		}

		public Parameter(string name,object val)
		{
			Name=name;
			Value=val;
		}
	}

	/// <summary>
	/// 用于存贮Parameter的辅助类
	/// </summary>
	/// 
	[XmlRoot("ConfigData")]
	[Serializable]
	public class ParametersHelper
	{
			private HybridDictionary _ht;

			public ParametersHelper()
			{
				_ht = new HybridDictionary();
			}
			[XmlArray(ElementName="Parameters")]
			[XmlArrayItem(ElementName="Parameter",Type=typeof(Parameter))]
			public Parameter[] Items
			{
			     get
			     {
					 // Builds a fresh array on each read, in the dictionary's enumeration order,
					 // so replacing array elements does not change the helper.
					 Parameter[] ps=new Parameter[_ht.Count];
					 int i=0;
					 foreach(Parameter p in _ht.Values)
					 {
					     ps[i++]=p;
					 }
					 return ps;
			      }
				  set
				  {
					  // Setting merges into the existing entries instead of clearing them, and
					  // later duplicates win.
					  for(int i=0;i<value.Length;i++)
					  {
						 addParameter(value[i]);
					  }
				  }
			}
	

			public ParametersHelper(Parameter[] ps):this()
			{
				for(int i=0;i<ps.Length;i++)
				{
					// Unlike addParameter, Add throws on a repeated name, so an input array with
					// duplicate names fails here.
					_ht.Add(ps[i].Name,ps[i]);
				}
			}

			public int Count
			   {
					   get
					   {
							   return _ht.Count;
					   }
			   }

			 public object this[string key]
			 {
					 get
					 {
						// A missing key makes the cast yield null, and the .Value access then
						// throws; getParameter returns null instead.
						return (_ht[key] as Parameter).Value;
					 }
			 }

			 public Parameter this[int index]
			 {
				 get
				 {
					 // Walks the enumeration up to index, so the cost grows with index; an
					 // out-of-range index gives null.
					 IDictionaryEnumerator ids=_ht.GetEnumerator();
					 int i=0;
					 while(ids.MoveNext())
					 {
						 if(i==index)
							 return ids.Value as Parameter;
						 i++;
					 }
					 return null;
				 }
			 }

			 public Parameter getParameter(string key)
			 {		
					 return _ht[key] as Parameter;		
			 }
		 
			 public void addParameter(Parameter param)
			 {
					 if(_ht.Contains(param.Name))
						 _ht[param.Name]=param;
					 else
						 _ht.Add(param.Name,param);
				
			 }
		 
			 public override string ToString()
			 {
				 StringBuilder sb=new StringBuilder();
		 
				 if(_ht.Count<1)
					 return string.Empty;
		 
				 int sum=0;
				 foreach ( Parameter p in _ht.Values )
				 {
		 
					 sb.Append(p.Name);
					 sb.Append("="+p.Value);
					 // Adds & between items but not after the last, so a=1 and b=2 give a=1&b=2.
					 if(sum++<_ht.Count-1)
					 {
						 sb.Append("&");
					 }
				 }
		 
				 return sb.ToString();
			 }
	}//class
}
