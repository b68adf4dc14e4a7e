/*
 * Holds per-database settings and the XML-serializable list of them. The file-loading constructor
 * fills AllConfigs, and the look methods then find an entry by exact, case-sensitive ID.
 */
using System;
using System.Xml.Serialization;

namespace DORTATOR.ORM {
  [Serializable]
  public class DatabaseConfig {
    [XmlAttribute("ID")]
    public string ID;
    [XmlAttribute("Alias")]
    public string Alias;
    [XmlAttribute("DbType")]
    public string DbType;
    /// <summary>
    /// With no attribute mapping, ConnectString is serialized as a child element of each DB node
    /// rather than as an attribute.
    /// </summary>
    public string ConnectString;
    public DatabaseConfig() {}
    public DatabaseConfig(string id, string tag, string type, string connstr) {
      ID = id;
      Alias = tag;
      DbType = type;
      ConnectString = connstr;
    }
    public override string ToString() {
      return ID+"("+DbType+"):"+ConnectString;
    }
  }

  [Serializable]
  [XmlRoot("Config")]
  public class AllDatabaseConfig {
    [XmlArray(ElementName="DBs")]
    [XmlArrayItem(ElementName="DB", Type=typeof(DatabaseConfig))]
    public DatabaseConfig[] AllConfigs;
    public AllDatabaseConfig() {}
    public AllDatabaseConfig(string cfgFileName) {
      AllDatabaseConfig cfg;
      Utility.DefaultConfigTransform t=new Utility.DefaultConfigTransform();
      cfg=t.load(cfgFileName,typeof(AllDatabaseConfig)) as AllDatabaseConfig;
      // Only the array is taken from the deserialized instance; if the loaded object is not an
      // AllDatabaseConfig, cfg is null and this line throws.
      AllConfigs=cfg.AllConfigs;
    }
    private DatabaseConfig lookCfg(string id) {
      foreach(DatabaseConfig dbcfg in AllConfigs) {
        if(dbcfg.ID.Equals(id))
          return dbcfg;
      }
      // An unknown ID yields an entry of empty strings instead of null, so lookConnectString and
      // lookDbType return empty text rather than throwing.
      return new DatabaseConfig(string.Empty,string.Empty,string.Empty,string.Empty);    
    }
    public string lookConnectString(string id) {
      return lookCfg(id).ConnectString;
    }
    public string lookDbType(string id) {
      return lookCfg(id).DbType;
    }
  }
}
