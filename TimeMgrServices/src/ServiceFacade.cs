using System;
using System.Collections;
using System.Data;
using TimeMgr.Data;
using DORTATOR.Utility;

namespace TimeMgr.Services
    {
	public class ServiceFacade : ITimeMgrService
		{
		#region Private Properties

		/// <summary>
		/// Static, so every facade shares one list, and each constructor reassigns it.
		/// </summary>
		private static ToDoList _toDoList;

		#endregion

		#region Constructor

		public ServiceFacade()
			{
			_toDoList = ToDoList.INSTANCE;
			}

		#endregion

		#region Other Public Methods

		public DataTable getDataByDate( int y, int m, int d )
			{
			return _toDoList.getDataByDate( y, m, d );
			}

		/// <summary>
		/// Returns true when every filter parameter equals the item's property of the same name.
		/// </summary>
		private bool isWantItem( ToDoItem item, ParametersHelper filters )
			{
			bool isReturn = true;

			foreach ( Parameter par in filters.Items )
				{
				if ( !Tool.getPropertyValue( item, par.Name ).Equals( par.Value ) )
					{
					isReturn = false;
					break;
					}
				}

			return isReturn;
			}

		private DataTable getDataByFilters( ParametersHelper filters, bool isNotEqual )
			{
			ToDoItem[] arrFull = _toDoList.Items;
			ArrayList array = new ArrayList();
			ToDoItem[] arrFinal = new ToDoItem[ 0 ];

			foreach ( ToDoItem item in arrFull )
				{
				// With no filters, isWantItem returns true, so getAllData keeps every item;
				// isNotEqual inverts the test to keep the items that do not match.
				bool b = isWantItem( item, filters );

				if ( isNotEqual ) b = !b;

				if ( b )
					{
					array.Add( item );
					}
				}

			// Copies the kept items into an array sized to their count, in list order.
			arrFinal = new ToDoItem[ array.Count ];

			int i = 0;
			foreach ( ToDoItem item in array )
				{
				arrFinal[ i++ ] = item;
				}

			return _toDoList.getData( arrFinal );
			}

		public DataTable getAllData()
			{
			return getDataByFilters( new ParametersHelper(), false );
			}

		public DataTable getDataByProject( string project )
			{
			ParametersHelper filters = new ParametersHelper();
			filters.addParameter( new Parameter( "Project", project ) );

			return getDataByFilters( filters, false );
			}

		public void deleteData( int id )
			{
			// An id with no item gives null here, and the delete then does nothing.
			ToDoItem item = _toDoList[ id ];
			if ( item != null )
				_toDoList.remove( item );
			}

		public void saveData( DataTable tbl )
			{
			_toDoList.saveData( tbl );
			}

		#endregion
		}
	}
