// Stand-in for Syncfusion's Windows Forms tools: the ribbon group (ToolStripEx), the panel item that stacks items
// in columns, and the check box and radio button items.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class ToolStripEx : ToolStrip
    {
        public enum ColorScheme
        {
            /// <summary>
            /// Only Silver exists here; Syncfusion's enumeration also has other schemes, such as
            /// Blue and Black.
            /// </summary>
            Silver
        }

        internal const int GroupHeight = 96, CaptionHeight = 16, LauncherSize = 12;
        private bool showCaption = true, showLauncher = true;

        public ToolStripEx()
        {
            Dock = DockStyle.None;
            GripStyle = ToolStripGripStyle.Hidden;
            CanOverflow = false;
            AutoSize = true;
            Padding = new Padding(2, 2, 2, CaptionHeight);
            Margin = new Padding(1, 0, 1, 0);
        }

        public event EventHandler LauncherClick;

        /// <summary>
        /// Stored only; the stub never collapses a group, so nothing draws this image, unlike
        /// Syncfusion, which shows it on a group shrunk to a single button.
        /// </summary>
        public Image Image { get; set; }

        public bool ShowCaption
        {
            get { return showCaption; }
            set { showCaption = value; Invalidate(); }
        }

        public bool ShowLauncher
        {
            get { return showLauncher; }
            set { showLauncher = value; Invalidate(); }
        }

        private Rectangle LauncherBounds => new Rectangle(Width - LauncherSize - 3, Height - LauncherSize - 2, LauncherSize, LauncherSize);

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            int caption = TextRenderer.MeasureText(Text ?? "", Font).Width + 8 + (ShowLauncher ? LauncherSize + 4 : 0);
            return new Size(Math.Max(size.Width, caption), GroupHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int launcher = ShowLauncher ? LauncherSize + 4 : 0;
            if (ShowCaption)
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(2, Height - CaptionHeight, Width - 4 - launcher, CaptionHeight),
                    ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
            if (ShowLauncher)
            {
                Rectangle r = LauncherBounds;
                e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
                e.Graphics.DrawLine(SystemPens.ControlText, r.Left + 3, r.Top + 3, r.Right - 3, r.Bottom - 3);
                e.Graphics.DrawLine(SystemPens.ControlText, r.Right - 3, r.Bottom - 6, r.Right - 3, r.Bottom - 3);
                e.Graphics.DrawLine(SystemPens.ControlText, r.Right - 6, r.Bottom - 3, r.Right - 3, r.Bottom - 3);
            }
            e.Graphics.DrawLine(SystemPens.ControlDark, Width - 1, 4, Width - 1, Height - 4);
        }

        protected override void OnMouseUp(MouseEventArgs mea)
        {
            base.OnMouseUp(mea);
            if (mea.Button == MouseButtons.Left && ShowLauncher && Enabled && LauncherBounds.Contains(mea.Location))
            {
                LauncherClick?.Invoke(this, EventArgs.Empty);
            }
            else if (mea.Button == MouseButtons.Right)
            {
                RibbonControlAdv.Of(this)?.ShowItemMenu(this, GetItemAt(mea.Location), mea.Location);
            }
        }
    }

    // Hosts a small tool strip that stacks its items top-down in columns as high as the group.
    public class ToolStripPanelItem : ToolStripControlHost
    {
        private const int ColumnHeight = ToolStripEx.GroupHeight - ToolStripEx.CaptionHeight - 5;

        public ToolStripPanelItem() : base(new ToolStrip())
        {
            Strip.GripStyle = ToolStripGripStyle.Hidden;
            Strip.Dock = DockStyle.None;
            Strip.AutoSize = false;
            Strip.CanOverflow = false;
            Strip.LayoutStyle = ToolStripLayoutStyle.Flow;
            ((FlowLayoutSettings)Strip.LayoutSettings).FlowDirection = FlowDirection.TopDown;
            ((FlowLayoutSettings)Strip.LayoutSettings).WrapContents = true;
            Strip.Padding = Padding.Empty;
            Strip.RenderMode = ToolStripRenderMode.System;
            Strip.Renderer = new PlainRenderer();
            Strip.ItemAdded += (s, e) =>
            {
                e.Item.Margin = new Padding(1, 0, 1, 1);
                e.Item.VisibleChanged += (s2, e2) =>
                {
                    Rehost(e.Item);
                    Relayout();
                };
            };
        }

        private ToolStrip Strip => (ToolStrip)Control;

        public ToolStripItemCollection Items => Strip.Items;

        /// <summary>
        /// Stored only; the hosted strip keeps its own background, unlike Syncfusion's panel item,
        /// where this makes the background transparent.
        /// </summary>
        public bool Transparent { get; set; }

        public bool ShowItemToolTips
        {
            get { return Strip.ShowItemToolTips; }
            set { Strip.ShowItemToolTips = value; }
        }

        public override Size GetPreferredSize(Size constrainingSize)
        {
            int width = 0, column = 0, height = 0;
            foreach (ToolStripItem item in Strip.Items)
            {
                if (!item.Available)
                {
                    continue;
                }
                Size size = (item.AutoSize ? item.GetPreferredSize(Size.Empty) : item.Size) + item.Margin.Size;
                if (height > 0 && height + size.Height > ColumnHeight)
                {
                    width += column;
                    column = height = 0;
                }
                column = Math.Max(column, size.Width);
                height += size.Height;
            }
            return new Size(width + column + 2, ColumnHeight);
        }

        private void Relayout()
        {
            Size = GetPreferredSize(Size.Empty);
            Strip.Size = Size;
            Owner?.PerformLayout();
        }

        // Mono puts a hosted control's window in the strip's only when it is visible as the strip first shows (and its
        // window was made before the strip's): one shown later is added again, which puts its window in the strip's.
        private void Rehost(ToolStripItem item)
        {
            if (item is ToolStripControlHost host && host.Available && host.Control.IsHandleCreated && Strip.IsHandleCreated)
            {
                Strip.Controls.Remove(host.Control);
                Strip.Controls.Add(host.Control);
            }
        }

        protected override void OnBoundsChanged()
        {
            base.OnBoundsChanged();
            Strip.Size = Size;
        }

        protected override void OnParentChanged(ToolStrip oldParent, ToolStrip newParent)
        {
            base.OnParentChanged(oldParent, newParent);
            Relayout();
        }

        private class PlainRenderer : ToolStripSystemRenderer
        {
            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
            }
        }
    }

    public class ToolStripCheckBox : ToolStripButton
    {
        public ToolStripCheckBox()
        {
            CheckOnClick = true;
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public override Size GetPreferredSize(Size constrainingSize) => Glyph.Measure(this);

        protected override void OnPaint(PaintEventArgs e) => Glyph.Paint(this, e, false);
    }

    // A click checks it; checking it unchecks the other radio buttons of the same strip.
    public class ToolStripRadioButton : ToolStripButton
    {
        public ToolStripRadioButton()
        {
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public override Size GetPreferredSize(Size constrainingSize) => Glyph.Measure(this);

        protected override void OnPaint(PaintEventArgs e) => Glyph.Paint(this, e, true);

        protected override void OnClick(EventArgs e)
        {
            Checked = true;
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && Owner != null)
            {
                foreach (ToolStripItem item in Owner.Items)
                {
                    if (item != this && item is ToolStripRadioButton radio)
                    {
                        radio.Checked = false;
                    }
                }
            }
            base.OnCheckedChanged(e);
        }
    }

    internal static class Glyph
    {
        internal static Size Measure(ToolStripItem item)
        {
            Size text = TextRenderer.MeasureText(item.Text ?? "", item.Font);
            return new Size(text.Width + 22, Math.Max(text.Height, 14) + 4);
        }

        internal static void Paint(ToolStripButton item, PaintEventArgs e, bool round)
        {
            int y = (item.Height - 13) / 2;
            ButtonState state = (item.Checked ? ButtonState.Checked : ButtonState.Normal) | (item.Enabled ? ButtonState.Normal : ButtonState.Inactive);
            if (round)
            {
                ControlPaint.DrawRadioButton(e.Graphics, 2, y, 13, 13, state);
            }
            else
            {
                ControlPaint.DrawCheckBox(e.Graphics, 2, y, 13, 13, state);
            }
            TextRenderer.DrawText(e.Graphics, item.Text, item.Font, new Rectangle(19, 0, item.Width - 19, item.Height),
                item.Enabled ? item.ForeColor : SystemColors.GrayText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
            if (item.Selected)
            {
                e.Graphics.DrawRectangle(SystemPens.Highlight, 0, 0, item.Width - 1, item.Height - 1);
            }
        }
    }
}
