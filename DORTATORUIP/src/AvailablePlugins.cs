/*
 * Holds the loaded plugins in a CollectionBase list and looks one up by class name or by
 * requirement number; each lookup returns the first match in insertion order, or null when none
 * matches.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;

namespace DORTATOR.UIP 
{
	/// <summary> 插件集合 </summary>
	public class AvailablePlugins : System.Collections.CollectionBase
	{
		public void Add(IPlugin pluginToAdd)
		{
			List.Add(pluginToAdd);
		}
		public void Remove(IPlugin pluginToRemove)
		{
			List.Remove(pluginToRemove);
		}
		/// <summary> 根据插件的类名查找插件 </summary>
		public IPlugin Find(string PluginTypeName)
		{
			IPlugin plugin=null;

			foreach (IPlugin p in List) 
			{
				// The match is ordinal and case-sensitive, and a null argument never matches.
				if(p.PluginTypeName.Equals(PluginTypeName))
				{
					plugin=p;
					break;
				}
			}
			return plugin;	
		}

		/// <summary> 根据插件的需求编号查找插件 </summary>
		public IPlugin FindByRequimentNo(string RequimentNo)
		{
			IPlugin plugin=null;

			foreach (IPlugin p in List) 
			{
				if(p.RequimentNo.Equals(RequimentNo))
				{
					plugin=p;
					break;
				}
			}
			return plugin;
		}
	}
}
