/*
 * Event argument types for the novel engine: one carries whether playback continues after a
 * command, the other carries rows from a preload.
 */
using System;
using System.Collections.Generic;

namespace CalbeTia.NovelEngine
{
    public class CommandCompleteEventArgs : EventArgs
    {
        public bool isContinue { get; private set; }

        public CommandCompleteEventArgs(bool isContinue)
        {
            this.isContinue = isContinue;
        }
    }

    public class PreloadCompleteEventArgs : EventArgs
    {
        public List<string[]> data { get; private set; }

        public PreloadCompleteEventArgs(List<string[]> data)
        {
            this.data = data;
        }
    }
}
