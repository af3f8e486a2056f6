using System.Windows.Forms;
using BelsaTra.App;
using Syncfusion.Windows.Forms.Tools;
namespace BelsaTra.Program {
	public partial class MainForm : RibbonForm {
		private void ribbonControlAdv1_BeforeCustomizeDropDownPopup(object sender, DropDownEventArgs e) {
			ToolStripItem minimizeRibnItem = null;
			ToolStripItem customizeRibbonItem = null;

			foreach (ToolStripItem item in e.DropDown.Items)
			{
				if (item.Text == "Mi&nimize the Ribbon")
				{
					minimizeRibnItem = item;
				}
				else if (item.Text == "Customize the Ribbon...")
				{
					customizeRibbonItem = item;
				}
			}

			if (minimizeRibnItem != null)
			{
				e.DropDown.Items.Remove(minimizeRibnItem);
			}

			if (customizeRibbonItem != null)
			{
				e.DropDown.Items.Remove(customizeRibbonItem);
			}
		}
		private System.ComponentModel.IContainer components;
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
