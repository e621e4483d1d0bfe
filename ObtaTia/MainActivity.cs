/*
 * Runs an operator terminal for a server-side client queue. Screens are inflated once and swapped
 * into one container, and CurrentView tracks the workflow step. After login (user list, password
 * dialog, beginworkauth), WaitForClient polls GetClient until a ticket arrives. The operator then
 * begins, repeats, refuses, transfers or ends service, each through a synchronous JSON request
 * carrying the terminal GUID and identiData. Every failed request returns to the home screen; a
 * WebException also starts RestoreWork, which retries checkServerReachable in the background until
 * ConnectionRestoredEvent resumes work. The shared flags isWaitingForClient, Exist, isNeedStop and
 * isStartedWork steer these paths.
 */
using Android.App;
using Android.Runtime;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Threading.Tasks;
using System.Net;
using System.IO;
using Com.Jkb.Slidemenu;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Plugin.Connectivity;
using Newtonsoft.Json;
using ObtaTia.Helper;
using Android.Content.PM;
using Device = Xamarin.Forms.Device;

namespace ObtaTia
{
    /// <summary>
    /// Registered as the launcher activity and locked to portrait, so ScreenWidth and ScreenHeight
    /// read in OnCreate are the portrait dimensions that every size threshold below compares
    /// against.
    /// </summary>
    [Activity(Label = "SiMed EQ", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : Activity, ApplicationStateHelper.OnApplicationStateListener
    {
        public string pos;
        /// <summary>
        /// Set when Back opens the slide menu or the settings screen is shown, and cleared after a
        /// successful endwork or ticket command. While it is set, GetClient records ViewCall in
        /// CurrentView without swapping the container, unless the users list is the current step.
        /// </summary>
        public bool bar;
        /// <summary>
        /// True while a logged-in operator is waiting for a ticket; WaitForClient keeps polling
        /// only while this is true and Exist is false. It is cleared when a ticket is shown, when
        /// work ends, and in every request's catch block.
        /// </summary>
        bool isWaitingForClient;
        /// <summary>
        /// Window numbers offered as transfer targets, filled from the getwindows reply in
        /// ButtonNextWindow_Click with this terminal's own number left out.
        /// </summary>
        public List<string> windowNumbers = new List<string>();

        /// <summary>
        /// Comes from a ListItem layout inflated only for this lookup, not from a row of either
        /// list. Its gravity is switched to Center when the visit-result list is prepared and back
        /// to Left when a result is picked.
        /// </summary>
        TextView textViewLogin;

        System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Drives DurationTask once a second on the patient-processing screen. WaitForClient and
        /// OnWorkEnd cancel it, and CallClient creates a fresh Java.Util.Timer each time because a
        /// cancelled timer cannot accept new tasks.
        /// </summary>
        Java.Util.Timer durationTimer;
        /// <summary>
        /// Runs ButtonEnablingTask 3000 ms after a screen with locked buttons appears. The same
        /// timer serves every schedule and is cancelled only in OnDestroy.
        /// </summary>
        Java.Util.Timer buttonsTimer;
        DurationTask durationTimerTask;
        /// <summary>
        /// Ticket most recently returned by getclient. CallClient, RepeatCall and
        /// ButtonNextWindow_Click display its Number, Service and Info without asking the server
        /// again.
        /// </summary>
        Client client;
        /// <summary>
        /// Display size in pixels, read once in OnCreate; most text sizes and layout heights are
        /// chosen from these two values.
        /// </summary>
        int ScreenHeight, ScreenWidth;
        /// <summary>
        /// Physical screen diagonal in inches, computed in OnCreate; values above 6 or 6.5 switch
        /// several screens to their largest font sizes.
        /// </summary>
        double screenInches;
        /// <summary>
        /// True while a fetched ticket is on screen. It ends the WaitForClient loop, and FinishWork
        /// sends endwork only while it is false.
        /// </summary>
        bool Exist;
        string ip = "192.168.0.1";
        /// <summary>
        /// Terminal identity sent as the GUID of every TransportedData payload.
        /// </summary>
        Guid guid;
        /// <summary>
        /// Each screen is inflated once in OnCreate and reused, and at most one is the child of
        /// linearLayout at a time. CurrentView names the workflow step, which can differ from what
        /// is shown while settings or the menu are open; ButtonBack_Click and LlStart_Click use it
        /// to put that step back.
        /// </summary>
        View ViewNumberCall,
            ViewPatientProcessing,
            ViewCall,
            ViewHome,
            ViewStart,
            ViewSetting,
            CurrentView,
            ViewTransfer,
            ViewReason,
            ViewUsers;
        /// <summary>
        /// linearLayout is the container whose single child is the visible screen; the others are
        /// rows and button strips inside the menu or the inflated screens.
        /// </summary>
        LinearLayout linearLayout,
            llStart,
            llEnd,
            sets,
            setbut,
            llStartWorkOnMainView,
            ll_CancelRestoreWorkOnMainView,
            llPatientProcessingButtons,
            llStartLayoutWithButtons;
        /// <summary>
        /// Left slide menu holding the start, end, settings and exit items.
        /// </summary>
        SlideMenuLayout slideMenuLayout;
        /// <summary>
        /// Settings form fields: editText holds the server host, editText2 the GUID, editText3 the
        /// window number and editText4 the polling interval in seconds.
        /// </summary>
        EditText editText,
            editText2,
            editText3,
            editText4;

        /// <summary>
        /// Each progress bar stands in for a button row during the 3000 ms that ButtonEnablingTask
        /// waits before the buttons return.
        /// </summary>
        ProgressBar pbLoading, pbLoadingStart, pbStartWork;
        /// <summary>
        /// Settings check boxes. check1 enables transfer to another window, check22 asks for a
        /// visit result when service ends, check33 picks the word "window" over "cabinet", check44
        /// vibrates and check55 plays a sound when a ticket arrives.
        /// </summary>
        CheckBox check1,
            check22,
            check33,
            check44,
            check55;

        /// <summary>
        /// The two status lines of the home screen; every catch block reuses them for the error
        /// title and the exception message.
        /// </summary>
        TextView textView43,
            textView44,
            choiceCab,
            tvDateStart,
            tvDuration;

        /// <summary>
        /// Header line on each workflow screen, filled by SelectUser with the window or cabinet
        /// number and the operator's name.
        /// </summary>
        TextView textViewBar,
            textViewBar2,
            textViewBar3,
            textViewBar4,
            textViewBar5;

        /// <summary>
        /// Queue-length labels on the number-call, patient-processing and call screens;
        /// tvQueueCountStartView is the fourth one, on the home screen.
        /// </summary>
        TextView textViewQueueBar1,
            textViewQueueBar2,
            textViewQueueBar3;

        Button ButtonSet,
            ButtonCheck,
            ButtonBack,
            ButtonNextWindow;

        /// <summary>
        /// This terminal's window or cabinet number. It is sent as identiData.WindowNumber and
        /// excluded from the transfer list.
        /// </summary>
        string NumberWindow;
        /// <summary>
        /// Polling interval in seconds. Most request timeouts are settings.Seconds * 2 * 1000 ms,
        /// so 5 gives 10000 ms. WaitForClient waits seconds * 1000 ms before a poll and (seconds /
        /// 2) * 1000 ms after it; for 5 that is 5000 ms and 2000 ms because of integer division.
        /// </summary>
        int seconds;
        /// <summary>
        /// Start of the current service; DateTime.MinValue means no service has begun yet.
        /// CallClient keeps the earlier value when re-entering service after a reconnect, so the
        /// shown duration keeps counting from the first start.
        /// </summary>
        DateTime dateTime;

        /// <summary>
        /// The two lists are kept in step by index. For the users list both hold the same UserData
        /// objects; for visit results, list carries each ID in Name and shownItems carries its text
        /// in Login. ItemNum.SelectOne or the clicked position indexes both.
        /// </summary>
        List<UserData> shownItems;
        List<UserData> list; 
        Spinner spinner;
        List<string> myArr2 = new List<string>();

        Button buttonTransfer;
        /// <summary>
        /// Status line on the home screen: ShowWebException writes in red, ShowMessageOnErrorView
        /// in blue, and the connectivity handlers show or hide it.
        /// </summary>
        TextView tvNoInternetConnection;
        TextView tvQueueCountStartView;

        /// <summary>
        /// Snapshot of the applied settings, taken at the start of ButtonSet_Click so its catch
        /// block can restore every field if parsing fails.
        /// </summary>
        Guid previousGuid;
        string previousIp, previousNumberWindow, previousOperator, oper;
        int previousSeconds;
        /// <summary>
        /// Screen-bright wake lock made non-reference-counted, so one Release undoes any number of
        /// Acquire calls made by the various handlers.
        /// </summary>
        private PowerManager _powerManager;
        private PowerManager.WakeLock sWakeLock;

        private bool previousCheck, previousCheck2, previousCheck3, previousCheck4, previousCheck5;

        /// <summary>
        /// Check-box values as last applied by ButtonSet_Click; they are copied into settings
        /// before it is written.
        /// </summary>
        private bool check, check2, check3, check4, check5;

        /// <summary>
        /// Set to false before ButtonCheck_Click's request and back to true on both its reply and
        /// its exception path.
        /// </summary>
        private bool canCheckConnection; // для того чтобы не спамить ping на ip

        LinearLayout lin1, lin2;
        Button ButtonUsers;
        ListView listView;
        ListView listView2;

        ImageView mIvMenuProfile;
        TextView mTvUserName;
        TextView mTvApplicationState;

        ObtaTia.Helper.Settings settings;

        /// <summary>
        /// Arguments are the sender, whether the server replied "OK", and the host held in ip at
        /// the time of the check.
        /// </summary>
        private delegate void ConnectionHandler(object sender, bool isConnected, string serverIP);

        /// <summary>
        /// Raised by checkServerReachable when reachability flips, or on the first successful reply
        /// after OnResume or RestoreWork. OnConnectionStatusChanged, subscribed in OnCreate,
        /// handles it.
        /// </summary>
        private event ConnectionHandler ConnectionStatusChanged;

        /// <summary>
        /// Created and registered in each OnResume and unregistered in OnPause. Its own event only
        /// updates isServerReachable and logs.
        /// </summary>
        ServerReachableBroadcastReceiver serverReachableBroadcastReceiver { get; set; }

        //Флаг проверки доступности сервера
        bool isServerReachable;
        /// <summary>
        /// Kept equal to guid in OnCreate, in ButtonSet_Click, and in that method's rollback.
        /// </summary>
        Guid applicationGUID = Guid.Empty;

        //предыдущее значение доступности сервера
        bool oldConnectionValue;
        /// <summary>
        /// True while checkServerReachable's request is in flight; RestoreWork's retry loop starts
        /// no new probe while it is set.
        /// </summary>
        bool isQueryExecution;       
        /// <summary>
        /// Set by the cancel button on the home screen and by the exit menu item. RestoreWork's
        /// loop stops on it and then clears it.
        /// </summary>
        bool isServerReachableCanceled;
        /// <summary>
        /// True only while CheckWorkWithTicket waits for a ticket; GetClient then hides the
        /// number-call buttons for 3000 ms.
        /// </summary>
        bool doRestoreWork;
        /// <summary>
        /// Makes the next successful server probe raise ConnectionStatusChanged even if
        /// reachability did not change. OnResume and RestoreWork set it, and it is cleared when the
        /// event is raised.
        /// </summary>
        bool onResumeIsDone;
        bool firstOfLaunch;

        /// <summary>
        /// Becomes true once the operator begins service or confirms a transfer. It becomes false
        /// when service ends or a different ticket arrives. CheckWorkWithTicket uses it to decide
        /// whether to re-enter service after a reconnect.
        /// </summary>
        private bool isStartedWork { get; set; }
        
        /// <summary>
        /// Request payload shared by most calls. The handlers write window number, operator, login,
        /// ticket number and visit-result ID into it, and it is sent as TransportedData.Data.
        /// </summary>
        IdentiData identiData;

        /// <summary>
        /// Number of the latest ticket from getclient; a different number resets isStartedWork, so
        /// a new ticket is never taken as already in service.
        /// </summary>
        private string lastTicketNumber;

        /// <summary>
        /// True from OnConnectionRestored's resume path until CheckWorkWithTicket finishes.
        /// </summary>
        private bool isNeedRestoreWorkWithTicket;
        /// <summary>
        /// Request to end work once the current client is done: WaitForClient checks it before
        /// polling and calls FinishWork instead. FinishWork and the two end-of-reception buttons
        /// set it; ButtonBacc1_Click, RestoreWork, ExitProc and WaitForClient clear it.
        /// </summary>
        private bool isNeedStop;

        private delegate void ConnectionRestore();

        /// <summary>
        /// Subscribed only by RestoreWork and raised on the UI thread by OnConnectionStatusChanged
        /// when the server answers. OnConnectionRestored unsubscribes itself, so one outage resumes
        /// work at most once.
        /// </summary>
        private event ConnectionRestore ConnectionRestoredEvent;

        /// <summary>
        /// Created in OnCreate with this activity as listener. It receives work, user and
        /// connection changes and owns the QueueTracker whose count feeds the queue labels.
        /// </summary>
        ApplicationStateHelper mApplicationStateHelper { get; set; }

        public MainActivity() { }

        /// <summary>
        /// Reads settings, inflates and looks up every view, and shows the start screen. Because
        /// the method is async, it then waits without blocking for the settings file to exist
        /// before switching to the home screen and attaching the button handlers. Until that file
        /// appears, no button below has a Click handler.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            // ReadSetting returns the loaded instance, which replaces the empty one created only
            // to call it.
            settings = new ObtaTia.Helper.Settings();
            settings = settings.ReadSetting();

            // Every value is copied into both its working field and its previous… snapshot, so a
            // failed save in ButtonSet_Click rolls back to what was loaded here.
            guid = settings.guid;
            previousGuid = settings.guid;
            applicationGUID = guid;
            NumberWindow = settings.NumberWindow;
            previousNumberWindow = settings.NumberWindow;
            oper = settings.Operator;
            ip = settings.ip;
            previousIp = settings.ip;
            previousSeconds = settings.Seconds;
            seconds = settings.Seconds;

            ScreenWidth = Resources.DisplayMetrics.WidthPixels;
            ScreenHeight = Resources.DisplayMetrics.HeightPixels;

            isWaitingForClient = false;
            Exist = false;
            firstOfLaunch = true;

            check = settings.Check;
            previousCheck = settings.Check;
            check2 = settings.Check2;
            previousCheck2 = settings.Check2;
            check3 = settings.Check3;
            previousCheck3 = settings.Check3;
            check4 = settings.Check4;
            previousCheck4 = settings.Check4;
            check5 = settings.Check5;
            previousCheck5 = settings.Check5;

            // Placeholder so CurrentView comparisons never meet null before the first screen is
            // shown.
            CurrentView = new View(this);

            bar = false;

            // Forms must be initialised before the Device.BeginInvokeOnMainThread calls made by
            // the callbacks below.
            Xamarin.Forms.Forms.Init(this.ApplicationContext, savedInstanceState);
            base.OnCreate(savedInstanceState);

            // Detaches the handler from an earlier helper if the field is already set, so a new
            // tracker never sits beside a stale subscription.
            if (mApplicationStateHelper != null) mApplicationStateHelper.QueueTracker.OnClientsCountChanged -= QueueTracker_OnClientsCountChanged;
            mApplicationStateHelper = new ApplicationStateHelper(this);
            // The tracker gets the saved GUID, window number and host; ButtonSet_Click later
            // passes changed values through QueueTracker.UpdateSettings.
            mApplicationStateHelper.InitializeQueueTracker(settings.guid.ToString(), settings.NumberWindow, settings.ip);
            mApplicationStateHelper.QueueTracker.OnClientsCountChanged += QueueTracker_OnClientsCountChanged;

            SetContentView(Resource.Layout.activity_main);


            _powerManager = (PowerManager)GetSystemService(PowerService);
            sWakeLock = _powerManager.NewWakeLock(WakeLockFlags.ScreenBright, "MyTag");
            sWakeLock.SetReferenceCounted(false);

            client = new Client();
            durationTimer = new Java.Util.Timer();
            buttonsTimer = new Java.Util.Timer();

            linearLayout = FindViewById<LinearLayout>(Resource.Id.linearLayout1);
            LayoutInflater myInflater = (LayoutInflater)this.BaseContext.GetSystemService(Context.LayoutInflaterService);

            slideMenuLayout = FindViewById<SlideMenuLayout>(Resource.Id.slideMenuLayout);

            ViewNumberCall = myInflater.Inflate(Resource.Layout.Number_Call, null);
            ViewPatientProcessing = myInflater.Inflate(Resource.Layout.Patient_Processing, null);
            ViewCall = myInflater.Inflate(Resource.Layout.Call, null);
            ViewHome = myInflater.Inflate(Resource.Layout.Home, null);
            ViewStart = myInflater.Inflate(Resource.Layout.Start, null);
            ViewSetting = myInflater.Inflate(Resource.Layout.setting, null);
            ViewTransfer = myInflater.Inflate(Resource.Layout.transfer, null);
            ViewUsers = myInflater.Inflate(Resource.Layout.Users, null);

            // Inflated only to reach textViewLogin; the view itself is never added to the screen.
            View ViewListItem = myInflater.Inflate(Resource.Layout.ListItem, null);
            ViewReason = myInflater.Inflate(Resource.Layout.EndReason, null);

            // The settings file that the wait loop below polls for is looked up in this folder.
            string documentsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

            TextView textView45 = ViewStart.FindViewById<TextView>(Resource.Id.checkView1);

            // The home-screen attach handler re-checks internet connectivity each time the home
            // screen is shown.
            ViewStart.ViewAttachedToWindow += ViewStart_ViewAttachedToWindow;
            ViewHome.ViewAttachedToWindow += ViewHome_ViewAttachedToWindow;

            // The start screen is the first child and stays until the settings file exists.
            linearLayout.AddView(ViewStart);
            CurrentView = ViewStart;

            check1 = ViewSetting.FindViewById<CheckBox>(Resource.Id.checkBox1);
            check22 = ViewSetting.FindViewById<CheckBox>(Resource.Id.checkBox22);
            check33 = ViewSetting.FindViewById<CheckBox>(Resource.Id.checkBox33);
            check44 = ViewSetting.FindViewById<CheckBox>(Resource.Id.checkBox44);
            check55 = ViewSetting.FindViewById<CheckBox>(Resource.Id.checkBox55);

            // The three layouts use the same id, so each lookup must go through its own inflated
            // view rather than through the activity.
            textViewQueueBar1 = ViewNumberCall.FindViewById<TextView>(Resource.Id.QueueWaitingCount);
            textViewQueueBar2 = ViewPatientProcessing.FindViewById<TextView>(Resource.Id.QueueWaitingCount);
            textViewQueueBar3 = ViewCall.FindViewById<TextView>(Resource.Id.QueueWaitingCount);

            // Menu items belong to activity_main, so they are found on the activity itself.
            llStart = FindViewById<LinearLayout>(Resource.Id.llStart);
            LinearLayout llSettings = FindViewById<LinearLayout>(Resource.Id.llSettings);

            llEnd = FindViewById<LinearLayout>(Resource.Id.llEnd);
            LinearLayout llExit = FindViewById<LinearLayout>(Resource.Id.llExit);

            mIvMenuProfile = FindViewById<ImageView>(Resource.Id.ivMenuProfile);
            mTvUserName = FindViewById<TextView>(Resource.Id.tvUserName);
            mTvApplicationState = FindViewById<TextView>(Resource.Id.tvApplicationState);

            llStartWorkOnMainView = ViewHome.FindViewById<LinearLayout>(Resource.Id.llStartWorkOnMainView);
            ll_CancelRestoreWorkOnMainView = ViewHome.FindViewById<LinearLayout>(Resource.Id.ll_CancelRestoreWorkOnMainView);
            pbStartWork = ViewHome.FindViewById<ProgressBar>(Resource.Id.pbStartWork);
            dateTime = DateTime.MinValue;

            // CrossConnectivity is a static source, which is why OnDestroy removes this handler.
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
            ConnectionStatusChanged += OnConnectionStatusChanged;


            LinearLayout llOnline = FindViewById<LinearLayout>(Resource.Id.llOnline);

            lin1 = ViewUsers.FindViewById<LinearLayout>(Resource.Id.lin1);
            lin2 = ViewUsers.FindViewById<LinearLayout>(Resource.Id.lin2);
            setbut = ViewSetting.FindViewById<LinearLayout>(Resource.Id.setbut);
            sets = ViewSetting.FindViewById<LinearLayout>(Resource.Id.sets);

            ScrollView scrollView = ViewSetting.FindViewById<ScrollView>(Resource.Id.scrollView);

            tvDateStart = ViewPatientProcessing.FindViewById<TextView>(Resource.Id.tvDateStart);
            tvDuration = ViewPatientProcessing.FindViewById<TextView>(Resource.Id.tvDuration);

            textView43 = FindViewById<TextView>(Resource.Id.textView43);
            textView44 = FindViewById<TextView>(Resource.Id.textView44);

            choiceCab = ViewTransfer.FindViewById<TextView>(Resource.Id.choiceCab);

            tvNoInternetConnection = ViewHome.FindViewById<TextView>(Resource.Id.tvNoInternetConnection);
            tvQueueCountStartView = ViewHome.FindViewById<TextView>(Resource.Id.tvWaitingCount);

            llPatientProcessingButtons = ViewPatientProcessing.FindViewById<LinearLayout>(Resource.Id.llPatientProcessingButtons);
            pbLoading = ViewPatientProcessing.FindViewById<ProgressBar>(Resource.Id.pbLoading);
            pbLoadingStart = ViewNumberCall.FindViewById<ProgressBar>(Resource.Id.pbLoadingStart);
            llStartLayoutWithButtons = ViewNumberCall.FindViewById<LinearLayout>(Resource.Id.llStartWithButtons);

            // Diagonal from pixels over dpi on each axis. For example, 1080 px at 480 xdpi is 2.25
            // in and 1920 px at 480 ydpi is 4 in, giving sqrt(5.0625 + 16) ≈ 4.59 in.
            screenInches = (ScreenWidth / Resources.DisplayMetrics.Xdpi);
            double tmp = (ScreenHeight / Resources.DisplayMetrics.Ydpi);

            double c1 = Math.Pow(screenInches, 2);
            double c2 = Math.Pow(tmp, 2);

            screenInches = Math.Sqrt(c1 + c2);

            // Screens up to 1100 px wide let the start label wrap onto two lines.
            if (ScreenWidth <= 1100)
            {
                textView45.SetLines(2);
            }
            else
            {
                textView45.SetLines(1);
            }


            System.Console.WriteLine("Консоль работает");
            // Polls for the settings file while pulsing the start label through a ramp of blues:
            // 19 steps of 35 ms, about 665 ms per pass. The awaits keep the UI responsive, and
            // opening the left menu during the wait writes the current settings.
            while (!File.Exists(documentsPath + "/SettingsApp31.xml"))
            {
                textView45.SetTextColor(Android.Graphics.Color.Rgb(30, 146, 230));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(28, 138, 217));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(26, 128, 201));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(30, 130, 201));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(29, 124, 191));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(27, 115, 179));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(25, 107, 166));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(23, 99, 153));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(21, 89, 138));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(19, 81, 125));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(21, 89, 138));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(23, 99, 153));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(25, 107, 166));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(27, 115, 179));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(29, 124, 191));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(30, 130, 201));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(26, 128, 201));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(28, 138, 217));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(30, 146, 230));
                await Task.Delay(35);
                textView45.SetTextColor(Android.Graphics.Color.Rgb(31, 154, 242));

                if (slideMenuLayout.IsLeftSlideOpen)
                {
                    slideMenuLayout.SetBackgroundResource(Resource.Drawable.rec4);
                    settings.WriteSetting(settings);
                }
            }

            slideMenuLayout.SetBackgroundResource(Resource.Drawable.rec4);

            // From here on, the home screen replaces the start screen and is the place every
            // failed request returns to.
            CurrentView = ViewHome;

            linearLayout.RemoveAllViews();
            linearLayout.AddView(ViewHome);

            // A checked box gives "Окно" (window), otherwise "Кабинет" (cabinet); the same choice
            // recurs wherever the home label is reset.
            if (check33.Checked == true)
            {
                textView43.Text = "Окно";
            }
            else
            {
                textView43.Text = "Кабинет";
            }

            Button CallClient = ViewNumberCall.FindViewById<Button>(Resource.Id.start);
            Button ClientCome = ViewNumberCall.FindViewById<Button>(Resource.Id.come);
            Button RefuseClient = ViewNumberCall.FindViewById<Button>(Resource.Id.refuse);
            editText = ViewSetting.FindViewById<EditText>(Resource.Id.editText1);
            editText2 = ViewSetting.FindViewById<EditText>(Resource.Id.editText2);
            editText3 = ViewSetting.FindViewById<EditText>(Resource.Id.editText3);
            editText4 = ViewSetting.FindViewById<EditText>(Resource.Id.editText4);
            textViewLogin = ViewListItem.FindViewById<TextView>(Resource.Id.textView1_l);
            textViewBar = ViewNumberCall.FindViewById<TextView>(Resource.Id.bar);
            textViewBar2 = ViewPatientProcessing.FindViewById<TextView>(Resource.Id.bar);
            textViewBar3 = ViewTransfer.FindViewById<TextView>(Resource.Id.bar);
            textViewBar4 = ViewCall.FindViewById<TextView>(Resource.Id.bar);
            textViewBar5 = ViewReason.FindViewById<TextView>(Resource.Id.bar);

            // Saved states are applied to the settings check boxes before the handlers that read
            // them are attached.
            check1.Checked = settings.Check;
            check22.Checked = settings.Check2;
            check33.Checked = settings.Check3;
            check44.Checked = settings.Check4;
            check55.Checked = settings.Check5;

            buttonTransfer = ViewTransfer.FindViewById<Button>(Resource.Id.Buttontransfer);
            ButtonBack = ViewSetting.FindViewById<Button>(Resource.Id.ButtonBack);
            Button ButtonBacc = ViewTransfer.FindViewById<Button>(Resource.Id.ButtonBacctr);
            Button ButtonBacc1 = ViewReason.FindViewById<Button>(Resource.Id.ButtonBacc1);
            Button buttonEndWithResult = ViewPatientProcessing.FindViewById<Button>(Resource.Id.ButtonTransfer);
            ButtonNextWindow = ViewPatientProcessing.FindViewById<Button>(Resource.Id.ButtonNextWindow);
            Button buttonClientReception = ViewPatientProcessing.FindViewById<Button>(Resource.Id.ButtonEnd);
            ImageView repeatBtn = ViewPatientProcessing.FindViewById<ImageView>(Resource.Id.repeatBtn);
            ButtonSet = ViewSetting.FindViewById<Button>(Resource.Id.buttonset);
            ButtonCheck = ViewSetting.FindViewById<Button>(Resource.Id.Button_Check);
            ButtonUsers = ViewUsers.FindViewById<Button>(Resource.Id.ButtonUsers);
            spinner = ViewTransfer.FindViewById<Spinner>(Resource.Id.spinnersr);
            listView = ViewUsers.FindViewById<ListView>(Resource.Id.listViewCustom);
            listView2 = ViewReason.FindViewById<ListView>(Resource.Id.listViewCustom2);

            //для запрета параллельных запросов к серверу (что б вдруг кнопку не начали мочить)
            canCheckConnection = true;

            myArr2 = new List<string>();
            identiData = new IdentiData();
            list = new List<UserData>();
            shownItems = new List<UserData>();

            // Handlers are attached only now, after the settings file exists; a tap before this
            // point has no effect.
            llStart.Click += LlStart_Click;
            llEnd.Click += LlEnd_Click;
            llExit.Click += LlExit_Click;
            llSettings.Click += LlSettings_Click;
            llStartWorkOnMainView.Click += LlStartWorkOnMainView_Click;


            CallClient.Click += CallClientAsync;
            ClientCome.Click += ClientComeAsync;
            RefuseClient.Click += RefuseClientAsync;

            buttonTransfer.Click += TransferAsync;

            buttonEndWithResult.Click += ButtonEndWithResult_Click;
            buttonClientReception.Click += ButtonClientReception_Click;
            ButtonNextWindow.Click += ButtonNextWindow_Click;
            ButtonSet.Click += ButtonSet_Click;
            ButtonCheck.Click += ButtonCheck_Click;
            ButtonBack.Click += ButtonBack_Click;

            ButtonBacc.Click += ButtonBacc_Click;
            ButtonBacc1.Click += ButtonBacc1_Click;
            repeatBtn.Click += RepeatBtn_Click;

            ButtonUsers.Click += ButtonUsersAsync;

            ll_CancelRestoreWorkOnMainView.Click += Ll_CancelRestoreWorkOnMainView_Click;
        }

        /// <summary>
        /// A negative count hides all four queue labels (Gone). Zero or more shows "В очереди: N"
        /// (in queue) on each, so 3 gives "В очереди: 3". The update is posted to the main thread,
        /// so the tracker may raise this from any thread.
        /// </summary>
        private void QueueTracker_OnClientsCountChanged(int clientsCount, DateTime dateLastUpdate)
        {
            ViewStates state = ViewStates.Gone;
            if (clientsCount >= 0)
                state = ViewStates.Visible;
            Device.BeginInvokeOnMainThread(() =>
            {
                tvQueueCountStartView.Text = "В очереди: " + clientsCount.ToString();
                textViewQueueBar1.Text = "В очереди: " + clientsCount.ToString();
                textViewQueueBar2.Text = "В очереди: " + clientsCount.ToString();
                textViewQueueBar3.Text = "В очереди: " + clientsCount.ToString();
                tvQueueCountStartView.Visibility = state;
                textViewQueueBar1.Visibility = state;
                textViewQueueBar2.Visibility = state;
                textViewQueueBar3.Visibility = state;
            });
        }

        /// <summary>
        /// Synchronous reachability probe: POSTs the terminal GUID to checkconnection on the saved
        /// host and treats only the exact reply "OK" as reachable. It runs on the UI thread from
        /// OnResume and on a background task from RestoreWork. Without a host it returns before
        /// touching any flag.
        /// </summary>
        private void checkServerReachable()
        {
            if (settings == null || string.IsNullOrWhiteSpace(settings.ip))
                return;

            System.Console.WriteLine("Проверка подключения к серверу");
            // Set before the request so that RestoreWork's loop does not start a second probe
            // while this one waits for up to 3300 ms.
            isQueryExecution = true;
            var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://"+ settings.ip +"/operator/checkconnection/");
            httpWebRequest.Method = "POST";
            httpWebRequest.Timeout = 3300; //3.3sec
            TransportedData trDat = new TransportedData()
            {
                GUID = settings.guid,
                Data = null
            };

            var json = trDat.ToJson();
            var data = Encoding.UTF8.GetBytes(json);
            httpWebRequest.ContentLength = data.Length;
            try
            {
                // ContentLength is set before the request stream is opened, and the stream is
                // closed before GetResponse reads the reply.
                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                string respStr;
                using (var response = httpWebRequest.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    respStr = reader.ReadToEnd();

                // Anything other than exactly "OK", including an empty body, counts as
                // unreachable.
                if (respStr == "OK")
                {
                    isServerReachable = true;
                }
                else
                {
                    isServerReachable = false;
                }
                System.Console.WriteLine("Доступность сервера: " + isServerReachable.ToString());
                isQueryExecution = false;

                //Если значение проверки сервера изменилось или приложение было возобновлено, то вызываем событие доступности сервера
                if (oldConnectionValue != isServerReachable || onResumeIsDone)
                {
                    // The event carries the ip field rather than settings.ip; OnCreate and
                    // ButtonSet_Click set both together.
                    ConnectionStatusChanged?.Invoke(this, isServerReachable, ip);
                    onResumeIsDone = false;
                }

                // Stored only after the comparison, so the next probe compares against this
                // result.
                oldConnectionValue = isServerReachable;
            }
            catch (WebException)
            {
                // Timeouts and refused connections arrive here as WebException. onResumeIsDone is
                // left set, so the first later successful reply still raises the event.
                isServerReachable = false;
                isQueryExecution = false;

                //Если значение проверки сервера изменилось, то вызываем событие доступности сервера
                if (oldConnectionValue != isServerReachable)
                    ConnectionStatusChanged?.Invoke(this, isServerReachable, ip);
                oldConnectionValue = isServerReachable;
            }
        }

        /// <summary>
        /// Setting the cancel flag first stops a running RestoreWork loop; the wake lock is then
        /// released before the activity finishes.
        /// </summary>
        private void LlExit_Click(object sender, EventArgs e)
        {
            isServerReachableCanceled = true;
            sWakeLock.Release();
            Finish();
        }

        /// <summary>
        /// Updates only the flag and the log; it raises no event, so it never resumes work on its
        /// own.
        /// </summary>
        private void ServerReachableBroadcastReceiver_ConnectionStatusChanged(object sender, bool isConnected, string serverIP)
        {
            isServerReachable = isConnected;
            System.Console.WriteLine(serverIP + " Connection changed: " + isConnected.ToString());
        }

        /// <summary>
        /// Each resume re-registers the broadcast receiver, which OnPause removes. It also sets
        /// onResumeIsDone so the next probe reports the state even if it has not changed.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            onResumeIsDone = true;

            IntentFilter intentFilter = new IntentFilter("ru.miralor.SimedEQ");
            serverReachableBroadcastReceiver = new ServerReachableBroadcastReceiver();
            serverReachableBroadcastReceiver.ConnectionStatusChanged += ServerReachableBroadcastReceiver_ConnectionStatusChanged;
            RegisterReceiver(serverReachableBroadcastReceiver, intentFilter, ServerReachableBroadcastReceiver.SenderPermission, null);

            // A Guid's string form is never blank, so only the host and the window number decide
            // whether the probe runs.
            if (settings != null
                && (!string.IsNullOrWhiteSpace(settings.guid.ToString())
                    && !string.IsNullOrWhiteSpace(settings.ip)
                    && !string.IsNullOrWhiteSpace(settings.NumberWindow)))
            {
                checkServerReachable();
            }
        }

        /// <summary>
        /// Mirrors OnResume: the receiver registered there is removed here, and the static
        /// QueueTracker stops with the screen.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            UnregisterReceiver(serverReachableBroadcastReceiver);

            QueueTracker.StopTracking();
        }

        protected override void OnDestroy()
        {
            //Снимаем обработчики статических событий и останавливаем таймер кнопок, чтобы закрытое активити не держалось в памяти
            CrossConnectivity.Current.ConnectivityChanged -= Current_ConnectivityChanged;
            mApplicationStateHelper.QueueTracker.OnClientsCountChanged -= QueueTracker_OnClientsCountChanged;
            buttonsTimer.Cancel();
            base.OnDestroy();
        }

        /// <summary>
        /// Red variant of the home status line; a blank message hides it. It changes the view on
        /// the calling thread and is called from catch blocks of UI handlers.
        /// </summary>
        private void ShowWebException(string message)
        {
            tvNoInternetConnection.SetTextColor(GetColorStateList(Android.Resource.Color.HoloRedDark));
            if (!string.IsNullOrWhiteSpace(message))
            {
                tvNoInternetConnection.Text = message;
                tvNoInternetConnection.Visibility = ViewStates.Visible;
            }
            else
            {
                tvNoInternetConnection.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Blue variant, posted to the main thread so RestoreWork's background task can call it; a
        /// blank message hides the line.
        /// </summary>
        private void ShowMessageOnErrorView(string message)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    tvNoInternetConnection.SetTextColor(GetColorStateList(Android.Resource.Color.HoloBlueDark));
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        tvNoInternetConnection.Text = message;
                        tvNoInternetConnection.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        tvNoInternetConnection.Visibility = ViewStates.Invisible;
                    }
                });
            }
            catch (Java.Lang.Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// Normalises the typed host. Blank input, or text that does not split into exactly four
        /// dot-separated parts, falls back to the built-in default host with port 80. Text without
        /// an http prefix is returned as typed, port included.
        /// </summary>
        private string IPValidation(string text)
        {
            if (string.IsNullOrWhiteSpace(text) )
                return "192.168.0.1:80";

            if(text.Split('.').Length !=4)
                return "192.168.0.1:80";

            if (text.ToLower().StartsWith("http"))
            {
                var sb = text.Split('.')[0];
                string strResult = "";
                for (int i = sb.Length - 1; i >= 0; --i)
                {
                    if (sb[i] == '/' || sb[i] == '\\' || strResult.Length >= 3)
                        break;
                    strResult = sb[i] + strResult;
                }

                var index =text.IndexOf(".");
                strResult += text.Substring(index);

                return strResult;
            }

            return text;
        }

        /// <summary>
        /// Device network changes. Without a connection, the helper is told and the home label
        /// shows "Нет подключения к интернету" (no internet connection). With a connection, the
        /// label is hidden and the helper told.
        /// </summary>
        private void Current_ConnectivityChanged(object sender, Plugin.Connectivity.Abstractions.ConnectivityChangedEventArgs e)
        {
            if (!NetworkConnectionHelper.hasConnection(this.ApplicationContext))
            {
                this.mApplicationStateHelper.InternetConnectionChanged(false, "");

                tvNoInternetConnection.Text = "Нет подключения к интернету";
                tvNoInternetConnection.Visibility = ViewStates.Visible;
                return;
            }
            tvNoInternetConnection.Visibility = ViewStates.Invisible;
            
            this.mApplicationStateHelper.InternetConnectionChanged(true, "");
        }

        private void ViewStart_ViewAttachedToWindow(object sender, View.ViewAttachedToWindowEventArgs e)
        {
        }

        /// <summary>
        /// Same check as the connectivity handler, run whenever the home screen is attached. Only
        /// visibility is set here, so the label keeps whatever text it last had.
        /// </summary>
        private void ViewHome_ViewAttachedToWindow(object sender, View.ViewAttachedToWindowEventArgs e)
        {
            if (!NetworkConnectionHelper.hasConnection(this.ApplicationContext))
            {
                this.mApplicationStateHelper.InternetConnectionChanged(false, "");
                tvNoInternetConnection.Visibility = ViewStates.Visible;
                return;
            }
            tvNoInternetConnection.Visibility = ViewStates.Invisible;
            this.mApplicationStateHelper.InternetConnectionChanged(true, "");
        }

        /// <summary>
        /// Back never leaves the activity: base is not called and the left menu opens instead, with
        /// bar set so polling does not swap the visible screen.
        /// </summary>
        public override void OnBackPressed()
        {
            bar = true;
            SlideMenuLayout slideMenu = FindViewById<SlideMenuLayout>(Resource.Id.slideMenuLayout);
            slideMenu.OpenLeftSlide();
        }

        public void OnInternetConnectionChanged(bool isConnected, string message)
        {
        }

        /// <summary>
        /// Swaps the menu profile image and the state text: rec8 when connected, as in OnWorkStart,
        /// and rec7 otherwise.
        /// </summary>
        public void OnServerConnectionChanged(bool isConnected, string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                if (isConnected)
                {
                    mIvMenuProfile.SetImageResource(Resource.Drawable.rec8);
                }
                else
                {
                    mIvMenuProfile.SetImageResource(Resource.Drawable.rec7);
                }
                mTvApplicationState.Text = message;
                System.Console.WriteLine(message + isConnected.ToString());
            });
        }

        public void OnUserNameChanged(string userName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                mTvUserName.Text = userName;
            });
        }

        /// <summary>
        /// Shows "Идёт приём пациентов" (patients are being received) with the same image as a live
        /// connection.
        /// </summary>
        public void OnWorkStart()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                mIvMenuProfile.SetImageResource(Resource.Drawable.rec8);
                mTvApplicationState.Text = "Идёт приём пациентов";
            });
        }

        /// <summary>
        /// Resets the menu header to "stopped" and "unknown user" and cancels the duration timer;
        /// ExitProc calls this on every return to the idle state.
        /// </summary>
        public void OnWorkEnd()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                mTvApplicationState.Text = "Приём пациентов остановлен";
                mTvUserName.Text = "Неизвестный пользователь";
                mIvMenuProfile.SetImageResource(Resource.Drawable.rec7);

                durationTimer.Cancel();
            });
        }

        internal static void SetButtonEnabled(Button button, bool isEnable)
        {
            button.Enabled = isEnable;
        }

        /// <summary>
        /// SHA-1 over the UTF-16 little-endian bytes of the password (Encoding.Unicode), encoded as
        /// Base64. The 20-byte digest always becomes a 28-character string, which LoggingIn sends
        /// as the hash.
        /// </summary>
        internal static string GetPasswordHash(string password)
        {
            var sha1 = System.Security.Cryptography.SHA1.Create();
            byte[] hash = sha1.ComputeHash(Encoding.Unicode.GetBytes(password));
            string result = Convert.ToBase64String(hash);
            return result;
        }

        /// <summary>
        /// One poll of getclient. An empty reply or the server's queue-empty text keeps the call
        /// screen and the waiting state. A reply whose first quoted token is "Number" is read as a
        /// Client and shown on the number-call screen, which sets Exist and ends waiting. The
        /// method returns isWaitingForClient as it stands afterwards.
        /// </summary>
        private bool GetClient()
        {
            string resp = "";
            try
            {
                if (isWaitingForClient)
                {
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + "/operator/getclient/");
                    httpWebRequest.Method = "POST";
                    // With Seconds at 5, the reply has 10000 ms to arrive.
                    httpWebRequest.Timeout = settings.Seconds * 2 * 1000;
                    TransportedData trDat = new TransportedData()
                    {
                        GUID = guid,
                        Data = identiData
                    };

                    var json = trDat.ToJson();
                    var data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentLength = data.Length;
                    var stream = httpWebRequest.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                    using (var response = httpWebRequest.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        resp = reader.ReadToEnd();

                    // The flag is checked again after the reply, before any screen is changed.
                    if (isWaitingForClient)
                    {
                        // "Очередь на обслуживание пуста." is the server's "service queue is
                        // empty" message.
                        if (resp == "Очередь на обслуживание пуста." || resp == "")
                        {
                            // With the menu or settings in front (bar set), only CurrentView
                            // moves, so the overlay stays. On the users screen or without bar, the
                            // call screen is shown at once.
                            if (bar & CurrentView != ViewUsers)
                            {
                                CurrentView = ViewCall;
                            }
                            else
                            {
                                linearLayout.RemoveAllViews();
                                linearLayout.AddView(ViewCall);
                                CurrentView = ViewCall;
                            }
                            isWaitingForClient = true;
                            Exist = false;
                        }
                        else
                        {
                            // The alerts fire for any non-empty reply, before its shape is
                            // checked.
                            if (check44.Checked)
                            {
                                Android.OS.Vibrator vibrator = (Android.OS.Vibrator)this.GetSystemService(Context.VibratorService);
                                vibrator.Vibrate(210);
                            }
                            if (check55.Checked)
                            {
                                // Each alert gets its own player, released in its own Completion
                                // handler.
                                Android.Media.MediaPlayer mediaPlayer = Android.Media.MediaPlayer.Create(this, Resource.Raw.rss);
                                mediaPlayer.SetVolume(300, 300);
                                mediaPlayer.Completion += (s, e) => mediaPlayer.Release();
                                mediaPlayer.Start();
                            }

                            // Splitting on double quotes puts the first JSON key at index 1:
                            // {"Number":"A12",...} gives "{", "Number", ":", "A12". A reply with
                            // no quote at all makes vs[1] throw, and the catch below handles it
                            // like any other failure.
                            string[] vs = resp.Split('"');
                            if (vs[1] == "Number")
                            {
                                linearLayout.RemoveAllViews();
                                linearLayout.AddView(ViewNumberCall);

                                // During a reconnect restore, the buttons are hidden for 3000 ms
                                // while CheckWorkWithTicket decides whether to re-enter service.
                                if (doRestoreWork)
                                {
                                    pbLoadingStart.Visibility = ViewStates.Visible;
                                    llStartLayoutWithButtons.Visibility = ViewStates.Invisible;
                                    buttonsTimer.Schedule(new ButtonEnablingTask(pbLoadingStart, llStartLayoutWithButtons, true), 3000);
                                }

                                if (isWaitingForClient)
                                {
                                    client = Client.FromJson(resp);
                                    // The ticket number goes into identiData, so every later
                                    // command refers to this ticket.
                                    identiData.TicketNumber = client.Number;

                                    //Инициализация клиента и проверка, не обрабатывался ли данный клиент ранее
                                    if (lastTicketNumber != client.Number)
                                    {
                                        lastTicketNumber = client.Number;
                                        isStartedWork = false;
                                    }
                                    Console.WriteLine("Обновлен тикет: " + lastTicketNumber);

                                    TextView textViewNumberValue = FindViewById<TextView>(Resource.Id.numberValueTextView);
                                    TextView textViewClientServiceValue = FindViewById<TextView>(Resource.Id.clientServiceValueTextView);
                                    TextView textViewClientInfoValue = FindViewById<TextView>(Resource.Id.clientInfoValueTextView);

                                    // The size rules run in order and the last match wins. At 900
                                    // px height on a 6.8-inch screen, the diagonal rule sets
                                    // 58/46, but the under-930 rule then sets 40/26.
                                    if (ScreenHeight >= 930)
                                    {
                                        textViewNumberValue.TextSize = 48;
                                        textViewClientServiceValue.TextSize = 36;
                                    }
                                    if (screenInches > 6)
                                    {
                                        textViewNumberValue.TextSize = 58;
                                        textViewClientServiceValue.TextSize = 46;
                                    }
                                    if (ScreenHeight < 930)
                                    {
                                        textViewNumberValue.TextSize = 40;
                                        textViewClientServiceValue.TextSize = 26;
                                    }

                                    // Записываем данные о клиенте в ячейки, которые будут отображаться на экране
                                    textViewNumberValue.Text = client.Number;
                                    textViewClientServiceValue.Text = client.Service;
                                    textViewClientInfoValue.Text = client.Info;

                                    // Exist ends the WaitForClient loop, and clearing
                                    // isWaitingForClient stops further polls until a command
                                    // resumes them.
                                    CurrentView = ViewNumberCall;
                                    Exist = true;
                                    isWaitingForClient = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure returns to the home screen with "ОШИБКА" (error) and the exception
                // text, using smaller fonts below 540 px width.
                isWaitingForClient = false;
                Exist = false;
                CurrentView = ViewHome;
                linearLayout.RemoveAllViews();
                linearLayout.AddView(ViewHome);
                if (check33.Checked == true)
                {
                    textView43.Text = "Окно";
                }
                else
                {
                    textView43.Text = "Кабинет";
                }
                if (ScreenWidth < 540)
                {
                    textView43.TextSize = 32;
                    textView44.TextSize = 30;
                }
                else
                {
                    textView43.TextSize = 44;
                    textView44.TextSize = 34;
                }
                textView43.SetWidth(ScreenWidth);
                textView44.SetWidth(ScreenWidth);
                textView43.Text = "ОШИБКА";
                textView44.Text = " " + ex.Message;
                // Exact type comparison: only a WebException itself starts recovery, and any other
                // exception only shows the restart toast.
                if (ex.GetType() == typeof(WebException))
                {
                    ShowWebException("Восстановление работы...");
                    RestoreWork();
                    Toast.MakeText(this.ApplicationContext, "Потерано соединение", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                }
            }
            return isWaitingForClient;
        }

        /// <summary>
        /// Repeats the call for the ticket already held in client. The caller has emptied the
        /// container, so the number-call screen is put back at once with its buttons hidden for
        /// 3000 ms. Only the reply "OK" refreshes the fields and shows the repeat toast;
        /// CurrentView stays ViewNumberCall throughout.
        /// </summary>
        private void RepeatCall()
        {
            linearLayout.AddView(ViewNumberCall);
            string resp;
            pbLoadingStart.Visibility = ViewStates.Visible;
            llStartLayoutWithButtons.Visibility = ViewStates.Invisible;
            buttonsTimer.Schedule(new ButtonEnablingTask(pbLoadingStart, llStartLayoutWithButtons, true), 3000);
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + "/operator/repeatcall/");
                httpWebRequest.Method = "PUT";
                httpWebRequest.Timeout = settings.Seconds * 2 * 1000;
                TransportedData trDat = new TransportedData()
                {
                    GUID = guid,
                    Data = identiData
                };

                var json = trDat.ToJson();
                var data = Encoding.UTF8.GetBytes(json);
                httpWebRequest.ContentLength = data.Length;
                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                using (var response = httpWebRequest.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    resp = reader.ReadToEnd();

                // Any other reply only marks the terminal as waiting again; no poll is started
                // here.
                if (resp == "OK")
                {
                    TextView textViewNumberValue = FindViewById<TextView>(Resource.Id.numberValueTextView);
                    TextView textViewClientServiceValue = FindViewById<TextView>(Resource.Id.clientServiceValueTextView);
                    TextView textViewClientInfoValue = FindViewById<TextView>(Resource.Id.clientInfoValueTextView);

                    // Unlike GetClient, this screen ignores the diagonal: above 920 px height it
                    // uses 48/36, otherwise 40/26.
                    if (ScreenHeight > 920)
                    {
                        textViewNumberValue.TextSize = 48;
                        textViewClientServiceValue.TextSize = 36;
                    }
                    else
                    {
                        textViewNumberValue.TextSize = 40;
                        textViewClientServiceValue.TextSize = 26;
                    }

                    textViewNumberValue.Text = client.Number;
                    textViewClientServiceValue.Text = client.Service;
                    textViewClientInfoValue.Text = client.Info;

                    Toast.MakeText(this.ApplicationContext, "ПОВТОРНЫЙ ВЫЗОВ КЛИЕНТА " + client.Number, ToastLength.Short).Show();
                    isWaitingForClient = false;
                }
                else
                {
                    isWaitingForClient = true;
                }
            }
            catch (Exception ex)
            {
                isWaitingForClient = false;
                Exist = false;
                linearLayout.RemoveAllViews();
                linearLayout.AddView(ViewHome);
                CurrentView = ViewHome;
                if (check33.Checked == true)
                {
                    textView43.Text = "Окно";
                }
                else
                {
                    textView43.Text = "Кабинет";
                }
                if (ScreenWidth < 540)
                {
                    textView43.TextSize = 32;
                    textView44.TextSize = 32;
                }
                else
                {
                    textView43.TextSize = 44;
                    textView44.TextSize = 34;
                }
                textView43.SetWidth(ScreenWidth);
                textView44.SetWidth(ScreenWidth);
                textView43.Text = "ОШИБКА";
                textView44.Text = " " + ex.Message;
                if (ex.GetType() == typeof(WebException))
                {
                    ShowWebException("Восстановление работы...");
                    RestoreWork();
                    Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ", ToastLength.Long).Show();
                }
            }
        }

        /// <summary>
        /// Menu "start": hides itself, shows "end", keeps the screen on and enters sticky immersive
        /// mode. If a workflow step is in progress, its screen is shown again; otherwise the user
        /// list is loaded to pick an operator.
        /// </summary>
        private void LlStart_Click(object sender, EventArgs e)
        {
            llStart.Visibility = ViewStates.Invisible;
            llEnd.Visibility = ViewStates.Visible;
            mApplicationStateHelper.WorkStart();

            sWakeLock.Acquire();
            View decorView = Window.DecorView;
            // The flags are ORed into the current value, so flags already set are kept.
            int newUiOptions = (int)decorView.SystemUiVisibility;
            newUiOptions |= (int)SystemUiFlags.LowProfile;
            newUiOptions |= (int)SystemUiFlags.HideNavigation;
            newUiOptions |= (int)SystemUiFlags.Immersive;
            newUiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            decorView.SystemUiVisibility = (StatusBarVisibility)newUiOptions;

            if ((CurrentView == ViewPatientProcessing) || (CurrentView == ViewTransfer) || (CurrentView == ViewNumberCall) || (CurrentView == ViewReason) || (CurrentView == ViewCall) || (CurrentView == ViewUsers))
            {
                linearLayout.RemoveAllViews();
                slideMenuLayout.CloseLeftSlide();
                linearLayout.AddView(CurrentView);
            }
            else
            {
                slideMenuLayout.CloseLeftSlide();
                // -1 means no row is chosen, so ButtonUsersAsync ignores the login button until
                // SelectOne points at a row of the fresh list.
                ItemNum.SelectOne = -1;
                GetUserList();
            }
        }

        private void LlEnd_Click(object sender, EventArgs e)
        {
            FinishWork();
        }

        /// <summary>
        /// Ends the working session, setting isNeedStop first. If a ticket is on screen (Exist), no
        /// request is sent now; the next WaitForClient, reached when that client is finished, calls
        /// FinishWork again and sends endwork then. On the home or start screen nothing is sent to
        /// the server.
        /// </summary>
        private void FinishWork()
        {
            llStart.Visibility = ViewStates.Visible;
            llEnd.Visibility = ViewStates.Invisible;

            isNeedStop = true;

            mApplicationStateHelper.WorkEnd();

            slideMenuLayout.CloseLeftSlide();
            if (CurrentView != ViewHome && CurrentView != ViewStart)                
            {
                isWaitingForClient = false;
                try
                {
                    if (Exist == false)
                    {
                        // The container is emptied before the request, so it only regains a screen
                        // through the branches below or the catch.
                        linearLayout.RemoveAllViews();
                        string resp = "";

                        // The screen-on lock is dropped before the request, so it is released even
                        // if endwork fails.
                        sWakeLock.Release();

                        var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + "/operator/endwork/");
                        httpWebRequest.Method = "PUT";
                        httpWebRequest.Timeout = settings.Seconds * 2 * 1000;
                        TransportedData trDat = new TransportedData()
                        {
                            GUID = guid,
                            Data = identiData
                        };

                        var json = trDat.ToJson();
                        var data = Encoding.UTF8.GetBytes(json);
                        httpWebRequest.ContentLength = data.Length;
                        var stream = httpWebRequest.GetRequestStream();
                        stream.Write(data, 0, data.Length);
                        stream.Close();
                        using (var response = httpWebRequest.GetResponse())
                        using (var reader = new StreamReader(response.GetResponseStream()))
                            resp = reader.ReadToEnd();

                        isWaitingForClient = false;

                        Exist = false;

                        bar = false;

                        // "OK" also resets the menu and controls through ExitProc before the home
                        // screen shows "не работает" (not working).
                        if (resp == "OK")
                        {
                            ExitProc();
                            linearLayout.RemoveAllViews();
                            linearLayout.AddView(ViewHome);
                            textView43.Text = "Окно";
                            textView44.Text = "не работает";
                            CurrentView = ViewHome;
                            if (check33.Checked == true)
                            {
                                textView43.Text = "Окно";
                            }
                            else
                            {
                                textView43.Text = "Кабинет";
                            }
                        }
                        else if (resp == "Не удалось сменить статус оператора на \"не работает\".\r\nInput string was not in a correct format.")
                        {
                            // Reached only on that exact server failure text. The home screen is
                            // shown with a toast, but ExitProc is not called.
                            Toast.MakeText(this.ApplicationContext, "Не удалось сменить статус оператора на НЕ РАБОТАЕТ", ToastLength.Short).Show();
                            linearLayout.RemoveAllViews();
                            linearLayout.AddView(ViewHome);
                            textView43.Text = "Окно";
                            textView44.Text = "не работает";
                            if (check33.Checked == true)
                            {
                                textView43.Text = "Окно";
                            }
                            else
                            {
                                textView43.Text = "Кабинет";
                            }
                            CurrentView = ViewHome;
                        }
                        else
                        {
                            // Any other reply only clears the three flags.
                            isWaitingForClient = false;
                            Exist = false;
                            bar = false;
                        }

                    }
                }
                catch (Exception ex)
                {
                    isWaitingForClient = false;
                    Exist = false;
                    CurrentView = ViewHome;
                    linearLayout.RemoveAllViews();
                    linearLayout.AddView(ViewHome);
                    if (check33.Checked == true)
                    {
                        textView43.Text = "Окно";
                    }
                    else
                    {
                        textView43.Text = "Кабинет";
                    }
                    if (ScreenWidth < 540)
                    {
                        textView43.TextSize = 32;
                        textView44.TextSize = 25;
                    }
                    else
                    {
                        textView43.TextSize = 44;
                        textView44.TextSize = 34;
                    }
                    textView43.SetWidth(ScreenWidth);
                    textView44.SetWidth(ScreenWidth);
                    textView43.Text = "ОШИБКА";
                    textView44.Text = ex.Message;
                    if (ex.GetType() == typeof(WebException))
                    {
                        ShowWebException("Восстановление работы...");
                        RestoreWork();
                        Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                    }
                    else
                    {
                        Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                    }
                }
            }
        }

        /// <summary>
        /// Opens settings without changing CurrentView, so Back returns to the workflow step. The
        /// form gets two thirds of the height and the buttons one third; 1920 px gives 1280 and
        /// 640. The fields show the working values, not the file.
        /// </summary>
        private void LlSettings_Click(object sender, EventArgs e)
        {
            var lll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ScreenHeight - (ScreenHeight / 3));
            lll.SetMargins(0, 0, 0, 0);
            sets.LayoutParameters = lll;
            lll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ScreenHeight / 3);
            lll.SetMargins(0, 0, 0, 0);
            setbut.LayoutParameters = lll;
            // Above 930 px height, each field and button gets 6 px padding.
            if (ScreenHeight > 930)
            {
                editText.SetPadding(6, 6, 6, 6);
                editText2.SetPadding(6, 6, 6, 6);
                editText3.SetPadding(6, 6, 6, 6);
                editText4.SetPadding(6, 6, 6, 6);
                check1.SetPadding(6, 6, 6, 6);
                check22.SetPadding(6, 6, 6, 6);
                check33.SetPadding(6, 6, 6, 6);
                check44.SetPadding(6, 6, 6, 6);
                check55.SetPadding(6, 6, 6, 6);
                ButtonSet.SetPadding(6, 6, 6, 6);
                ButtonCheck.SetPadding(6, 6, 6, 6);
                ButtonBack.SetPadding(6, 6, 6, 6);
            }

            // bar keeps polling from replacing the settings screen with the call screen.
            bar = true;
            slideMenuLayout.CloseLeftSlide();
            linearLayout.RemoveAllViews();
            editText.Text = ip.ToString();
            editText2.Text = guid.ToString();
            editText3.Text = NumberWindow.ToString();
            editText4.Text = seconds.ToString();
            check1.Checked = settings.Check;
            check22.Checked = settings.Check2;
            check33.Checked = settings.Check3;
            check44.Checked = settings.Check4;
            check55.Checked = settings.Check5;
            linearLayout.AddView(ViewSetting);
        }

        private void LlStartWorkOnMainView_Click(object d, EventArgs e)
        {
            StartWorkOnMainView();
        }

        /// <summary>
        /// Home-screen variant of LlStart_Click. It also disables the home start button, shows the
        /// cancel-restore button, and shows the progress bar before the work below, hiding it again
        /// at the end. OnConnectionRestored calls this when no operator was logged in.
        /// </summary>
        private void StartWorkOnMainView()
        {
            mApplicationStateHelper.WorkStart();
            llStart.Visibility = ViewStates.Invisible;
            llEnd.Visibility = ViewStates.Visible;

            llStartWorkOnMainView.Enabled = false;
            llStartWorkOnMainView.Visibility = ViewStates.Invisible;
            pbStartWork.Visibility = ViewStates.Visible;
            ll_CancelRestoreWorkOnMainView.Visibility = ViewStates.Visible;

            sWakeLock.Acquire();
            View decorView = Window.DecorView;
            int newUiOptions = (int)decorView.SystemUiVisibility;
            newUiOptions |= (int)SystemUiFlags.LowProfile;
            newUiOptions |= (int)SystemUiFlags.HideNavigation;
            newUiOptions |= (int)SystemUiFlags.Immersive;
            newUiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            decorView.SystemUiVisibility = (StatusBarVisibility)newUiOptions;

            if ((CurrentView == ViewPatientProcessing) || (CurrentView == ViewTransfer) || (CurrentView == ViewNumberCall) || (CurrentView == ViewReason) || (CurrentView == ViewCall) || (CurrentView == ViewUsers))
            {
                linearLayout.RemoveAllViews();
                slideMenuLayout.CloseLeftSlide();
                linearLayout.AddView(CurrentView);
            }
            else
            {
                slideMenuLayout.CloseLeftSlide();
                ItemNum.SelectOne = -1;
                GetUserList();
            }
            pbStartWork.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Marks service as begun before the request, so a reconnect during it can resume through
        /// CallClient(true).
        /// </summary>
        private async void CallClientAsync(object d, EventArgs e)
        {
            isStartedWork = true;
            CallClient(false);
        }

        /// <summary>
        /// Begins service of the shown ticket, only from the number-call screen. On "OK" it shows
        /// the patient-processing screen with buttons hidden for 3000 ms, fills the client fields
        /// and starts the one-second duration timer. isRestoredConnection set to true keeps the
        /// earlier start time.
        /// </summary>
        private void CallClient(bool isRestoredConnection)
        {
            mApplicationStateHelper.WorkStart();

            if (CurrentView == ViewNumberCall)
            {
                // check1 decides whether the transfer button appears at all.
                if (check1.Checked == true)
                {
                    ButtonNextWindow.Visibility = ViewStates.Visible;
                }
                else
                {
                    ButtonNextWindow.Visibility = ViewStates.Gone;
                }

                string resp = "";

                try
                {
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + "/operator/beginservice/");

                    httpWebRequest.Method = "PUT";
                    httpWebRequest.Timeout = settings.Seconds * 2 * 1000;
                    TransportedData trDat = new TransportedData()
                    {
                        GUID = guid,
                        Data = identiData
                    };

                    var json = trDat.ToJson();
                    var data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentLength = data.Length;
                    var stream = httpWebRequest.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                    using (var response = httpWebRequest.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        resp = reader.ReadToEnd();

                    if (resp == "OK")
                    {
                        linearLayout.RemoveAllViews();
                        linearLayout.AddView(ViewPatientProcessing);

                        //Устанавливаем timer на разблокирование кнопок 
                        pbLoading.Visibility = ViewStates.Visible;
                        llPatientProcessingButtons.Visibility = ViewStates.Invisible;
                        //Первый параметр делегат, второй время ожидания в милисекундах (3000)
                        buttonsTimer.Schedule(new ButtonEnablingTask(pbLoading, llPatientProcessingButtons, true), 3000);

                        TextView textViewNumber = FindViewById<TextView>(Resource.Id.Numb);
                        TextView textViewService = FindViewById<TextView>(Resource.Id.Serv);
                        TextView textViewInfo = FindViewById<TextView>(Resource.Id.Info);

                        // Exactly 930 px matches neither height rule and keeps the previous sizes;
                        // a diagonal over 6.5 in overrides both.
                        if (ScreenHeight > 930)
                        {
                            textViewNumber.TextSize = 48;
                            textViewService.TextSize = 36;
                        }
                        if (ScreenHeight < 930)
                        {
                            textViewNumber.TextSize = 40;
                            textViewService.TextSize = 26;
                        }
                        if (screenInches > 6.5)
                        {
                            textViewNumber.TextSize = 58;
                            textViewService.TextSize = 46;
                        }

                        if (check33.Checked == true)
                        {
                            ButtonNextWindow.Text = "Передать клиента в другое окно";
                        }
                        else
                        {
                            ButtonNextWindow.Text = "Передать клиента в другой кабинет";
                        }

                        textViewNumber.Text = client.Number;
                        textViewService.Text = client.Service;
                        textViewInfo.Text = client.Info;

                        // A fresh call restarts the clock; a restored one keeps dateTime unless
                        // none was recorded yet.
                        if (isRestoredConnection == false)
                        {
                            dateTime = DateTime.Now;
                        }

                        if (dateTime == DateTime.MinValue)
                        {
                            dateTime = DateTime.Now;
                        }

                        // The parts returned by AppendMinorZero are baked into the format string
                        // itself. DateTime.ToString copies their digits through and replaces each
                        // ':' with the culture's time separator.
                        tvDateStart.Text = dateTime.ToString(string.Format("{0}:{1}:{2}", ApplicationStateHelper.AppendMinorZero(dateTime.Hour),
                                                                            ApplicationStateHelper.AppendMinorZero(dateTime.Minute),
                                                                            ApplicationStateHelper.AppendMinorZero(dateTime.Second)));
                        tvDuration.Text = ApplicationStateHelper.AppendMinorZero(0) + ":" +
                                          ApplicationStateHelper.AppendMinorZero(0);

                        // A new Timer is needed because WaitForClient cancels the old one, and a
                        // cancelled Java timer cannot schedule again. The first tick comes after
                        // 1000 ms, then every 1000 ms.
                        durationTimerTask = new DurationTask(dateTime, tvDuration);
                        durationTimer = new Java.Util.Timer();
                        durationTimer.Schedule(durationTimerTask, 1000, 1000);

                        CurrentView = ViewPatientProcessing;
                    }
                    else
                    {
                        // Any other reply returns home without changing CurrentView or the waiting
                        // flags.
                        linearLayout.RemoveAllViews();
                        linearLayout.AddView(ViewHome);
                        if (check33.Checked == true)
                        {
                            textView43.Text = "Окно";
                        }
                        else
                        {
                            textView43.Text = "Кабинет";
                        }
                        Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ", ToastLength.Long).Show();
                    }
                }
                catch (Exception ex)
                {
                    isWaitingForClient = false;
                    Exist = false;
                    linearLayout.RemoveAllViews();
                    linearLayout.AddView(ViewHome);
                    CurrentView = ViewHome;
                    if (check33.Checked == true)
                    {
                        textView43.Text = "Окно";
                    }
                    else
                    {
                        textView43.Text = "Кабинет";
                    }
                    if (ScreenWidth < 540)
                    {
                        textView43.TextSize = 32;
                        textView44.TextSize = 25;
                    }
                    else
                    {
                        textView43.TextSize = 44;
                        textView44.TextSize = 34;
                    }
                    textView43.SetWidth(ScreenWidth);
                    textView44.SetWidth(ScreenWidth);
                    textView43.Text = "ОШИБКА";
                    textView44.Text = ex.Message;
                    if (ex.GetType() == typeof(WebException))
                    {
                        ShowWebException("Восстановление работы...");
                        RestoreWork();
                        Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                    }
                    else
                    {
                        Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                    }
                }
            }
        }

        /// <summary>
        /// Empties the container; RepeatCall adds the number-call screen back.
        /// </summary>
        private async void ClientComeAsync(object d, EventArgs e)
        {
            linearLayout.RemoveAllViews();
            RepeatCall();
        }

        /// <summary>
        /// Refuses the shown ticket and goes back to waiting. isWaitingForClient is set before the
        /// request, so WaitForClient resumes polling whatever the reply; only an exception stops
        /// it.
        /// </summary>
        private async void RefuseClientAsync(object d, EventArgs e)
        {
            if (CurrentView == ViewNumberCall)
            {
                isWaitingForClient = true;
                linearLayout.RemoveAllViews();
                linearLayout.AddView(ViewCall);

                try
                {
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + "/operator/refuseclient/");
                    httpWebRequest.Method = "PUT";
                    httpWebRequest.Timeout = settings.Seconds * 2 * 1000;
                    TransportedData trDat = new TransportedData()
                    {
                        GUID = guid,
                        Data = identiData
                    };

                    var json = trDat.ToJson();
                    var data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentLength = data.Length;
                    var stream = httpWebRequest.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                    string resp;
                    using (var response = httpWebRequest.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        resp = reader.ReadToEnd();

                    if (resp != "OK")
                    {
                        isWaitingForClient = true;
                    }
                    CurrentView = ViewCall;
                    Exist = false;

                    // Not awaited: the handler returns while the loop keeps running between its
                    // delays.
                    WaitForClient();
                }
                catch (Exception ex)
                {
                    isWaitingForClient = false;
                    Exist = false;
                    linearLayout.RemoveAllViews();
                    linearLayout.AddView(ViewHome);
                    CurrentView = ViewHome;
                    if (check33.Checked == true)
                    {
                        textView43.Text = "Окно";
                    }
                    else
                    {
                        textView43.Text = "Кабинет";
                    }
                    if (ScreenWidth < 540)
                    {
                        textView43.TextSize = 32;
                        textView44.TextSize = 25;
                    }
                    else
                    {
                        textView43.TextSize = 44;
                        textView44.TextSize = 34;
                    }
                    textView43.SetWidth(ScreenWidth);
                    textView44.SetWidth(ScreenWidth);
                    textView43.Text = "ОШИБКА";
                    textView44.Text = ex.Message;
                    if (ex.GetType() == typeof(WebException))
                    {
                        ShowWebException("Восстановление работы...");
                        RestoreWork();
                        Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                    }
                    else
                    {
                        Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                    }
                }
            }
        }

        /// <summary>
        /// Transfers the current client to the window chosen in the spinner, then resumes polling.
        /// The screen-on lock and immersive mode are reapplied first, as in the other workflow
        /// handlers.
        /// </summary>
        private async void TransferAsync(object d, EventArgs e)
        {
            isStartedWork = true;

            sWakeLock.Acquire();
            View decorView = Window.DecorView;
            int newUiOptions = (int)decorView.SystemUiVisibility;
            newUiOptions |= (int)SystemUiFlags.LowProfile;
            newUiOptions |= (int)SystemUiFlags.HideNavigation;
            newUiOptions |= (int)SystemUiFlags.Immersive;
            newUiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            decorView.SystemUiVisibility = (StatusBarVisibility)newUiOptions;

            if ((CurrentView == ViewTransfer))
            {
                // Without a selection nothing is sent.
                if (spinner.SelectedItem == null)
                {
                    return;
                }
                // WindowNumber is switched to the target only for this one request and restored
                // right after, so polling and later commands again carry this terminal's own
                // number.
                identiData.WindowNumber = spinner.SelectedItem.ToString();
                Exist = false;
                // On failure, SendTicketCommand has already shown home and started recovery with
                // isWaitingForClient cleared, so the WaitForClient call below ends without
                // polling.
                SendTicketCommand("/operator/transfer_client_to_window/", "");
                identiData.WindowNumber = NumberWindow;
                WaitForClient();
            }
        }

        #region Statements
        /// <summary>
        /// PUTs identiData to the given path. Any reply counts as sent: the method sets
        /// isWaitingForClient and returns true, and only "OK" also switches to the call screen and
        /// clears Exist and bar. It returns false only after an exception, when the home screen is
        /// shown and a WebException starts RestoreWork.
        /// </summary>
        private bool SendTicketCommand(string path, object num)
        {
            string resp = "";
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + path);
                httpWebRequest.Method = "PUT";
                httpWebRequest.Timeout = settings.Seconds * 2 * 1000;
                TransportedData trDat = new TransportedData()
                {
                    GUID = guid,
                    Data = identiData
                };

                var json = trDat.ToJson();
                var data = Encoding.UTF8.GetBytes(json);
                httpWebRequest.ContentLength = data.Length;
                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                using (var response = httpWebRequest.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    resp = reader.ReadToEnd();

                isWaitingForClient = true;
                if (resp == "OK")
                {
                    linearLayout.RemoveAllViews();
                    linearLayout.AddView(ViewCall);
                    CurrentView = ViewCall;

                    Exist = false;
                    bar = false;
                }
                else if (path == "/operator/transfer_client_to_window/")
                {
                    // A failed transfer reply only shows a short toast; the current screen stays.
                    Toast.MakeText(this.ApplicationContext, " Не удалось ", ToastLength.Short).Show();
                }
                return true;
            }
            catch (Exception ex)
            {
                isWaitingForClient = false;
                Exist = false;
                linearLayout.RemoveAllViews();
                linearLayout.AddView(ViewHome);
                CurrentView = ViewHome;
                if (check33.Checked == true)
                {
                    textView43.Text = "Окно";
                }
                else
                {
                    textView43.Text = "Кабинет";
                }
                if (ScreenWidth < 540)
                {
                    textView43.TextSize = 32;
                    textView44.TextSize = 25;
                }
                else
                {
                    textView43.TextSize = 44;
                    textView44.TextSize = 34;
                }
                textView43.SetWidth(ScreenWidth);
                textView44.SetWidth(ScreenWidth);
                textView43.Text = "ОШИБКА";
                textView44.Text = ex.Message;
                if (ex.GetType() == typeof(WebException))
                {
                    ShowWebException("Восстановление работы...");
                    RestoreWork();
                    Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                }
                return false;
            }
        }

        /// <summary>
        /// Finishes service. With check22 set, it shows the visit-result screen and loads choices
        /// from path using Method and idata; the chosen item later ends service in
        /// ListView2_ItemClick. Without it, Result_ID 0 ends service at once and polling resumes.
        /// Returns false only on an exception or a failed SendTicketCommand.
        /// </summary>
        private bool EndClientService(string Method, IdentiData idata, string path)
        {
            try
            {
                if (check22.Checked == true)
                {
                    linearLayout.RemoveAllViews();
                    slideMenuLayout.CloseLeftSlide();
                    linearLayout.AddView(ViewReason);
                    string resp = "";

                    var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + path);
                    httpWebRequest.Method = Method;
                    httpWebRequest.Timeout = settings.Seconds * 2 * 1000;
                    TransportedData trDat = new TransportedData()
                    {
                        GUID = guid,
                        Data = idata
                    };

                    var json = trDat.ToJson();
                    var data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentLength = data.Length;
                    var stream = httpWebRequest.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                    using (var response = httpWebRequest.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        resp = reader.ReadToEnd();

                    // A plain "OK" leaves both lists and the adapter as they were.
                    if (resp != "OK")
                    {
                        // Each IdNameData is split across both lists, its ID into list[i].Name and
                        // its text into shownItems[i].Login, so the clicked position finds the ID.
                        List<IdNameData> visitResults = JsonConvert.DeserializeObject<List<IdNameData>>(resp);

                        shownItems.Clear();
                        list.Clear();
                        if (visitResults != null && visitResults.Count != 0)
                        {
                            foreach (var item in visitResults)
                            {
                                list.Add(new UserData() { Name = item.ID });
                                shownItems.Add(new UserData() { Login = item.Name });
                            }

                            textViewLogin.Gravity = GravityFlags.Center;
                            // Removing before adding keeps a single subscription however often
                            // results are loaded.
                            listView2.ItemClick -= ListView2_ItemClick;
                            listView2.ItemClick += ListView2_ItemClick;
                            listView2.Adapter = new CustomListAdapter(this, shownItems);
                        }
                    }
                }
                else
                {
                    // 0 is sent as the result when no reason is asked for.
                    identiData.Result_ID = 0;
                    if (SendTicketCommand("/operator/endservice/", NumberWindow)) WaitForClient();
                    else return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                isWaitingForClient = false;

                Exist = false;
                linearLayout.RemoveAllViews();
                linearLayout.AddView(ViewHome);
                CurrentView = ViewHome;
                if (check33.Checked == true)
                {
                    textView43.Text = "Окно";
                }
                else
                {
                    textView43.Text = "Кабинет";
                }
                if (ScreenWidth < 540)
                {
                    textView43.TextSize = 32;
                    textView44.TextSize = 25;
                }
                else
                {
                    textView43.TextSize = 44;
                    textView44.TextSize = 34;
                }
                textView43.SetWidth(ScreenWidth);
                textView44.SetWidth(ScreenWidth);
                textView43.Text = "ОШИБКА";
                textView44.Text = ex.Message;
                if (ex.GetType() == typeof(WebException))
                {
                    ShowWebException("Восстановление работы...");
                    RestoreWork();
                    Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                }
                return false;
            }
        }

        /// <summary>
        /// Accepted only on the reason screen. The ID stored for the clicked row is sent as
        /// Result_ID with endservice. isStartedWork follows the outcome, and WaitForClient then
        /// either polls or, if a stop was requested, ends work.
        /// </summary>
        private void ListView2_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (CurrentView == ViewReason)
            {
                Exist = false;
                textViewLogin.Gravity = GravityFlags.Left;
                identiData.Result_ID = Convert.ToInt32(list[e.Position].Name);
                if (SendTicketCommand("/operator/endservice/", NumberWindow))
                {
                    isStartedWork = false;
                }
                else {
                    isStartedWork = true;
                }

                WaitForClient();
            }
        }
        #endregion

        /// <summary>
        /// CurrentView is set to the reason screen before EndClientService, so ListView2_ItemClick
        /// accepts the choice. Unlike the two handlers below, this one leaves isNeedStop alone, so
        /// polling resumes after the result.
        /// </summary>
        private async void ButtonEndWithResult_Click(object d, EventArgs e)
        {
            if (CurrentView == ViewPatientProcessing)
            {
                textViewLogin.Gravity = GravityFlags.Center;
                CurrentView = ViewReason;
                if (EndClientService("POST", null, "/operator/getvisitresults"))
                {
                    isStartedWork = false;
                }
                windowNumbers.Clear();
                myArr2.Clear();
            }
        }

        /// <summary>
        /// Same as ButtonEndWithResult_Click, but it sets isNeedStop first, so once service ends
        /// WaitForClient finishes work instead of polling. ButtonBacc1_Click drops that request if
        /// the operator backs out.
        /// </summary>
        private async void ButtonClientReception_Click(object d, EventArgs e)
        {
            isNeedStop = true;
            if (CurrentView == ViewPatientProcessing)
            {
                textViewLogin.Gravity = GravityFlags.Center;
                CurrentView = ViewReason;
                if (EndClientService("POST", null, "/operator/getvisitresults"))
                {
                    isStartedWork = false;
                }
                windowNumbers.Clear();
                myArr2.Clear();
            }
        }

        /// <summary>
        /// Same effect as ButtonClientReception_Click, from the repeat image on the
        /// patient-processing screen.
        /// </summary>
        private void RepeatBtn_Click(object d, EventArgs e)
        {
            isNeedStop = true;
            if (CurrentView == ViewPatientProcessing)
            {
                textViewLogin.Gravity = GravityFlags.Center;
                CurrentView = ViewReason;
                if (EndClientService("POST", null, "/operator/getvisitresults"))
                {
                    isStartedWork = false;
                }
                windowNumbers.Clear();
                myArr2.Clear();
            }
        }

        /// <summary>
        /// Runs only from the patient-processing screen with transfer enabled. Fetches the window
        /// list, fills the spinner with every window except this one, and shows the transfer screen
        /// with the current client. isStartedWork is cleared here and set again when TransferAsync
        /// confirms.
        /// </summary>
        private async void ButtonNextWindow_Click(object d, EventArgs e)
        {
            if ((CurrentView == ViewPatientProcessing) && (check1.Checked == true))
            {
                windowNumbers.Clear();
                myArr2.Clear();
                try
                {
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + "/operator/getwindows");
                    httpWebRequest.Method = "POST";
                    httpWebRequest.Timeout = settings.Seconds * 2 * 1000;
                    TransportedData trDat = new TransportedData()
                    {
                        GUID = guid,
                        Data = null
                    };

                    var json = trDat.ToJson();
                    var data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentLength = data.Length;
                    var stream = httpWebRequest.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();
                    string resp = "";
                    using (var response = httpWebRequest.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        resp = reader.ReadToEnd();

                    // The reply is cut on '[', '\\', '"' and ','. For ["1","2","3"] this gives "",
                    // "", "1", "", "", "2", "", "", "3", "]", so every third item from index 2 is
                    // a window number.
                    string[] vs = resp.Split('[', '\\', '"', ',', '\\', '"');

                    windowNumbers.Clear();

                    if (vs.Length == 0)
                    {
                        ShowNoFreeWindows();
                    }
                    else
                    {
                        for (int i = 2; i < vs.Length; i += 3)
                        {
                            if (vs[i] != NumberWindow)
                            {
                                windowNumbers.Add(vs[i]);
                            }
                        }

                        // With no other window, the spinner and transfer button are hidden and the
                        // label says so ("Нет других окон" / "…кабинетов", no other windows or
                        // cabinets).
                        if (windowNumbers == null || windowNumbers.Count == 0)
                        {
                            spinner.Visibility = ViewStates.Invisible;
                            buttonTransfer.Visibility = ViewStates.Invisible;
                            if (check33.Checked == true)
                            {
                                choiceCab.Text = "Нет других окон";
                            }
                            else
                            {
                                choiceCab.Text = "Нет других кабинетов";
                            }
                        }
                        else
                        {
                            if (check33.Checked == true)
                            {
                                choiceCab.Text = "Выберите окно";
                            }
                            else
                            {
                                choiceCab.Text = "Выберите кабинет";
                            }
                            spinner.Visibility = ViewStates.Visible;
                            buttonTransfer.Visibility = ViewStates.Visible;

                            //добавляем нашему спиннеру стиль воображуля
                            var arrayAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, windowNumbers);

                            arrayAdapter.SetDropDownViewResource(Resource.Layout.transferspinner);

                            spinner.SetBackgroundColor(Android.Graphics.Color.Rgb(28, 138, 219));
                            spinner.Adapter = arrayAdapter;

                            //обновляем наш спинер
                            var spinnerListener = new OnSpinnerItemSelectedListener(this.sWakeLock, Window.DecorView);
                            // The listener reapplies the wake lock and immersive mode whenever the
                            // selection changes.
                            spinner.OnItemSelectedListener = spinnerListener;

                            windowNumbers.Clear();
                        }
                    }

                    linearLayout.RemoveAllViews();
                    linearLayout.AddView(ViewTransfer);

                    TextView textViewNumberValue = FindViewById<TextView>(Resource.Id.numberValue2TextView);
                    TextView textViewServiceValue = FindViewById<TextView>(Resource.Id.serviceValue2TextView);
                    TextView textViewInfoValue = FindViewById<TextView>(Resource.Id.infoValue2TextView);

                    if (ScreenHeight > 930)
                    {
                        textViewNumberValue.TextSize = 48;
                        textViewServiceValue.TextSize = 36;
                    }
                    else
                    {
                        textViewNumberValue.TextSize = 40;
                        textViewServiceValue.TextSize = 26;
                    }
                    // A diagonal over 6.5 in overrides the height-based sizes.
                    if (screenInches > 6.5)
                    {
                        textViewNumberValue.TextSize = 58;
                        textViewServiceValue.TextSize = 46;
                    }

                    textViewNumberValue.Text = client.Number;
                    textViewServiceValue.Text = client.Service;
                    textViewInfoValue.Text = client.Info;

                    CurrentView = ViewTransfer;
                    isStartedWork = false;
                }
                catch (Exception ex)
                {
                    isWaitingForClient = false;
                    Exist = false;
                    linearLayout.RemoveAllViews();
                    linearLayout.AddView(ViewHome);
                    CurrentView = ViewHome;
                    if (check33.Checked == true)
                    {
                        textView43.Text = "Окно";
                    }
                    else
                    {
                        textView43.Text = "Кабинет";
                    }
                    if (ScreenWidth < 540)
                    {
                        textView43.TextSize = 32;
                        textView44.TextSize = 25;
                    }
                    else
                    {
                        textView43.TextSize = 44;
                        textView44.TextSize = 34;
                    }
                    textView43.SetWidth(ScreenWidth);
                    textView44.SetWidth(ScreenWidth);
                    textView43.Text = "ОШИБКА";
                    textView44.Text = ex.Message;
                    if (ex.GetType() == typeof(WebException))
                    {
                        ShowWebException("Восстановление работы...");
                        RestoreWork();
                        Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                    }
                    else
                    {
                        Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                    }
                }
            }
        }

        /// <summary>
        /// Shows a single "Нет свободных окон" (no free windows) entry in the spinner and marks the
        /// terminal as waiting.
        /// </summary>
        private void ShowNoFreeWindows()
        {
            windowNumbers.Add("Нет свободных окон");
            var arrayAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerDropDownItem, windowNumbers);
            arrayAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerItem);

            spinner.SetBackgroundColor(Android.Graphics.Color.Rgb(28, 138, 219));
            spinner.Adapter = arrayAdapter;

            windowNumbers.Clear();
            isWaitingForClient = true;
        }

        /// <summary>
        /// Applies the settings form. The current values are snapshotted first; then the GUID is
        /// parsed, the host normalised by IPValidation, and the check boxes, window number and
        /// interval read. Any exception restores the snapshot into the fields and the form. In both
        /// cases settings are written and the queue tracker updated. Success also resets the
        /// waiting flags and calls ExitProc.
        /// </summary>
        private void ButtonSet_Click(object d, EventArgs e)
        {
            previousGuid = guid;
            previousIp = ip;
            previousNumberWindow = NumberWindow;
            previousSeconds = seconds;

            previousOperator = oper;
            previousCheck = settings.Check;
            previousCheck2 = settings.Check2;
            previousCheck3 = settings.Check3;
            previousCheck4 = settings.Check4;
            previousCheck5 = settings.Check5;

            try
            {
                // new Guid throws FormatException on malformed text, sending control to the catch
                // before anything else changes.
                guid = new Guid(editText2.Text);
                applicationGUID = guid;
                ip = IPValidation(editText.Text);
                editText.Text = ip;

                if (check1.Checked == true)
                {
                    check = true;
                }
                else
                {
                    check = false;
                }
                if (check22.Checked == true)
                {
                    check2 = true;
                }
                else
                {
                    check2 = false;
                }
                if (check33.Checked == true)
                {
                    check3 = true;
                }
                else
                {
                    check3 = false;
                }
                if (check44.Checked == true)
                {
                    check4 = true;
                }
                else
                {
                    check4 = false;
                }
                if (check55.Checked == true)
                {
                    check5 = true;
                }
                else
                {
                    check5 = false;
                }

                NumberWindow = editText3.Text;
                // Convert.ToInt32 throws on non-numeric or out-of-range text. By then guid, ip and
                // the checks are already replaced, so "abc" here makes the catch put the snapshot
                // back.
                seconds = Convert.ToInt32(editText4.Text);
                Toast.MakeText(this.ApplicationContext, "ИЗМЕНЕНО", ToastLength.Short).Show();

                settings.ip = ip;
                settings.guid = guid;
                settings.NumberWindow = NumberWindow;
                settings.Seconds = seconds;
                settings.Operator = oper;
                settings.Check = check;
                settings.Check2 = check2;
                settings.Check3 = check3;
                settings.Check4 = check4;
                settings.Check5 = check5;

                settings.WriteSetting(settings);

                //Обновляем данные воркера с информацией о статистике очереди сервера
                QueueTracker.UpdateSettings(settings.guid.ToString(), settings.NumberWindow, settings.ip);

                isWaitingForClient = false;
                Exist = false;

                textView43.Text = "Окно";
                textView44.Text = "не работает";
                CurrentView = ViewHome;

                // Success leaves the terminal idle: the home status is reset, the flags cleared,
                // and the controls restored by ExitProc.
                ExitProc();
            }
            catch
            {
                // Restores every working value from the snapshot taken at the start of this
                // method.
                guid = previousGuid;
                applicationGUID = guid;
                ip = previousIp;
                seconds = previousSeconds;
                NumberWindow = previousNumberWindow;
                check = previousCheck;
                check2 = previousCheck2;
                check3 = previousCheck3;
                check4 = previousCheck4;
                check5 = previousCheck5;
                Toast.MakeText(this.ApplicationContext, "ОШИБКА", ToastLength.Short).Show();
                Toast.MakeText(this.ApplicationContext, "ПРОВЕРЬТЕ ПРАВИЛЬНОСТЬ ВВОДИМЫХ ЗНАЧЕНИЙ", ToastLength.Short).Show();
                editText2.Text = guid.ToString();
                editText.Text = ip;
                editText3.Text = NumberWindow.ToString();
                editText4.Text = seconds.ToString();
                check1.Checked = check;
                check22.Checked = check2;
                check33.Checked = check3;
                check44.Checked = check4;
                check55.Checked = check5;

                // The restored values are written back as well, so the file matches what the form
                // now shows.
                settings.ip = ip;
                settings.guid = guid;
                settings.NumberWindow = NumberWindow;
                settings.Seconds = seconds;
                settings.Check = check;
                settings.Check2 = check2;
                settings.Check3 = check3;
                settings.Check4 = check4;
                settings.Check5 = check5;
                settings.WriteSetting(settings);

                //Обновляем данные воркера с информацией о статистике очереди сервера
                QueueTracker.UpdateSettings(settings.guid.ToString(), settings.NumberWindow, settings.ip);
            }
        }

        /// <summary>
        /// Tests the typed host and GUID without saving them. IPValidation rewrites the host field
        /// first, then checkconnection is POSTed with a 4300 ms timeout, so the field may change
        /// even when the test fails. An invalid GUID throws inside the try and is reported as a
        /// failed connection.
        /// </summary>
        private void ButtonCheck_Click(object d, EventArgs e)
        {
            if (canCheckConnection)
            {
                canCheckConnection = false;
                try
                {
                    editText.Text = IPValidation(editText.Text);
                    var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + editText.Text + "/operator/checkconnection/");
                    httpWebRequest.Method = "POST";
                    httpWebRequest.Timeout = 4300;
                    TransportedData trDat = new TransportedData()
                    {
                        GUID = new Guid(editText2.Text),
                        Data = null
                    };

                    var json = trDat.ToJson();
                    var data = Encoding.UTF8.GetBytes(json);
                    httpWebRequest.ContentLength = data.Length;
                    var stream = httpWebRequest.GetRequestStream();
                    stream.Write(data, 0, data.Length);
                    stream.Close();

                    string resp;
                    using (var response = httpWebRequest.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                        resp = reader.ReadToEnd();
                    if (resp == "OK")
                    {
                        Toast.MakeText(this.ApplicationContext, "ПОДКЛЮЧЕНО", ToastLength.Short).Show();
                    }
                    else
                    {
                        Toast.MakeText(this.ApplicationContext, "НЕ ПОДКЛЮЧЕНО", ToastLength.Short).Show();
                    }
                    canCheckConnection = true;
                }
                catch (Exception)
                {
                    Toast.MakeText(this.ApplicationContext, "НЕ УДАЛОСЬ ПОДКЛЮЧИТЬСЯ", ToastLength.Short).Show();
                    canCheckConnection = true;
                }
            }
        }

        /// <summary>
        /// Leaves settings without saving and shows the screen of the current workflow step.
        /// </summary>
        private void ButtonBack_Click(object d, EventArgs e)
        {
            linearLayout.RemoveAllViews();
            linearLayout.AddView(CurrentView);
        }

        /// <summary>
        /// Goes back from the transfer screen to patient processing, reapplying the screen-on lock
        /// and immersive mode.
        /// </summary>
        private void ButtonBacc_Click(object d, EventArgs e)
        {
            linearLayout.RemoveAllViews();
            CurrentView = ViewPatientProcessing;
            linearLayout.AddView(CurrentView);

            sWakeLock.Acquire();
            View decorView = Window.DecorView;
            int newUiOptions = (int)decorView.SystemUiVisibility;
            newUiOptions |= (int)SystemUiFlags.LowProfile;
            newUiOptions |= (int)SystemUiFlags.HideNavigation;
            newUiOptions |= (int)SystemUiFlags.Immersive;
            newUiOptions |= (int)SystemUiFlags.ImmersiveSticky;
            decorView.SystemUiVisibility = (StatusBarVisibility)newUiOptions;
        }

        /// <summary>
        /// Goes back from the reason screen; clearing isNeedStop drops a stop requested by
        /// ButtonClientReception_Click or RepeatBtn_Click.
        /// </summary>
        private void ButtonBacc1_Click(object d, EventArgs e)
        {
            linearLayout.RemoveAllViews();
            CurrentView = ViewPatientProcessing;
            linearLayout.AddView(CurrentView);
            isNeedStop = false;
        }

        /// <summary>
        /// Central waiting loop. It first stops the duration timer, and a pending isNeedStop ends
        /// work instead of polling. Otherwise it polls while isWaitingForClient is true and no
        /// ticket is shown, waiting seconds before each poll and seconds / 2 after; for 3 that is
        /// 3000 ms, a poll, then 1000 ms. CheckWorkWithTicket awaits it to act on the ticket found.
        /// </summary>
        private async Task WaitForClient()
        {
            if (durationTimer != null)
            {
                durationTimer.Cancel();
            }

            if (isNeedStop)
            {
                isNeedStop = false;
                FinishWork();
                ExitProc();
                return;
            }

            while (isWaitingForClient & !Exist)
            {
                await Task.Delay(seconds * 1000);
                GetClient();
                await Task.Delay(seconds / 2 * 1000);
            }
        }

        /// <summary>
        /// Login opens only on the users screen once a row is chosen; -1 means none.
        /// </summary>
        private async void ButtonUsersAsync(object d, EventArgs e)
        {
            if (CurrentView == ViewUsers & ItemNum.SelectOne != -1)
            {
                ShowLoginAlertDialog();
            }
        }

        /// <summary>
        /// Shows the users screen and loads operators from getusers with a fixed 5000 ms timeout.
        /// The list takes all but 1/12 of the height below 970 px and all but 1/10 otherwise; 960
        /// px gives 880 and 80, and 1920 px gives 1728 and 192.
        /// </summary>
        private void GetUserList()
        {
            if (ScreenHeight < 970)
            {
                var lll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ScreenHeight - (ScreenHeight / 12));
                lll.SetMargins(0, 0, 0, 0);
                lin1.LayoutParameters = lll;
                lll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (ScreenHeight / 12));
                lll.SetMargins(0, 0, 0, 0);
                lin2.LayoutParameters = lll;
            }
            else
            {
                var lll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ScreenHeight - (ScreenHeight / 10));
                lll.SetMargins(0, 0, 0, 0);
                lin1.LayoutParameters = lll;
                lll = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, (ScreenHeight / 10));
                lll.SetMargins(0, 0, 0, 0);
                lin2.LayoutParameters = lll;
            }

            // Settings.Pos is a static shared value; it is set here and again by SelectUser.
            ObtaTia.Helper.Settings.Pos = settings.Name;
           
            // The window number is fixed into the payload before any login or poll.
            identiData.WindowNumber = NumberWindow;
            linearLayout.RemoveAllViews();
            slideMenuLayout.CloseLeftSlide();
            linearLayout.AddView(ViewUsers);
            
            CurrentView = ViewUsers;

            ButtonUsers.SetBackgroundColor(Android.Graphics.Color.Rgb(152, 201, 234));
            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + "/operator/getusers");
                httpWebRequest.Method = "POST";
                httpWebRequest.Timeout = 5000;
                TransportedData trDat = new TransportedData()
                {
                    GUID = guid,
                    Data = null
                };

                var json = trDat.ToJson();
                var data = Encoding.UTF8.GetBytes(json);
                httpWebRequest.ContentLength = data.Length;
                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                string resp = "";
                using (var response = httpWebRequest.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    resp = reader.ReadToEnd();

                shownItems.Clear();
                list.Clear();
                // A plain "OK" is treated as an error here: the home screen shows "ОШИБКА" (error)
                // with a restart toast.
                if(resp!="OK")
                {
                    // A null result leaves both lists empty, and the adapter is still set.
                    List<UserData> users = JsonConvert.DeserializeObject<List<UserData>>(resp);

                    if (users != null)
                        foreach (var item in users)
                        {
                            list.Add(item);
                            shownItems.Add(item);
                        }

                    CustomListAdapter customListAdapter = new CustomListAdapter(this, shownItems);

                    listView.Adapter = customListAdapter;
                    listView.OnItemClickListener = new UserItemClickListener(this); 
                    // Header sizes are 21 from 920 px height and 15 below it; a diagonal over 6.5
                    // in gives 24, applied last so it wins.
                    if (ScreenHeight >= 920)
                    {
                        textViewBar.TextSize = 21;
                        textViewBar2.TextSize = 21;
                        textViewBar3.TextSize = 21;
                        textViewBar4.TextSize = 21;
                        textViewBar5.TextSize = 21;
                    }
                    else
                    {
                        textViewBar.TextSize = 15;
                        textViewBar2.TextSize = 15;
                        textViewBar3.TextSize = 15;
                        textViewBar4.TextSize = 15;
                        textViewBar5.TextSize = 15;
                    }
                    if (screenInches > 6.5)
                    {
                        textViewBar.TextSize = 24;
                        textViewBar2.TextSize = 24;
                        textViewBar3.TextSize = 24;
                        textViewBar4.TextSize = 24;
                        textViewBar5.TextSize = 24;
                    }
                }
                else
                {
                    isWaitingForClient = false;

                    linearLayout.RemoveAllViews();
                    linearLayout.AddView(ViewHome);
                    textView43.Text = "ОШИБКА";
                    Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ", ToastLength.Long).Show();
                }
            }
            catch (Exception ex)
            {
                isWaitingForClient = false;
                Exist = false;

                linearLayout.RemoveAllViews();
                linearLayout.AddView(ViewHome);
                CurrentView = ViewHome;
                if (ScreenWidth < 540)
                {
                    textView43.TextSize = 32;
                    textView44.TextSize = 25;
                }
                else
                {
                    textView43.TextSize = 44;
                    textView44.TextSize = 34;
                }
                textView43.SetWidth(ScreenWidth);
                textView44.SetWidth(ScreenWidth);
                textView43.Text = "Ошибка связи с диспетчером";
                textView44.Text = ex.Message;
                if (ex.GetType() == typeof(WebException))
                {
                    ShowWebException("Восстановление работы...");
                    RestoreWork();
                    Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                }
            }
        }

        /// <summary>
        /// Password prompt for the selected user. OK hashes the typed password; SelectUser then
        /// opens the call screen and starts WaitForClient before LoggingIn sends beginworkauth.
        /// LoggingIn runs synchronously on the UI thread and the first poll waits seconds first, so
        /// the login reply arrives before any getclient. Cancel does nothing.
        /// </summary>
        private void ShowLoginAlertDialog()
        {
            Android.Views.View view= this.LayoutInflater.Inflate(Resource.Layout.selecteduser, null);

            Android.App.AlertDialog alertDialogLocal = new Android.App.AlertDialog.Builder(this).Create();

            alertDialogLocal.SetCustomTitle(null);
            alertDialogLocal.SetView(view);

            alertDialogLocal.SetButton("ОК", (s, ev) => {

                // The dialog that raised the click is the sender, so the password field is found
                // through it.
                var parent=(Android.App.AlertDialog)s;
                EditText editTextPassword = (EditText)parent.FindViewById(Resource.Id.edittextpasswordLogIn);
                String enterPassword = editTextPassword.Text;
                string hashPassword = GetPasswordHash(enterPassword);

                SelectUser();

                LoggingIn(hashPassword);
            });

            alertDialogLocal.SetButton2("Отмена", (s, ev) => { });
            

            alertDialogLocal.Show();

            // The dialog's buttons exist only after Show, so the styling has to follow it.
            Android.Widget.Button PositiveButton = alertDialogLocal.GetButton((int)DialogButtonType.Positive);
            PositiveButton.SetBackgroundColor(new Android.Graphics.Color(28, 138, 219));
            PositiveButton.SetTextColor(Android.Graphics.Color.White);
            PositiveButton.SetHeight(40);


            Android.Widget.Button CancelButton = alertDialogLocal.GetButton((int)DialogButtonType.Negative);
            CancelButton.SetBackgroundColor(new Android.Graphics.Color(28, 138, 219));
            CancelButton.SetHeight(40);
            CancelButton.SetTextColor(Android.Graphics.Color.White);
        }

        /// <summary>
        /// Applies the chosen row. The display text from shownItems goes to Settings.Pos, while the
        /// operator name and login from list go into identiData and the helper. The headers show
        /// "Окно №N" or "Кабинет №N" plus the name, then the call screen opens and polling starts.
        /// </summary>
        private void SelectUser()
        {
            ObtaTia.Helper.Settings.Pos = shownItems[ItemNum.SelectOne].Login;
            UserData selectedUser = list[ItemNum.SelectOne];
            // Set before WaitForClient, which polls only while it is true.
            isWaitingForClient = true;
            identiData.Operator = selectedUser.Name;
            identiData.Login = selectedUser.Login;
            mApplicationStateHelper.UserNameChanged(selectedUser.Name);

            if (check33.Checked == true)
            {
                textViewBar.Text = "Окно №" + identiData.WindowNumber + "\n" + selectedUser.Name;
                textViewBar2.Text = "Окно №" + identiData.WindowNumber + "\n" + selectedUser.Name;
                textViewBar3.Text = "Окно №" + identiData.WindowNumber + "\n" + selectedUser.Name;
                textViewBar4.Text = "Окно №" + identiData.WindowNumber + "\n" + selectedUser.Name;
                textViewBar5.Text = "Окно №" + identiData.WindowNumber + "\n" + selectedUser.Name;
            }
            else
            {
                textViewBar.Text = "Кабинет №" + identiData.WindowNumber + "\n" + selectedUser.Name;
                textViewBar2.Text = "Кабинет №" + identiData.WindowNumber + "\n" + selectedUser.Name;
                textViewBar3.Text = "Кабинет №" + identiData.WindowNumber + "\n" + selectedUser.Name;
                textViewBar4.Text = "Кабинет №" + identiData.WindowNumber + "\n" + selectedUser.Name;
                textViewBar5.Text = "Кабинет №" + identiData.WindowNumber + "\n" + selectedUser.Name;
            }

            linearLayout.RemoveAllViews();
            linearLayout.AddView(ViewCall);
            CurrentView = ViewCall;
            firstOfLaunch = false;
            WaitForClient();
        }

        /// <summary>
        /// Sends the login, this terminal's cabinet number and the password hash to beginworkauth,
        /// with a timeout of settings.Seconds * 1000 ms, so 5000 ms for 5. A reply other than "OK"
        /// stops polling, shows the server's text on the home screen and resets through ExitProc.
        /// "OK" changes nothing, because SelectUser has already opened the call screen.
        /// </summary>
        private void LoggingIn(string _PasswordHash)
        {
            IdentiDataAuth identiDataAuth = new IdentiDataAuth();
            identiDataAuth.Login = identiData.Login;
            identiDataAuth.CabinetNumber = NumberWindow;
            identiDataAuth.Hash = _PasswordHash;

            try
            {
                var httpWebRequest = (HttpWebRequest)WebRequest.Create("http://" + ip + "/operator/beginworkauth/");

                httpWebRequest.Method = "PUT";
                httpWebRequest.Timeout = settings.Seconds * 1000;

                TransportedData trDat = new TransportedData()
                {
                    GUID = guid,
                    Data = identiDataAuth
                };

                var json = trDat.ToJson();
                var data = Encoding.UTF8.GetBytes(json);
                httpWebRequest.ContentLength = data.Length;
                var stream = httpWebRequest.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();
                String response;
                using (var webResponse = httpWebRequest.GetResponse())
                using (var reader = new StreamReader(webResponse.GetResponseStream()))
                    response = reader.ReadToEnd();
                if (response != "OK")
                {
                    // Clearing the flag makes the WaitForClient loop started by SelectUser stop at
                    // its next check.
                    isWaitingForClient = false;

                    linearLayout.RemoveAllViews();
                    linearLayout.AddView(ViewHome);
                    CurrentView = ViewHome;

                    if (ScreenWidth < 540)
                    {
                        textView43.TextSize = 22;
                        textView44.TextSize = 22;
                    }
                    else
                    {
                        textView43.TextSize = 44;
                        textView44.TextSize = 34;
                    }

                    textView43.SetWidth(ScreenWidth);
                    textView44.SetWidth(ScreenWidth);
                    textView43.Text = "ОШИБКА";
                    textView44.Text = " "+response;
                    Toast.MakeText(this.ApplicationContext, "Ошибка: " +response, ToastLength.Long).Show();

                    ExitProc();
                }


            }
            catch (Exception ex)
            {

                isWaitingForClient = false;
                Exist = false;

                linearLayout.RemoveAllViews();
                linearLayout.AddView(ViewHome);
                CurrentView = ViewHome;

                if (ScreenWidth < 540)
                {
                    textView43.TextSize = 32;
                    textView44.TextSize = 25;
                }
                else
                {
                    textView43.TextSize = 44;
                    textView44.TextSize = 34;
                }

                textView43.SetWidth(ScreenWidth);
                textView44.SetWidth(ScreenWidth);
                textView43.Text = "ОШИБКА";
                textView44.Text = ex.Message;
                if (ex.GetType() == typeof(WebException))
                {
                    ShowWebException("Восстановление работы...");
                    RestoreWork();
                    Toast.MakeText(this.ApplicationContext, "Потерано соединение с сервером", ToastLength.Long).Show();
                }
                else
                {
                    Toast.MakeText(this.ApplicationContext, "ПОПРОБУЙТЕ ПЕРЕЗАПУСТИТЬ ПРИЛОЖЕНИЕ ИЛИ ПРОВЕРЬТЕ ПОДКЛЮЧЕНИЕ", ToastLength.Long).Show();
                }
            }
        }

        /// <summary>
        /// Hides the cancel button and sets the flag that RestoreWork's loop checks after every
        /// attempt; that loop then clears it and calls ExitProc.
        /// </summary>
        private void Ll_CancelRestoreWorkOnMainView_Click(object d, EventArgs e)
        {
            ll_CancelRestoreWorkOnMainView.Visibility = ViewStates.Invisible;
            isServerReachableCanceled = true;

        }

        /// <summary>
        /// Starts recovery after a lost connection. It clears isNeedStop, shows the cancel button,
        /// subscribes OnConnectionRestored once, and runs a background loop that repeats
        /// checkServerReachable until the server answers "OK" or the operator cancels. A successful
        /// probe raises ConnectionStatusChanged, whose handler fires ConnectionRestoredEvent on the
        /// UI thread. Each probe blocks up to 3300 ms, and no delay separates attempts.
        /// </summary>
        private void RestoreWork()
        {
            isNeedStop = false;
            llStartWorkOnMainView.Visibility = ViewStates.Invisible;
            ll_CancelRestoreWorkOnMainView.Visibility = ViewStates.Visible;

            //Устанавливаем обработчик события на возобновления проверки доступности сервера
            ConnectionRestoredEvent -= OnConnectionRestored;
            ConnectionRestoredEvent += OnConnectionRestored;

            //Первая проверка с ответом сообщает о сервере, как после возобновления: сервер мог ответить уже на неё
            onResumeIsDone = true;

            //Запускаем асинхронную пока она не выполняется, либо не станет True значение isServerReachable
            Task.Factory.StartNew(() =>
            {
                //запускаем проверку доступности сервера
                int counterNum = 1;
                do
                {
                    // While another probe is in flight, the loop tests the flags again without
                    // starting its own.
                    if (!isQueryExecution)
                    {
                        Console.WriteLine("Попытка соединения с сервером " + counterNum.ToString() + "|");
                        checkServerReachable();
                        counterNum++; //не обязательно, только для логов, чтобы видеть сколько попыток подключений
                    }
                } while (!isServerReachable && !isServerReachableCanceled);

                //если нажата кнопка отмена, то соединение не было восстановлено
                if (isServerReachableCanceled)
                {
                    // Cancelling unsubscribes the handler, so a later successful probe cannot
                    // resume work on its own.
                    ConnectionRestoredEvent -= OnConnectionRestored;
                    isServerReachableCanceled = false;//снимаем выделения отмены, так как сам процесс завершен
                    ShowMessageOnErrorView("Восстановление работы отменено.");

                    //Возвращаем приложение в исходное состояние
                    ExitProc();
                }
            });
        }

        // обнуление кнопок и статутов в доступные
        private void ExitProc()
        {
            sWakeLock.Release(); //работа окончена: экран больше не держим
            OnWorkEnd();
            //Выполняем интерфейсные обновления в потоке UI
            RunOnUiThread(() =>
            {
                isNeedStop = false;
                llStartWorkOnMainView.Visibility = ViewStates.Visible;
                llStartWorkOnMainView.Enabled = true;
                ll_CancelRestoreWorkOnMainView.Visibility = ViewStates.Invisible;
                llStart.Visibility = ViewStates.Visible;
                llEnd.Visibility = ViewStates.Invisible;
            });
        }

        /// <summary>
        /// Same control reset as ExitProc's UI block, applied directly on the calling thread
        /// without touching the wake lock or the menu header.
        /// </summary>
        private void ExitProc1()
        {
            isNeedStop = false;
            llStartWorkOnMainView.Visibility = ViewStates.Visible;
            llStartWorkOnMainView.Enabled = true;
            ll_CancelRestoreWorkOnMainView.Visibility = ViewStates.Invisible;
            llStart.Visibility = ViewStates.Visible;
            llEnd.Visibility = ViewStates.Invisible;
        }

        /// <summary>
        /// Runs on the UI thread, raised from OnConnectionStatusChanged. With no operator recorded,
        /// it starts work from scratch through StartWorkOnMainView. Otherwise it tells the helper
        /// work has started and lets CheckWorkWithTicket resume the session, setting
        /// isWaitingForClient first so that loop polls.
        /// </summary>
        private void OnConnectionRestored()
        {
            //Работа восстанавливается один раз: снимаем обработчик
            ConnectionRestoredEvent -= OnConnectionRestored;
            Console.WriteLine("Попытка восстановления работы");
            ShowMessageOnErrorView("Восстановление работы...");
            llStartWorkOnMainView.Enabled = false;
            llStartWorkOnMainView.Visibility = ViewStates.Invisible;

            isWaitingForClient = true;

            //Выполняем интерфейсные обновления в потоке UI
            RunOnUiThread(() =>
            {
                // A blank Operator means no user was selected before the outage.
                if (string.IsNullOrWhiteSpace(identiData.Operator))
                {
                    StartWorkOnMainView();
                    return;
                }

                mApplicationStateHelper.WorkStart();

                isNeedRestoreWorkWithTicket = true;
                CheckWorkWithTicket();
            });

            // This handler already runs on the UI thread, so RunOnUiThread executes the block
            // immediately. These lines therefore come after it and leave the home start button
            // enabled and visible.
            llStartWorkOnMainView.Enabled = true;
            llStartWorkOnMainView.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Если работа была начата, то восстанавливаем ее, так как клиент обрабатывался (отмена обработки клиента, если загружена страница старта)
        /// </summary>
        private async void CheckWorkWithTicket()
        {
            // Waits for the next ticket with the 3000 ms button lock that doRestoreWork enables in
            // GetClient. GetClient sets both ticket numbers on every fetch, so they match and
            // isStartedWork decides. If ticket A12 was in service before the outage and comes
            // back, CallClient(true) resumes with the old start time; a different ticket clears
            // isStartedWork. CallClient acts only on the number-call screen, so a failed poll
            // changes nothing.
            doRestoreWork = true;
            await WaitForClient();
            Console.WriteLine(string.Format("Последний тикет: {0};  Текущий тикет: {1}; Начата работа: {2}", lastTicketNumber, identiData.TicketNumber, isStartedWork));
            if (lastTicketNumber == identiData.TicketNumber && isStartedWork)
            {
                CallClient(true);
            }
            isNeedRestoreWorkWithTicket = false;
            doRestoreWork = false;
        }

        /// <summary>
        /// Handles every change reported by checkServerReachable. It passes the change to the
        /// helper and stores it, which also ends RestoreWork's loop once true. When connected, it
        /// raises ConnectionRestoredEvent on the UI thread. The event has a subscriber only while a
        /// restore is pending, so outside a restore a true report does nothing further.
        /// </summary>
        private void OnConnectionStatusChanged(object sender, bool isConnected, string serverIP)
        {
            mApplicationStateHelper.ServerConnectionChanged(isConnected, "");
            //Сохраняем в переменную значение полученной проверки доступности сервера
            isServerReachable = isConnected;

            Console.WriteLine(serverIP + " Connection changed: " + isConnected.ToString());
            mApplicationStateHelper.ServerConnectionChanged(isConnected, "");

            //Если событие зарегистрировано и существует, и соединение было восстановлено (в потоке UI: проверка идёт и из фоновой задачи)
            if (isConnected)
                RunOnUiThread(() => ConnectionRestoredEvent?.Invoke());
        }

        /// <summary>
        /// Click listener that re-acquires the given wake lock and reapplies the low-profile,
        /// hidden-navigation, sticky immersive flags to the given decor view.
        /// </summary>
        private class OnSpinnerClickListener : Java.Lang.Object, View.IOnClickListener
        {
            private PowerManager.WakeLock _wl;
            private View _decorView;

            public OnSpinnerClickListener(PowerManager.WakeLock wl, View decorView)
            {
                _wl = wl;
                _decorView = decorView;
            }

            public void OnClick(View v)
            {
                _wl.Acquire();
                int newUiOptions = (int)_decorView.SystemUiVisibility;
                newUiOptions |= (int)SystemUiFlags.LowProfile;
                newUiOptions |= (int)SystemUiFlags.HideNavigation;
                newUiOptions |= (int)SystemUiFlags.Immersive;
                newUiOptions |= (int)SystemUiFlags.ImmersiveSticky;
                _decorView.SystemUiVisibility = (StatusBarVisibility)newUiOptions;
            }
        }

        /// <summary>
        /// Selection listener attached to the transfer spinner. Both callbacks apply the same wake
        /// lock and immersive flags, so any selection event keeps the screen on and the navigation
        /// hidden.
        /// </summary>
        private class OnSpinnerItemSelectedListener : Java.Lang.Object, AdapterView.IOnItemSelectedListener
        {
            private PowerManager.WakeLock _wl;
            private View _decorView;

            public OnSpinnerItemSelectedListener(PowerManager.WakeLock wl, View decorView)
            {
                _wl = wl;
                _decorView = decorView;
            }

            public void OnItemSelected(AdapterView parent, View view, int position, long id)
            {
                _wl.Acquire();
                int newUiOptions = (int)_decorView.SystemUiVisibility;
                newUiOptions |= (int)SystemUiFlags.LowProfile;
                newUiOptions |= (int)SystemUiFlags.HideNavigation;
                newUiOptions |= (int)SystemUiFlags.Immersive;
                newUiOptions |= (int)SystemUiFlags.ImmersiveSticky;
                _decorView.SystemUiVisibility = (StatusBarVisibility)newUiOptions;
            }

            public void OnNothingSelected(AdapterView parent)
            {
                _wl.Acquire();
                int newUiOptions = (int)_decorView.SystemUiVisibility;
                newUiOptions |= (int)SystemUiFlags.LowProfile;
                newUiOptions |= (int)SystemUiFlags.HideNavigation;
                newUiOptions |= (int)SystemUiFlags.Immersive;
                newUiOptions |= (int)SystemUiFlags.ImmersiveSticky;
                _decorView.SystemUiVisibility = (StatusBarVisibility)newUiOptions;
            }
        }

    }
}
