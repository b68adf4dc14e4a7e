/*
 * Builds a 20-row in-memory table with Code and Remark columns, wraps it in a DataView, and
 * connects the form's navigation, list and input panels to it. Each navigation notification
 * carries an ActionName that picks one of several steps: filtering, adding a placeholder row,
 * changing the edit status, or moving the form's CurrencyManager over the view. A list
 * notification passes the chosen DataRowView to the input panel. An input notification puts the
 * status back to Browse. Setting Status pushes the value to the input and navigation panels so
 * their buttons follow it.
 */
using System.Collections.Generic;
using System.Data;
using TimeMgr.UIC;
using System.Windows.Forms;
using DORTATOR.Utility;

namespace MVCDemo
{
    public class FormMgr: IPartsMgr
    {
        private frmMain _frm;
        private DataView _dv;
        private DataSourceStatus _status;
        private DataTable _data = new DataTable();

        public FormMgr(frmMain frm)
        {
            _frm = frm;
            // makeData has to run before the wiring below, because it creates _dv, the view the
            // list panel is given.
            makeData();

            _frm.navidation.Notify += new execute(navidation_Notify);
            _frm.output.setDataSource(_dv);
            _frm.output.Notify += new execute(output_Notify);
            _frm.input.Notify += new execute(input_Notify);
        }
        /// <summary>
        /// 产生测试用的数据
        /// </summary>
        private void makeData()
        {
            DataColumn[] cs = new DataColumn[]
            { 
                new DataColumn("Code",typeof(string)),
                new DataColumn("Remark",typeof(string))
            };
            _data.Columns.AddRange(cs);
            for (int i = 0; i < 20; i++)
            {
                DataRow row = _data.NewRow();
                // "D3" pads to three digits, so i = 7 gives "007". The codes run 000 to 019 and
                // sort as text in numeric order.
                row["Code"] = i.ToString("D3");
                row["Remark"] = "Remark(" + i +")";
                _data.Rows.Add(row);
            }
            // Marks the seed rows as Unchanged, so rows added later are the only ones in the Added
            // state.
            _data.AcceptChanges();
            _dv = new DataView(_data);
        }
        private void makeRow()
        {
            DataRow row = _data.NewRow();
            // "???" is the key that gotoNewRecord searches for after a row is added.
            row[0] = "???";
            row[1] = "XXXXX";
            _data.Rows.Add(row);
        }
        /// <summary>
        /// 显示部件响应处理
        /// </summary>
        /// <param name="ps"></param>
        private void output_Notify(ParametersHelper ps)
        {
            _frm.input.setDataSource(ps["DataSource"] as DataRowView);
        }
        /// <summary>
        /// 进行过滤
        /// </summary>
        /// <param name="filter"></param>
        private void FilterView(string filter)
        {
            _dv.RowFilter = filter;
        }
        /// <summary>
        /// 获取View的MGR
        /// </summary>
        public CurrencyManager ViewMgr
        {
            get
            {
                // The form's BindingContext keyed on _dv gives the manager whose Position the
                // navigation actions move.
                return _frm.BindingContext[_dv] as CurrencyManager;
            }
            
        }
        /// <summary>
        /// 进行跳转以使对应的记录显示为
        /// </summary>
        public void gotoNewRecord()
        {
            // The filter is cleared so the new row cannot be hidden. The view is then sorted on
            // Code because DataView.Find searches the sort key.
            _dv.RowFilter = "";
            _dv.Sort = "Code";
            ViewMgr.Position = _dv.Find("???");
        }
        private void AddNew()
        {
            makeRow();
            gotoNewRecord();
        }
        private void navidation_Notify(ParametersHelper ps)
        {
            // Action names not listed here do nothing.
            switch (ps["ActionName"].ToString())
            {
                case "Find":
                    FilterView(ps["Condition"].ToString());
                    break;
                case "AddNew":
                    AddNew();
                    // The status is set after the row is added and selected, so the panels switch
                    // their buttons with the new record already current.
                    Status =  DataSourceStatus.Add;
                    break;
                case "Update":
                    Status = DataSourceStatus.Update;
                    break;
                case "GoFirst":
                    ViewMgr.Position = 0;
                    break;
                case "GoLast":
                    // With the 20 seed rows, Count - 1 is 19, the last index.
                    ViewMgr.Position = _dv.Count - 1;
                    break;
                case "GoPrv":
                    // These bounds checks keep stepping inside 0 to Count - 1, so the position is
                    // never moved past either end.
                    if (ViewMgr.Position > 0)
                    {
                        ViewMgr.Position--;
                    }
                    break;
                case "GoNext":
                    if (ViewMgr.Position < _dv.Count-1)
                    {
                        ViewMgr.Position++;
                    }
                    break;
            }
        }

        public DataTable DataSource
        {
            get
            {
                return _data;
            }
            set
            {
                // The list panel gets a view of the new table, as the constructor gives it the first.
                _data = value;
                _dv = new DataView(_data);
                _frm.output.setDataSource(_dv);
            }
        }

        public DataSourceStatus Status
        {
            set
            {
                _status = value;
                _frm.input.enableButtons(_status);
                _frm.navidation.enableButtons(_status);
            }
        }
        /// <summary>
        /// 输入部分的响应处理
        /// </summary>
        /// <param name="ps"></param>
        private void input_Notify(ParametersHelper ps)
        {
            // Any input notification, whatever it carries, returns the status to Browse.
            Status = DataSourceStatus.Browse;
        }
    }
}
