/*
 * Declares a time-manager service that saves DataTable rows, deletes by id, and reads the data
 * whole or filtered by project or date.
 */
using System.Data;
using TimeMgr.Data;

namespace TimeMgr.Services
	{
	public interface ITimeMgrService
		{
		#region Save/Delete Methods

		void saveData( DataTable tbl );

		void deleteData( int id );

		#endregion

		#region Get Methods

		DataTable getAllData();

		DataTable getDataByProject( string project );

		DataTable getDataByDate( int y, int m, int d );

		#endregion
		}
	}
