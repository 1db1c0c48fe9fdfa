// Stand-in for DigitalRuby.Threading (EZThread): runs the given work on a background thread.
using System;
using System.Threading;

namespace DigitalRuby.Threading
{
    public static class EZThread
    {
        public static void ExecuteInBackground(Action action)
        {
            Thread thread = new Thread(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }
    }
}
