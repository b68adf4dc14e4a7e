/*
 * Plugs NHibernate into the inherited Windsor container through the addDbFacility override, and
 * hands schema creation and session opening for a database ID to OrmHelper.
 */
using System.Collections;
using Castle.Windsor;
using NHibernate;

namespace DORTATOR {
  public class DbContainer:SimpleContainer {
    public DbContainer(IDictionary ht):base(ht) {}

    protected override void addDbFacility() {
      ORM.OrmHelper.addHibernateFacility(_container);
    }

    public void createTables(string dbID) {
      ORM.OrmHelper.createTables(_container,dbID);
    }
    public ISession getSession(string dbID) {
      return ORM.OrmHelper.getSession(_container,dbID);
    }
  }
}
