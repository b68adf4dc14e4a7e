// Stand-in for Castle's NHibernate integration facility, which no registry serves for Windsor 6.
// It holds only what OrmHelper uses and hands the work on to NHibernate 5.
using Castle.Core.Configuration;
using Castle.MicroKernel.Facilities;
using Castle.MicroKernel.Registration;
using NHibernate;
using NHibernate.Cfg;

namespace Castle.Facilities.NHibernateIntegration
{
	/// <summary>
	/// Builds one NHibernate Configuration per "factory" node of the configuration stored under
	/// "nhibernate", and registers it as "&lt;id&gt;.cfg" and its session factory as "&lt;id&gt;".
	/// </summary>
	public class NHibernateFacility : AbstractFacility
	{
		private const string KeyPrefix = "hibernate.";

		protected override void Init()
		{
			IConfiguration config = FacilityConfig ?? Kernel.ConfigurationStore.GetFacilityConfiguration("nhibernate");
			foreach (IConfiguration factory in config.Children)
			{
				Configuration cfg = new Configuration();
				foreach (IConfiguration item in factory.Children["settings"].Children)
				{
					string key = item.Attributes["key"];
					cfg.SetProperty(key.StartsWith(KeyPrefix) ? key.Substring(KeyPrefix.Length) : key, item.Value);
				}
				foreach (IConfiguration resource in factory.Children["resources"].Children)
					cfg.AddFile(resource.Attributes["name"]);

				string id = factory.Attributes["id"];
				Kernel.Register(Component.For<Configuration>().Instance(cfg).Named(id + ".cfg"));
				Kernel.Register(Component.For<ISessionFactory>().Instance(cfg.BuildSessionFactory()).Named(id));
			}
		}
	}
}
