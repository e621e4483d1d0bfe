/*
 * Shows a list of UserData records in an Android list view, one row per record, with each record's
 * Login centred in the row. The activity's layout inflater builds each row from the liststyle
 * layout. The list is read through the indexer every time a row is drawn.
 */
using System;
using Android.Widget;
using System.Collections.Generic;
using Android.Views;
using Android.App;
using Android.Content;
using Android.Runtime;
using Java.Lang;

namespace ObtaTia
{
	public class CustomListAdapter : BaseAdapter<UserData>
	{

		Activity context;
		List<UserData> list;

		public CustomListAdapter()
		{

		}

		public CustomListAdapter(Activity _context, List<UserData> _list)
		{
			this.context = _context;
			list = _list;

		}

		public CustomListAdapter(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer)
		{
		}

		public override UserData this[int index]
		{
			get { return list[index]; }
		}

		public override int Count
		{
			get { return this.list.Count; }
		}

		public override long GetItemId(int position)
		{
			// The row position is used as the item id, so the id follows the position rather than
			// the record.
			return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
			if (view == null)
			{
				// Inflate a row only when the list view has no recycled row to reuse; passing
				// false leaves attaching the row to the list view.
				view = context.LayoutInflater.Inflate(Resource.Layout.liststyle, parent, false);
			}

			UserData item = this[position];
            view.FindViewById<TextView>(Resource.Id.txtFrist).Text = item.Login;
            view.FindViewById<TextView>(Resource.Id.txtFrist).Gravity = GravityFlags.Center;

            return view;
		}
	}
}
