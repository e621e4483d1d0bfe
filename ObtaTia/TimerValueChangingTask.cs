/*
 * Counts down in a text view, showing "(3)", "(2)", "(1)" and "(0)" on successive timer runs. Each
 * run shows the current value and then decrements it. The fifth run finds -1 and calls Cancel
 * instead. Cancel hides the text and enables the button on the main thread.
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
    class TimerValueChangingTask : TimerTask
    {
        TextView tv;
        DateTime dateStart;
        /// <summary>
        /// The starting count, decremented once per run; only Run changes it.
        /// </summary>
        private int value = 3;
        private Button btn;

        public TimerValueChangingTask(TextView tv, Button btn)
        {
            this.tv = tv;
            this.btn = btn;
        }

        public override void Run()
        {
            if(value<0)
            {

                Cancel();
                return;
            }
            try
            {
                tv.Visibility = ViewStates.Visible;
                tv.Text = "(" + value.ToString() + ")";
            }
            catch (Exception e)
            {
                try
                {
                    // Copies the value before posting because value-- below runs before the posted
                    // lambda does, which would otherwise show the decremented number.
                    int shownValue = value;
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        tv.Visibility = ViewStates.Visible;
                        tv.Text = "(" + shownValue.ToString() + ")";
                    });
                }
                catch (Exception ee)
                {

                }
            }
            value--;
        }

        public override bool Cancel()
        {
            // Posted rather than run inline, so hiding the text and enabling the button happen
            // after Cancel has returned.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                tv.Visibility = ViewStates.Invisible;
                btn.Enabled = true;
            });
            return base.Cancel();
        }
    }
}
