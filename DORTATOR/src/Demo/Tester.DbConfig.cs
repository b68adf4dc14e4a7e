/*
 * Builds two sample database entries and serializes them to dbs_config.xml, giving a file shaped
 * like the one OrmHelper reads from Config/dbs_config.xml.
 */
using NUnit.Framework;
using DORTATOR.Utility;
namespace DORTATOR.Demo {
  [TestFixture]
  public partial class Tester {
    public void testDbConfig() {
      // The first entry has an empty alias; both entries share one connection string and differ
      // only in ID and alias.
      ORM.DatabaseConfig[] dbcfgList=new ORM.DatabaseConfig[]{
        new ORM.DatabaseConfig("DB1","","mssql","server=.;uid=sa;pwd=;database=Kanban"),
        new ORM.DatabaseConfig("DB2","db2","mssql","server=.;uid=sa;pwd=;database=Kanban")
      };
      ORM.AllDatabaseConfig allcfg=new ORM.AllDatabaseConfig();
      allcfg.AllConfigs=dbcfgList;
      DORTATOR.Utility.DefaultConfigTransform t=new DefaultConfigTransform();
      t.save("dbs_config.xml",allcfg);
    }
  }
}
