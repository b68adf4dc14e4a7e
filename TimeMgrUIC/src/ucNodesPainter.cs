/*
 * Draws each row of a DataView as a card on a scrollable grid and lets the user select one by
 * clicking it. Layout, painting and hit-testing share a Hashtable that maps each card's RectangleF
 * to its row. makeRectangleMap rebuilds it when rows are assigned or the control is resized, the
 * Paint handler walks it to draw the cards, and MouseUp searches it to change the selected row and
 * repaint. init must run first, because it creates the child label, painter and map.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using TimeMgr.Data;

namespace TimeMgr.UIC
{
    /// <summary>
    /// Signature of the Notify event; handlers receive one parameter bundle.
    /// </summary>
    public delegate void execute(DORTATOR.Utility.ParametersHelper ps);

    /// <summary>
    /// Editing state passed to enableButtons; stored as a single byte.
    /// </summary>
    public enum DataSourceStatus : byte
    {
        Browse = 0x00,
        Update = 0x01,
        Add=0x02,
    };

    /// <summary>
    /// Contract for a component that is fed either a whole view or a single row, and that adjusts
    /// its buttons to the editing state.
    /// </summary>
    public interface IPart
    {
        event execute Notify;
        void setDataSource(DataView aDataSource);
        void setDataSource(DataRowView aDataSource);
        void enableButtons(DataSourceStatus status);
    }

    public interface IPartsMgr
    {
        DataTable DataSource { get; set; }
        DataSourceStatus Status { set; }
    }

    public partial class ucNodesPainter : System.Windows.Forms.UserControl, IPart
    {
        int _top = 0;
        int _leftSpace = 0;
        int _rightSpace = 0;
        int _verticalSpace = 0;
        int _horizontalSpace = 0;
        int _ctlHeight=0;
        int _ctlWidth = 0;
        /// <summary>
        /// Layout cursor used only while makeRectangleMap runs; the selection is held in _curRow,
        /// not here.
        /// </summary>
        int _curNodeIndex = 0;
        int _horizontalNum = 0;

        DataView _dataSource;
        DataRowView _curRow;
        Painter _painter;
        /// <summary>
        /// Keys are card rectangles in unscrolled coordinates; values are the DataRowView drawn in
        /// them.
        /// </summary>
        IDictionary _map;
        RectangleF _curRect;

        public event execute Notify;

        public void init()
        {
            InitializeComponent();
            // Double buffering with all painting in WM_PAINT avoids flicker, and ResizeRedraw
            // repaints the whole control on every resize.
            SetStyle(ControlStyles.DoubleBuffer
               | ControlStyles.UserPaint
               | ControlStyles.ResizeRedraw
               | ControlStyles.AllPaintingInWmPaint, true);
            // The designer code never creates the container, so one is made here.
            if (components == null)
                this.components = new System.ComponentModel.Container()	;
            _horizontalNum = HorizontalNum;
            // Replaces the grey background set by InitializeComponent.
            this.BackColor = Color.Azure;

            this.AutoScroll = true;
            _painter = new Painter();
            _map = new Hashtable();
            Dock = DockStyle.Fill;
        }

        #region Properties

        /// <summary>
        /// Setting rows selects the first one and lays out their cards. An empty or null view clears
        /// the selection and does not trigger a repaint.
        /// </summary>
        public DataView DataSource { set { _dataSource = value; if (value != null && value.Count > 0) { _curRow = _dataSource[0]; makeRectangleMap(); } else _curRow = null; } get { return _dataSource; } }
        public DataRowView CurRowView { get { return _curRow; } }
        public RectangleF CurRect { get { return _curRect; } }
        public int NodeHeight { set { _ctlHeight = value; } get { return _ctlHeight; } }
        public int NodeWidth { set { _ctlWidth = value; } get { return _ctlWidth; } }
        public int RowIndex { get { return (_curNodeIndex / _horizontalNum); } }
        public int ColIndex { get { return _curNodeIndex % _horizontalNum; } }
        public int HorizontalNum
        {
            get
            {
                // Adding one gap to the usable width allows for the last card having no gap after
                // it. Example: Width 304, no margins, width 100, gap 10 gives (304+10)/110 = 2
                // cards per row.
                int num = (Width - _leftSpace - _rightSpace + _horizontalSpace) / (_ctlWidth + _horizontalSpace);
                if (num < 1)
                    num = 1;
                return num;
            }
        }
        /// <summary>
        /// With 3 per row and _curNodeIndex 4, this is row 1 and column 1, so the top is one card
        /// height plus one vertical gap below _top.
        /// </summary>
        public int NodeTop { get { return _top + RowIndex * (_ctlHeight + _verticalSpace); } }
        public int NodeLeft { get { return _leftSpace + ColIndex * (_ctlWidth + _horizontalSpace); } }
        #endregion

        public void makeRectangleMap()
        {
            if (_dataSource == null || _dataSource.Count < 1)
                return;
            SuspendLayout();

            _curNodeIndex = 0;
            _horizontalNum = HorizontalNum;
            _map.Clear();

            RectangleF rect;
            // NodeLeft and NodeTop read _curNodeIndex, so the index must advance after each
            // rectangle is added.
            foreach (DataRowView row in _dataSource)
            {
                rect = new RectangleF(new PointF(NodeLeft, NodeTop), new SizeF(NodeWidth, NodeHeight));
                _map.Add(rect, row);
                _curNodeIndex++;
                // Keeps the label one card height below the last card, so it extends the
                // AutoScroll area past the final row.
                this.lblTag.Top = (int)(rect.Bottom + rect.Height);
            }
            ResumeLayout(false);
            Invalidate();
        }
        private void NodeList_SizeChanged(object sender, EventArgs e)
        {
            makeRectangleMap();
        }

        private DataRowView getRowViewByLocation(int x, int y)
        {
            // Linear scan in hash order; the first rectangle containing the point wins, and a miss
            // returns null.
            foreach (RectangleF rect in _map.Keys)
                if (rect.Contains(x, y))
                    return _map[rect] as DataRowView;
            return null;
        
        }

        private void paintEmergentIcon(Graphics g, Rectangle rect, Color c)
        {
            _painter.DrawPie(g, rect, 0, 360, c, "", Color.White, true);
        }

        private void paintStatus(Graphics g, PointF p1, PointF p2, bool finished)
        {
            Color c = (finished) ? Color.BlueViolet : Color.Red;
            _painter.DrawLine(g, p1, p2, c, 2, ((finished) ? 'S' : 'D'));
        }

        protected virtual void paintNode(object sender, PaintEventArgs e)
        {
            // Cards are laid out unscrolled; AutoScrollPosition is negative once scrolled.
            e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
            foreach (RectangleF key in _map.Keys)
            {
                DataRowView row = _map[key] as DataRowView;
                // The selected card gets a 3-pixel border, and _curRect is only updated here, so
                // CurRect reflects the last paint.
                if (row.Equals(_curRow))
                {
                    _painter.DrawRectangle(e.Graphics, key, Color.CadetBlue, 3, 'S');
                    _curRect = key;
                }
                else
                    _painter.DrawRectangle(e.Graphics, key, Color.CadetBlue, 1, 'D');

                RectangleF rect = new RectangleF(key.Left + 2, key.Top + 20, key.Width - 6, key.Height - 25);
                // The unboxing cast needs the lookup to return a Color for every Status value, or
                // painting this card throws.
                Color bc = (Color)MasterCode.INSTANCE["StatusColor"][row["Status"].ToString()];
                BrushDef cb = new BrushDef(rect, Color.White, bc, 'V');
                _painter.DrawText(e.Graphics, row["Remark"].ToString(), Color.Black, cb, true);

                // The title starts 20 pixels in to clear the corner icon; a card 120 high gets a
                // 20-pixel icon.
                rect = new RectangleF(key.Left + 20, key.Top + 3, key.Width - 26, 18);
                cb = new BrushDef(rect, Color.White, bc, 'H');
                _painter.DrawText(e.Graphics, row["Project"].ToString(), Color.Black, cb, false);

                string overTime = row["OverTime"].ToString();
                // The overtime text is drawn in the top-right corner only when it is longer than
                // five characters.
                if (overTime.Length > 5)
                {
                    rect = new RectangleF(key.Right - 110, key.Top + 2, 106, 18);
                    cb = new BrushDef(rect, Color.White, Color.Azure, 'H');
                    _painter.DrawText(e.Graphics, overTime, Color.Black, cb, false);
                }
                bc = (Color)MasterCode.INSTANCE["Catalog"][row["Catalog"].ToString()];
                paintEmergentIcon(e.Graphics, new Rectangle((int)key.Left + 1, (int)key.Top + 1, (int)key.Height / 6, (int)key.Height / 6), bc);
                string status = row["Status"].ToString();
                if (status.Equals("Finished") || status.Equals("OverTime"))
                    paintStatus(e.Graphics, new PointF(key.Left + 5, key.Bottom - 19), new PointF(key.Right - 5, key.Bottom - 19), status.Equals("Finished"));
            }

        }
        private void NodesPainter_Paint(object sender, PaintEventArgs e)
        {
            // Assigning an empty view does not clear _map, so this check keeps the old cards from
            // being drawn.
            if (_dataSource == null || _dataSource.Count < 1)
                return;
            paintNode(sender, e);
        }

        private void NodesPainter_MouseUp(object sender, MouseEventArgs e)
        {
            // Subtracting the negative scroll offset turns client coordinates into layout
            // coordinates: scrolled down by 50, a click at y 10 tests y 60. A click outside every
            // card keeps the current selection.
            DataRowView row = getRowViewByLocation(e.X - AutoScrollPosition.X, e.Y - AutoScrollPosition.Y);
            if (row != null)
            {
                _curRow = row;
                Invalidate();
            }
        }


        #region IPart 成员
        public void setDataSource(DataView aDataSource)
        {
            // Goes through the property so that the first row is selected and the cards are laid
            // out again.
            DataSource = aDataSource;
        }

        void IPart.setDataSource(DataRowView aDataSource)
        {
        }

        #endregion

        #region IPart 成员

        public void enableButtons(DataSourceStatus status)
        {
        }

        #endregion
    }
}
