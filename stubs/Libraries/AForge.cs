// Stand-in for the AForge.Video / AForge.Video.DirectShow libraries (camera capture). A plain
// stand-in for a device: the video input devices are the machine's /dev/video* nodes; a capture
// device, once started, raises NewFrame with a blank frame about ten times a second until stopped.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;

namespace AForge.Video
{
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame)
        {
            Frame = frame;
        }

        public Bitmap Frame { get; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);
}

namespace AForge.Video.DirectShow
{
    using AForge.Video;

    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string monikerString)
        {
            MonikerString = monikerString;
            Name = Path.GetFileName(monikerString);
        }

        public string Name { get; }

        public string MonikerString { get; }
    }

    public class FilterInfoCollection : ReadOnlyCollectionBase
    {
        public FilterInfoCollection(Guid category)
        {
            if (category == FilterCategory.VideoInputDevice && Directory.Exists("/dev"))
            {
                foreach (string device in Directory.GetFiles("/dev", "video*"))
                {
                    InnerList.Add(new FilterInfo(device));
                }
            }
        }

        public FilterInfo this[int index] => (FilterInfo)InnerList[index];
    }

    public class VideoCaptureDevice
    {
        private Thread thread;
        private volatile bool stop;

        public VideoCaptureDevice(string deviceMoniker)
        {
        }

        public event NewFrameEventHandler NewFrame;

        public bool IsRunning => thread != null && thread.IsAlive;

        public void Start()
        {
            if (IsRunning)
            {
                return;
            }
            stop = false;
            thread = new Thread(() =>
            {
                while (!stop)
                {
                    using (Bitmap frame = new Bitmap(320, 240))
                    {
                        NewFrame?.Invoke(this, new NewFrameEventArgs(frame));
                    }
                    Thread.Sleep(100);
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            stop = true;
            thread?.Join();
        }
    }
}
