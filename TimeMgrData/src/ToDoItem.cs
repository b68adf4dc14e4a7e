using System;
using System.Xml.Serialization;
namespace TimeMgr.Data
{
	/// <summary>
	/// 待办事项记录
	/// </summary>
	[Serializable]
	[XmlRoot("ToDo")]
	public class ToDoItem
	{
		private int _id;//取自序列中的某个号码，备用
		private string _project;//项目名称
		private string _catalog;//符合分类名称
		private string _remark;//事项
		private DateTime _overTime;//期限
		private byte _hours;//花费的时间，以小时计
		private string _status;//完成状态
		public static int MaxID=0;
		public ToDoItem()
		{
			init();
		}
		private void init()
		{
			_status=MasterCode.INSTANCE["Status"].getParameter("New").Name;
			_overTime=DateTime.Now + new TimeSpan(1,0,0,0);//first,set as one day
			_hours=0;
			_id=++ToDoItem.MaxID;
			_catalog="重要";
		}
		public int Id{
			get{
				return _id;
			}
			set{
				// Raising MaxID keeps later Ids above loaded ones: if Id 7 is assigned while MaxID
				// is 3, the next new item gets 8.
				if(ToDoItem.MaxID < value){
					ToDoItem.MaxID=value;
				}
				_id=value;
			}
		}
		public byte SpendHours{
			get{
				return _hours;
			}
			set{
				_hours=value;
			}
		}
		public string Remark{
			get{
				return _remark;
			}
			set{
				_remark=value;
			}
		}
		public string Project{
			get{
				return _project==null?"":_project;
			}
			set{
				_project=value;
			}
		}
		public string Catalog{
			get{
				return _catalog;
			}
			set{
				_catalog=value;
			}
		}
		public string Status{
			get{
				return _status;
			}
			set{
				_status=value;
			}
		}
		public DateTime OverTime{
			get{
				return _overTime;
			}
			set{
				_overTime=value;
				// Only a past deadline changes Status; a future one leaves the current status as
				// it is.
				if(DateTime.Now>_overTime)
					Status=MasterCode.INSTANCE["Status"].getParameter("OverTime").Name;
			}
		}
		public ToDoItem(string remark):this()
		{
			_remark=remark;
		}
		public ToDoItem(string remark,DateTime dt):this()
		{
			_remark=remark;
			// This sets the field directly, so the overdue check in the OverTime setter does not
			// run.
			_overTime=dt;
			_catalog="紧急";
		}
		public override string ToString()
		{
			// Items whose status is the Planed name are shown with a (P)/ prefix.
			string s=_status==MasterCode.INSTANCE["Status"].getParameter("Planed").Name?"(P)/":"";
			return s + _remark;
		}
	}
}
