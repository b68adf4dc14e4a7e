/*
 * Checks that a Product written through DbContainer is read back in a separate session. It also
 * checks that AllDatabaseConfig returns the configured type for a known id and empty strings for
 * an unknown one.
 */
using System.Collections;
using DORTATOR.Demo.Components;
using DORTATOR.ORM;
using NHibernate;
using NUnit.Framework;

namespace DORTATOR.Tests
{
    /// <summary>
    /// DbContainer on the MariaDB database of Config/dbs_config.xml.
    /// </summary>
    [TestFixture]
    public class DbContainerTests
    {
        [Test]
        public void ProductSavedInOneSessionIsReadInAnother()
        {
            DbContainer container = new DbContainer(new Hashtable());
            container.createTables("DB1");
            using (ISession session = container.getSession("DB1"))
            {
                session.Save(new Product("pen", 12, 30));
                // Flush writes the insert before the session closes, so the second session can
                // find the row.
                session.Flush();
            }
            using (ISession session = container.getSession("DB1"))
            {
                Product prd = session.Get<Product>("pen");
                Assert.AreEqual("pen", prd.Name);
                Assert.AreEqual(12, prd.Price);
                Assert.AreEqual(30, prd.Stocks);
            }
            container.Dispose();
        }

        [Test]
        public void UnknownDatabaseIdGivesEmptySettings()
        {
            AllDatabaseConfig cfg = new AllDatabaseConfig("Config/dbs_config.xml");

            Assert.AreEqual("mysql", cfg.lookDbType("DB1"));
            // An unknown id gives string.Empty, not null or an exception.
            Assert.AreEqual(string.Empty, cfg.lookDbType("DB9"));
            Assert.AreEqual(string.Empty, cfg.lookConnectString("DB9"));
        }
    }
}
