/*
 * Provides a week-long time-range editor. A row of seven day labels picks one day, and a strip
 * panel is dragged over with the left mouse button to add a time range or the right button to
 * erase one. Times map to a linear value of 1441 steps per day (minute 0 up to 24:00), and panel
 * pixels map to and from those values with one separator pixel between days. A mouse release
 * builds wsSel, and AddSelectWeeklySet or EraseSelectWeeklySet update wsArray through
 * EraseSessionScope, which keeps stored ranges from overlapping. GetAllWeeklySets sorts and merges
 * touching ranges for callers, including a range that wraps from Saturday into Sunday.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ZalviTec
{
	/// <summary>
	/// WeeklyScheduler UserControl (一週）
	/// </summary>
	public class WeeklyScheduler : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Value of Saturday 24:00: 6*1441 + 1440 = 10086. It is the largest value
		/// ConvertTimeToValue produces, and ConvertValueToTime clamps to it.
		/// </summary>
		private const int MAX_VALUE = 10086;
		/// <summary>
		/// Pixels taken by the six one-pixel gaps between the seven days, subtracted from the panel
		/// width before scaling values to pixels.
		/// </summary>
		private const int WEEKLY_SPLIT = 6;
		/// <summary>
		/// Stored ranges, each with end &gt;= begin and none overlapping, in insertion order; only
		/// GetAllWeeklySets sorts it.
		/// </summary>
		private ArrayList wsArray;
		private WeeklySet wsSel;
		/// <summary>
		/// True once wsSel has been applied by AddSelectWeeklySet; EraseSelectWeeklySet uses it to
		/// know whether the selection's sets were already appended.
		/// </summary>
		private bool selAdded;
		/// <summary>
		/// Drag start and current pixel on pnlSet, reset to -1 after each mouse release.
		/// </summary>
		private int px1;
		private int px2;
		/// <summary>
		/// None when no drag is in progress; otherwise it decides the band colour and whether the
		/// release adds or erases.
		/// </summary>
		private MouseButtons downButton;
		private bool mbCanMouseSelect;
		private DayOfWeek selDayOfWeek;
		private System.Windows.Forms.Panel pnlSet;
		private System.Windows.Forms.Label lblSat;
		private System.Windows.Forms.Label lblFri;
		private System.Windows.Forms.Label lblThu;
		private System.Windows.Forms.Label lblWed;
		private System.Windows.Forms.Label lblTue;
		private System.Windows.Forms.Label lblMon;
		private System.Windows.Forms.Label lblSun;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private MouseSelectedDayOfWeekEventHandler f;
		/// <summary>
		/// Add and remove lock on the control instance; subscribers receive the day chosen by
		/// clicking a day label.
		/// </summary>
		public event MouseSelectedDayOfWeekEventHandler onMouseSelectedDayOfWeek {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{
				f += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{
				f -= value;
			}
		}
		private void OnMouseSelectedDayOfWeek(DayOfWeek newDayOfWeek){
			if(f != null){
				MouseSelectedDayOfWeekEventArgs e = new MouseSelectedDayOfWeekEventArgs(newDayOfWeek);
				f(this, e);
			}
		}
		/// <summary>
		/// Same effect as subscribing through onMouseSelectedDayOfWeek, but without that accessor's
		/// lock.
		/// </summary>
		public void AddOnMouseSelectedDayOfWeek(MouseSelectedDayOfWeekEventHandler handler){
			if(f == null)
				f = handler;
			else f += handler;		
		}
		public void RemoveOnMouseSelectedDayOfWeek(MouseSelectedDayOfWeekEventHandler handler){
			f -= handler;
		}
		private MouseSelectedWeeklySetEventHandler g;
		/// <summary>
		/// Raised from pnlSet_MouseUp after wsArray has already been updated for the dragged range.
		/// </summary>
		public event MouseSelectedWeeklySetEventHandler onMouseSelectedWeeklySet {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add{
				g += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove{
				g -= value;
			}
		}
		private void OnMouseSelectedWeeklySet(WeeklySet newWeeklySet, MouseSelectType type){
			if(g != null){
				MouseSelectedWeeklySetEventArgs e = new MouseSelectedWeeklySetEventArgs(newWeeklySet, type);
				g(this, e);
			}
		}
		public void AddOnMouseSelectedWeeklySet(MouseSelectedWeeklySetEventHandler handler){
			if(g == null)
				g = handler;
			else g += handler;		
		}
		public void RemoveOnMouseSelectedWeeklySet(MouseSelectedWeeklySetEventHandler handler){
			g -= handler;
		}
		public WeeklyScheduler()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			wsArray = new ArrayList();//保存的WeeklySet
			wsSel = null;//選擇的WeeklySet
			selAdded = false;//選擇的區間是否已經加入或扣除到集合中
			px1 = -1;
			px2 = -1;
			downButton = MouseButtons.None;
			// Set through the property after InitializeComponent because the setter changes the
			// cursors of the labels created there.
			CanMouseSelect = true;
			// Matches the label InitializeComponent paints black, so the first ChangeSelectWeekUI
			// call resets the right label to white.
			selDayOfWeek = DayOfWeek.Sunday;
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
		/// <summary>
		/// Labels are 28 px wide at a 29 px pitch from x=1, and the 202 px panel also starts at
		/// x=1, so each day owns 29 panel pixels, matching splitPoints = (202+1)/7 in the
		/// pixel-to-value methods.
		/// </summary>
		private void InitializeComponent(){
			this.pnlSet = new System.Windows.Forms.Panel();
			this.lblSat = new System.Windows.Forms.Label();
			this.lblFri = new System.Windows.Forms.Label();
			this.lblThu = new System.Windows.Forms.Label();
			this.lblWed = new System.Windows.Forms.Label();
			this.lblTue = new System.Windows.Forms.Label();
			this.lblMon = new System.Windows.Forms.Label();
			this.lblSun = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pnlSet
			// 
			this.pnlSet.BackColor = System.Drawing.Color.White;
			this.pnlSet.Location = new System.Drawing.Point(1, 16);
			this.pnlSet.Name = "pnlSet";
			this.pnlSet.Size = new System.Drawing.Size(202, 29);
			this.pnlSet.TabIndex = 1;
			this.pnlSet.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlSet_MouseUp);
			this.pnlSet.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSet_Paint);
			this.pnlSet.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlSet_MouseMove);
			this.pnlSet.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlSet_MouseDown);
			// 
			// lblSat
			// 
			this.lblSat.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(255)));
			this.lblSat.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lblSat.ForeColor = System.Drawing.Color.White;
			this.lblSat.Location = new System.Drawing.Point(175, 1);
			this.lblSat.Name = "lblSat";
			this.lblSat.Size = new System.Drawing.Size(28, 14);
			this.lblSat.TabIndex = 8;
			this.lblSat.Text = "Sat";
			this.lblSat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblSat.Click += new System.EventHandler(this.lblSat_Click);
			// 
			// lblFri
			// 
			this.lblFri.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(255)));
			this.lblFri.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lblFri.ForeColor = System.Drawing.Color.White;
			this.lblFri.Location = new System.Drawing.Point(146, 1);
			this.lblFri.Name = "lblFri";
			this.lblFri.Size = new System.Drawing.Size(28, 14);
			this.lblFri.TabIndex = 7;
			this.lblFri.Text = "Fri";
			this.lblFri.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblFri.Click += new System.EventHandler(this.lblFri_Click);
			// 
			// lblThu
			// 
			this.lblThu.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(255)));
			this.lblThu.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lblThu.ForeColor = System.Drawing.Color.White;
			this.lblThu.Location = new System.Drawing.Point(117, 1);
			this.lblThu.Name = "lblThu";
			this.lblThu.Size = new System.Drawing.Size(28, 14);
			this.lblThu.TabIndex = 6;
			this.lblThu.Text = "Thu";
			this.lblThu.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblThu.Click += new System.EventHandler(this.lblThu_Click);
			// 
			// lblWed
			// 
			this.lblWed.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(255)));
			this.lblWed.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lblWed.ForeColor = System.Drawing.Color.White;
			this.lblWed.Location = new System.Drawing.Point(88, 1);
			this.lblWed.Name = "lblWed";
			this.lblWed.Size = new System.Drawing.Size(28, 14);
			this.lblWed.TabIndex = 5;
			this.lblWed.Text = "Wed";
			this.lblWed.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblWed.Click += new System.EventHandler(this.lblWed_Click);
			// 
			// lblTue
			// 
			this.lblTue.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(255)));
			this.lblTue.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lblTue.ForeColor = System.Drawing.Color.White;
			this.lblTue.Location = new System.Drawing.Point(59, 1);
			this.lblTue.Name = "lblTue";
			this.lblTue.Size = new System.Drawing.Size(28, 14);
			this.lblTue.TabIndex = 4;
			this.lblTue.Text = "Tue";
			this.lblTue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblTue.Click += new System.EventHandler(this.lblTue_Click);
			// 
			// lblMon
			// 
			this.lblMon.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(255)));
			this.lblMon.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lblMon.ForeColor = System.Drawing.Color.White;
			this.lblMon.Location = new System.Drawing.Point(30, 1);
			this.lblMon.Name = "lblMon";
			this.lblMon.Size = new System.Drawing.Size(28, 14);
			this.lblMon.TabIndex = 3;
			this.lblMon.Text = "Mon";
			this.lblMon.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblMon.Click += new System.EventHandler(this.lblMon_Click);
			// 
			// lblSun
			// 
			this.lblSun.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(173)), ((System.Byte)(170)), ((System.Byte)(255)));
			this.lblSun.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.lblSun.ForeColor = System.Drawing.Color.Black;
			this.lblSun.Location = new System.Drawing.Point(1, 1);
			this.lblSun.Name = "lblSun";
			this.lblSun.Size = new System.Drawing.Size(28, 14);
			this.lblSun.TabIndex = 2;
			this.lblSun.Text = "Sun";
			this.lblSun.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblSun.Click += new System.EventHandler(this.lblSun_Click);
			// 
			// WeeklyScheduler
			// 
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.lblThu);
			this.Controls.Add(this.lblWed);
			this.Controls.Add(this.pnlSet);
			this.Controls.Add(this.lblTue);
			this.Controls.Add(this.lblMon);
			this.Controls.Add(this.lblFri);
			this.Controls.Add(this.lblSun);
			this.Controls.Add(this.lblSat);
			this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "WeeklyScheduler";
			this.Size = new System.Drawing.Size(204, 46);
			this.ResumeLayout(false);

		}
		#region property
		/// <summary>
		/// 設定或取得可否使用滑鼠設定Scheduler的功能
		/// </summary>
		[Category("UI Define"),
		DefaultValue(true),
		Description("設定或取得可否使用滑鼠設定Scheduler的功能")]
		public bool CanMouseSelect{
			get{
				return mbCanMouseSelect;
			}
			// Only changes cursors here; the mouse handlers and ChangeSelectWeekUI read
			// mbCanMouseSelect on each call.
			set{
				mbCanMouseSelect = value;
				if(mbCanMouseSelect){
					this.lblSun.Cursor = Cursors.Hand;
					this.lblMon.Cursor = Cursors.Hand;
					this.lblTue.Cursor = Cursors.Hand;
					this.lblWed.Cursor = Cursors.Hand;
					this.lblThu.Cursor = Cursors.Hand;
					this.lblFri.Cursor = Cursors.Hand;
					this.lblSat.Cursor = Cursors.Hand;
				}else{
					this.lblSun.Cursor = Cursors.Default;
					this.lblMon.Cursor = Cursors.Default;
					this.lblTue.Cursor = Cursors.Default;
					this.lblWed.Cursor = Cursors.Default;
					this.lblThu.Cursor = Cursors.Default;
					this.lblFri.Cursor = Cursors.Default;
					this.lblSat.Cursor = Cursors.Default;
				}
			}
		}
		#endregion property
		/// <summary>
		/// 取得目前所選擇的DayOfWeek
		/// </summary>
		/// <returns>System.DayOfWeek</returns>
		public DayOfWeek GetSelDayOfWeek(){
			return selDayOfWeek;
		}
		/// <summary>
		/// 設定所選擇的DayOfWeek
		/// </summary>
		/// <param name="newDayOfWeek">DayOfWeek</param>
		public void SelectDayOfWeek(DayOfWeek newDayOfWeek){
			// Has no effect while CanMouseSelect is false, because ChangeSelectWeekUI does nothing
			// then; no event is raised.
			ChangeSelectWeekUI(newDayOfWeek);
		}
		//改變選擇DayOfWeek的顏色
		private void ChangeSelectWeekUI(DayOfWeek newSelDayOfWeek){
			// The previous day's label is turned back to white before the new one is turned black,
			// so exactly one label stays highlighted.
			if(mbCanMouseSelect){
				switch(selDayOfWeek){
					case DayOfWeek.Sunday:
						this.lblSun.ForeColor = Color.White;
						break;
					case DayOfWeek.Monday:
						this.lblMon.ForeColor = Color.White;
						break;
					case DayOfWeek.Tuesday:
						this.lblTue.ForeColor = Color.White;
						break;
					case DayOfWeek.Wednesday:
						this.lblWed.ForeColor = Color.White;
						break;
					case DayOfWeek.Thursday:
						this.lblThu.ForeColor = Color.White;
						break;
					case DayOfWeek.Friday:
						this.lblFri.ForeColor = Color.White;
						break;
					case DayOfWeek.Saturday:
						this.lblSat.ForeColor = Color.White;
						break;
				}
				switch(newSelDayOfWeek){
					case DayOfWeek.Sunday:
						this.lblSun.ForeColor = Color.Black;
						break;
					case DayOfWeek.Monday:
						this.lblMon.ForeColor = Color.Black;
						break;
					case DayOfWeek.Tuesday:
						this.lblTue.ForeColor = Color.Black;
						break;
					case DayOfWeek.Wednesday:
						this.lblWed.ForeColor = Color.Black;
						break;
					case DayOfWeek.Thursday:
						this.lblThu.ForeColor = Color.Black;
						break;
					case DayOfWeek.Friday:
						this.lblFri.ForeColor = Color.Black;
						break;
					case DayOfWeek.Saturday:
						this.lblSat.ForeColor = Color.Black;
						break;
				}
				selDayOfWeek = newSelDayOfWeek;
			}
		}
		/// <summary>
		/// The event fires even when CanMouseSelect is false, although the highlight and
		/// selDayOfWeek then stay unchanged.
		/// </summary>
		private void lblSun_Click(object sender, System.EventArgs e)
		{
			ChangeSelectWeekUI(DayOfWeek.Sunday);
			OnMouseSelectedDayOfWeek(DayOfWeek.Sunday);
		}

		private void lblMon_Click(object sender, System.EventArgs e)
		{
			ChangeSelectWeekUI(DayOfWeek.Monday);
			OnMouseSelectedDayOfWeek(DayOfWeek.Monday);
		}

		private void lblTue_Click(object sender, System.EventArgs e)
		{
			ChangeSelectWeekUI(DayOfWeek.Tuesday);
			OnMouseSelectedDayOfWeek(DayOfWeek.Tuesday);
		}

		private void lblWed_Click(object sender, System.EventArgs e)
		{
			ChangeSelectWeekUI(DayOfWeek.Wednesday);
			OnMouseSelectedDayOfWeek(DayOfWeek.Wednesday);
		}

		private void lblThu_Click(object sender, System.EventArgs e)
		{
			ChangeSelectWeekUI(DayOfWeek.Thursday);
			OnMouseSelectedDayOfWeek(DayOfWeek.Thursday);
		}

		private void lblFri_Click(object sender, System.EventArgs e)
		{
			ChangeSelectWeekUI(DayOfWeek.Friday);
			OnMouseSelectedDayOfWeek(DayOfWeek.Friday);
		}

		private void lblSat_Click(object sender, System.EventArgs e)
		{
			ChangeSelectWeekUI(DayOfWeek.Saturday);
			OnMouseSelectedDayOfWeek(DayOfWeek.Saturday);
		}
		/// <summary>
		/// 回傳目前的WeeklySet的資料集合
		/// </summary>
		/// <returns>ZalviTec.WeeklySet</returns>
		public WeeklySet[] GetAllWeeklySets(){
			// Stays null when wsArray is empty, so callers get null rather than an empty array.
			WeeklySet[] retWSArray = null;
			// Sorts the stored list in place using WeeklySet's own ordering, which the merge below
			// depends on.
			wsArray.Sort();
			ArrayList retArray = new ArrayList();
			WeeklySet prevWS = null;
			//將連續的WeeklySet合併起來
			for(int i = 0; i <= wsArray.Count - 1; i++){
				// prevWS carries a run being merged across iterations; it is null only at the
				// start of a new run.
				if(prevWS == null)
					prevWS = (WeeklySet)wsArray[i];
				if(i + 1 <= wsArray.Count - 1){
					WeeklySet wsTemp = (WeeklySet)wsArray[i + 1];
					//當目前的EndTime + 1 = 下一個WeeklySet的BeginTime時
					//將兩組WeeklySet合併
					if(ConvertTimeToValue(prevWS.EndDayOfWeek, prevWS.EndHour, prevWS.EndMinute) + 1 == 
						ConvertTimeToValue(wsTemp.BeginDayOfWeek, wsTemp.BeginHour, wsTemp.BeginMinute) ){
						// Touching across midnight also merges: Sun 24:00 is 1440 and plus one
						// gives 1441, which is Mon 00:00.
						prevWS = new WeeklySet(prevWS.BeginDayOfWeek, prevWS.BeginHour, prevWS.BeginMinute,
							wsTemp.EndDayOfWeek, wsTemp.EndHour, wsTemp.EndMinute);
					}else{
						retArray.Add(prevWS);
						prevWS = null;
					}
				}else{
					retArray.Add(prevWS);
					prevWS = null;
				}
			}//for
			//單獨處理最後一組與第一組WeeklySet一起合起來的情況
			//Sat 23:30-24:00, Sun 00:00-03:00 => Sat 23:30-Sun 03:00
			if(retArray.Count >= 2){
				WeeklySet wsFirst = (WeeklySet)retArray[0];
				WeeklySet wsLast = (WeeklySet)retArray[retArray.Count - 1];
				// The merged result ends before it begins, the same wrapped shape
				// AddSelectWeeklySet splits into a head and a tail.
				if(ConvertTimeToValue(wsLast.EndDayOfWeek, wsLast.EndHour, wsLast.EndMinute) == MAX_VALUE 
					&& ConvertTimeToValue(wsFirst.BeginDayOfWeek, wsFirst.BeginHour, wsFirst.BeginMinute) == 0){
					retArray[retArray.Count - 1] = new WeeklySet(wsLast.BeginDayOfWeek, wsLast.BeginHour, wsLast.BeginMinute,
						wsFirst.EndDayOfWeek, wsFirst.EndHour, wsFirst.EndMinute);
					retArray.RemoveAt(0);	//remove wsFirst
				}
			}
			if(retArray.Count > 0){
				retWSArray = new WeeklySet[retArray.Count];
				retArray.CopyTo(retWSArray);
			}
			retArray.Clear();
			retArray = null;
			return (retWSArray);
		}
		/// <summary>
		/// 選擇一組WeeklySet
		/// </summary>
		/// <param name="selWeeklySet">ZalviTec.WeeklySet</param>
		public void SelectWeeklySet(WeeklySet selWeeklySet){
			// Marks the new selection as not yet applied, so the next AddSelectWeeklySet or
			// EraseSelectWeeklySet acts on it.
			wsSel = selWeeklySet;
			selAdded = false;
		}
		/// <summary>
		/// 取得目前選取的WeeklySet的範圍
		/// </summary>
		/// <returns>ZalviTec.WeeklySet</returns>
		public WeeklySet GetSelectedWeeklySet(){
			return (wsSel);
		}
		/// <summary>
		/// 增加被選取的WeeklySet範圍進入WeeklySet的集合
		/// </summary>
		public void AddSelectWeeklySet(){
			if(wsSel == null)
				return;
			int beginValue = ConvertTimeToValue(wsSel.BeginDayOfWeek, wsSel.BeginHour, wsSel.BeginMinute);
			int endValue = ConvertTimeToValue(wsSel.EndDayOfWeek, wsSel.EndHour, wsSel.EndMinute);
			// A selection is applied only once; a repeat call without a new selection returns
			// here.
			if(selAdded)
				return;
			// Zero-length selections leave the collection untouched.
			if(endValue == beginValue)
				return;
			if(endValue >= beginValue)
				AddWeeklySession(wsSel);
			else{
				// A wrapped selection such as Sat 22:00 to Sun 02:00 is stored as Sun 00:00–02:00
				// and Sat 22:00–24:00. Mouse drags always give begin <= end, so this case arises
				// only from SelectWeeklySet.
				WeeklySet wsHead = new WeeklySet(DayOfWeek.Sunday, 0, 0, 
					wsSel.EndDayOfWeek, wsSel.EndHour, wsSel.EndMinute);
				WeeklySet wsTail = new WeeklySet(wsSel.BeginDayOfWeek, wsSel.BeginHour, wsSel.BeginMinute,
					DayOfWeek.Saturday, 24, 0);
				AddWeeklySession(wsHead);
				AddWeeklySession(wsTail);
			}
			selAdded = true;
			pnlSet.Invalidate();
		}
		/// <summary>
		/// 將被選取的WeeklySet範圍從WeeklySet的集合中扣除
		/// </summary>
		public void EraseSelectWeeklySet(){
			if(wsSel == null)
				return;
			// Adding first clears the scope from every stored range and appends the selection's
			// sets last, so removing those entries leaves the scope empty.
			if(!selAdded)
				AddSelectWeeklySet();
			int beginValue = ConvertTimeToValue(wsSel.BeginDayOfWeek, wsSel.BeginHour, wsSel.BeginMinute);
			int endValue = ConvertTimeToValue(wsSel.EndDayOfWeek, wsSel.EndHour, wsSel.EndMinute);
			if(endValue == beginValue)
				return;
			// Relies on the selection's sets still being the last entries: one when it does not
			// wrap, two when it does.
			if(endValue > beginValue){
				//因為AddSelectWeeklySet()已經新增了一個WeeklySet工作
				//將這個WeeklySet取出
				if(wsArray.Count > 0)
					wsArray.RemoveAt(wsArray.Count - 1);
			}else{
				//因為AddSelectWeeklySet()已經新增了兩個WeeklySet工作
				//將這兩個WeeklySet取出
				if(wsArray.Count > 0)
					wsArray.RemoveAt(wsArray.Count - 1);
				if(wsArray.Count > 0)
					wsArray.RemoveAt(wsArray.Count - 1);
			}
			selAdded = false;
			pnlSet.Invalidate();
		}
		/// <summary>
		/// 清除目前WeeklySet的集合
		/// </summary>
		public void ClearAll(){
			// Also drops the selection, so later Add/Erase calls return early until a new one is
			// chosen.
			wsArray.Clear();
			wsSel = null;
			selAdded = false;
			pnlSet.Invalidate();
		}
		//加進一個WeeklySet，若之前已有WeeklySet覆蓋部分時時將其新的WeeklySet拆成兩個非連續的WeeklySet後再加進WeeklySet集合
		private void AddWeeklySession(ZalviTec.WeeklySet addWeeklySet){
			int b = ConvertTimeToValue(addWeeklySet.BeginDayOfWeek, addWeeklySet.BeginHour, addWeeklySet.BeginMinute);
			int e = ConvertTimeToValue(addWeeklySet.EndDayOfWeek, addWeeklySet.EndHour, addWeeklySet.EndMinute);
			// Wrapped ranges must be split first, as AddSelectWeeklySet does.
			if(e < b)
				throw new ArgumentException("AddWeeklySession error : invalidate ZalviTec.WeeklySet");
			// Clearing the overlap before appending keeps wsArray free of overlapping ranges.
			EraseSessionScope(addWeeklySet);
			wsArray.Add(addWeeklySet);
		}
		//清除WeeklySet集合中Scope之間的WeeklySet
		private void EraseSessionScope(WeeklySet refEraseWeeklySetScope){
			//取得Scopeb與e的時間值
			int BeginValue = ConvertTimeToValue(refEraseWeeklySetScope.BeginDayOfWeek, refEraseWeeklySetScope.BeginHour, refEraseWeeklySetScope.BeginMinute);
			int EndValue = ConvertTimeToValue(refEraseWeeklySetScope.EndDayOfWeek, refEraseWeeklySetScope.EndHour, refEraseWeeklySetScope.EndMinute);
			if(EndValue < BeginValue)
				throw new ArgumentException("EraseSessionScope error : invalidate ZalviTec.WeeklySet");

			//若scopeb與scopee的時間範圍尚在WeeklySet集合中某些WeeklySet的時間範圍中時
			//,將兩者分開後加入WeeklySet集合
			//ex: Mon 02:00 - 06:00 <==> Mon 03:00 - 04:00
			//     => out : Mon 02:00 - 03:00, Mon 04:00 - 06:00
			ArrayList fWeeklySets = new ArrayList();
			for(int i = 0; i <= wsArray.Count - 1; i++){
				WeeklySet wsTemp = (WeeklySet)wsArray[i];
				int bv = ConvertTimeToValue(wsTemp.BeginDayOfWeek, wsTemp.BeginHour, wsTemp.BeginMinute);
				int ev = ConvertTimeToValue(wsTemp.EndDayOfWeek, wsTemp.EndHour, wsTemp.EndMinute);
                // A stored range lying entirely inside the scope fails this test and is dropped
                // from the rebuilt list.
                if (BeginValue > bv || EndValue < ev)
                {
                    // For example, scope Mon 01:00–03:00 against a range Mon 02:00–06:00 keeps Mon
                    // 03:01–06:00.
                    if (BeginValue <= bv && EndValue >= bv && EndValue < ev)
                    {
                        //當Scope的結束時間落在WeeklySet的時間中時，
                        //由WeeklySet的集合中抽出這個WeeklySet並且
                        //將這個WeeklySet的開始時間改為Scope的結束時間+1
                        DayOfWeek dayOfWeek;
                        int h24;
                        int m60;
                        // EndValue + 1 past Sat 24:00 is clamped back to MAX_VALUE by
                        // ConvertValueToTime.
                        ConvertValueToTime((EndValue + 1), out dayOfWeek, out h24, out m60);
                        // A remainder starting exactly at the range's end would be a single point
                        // and is discarded, e.g. a scope ending 05:59 against a range ending
                        // 06:00.
                        if (dayOfWeek != wsTemp.EndDayOfWeek || h24 != wsTemp.EndHour || m60 != wsTemp.EndMinute)
                        {
                            WeeklySet wsNew = new WeeklySet(dayOfWeek, h24, m60, wsTemp.EndDayOfWeek, wsTemp.EndHour, wsTemp.EndMinute);
                            fWeeklySets.Add(wsNew);
                        }
                    }
                    else if (BeginValue > bv && BeginValue <= ev && EndValue >= ev)
                    {
                        //當Scope的開始時間落在WeeklySet的時間中時，
                        //由WeeklySet的集合中抽出這個WeeklySet並且
                        //將這個WeeklySet的結束時間改為Scope的開始時間-1
                        DayOfWeek dayOfWeek;
                        int h24;
                        int m60;
                        // BeginValue - 1 cannot go negative here because BeginValue > bv >= 0.
                        ConvertValueToTime((BeginValue - 1), out dayOfWeek, out h24, out m60);
                        if (dayOfWeek != wsTemp.BeginDayOfWeek || h24 != wsTemp.BeginHour || m60 != wsTemp.BeginMinute)
                        {
                            WeeklySet wsNew = new WeeklySet(wsTemp.BeginDayOfWeek, wsTemp.BeginHour, wsTemp.BeginMinute, dayOfWeek, h24, m60);
                            fWeeklySets.Add(wsNew);
                        }
                    }
                    else if (BeginValue > bv && EndValue < ev)
                    {
                        //當b與e均在WeeklySet的時間中時，
                        //由WeeklySet的集合中抽出此WeeklySet並且
                        //以WeeklySet.BeginValue 到 Scope.BeginValue - 1
                        //與Scope.EndValue + 1 到 WeeklySet.EndValue拆成兩各WeeklySet
                        DayOfWeek dayOfWeek;
                        int h24;
                        int m60;
                        ConvertValueToTime((BeginValue - 1), out dayOfWeek, out h24, out m60);
                        if (dayOfWeek != wsTemp.BeginDayOfWeek || h24 != wsTemp.BeginHour || m60 != wsTemp.BeginMinute)
                        {
                            WeeklySet wsNewFirst = new WeeklySet(wsTemp.BeginDayOfWeek, wsTemp.BeginHour, wsTemp.BeginMinute, dayOfWeek, h24, m60);
                            fWeeklySets.Add(wsNewFirst);
                        }
                        ConvertValueToTime((EndValue + 1), out dayOfWeek, out h24, out m60);
                        if (dayOfWeek != wsTemp.EndDayOfWeek || h24 != wsTemp.EndHour || m60 != wsTemp.EndMinute)
                        {
                            WeeklySet wsNewTail = new WeeklySet(dayOfWeek, h24, m60, wsTemp.EndDayOfWeek, wsTemp.EndHour, wsTemp.EndMinute);
                            fWeeklySets.Add(wsNewTail);
                        }
                    }
                    else
                    {
                        // No overlap: the scope lies entirely before or after this range.
                        fWeeklySets.Add(wsTemp);
                    }
                }

            }//for
			wsArray.Clear();
			// Replaces the list object itself, so wsArray now refers to the rebuilt list.
			wsArray = fWeeklySets;
		}
		//將DayOfWeek, Hour24, Minute60的值轉換到intValue
		private int ConvertTimeToValue(DayOfWeek dayOfWeek, int h24, int m60){
			// 24:00 is the only accepted time outside 00:00–23:59.
			if(h24 < 0 || h24 > 23 || m60 < 0 || m60 > 59)
				if(h24 != 24 || m60 != 0)
					throw new ArgumentException("invalidate time format");
			// Each day spans 1441 values, 0 to 1440, with 1440 meaning 24:00; Tue 01:30 gives
			// 2*1441 + 90 = 2972.
			return ((int)dayOfWeek * 1441) + (h24 * 60) + (m60+1) - 1;
		}
		//將DayOfWeek, Hour24, Minute60轉換為pnlSet上的X座標值
		private int ConvertTimeToPoint(DayOfWeek dayOfWeek, int h24, int m60 ){
			//計算出該時間的值
			int value = ConvertTimeToValue(dayOfWeek, h24, m60);
			//扣除每一天之間的間隔點數，再加回該天的間隔
			int pid = (int)dayOfWeek;
			// With the 202 px panel, Sun 24:00 maps to 196*1440/10086 = 27 and Mon 00:00 to 28 + 1
			// = 29, leaving pixel 28 as the separator.
			return ((int)(((pnlSet.Width - WEEKLY_SPLIT) * (value / (double)MAX_VALUE)))+ pid);
		}
		//將Int型值轉回Week,h24,m60
		private void ConvertValueToTime(int intValue, out DayOfWeek dayOfWeek, out int h24, out int m60){
			//讓超過最大值的值回到最大值(DayOfWeek.Saturday, 24時)
			if(intValue > MAX_VALUE){
				intValue = MAX_VALUE;
			}
			// Inverse of ConvertTimeToValue: 2972 gives day 2, then 90/60 = 1 hour and 90%60 = 30
			// minutes. A remainder of 1440 yields 24:00.
			dayOfWeek = (DayOfWeek)((intValue ) / 1441);
			h24 = (intValue % 1441 ) / 60;
			m60 = (intValue % 1441) % 60;
		}
		//用pnlSet的X座標來轉換為Time
		private void ConvertPointToSmallTime(int intXPoint, out DayOfWeek dayOfWeek, out int h24, out int m60){
			//讓超過最大值的座標回到最大值
			if(intXPoint >= pnlSet.Width){
				// Clamps to the last pixel before converting to a begin time.
				intXPoint = pnlSet.Width - 1;
			}
			int value = ConvertPointToSmallValue(intXPoint);
			ConvertValueToTime(value, out dayOfWeek, out h24, out m60);
		}
		private void ConvertPointToBigTime(int intXPoint, out DayOfWeek dayOfWeek, out int h24, out int m60){
			//讓超過最大值的座標回到最大值
			if(intXPoint >= pnlSet.Width){
				// Clamps to the last pixel before converting to an end time.
				intXPoint = pnlSet.Width - 1;
			}
			int value = ConvertPointToBigValue(intXPoint);
			ConvertValueToTime(value, out dayOfWeek, out h24, out m60);
		}
		//根據Ｘ的座標值得到一個比較小的值
		//也就是starttime, 座標例為開始的座標
		//將每一天分為(pnlSet.Width + 1) / 7份
		//將1週分為10086 + 1份 
		private int ConvertPointToSmallValue(int intXPoint){
			//讓超過最大值的座標回到最大值
			if(intXPoint >= pnlSet.Width){
				intXPoint = pnlSet.Width - 1;
			}
			//計算每一天的點數
			int splitPoints = (pnlSet.Width + 1) / 7;
			//計算該點是周天星期一星期二
			int onePid = 0;
			// A separator pixel counts with the earlier day: with 29 px per day, x=28 gives day 0
			// and x=29 gives day 1.
			if((intXPoint + 1) % splitPoints == 0){
				onePid = (intXPoint + 1) / splitPoints - 1;
			}else{
				//根據x座標值知道那天的Part。
				onePid = (intXPoint + 1) / splitPoints;
			}
			//計算x座標值所代表的數值，始數值非時間
			double tempValue = (MAX_VALUE + 1.0)/(pnlSet.Width  - WEEKLY_SPLIT);	//get one part value			
			// Removes one pixel per preceding separator, then scales by 10087/196; x=28 and x=29
			// both give 28*10087/196 = 1441, Mon 00:00.
			return (int)Math.Round((((intXPoint - onePid)) * tempValue) );
		}
		//根據Ｘ的座標值得到一個比較大的值
		//也就是endtime, 座標越為結束的座標
		//將每一天分為(pnlSet.Width + 1) / 7份
		//將1週分為10086 + 1份 
		private int ConvertPointToBigValue(int intXPoint){
			//讓超過最大值的座標回到最大值
			if(intXPoint >= pnlSet.Width){
				intXPoint = pnlSet.Width - 1;
			}
			//計算每一天的點數
			int splitPoints = (pnlSet.Width + 1) / 7;
			//計算該點是周天星期一星期二
			int onePid = (intXPoint + 1) / splitPoints;

			//計算x座標值所代表的數值，始數值非時間
			double tempValue = (MAX_VALUE + 1.0)/(pnlSet.Width - WEEKLY_SPLIT);	//get one part value
			// Adds one pixel's worth minus one to reach the pixel's last value: x=27 and x=28 both
			// give 28*10087/196 - 1 = 1440, Sun 24:00, and x=201 gives 10086.
			return (int)Math.Round(((intXPoint - onePid) * tempValue + ( tempValue - 1)) );
		}
		//畫出目前WeeklySet集合中的每一個WeeklySet
		private void pnlSet_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			SolidBrush red = new SolidBrush(Color.Red);
			for(int i = 0; i <= wsArray.Count-1; i ++){
				WeeklySet ws = (WeeklySet)wsArray[i];
				int x1 = ConvertTimeToPoint(ws.BeginDayOfWeek, ws.BeginHour, ws.BeginMinute);
				int x2 = ConvertTimeToPoint(ws.EndDayOfWeek, ws.EndHour, ws.EndMinute);
				if(i < wsArray.Count-1){
					//處理結束天的狀況
					//下一天在0:00開始時，會與前一天的結束時間相接，所以前一天的結束點要加1
					WeeklySet wsTemp = (WeeklySet)wsArray[i + 1];
					// Closes the separator gap when one entry ends at 24:00 and the next list
					// entry starts the following day at 00:00, e.g. Sun ending at x=27 is widened
					// to 28.
					if( (int)ws.EndDayOfWeek == (int)(wsTemp.BeginDayOfWeek-1) && 
						ws.EndHour == 24 && ws.EndMinute == 0 &&
						wsTemp.BeginHour == 0 && wsTemp.BeginMinute == 0   ){
							x2 ++;
					}
				}
				// The bar covers x1 to x2 inclusive, in the middle half of the panel's height.
				if(x2 >= x1){
					int w = x2 - x1 + 1;
					g.FillRectangle(red, x1, pnlSet.Height / 4, 
						w, pnlSet.Height / 2);
				}
			}
			//畫出選取的區域，顏色繪為左右鍵所分別設定的顏色
			if(downButton != MouseButtons.None){
				// Drag band drawn over the stored ranges: red for a left-button add, lime for a
				// right-button erase, from the smaller to the larger pixel.
				SolidBrush downBrush = null;
				if(downButton==MouseButtons.Left)
					downBrush = new SolidBrush(Color.Red);
				else downBrush = new SolidBrush(Color.Lime);
				if(px2 >= px1)
					g.FillRectangle(downBrush, px1, pnlSet.Height / 4, px2 - px1 + 1, pnlSet.Height / 2);
				else g.FillRectangle(downBrush, px2, pnlSet.Height / 4, px1 - px2 + 1, pnlSet.Height / 2);
			}
		}
		//紀錄Mouse Down時的狀況(Left Or Right)
		private void pnlSet_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!mbCanMouseSelect)
				return;
			// Other buttons do not start a drag, so MouseMove and MouseUp ignore them.
			if(e.Button == MouseButtons.Left || e.Button == MouseButtons.Right){
				downButton = e.Button;
				px1 = e.X;
				px2 = e.X;
			} 
		}
		private void pnlSet_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!mbCanMouseSelect)
				return;
			//MouseDown過後MouseMove就會開始繪製
			if(downButton != MouseButtons.None){
				// Keeps px2 within the panel even when the pointer leaves it during the drag.
				if(e.X >= 0 && e.X < pnlSet.Width){
					px2 = e.X;
				} else if(e.X < 0){
					px2 = 0;
				} else if (e.X >= pnlSet.Width){
					px2 = pnlSet.Width - 1;
				}
				pnlSet.Invalidate();
			}
		}
		//當Mouse Up發生時，將選擇到的區間加進(Left) or 扣除(Right)WeeklySet的范圍中
		private void pnlSet_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(!mbCanMouseSelect)
				return;
			if(downButton != MouseButtons.None){
				// Same clamping as MouseMove, so the final pixel stays on the panel.
				if(e.X >= 0 && e.X < pnlSet.Width){
					px2 = e.X;
				} else if(e.X < 0){
					px2 = 0;
				} else if (e.X >= pnlSet.Width){
					px2 = pnlSet.Width - 1;
				}
				//新選取的範圍的WeeklySet尚未被新增or扣除
				selAdded = false;
				DayOfWeek beginDayOfWeek = DayOfWeek.Sunday;
				int beginHour24, beginMinute60;
				DayOfWeek endDayOfWeek = DayOfWeek.Sunday;
				int endHour24, endMinute60;	
				//根據X的座標值取得較小與較大格數的的time值
				if(px2 > px1){					
					//較小的格數
					ConvertPointToSmallTime(px1,  out beginDayOfWeek, out beginHour24, out beginMinute60);
					//較大格數
					ConvertPointToBigTime(px2, out endDayOfWeek, out endHour24, out endMinute60);					
					// Begin from the smallest value of px1's pixel and end from the largest value
					// of px2's pixel, so the whole dragged width is covered.
					wsSel = new WeeklySet(beginDayOfWeek, beginHour24, beginMinute60,
						endDayOfWeek, endHour24, endMinute60);
				}else{//反向選取的狀況
					//較大格數
					ConvertPointToBigTime(px1,  out beginDayOfWeek, out beginHour24, out beginMinute60);
					//較小的格數
					ConvertPointToSmallTime( px2, out endDayOfWeek, out endHour24, out endMinute60);
					// A plain click (px1 == px2) also lands here and selects one pixel's span: at
					// x=0 that is Sun 00:00 to 00:50.
					wsSel = new WeeklySet(endDayOfWeek, endHour24, endMinute60, beginDayOfWeek, beginHour24, beginMinute60);
				}
				//WeeklySet's Add or Erase
				if(downButton==MouseButtons.Left)
					AddSelectWeeklySet();
				else EraseSelectWeeklySet();
				// Resetting before the event means the band is not drawn on the next repaint.
				px1 = -1;
				px2 = -1;
				//event trigger
				if(downButton==MouseButtons.Left)
					OnMouseSelectedWeeklySet(wsSel, MouseSelectType.Add);
				else OnMouseSelectedWeeklySet(wsSel, MouseSelectType.Erase);
				// Cleared last, so downButton still holds the button while event handlers run.
				downButton = MouseButtons.None;
			}
		}
	}
	/// <summary>
	/// 當利用滑鼠在WeeklyScheduler的上時了WeekleySet時的事件參數
	/// </summary>
	public class MouseSelectedWeeklySetEventArgs{
		/// <summary>
		/// 初始化MouseSelectedWeeklySetEventArgs的新實體
		/// </summary>
		/// <param name="newWeeklySet">WeeklySet</param>
		/// <param name="type">MouseSelectType</param>
		public MouseSelectedWeeklySetEventArgs(WeeklySet newWeeklySet, MouseSelectType type){
			// Stores the values passed by pnlSet_MouseUp; both are exposed read-only.
			mWeeklySet = newWeeklySet;
			mType = type;
		}
		private WeeklySet mWeeklySet;
		/// <summary>
		/// 取得新選取範圍的WeeklySet
		/// </summary>
		/// <returns>ZalviTec.WeeklySet</returns>
		public WeeklySet NewSelectedWeeklySet{
			get{
				return mWeeklySet;
			}
		}
		private MouseSelectType mType;
		/// <summary>
		/// 取得滑鼠選取的種類(MouseSelectType.Add Or MouseSelectType.Erase)
		/// </summary>
		/// <returns>ZalviTec.MouseSelectType</returns>
		public MouseSelectType SelectType{
			get{
				return mType;
			}
		}
	}
	/// <summary>
	/// 當利用滑鼠在DailyScheduler的上選取TimeSet時的事件參數
	/// </summary>
	public class MouseSelectedDailySetEventArgs{
		/// <summary>
		/// 初始化MouseSelectedDailySetEventArgs的新實體
		/// </summary>
		/// <param name="newDailySet">DailySet</param>
		/// <param name="type">MouseSelectType</param>
		public MouseSelectedDailySetEventArgs(DailySet newDailySet, MouseSelectType type){
			// Stores the range and the add/erase kind; both are exposed read-only.
			mDailySet = newDailySet;
			mType = type;
		}
		private DailySet mDailySet;
		/// <summary>
		/// 取得新選取範圍的DailySet
		/// </summary>
		/// <returns>ZalviTec.DailySet</returns>
		public DailySet NewSelectedDailySet{
			get{
				return mDailySet;
			}
		}
		private MouseSelectType mType;
		/// <summary>
		/// 取得滑鼠選取的種類(MouseSelectType.Add Or MouseSelectType.Erase)
		/// </summary>
		/// <returns>MouseSelectType</returns>
		public MouseSelectType SelectType{
			get{
				return mType;
			}
		}
	}
	/// <summary>
	/// MouseSelectedWeeklySetEventHandler委派
	/// </summary>
	public delegate void MouseSelectedWeeklySetEventHandler(object sender, MouseSelectedWeeklySetEventArgs e);
	/// <summary>
	/// MouseSelectedDailySetEventHandler委派
	/// </summary>
	public delegate void MouseSelectedDailySetEventHandler(object sender, MouseSelectedDailySetEventArgs e);
	/// <summary>
	/// MouseSelectedDayOfWeekEventHandler委派
	/// </summary>
	public delegate void MouseSelectedDayOfWeekEventHandler(object sender, MouseSelectedDayOfWeekEventArgs e);
	/// <summary>
	/// 滑鼠選取型別
	/// MouseSelectType.Add : 增加一組TimeSet or WeeklySet至TimeScheduler
	/// MouseSelectType.Erase : 從TimeScheduler中扣除一組TimeSet or WeeklySet
	/// </summary>
	public enum MouseSelectType{
		/// <summary>
		/// WeeklyScheduler reports Add for left-button drags and Erase for right-button drags.
		/// </summary>
		Add,		//增加一組TimeSet or WeeklySet至TimeScheduler
		Erase,		//從TimeScheduler中扣除一組TimeSet or WeeklySet
	}

}
