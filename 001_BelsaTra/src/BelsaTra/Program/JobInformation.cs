using System.Windows.Forms;

namespace BelsaTra.Program {

	/// <summary>
	/// One conversion job of the job manager: source, chosen output, known password and its file list row.
	/// </summary>
	public class JobInformation {
		public string SourcePath { get; set; }
		public string OutputPath { get; set; }
		public string KnownPassword { get; set; }
		public ListViewItem Item { get; set; }
	}
}
