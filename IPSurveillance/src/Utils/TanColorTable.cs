/*
 * Supplies a custom palette for WinForms tool strips, menus and separators by overriding
 * ProfessionalColorTable, which a ToolStripProfessionalRenderer reads when it paints. Each
 * property returns either a fixed colour or the inherited one, so there is no state and no
 * required call order. Color.FromArgb with three arguments takes red, green and blue from 0 to 255
 * and gives a fully opaque colour. Properties that return base keep the stock professional value,
 * so only the FromArgb ones change the look.
 */
using System.Drawing;
using System.Windows.Forms;


namespace IPSurveillance.Utils
{
    internal class TanColorTable : ProfessionalColorTable
    {
        //Grip
        public override Color GripDark
        {
            // Returning base keeps the stock grip shade. Putting a FromArgb value here changes
            // only this element.
            get { return base.GripDark; }
        }
        public override Color GripLight
        {
            get { return Color.FromArgb(255, 255, 255); }
        }

        //Button CheckMode
        public override Color ButtonCheckedGradientBegin
        {
            // Begin, Middle and End share one value, so a checked button is painted as a flat fill
            // with no visible gradient. Change all three together to keep it flat.
            get { return Color.FromArgb(225, 230, 232); }
        }
        public override Color ButtonCheckedGradientEnd
        {
            get { return Color.FromArgb(225, 230, 232); }
        }
        public override Color ButtonCheckedGradientMiddle
        {
            get { return Color.FromArgb(225, 230, 232); }
        }
        public override Color ButtonCheckedHighlight
        {
            get { return base.ButtonCheckedHighlight; }
        }
        public override Color ButtonCheckedHighlightBorder
        {
            get { return base.ButtonCheckedHighlightBorder; }
        }


        //Button Pressed
        public override Color ButtonPressedBorder
        {
            get { return base.ButtonPressedBorder; }
        }
        public override Color ButtonPressedGradientBegin
        {
            // The pressed-button stops are also all equal, so the pressed state is a flat fill
            // too.
            get { return Color.FromArgb(152, 181, 226); }
        }
        public override Color ButtonPressedGradientEnd
        {
            get { return Color.FromArgb(152, 181, 226); }
        }
        public override Color ButtonPressedGradientMiddle
        {
            get { return Color.FromArgb(152, 181, 226); }
        }

        //Button Selected
        public override Color ButtonSelectedGradientBegin
        {
            // Selected buttons are flat as well. This value matches MenuItemSelected, so a hovered
            // button and a hovered menu item look the same.
            get { return Color.FromArgb(193, 210, 238); }
        }
        public override Color ButtonSelectedGradientEnd
        {
            get { return Color.FromArgb(193, 210, 238); }
        }
        public override Color ButtonSelectedGradientMiddle
        {
            get { return Color.FromArgb(193, 210, 238); }
        }

        //Check Button        
        public override Color CheckBackground
        {
            // Equal to the checked-button fill, so a checked item's check area matches a checked
            // button.
            get { return Color.FromArgb(225, 230, 232); }
        }
        public override Color CheckPressedBackground
        {
            get { return base.CheckPressedBackground; }
        }

        //Button
        public override Color ButtonPressedHighlight
        {
            get { return base.ButtonPressedHighlight; }
        }
        public override Color ButtonPressedHighlightBorder
        {
            get { return base.ButtonPressedHighlightBorder; }
        }
        public override Color ButtonSelectedBorder
        {
            get { return base.ButtonSelectedBorder; }
        }
        public override Color ButtonSelectedHighlight
        {
            get { return base.ButtonSelectedHighlight; }
        }
        public override Color ButtonSelectedHighlightBorder
        {
            get { return base.ButtonSelectedHighlightBorder; }
        }
        public override Color CheckSelectedBackground
        {
            get { return base.CheckSelectedBackground; }
        }

        // ImageMargin
        public override Color ImageMarginGradientBegin
        {
            // These three stops differ, so the margin beside menu items shows a real gradient
            // running from Begin through Middle to End.
            get { return Color.FromArgb(254, 254, 251); }
        }
        public override Color ImageMarginGradientEnd
        {
            get { return Color.FromArgb(189, 189, 163); }
        }
        public override Color ImageMarginGradientMiddle
        {
            get { return Color.FromArgb(236, 231, 224); }
        }
        public override Color ImageMarginRevealedGradientBegin
        {
            get { return Color.FromArgb(247, 246, 239); }
        }
        public override Color ImageMarginRevealedGradientEnd
        {
            get { return Color.FromArgb(230, 227, 210); }
        }
        public override Color ImageMarginRevealedGradientMiddle
        {
            get { return Color.FromArgb(242, 240, 228); }
        }

        // MenuItem / MenuStrip
        public override Color MenuBorder
        {
            get { return Color.FromArgb(138, 134, 122); }
        }
        public override Color MenuItemBorder
        {
            get { return Color.FromArgb(49, 106, 197); }
        }
        public override Color MenuItemPressedGradientBegin
        {
            // Only Begin and End are custom here; Middle falls back to base, so the pressed menu
            // gradient mixes custom ends with the stock middle.
            get { return Color.FromArgb(252, 252, 249); }
        }
        public override Color MenuItemPressedGradientEnd
        {
            get { return Color.FromArgb(246, 244, 236); }
        }
        public override Color MenuItemPressedGradientMiddle
        {
            get { return base.MenuItemPressedGradientMiddle; }
        }
        public override Color MenuItemSelected
        {
            // MenuItemSelectedGradientBegin and End below stay at base, so only this solid
            // selection colour is customised.
            get { return Color.FromArgb(193, 210, 238); }
        }
        public override Color MenuItemSelectedGradientBegin
        {
            get { return base.MenuItemSelectedGradientBegin; }
        }
        public override Color MenuItemSelectedGradientEnd
        {
            get { return base.MenuItemSelectedGradientEnd; }
        }
        public override Color MenuStripGradientBegin
        {
            // The menu strip background runs from this Begin colour to the End colour below.
            get { return Color.FromArgb(229, 229, 215); }
        }
        public override Color MenuStripGradientEnd
        {
            get { return Color.FromArgb(244, 242, 232); }
        }

        //OverflowButton
        public override Color OverflowButtonGradientBegin
        {
            // Three distinct stops give the overflow button its own gradient, separate from the
            // tool strip's.
            get { return Color.FromArgb(243, 242, 240); }
        }
        public override Color OverflowButtonGradientEnd
        {
            get { return Color.FromArgb(146, 146, 118); }
        }
        public override Color OverflowButtonGradientMiddle
        {
            get { return Color.FromArgb(226, 225, 219); }
        }

        // RaftingContainer
        public override Color RaftingContainerGradientBegin
        {
            get { return base.RaftingContainerGradientBegin; }
        }
        public override Color RaftingContainerGradientEnd
        {
            get { return base.RaftingContainerGradientEnd; }
        }

        //Separator
        public override Color SeparatorDark
        {
            // The separator is drawn from this dark colour and the light one below, and the light
            // one equals GripLight.
            get { return Color.FromArgb(197, 194, 184); }
        }
        public override Color SeparatorLight
        {
            get { return Color.FromArgb(255, 255, 255); }
        }

        //StatusStrip
        public override Color StatusStripGradientBegin
        {
            get { return base.StatusStripGradientBegin; }
        }
        public override Color StatusStripGradientEnd
        {
            get { return base.StatusStripGradientEnd; }
        }

        //Tool Strip
        public override Color ToolStripBorder
        {
            get { return Color.FromArgb(163, 163, 124); }
        }
        public override Color ToolStripContentPanelGradientBegin
        {
            // Equal to ToolStripGradientBegin, and the End below equals ToolStripGradientEnd, so
            // the content panel and the strip share their end colours. Change them as pairs to
            // keep them matched.
            get { return Color.FromArgb(250, 249, 245); }
        }
        public override Color ToolStripContentPanelGradientEnd
        {
            get { return Color.FromArgb(192, 192, 168); }
        }
        public override Color ToolStripDropDownBackground
        {
            // Shares its value with MenuItemPressedGradientBegin, so the top of a pressed menu
            // item has the same colour as the open drop-down.
            get { return Color.FromArgb(252, 252, 249); }
        }
        public override Color ToolStripGradientBegin
        {
            get { return Color.FromArgb(250, 249, 245); }
        }
        public override Color ToolStripGradientEnd
        {
            get { return Color.FromArgb(192, 192, 168); }
        }
        public override Color ToolStripGradientMiddle
        {
            get { return Color.FromArgb(235, 231, 224); }
        }
        public override Color ToolStripPanelGradientBegin
        {
            // Tool strip panels, like the status strip and the rafting container, keep the stock
            // gradient.
            get { return base.ToolStripPanelGradientBegin; }
        }
        public override Color ToolStripPanelGradientEnd
        {
            get { return base.ToolStripPanelGradientEnd; }
        }
    }
}
