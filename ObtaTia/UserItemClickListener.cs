/*
 * Handles a tap in a user list. The listener marks the tapped row as selected, stores its position
 * in a static field any code can read, and recolors the users button. The remaining classes only
 * hold data. UserData and IdentiData start with empty strings and a zero result, while
 * IdentiDataAuth and IdNameData leave their strings null.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Javax.Security.Auth;
using ObtaTia.Helper;

namespace ObtaTia
{
    /// <summary>
    /// Обработка действия при выборе пользователя
    /// </summary>
    public class UserItemClickListener : Java.Lang.Object, Android.Widget.AdapterView.IOnItemClickListener
    {
        MainActivity mainActivity;
        public Button ButtonUsers;
        public UserItemClickListener(MainActivity mainActivity)
        {
            this.mainActivity = mainActivity;
        }

        public void OnItemClick(AdapterView parent, View view, int position, long id)
        {
            // Looked up again on every click from the activity's layout, so the public field holds
            // the button only after the first click.
            ButtonUsers = mainActivity.FindViewById<Button>(ObtaTia.Resource.Id.ButtonUsers);
            view.Selected = true;
            // Overwrites any earlier selection; adapter positions are zero-based, so tapping the
            // first row stores 0.
            ItemNum.SelectOne = position;
            ButtonUsers.SetBackgroundColor(Android.Graphics.Color.Rgb(28, 138, 219));
        }
    }

    public class UserData
    {
        public string Login { get; set; }
        public string Name { get; set; }

        public UserData()
        {
            Login = "";
            Name = "";
        }
    }

    public class ItemNum
    {
        /// <summary>
        /// Stays -1 until a click sets it; since positions start at 0, -1 never matches a real row.
        /// </summary>
        private static int selectOne = -1;

        public static int SelectOne
        {
            get
            {
                return selectOne;
            }
            set
            {
                selectOne = value;
            }
        }
    }

    public class IdentiData
    {        
        public string WindowNumber { get; set; }
        public string TicketNumber { get; set; }
        public string Operator { get; set; }
        public string Login { get; set; }
        public int Result_ID { get; set; }

        public IdentiData()
        {
            WindowNumber = "";
            TicketNumber = "";
            Operator = "";
            Login = "";
            Result_ID = 0;
        }
    }

    public class IdentiDataAuth
    {
        public string CabinetNumber { get; set; }
        public string Hash { get; set; }
        public string Login { get; set; }

        public IdentiDataAuth()
        {

        }
    }

    public class IdNameData
    {
        public string ID { get; set; }
        public string Name { get; set; }

        public IdNameData()
        {

        }
    }

}
