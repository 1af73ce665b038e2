// Stand-in for the ribbon and docking controls (DevExpress.XtraBars, .Ribbon, .Docking) and their
// composite-UI smart-part infos (CABDevExpress.SmartPartInfos): plain Windows Forms equivalents.
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace DevExpress.XtraBars
{
    /// <summary>A ribbon button, shown as a tool-strip button; a click raises ItemClick.</summary>
    public class BarButtonItem : ToolStripButton
    {
        public event EventHandler ItemClick;

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public Image Glyph
        {
            get { return Image; }
            set { Image = value; }
        }

        public Image LargeGlyph { get; set; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (ItemClick != null)
                ItemClick(this, e);
        }
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    /// <summary>A group of ribbon buttons, shown as a tool strip.</summary>
    public class RibbonPageGroup : ToolStrip
    {
        public RibbonPageGroup(string text)
        {
            Text = text;
            Dock = DockStyle.None;
            AutoSize = true;
        }
    }
}

namespace DevExpress.XtraBars.Docking
{
    public enum DockingStyle
    {
        Float,
        Top,
        Bottom,
        Left,
        Right,
        Fill
    }
}

namespace CABDevExpress.SmartPartInfos
{
    /// <summary>Where a docked view goes: its panel name, the panel it joins and its side.</summary>
    public class DockManagerSmartPartInfo : SmartPartInfo
    {
        public string Name { get; set; }
        public string ParentPanelName { get; set; }
        public DevExpress.XtraBars.Docking.DockingStyle Dock { get; set; }
    }

    public class XtraNavBarGroupSmartPartInfo : SmartPartInfo
    {
    }
}
