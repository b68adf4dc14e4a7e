/*
 * Keeps to-do items in a hashtable keyed by Id and converts them to and from DataTables that share
 * one fixed column layout. INSTANCE loads data.xml on first read. getData and getDataByDate copy
 * items into cloned tables through toRow and accept the changes, so those rows start Unchanged.
 * saveData applies only the rows the caller deleted, modified or added, through toItem, add and
 * remove, then writes the whole list to data.xml.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using DORTATOR.Utility;
using System.Data;
namespace TimeMgr.Data
{
	/// <summary>
	/// ToDoList is collection of  ToDas
	/// </summary>
	[Serializable]
	[XmlRoot("Data")]
	public class ToDoList
	{
		private IDictionary _ht;
		private static ToDoList _instance;
		public static ToDoList INSTANCE{
			get{
				if(_instance!=null){
					return _instance;
				}
				else{
					DefaultConfigTransform trans=new DefaultConfigTransform();
					// Once set, the cached list is returned without reading data.xml again.
					_instance=(ToDoList)trans.load("data.xml",typeof(ToDoList));
					return _instance;
				}
			}
		}

		public ToDoList()
		{
			_ht=new Hashtable();
			tbl=new DataTable();
			DataColumn[] dcs=new DataColumn[]{
				new DataColumn("ID",typeof(int)),
				new DataColumn("Remark",typeof(string)),
				new DataColumn("Project",typeof(string)),
				new DataColumn("Catalog",typeof(string)),
				new DataColumn("Status",typeof(string)),
				new DataColumn("OverTime",typeof(DateTime)),
				new DataColumn("SpendHours",typeof(byte))
											 };
			tbl.Columns.AddRange(dcs);
		}
		public DataTable getDataByDate(int y,int m,int d)
		{
			// Clone copies the column layout of tbl but none of its rows.
			DataTable dt_valid=tbl.Clone();
			ToDoItem[] its= this.Items;
			DataRow dr;
			for(int i=0;i<its.Length;i++){
				ToDoItem t=its[i];
				if(t.OverTime.Year!=y){
					continue;
				}
				if(t.OverTime.Month!=m){
					continue;
				}
				if(t.OverTime.Day!=d){
					continue;
				}
				// Only items on the given day whose status text is Planed are kept.
				if(t.Status!="Planed"){
					continue;
				}
				dr=dt_valid.NewRow();
				this.toRow(t,dr);
				dt_valid.Rows.Add(dr);
			}
			// Marks the built rows Unchanged, so that later row states show only the caller's
			// edits.
			dt_valid.AcceptChanges();
			return dt_valid;
		}
		private void toRow(ToDoItem item,DataRow dr)
		{
			// The column order must match the constructor's layout and the indexes in toItem.
			dr[0]=item.Id;
			dr[1]=item.Remark;
			dr[2]=item.Project;
			dr[3]=item.Catalog;
			dr[4]=item.Status;
			dr[5]=item.OverTime;
			dr[6]=item.SpendHours;
		}
		public void saveData(DataTable t)
		{
			if(t==null || t.Rows.Count<1)return;
			foreach(DataRow dr in t.Rows){
				if(dr.RowState==DataRowState.Deleted){
					// A deleted row's current values can't be read, so its Id comes from the
					// Original version.
					int id=(int)dr["ID",DataRowVersion.Original];
					this.remove(this[id]);
				}
				if(dr.RowState==DataRowState.Modified || dr.RowState==DataRowState.Added){
					// A modified row becomes a fresh item that add stores over the existing one
					// with the same Id.
					ToDoItem ti=new ToDoItem();
					this.toItem(dr,ti);
					this.add(ti);
				}
			}		
			DefaultConfigTransform trans=new DefaultConfigTransform();
			trans.save("data.xml",this);
		}
		private void toItem(DataRow dr,ToDoItem item)
		{
			int i=dr[0] is DBNull?0:(int)dr[0];
			// Empty, zero or less keeps the fresh Id from the constructor, so new rows get a new key.
			if(i>0)
			item.Id=i;
			item.Remark=(string)dr[1];
			item.Project=(string)dr[2];
			item.Catalog=(string)dr[3];
			item.Status=(string)dr[4];
			item.OverTime=(DateTime)dr[5];
			item.SpendHours=dr[6] is DBNull?(byte)0:(byte)dr[6];
		}
		public DataTable getData(ToDoItem[] items)
		{
			DataTable dt=tbl.Clone();
			for(int i=0;i<items.Length;i++){
				DataRow dr=dt.NewRow();
				this.toRow(items[i],dr);
				dt.Rows.Add(dr);
			}			
			dt.AcceptChanges();
			return dt;
		}
		
		[XmlArray(ElementName="List"),XmlArrayItem(ElementName="Item",Type=typeof(ToDoItem))]
		public ToDoItem[] Items
		{
			get{
				ToDoItem[] arr=new ToDoItem[_ht.Count];
				int index=0;
				// The array follows Hashtable enumeration order, not insertion or Id order.
				foreach(ToDoItem t in _ht.Values){
					arr[index++]=t;
				}
				return arr;
			}
			set{
				for(int i=0;i<value.Length;i++){
					this.add(value[i]);
				}
			}
		}
		public ToDoList(ToDoItem[] ps):this()
		{
			for(int i=0;i<ps.Length;i++){
				// Hashtable.Add throws on a duplicate Id, while add replaces the stored item.
				_ht.Add(ps[i].Id,ps[i]);
			}
		}
		public int Count{
			get{
				return _ht.Count;
			}
		}
		public ToDoItem this[int key]{
			get{
				return _ht[key] as ToDoItem;
			}
		}

		public void add(ToDoItem param){
			// An Id already present is overwritten, so the last item added with that Id wins.
			if(_ht.Contains(param.Id))
			{
				_ht[param.Id]=param;
			}
			else
			{
				_ht.Add(param.Id,param);
			}
		}
		public void remove(ToDoItem param)
		{
			// A null item is ignored, and Hashtable.Remove does nothing for an Id that isn't
			// stored.
			if(param!=null)
				_ht.Remove(param.Id);
		}

		private DataTable tbl;
		
	}
}
