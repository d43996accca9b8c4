/*
 * Turns a ToolStrip into a tab bar: clicking a TabStripButton makes it the single selected tab.
 * The nested renderer paints tab backgrounds and text from each button's selected and hot state.
 * SelectedTab keeps two records of the selection in step: the strip's field and each button's
 * IsSelected flag. The nested renderer is used only while RenderStyle is System; other modes use
 * stock rendering without the tab look.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace IPSurveillance.Forms.Controls
{
	/// <summary>
	/// A tool strip whose TabStripButtons act as tabs: a click selects one and raises SelectedTabChanged.
	/// </summary>
	public class TabStrip : ToolStrip
	{
		private TabStripButton selectedTab;
		private ToolStripRenderMode renderStyle = ToolStripRenderMode.System;
		private bool flipButtons;
		private bool useVisualStyles;

		public event EventHandler<SelectedTabChangedEventArgs> SelectedTabChanged;

		public TabStrip()
		{
			this.Renderer = new TabStripRenderer(this);
		}

		public bool FlipButtons
		{
			get { return this.flipButtons; }
			set { this.flipButtons = value; }
		}

		/// <summary>
		/// Draws the tabs with the system's tab look where visual styles are on.
		/// </summary>
		public bool UseVisualStyles
		{
			get { return this.useVisualStyles; }
			set { this.useVisualStyles = value; this.Invalidate(); }
		}

		/// <summary>
		/// System draws the tabs with the strip's own renderer; any other mode hands them to that mode.
		/// </summary>
		public ToolStripRenderMode RenderStyle
		{
			get { return this.renderStyle; }
			set
			{
				this.renderStyle = value;
				if (value == ToolStripRenderMode.System)
					this.Renderer = new TabStripRenderer(this);
				else
					this.RenderMode = value;
			}
		}

		public TabStripButton SelectedTab
		{
			get { return this.selectedTab; }
			set
			{
				// Re-selecting the current tab returns early, so no repaint or event happens.
				if (this.selectedTab == value)
					return;
				// The old tab is cleared first, so through this setter at most one button has
				// IsSelected set.
				if (this.selectedTab != null)
					this.selectedTab.IsSelected = false;
				this.selectedTab = value;
				if (value != null)
					value.IsSelected = true;
				this.Invalidate();
				// The event fires after the state change and repaint request, and also when value
				// is null, in which case handlers get a null SelectedTab.
				if (this.SelectedTabChanged != null)
					this.SelectedTabChanged(this, new SelectedTabChangedEventArgs(value));
			}
		}

		protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
		{
			TabStripButton tab = e.ClickedItem as TabStripButton;
			// Items that are not tabs pass through untouched; the base call then raises
			// ItemClicked for every item, after any selection change.
			if (tab != null)
				this.SelectedTab = tab;
			base.OnItemClicked(e);
		}

		private class TabStripRenderer : ToolStripSystemRenderer
		{
			private TabStrip owner;

			public TabStripRenderer(TabStrip owner)
			{
				this.owner = owner;
			}

			protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
			{
				TabStripButton tab = e.Item as TabStripButton;
				if (tab == null)
				{
					base.OnRenderButtonBackground(e);
					return;
				}
				Rectangle bounds = new Rectangle(Point.Empty, tab.Size);
				// IsSelected, the chosen tab, wins over Selected, the item's highlight state, so a
				// chosen tab under the mouse still draws as selected.
				if (this.owner.UseVisualStyles && Application.RenderWithVisualStyles && VisualStyleRenderer.IsSupported)
					TabRenderer.DrawTabItem(e.Graphics, bounds, tab.IsSelected ? TabItemState.Selected : tab.Selected ? TabItemState.Hot : TabItemState.Normal);
				else if (tab.IsSelected || tab.Selected)
				{
					// Without visual styles, a chosen tab is drawn sunken on the lightest colour
					// and a hot one raised on a lighter colour. A plain tab gets no background at
					// all.
					e.Graphics.FillRectangle(tab.IsSelected ? SystemBrushes.ControlLightLight : SystemBrushes.ControlLight, bounds);
					ControlPaint.DrawBorder3D(e.Graphics, bounds, tab.IsSelected ? Border3DStyle.Sunken : Border3DStyle.RaisedInner);
				}
			}

			protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
			{
				TabStripButton tab = e.Item as TabStripButton;
				if (tab != null && tab.IsSelected)
				{
					// A null SelectedFont keeps the item's normal font.
					e.TextColor = tab.SelectedTextColor;
					if (tab.SelectedFont != null)
						e.TextFont = tab.SelectedFont;
				}
				else if (tab != null && tab.Selected)
					e.TextColor = tab.HotTextColor;
				// The base call draws the text with the colour and font chosen above.
				base.OnRenderItemText(e);
			}
		}
	}

	/// <summary>
	/// One tab of a TabStrip.
	/// </summary>
	public class TabStripButton : ToolStripButton
	{
		private bool isSelected;
		private Color hotTextColor = SystemColors.ControlText;
		private Color selectedTextColor = SystemColors.ControlText;
		private Font selectedFont;

		public bool IsSelected
		{
			get { return this.isSelected; }
			// Checked mirrors IsSelected so that stock rendering still shows the tab as pressed.
			// Setting this directly does not update the strip's SelectedTab.
			set { this.isSelected = value; this.Checked = value; this.Invalidate(); }
		}

		public Color HotTextColor
		{
			get { return this.hotTextColor; }
			set { this.hotTextColor = value; }
		}

		public Color SelectedTextColor
		{
			get { return this.selectedTextColor; }
			set { this.selectedTextColor = value; }
		}

		public Font SelectedFont
		{
			get { return this.selectedFont; }
			set { this.selectedFont = value; }
		}
	}

	public class SelectedTabChangedEventArgs : EventArgs
	{
		private TabStripButton selectedTab;

		public SelectedTabChangedEventArgs(TabStripButton selectedTab)
		{
			this.selectedTab = selectedTab;
		}

		public TabStripButton SelectedTab
		{
			get { return this.selectedTab; }
		}
	}
}
