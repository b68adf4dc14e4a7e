/*
 * Draws gradient-backed text, outlined rectangles, lines and labelled pie charts onto a caller's
 * Graphics. DrawPies converts values to angles with ValuesHandle's total and draws each slice
 * through DrawPie, which places a label box near the slice's middle and writes it through
 * DrawText. The font and string format belong to the Painter and are released by Dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TimeMgr.UIC
{

	/// <summary>
	/// Summary description for Painter.
	/// </summary>
	public class Painter:IDisposable
	{
		private Font _font;
		private StringFormat _format;
		
		private void init()
		{
			_format = new StringFormat();
			_format.FormatFlags = StringFormatFlags.NoWrap;
			_format.LineAlignment = StringAlignment.Center;
			_format.Trimming =StringTrimming.EllipsisCharacter;
		}
		public Painter()
		{
            _font = new Font("宋体", 9);
			init();
		}
		/// <summary>
		/// This Painter takes over the given font: Dispose and setFont both dispose it.
		/// </summary>
		public Painter(Font font)
		{
			_font=font;
			_format = new StringFormat();
			_format.FormatFlags = StringFormatFlags.NoWrap;
			_format.LineAlignment = StringAlignment.Center;
			_format.Trimming =StringTrimming.EllipsisCharacter;
		}

		#region IDisposable 成员

		public void Dispose()
		{
			_font.Dispose();
			_format.Dispose();
		}

		#endregion

		public void setFont(string Name,float size)
		{
			_font.Dispose();
			_font= new Font(Name,size);
		}

		public void DrawText(Graphics g,string text,Color textColor, BrushDef brushDef,bool needBack)
		{
			g.TextRenderingHint=System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			
			if(needBack)
			{
				LinearGradientMode mode;

				// Letters other than H, V and B give a forward diagonal gradient.
				if(brushDef.mode=='H')
					mode=LinearGradientMode.Horizontal;
				else if(brushDef.mode=='V')
					mode=LinearGradientMode.Vertical;
				else if(brushDef.mode=='B')
					mode=LinearGradientMode.BackwardDiagonal;
				else
					mode=LinearGradientMode.ForwardDiagonal;

				//填充区域
				LinearGradientBrush lgb= new LinearGradientBrush(brushDef.bound,brushDef.fromColor,brushDef.toColor,mode);
				g.FillRectangle(lgb,brushDef.bound);
				lgb.Dispose();
			}

			//最后写文本
			SolidBrush sb = new SolidBrush(textColor);
			// Text goes in the same rectangle, vertically centred, on one line, cut with an
			// ellipsis when too long.
			if(text!=string.Empty)
				g.DrawString(text, _font,sb, brushDef.bound,_format);
			sb.Dispose();

		}
		private Pen makePen(Color lineColor, int width,char mode)
		{
			SolidBrush sb = new SolidBrush(lineColor);
			Pen pen = new Pen(sb,width);

			// Only D or d dashes the line; any other letter draws solid.
			if(mode=='D' ||mode=='d')			
				pen.DashStyle=System.Drawing.Drawing2D.DashStyle.Dash;
			else
				pen.DashStyle=System.Drawing.Drawing2D.DashStyle.Solid;
			sb.Dispose();

			return pen;
		}
		public void DrawRectangle(Graphics g,Rectangle rect, Color lineColor, int width,char mode)
		{
			Pen pen=makePen(lineColor,width,mode);
			g.DrawRectangle(pen,rect);

			pen.Dispose();
		}
		public void DrawRectangle(Graphics g,RectangleF rect, Color lineColor, int width,char mode)
		{
			using(Pen pen=makePen(lineColor,width,mode))
			{
				Rectangle r = new Rectangle((int)rect.X,(int)rect.Y,(int)rect.Width,(int)rect.Height);
				g.DrawRectangle(pen,r);
			}		
		}
		public void DrawLine(Graphics g, PointF p1, PointF p2, Color lineColor, int width,char mode)
		{
			Pen pen=makePen(lineColor,width,mode);
			g.DrawLine(pen,p1,p2);
			pen.Dispose();
		}
		public void DrawPie(Graphics g,Rectangle rect, float sa,float wa,Color fillColor,
			string text,Color textColor,bool needBack)
		{
			SolidBrush sb = new SolidBrush(fillColor);
			// Angles are negated so positive values turn counter-clockwise, as GDI+ measures them
			// clockwise.
			g.FillPie(sb,rect,sa*-1,wa*-1);
			
			float xTxt = rect.Left+rect.Width/2;
			float yTxt = rect.Top+rect.Height/2;
			
			//按照饼图中线位置确定圆环中标志的位置
			float r = rect.Width/2;
			double da = sa+wa/2;
			
			double cosX = Math.Cos(da*Math.PI/180);
			double sinY = Math.Sin(da*Math.PI/180);

			//这里的算法不严密,只是粗略的计算
			float Xoffset =(float) (r/3*cosX) - Math.Abs((float)(cosX<0 ? r*2/3*cosX :0) );
			// Subtracted below, since screen y grows downward: at 90 degrees the box rises by
			// r*3/7.
			float Yoffset =(float) (r*3/7*sinY);
		
			sb.Dispose();
			if(text.Length<1)return;

			BrushDef bdf =new BrushDef(new RectangleF(xTxt+Xoffset,yTxt-Yoffset,r,20),
							Color.White,
							Color.Bisque,
							'V');	

			DrawText(g,text,textColor,bdf,needBack);

		}
		public void DrawPies(Graphics g,Rectangle rect,float[] vals, string[] tags)
		{
			ValuesHandle vh = new ValuesHandle(vals);
			float startValue =0;
					
			for(int i=0;i<vals.Length;i++)
			{
				// With vals {1,3} the total is 4: slice 0 spans 0 to 90 degrees, slice 1 starts at
				// 90 and sweeps 270.
				float startAngle = startValue/vh.Total *360;
				float sweepAngle = vals[i]/vh.Total *360;
				int iValue = (int)(vals[i]*100);
				int iPercent = (int)(vals[i]/vh.Total *100);
				float fValue = System.Convert.ToSingle(iValue)/100;
				// The value is cut to two decimals and the percent truncated: tag A, value 2.345
				// of total 10 gives A(2.34[23%]). tags needs an entry for each value.
				string txt =tags[i]+"("+fValue.ToString()+"["+iPercent.ToString()+"%])";
				DrawPie(g,rect,startAngle,sweepAngle,Const.Colors[i%Const.MaxColorNum],txt,Color.Black,false);			
				startValue +=vals[i];
			}
		}
	}
}
