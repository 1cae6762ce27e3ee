using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Toolbox.Tests
{
    /// <summary>Drives the program's windows under Xvfb as a user would: pumps events, finds controls, answers dialogs.</summary>
    internal static class Ui
    {
        /// <summary>Runs the message loop for the given time.</summary>
        public static void Pump(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            } while (watch.ElapsedMilliseconds < milliseconds);
        }

        /// <summary>Runs the message loop until the condition holds; false when the time runs out first.</summary>
        public static bool PumpUntil(Func<bool> condition, int timeoutMilliseconds = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > timeoutMilliseconds)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>The control of that name under the root, at any depth.</summary>
        public static T Find<T>(Control root, string name) where T : Control =>
            (T)root.Controls.Find(name, true).FirstOrDefault(control => control is T);

        /// <summary>Raises an event of a control or component as the mouse, keyboard or printer does, through its protected On... method.</summary>
        public static void Raise(object owner, string method, EventArgs args) =>
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { args });

        /// <summary>
        /// Clicks an entry of a list box as the mouse does: the left button pressed and released
        /// over it, as messages to the list's window procedure.
        /// </summary>
        public static void ClickItem(ListBox list, int index)
        {
            System.Drawing.Rectangle item = list.GetItemRectangle(index);
            IntPtr at = (IntPtr)((item.Top + item.Height / 2) << 16 | (item.Left + 5));
            MethodInfo windowProcedure = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            windowProcedure.Invoke(list, new object[] { Message.Create(list.Handle, 0x0201, (IntPtr)1, at) });   // WM_LBUTTONDOWN
            windowProcedure.Invoke(list, new object[] { Message.Create(list.Handle, 0x0202, IntPtr.Zero, at) }); // WM_LBUTTONUP
        }

        /// <summary>Clicks a link label: its LinkClicked event for its first link.</summary>
        public static void ClickLink(LinkLabel link) => Raise(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));

        /// <summary>The value of a field of the program's own code (controls, flags), by name.</summary>
        public static T Field<T>(object owner, string name)
        {
            Type type = owner as Type ?? owner.GetType();
            FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
            return (T)field.GetValue(owner is Type ? null : owner);
        }

        /// <summary>Sets a field of the program's own code, by name, as the code that sets it would.</summary>
        public static void SetField(object owner, string name, object value) =>
            owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);

        public static IEnumerable<Form> OpenForms => Application.OpenForms.Cast<Form>().ToArray();

        /// <summary>Disposes every open window (closing some of them would end the program).</summary>
        public static void DisposeOpenForms()
        {
            foreach (Form form in OpenForms)
            {
                form.Dispose();
            }
        }

        /// <summary>A window that records each Application.Exit and cancels it, so the test goes on.</summary>
        public sealed class ExitWatch : Form
        {
            public int Requests;

            public ExitWatch()
            {
                ShowInTaskbar = false;
                Size = new System.Drawing.Size(10, 10);
                FormClosing += (sender, e) =>
                {
                    if (e.CloseReason == CloseReason.ApplicationExitCall)
                    {
                        Requests++;
                        e.Cancel = true;
                    }
                };
            }
        }

        /// <summary>
        /// The windows of a program that runs as a process of its own, on this display, reached
        /// through Xlib as a window manager and a keyboard reach them.
        /// </summary>
        public static class Screen
        {
            private const string X11 = "libX11.so.6";
            [DllImport(X11)] private static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport(X11)] private static extern int XCloseDisplay(IntPtr display);
            [DllImport(X11)] private static extern IntPtr XDefaultRootWindow(IntPtr display);
            [DllImport(X11)] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
            [DllImport(X11)] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
            [DllImport(X11)] private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, byte[] attributes);
            [DllImport(X11)] private static extern int XGetTransientForHint(IntPtr display, IntPtr window, out IntPtr owner);
            [DllImport(X11)] private static extern int XGetWindowProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr offset, IntPtr length, bool delete, IntPtr type, out IntPtr actualType, out int format, out IntPtr count, out IntPtr after, out IntPtr data);
            [DllImport(X11)] private static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
            [DllImport(X11)] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
            [DllImport(X11)] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, byte[] xevent);
            [DllImport(X11)] private static extern int XFree(IntPtr data);
            [DllImport(X11)] private static extern IntPtr XSetErrorHandler(ErrorHandler handler);

            private delegate int ErrorHandler(IntPtr display, IntPtr error);

            private static readonly ErrorHandler IgnoreErrors = (display, error) => 0;

            /// <summary>
            /// Opens the display, its errors (a window that closed meanwhile) ignored: Xlib reports
            /// them to the process's one handler, which an unloaded application domain's Windows
            /// Forms may have set (the in-process restore test's).
            /// </summary>
            private static IntPtr Open()
            {
                XSetErrorHandler(IgnoreErrors);
                return XOpenDisplay(IntPtr.Zero);
            }

            /// <summary>A shown top-level window: its title, and whether it is a dialog waiting for an answer (modal, or owned by another window).</summary>
            public struct Window
            {
                public IntPtr Id;
                public string Title;
                public bool Dialog;
            }

            public static Window[] Shown()
            {
                IntPtr display = Open();
                try
                {
                    XQueryTree(display, XDefaultRootWindow(display), out _, out _, out IntPtr children, out int count);
                    var shown = new List<Window>();
                    var attributes = new byte[256];
                    for (int i = 0; i < count; i++)
                    {
                        IntPtr id = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                        // map_state, after the geometry, the visual, the root and six other fields: 2 is shown.
                        if (XGetWindowAttributes(display, id, attributes) == 0 || BitConverter.ToInt32(attributes, 92) != 2)
                        {
                            continue;
                        }
                        XFetchName(display, id, out IntPtr name);
                        shown.Add(new Window { Id = id, Title = Marshal.PtrToStringAnsi(name) ?? "", Dialog = XGetTransientForHint(display, id, out _) != 0 || Modal(display, id) });
                        XFree(name);
                    }
                    XFree(children);
                    return shown.ToArray();
                }
                finally
                {
                    XCloseDisplay(display);
                }
            }

            private static bool Modal(IntPtr display, IntPtr window)
            {
                XGetWindowProperty(display, window, XInternAtom(display, "_NET_WM_STATE", false), IntPtr.Zero, (IntPtr)32, false, IntPtr.Zero, out _, out _, out IntPtr count, out _, out IntPtr data);
                IntPtr modal = XInternAtom(display, "_NET_WM_STATE_MODAL", false);
                bool found = Enumerable.Range(0, (int)count).Any(i => Marshal.ReadIntPtr(data, i * IntPtr.Size) == modal);
                XFree(data);
                return found;
            }

            /// <summary>Asks the window to close, as its title bar's close box does (WM_DELETE_WINDOW).</summary>
            public static void Close(IntPtr window) => Send(window, (display, xevent) =>
            {
                Put(xevent, 0, 33);                                                            // ClientMessage
                Put(xevent, 40, (long)XInternAtom(display, "WM_PROTOCOLS", false));
                Put(xevent, 48, 32);                                                           // format
                Put(xevent, 56, (long)XInternAtom(display, "WM_DELETE_WINDOW", false));
                return IntPtr.Zero;
            });

            /// <summary>Presses and releases the Enter key in the window: a dialog takes its default button.</summary>
            public static void Enter(IntPtr window) => Type(window, "\r");

            /// <summary>
            /// Types the text into the window's focused control as the keyboard does, a key a
            /// character: a capital with Shift held down, \r as Enter.
            /// </summary>
            public static void Type(IntPtr window, string text)
            {
                foreach (char character in text)
                {
                    int keysym = character == '\r' ? 0xff0d : character;                       // Return, or the character's own
                    int[] keys = char.IsUpper(character) ? new[] { 0xffe1, keysym } : new[] { keysym }; // Shift_L first
                    foreach (int type in new[] { 2, 3 })                                        // KeyPress, KeyRelease
                    {
                        foreach (int key in type == 2 ? keys : Enumerable.Reverse(keys))
                        {
                            Send(window, (display, xevent) =>
                            {
                                Put(xevent, 0, type);
                                Put(xevent, 40, (long)XDefaultRootWindow(display));
                                Put(xevent, 80, keys.Length - 1);                              // ShiftMask with Shift
                                Put(xevent, 84, XKeysymToKeycode(display, (IntPtr)key));
                                Put(xevent, 88, 1);                                            // same_screen
                                return (IntPtr)(type == 2 ? 1 : 2);                            // KeyPressMask, KeyReleaseMask
                            });
                        }
                    }
                }
            }

            /// <summary>
            /// Clicks the control that shows that text inside the window (Mono names a control's
            /// window by its text) as the left mouse button does, in the middle of the control's
            /// client window; false where the window has no such control.
            /// </summary>
            public static bool Click(IntPtr window, string control)
            {
                IntPtr display = Open();
                IntPtr client = Client(display, window, control);
                var attributes = new byte[256];
                bool found = client != IntPtr.Zero && XGetWindowAttributes(display, client, attributes) != 0;
                XCloseDisplay(display);
                foreach (int type in found ? new[] { 4, 5 } : new int[0])                       // ButtonPress, ButtonRelease
                {
                    Send(client, (opened, xevent) =>
                    {
                        Put(xevent, 0, type);
                        Put(xevent, 40, (long)XDefaultRootWindow(opened));
                        Put(xevent, 64, BitConverter.ToInt32(attributes, 8) / 2);             // x, y: half the width and height
                        Put(xevent, 68, BitConverter.ToInt32(attributes, 12) / 2);
                        Put(xevent, 84, 1);                                                    // button 1
                        Put(xevent, 88, 1);                                                    // same_screen
                        return (IntPtr)(type == 4 ? 4 : 8);                                    // ButtonPressMask, ButtonReleaseMask
                    });
                }
                return found;
            }

            /// <summary>The client window (the first window inside it) of the window's descendant of that name, or zero.</summary>
            private static IntPtr Client(IntPtr display, IntPtr window, string name)
            {
                XQueryTree(display, window, out _, out _, out IntPtr children, out int count);
                IntPtr found = IntPtr.Zero;
                for (int i = 0; i < count && found == IntPtr.Zero; i++)
                {
                    IntPtr child = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                    XFetchName(display, child, out IntPtr text);
                    if (Marshal.PtrToStringAnsi(text) == name)
                    {
                        XQueryTree(display, child, out _, out _, out IntPtr inside, out _);
                        found = Marshal.ReadIntPtr(inside);
                        XFree(inside);
                    }
                    else
                    {
                        found = Client(display, child, name);
                    }
                    XFree(text);
                }
                XFree(children);
                return found;
            }

            private static void Put(byte[] xevent, int offset, long value) => BitConverter.GetBytes(value).CopyTo(xevent, offset);

            private static void Put(byte[] xevent, int offset, int value) => BitConverter.GetBytes(value).CopyTo(xevent, offset);

            /// <summary>Sends an event that the step fills in (its type and fields past the window) to the window.</summary>
            private static void Send(IntPtr window, Func<IntPtr, byte[], IntPtr> fill)
            {
                IntPtr display = Open();
                var xevent = new byte[192];
                Put(xevent, 32, (long)window);
                IntPtr mask = fill(display, xevent);
                XSendEvent(display, window, true, mask, xevent);
                XCloseDisplay(display);
            }
        }

        /// <summary>
        /// While it lives, answers every message box and every other modal window that opens, as the
        /// handler says, and keeps the text of each message box.
        /// </summary>
        public sealed class Dialogs : IDisposable
        {
            private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            private readonly HashSet<Form> seen = new HashSet<Form>();
            public readonly List<string> Messages = new List<string>();

            /// <param name="answer">The answer to a message box, from its text.</param>
            /// <param name="modal">What to do with another modal window; null leaves it open.</param>
            public Dialogs(Func<string, DialogResult> answer, Action<Form> modal = null)
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form form in OpenForms)
                    {
                        if (!form.Visible || seen.Contains(form))
                        {
                            continue;
                        }
                        if (form.GetType().Name == "MessageBoxForm")
                        {
                            if (!form.InvokeRequired)
                            {
                                // Else answered on its own thread (AnswerOtherThreads).
                                Answer(form, answer);
                            }
                        }
                        else if (form.Modal && modal != null)
                        {
                            seen.Add(form);
                            modal(form);
                        }
                    }
                };
                timer.Start();
                // A message box that a worker thread shows runs its own loop on that thread; the
                // timer above cannot reach it while the window's thread waits for the worker.
                otherThreads = new System.Threading.Timer(state => AnswerOtherThreads(answer), null, 100, 100);
            }

            private readonly System.Threading.Timer otherThreads;

            private void AnswerOtherThreads(Func<string, DialogResult> answer)
            {
                try
                {
                    foreach (Form form in OpenForms)
                    {
                        if (form.GetType().Name == "MessageBoxForm" && form.IsHandleCreated)
                        {
                            form.BeginInvoke((Action)(() => Answer(form, answer)));
                        }
                    }
                }
                catch (Exception)
                {
                    // The list of windows changed while it was read: the next tick tries again.
                }
            }

            /// <summary>Answers a message box that is shown and not answered yet, and keeps its text.</summary>
            private void Answer(Form form, Func<string, DialogResult> answer)
            {
                string text = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                lock (seen)
                {
                    if (!form.Visible || !seen.Add(form))
                    {
                        return;
                    }
                    Messages.Add(text);
                }
                form.DialogResult = answer(text);
            }

            public Dialogs(DialogResult answer) : this(text => answer)
            {
            }

            public void Dispose()
            {
                otherThreads.Dispose();
                timer.Stop();
                timer.Dispose();
            }
        }
    }
}
