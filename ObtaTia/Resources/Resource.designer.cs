#pragma warning disable 1591
[assembly: global::Android.Runtime.ResourceDesignerAttribute("ObtaTia.Resource", IsApplication=true)]

namespace ObtaTia
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource
	{
		public partial class Drawable
		{
			// aapt resource value: 0x7F020000
			public const int rec4 = 2130837504;
			// aapt resource value: 0x7F020001
			public const int rec7 = 2130837505;
			// aapt resource value: 0x7F020002
			public const int rec8 = 2130837506;
			private Drawable()
			{
			}
		}
		public partial class Id
		{
			// aapt resource value: 0x7F0A0000
			public const int ButtonBacc1 = 2131361792;
			// aapt resource value: 0x7F0A0001
			public const int ButtonBacctr = 2131361793;
			// aapt resource value: 0x7F0A0002
			public const int ButtonBack = 2131361794;
			// aapt resource value: 0x7F0A0003
			public const int ButtonEnd = 2131361795;
			// aapt resource value: 0x7F0A0004
			public const int ButtonNextWindow = 2131361796;
			// aapt resource value: 0x7F0A0005
			public const int ButtonTransfer = 2131361797;
			// aapt resource value: 0x7F0A0006
			public const int ButtonUsers = 2131361798;
			// aapt resource value: 0x7F0A0007
			public const int Button_Check = 2131361799;
			// aapt resource value: 0x7F0A0008
			public const int Buttontransfer = 2131361800;
			// aapt resource value: 0x7F0A0009
			public const int Info = 2131361801;
			// aapt resource value: 0x7F0A000A
			public const int Numb = 2131361802;
			// aapt resource value: 0x7F0A000B
			public const int QueueWaitingCount = 2131361803;
			// aapt resource value: 0x7F0A000C
			public const int Serv = 2131361804;
			// aapt resource value: 0x7F0A000D
			public const int bar = 2131361805;
			// aapt resource value: 0x7F0A000E
			public const int buttonset = 2131361806;
			// aapt resource value: 0x7F0A000F
			public const int checkBox1 = 2131361807;
			// aapt resource value: 0x7F0A0010
			public const int checkBox22 = 2131361808;
			// aapt resource value: 0x7F0A0011
			public const int checkBox33 = 2131361809;
			// aapt resource value: 0x7F0A0012
			public const int checkBox44 = 2131361810;
			// aapt resource value: 0x7F0A0013
			public const int checkBox55 = 2131361811;
			// aapt resource value: 0x7F0A0014
			public const int checkView1 = 2131361812;
			// aapt resource value: 0x7F0A0015
			public const int choiceCab = 2131361813;
			// aapt resource value: 0x7F0A0016
			public const int clientInfoValueTextView = 2131361814;
			// aapt resource value: 0x7F0A0017
			public const int clientServiceValueTextView = 2131361815;
			// aapt resource value: 0x7F0A0018
			public const int come = 2131361816;
			// aapt resource value: 0x7F0A0019
			public const int editText1 = 2131361817;
			// aapt resource value: 0x7F0A001A
			public const int editText2 = 2131361818;
			// aapt resource value: 0x7F0A001B
			public const int editText3 = 2131361819;
			// aapt resource value: 0x7F0A001C
			public const int editText4 = 2131361820;
			// aapt resource value: 0x7F0A001D
			public const int edittextpasswordLogIn = 2131361821;
			// aapt resource value: 0x7F0A001E
			public const int infoValue2TextView = 2131361822;
			// aapt resource value: 0x7F0A001F
			public const int ivMenuProfile = 2131361823;
			// aapt resource value: 0x7F0A0020
			public const int lin1 = 2131361824;
			// aapt resource value: 0x7F0A0021
			public const int lin2 = 2131361825;
			// aapt resource value: 0x7F0A0022
			public const int linearLayout1 = 2131361826;
			// aapt resource value: 0x7F0A0023
			public const int listViewCustom = 2131361827;
			// aapt resource value: 0x7F0A0024
			public const int listViewCustom2 = 2131361828;
			// aapt resource value: 0x7F0A0025
			public const int llEnd = 2131361829;
			// aapt resource value: 0x7F0A0026
			public const int llExit = 2131361830;
			// aapt resource value: 0x7F0A0027
			public const int llOnline = 2131361831;
			// aapt resource value: 0x7F0A0028
			public const int llPatientProcessingButtons = 2131361832;
			// aapt resource value: 0x7F0A0029
			public const int llSettings = 2131361833;
			// aapt resource value: 0x7F0A002A
			public const int llStart = 2131361834;
			// aapt resource value: 0x7F0A002B
			public const int llStartWithButtons = 2131361835;
			// aapt resource value: 0x7F0A002C
			public const int llStartWorkOnMainView = 2131361836;
			// aapt resource value: 0x7F0A002D
			public const int ll_CancelRestoreWorkOnMainView = 2131361837;
			// aapt resource value: 0x7F0A002E
			public const int numberValue2TextView = 2131361838;
			// aapt resource value: 0x7F0A002F
			public const int numberValueTextView = 2131361839;
			// aapt resource value: 0x7F0A0030
			public const int pbLoading = 2131361840;
			// aapt resource value: 0x7F0A0031
			public const int pbLoadingStart = 2131361841;
			// aapt resource value: 0x7F0A0032
			public const int pbStartWork = 2131361842;
			// aapt resource value: 0x7F0A0033
			public const int refuse = 2131361843;
			// aapt resource value: 0x7F0A0034
			public const int repeatBtn = 2131361844;
			// aapt resource value: 0x7F0A0035
			public const int scrollView = 2131361845;
			// aapt resource value: 0x7F0A0036
			public const int serviceValue2TextView = 2131361846;
			// aapt resource value: 0x7F0A0037
			public const int setbut = 2131361847;
			// aapt resource value: 0x7F0A0038
			public const int sets = 2131361848;
			// aapt resource value: 0x7F0A0039
			public const int slideMenuLayout = 2131361849;
			// aapt resource value: 0x7F0A003A
			public const int spinnersr = 2131361850;
			// aapt resource value: 0x7F0A003B
			public const int start = 2131361851;
			// aapt resource value: 0x7F0A003C
			public const int textView1_l = 2131361852;
			// aapt resource value: 0x7F0A003D
			public const int textView43 = 2131361853;
			// aapt resource value: 0x7F0A003E
			public const int textView44 = 2131361854;
			// aapt resource value: 0x7F0A003F
			public const int tvApplicationState = 2131361855;
			// aapt resource value: 0x7F0A0040
			public const int tvDateStart = 2131361856;
			// aapt resource value: 0x7F0A0041
			public const int tvDuration = 2131361857;
			// aapt resource value: 0x7F0A0042
			public const int tvNoInternetConnection = 2131361858;
			// aapt resource value: 0x7F0A0043
			public const int tvUserName = 2131361859;
			// aapt resource value: 0x7F0A0044
			public const int tvWaitingCount = 2131361860;
			// aapt resource value: 0x7F0A0045
			public const int txtFrist = 2131361861;
			private Id()
			{
			}
		}
		public partial class Layout
		{
			// aapt resource value: 0x7F030000
			public const int Call = 2130903040;
			// aapt resource value: 0x7F030001
			public const int EndReason = 2130903041;
			// aapt resource value: 0x7F030002
			public const int Home = 2130903042;
			// aapt resource value: 0x7F030003
			public const int ListItem = 2130903043;
			// aapt resource value: 0x7F030004
			public const int Number_Call = 2130903044;
			// aapt resource value: 0x7F030005
			public const int Patient_Processing = 2130903045;
			// aapt resource value: 0x7F030006
			public const int Start = 2130903046;
			// aapt resource value: 0x7F030007
			public const int Users = 2130903047;
			// aapt resource value: 0x7F030008
			public const int activity_main = 2130903048;
			// aapt resource value: 0x7F030009
			public const int liststyle = 2130903049;
			// aapt resource value: 0x7F03000A
			public const int selecteduser = 2130903050;
			// aapt resource value: 0x7F03000B
			public const int setting = 2130903051;
			// aapt resource value: 0x7F03000C
			public const int transfer = 2130903052;
			// aapt resource value: 0x7F03000D
			public const int transferspinner = 2130903053;
			private Layout()
			{
			}
		}
		public partial class Raw
		{
			// aapt resource value: 0x7F050000
			public const int rss = 2131034112;
			private Raw()
			{
			}
		}
	}
}
#pragma warning restore 1591
