/*
 * Holds drawing constants: BrushDef bundles the rectangle, gradient colours and mode letter that
 * Painter.DrawText fills and writes into, and Const gives the pie slice palette.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TimeMgr.UIC
{
	/// <summary>
	/// Summary description for BrushDef.
	/// </summary>
	public class BrushDef
	{
		public readonly RectangleF bound;
		public readonly Color fromColor,toColor;
		public readonly char mode;
		
		public BrushDef(RectangleF b,Color f, Color t,char m)
		{
			bound=b;
			fromColor=f;
			toColor=t;
			mode=m;
		}

	}
	
	

	public class Const
	{
		public static Color[] Colors = new Color[]{Color.Aqua ,   
							  Color.Beige  ,  
							  Color.Chartreuse ,
							  Color.DarkSalmon  ,
							  Color.ForestGreen  ,  
							  Color.Firebrick   ,
							  Color.Gold    ,   
							  Color.Honeydew   , 
							  Color.Ivory    ,  
							  Color.Khaki   };
		/// <summary>
		/// Painter.DrawPies picks slice colours by index modulo this, so it must not exceed the
		/// length of Colors (ten).
		/// </summary>
		public static int MaxColorNum =10;
		public static Color ReferenceColor = Color.LightCyan;
		public Const()
		{
		}
	}
}
