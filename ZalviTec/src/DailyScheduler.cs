/*
 * User control that edits the scheduled minutes of one day on a bar. dsMap holds one flag per
 * value from 0 to 1440, and the bar paints each run of set flags as a red block under hour ticks.
 * A left drag adds the covered range and a right drag erases it. On mouse-up the pixel range
 * becomes a DailySet, passes through SelectDailySet and then AddSelectDailySet or
 * EraseSelectDailySet, and onMouseSelectedDailySet reports it. Callers can use the same select,
 * add and erase path themselves.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZalviTec
{
	/// <summary>
	/// DailyScheduler UserControl (一天 0:00 - 24:00)
	/// </summary>
	public class DailyScheduler : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Value of 24:00, the last point of the day.
		/// </summary>
		private const int MAX_VALUE = 1440;
		//每一個時間值(分)是否已排程
		private bool[] dsMap;
		private DailySet dsSel;
		/// <summary>
		/// Stops the selected range from being added twice, until a new range is selected or it is
		/// erased.
		/// </summary>
		private bool selAdded;
		/// <summary>
		/// Pixel x of the press and the current x on pnlSet during a drag; both are -1 when no drag
		/// is in progress.
		/// </summary>
		private int px1;
		private int px2;
		/// <summary>
		/// None when no drag is in progress; left means add and right means erase.
		/// </summary>
		private MouseButtons downButton;
		private System.Windows.Forms.Panel pnlSet;
		private MouseSelectedDailySetEventHandler f;
		public event MouseSelectedDailySetEventHandler onMouseSelectedDailySet {
			// Synchronized add and remove lock the instance while f changes.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{
				f += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{
				f -= value;
			}
		}
		private void OnMouseSelectedDailySet(DailySet newDailySet, MouseSelectType type){
			if(f != null)
				f(this, new MouseSelectedDailySetEventArgs(newDailySet, type));
		}
		public DailyScheduler()
		{
			InitializeComponent();
			// The array has one extra slot, so both 0:00 and 24:00 have a flag.
			dsMap = new bool[MAX_VALUE + 1];
			dsSel = null;
			selAdded = false;
			px1 = -1;
			px2 = -1;
			downButton = MouseButtons.None;
		}
		private void InitializeComponent(){
			this.pnlSet = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// pnlSet
			// 
			this.pnlSet.BackColor = System.Drawing.Color.White;
			this.pnlSet.Location = new System.Drawing.Point(1, 16);
			this.pnlSet.Name = "pnlSet";
			this.pnlSet.Size = new System.Drawing.Size(503, 29);
			this.pnlSet.TabIndex = 1;
			this.pnlSet.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlSet_MouseUp);
			this.pnlSet.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSet_Paint);
			this.pnlSet.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlSet_MouseMove);
			this.pnlSet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlSet_MouseDown);
			// 
			// DailyScheduler
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.pnlSet);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "DailyScheduler";
			this.Size = new System.Drawing.Size(505, 46);
			this.ResumeLayout(false);
		}
		/// <summary>
		/// 選擇一組DailySet
		/// </summary>
		public void SelectDailySet(DailySet selDailySet){
			dsSel = selDailySet;
			selAdded = false;
		}
		/// <summary>
		/// 增加被選取的DailySet範圍進入DailySet的集合
		/// </summary>
		public void AddSelectDailySet(){
			if(dsSel == null || selAdded)
				return;
			SetScope(dsSel, true);
			selAdded = true;
		}
		/// <summary>
		/// 將被選取的DailySet範圍從DailySet的集合中扣除
		/// </summary>
		public void EraseSelectDailySet(){
			if(dsSel == null)
				return;
			SetScope(dsSel, false);
			// Resetting selAdded lets the same range be added again.
			selAdded = false;
		}
		/// <summary>
		/// 清除目前DailySet的集合
		/// </summary>
		public void ClearAll(){
			Array.Clear(dsMap, 0, dsMap.Length);
			dsSel = null;
			selAdded = false;
			pnlSet.Invalidate();
		}
		//標記(或取消)Scope之間的每一個時間值，與WeeklyScheduler相同，開始等於結束時不處理
		private void SetScope(DailySet ds, bool scheduled){
			int b = DailySet.ConvertTimeToValue(ds.BeginHour, ds.BeginMinute);
			int e = DailySet.ConvertTimeToValue(ds.EndHour, ds.EndMinute);
			// A range whose begin equals its end marks nothing.
			if(e == b)
				return;
			// Both ends are included and their order does not matter: values 630 back to 540 still
			// set 540 through 630.
			for(int v = Math.Min(b, e); v <= Math.Max(b, e); v++)
				dsMap[v] = scheduled;
			pnlSet.Invalidate();
		}
		//將時間值轉換為pnlSet上的X座標值
		private int ConvertValueToPoint(int value){
			// Maps values 0..1440 onto 1441 equal parts of the width; on a 503-pixel bar, 720
			// gives 503 × 720 / 1441 ≈ 251.3, which is truncated to 251.
			return (int)(pnlSet.Width * (value / (MAX_VALUE + 1.0)));
		}
		//根據X的座標值得到該點最小(開始)或最大(結束)的時間值
		private int ConvertPointToValue(int intXPoint, bool big){
			// Clamps the point to the bar.
			if(intXPoint >= pnlSet.Width)
				intXPoint = pnlSet.Width - 1;
			if(intXPoint < 0)
				intXPoint = 0;
			double tempValue = (MAX_VALUE + 1.0) / pnlSet.Width;	//get one part value
			// Each pixel covers 1441/width values; big adds that width minus one, so the result is
			// the last value under the pixel. Example, width 503: pixel 100 starts at
			// round(286.48) = 286 and ends at round(288.35) = 288.
			int value = (int)Math.Round(intXPoint * tempValue + (big ? tempValue - 1 : 0));
			return Math.Min(value, MAX_VALUE);
		}
		//畫出時刻刻度與目前集合中的每一段排程
		private void pnlSet_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			for(int h = 0; h <= 24; h++){
				int x = ConvertValueToPoint(h * 60);
				// A tick every hour, with taller ticks every 6 hours.
				g.DrawLine(Pens.Gray, x, 0, x, (h % 6 == 0) ? pnlSet.Height / 4 : pnlSet.Height / 8);
			}
			SolidBrush red = new SolidBrush(Color.Red);
			for(int v = 0; v <= MAX_VALUE; v++){
				if(!dsMap[v])
					continue;
				int b = v;
				// Extends v to the end of the run, so each run is drawn once; the outer v++ then
				// steps past it.
				while(v < MAX_VALUE && dsMap[v + 1])
					v++;
				int x1 = ConvertValueToPoint(b);
				int x2 = ConvertValueToPoint(v);
				// The +1 gives a run of one value at least one pixel.
				g.FillRectangle(red, x1, pnlSet.Height / 4, x2 - x1 + 1, pnlSet.Height / 2);
			}
			//畫出選取的區域，顏色繪為左右鍵所分別設定的顏色
			if(downButton != MouseButtons.None){
				SolidBrush downBrush = new SolidBrush(downButton == MouseButtons.Left ? Color.Red : Color.Lime);
				// Live preview of the drag, red for add and lime for erase, drawn over the map.
				g.FillRectangle(downBrush, Math.Min(px1, px2), pnlSet.Height / 4, Math.Abs(px2 - px1) + 1, pnlSet.Height / 2);
			}
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for(int h = 0; h <= 24; h += 6){
				string s = h.ToString() + ":00";
				// 0:00 is left-aligned, 24:00 right-aligned and the others are centred on their
				// tick; pnlSet.Left is added because the labels are drawn on the control, not on
				// the bar.
				float x = pnlSet.Left + ConvertValueToPoint(h * 60) - (h == 0 ? 0 : e.Graphics.MeasureString(s, Font).Width / (h == 24 ? 1 : 2));
				e.Graphics.DrawString(s, Font, Brushes.Black, x, 1);
			}
		}
		//紀錄Mouse Down時的狀況(Left Or Right)
		private void pnlSet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right){
				downButton = e.Button;
				px1 = e.X;
				px2 = e.X;
			}
		}
		private void pnlSet_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(downButton != MouseButtons.None){
				// Clamps to the bar, so the preview stays inside it.
				px2 = Math.Max(0, Math.Min(e.X, pnlSet.Width - 1));
				pnlSet.Invalidate();
			}
		}
		//當Mouse Up發生時，將選擇到的區間加進(Left) or 扣除(Right)DailySet的范圍中
		private void pnlSet_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(downButton == MouseButtons.None)
				return;
			px2 = Math.Max(0, Math.Min(e.X, pnlSet.Width - 1));
			int b = ConvertPointToValue(Math.Min(px1, px2), false);
			int v = ConvertPointToValue(Math.Max(px1, px2), true);
			// Values are split back into hour and minute, so 1440 becomes 24:00.
			SelectDailySet(new DailySet(b / 60, b % 60, v / 60, v % 60));
			MouseSelectType type = (downButton == MouseButtons.Left) ? MouseSelectType.Add : MouseSelectType.Erase;
			if(type == MouseSelectType.Add)
				AddSelectDailySet();
			else EraseSelectDailySet();
			px1 = -1;
			px2 = -1;
			downButton = MouseButtons.None;
			// The drag state is reset before the event is raised, and the handler receives the
			// range that was just applied.
			OnMouseSelectedDailySet(dsSel, type);
		}
	}
}
