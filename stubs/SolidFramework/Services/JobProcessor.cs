// Stand-in for the SolidFramework PDF SDK: the job processor that runs conversion jobs on worker threads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SolidFramework.Services.Plumbing;

namespace SolidFramework.Services.Plumbing
{
    [Flags]
    public enum JobStatus
    {
        Unknown = 0,
        Success = 1, Completed = Success,
        Password = 2,
        Failure = 4, ConversionFailureError = Failure,
        NoTables = 8, NoTablesDetected = Failure | NoTables,
        NoImages = 16, NoImagesFoundToExtractError = Failure | NoImages,
        CreatedTagged = 32, RegularFallback = CreatedTagged,
        SourceConversionFailed = 64, ConversionFailureWithFallback = Failure | SourceConversionFailed,
    }
}

namespace SolidFramework.Services
{
    public class JobCompletedEventArgs : EventArgs
    {
        public JobCompletedEventArgs(JobEnvelope jobEnvelope)
        {
            JobEnvelope = jobEnvelope;
        }

        public JobEnvelope JobEnvelope { get; private set; }
    }

    public class JobProcessor : IDisposable
    {
        private readonly List<JobEnvelope> jobs = new List<JobEnvelope>();
        private readonly Queue<JobEnvelope> queue = new Queue<JobEnvelope>();
        private int workers, finished;
        private bool running = true, closed;

        public event EventHandler<JobCompletedEventArgs> JobCompletedEvent;

        public int WorkerCount { get; set; } = Math.Max(1, Math.Min(4, Environment.ProcessorCount));

        /// <summary>
        /// KeepJobs is never read in this stub: every submitted job stays in the jobs list, and so
        /// keeps counting in Progress and Idle, whatever it is set to.
        /// </summary>
        public bool KeepJobs { get; set; }

        public bool Running
        {
            get { return running; }
            set { lock (queue) { running = value; Monitor.PulseAll(queue); } }
        }

        // 0..100 over every submitted job.
        public int Progress
        {
            get { lock (queue) return jobs.Count == 0 ? 100 : (int)(100 * jobs.Sum(j => j.Done) / jobs.Count); }
        }

        // True once every submitted job has finished and its JobCompletedEvent has been handled.
        public bool Idle
        {
            get { lock (queue) return finished >= jobs.Count; }
        }

        public void SubmitJob(JobEnvelope job)
        {
            lock (queue)
            {
                jobs.Add(job);
                queue.Enqueue(job);
                if (workers < WorkerCount)
                {
                    workers++;
                    new Thread(Work) { IsBackground = true, Name = "JobProcessor worker" }.Start();
                }
                Monitor.PulseAll(queue);
            }
        }

        // Queued jobs are dropped as failed; running ones stop at their next step.
        public void Cancel()
        {
            lock (queue)
            {
                foreach (JobEnvelope job in jobs)
                    job.Cancelled = true;
            }
        }

        private void Work()
        {
            while (true)
            {
                JobEnvelope job;
                lock (queue)
                {
                    while (!closed && queue.Count > 0 && !running)
                        Monitor.Wait(queue);
                    if (closed || queue.Count == 0)
                    {
                        workers--;
                        return;
                    }
                    job = queue.Dequeue();
                }
                job.Execute();
                try
                {
                    JobCompletedEvent?.Invoke(this, new JobCompletedEventArgs(job));
                }
                finally
                {
                    lock (queue)
                        finished++;
                }
            }
        }

        public void Close()
        {
            lock (queue)
            {
                closed = true;
                foreach (JobEnvelope job in queue)
                    job.Cancelled = true;
                finished += queue.Count;
                queue.Clear();
                Monitor.PulseAll(queue);
            }
        }

        public void Dispose()
        {
            Close();
        }
    }
}
