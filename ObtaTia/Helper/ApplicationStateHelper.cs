/*
 * Holds the app's connection and busy flags and forwards every change to the single listener
 * passed to the constructor. InitializeQueueTracker must run before ServerConnectionChanged or
 * WorkStart, because both call into the shared QueueTracker instance it fetches. Internet state
 * takes priority over server state: losing the internet clears IsServerConnected, and a server
 * report that arrives while offline is passed on as disconnected. A blank message is replaced by a
 * fixed Russian default text for a disconnect and by an empty string for a connect.
 */
namespace ObtaTia.Helper
{
    public class ApplicationStateHelper
    {
        public string GUID { get; private set; }
        public bool IsServerConnected { get; private set; }
        public bool IsInternetConnected { get; private set; }
        public bool IsBusy { get; private set; }
        public QueueTracker QueueTracker { get; private set; }


        /// <summary>
        /// Receives every state notification and is never null-checked, so a null listener makes
        /// each notifying method throw.
        /// </summary>
        private ApplicationStateHelper.OnApplicationStateListener mListener;
        string windowNumber;
        string ip;

        public ApplicationStateHelper(ApplicationStateHelper.OnApplicationStateListener listener)
        {
            mListener = listener;
        }

        public void InternetConnectionChanged(bool isConnected, string message)
        {
            IsInternetConnected = isConnected;
            if(!IsInternetConnected)
            {
                IsServerConnected = false;
            }
            var messageToSend = message;
            // A blank message is replaced: connected gives an empty string, disconnected gives the
            // no-internet text.
            if (string.IsNullOrWhiteSpace(messageToSend))
                messageToSend = isConnected ? "" : "Нет подключения к интернету";
            mListener.OnInternetConnectionChanged(isConnected, messageToSend);
        }

        internal void InitializeQueueTracker(string GUID, string windowNumber, string ip)
        {
            this.GUID = GUID;
            this.windowNumber = windowNumber;
            this.ip = ip;
            // getInstance returns the existing singleton once one exists, so on later calls these
            // arguments do not reach the tracker, although the GUID stored here still changes.
            QueueTracker = Helper.QueueTracker.getInstance(GUID, windowNumber, ip);
        }

        public void ServerConnectionChanged(bool isConnected, string message)
        {
            // The tracker is started or stopped from the raw report, before the internet check
            // below can downgrade that report.
            if (isConnected)
                QueueTracker.Start();
            else QueueTracker.Stop();
            IsServerConnected = isConnected;
            // Example: the server reports connected while the internet is down, so the listener
            // receives false with the default no-server text, because message is blanked here.
            if (!IsInternetConnected)
            {
                IsServerConnected = false;
                isConnected = false;
                message = "";
            }
            var messageToSend = message;
            if (string.IsNullOrWhiteSpace(messageToSend))
                messageToSend = isConnected ? "" : "Нет подключения к серверу";
            mListener.OnServerConnectionChanged(isConnected, messageToSend);
        }

        public void UserNameChanged(string userName)
        {
            mListener.OnUserNameChanged(userName);
        }

        public void WorkStart()
        {
            IsBusy = true;
            mListener.OnWorkStart();
            // Starting work assumes both links are up and starts polling; Start returns early if
            // the tracker is already running.
            IsServerConnected = true;
            IsInternetConnected = true;
            QueueTracker.Start();
        }

        public void WorkEnd()
        {
            IsBusy = false;
            mListener.OnWorkEnd();
        }

        public static string AppendMinorZero(int value)
        {
            // Pads single-digit text with a leading zero: 7 gives "07", 42 stays "42", and 123
            // stays "123".
            if (value.ToString().Length == 0)
                return "00";
            if (value.ToString().Length == 1)
                return "0" + value.ToString();
            return value.ToString();
        }

        public interface OnApplicationStateListener
        {
            void OnInternetConnectionChanged(bool isConnected, string message);
            void OnServerConnectionChanged(bool isConnected, string message);
            void OnUserNameChanged(string userName);
            void OnWorkStart();
            void OnWorkEnd();
        }
    }
}
