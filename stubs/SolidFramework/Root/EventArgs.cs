// Stand-in for the SolidFramework PDF SDK: progress and warning notifications of its converters.
using System;

namespace SolidFramework
{
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(int progress, int maxProgress)
        {
            Progress = progress;
            MaxProgress = maxProgress;
        }

        public int Progress { get; private set; }

        public int MaxProgress { get; private set; }
    }

    public enum WarningType
    {
        NonStandardEncoding,
        CJKFont,
    }

    public class WarningEventArgs : EventArgs
    {
        public WarningEventArgs(WarningType warning)
        {
            Warning = warning;
        }

        public WarningType Warning { get; private set; }
    }
}
