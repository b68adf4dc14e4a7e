/*
 * XML-serializable configuration model in which a ConfigFile holds Sections, and each
 * ConfigSection has a Name and an array of Key/Value ConfigItems. The string indexers do linear
 * searches and return the first exact-name match.
 */
using System;
using System.Xml.Serialization;

namespace DORTATOR.Utility
{
	/// <summary>
	/// 配置项
	/// </summary>
	[Serializable]
	public class ConfigItem
	{
		[XmlAttribute("Key")]
		public string Key;
		[XmlAttribute("Value")]
		public string Value;

		public ConfigItem()
		{
		}

		public ConfigItem(string name, object val)
		{
			Key=name;
			// Values are stored as text, and val must not be null because ToString is called on
			// it.
			Value=val.ToString();
		}
	}	

	[Serializable]
	public class ConfigSection
	{
		[XmlAttribute("")]
		public string Name;
		[XmlArray(ElementName="Parameters")]
		[XmlArrayItem(ElementName="Parameter",Type=typeof(ConfigItem))]
		public ConfigItem[] Items;

		public ConfigSection()
		{
		}

		public ConfigSection(string name,ConfigItem[] items)
		{
			Name=name;
			Items=items;
		}
		public string this[string Key]
		{
			get
			{
				foreach(ConfigItem item in Items)
				{
					if(item.Key==Key)
						return item.Value;
				}
				// A missing key yields an empty string, not null, so it reads the same as an empty
				// value.
				return string.Empty;
			}
		}
	}
	
	[Serializable]
	[XmlRoot("ConfigData")]
	public class ConfigFile
	{
		[XmlArrayItem(ElementName="Section",Type=typeof(ConfigSection))]
		public ConfigSection[] Sections;

		public ConfigFile()
		{
		}

		public ConfigFile(ConfigSection[] ss)
		{
			Sections=ss;
		}
		public ConfigSection this[string SectionName]
		{
			get
			{
				foreach(ConfigSection cs in Sections)
				{
					if(cs.Name==SectionName)
						return cs;
				}
				// A missing section yields null, unlike the item indexer.
				return null;
			}
		}
	}
}
