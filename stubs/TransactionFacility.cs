// Stand-in for Castle's automatic transaction management facility, which no registry serves for
// Windsor 6. Nothing calls into it beyond adding it to the container.
using Castle.MicroKernel.Facilities;

namespace Castle.Facilities.AutomaticTransactionManagement
{
	public class TransactionFacility : AbstractFacility
	{
		protected override void Init()
		{
		}
	}
}
