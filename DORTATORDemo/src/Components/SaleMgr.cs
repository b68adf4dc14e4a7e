/*
 * Carries a user role and applies orders and price changes to a Product, pausing the thread
 * briefly after each.
 */
using System.Threading;

namespace DORTATOR.Demo.Components
{
	public enum Role
	{
		Manager,
		Employee,
		Other
	}

	public class SaleMgr
	{
		private Role _curUserRole;

		#region constructors

		public SaleMgr()
		{
			_curUserRole = Role.Other;
		}

		public SaleMgr(Role r)
		{
			_curUserRole = r;
		}

		#endregion

		#region properties

		public virtual Role CurUserRole
		{
			get { return _curUserRole; }
			set { _curUserRole = value; }
		}

		#endregion

		#region methods

		public virtual void acceptOrder(Product prd, int num)
		{
			// An exception from outStock propagates before the sleep, so a rejected order returns
			// without pausing.
			prd.outStock(num);
			Thread.Sleep(15);
		}

		public virtual void adjustPrice(Product prd, int newPrice)
		{
			prd.setPrice(newPrice);
			Thread.Sleep(10);
		}

		#endregion
	}
}
