/*
 * Runs PDF/A validation on every checked file in the viewer's file list and writes each file's
 * result into that row's Status column. Jobs are queued on a job processor and shown in a modal
 * progress form, and results come back through the completion handler. Checking or unchecking rows
 * switches the batch buttons on or off. Helpers add shortcut text to ribbon tooltips and keep a
 * nesting counter that holds off UI updates.
 */
using BelsaTra.App;

namespace BelsaTra.Program
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    using Syncfusion.Windows.Forms.Tools;

    public partial class MainForm : RibbonForm
    {

        #region Batch

        private void Thumbnails_ContextMenuOpening(object sender, CancelEventArgs e)
        {
        }

        private void startupControl_LoggingChanged(object sender, StartupControl.LoggingChangedEventArgs e)
        {
            // Scanners may not exist yet, so the logging change is passed on only when they do.
            if (this.scanners != null)
                this.scanners.EnableLogging(e.Enabled);
        }

        private void DoBatchValidate()
        {
            // Cancel at the save prompt stops the batch before any job is queued.
            if (this.pdfViewer1.OfferSaveIfModified() == DialogResult.Cancel)
                return;

            // ShowDialog below blocks until the progress form closes, so the processor is disposed
            // only after that.
            using (SolidFramework.Services.JobProcessor jobProcessor = new SolidFramework.Services.JobProcessor())
            {
                jobProcessor.JobCompletedEvent += new EventHandler<SolidFramework.Services.JobCompletedEventArgs>(jobProcessor_JobCompletedEvent);

                foreach (ListViewItem item in this.pdfViewer1.FileList.Items)
                {
                    if (item.Checked)
                    {
                        SolidFramework.Services.ValidatePdfAJobEnvelope job = new SolidFramework.Services.ValidatePdfAJobEnvelope();
                        job.SourcePath = (item.Tag as SolidFramework.Forms.FileListData).Path;
                        // The row travels with the job so the completion handler can write the
                        // result back to the same row.
                        job.CustomData = item;
                        job.VerifyOnly = true;
                        jobProcessor.SubmitJob(job);
                    }
                    // Every row's status is cleared, checked or not, so results from an earlier
                    // run do not stay on screen.
                    item.SubItems[(int)Column.Status].Text = string.Empty;
                }

                // Processing is switched on only after all jobs are queued.
                jobProcessor.Running = true;

                this.batchProgress = new SolidFramework.Forms.ProgressForm();
                this.batchProgress.DockControl = this.dockControl;
                this.batchProgress.SetProgressByMultipleJobs(jobProcessor);
                this.batchProgress.ShowDialog(this);
            }
        }

        private void batchValidateButton_Click(object sender, EventArgs e)
        {
            // BeginInvoke posts the batch to run after this click handler returns, not inside it.
            this.BeginInvoke(new MethodNoArguments(this.DoBatchValidate));
        }

        private void FileList_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // If the changed row's new state already matches the button, nothing changes; for
            // example, unchecking a row while the button is disabled returns at once.
            bool anyChecked = e.Item.Checked;
            bool enabled = this.batchConvertButton.Enabled;
            if (anyChecked == enabled)
                return;

            if (!anyChecked)
                anyChecked = this.pdfViewer1.FileList.CheckedItems.Count > 0;

            if (anyChecked != enabled)
            {
                // Both buttons follow the convert button's state, which is the only one tested
                // above.
                this.batchConvertButton.Enabled = anyChecked;
                this.batchValidateButton.Enabled = anyChecked;
            }
        }

        private void jobProcessor_JobCompletedEvent(object sender, SolidFramework.Services.JobCompletedEventArgs e)
        {
            // Jobs without an attached row are ignored.
            if (e.JobEnvelope == null || e.JobEnvelope.CustomData == null)
                return;

            // The event can arrive on a worker thread, so it is re-posted to the UI thread with
            // the same arguments and handled there.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodJobCompletedEvent(this.jobProcessor_JobCompletedEvent),
                    new object[] { sender, e });
                return;
            }

            SolidFramework.Services.Plumbing.JobEnvelope job = e.JobEnvelope;
            SolidFramework.Services.ValidatePdfAJobEnvelope pdfaJob = e.JobEnvelope as SolidFramework.Services.ValidatePdfAJobEnvelope;

            ListViewItem item = job.CustomData as ListViewItem;
            if (item != null)
            {
                if (job.Status == SolidFramework.Services.Plumbing.JobStatus.Completed)
                {
                    if (pdfaJob != null)
                    {
                        // The detected PDF type is written first, and the switch below may then
                        // replace it with the not-PDF/A message.
                        if (pdfaJob.PdfType == SolidFramework.Plumbing.ValidationMode.NonPDF)
                            item.SubItems[(int)Column.Status].Text = @global.NotPDFAMessage;
                        else
                            item.SubItems[(int)Column.Status].Text = SolidFramework.Plumbing.Utilities.ValidationModeToString(pdfaJob.PdfType);

                        switch (pdfaJob.PdfAStatus)
                        {
                            case SolidFramework.Converters.Plumbing.PdfAConversionStatus.EncryptedPDF:
                            case SolidFramework.Converters.Plumbing.PdfAConversionStatus.NonPdfAndCorrupt:
                            case SolidFramework.Converters.Plumbing.PdfAConversionStatus.NonPdfAndNotAllowedEncrypt:
                                item.SubItems[(int)Column.Status].Text = @global.NotPDFAMessage;
                                break;
                        }
                    }
                    else
                        item.SubItems[(int)Column.Status].Text = @global.Success;
                }
                else
                    item.SubItems[(int)Column.Status].Text = job.Status.ToString();
            }
        }

        private void pdfViewer1_MRUListUpdate(object sender, SolidFramework.Forms.MRUListUpdateArgs e)
        {
            OfferToMRU(e.Path, e.Remove);
        }


        /// <summary>
        /// Wire up shortcuts for ribbon items as well as tool tips.
        /// </summary>
        private void SetShortcutAndToolTip(ToolStripItem item, Keys keys)
        {
            SetShortcut(item, keys);
            if (item == null)
                throw new InvalidOperationException();
            this.AdjustToolTip(item, keys);
        }

        /// <summary>
        /// Add tool tips to ribbon buttons.
        /// </summary>
        private void AdjustToolTip(ToolStripItem item, Keys keys)
        {
            string toolTip = item.ToolTipText;
            // A null tooltip falls back to the item's text.
            if (toolTip == null)
                toolTip = item.Text;
            // Text that already ends in a bracketed part is left alone, so repeat calls do not add
            // the shortcut twice.
            if (!toolTip.Contains("(") || !toolTip.EndsWith(")"))
            {
                string shortcut = string.Empty;
                string key = null;
                if ((keys & Keys.Control) == Keys.Control)
                {
                    shortcut += @global.ControlKeyName + "+";
                }
                if ((keys & Keys.Alt) == Keys.Alt)
                {
                    shortcut += @global.AltKeyName + "+";
                }
                // For example, Ctrl+O gives the control key name, "+", then "O", added as " (…)"
                // at the end of the tooltip.
                switch (keys & Keys.KeyCode)
                {
                    case Keys.D0: case Keys.D1: case Keys.D2:
                        // Digit keys print as "D1", so dropping the first character leaves "1";
                        // only D0 to D2 are handled here, and other digits fall to the default.
                        key = (keys & Keys.KeyCode).ToString().Substring(1);
                        break;
                    case Keys.Add:
                        key = @global.PlusKeyName;
                        break;
                    case Keys.Subtract:
                        key = @global.MinusKeyName;
                        break;
                    case Keys.Prior:
                        key = @global.PageUpKeyName;
                        break;
                    case Keys.Next:
                        key = @global.PageDownKeyName;
                        break;
                    default:
                        key = (keys & Keys.KeyCode).ToString();
                        break;
                }
                shortcut = shortcut + key;
                toolTip = toolTip + " (" + shortcut + ")";
                item.ToolTipText = toolTip;
            }
        }

        /// <summary>
        /// Prevent updates to user interface while we're changing things around
        /// </summary>
        private void PushUIUpdate()
        {
            // Calls nest: each push raises the depth by one and must be matched by a pop.
            lock (this) this.inUpdateUI++;
        }

        /// <summary>
        /// Allow updates to user interface again.
        /// </summary>
        private void PopUIUpdate(bool update = false)
        {
            lock (this)
            {
                // The depth never drops below zero, so extra pops do nothing.
                if (this.inUpdateUI > 0)
                    this.inUpdateUI--;
            }
            // UpdateUI is called whenever update is true, even if outer pushes are still pending.
            if (update)
                this.UpdateUI();
        }

        #endregion Batch

    }
}
