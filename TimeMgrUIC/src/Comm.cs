/*
 * Rebinds one property of a Windows Forms control (Text, SelectedValue or Value) to a named field
 * of a data source, as the input panel does for its text boxes.
 */
using System.Windows.Forms;

namespace TimeMgr.UIC
{
	/// <summary>
	/// Summary description for Comm.
	/// </summary>
	public class Comm
	{
		public Comm()
		{
		}
        public static void bindText(Control tb, object dv, string fieldName)
        {
            // Every existing binding is cleared, not only the one for this property, so repeated
            // calls never stack a second binding on the control.
            if (tb.DataBindings.Count > 0)
                tb.DataBindings.Clear();
            tb.DataBindings.Add("Text", dv, fieldName);
        }
        public static void bindSelectedValue(Control pk, object dv, string fieldName)
        {
            if (pk.DataBindings.Count > 0)
                pk.DataBindings.Clear();
            pk.DataBindings.Add("SelectedValue", dv, fieldName);
        }
        public static void bindValue(Control pk, object dv, string fieldName)
        {
            if (pk.DataBindings.Count > 0)
                pk.DataBindings.Clear();
            pk.DataBindings.Add("Value", dv, fieldName);
        }

	}
}
