/*
 * Lets a user build a weekly schedule of time periods, either by typing a begin and end day and
 * time or by clicking on two charts, and keeps the inputs and both charts in step. The weekly
 * chart holds the stored periods. When a day is chosen, a Once-mode button is pressed or settings
 * are loaded, the daily chart is cleared and rebuilt from the weekly chart's periods for that day.
 * In EveryDay mode an edit is applied to the daily chart directly and repeated once for each of
 * the seven days on the weekly chart. Hosts set the mode and inputs with initSchedulerUI, add
 * periods with LoadSettings, and read them back with GetSettings and the two getters.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

namespace ZalviTec {
	/// <summary>
	/// User control linking the mode radio buttons, the begin/end inputs, the weekly chart and the
	/// daily chart. The weekly chart holds the saved periods; the daily chart only shows one day of
	/// them.
	/// </summary>
	public class FormatScheduler : System.Windows.Forms.UserControl {
		#region 實例變數定義部分...
		/// <summary>
		/// Once keeps the chosen begin and end days. EveryDay applies the same hours to all seven
		/// days, each period starting and ending on the same day.
		/// </summary>
		public enum SelectScheduleMode {
			Once,
			EveryDay
		}
		#endregion

		/// <summary>
		/// Holds every stored period; GetSettings and the daily-chart rebuild both read from this
		/// control alone.
		/// </summary>
		private WeeklyScheduler weeklyScheduler1;
		/// <summary>
		/// Shows the periods of one day only; in Once mode it is rebuilt through
		/// LoadDailySetsFromWeeklySet, in EveryDay mode it is edited in place.
		/// </summary>
		private DailyScheduler dailyScheduler1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Only this button's Checked value is read to pick the mode; rdoEveryDay shares panel1
		/// with it, so the two are mutually exclusive.
		/// </summary>
		private System.Windows.Forms.RadioButton rdoOnce;
		private System.Windows.Forms.RadioButton rdoEveryDay;
		private System.Windows.Forms.ComboBox cboBeginDayOfWeek;
		private System.Windows.Forms.NumericUpDown udBeginHour;
		private System.Windows.Forms.NumericUpDown udBeginMinute;
		private System.Windows.Forms.ComboBox cboEndDayOfWeek;
		private System.Windows.Forms.NumericUpDown udEndHour;
		private System.Windows.Forms.NumericUpDown udEndMinute;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnErase;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Container created in InitializeComponent that owns toolTip1 and is released in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// InitializeRes must follow InitializeComponent, because it writes into the controls and
		/// into the combo item slots that InitializeComponent creates.
		/// </summary>
		public FormatScheduler() : base() {
			InitializeComponent();
			InitializeRes();

			rdoOnce.Checked = true;
			cboBeginDayOfWeek.SelectedIndex = 0;
			// Default period runs from Sunday to Monday.
			cboEndDayOfWeek.SelectedIndex = 1;
			// Both charts start empty, so a new control holds no periods until LoadSettings or a
			// button adds some.
			weeklyScheduler1.ClearAll();
			dailyScheduler1.ClearAll();
		}

		/// <summary>
		/// Replaces the texts set in InitializeComponent with resource strings; label2 and label4
		/// keep their ":" text.
		/// </summary>
		private void InitializeRes() {
			// Set the culture before reading any string so that every text comes from the current
			// thread's UI culture.
			SchedulerSetResource.Culture = Thread.CurrentThread.CurrentUICulture;

			rdoOnce.Text = SchedulerSetResource.FormatSchedulerI01;
			rdoEveryDay.Text = SchedulerSetResource.FormatSchedulerI02;
			label1.Text = SchedulerSetResource.FormatSchedulerI03;
			label3.Text = SchedulerSetResource.FormatSchedulerI04;
			// SetToolTip on the same toolTip1 replaces the tooltip text InitializeComponent gave
			// each button.
			toolTip1.SetToolTip(btnSelect, SchedulerSetResource.FormatSchedulerI05);
			toolTip1.SetToolTip(btnErase, SchedulerSetResource.FormatSchedulerI06);

			// Items are replaced in place, so the order stays Sunday to Saturday. SelectedIndex
			// therefore still equals the DayOfWeek value, Sunday being 0.
			cboBeginDayOfWeek.Items[0] = SchedulerSetResource.FormatScheduler_Sunday;
			cboBeginDayOfWeek.Items[1] = SchedulerSetResource.FormatScheduler_Monday;
			cboBeginDayOfWeek.Items[2] = SchedulerSetResource.FormatScheduler_Tuesday;
			cboBeginDayOfWeek.Items[3] = SchedulerSetResource.FormatScheduler_Wednesday;
			cboBeginDayOfWeek.Items[4] = SchedulerSetResource.FormatScheduler_Thursday;
			cboBeginDayOfWeek.Items[5] = SchedulerSetResource.FormatScheduler_Friday;
			cboBeginDayOfWeek.Items[6] = SchedulerSetResource.FormatScheduler_Saturday;

			// The end combo gets the same seven names in the same order, so both combos map index
			// to DayOfWeek in the same way.
			cboEndDayOfWeek.Items[0] = SchedulerSetResource.FormatScheduler_Sunday;
			cboEndDayOfWeek.Items[1] = SchedulerSetResource.FormatScheduler_Monday;
			cboEndDayOfWeek.Items[2] = SchedulerSetResource.FormatScheduler_Tuesday;
			cboEndDayOfWeek.Items[3] = SchedulerSetResource.FormatScheduler_Wednesday;
			cboEndDayOfWeek.Items[4] = SchedulerSetResource.FormatScheduler_Thursday;
			cboEndDayOfWeek.Items[5] = SchedulerSetResource.FormatScheduler_Friday;
			cboEndDayOfWeek.Items[6] = SchedulerSetResource.FormatScheduler_Saturday;
		}

		/// <summary>
		/// 清理所有正在使用的資源。
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Managed components are released only when disposing is true; base.Dispose runs in
			// both cases.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// 設計工具支援所需的方法 - 這個方法的內容
		/// 請不要使用程式碼編輯器修改。
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormatScheduler));
            this.rdoOnce = new System.Windows.Forms.RadioButton();
            this.weeklyScheduler1 = new ZalviTec.WeeklyScheduler();
            this.dailyScheduler1 = new ZalviTec.DailyScheduler();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rdoEveryDay = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.cboBeginDayOfWeek = new System.Windows.Forms.ComboBox();
            this.udBeginHour = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.udBeginMinute = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.cboEndDayOfWeek = new System.Windows.Forms.ComboBox();
            this.udEndMinute = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.udEndHour = new System.Windows.Forms.NumericUpDown();
            this.btnSelect = new System.Windows.Forms.Button();
            this.btnErase = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udBeginHour)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBeginMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEndMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEndHour)).BeginInit();
            this.SuspendLayout();
            // 
            // rdoOnce
            // 
            this.rdoOnce.Checked = true;
            this.rdoOnce.Location = new System.Drawing.Point(0, 0);
            this.rdoOnce.Name = "rdoOnce";
            this.rdoOnce.Size = new System.Drawing.Size(104, 24);
            this.rdoOnce.TabIndex = 0;
            this.rdoOnce.TabStop = true;
            this.rdoOnce.Text = "Once";
            this.rdoOnce.CheckedChanged += new System.EventHandler(this.rdoOnce_CheckedChanged);
            // 
            // weeklyScheduler1
            // 
            this.weeklyScheduler1.BackColor = System.Drawing.Color.White;
            this.weeklyScheduler1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.weeklyScheduler1.Location = new System.Drawing.Point(0, 27);
            this.weeklyScheduler1.Name = "weeklyScheduler1";
            this.weeklyScheduler1.Size = new System.Drawing.Size(204, 46);
            this.weeklyScheduler1.TabIndex = 1;
            this.weeklyScheduler1.onMouseSelectedWeeklySet += new ZalviTec.MouseSelectedWeeklySetEventHandler(this.weeklyScheduler1_onMouseSelectedWeeklySet);
            this.weeklyScheduler1.onMouseSelectedDayOfWeek += new ZalviTec.MouseSelectedDayOfWeekEventHandler(this.weeklyScheduler1_onMouseSelectedDayOfWeek);
            // 
            // dailyScheduler1
            // 
            this.dailyScheduler1.BackColor = System.Drawing.Color.White;
            this.dailyScheduler1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.dailyScheduler1.Location = new System.Drawing.Point(208, 27);
            this.dailyScheduler1.Name = "dailyScheduler1";
            this.dailyScheduler1.Size = new System.Drawing.Size(505, 46);
            this.dailyScheduler1.TabIndex = 2;
            this.dailyScheduler1.onMouseSelectedDailySet += new ZalviTec.MouseSelectedDailySetEventHandler(this.dailyScheduler1_onMouseSelectedDailySet);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rdoEveryDay);
            this.panel1.Controls.Add(this.rdoOnce);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(344, 26);
            this.panel1.TabIndex = 0;
            // 
            // rdoEveryDay
            // 
            this.rdoEveryDay.Location = new System.Drawing.Point(206, 0);
            this.rdoEveryDay.Name = "rdoEveryDay";
            this.rdoEveryDay.Size = new System.Drawing.Size(104, 24);
            this.rdoEveryDay.TabIndex = 1;
            this.rdoEveryDay.Text = "Every day";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 83);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 21);
            this.label1.TabIndex = 4;
            this.label1.Text = "Begin";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboBeginDayOfWeek
            // 
            this.cboBeginDayOfWeek.BackColor = System.Drawing.Color.White;
            this.cboBeginDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboBeginDayOfWeek.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboBeginDayOfWeek.Items.AddRange(new object[] {
            "Sunday",
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday"});
            this.cboBeginDayOfWeek.Location = new System.Drawing.Point(68, 80);
            this.cboBeginDayOfWeek.Name = "cboBeginDayOfWeek";
            this.cboBeginDayOfWeek.Size = new System.Drawing.Size(136, 24);
            this.cboBeginDayOfWeek.TabIndex = 3;
            // 
            // udBeginHour
            // 
            this.udBeginHour.BackColor = System.Drawing.Color.White;
            this.udBeginHour.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.udBeginHour.Location = new System.Drawing.Point(212, 80);
            this.udBeginHour.Maximum = new decimal(new int[] {
            23,
            0,
            0,
            0});
            this.udBeginHour.Name = "udBeginHour";
            this.udBeginHour.Size = new System.Drawing.Size(48, 23);
            this.udBeginHour.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label2.Location = new System.Drawing.Point(263, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(8, 23);
            this.label2.TabIndex = 7;
            this.label2.Text = ":";
            // 
            // udBeginMinute
            // 
            this.udBeginMinute.BackColor = System.Drawing.Color.White;
            this.udBeginMinute.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.udBeginMinute.Location = new System.Drawing.Point(276, 80);
            this.udBeginMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.udBeginMinute.Name = "udBeginMinute";
            this.udBeginMinute.Size = new System.Drawing.Size(48, 23);
            this.udBeginMinute.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label3.Location = new System.Drawing.Point(334, 83);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 21);
            this.label3.TabIndex = 9;
            this.label3.Text = "End";
            this.label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // cboEndDayOfWeek
            // 
            this.cboEndDayOfWeek.BackColor = System.Drawing.Color.White;
            this.cboEndDayOfWeek.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEndDayOfWeek.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.cboEndDayOfWeek.Items.AddRange(new object[] {
            "Sunday",
            "Monday",
            "Tuesday",
            "Wednesday",
            "Thursday",
            "Friday",
            "Saturday"});
            this.cboEndDayOfWeek.Location = new System.Drawing.Point(396, 80);
            this.cboEndDayOfWeek.Name = "cboEndDayOfWeek";
            this.cboEndDayOfWeek.Size = new System.Drawing.Size(136, 24);
            this.cboEndDayOfWeek.TabIndex = 6;
            // 
            // udEndMinute
            // 
            this.udEndMinute.BackColor = System.Drawing.Color.White;
            this.udEndMinute.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.udEndMinute.Location = new System.Drawing.Point(599, 80);
            this.udEndMinute.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.udEndMinute.Name = "udEndMinute";
            this.udEndMinute.Size = new System.Drawing.Size(48, 23);
            this.udEndMinute.TabIndex = 8;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label4.Location = new System.Drawing.Point(588, 80);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(8, 23);
            this.label4.TabIndex = 12;
            this.label4.Text = ":";
            // 
            // udEndHour
            // 
            this.udEndHour.BackColor = System.Drawing.Color.White;
            this.udEndHour.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.udEndHour.Location = new System.Drawing.Point(540, 80);
            this.udEndHour.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.udEndHour.Name = "udEndHour";
            this.udEndHour.Size = new System.Drawing.Size(48, 23);
            this.udEndHour.TabIndex = 7;
            // 
            // btnSelect
            // 
            this.btnSelect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnSelect.Image")));
            this.btnSelect.Location = new System.Drawing.Point(651, 79);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(25, 25);
            this.btnSelect.TabIndex = 9;
            this.toolTip1.SetToolTip(this.btnSelect, "Apply selected period into schedule");
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // btnErase
            // 
            this.btnErase.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.btnErase.Image = ((System.Drawing.Image)(resources.GetObject("btnErase.Image")));
            this.btnErase.Location = new System.Drawing.Point(683, 79);
            this.btnErase.Name = "btnErase";
            this.btnErase.Size = new System.Drawing.Size(25, 25);
            this.btnErase.TabIndex = 10;
            this.toolTip1.SetToolTip(this.btnErase, "Erase selected period schedule");
            this.btnErase.Click += new System.EventHandler(this.btnErase_Click);
            // 
            // FormatScheduler
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(157)), ((System.Byte)(185)), ((System.Byte)(200)));
            this.Controls.Add(this.btnErase);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.udEndMinute);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.udEndHour);
            this.Controls.Add(this.cboEndDayOfWeek);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.udBeginMinute);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.udBeginHour);
            this.Controls.Add(this.cboBeginDayOfWeek);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dailyScheduler1);
            this.Controls.Add(this.weeklyScheduler1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "FormatScheduler";
            this.Size = new System.Drawing.Size(713, 106);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.udBeginHour)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udBeginMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEndMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udEndHour)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		#region public define
		public void initSchedulerUI(SelectScheduleMode initScheduleMode, WeeklySet initWeeklySet) {
			if (initScheduleMode == SelectScheduleMode.Once) {
				// If EveryDay was on, this unchecks rdoEveryDay and raises rdoOnce_CheckedChanged,
				// which re-enables the day combos and mouse selection; if Once was already on, no
				// event fires.
				rdoOnce.Checked = true;
			}
			else {
				rdoEveryDay.Checked = true;
				// Same state rdoOnce_CheckedChanged sets for EveryDay: the day choice is locked.
				weeklyScheduler1.CanMouseSelect = false;
				cboBeginDayOfWeek.Enabled = false;
				cboEndDayOfWeek.Enabled = false;
			}
			// Each value must lie within its NumericUpDown range, or the setter throws. Hours run
			// 0–23, end hour 0–24 and minutes 0–59.
			cboBeginDayOfWeek.SelectedIndex = (int)initWeeklySet.BeginDayOfWeek;
			udBeginHour.Value = (decimal)initWeeklySet.BeginHour;
			udBeginMinute.Value = (decimal)initWeeklySet.BeginMinute;
			cboEndDayOfWeek.SelectedIndex = (int)initWeeklySet.EndDayOfWeek;
			udEndHour.Value = (decimal)initWeeklySet.EndHour;
			udEndMinute.Value = (decimal)initWeeklySet.EndMinute;
			// Both charts are emptied here, so periods must be loaded after this call, not before.
			weeklyScheduler1.ClearAll();
			dailyScheduler1.ClearAll();
		}
		/// <summary>
		/// Reads only rdoEveryDay; any other state is reported as Once.
		/// </summary>
		public SelectScheduleMode GetCurrentUIAboutSelectScheduleMode() {
			SelectScheduleMode schMode = SelectScheduleMode.Once;
			if (rdoEveryDay.Checked) {
				schMode = SelectScheduleMode.EveryDay;
			}
			return schMode;
		}
		/// <summary>
		/// Returns the inputs as they stand. The end-hour check that btnSelect_Click makes is not
		/// applied here.
		/// </summary>
		public WeeklySet GetCurrectUIAboutSelectWeeklySet() {
			// Casting the index relies on the combo order matching DayOfWeek.
			DayOfWeek beginDayOfWeek = (DayOfWeek)cboBeginDayOfWeek.SelectedIndex;
			int beginHour = (int)udBeginHour.Value;
			int beginMinute = (int)udBeginMinute.Value;
			DayOfWeek endDayOfWeek = (DayOfWeek)cboEndDayOfWeek.SelectedIndex;
			int endHour = (int)udEndHour.Value;
			int endMinute = (int)udEndMinute.Value;
			WeeklySet weeklySet = new WeeklySet(
				beginDayOfWeek, beginHour, beginMinute,
				endDayOfWeek, endHour, endMinute);
			return weeklySet;
		}
		/// <summary>
		/// Only the charts are emptied; the mode and the input fields keep their values.
		/// </summary>
		public void ClearSettings() {
			weeklyScheduler1.ClearAll();
			dailyScheduler1.ClearAll();
		}
		/// <summary>
		/// Adds to the periods already on the chart without clearing them first. A null or empty
		/// array changes nothing, including the daily chart.
		/// </summary>
		public void LoadSettings(WeeklySet[] weeklySets) {
			if (weeklySets == null || weeklySets.Length == 0) {
				return;
			}
			// Each period is first made the weekly chart's selection and then added; the same
			// select-then-add pairing is used for every change in this control.
			for (int i = 0; i < weeklySets.Length; i++) {
				WeeklySet weeklySet = (WeeklySet)weeklySets[i];
				weeklyScheduler1.SelectWeeklySet(weeklySet);
				weeklyScheduler1.AddSelectWeeklySet();
			}
			// 單獨執行下列這個方法主要因為這個畫面只同時顯示一個 DailyScheduler
			LoadDailySetsFromWeeklySet(weeklyScheduler1.GetSelDayOfWeek());
		}
		/// <summary>
		/// Only the weekly chart is read; the daily chart is derived from it.
		/// </summary>
		public WeeklySet[] GetSettings() {
			return weeklyScheduler1.GetAllWeeklySets();
		}
		public DayOfWeek GetSelDayOfWeek() {
			return weeklyScheduler1.GetSelDayOfWeek();
		}
		#endregion

		/// <summary>
		/// Rebuilds the daily chart from scratch for one day. Periods that do not touch that day
		/// yield null and are skipped.
		/// </summary>
		private void LoadDailySetsFromWeeklySet(DayOfWeek specifyDayOfWeek) {
			// Clearing first keeps periods from the previously shown day off the chart.
			dailyScheduler1.ClearAll();
			WeeklySet[] weeklySets = weeklyScheduler1.GetAllWeeklySets();
			// A null result from GetAllWeeklySets leaves the daily chart empty.
			if (weeklySets != null) {
				for (int i = 0; i <= weeklySets.Length - 1; i++) {
					DailySet dailySet = WeeklySet.GetDailySetFromWeeklySet(weeklySets[i], specifyDayOfWeek);
					if (dailySet != null) {
						dailyScheduler1.SelectDailySet(dailySet);
						dailyScheduler1.AddSelectDailySet();
					}
				}
			}
		}

		private void btnSelect_Click(object sender, System.EventArgs e) {
			// 先處理不合乎時間原則之輸入
			if ((int)udEndHour.Value == 24 && (int)udEndMinute.Value != 0) {
				// End hour 24 is allowed only as 24:00, the end of the day. For example, 24:15 is
				// refused and no chart changes.
				MessageBox.Show(
					SchedulerSetResource.FormatSchedulerU01,
					SchedulerSetResource.FormatSchedulerU02,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// 處理正確輸入之資料
			DayOfWeek beginDayOfWeek = (DayOfWeek)cboBeginDayOfWeek.SelectedIndex;
			int beginHour = (int)udBeginHour.Value;
			int beginMinute = (int)udBeginMinute.Value;
			DayOfWeek endDayOfWeek = (DayOfWeek)cboEndDayOfWeek.SelectedIndex;
			int endHour = (int)udEndHour.Value;
			int endMinute = (int)udEndMinute.Value;
			WeeklySet weeklySet = null;
			// Once mode stores a single period from the chosen begin day and time to the chosen
			// end day and time, which may span several days.
			if (rdoOnce.Checked) {
				weeklySet = new WeeklySet(
					beginDayOfWeek, beginHour, beginMinute,
					endDayOfWeek, endHour, endMinute);
				// Select the begin day first so the weekly chart and the reloaded daily chart show
				// the same day. A multi-day period shows only its begin-day part.
				weeklyScheduler1.SelectDayOfWeek(weeklySet.BeginDayOfWeek);
				weeklyScheduler1.SelectWeeklySet(weeklySet);
				weeklyScheduler1.AddSelectWeeklySet();
				// The daily chart is rebuilt from the weekly chart, so it shows what the weekly
				// chart now holds for the begin day, not just the typed range.
				LoadDailySetsFromWeeklySet(weeklySet.BeginDayOfWeek);
			}
			else {
				// 先處理 dailyScheduler1 部分
				DailySet dailySet = new DailySet(beginHour, beginMinute, endHour, endMinute);
				// In EveryDay mode the daily chart is edited directly rather than rebuilt. Its
				// content is the same for every day.
				dailyScheduler1.SelectDailySet(dailySet);
				// The weekly chart's selected day is not changed in this mode.
				dailyScheduler1.AddSelectDailySet();
				// 再處理 weeklyScheduler1 部分
				foreach (DayOfWeek dayOfWeek in Enum.GetValues(typeof(DayOfWeek))) {
					// For example, 08:00–17:30 becomes seven periods, from Sunday 08:00–Sunday
					// 17:30 through Saturday 08:00–Saturday 17:30.
					weeklySet = new WeeklySet(
							dayOfWeek, beginHour, beginMinute, dayOfWeek, endHour, endMinute);
					weeklyScheduler1.SelectWeeklySet(weeklySet);
					weeklyScheduler1.AddSelectWeeklySet();
				}
			}
		}

		/// <summary>
		/// No end-hour check runs before erasing; the typed values are used as they are.
		/// </summary>
		private void btnErase_Click(object sender, System.EventArgs e) {
			DayOfWeek beginDayOfWeek = (DayOfWeek)cboBeginDayOfWeek.SelectedIndex;
			int beginHour = (int)udBeginHour.Value;
			int beginMinute = (int)udBeginMinute.Value;
			DayOfWeek endDayOfWeek = (DayOfWeek)cboEndDayOfWeek.SelectedIndex;
			int endHour = (int)udEndHour.Value;
			int endMinute = (int)udEndMinute.Value;
			WeeklySet weeklySet = null;
			if (rdoOnce.Checked) {
				weeklySet = new WeeklySet(
					beginDayOfWeek, beginHour, beginMinute,
					endDayOfWeek, endHour, endMinute);
				// Mirrors btnSelect_Click, with erase in place of add.
				weeklyScheduler1.SelectDayOfWeek(weeklySet.BeginDayOfWeek);
				weeklyScheduler1.SelectWeeklySet(weeklySet);
				// Erasing uses the same select-then-act pairing as adding, with
				// EraseSelectWeeklySet in place of AddSelectWeeklySet.
				weeklyScheduler1.EraseSelectWeeklySet();
				LoadDailySetsFromWeeklySet(weeklySet.BeginDayOfWeek);
			}
			else {
				// 先處理 dailyScheduler1 部分
				DailySet dailySet = new DailySet(beginHour, beginMinute, endHour, endMinute);
				dailyScheduler1.SelectDailySet(dailySet);
				// As in btnSelect_Click, the daily chart is erased in place and the same hours are
				// then erased from each of the seven days.
				dailyScheduler1.EraseSelectDailySet();
				// 再處理 weeklyScheduler1 部分
				foreach (DayOfWeek dayOfWeek in Enum.GetValues(typeof(DayOfWeek))) {
					weeklySet = new WeeklySet(
						dayOfWeek, beginHour, beginMinute, dayOfWeek, endHour, endMinute);
					weeklyScheduler1.SelectWeeklySet(weeklySet);
					weeklyScheduler1.EraseSelectWeeklySet();
				}
			}
		}

		/// <summary>
		/// In EveryDay mode every period covers all days. Mouse selection on the weekly chart and
		/// the day combos are therefore disabled.
		/// </summary>
		private void rdoOnce_CheckedChanged(object sender, System.EventArgs e) {
			// Runs both when rdoOnce becomes checked and when it becomes unchecked, so it also
			// covers the switch to EveryDay; rdoEveryDay has no handler of its own.
			if (rdoOnce.Checked) {
				weeklyScheduler1.CanMouseSelect = true;
				cboBeginDayOfWeek.Enabled = true;
				cboEndDayOfWeek.Enabled = true;
			}
			else {
				weeklyScheduler1.CanMouseSelect = false;
				cboBeginDayOfWeek.Enabled = false;
				cboEndDayOfWeek.Enabled = false;
			}
		}

		/// <summary>
		/// Clicking a day shows that day's periods on the daily chart.
		/// </summary>
		private void weeklyScheduler1_onMouseSelectedDayOfWeek(object sender, MouseSelectedDayOfWeekEventArgs e) {
			// Only the daily chart changes; the input fields keep their values.
			LoadDailySetsFromWeeklySet(e.NewSelectedDayOfWeek);
		}

		// 當使用者在 weeklyScheduler1 的面板上單擊滑鼠想選取 WeeklySet 時
		// 同步工作天、dailyScheduler1 之工作時間及輸入欄位
		private void weeklyScheduler1_onMouseSelectedWeeklySet(object sender, MouseSelectedWeeklySetEventArgs e) {
			// 先同步工作天的 Label
			weeklyScheduler1.SelectDayOfWeek(e.NewSelectedWeeklySet.BeginDayOfWeek);
			// 再同步 dailyScheduler1 之工作時間
			LoadDailySetsFromWeeklySet(e.NewSelectedWeeklySet.BeginDayOfWeek);
			// 再處理被選到的 weeklySet 表達於工作排程及畫面中...
			WeeklySet selectedWeeklySet = weeklyScheduler1.GetSelectedWeeklySet();
			// Writing the clicked period back into the inputs lets Select and Erase act on it
			// directly.
			cboBeginDayOfWeek.SelectedIndex = (int)selectedWeeklySet.BeginDayOfWeek;
			// These values come from GetSelectedWeeklySet, not from the event's period. The end
			// combo therefore shows the period's own end day, which may differ from its begin day.
			udBeginHour.Value = (decimal)selectedWeeklySet.BeginHour;
			udBeginMinute.Value = (decimal)selectedWeeklySet.BeginMinute;
			cboEndDayOfWeek.SelectedIndex = (int)selectedWeeklySet.EndDayOfWeek;
			udEndHour.Value = (decimal)selectedWeeklySet.EndHour;
			udEndMinute.Value = (decimal)selectedWeeklySet.EndMinute;
		}

		// 當使用者在 dailyScheduler1 的面板上單擊滑鼠時所繼承而來事件
		private void dailyScheduler1_onMouseSelectedDailySet(object sender, MouseSelectedDailySetEventArgs e) {
			// Only the hours and minutes of the clicked range are used; the day comes from the
			// weekly chart.
			DailySet dailySet = e.NewSelectedDailySet;
			if (rdoOnce.Checked) {
				// A click on the daily chart applies to the day currently selected on the weekly
				// chart. The period begins and ends on that day.
				DayOfWeek currentDayOfWeek = weeklyScheduler1.GetSelDayOfWeek();
				// For example, with Tuesday selected, a click on 09:00–12:00 gives Tuesday 09:00
				// to Tuesday 12:00.
				WeeklySet weeklySet = new WeeklySet(
					currentDayOfWeek, dailySet.BeginHour, dailySet.BeginMinute,
					currentDayOfWeek, dailySet.EndHour, dailySet.EndMinute);
				weeklyScheduler1.SelectWeeklySet(weeklySet);
				// SelectType decides whether the clicked range is added or erased.
				if (e.SelectType == MouseSelectType.Add) {
					weeklyScheduler1.AddSelectWeeklySet();
				}
				else {
					weeklyScheduler1.EraseSelectWeeklySet();
				}
				// The inputs now echo the clicked range on the current day, so pressing Select or
				// Erase next repeats the same period.
				cboBeginDayOfWeek.SelectedIndex = (int)currentDayOfWeek;
				udBeginHour.Value = (decimal)dailySet.BeginHour;
				udBeginMinute.Value = (decimal)dailySet.BeginMinute;
				cboEndDayOfWeek.SelectedIndex = (int)currentDayOfWeek;
				udEndHour.Value = (decimal)dailySet.EndHour;
				udEndMinute.Value = (decimal)dailySet.EndMinute;
			}
			else {
				// The click is mirrored to all seven days. The day combos are disabled in this
				// mode and are left as they are.
				WeeklySet weeklySet;
				// One period per day is built from the same hours, seven in total, and each is
				// added or erased according to SelectType.
				if (e.SelectType == MouseSelectType.Add) {
					foreach (DayOfWeek dayOfWeek in Enum.GetValues(typeof(DayOfWeek))) {
						weeklySet = new WeeklySet(
							dayOfWeek, dailySet.BeginHour, dailySet.BeginMinute,
							dayOfWeek, dailySet.EndHour, dailySet.EndMinute);
						weeklyScheduler1.SelectWeeklySet(weeklySet);
						weeklyScheduler1.AddSelectWeeklySet();
					}
				}
				else {
					foreach (DayOfWeek dayOfWeek in Enum.GetValues(typeof(DayOfWeek))) {
						weeklySet = new WeeklySet(
							dayOfWeek, dailySet.BeginHour, dailySet.BeginMinute,
							dayOfWeek, dailySet.EndHour, dailySet.EndMinute);
						weeklyScheduler1.SelectWeeklySet(weeklySet);
						weeklyScheduler1.EraseSelectWeeklySet();
					}
				}
				// Only the time fields are updated, so the next button press uses the clicked
				// hours for every day.
				udBeginHour.Value = (decimal)dailySet.BeginHour;
				udBeginMinute.Value = (decimal)dailySet.BeginMinute;
				udEndHour.Value = (decimal)dailySet.EndHour;
				udEndMinute.Value = (decimal)dailySet.EndMinute;
			}
		}
	}
}
