/*
 * A user control that lets the user pick a monitor split layout (one, four, six or eight regions)
 * and one numbered region inside it, then raises LayoutLocationChanged with the chosen mode and
 * region number. Each mode has its own TableLayoutPanel whose Tag holds the mode's integer value,
 * and each region is a TextPanel whose Text holds its number; the code finds layouts and regions
 * by parsing those strings. Setting SequenceViewMode shows the matching layout, hides the others
 * and selects region 1, while clicking a region in the shown layout moves the highlight. mScreenID
 * and the two background colors are shared state read whenever the highlight is repainted.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace IPSurveillance.Forms.Controls
{
    public partial class ctlSeqTypeSet : UserControl
    {
        /// <summary>
        /// Each value equals the number of regions in its layout and the Tag of the matching
        /// TableLayoutPanel, so the casts between this enum and a parsed Tag depend on those
        /// numbers staying in step.
        /// </summary>
        public enum SeqViewMode
        {
            Division1 =1,
            Division4 = 4,
            Division6 = 6,
            Division8 = 8
        }

        /// <summary>
        /// Immutable payload for LayoutLocationChanged, carrying the layout mode and the 1-based
        /// number of the selected region.
        /// </summary>
        public class LayoutLocationChangedEventArgs : EventArgs
        {
            private readonly int screenID;
            private readonly SeqViewMode mode;

            public LayoutLocationChangedEventArgs(SeqViewMode mode, int screenID)
            {
                this.mode = mode;
                this.screenID = screenID;
            }

            public SeqViewMode ViewMode { get { return mode; } }
            public int ScreenID { get { return screenID; } }
        }

        /// <summary>
        /// Starts at the enum's default of 0, which matches no member, so the constructor's
        /// assignment of Division1 always counts as a change and runs SetViewMode.
        /// </summary>
        private SeqViewMode mSeqViewMode;
        private Color mSelectedColor;
        private Color mNonSelectedColor;
        private Color mNumberColor;
        /// <summary>
        /// Number of the highlighted region; only SetSelectedArea updates it, and only when a
        /// region with the requested number exists, so an unknown number leaves the previous value.
        /// </summary>
        private int mScreenID;

        public delegate void LayoutLocationChangedCallBack(object sender, LayoutLocationChangedEventArgs e);
        /// <summary>
        /// Backing delegate for LayoutLocationChanged, shared by the event accessors and by the Add
        /// and Remove methods below.
        /// </summary>
        private LayoutLocationChangedCallBack bg;
        public event LayoutLocationChangedCallBack LayoutLocationChanged {
            // Synchronized makes each accessor lock on this instance, so concurrent subscribe and
            // unsubscribe calls do not lose handlers.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { bg += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { bg -= value; }
        }

        /// <summary>
        /// Builds the event arguments only when at least one handler is attached; handlers run
        /// synchronously on the calling thread.
        /// </summary>
        private void OnLayoutLocationChanged(SeqViewMode mode,int screenID) {
            if (bg != null) {
                LayoutLocationChangedEventArgs e = new LayoutLocationChangedEventArgs(mode, screenID);
                bg(this, e);
            }
        }

        /// <summary>
        /// Method form of subscribing; it adds to the same delegate as the event but without the
        /// Synchronized lock.
        /// </summary>
        public void AddOnLayoutLocationChanged(LayoutLocationChangedCallBack handler)
        {
            if (bg == null)
            {
                bg = handler;
            }
            else
            {
                bg += handler;
            }
        }

        public void RemoveOnLayoutLocationChanged(LayoutLocationChangedCallBack handler)
        {
            bg -= handler;
        }

        /// <summary>
        /// Every region panel shares one click handler, which reads the mode and number from the
        /// clicked panel itself rather than from which field was clicked.
        /// </summary>
        public ctlSeqTypeSet() {
            InitializeComponent();

            tp11.Click += new EventHandler(TextPanel_Click);
            tp41.Click += new EventHandler(TextPanel_Click);
            tp42.Click += new EventHandler(TextPanel_Click);
            tp43.Click += new EventHandler(TextPanel_Click);
            tp44.Click += new EventHandler(TextPanel_Click);
            tp61.Click += new EventHandler(TextPanel_Click);
            tp62.Click += new EventHandler(TextPanel_Click);
            tp63.Click += new EventHandler(TextPanel_Click);
            tp64.Click += new EventHandler(TextPanel_Click);
            tp65.Click += new EventHandler(TextPanel_Click);
            tp66.Click += new EventHandler(TextPanel_Click);
            tp81.Click += new EventHandler(TextPanel_Click);
            tp82.Click += new EventHandler(TextPanel_Click);
            tp83.Click += new EventHandler(TextPanel_Click);
            tp84.Click += new EventHandler(TextPanel_Click);
            tp85.Click += new EventHandler(TextPanel_Click);
            tp86.Click += new EventHandler(TextPanel_Click);
            tp87.Click += new EventHandler(TextPanel_Click);
            tp88.Click += new EventHandler(TextPanel_Click);

            mScreenID = 0;

            //自定義屬性
            mSelectedColor = Color.Lavender;
            mNonSelectedColor = SystemColors.Control;
            mNumberColor = SystemColors.ControlText;
            // The colors are assigned first because this assignment calls SetViewMode, which
            // paints region 1 with mSelectedColor and the rest with mNonSelectedColor. Example:
            // Division1 shows Seq1_Layout, highlights tp11 and sets mScreenID to 1.
            SequenceViewMode = SeqViewMode.Division1;
        }

        [Category("Monitor Setting")]
        [DefaultValue(typeof(SeqViewMode), "Division1")]
        [Description("設定或取得螢幕(Monitor)的分割模式")]
        public SeqViewMode SequenceViewMode {
            get { return mSeqViewMode; }
            // Assigning the current mode does nothing and raises no event; a new mode rebuilds the
            // display and reports the new mode with region 1, since SetViewMode has just reset
            // mScreenID.
            set {
                if (mSeqViewMode != value)
                {
                    mSeqViewMode = value;
                    SetViewMode(mSeqViewMode);

                    OnLayoutLocationChanged(mSeqViewMode,mScreenID);
                }
            }
        }

        [Category("Monitor Setting")]
        [DefaultValue(typeof(Color), "Lavender")]
        [Description("設定或取得選擇位置的背景色")]
        public Color SelectedLocationBackColor {
            get { return mSelectedColor; }
            // Repaints only the layout of the current mode, keeping the same selected region, so
            // the new color shows at once.
            set
            {
                mSelectedColor = value;
                TableLayoutPanel layout = FindLayoutFromMode(SequenceViewMode);
                SetSelectedArea(layout,mScreenID );
            }
        }

        [Category("Monitor Setting")]
        [DefaultValue(typeof(Color), "Control")]
        [Description("設定或取得未選擇位置的背景色")]
        public Color NonSelectedLocationBackColor {
            get { return mNonSelectedColor; }
            set
            {
                mNonSelectedColor = value;
                TableLayoutPanel layout = FindLayoutFromMode(SequenceViewMode);
                SetSelectedArea(layout, mScreenID);
            }
        }

        [Category("Monitor Setting")]
        [DefaultValue(typeof(Color), "ControlText")]
        [Description("設定或取得位置編號的顏色")]
        public Color NumberColor {
            get { return mNumberColor; }
            // Applies the color to the numbers of every region in every layout, hidden ones
            // included.
            set {
                mNumberColor = value;
                SetNumberColor(mNumberColor);
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid because it is read-only runtime state.
        /// </summary>
        [Browsable(false)]
        public int SelectedScreenID { get { return mScreenID; } }

        #region Private functions.

        /// <summary>
        /// Acts only on panels whose layout is visible. Example: clicking tp63 while Division6 is
        /// shown with region 1 selected parses Text "3" and Tag "6", highlights region 3 and raises
        /// the event with (Division6, 3); clicking the selected region again raises nothing.
        /// </summary>
        private void TextPanel_Click(object sender, EventArgs e)
        {
            TextPanel number = sender as TextPanel;
            TableLayoutPanel layout = number.Parent as TableLayoutPanel;

            if (number != null && layout != null && layout.Visible)
            {
                int screenid = int.Parse(number.Text);
                SeqViewMode mode = (SeqViewMode)(int.Parse(layout.Tag.ToString()));

                // mSeqViewMode itself is not changed here; the click only moves the highlight
                // within the shown layout.
                if (mSeqViewMode != mode || mScreenID != screenid)
                {
                    SetSelectedArea(layout, screenid);
                    OnLayoutLocationChanged(mode, screenid);
                }
            }
        }

        /// <summary>
        /// Scans the control's direct children for the first TableLayoutPanel whose Tag parses to
        /// the mode's value; returns null when none matches, which SetSelectedArea treats as
        /// nothing to do.
        /// </summary>
        private TableLayoutPanel FindLayoutFromMode(SeqViewMode mode)
        {
            TableLayoutPanel result = null;

            for (int i = 0; i <= this.Controls.Count - 1; i++)
            {
                TableLayoutPanel layout = (TableLayoutPanel)(this.Controls[i] as TableLayoutPanel);
                if (layout != null && int.Parse(layout.Tag.ToString()) == (int)mode)
                {
                    result = layout;
                    break;
                }
            }

            return result;
        }

        private void SetNumberColor(Color clr)
        {
            for (int i = 0; i <= this.Controls.Count - 1; i++)
            {
                TableLayoutPanel layout = (TableLayoutPanel)(this.Controls[i] as TableLayoutPanel);
                if (layout != null)
                {
                    for (int j = 0; j <= layout.Controls.Count - 1; j++)
                    {
                        TextPanel number = (layout.Controls[j] as TextPanel);
                        if (number != null)
                        {
                            number.ForeColor = clr;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the matching layout visible and docked to fill the control with region 1 selected;
        /// layouts that were showing are hidden, undocked and repainted with the non-selected
        /// color, so switching back later starts clean.
        /// </summary>
        private void SetViewMode(SeqViewMode mode)
        {
            for (int i = 0; i <= this.Controls.Count - 1; i++)
            {
                TableLayoutPanel layout = (TableLayoutPanel)(this.Controls[i] as TableLayoutPanel);
                if (layout != null)
                {
                    if (int.Parse(layout.Tag.ToString()) == (int)mode)
                    {
                        layout.Visible = true;
                        layout.Dock = DockStyle.Fill;
                        SetSelectedArea(layout, 1);
                    }
                    else if (layout.Visible)
                    {
                        layout.Visible = false;
                        layout.Dock = DockStyle.None;
                        ClearSelectedArea(layout);
                    }
                }
            }
        }

        /// <summary>
        /// Paints every region of the layout with the non-selected color without touching
        /// mScreenID.
        /// </summary>
        private void ClearSelectedArea(TableLayoutPanel layout)
        {
            if (layout == null)
                return;

            for (int i = 0; i <= layout.Controls.Count - 1; i++)
            {
                TextPanel number = (layout.Controls[i] as TextPanel);
                if (number != null)
                {
                    number.BackColor = mNonSelectedColor;
                }
            }
        }

        /// <summary>
        /// Does nothing for a null or hidden layout, which is why SetViewMode makes a layout
        /// visible before calling it. Otherwise the region whose number equals screenID gets the
        /// selected color and becomes mScreenID, and every other region gets the non-selected
        /// color.
        /// </summary>
        private void SetSelectedArea(TableLayoutPanel layout, int screenID)
        {
            if (layout != null && layout.Visible)
            {
                for (int index = 0; index <= layout.Controls.Count - 1; index++)
                {
                    TextPanel number = (layout.Controls[index] as TextPanel);

                    if (number != null)
                    {
                        if (int.Parse(number.Text) == screenID)
                        {
                            number.BackColor = mSelectedColor;
                            mScreenID = screenID;
                        }
                        else
                        {
                            number.BackColor = mNonSelectedColor;
                        }
                    }
                }
            }
        }

        #endregion
    }
}
