/*
 * A WinForms control that paints a price line chart on a black background from a collection of
 * timed price points. OnPaint picks a horizontal slot count X, at least 30, and a vertical price
 * window given by Y and y0, built from the lowest and highest prices plus padding. It then draws
 * grid lines, the price line, price labels and hour ticks. calcX and calcY turn an index and a
 * price into pixels, and calc_scale sets the label step that drawScale and drawScaleText both use.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MelreVan	
{
	public class Chart : System.Windows.Forms.Control
	{
		public Chart()
		{
			bDrawScale = true;
		}
		public int calcX( double i, double X )
		{
			// Spreads X slots across the width, starting 4 pixels in and ending 2 pixels short of
			// the right edge, rounded to a pixel; Width 106, X 30, i 15 gives 4+(100/30*15+0.5) =
			// 54.
			return 4+(int)((Width - 2-4)/X*i+0.5);
		}
		public int calcY( double y, double Y, double y0 )
		{
			// Price y0 lands on the bottom edge (Height) and y0+Y on pixel 0, so higher prices are
			// drawn higher.
			return (int)(Height - Height/Y*(y-y0));
		}
		protected override void OnPaint( PaintEventArgs e )
		{
			// OnPaintBackground is empty, so the background is filled here.
			e.Graphics.FillRectangle( Brushes.Black, 0, 0, Width, Height );
			e.Graphics.DrawRectangle( red_pen, 0, 0, Width-1, Height-1 );

			if( collection == null || collection.Length == 0 )
				return;
			int length = collection.Length, x, x0 = -1, yLast = 0, y;
			double maxRate, minRate, rate;
			
			X = length;
			// Short series keep a 30-slot width and stay on the left part of the chart instead of
			// being stretched.
			if( X<30 ) X= 30;
			
			minRate = double.MaxValue; maxRate = double.MinValue;
			for( int i = 0; i < length; i++ ) // 求出期间高价格与期间低价格
			{
				if( minRate > collection[i].price ) minRate = collection[i].price;
				if( maxRate < collection[i].price ) maxRate = collection[i].price;
			}
			// Padding is 20% of the price range but at least 0.2% of the first price; prices 10.00
			// to 10.10 give 0.02 either way.
			rate = (maxRate-minRate)*0.2;
			if( rate < collection[0].price*0.002 ) rate = collection[0].price*0.002;
			// A padding below 0.2 is swapped for a fixed 0.2, split evenly above and below; the
			// example above ends with y0 = 9.9 and Y = 0.3.
			if( 0.2 > rate ) // 有时候因股价盘整导致开盘价上下限可能会很接近(有时相同)
			{
				this.Y = maxRate-minRate+0.2;
				this.y0 = minRate-0.1;
			}
			else
			{
				this.Y = maxRate-minRate+rate;
				this.y0 = minRate-rate/2;
			}
			if( bDrawScale == true )
				drawScale( e.Graphics );

			for( int i = 0; i < length; i++ )
			{
				x = calcX( i, X );
				// Points that fall on the previous pixel column are skipped, except the last
				// point, so the line still reaches the final value.
				if( x == x0 && i < length - 1 )
					continue;
				y = calcY( collection[i].price, Y, y0 );
				// The first point has no predecessor, so a flat segment is drawn from the left
				// edge to it.
				if( x0 >= 0 )
					e.Graphics.DrawLine( wheat_pen, x0, yLast, x, y );
				else
					e.Graphics.DrawLine( wheat_pen, 0, y, x, y );
				
				x0 = x; yLast = y;
			}
			if( bDrawScale == true )
			{
				drawScaleText( e.Graphics );
				drawTimeScale( e.Graphics );
			}
			// The border is drawn again because the lines may have painted over it.
			e.Graphics.DrawRectangle( red_pen, 0, 0, Width-1, Height-1 );
		}

		public void drawTimeScale( Graphics g )
		{
			int length = collection.Length, x;
			for( int i = 0; i < length; i++ )
			{
				RTDataType data = collection[i];
				DateTime dt = data.dt;
				// Only points that fall exactly on the hour get tick marks on the top and bottom
				// edges.
				if( dt.Minute != 0 )
					continue;
				x = calcX( i, X );
				g.DrawLine( red_pen, x, Height-1, x, Height-3 );
				g.DrawLine( red_pen, x, 0,        x, 2 );
			}
		}

		public void drawScaleText( Graphics g )
		{
			int j;
			double step;
			string format = null;

			// stepMultiple and stepUnit are set by calc_scale inside drawScale, so OnPaint must call
			// drawScale before this method.
			step = stepMultiple*stepUnit;
			// The decimal places follow the step; a step of 0.05 fails the 1-place check and uses
			// "{0:.00}", while whole steps keep the default conversion.
			if( Math.Round( step, 2 ) != step )
				format = "{0:.000}";
			else if( Math.Round( step, 1 ) != step )
				format = "{0:.00}";
			else if( Math.Round( step, 0 ) != step )
				format = "{0:.0}";
			// Walks the same multiples as drawScale, so each label sits on a grid line.
			j = (int)(y0/step);
			while( true )
			{
				double d = j*step;
				if( d < y0 )
				{
					j++;
					continue;
				}
				if( d > y0+Y )
					break;
				int y = calcY( d, Y, y0 );
				string str;
				if( format == null )
					str = ""+d;
				else
					str = String.Format( format, d );
				SizeF	a = g.MeasureString( str, PriceScaleFont );
				// A label is skipped when its text would run past the bottom edge.
				if( y-2+a.Height < base.Height )
					DrawStringClearly( g, str, PriceScaleFont, b_PriceScaleBrush, 2, y-1 );
				
				j++;
			}
		}
		protected static Font PriceScaleFont = new Font( "Arial Narrow", 8 );
		protected static Brush b_PriceScaleBrush = new SolidBrush( Color.Red );

		public bool bDrawScale = true;
		public double Y; // Y轴所代表的股价范围
		public double y0; // 最下端的股价
		public double MaxDivide = 4;
		protected double stepMultiple; // 增幅周期
		protected double stepUnit; // 比例系数
		public void calc_scale()
		{
			int length = collection.Length, j = 0, zj;
			double y, x, a;
			// With MaxDivide 4 this aims for about 20 candidate steps across the range, snapped to
			// 1, 5 or 10 times a power of ten. For example, Y = 2 gives y = 0.1, a = -1,
			// stepMultiple = 1 and stepUnit = 0.1.
			y = Y/(MaxDivide*5); 
			a = Math.Floor(Math.Log(y)/Math.Log(10));
			x = y/Math.Pow(10,a);
			if( x > 5 )
				stepMultiple = 10;
			else if( x > 1 )
				stepMultiple = 5;
			else
				stepMultiple = 1;
			stepUnit = Math.Pow( 10, a);
			j = 0;
			zj = (int)(y0/(stepMultiple*stepUnit));
			while( true )
			{
				double d = zj*stepMultiple*stepUnit;
				if( d < y0 )
				{
					zj++;
					continue;
				}
				if( d > y0+Y )
					break;
				j++;
				zj++;
			}
			// Widens the step so that only about MaxDivide lines remain; 20 lines with MaxDivide 4
			// give ep 5, so a stepMultiple of 1 becomes 5.
			int ep = (int)Math.Ceiling( j/MaxDivide );
			stepMultiple *= ep;
		}
		public void drawScale( Graphics g )
		{
			calc_scale();
			int j = (int)(y0/(stepMultiple*stepUnit));
			while( true )
			{
				double d = j*stepMultiple*stepUnit;
				if( d < y0 )
				{
					j++;
					continue;
				}
				if( d > y0+Y )
					break;
				g.DrawLine( p_PriceScale_Line, 0, calcY( d, Y, y0 ), Width-1, calcY( d, Y, y0 ) );
				j++;
			}
		}

		protected static Pen p_PriceScale_Line = new Pen( Color.Red );
		public RTDataCollection collection;
		protected static Pen wheat_pen = new Pen( Color.Wheat );
		protected double X; // 共有多少时间点，也就是共有多少个数据
		protected static Pen red_pen = new Pen( Color.Red );
		protected override void OnPaintBackground( PaintEventArgs e )
		{
		}

		/// <summary>
		/// Six black offset copies give the text an outline, and brush b draws the final copy on
		/// top so it stays readable over lines.
		/// </summary>
		public static void DrawStringClearly( Graphics g, string str, Font f, Brush b, int x, int y )
		{
			g.DrawString( str, f, Brushes.Black, x+1, y );
			g.DrawString( str, f, Brushes.Black, x+1, y-1 );
			g.DrawString( str, f, Brushes.Black, x, y+1 );
			g.DrawString( str, f, Brushes.Black, x, y-1 );
			g.DrawString( str, f, Brushes.Black, x-1, y+1 );
			g.DrawString( str, f, Brushes.Black, x-1, y );
			g.DrawString( str, f, b, x, y );
		}
	}
}
