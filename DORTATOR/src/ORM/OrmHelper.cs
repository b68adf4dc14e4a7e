/*
 * Builds the Castle configuration tree that the NHibernate facility reads. The constructor loads
 * the database list file and adds one factory node per entry, holding connection settings, driver
 * and dialect items, and one resource per mapping file. addHibernateFacility stores that tree
 * under the key nhibernate before adding the transaction and NHibernate facilities. createTables
 * and getSession then resolve components by database ID.
 */
using System;
using System.IO;
using System.Collections;
using Castle.Core.Configuration;
using Castle.MicroKernel;
using Castle.Windsor;
using Castle.Facilities.AutomaticTransactionManagement;
using Castle.Facilities.NHibernateIntegration;
using NHibernate;
using NHibernate.Cfg;

namespace DORTATOR.ORM {
  public class OrmHelper {
    private AllDatabaseConfig _dbcfg=null;
    public OrmHelper(IConfiguration cfg,string dbCfgFile) {
      _dbcfg=new AllDatabaseConfig(dbCfgFile);
      foreach(DatabaseConfig dbcfg in _dbcfg.AllConfigs)
        buildDbFactoryCfg(cfg,dbcfg);//build each db item
    }
    
    #region Orm Settings Facility
    protected virtual void setNHibernateCfg(Castle.Core.Configuration.IConfiguration settings,DatabaseConfig dbcfg) {
      string driver=null,dialect=null;
      // Any DbType other than mysql, compared case-insensitively and including an empty one, falls
      // back to the SQL Server driver with the MsSql2000 dialect.
      if(dbcfg.DbType.ToLower().Equals("mysql")) {
        driver="NHibernate.Driver.MySqlDataDriver";
        dialect="NHibernate.Dialect.MySQLDialect";
      }
      else {
        driver="NHibernate.Driver.SqlClientDriver";
        dialect="NHibernate.Dialect.MsSql2000Dialect";
      }
      // Each item holds its value as node text and the NHibernate property name in its key
      // attribute, e.g. key hibernate.dialect with text NHibernate.Dialect.MySQLDialect.
      MutableConfiguration item=new MutableConfiguration("item",driver);
      item.Attributes["key"]="hibernate.connection.driver_class";
      settings.Children.Add(item);
      item=new MutableConfiguration("item",dialect);
      item.Attributes["key"]="hibernate.dialect";
      settings.Children.Add(item);
    }
    private ArrayList getMapFiles(string dbid) {
      string path="MapFiles/";
      ArrayList list=new ArrayList();
      // Every file under MapFiles/ plus the database ID, relative to the current directory, is
      // taken whatever its extension; a missing folder makes Directory.GetFiles throw.
      foreach(string file in Directory.GetFiles(path+dbid)) {
        FileInfo info=new FileInfo(file);
        list.Add(info.FullName);
      }
      return list;
    }
    private void setMapFiles(Castle.Core.Configuration.IConfiguration resources,string DbID) {
      MutableConfiguration resourceItem;
      foreach(string file in getMapFiles(DbID)) {
        resourceItem=((MutableConfiguration)resources).CreateChild("resource");
        resourceItem.Attributes["name"]=file;
      }
    }
    #endregion Orm Settings Facility

    #region Orm Container Facility
    //this method was called by AddHibernateFacility
    public void buildDbFactoryCfg(IConfiguration confignode,DatabaseConfig dbcfg) {
      // The id set here is the database ID that getSession resolves directly and that createTables
      // resolves with a .cfg suffix.
      MutableConfiguration factory=((MutableConfiguration)confignode).CreateChild("factory");
      factory.Attributes["id"]=dbcfg.ID;
      factory.Attributes["alias"]=dbcfg.Alias;
      MutableConfiguration settings=factory.CreateChild("settings");
      settings.CreateChild("item","NHibernate.Connection.DriverConnectionProvider").Attributes["key"]="hibernate.connection.provider";
      settings.CreateChild("item",dbcfg.ConnectString).Attributes["key"]="hibernate.connection.connection_string";
      settings.CreateChild("item","4").Attributes["key"]="hibernate.connection.pool_size";
      settings.CreateChild("item","false").Attributes["key"]="hibernate.prepare_sql";
      this.setNHibernateCfg(settings,dbcfg);

      MutableConfiguration resources=factory.CreateChild("resources");
      this.setMapFiles(resources,dbcfg.ID);
    }
    public static void addHibernateFacility(IWindsorContainer container) {
      MutableConfiguration hibernate=new MutableConfiguration("nhibernate");
      hibernate.Attributes["id"]="nhibernate";

      // The helper instance is discarded; its constructor fills the hibernate node as a side
      // effect.
      new OrmHelper(hibernate,"Config/dbs_config.xml");
      
      // The tree is stored before the facilities are added, so it is in place when they start up.
      container.Kernel.ConfigurationStore.AddFacilityConfiguration("nhibernate",hibernate);
      container.AddFacility(new TransactionFacility());   
      container.AddFacility(new NHibernateFacility());
    
    }
    public static void createTables(IWindsorContainer container,string dbID) {
      Configuration cfg=container.Resolve(dbID+".cfg",typeof(Configuration)) as Configuration;
      NHibernate.Tool.hbm2ddl.SchemaExport schemaExport=new NHibernate.Tool.hbm2ddl.SchemaExport(cfg);
      // Drop runs before Create, so existing tables for the mapped classes are removed and their
      // data lost; in both calls the first flag prints the script and the second runs it.
      schemaExport.Drop(true,true);
      schemaExport.Create(true,true);
    }
		public static ISession getSession(IWindsorContainer container,string dbID) {
			//make the session
			ISessionFactory sessionFactory = container.Resolve(dbID,typeof(ISessionFactory)) as ISessionFactory;
			// Each call opens a new session, which the caller must close.
			return sessionFactory.OpenSession();
		}
   #endregion Orm Container Facility
  }
}
