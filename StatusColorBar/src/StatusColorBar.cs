/*
 * A Windows Forms control that draws a bordered horizontal bar spanning the integer range Minimum
 * to Maximum and fills coloured segments over it. SetAreaValue queues segments in m_Values, and
 * the Paint handler maps each value to an equal share of the inner width to draw them. GetValueAt
 * does the reverse mapping, turning a horizontal pixel position into a value. Changing Maximum or
 * Minimum empties the segment list and repaints. Adding a segment does not repaint on its own.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace StatusColorBar
{
  
	public class StatusColorBar : System.Windows.Forms.UserControl
	{
		private const int BORDER_WIDTH = 1;
		private System.Drawing.Color m_BorderColor;
		private System.Drawing.Color m_SplitLineColor;
		private int m_Maximum;
		private int m_Minimum;
		/// <summary>
		/// Holds ColorBarFillValue entries in the order they were added. Paint draws them in that
		/// order, so a later segment covers an earlier one where they overlap.
		/// </summary>
		private System.Collections.ArrayList m_Values;
		/// <summary>
		/// 狀態顯示區域內設定需要填色時使用此結構的結構變數
		/// </summary>
		public class ColorBarFillValue
		{
			private int m_StartValue;
			private int m_EndValue;
			private Brush m_FillBrush;
			private bool m_UseSplitLine;
			/// <summary>
			/// 初始化一個 ColorBarFillValue 型態的執行個體
			/// </summary>
			/// <param name="startValue">區塊填色時的啟始值</param>
			/// <param name="endValue">區塊填色時的結束值</param>
			/// <param name="fillBrush">區塊填色時所使用的畫筆</param>
			/// <param name="useSplitLine">是否需要使用分隔線</param>
			public ColorBarFillValue(int startValue,int endValue,Brush fillBrush,bool useSplitLine)
			{
				m_StartValue= startValue;
				m_EndValue= endValue;
				m_FillBrush= fillBrush;
				m_UseSplitLine= useSplitLine;
			}
			/// <summary>
			/// 區塊填色時的啟始值
			/// </summary>
			public int StartValue
			{
				get
				{
					return this.m_StartValue;
				}
				set
				{
					this.m_StartValue= value;
				}
			}
			/// <summary>
			/// 區塊填色時的結束值
			/// </summary>
			public int EndValue
			{
				get
				{
					return this.m_EndValue;
				}
				set
				{
					this.m_EndValue= value;
				}
			}
			/// <summary>
			/// 區塊填色時所使用的畫筆
			/// </summary>
			public Brush FillBrush
			{
				get
				{
					return this.m_FillBrush;
				}
				set
				{
					this.m_FillBrush= value;
				}
			}
			/// <summary>
			/// 是否需要使用分隔線
			/// </summary>
			public bool UseSplitLine
			{
				get
				{
					return this.m_UseSplitLine;
				}
				set
				{
					this.m_UseSplitLine= value;
				}
			}
		}
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		public StatusColorBar()
		{
			// 此為 Windows.Forms 設計工具支援所必須的呼叫.
			InitializeComponent();
			// These starting values match the DefaultValue attributes on the properties below.
			m_BorderColor= Color.Black;
			m_SplitLineColor= Color.Black;
			m_Maximum= 100;
			m_Minimum= 0;
			m_Values= new ArrayList();
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 元件設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器
		/// 修改這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			// 
			// StatusColorBar
			// 
			this.Name = "StatusColorBar";
			this.Size = new System.Drawing.Size(160, 40);
			this.Resize += new System.EventHandler(this.StatusColorBar_Resize);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.StatusColorBar_Paint);

		}
		#endregion
		#region "自行增加的屬性及方法"
		/// <summary>
		/// 設定或取得邊界顏色
		/// </summary>
		[Category("外觀"),
		Description("設定或取得邊界顏色"),
		DefaultValue(typeof(Color),"Black")]
		public Color BorderColor
		{
			get
			{
				return m_BorderColor;
			}
			set
			{
				this.m_BorderColor= value;
			}
		}
		/// <summary>
		/// 設定或取得狀態顯示需要分隔線時,分隔線的顏色
		/// </summary>
		[Category("外觀"),
		Description("設定或取得狀態顯示需要分隔線時,分隔線的顏色"),
		DefaultValue(typeof(Color),"Black")]
		public Color SplitLineColor
		{
			get
			{
				return m_SplitLineColor;
			}
			set
			{
				this.m_SplitLineColor= value;
			}
		}
		/// <summary>
		/// StatusColorBar 上橫向顯示區域最大值
		/// </summary>
		[Category("行為"),
		Description("StatusColorBar 上橫向顯示區域最大值"),
		DefaultValue(100)]
		public int Maximum
		{
			get
			{
				return m_Maximum;
			}
			set
			{
				// Keeps Minimum no greater than Maximum by lowering Minimum. The stored segments
				// are cleared because they may now lie outside the range.
				if( value < m_Minimum)
				{
					m_Minimum=value;
				}
				m_Maximum= value;
				m_Values.Clear();
				this.Invalidate();
			}
		}
		/// <summary>
		/// StatusColorBar 上橫向顯示區域最小值
		/// </summary>
		[Category("行為"),
		Description("StatusColorBar 上橫向顯示區域最小值"),
		DefaultValue(0)]
		public int Minimum
		{
			get
			{
				return m_Minimum;
			}
			set
			{
				// This mirrors the Maximum setter: it raises Maximum so the range never inverts,
				// then clears the segments.
				if(value > m_Maximum)
				{
					m_Maximum= value;
				}
				m_Minimum= value;
				m_Values.Clear();
				this.Invalidate();
			}
		}
		/// <summary>
		/// 依照滑鼠在StatusColorBar 所在的水準位置,比對出所在水準位置對應到的數值
		/// </summary>
		/// <param name="PosX">滑鼠在StatusColorBar 中所在的水準位置</param>

		public int GetValueAt(int PosX)
		{
			// The inner width leaves out the 1-pixel border on each side, matching the area that
			// Paint fills.
			float w= this.Width - 2;
			//此範圍值內可含有的數值
			float value_range= this.m_Maximum - this.m_Minimum+1;
			//每一個數值所含有的原件水準位置佔有位置
			float pos_range= value_range / w;

			//回應的數值
			int res= m_Minimum + (int)((PosX-1) * pos_range);
			//當數值超過最大值或小於最小值時強制函式回應存在範圍內的最大值或最小值
			if(res > m_Maximum)
			{
				res= m_Maximum;
			}
			if(res < m_Minimum)
			{
				res= m_Minimum;
			}
			return res;
		}
	
		/// <summary>
		/// 依照傳入的參數設定StatusColorBar 要填色區塊及該顏色區塊顏色
		/// </summary>
		/// <param name="startValue">區塊填色時的啟始值</param>
		/// <param name="endValue">區塊填色時的結束值</param>
		/// <param name="fillBrush">區塊填色時所使用的畫筆</param>
		/// <param name="bUseSplitLine">是否需要使用分隔線</param>
		public void SetAreaValue(int startValue,int endValue ,Brush fillBrush,bool bUseSplitLine)
		{
			// Both ends must lie within the current range inclusive. The new segment is only
			// stored, so the caller must invalidate the control to see it.
			if(startValue > m_Maximum || startValue< m_Minimum)
			{
				throw new ArgumentOutOfRangeException("startValue");
			}
			else if(endValue > m_Maximum || endValue< m_Minimum)
			{
				throw new ArgumentOutOfRangeException("endValue");
			}
			else
			{
				ColorBarFillValue tmpValue= new ColorBarFillValue(startValue,endValue,fillBrush,bUseSplitLine);
				m_Values.Add(tmpValue);
			}
		}
		/// <summary>
		/// 清除 StatusColorBar 已設定的填色區塊
		/// </summary>
		public void ClearAreaValues()
		{
			// The Invalidate call redraws the bar without the cleared segments.
			this.m_Values.Clear();
			this.Invalidate();
		}
	
		#endregion

		#region "事件處理函式"
		private void StatusColorBar_Resize(object sender, System.EventArgs e)
		{
			// All positions are computed from Width and Height at paint time, so repainting is
			// enough to rescale the bar.
			this.Invalidate();
		}

		private void StatusColorBar_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			//邊界線要使用的畫筆
			Pen brdPen= new Pen(new SolidBrush(this.m_BorderColor),BORDER_WIDTH);	//邊界畫筆
			Graphics gp= e.Graphics;
			// Subtracting the pen width keeps the right and bottom border lines inside the client
			// area.
			gp.DrawRectangle(brdPen,0,0,this.Width-brdPen.Width,this.Height-brdPen.Width);
			//計算出填色區域大小
			float w= this.Width- 2 * brdPen.Width;
			float h= this.Height- 2 * brdPen.Width;
			float value_range= this.m_Maximum - this.m_Minimum+1;
			if(value_range == 0 )
			{
				value_range=1;
			}
			//每一個數值所含有的原件水準位置佔有位置
			float pos_range= w / value_range;

			//接下來要再繪製顯示區域上填色(包括規格區域及主要的狀態顯示填色
			for(int i=0; i<= m_Values.Count-1 ; i++)
			{
				ColorBarFillValue tmpValue= (ColorBarFillValue) m_Values[i];
				// The segment starts at its value's cell, offset past the left border. A segment
				// of 10..19 starts at 10*1.564+1 ≈ 16.64.
				float fill_x= (tmpValue.StartValue - this.m_Minimum)*pos_range + brdPen.Width;
				float fill_y= brdPen.Width;
				// The +1 makes EndValue's own cell part of the segment. For 10..19 that covers 10
				// cells, about 15.64 pixels.
				float fill_w= ((tmpValue.EndValue-tmpValue.StartValue)+1)* pos_range;
				float fill_h= h;
				gp.FillRectangle(tmpValue.FillBrush,fill_x,fill_y,fill_w,fill_h);
				if(tmpValue.UseSplitLine)
				{
					//把左邊界畫出來分隔線
					Pen spLine= new Pen(this.m_SplitLineColor,1);
					spLine.DashStyle= System.Drawing.Drawing2D.DashStyle.Dot;
					// A dotted line is drawn at the segment's left edge, from the top of the fill
					// area down to y equal to the fill height.
					gp.DrawLine(spLine,fill_x,fill_y,fill_x,fill_h);
				}
			}
		}
		#endregion
	}
}
