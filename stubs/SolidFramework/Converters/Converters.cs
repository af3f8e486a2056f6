// Stand-in for the SolidFramework PDF SDK: the synchronous converters (PDF to PDF, PDF/A and Word); each runs the matching job.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using SolidFramework.Converters.Plumbing;
using SolidFramework.Imaging.Plumbing;
using SolidFramework.Pdf.Reports;
using SolidFramework.Plumbing;
using SolidFramework.Services;
using SolidFramework.Services.Plumbing;

namespace SolidFramework.Converters
{
    internal class ConversionResult : IConversionResult
    {
        public ConversionStatus Status { get; set; }

        public List<string> Paths { get; } = new List<string>();
    }

    public abstract class Converter : IDisposable
    {
        private readonly List<string> sources = new List<string>();
        private readonly List<IConversionResult> results = new List<IConversionResult>();

        public event EventHandler<ProgressEventArgs> Progress;

        public string Password { get; set; }

        public TextWatermark TextWatermark { get; set; }

        public OverwriteMode OverwriteMode { get; set; }

        public ReadOnlyCollection<IConversionResult> Results
        {
            get { return results.AsReadOnly(); }
        }

        public void AddSourceFile(string path)
        {
            sources.Add(path);
        }

        public void ClearSourceFiles()
        {
            sources.Clear();
        }

        internal abstract JobEnvelope CreateJob();

        internal virtual void Completed(JobEnvelope job)
        {
        }

        // Converts each source into path (a file, or a folder for several sources), on the calling thread.
        public void ConvertTo(string path, bool overwrite)
        {
            results.Clear();
            foreach (string source in sources)
            {
                var result = new ConversionResult { Status = ConversionStatus.Unknown };
                results.Add(result);
                using (JobEnvelope job = CreateJob())
                {
                    job.SourcePath = source;
                    job.Password = Password;
                    job.TextWatermark = TextWatermark;
                    job.Progressed = done => Progress?.Invoke(this, new ProgressEventArgs((int)(done * 100), 100));
                    job.Execute();
                    if (job.Status == JobStatus.Password)
                        result.Status = ConversionStatus.PasswordRequired;
                    if (job.Status != JobStatus.Success)
                        continue;
                    Completed(job);
                    string output = job.OutputPaths[0];
                    string target = Directory.Exists(path) ? Path.Combine(path, Path.GetFileNameWithoutExtension(source) + Path.GetExtension(output)) : path;
                    if (File.Exists(target) && !overwrite && OverwriteMode != OverwriteMode.Always)
                        continue;
                    File.Copy(output, target, true);
                    result.Paths.Add(target);
                    result.Status = ConversionStatus.Ok;
                }
            }
        }

        public void Dispose()
        {
            sources.Clear();
        }
    }

    public class PdfToWordConverter : Converter
    {
        public WordDocumentType OutputType { get; set; }

        internal override JobEnvelope CreateJob()
        {
            return new PdfToWordJobEnvelope { OutputType = OutputType };
        }
    }

    // OcrType Auto or Force adds the OCR text of pages without text; CreateTags tags an untagged source.
    public class PdfToPdfConverter : Converter
    {
        public OcrType OcrType { get; set; }

        public bool OcrAlways { get; set; }

        public bool OcrAutoRotate { get; set; }

        public string OcrLanguage { get; set; }

        public TextRecoveryEngine OcrEngine { get; set; }

        public ImageCompression OcrImageCompression { get; set; }

        public bool CreateTags { get; set; }

        internal override JobEnvelope CreateJob()
        {
            return Configure(new ToPdfJobEnvelope());
        }

        /// <summary>
        /// OcrAutoRotate, OcrEngine and OcrImageCompression never reach the job here, and
        /// OcrType.Force builds the same job as Auto, so these settings change nothing in this
        /// stub; the SDK's converter applies them to its OCR.
        /// </summary>
        internal ToPdfJobEnvelope Configure(ToPdfJobEnvelope job)
        {
            job.Searchable = OcrType != OcrType.No || OcrAlways;
            job.OcrLanguage = OcrLanguage;
            job.CreateTagged = CreateTags;
            return job;
        }
    }

    public class PdfToPdfAConverter : PdfToPdfConverter
    {
        public ValidationMode ValidationMode { get; set; } = ValidationMode.Pdfa2b;

        /// <summary>
        /// ShowWarnings is never read in this stub, so it has no effect on the conversion or on the
        /// report.
        /// </summary>
        public bool ShowWarnings { get; set; }

        public PdfAReport Report { get; private set; }

        internal override JobEnvelope CreateJob()
        {
            return Configure(new ToPdfAJobEnvelope { ValidationMode = ValidationMode });
        }

        internal override void Completed(JobEnvelope job)
        {
            Report = new PdfAReport(job.OutputPaths.First(p => p.EndsWith(".xml")));
        }
    }
}
