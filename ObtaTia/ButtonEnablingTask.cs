/*
 * A timer task that sets two views to opposite visibility: when the flag passed at construction is
 * true, the button row is shown and the progress bar hidden, and otherwise the reverse. Run first
 * assigns both directly on the timer thread. If that throws, it posts the same two assignments to
 * the main thread.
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
    class ButtonEnablingTask : TimerTask
    {
        private bool isEnable = false;
        private ProgressBar pbLoading;
        private LinearLayout llPatientProcessingButtons;
        /// <summary>
        /// Fixed for the life of the instance, so a task always applies the same state; switching
        /// back takes a new task.
        /// </summary>
        private bool showButtons;

        public ButtonEnablingTask(ProgressBar pbLoading, LinearLayout llPatientProcessingButtons, bool showButtons)
        {
            this.pbLoading = pbLoading;
            this.llPatientProcessingButtons = llPatientProcessingButtons;
            this.showButtons = showButtons;
        }

        public override void Run()
        {
            try
            {
                llPatientProcessingButtons.Visibility = showButtons ? ViewStates.Visible : ViewStates.Invisible;
                pbLoading.Visibility = !showButtons ? ViewStates.Visible : ViewStates.Invisible;
            }
            catch (Exception e)
            {
                try
                {
                    // Any exception from posting is swallowed, so if this also fails both views
                    // keep their previous visibility.
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                    {
                        llPatientProcessingButtons.Visibility = showButtons ? ViewStates.Visible : ViewStates.Invisible;
                        pbLoading.Visibility = !showButtons ? ViewStates.Visible : ViewStates.Invisible;
                    });
                }
                catch (Exception ee)
                {
                }
            }
        }
    }
}
