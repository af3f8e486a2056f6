/*
 * Strips two entries from the ribbon's customize drop-down before it opens, and releases the
 * form's component container on disposal.
 */
using System.Windows.Forms;
using BelsaTra.App;
using Syncfusion.Windows.Forms.Tools;
namespace BelsaTra.Program {
	public partial class MainForm : RibbonForm {
		private void ribbonControlAdv1_BeforeCustomizeDropDownPopup(object sender, DropDownEventArgs e) {
			ToolStripItem minimizeRibbonItem = null;
			ToolStripItem customizeRibbonItem = null;

			// Items are only recorded here and removed after the loop, because removing them while
			// enumerating the collection would break the enumeration.
			foreach (ToolStripItem item in e.DropDown.Items)
			{
				// Matching uses the exact displayed text, ampersand included, so an item whose
				// text differs stays in the menu.
				if (item.Text == "Mi&nimize the Ribbon")
				{
					minimizeRibbonItem = item;
				}
				else if (item.Text == "Customize the Ribbon...")
				{
					customizeRibbonItem = item;
				}
			}

			if (minimizeRibbonItem != null)
			{
				e.DropDown.Items.Remove(minimizeRibbonItem);
			}

			if (customizeRibbonItem != null)
			{
				e.DropDown.Items.Remove(customizeRibbonItem);
			}
		}
		private System.ComponentModel.IContainer components;
		protected override void Dispose(bool disposing) {
			// Disposes the container only on an explicit dispose, and only if it was created.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
