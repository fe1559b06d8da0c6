/*
 * Runs queued actions one by one on a single background thread. Do adds an action to a queue under
 * a mutex. The loop that Start launches sleeps for the interval, then dequeues and runs every
 * pending action, and repeats until Stop clears the flag. The file also wraps the winmm MCI string
 * call and prints its result code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Media;

namespace FurnaceFun1
{
    public static class EternalBackgroundThread
    {
        static Thread bgThread;

        [DllImport("winmm.dll", EntryPoint = "mciSendStringA")]
        private static extern int mciSendString(
            string command,
            StringBuilder buffer,
            int bufferSize,
            nint hwndCallback
        );
    

        /// <summary>
        /// Sends the MCI command string and writes the integer result code to the console instead
        /// of returning it.
        /// </summary>
        public static void mciSendStringNoRet(string command, StringBuilder buffer, int bufferSize, nint hwndCallback)
        {
            int result = mciSendString(command, buffer, bufferSize, hwndCallback);
            System.Console.WriteLine("here is my result: {0}", result);
        }
   

        private static ThreadStart threadStart;
        private static bool keepRunning = false;

        private static int sleepInterval = 100;

        private static Mutex actionsListMutex = new Mutex();
        private static Queue<Action> actionsToDo = new Queue<Action>();


        public static void Start(int sleepInterval)
        {
            // The interval is set before the thread starts, so the loop's first sleep already uses
            // it.
            setSleepInterval(sleepInterval);
            Start();
        }

        [STAThread]
        public static void Start()
        {
            bgThread = new Thread(
                new ThreadStart(
                    () =>
                    {
                        EternalBackgroundLoop();
                    }
                )
            );
            keepRunning = true;
            bgThread.Start();
        }

        public static void setSleepInterval(int newInterval)
        {
            // Negative values clamp to zero, so -50 becomes 0 and Thread.Sleep never gets a
            // negative value.
            sleepInterval = newInterval < 0 ? 0 : newInterval;
        }

        public static void Stop()
        {
            // The loop ends only after its current pass, so actions already queued are still run
            // first.
            keepRunning = false;
        }

        public static void Do(Action action)
        {
            Console.WriteLine("i promise i'll do it");
            // The queue is shared with the loop thread, so each Enqueue and Dequeue happens while
            // the mutex is held.
            actionsListMutex.WaitOne();
            try
            {
                actionsToDo.Enqueue(action);
            }
            finally
            {           
                actionsListMutex.ReleaseMutex();
            }
        }
        private static void EternalBackgroundLoop()
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-us");
            do
            {
                // The sleep comes first, so a new action waits up to one interval before it runs.
                Thread.Sleep(sleepInterval);
                while (actionsToDo.Count > 0)
                {
                    Console.WriteLine("actually doing it");
                    actionsListMutex.WaitOne();
                    Action actionToDo;
                    try
                    {
                        actionToDo = actionsToDo.Dequeue();
                    }
                    finally
                    {
                        // The mutex is released before the action runs, so calls to Do are not
                        // blocked while a slow action runs.
                        actionsListMutex.ReleaseMutex();
                    }
                    actionToDo();
                    Console.WriteLine("kind of did it");
                }
            } while (keepRunning);
        }
    }
}
