/*
 * Shows the time elapsed since a start moment as minutes and seconds in a text view, updating once
 * per timer run. Run computes the span on the timer thread, writes it to the console, and posts
 * the text change to the main thread. If posting throws, it assigns the text directly. Cancel
 * resets the text before stopping the task.
 */
using System;

using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Webkit;
using Android.Widget;

using Android.Animation;
using System.Timers;
using Java.Util;
using ObtaTia.Helper;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace ObtaTia
{
    class DurationTask : TimerTask
    {
        TextView tv;
        DateTime date;

        public DurationTask(DateTime dateTimeStart, TextView tv)
        {
            this.tv = tv;
            date = dateTimeStart;
        }

        public override void Run()
        {
            // Only the Minutes and Seconds components are used, so an elapsed time of 1 h 2 min 5
            // s supplies the parts 2 and 5.
            TimeSpan durat = DateTime.Now - date;
            System.Console.WriteLine(durat.ToString());
            try
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    tv.Text = ApplicationStateHelper.AppendMinorZero(durat.Minutes) + ":" + ApplicationStateHelper.AppendMinorZero(durat.Seconds);
                });
            }
            catch (Exception e)
            {
                try
                {
                    tv.Text = ApplicationStateHelper.AppendMinorZero(durat.Minutes) + ":" + ApplicationStateHelper.AppendMinorZero(durat.Seconds);
                }
                catch (Exception ee)
                {
                }
            }
        }

        public override bool Cancel()
        {
            // Unlike Run, this sets the text directly on the calling thread, before base.Cancel
            // stops further runs.
            tv.Text = ApplicationStateHelper.AppendMinorZero(0) + ":" + ApplicationStateHelper.AppendMinorZero(0);
            return base.Cancel();
        }
    }
}
