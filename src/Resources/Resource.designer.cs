// Android resource ids, kept by hand with the layouts, menu and strings: update it when one of them changes.
#pragma warning disable 1591
[assembly: Android.Runtime.ResourceDesigner("FenvaTra.Resource", IsApplication = true)]

namespace FenvaTra
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int Click = 0x7f080000;
            public const int Install = 0x7f080001;
            public const int LLFrom = 0x7f080002;
            public const int LLTO = 0x7f080003;
            public const int Ref = 0x7f080004;
            public const int Total = 0x7f080005;
            public const int ViewAds = 0x7f080006;
            public const int adView = 0x7f080007;
            public const int bannerTask = 0x7f080008;
            public const int banner_container = 0x7f080009;
            public const int banner_container1 = 0x7f08000a;
            public const int btnSendButton = 0x7f08000b;
            public const int btnSignIn = 0x7f08000c;
            public const int btnUpdate = 0x7f08000d;
            public const int btnZone = 0x7f08000e;
            public const int btn_next = 0x7f08000f;
            public const int btnclose = 0x7f080010;
            public const int btncls = 0x7f080011;
            public const int btnno = 0x7f080012;
            public const int btnyes = 0x7f080013;
            public const int content_frame = 0x7f080014;
            public const int drawer_layout = 0x7f080015;
            public const int edtTxtMessage = 0x7f080016;
            public const int etcofpasss = 0x7f080017;
            public const int etfnm = 0x7f080018;
            public const int etpass = 0x7f080019;
            public const int etpasss = 0x7f08001a;
            public const int etphn = 0x7f08001b;
            public const int etref = 0x7f08001c;
            public const int etuname = 0x7f08001d;
            public const int imgAds = 0x7f08001e;
            public const int imgAds1 = 0x7f08001f;
            public const int linearLayout1 = 0x7f080020;
            public const int listView = 0x7f080021;
            public const int listView1 = 0x7f080022;
            public const int lstviewMessages = 0x7f080023;
            public const int main_toolbar = 0x7f080024;
            public const int myhelp = 0x7f080025;
            public const int nChat = 0x7f080026;
            public const int nEarnings = 0x7f080027;
            public const int nLogout = 0x7f080028;
            public const int nMyNetwork = 0x7f080029;
            public const int nRateUs = 0x7f08002a;
            public const int nRecharge = 0x7f08002b;
            public const int nRechargeHistory = 0x7f08002c;
            public const int nShare = 0x7f08002d;
            public const int nTask = 0x7f08002e;
            public const int nUpdateReferal = 0x7f08002f;
            public const int nav_view = 0x7f080030;
            public const int percenttextView1 = 0x7f080031;
            public const int pop_btngetpoints = 0x7f080032;
            public const int pop_btngetpoints1 = 0x7f080033;
            public const int progressBar = 0x7f080034;
            public const int referCode = 0x7f080035;
            public const int relprogress = 0x7f080036;
            public const int removeads = 0x7f080037;
            public const int sideMenu = 0x7f080038;
            public const int subRchrgSubmit = 0x7f080039;
            public const int txtChild = 0x7f08003a;
            public const int txtChildCount = 0x7f08003b;
            public const int txtClickLeft = 0x7f08003c;
            public const int txtClickTot = 0x7f08003d;
            public const int txtData = 0x7f08003e;
            public const int txtDate = 0x7f08003f;
            public const int txtFrom = 0x7f080040;
            public const int txtInstallLeft = 0x7f080041;
            public const int txtInstallTot = 0x7f080042;
            public const int txtMbNo = 0x7f080043;
            public const int txtName = 0x7f080044;
            public const int txtRAmt = 0x7f080045;
            public const int txtRchrgAmount = 0x7f080046;
            public const int txtRchrgMobile = 0x7f080047;
            public const int txtStatus = 0x7f080048;
            public const int txtTo = 0x7f080049;
            public const int txtViewLeft = 0x7f08004a;
            public const int txtViewTot = 0x7f08004b;
            public const int txt_time = 0x7f08004c;
            public const int txt_timeF = 0x7f08004d;
            public const int txtnewU = 0x7f08004e;
        }
        public partial class Layout
        {
            public const int HelpMessage = 0x7f0a0000;
            public const int NewsList = 0x7f0a0001;
            public const int PaytmList = 0x7f0a0002;
            public const int PaytmRecharge = 0x7f0a0003;
            public const int Task = 0x7f0a0004;
            public const int TaskComplete = 0x7f0a0005;
            public const int TaskIncomplete = 0x7f0a0006;
            public const int WithdrawAppealHistory = 0x7f0a0007;
            public const int activity_updatereferal = 0x7f0a0008;
            public const int chatitem = 0x7f0a0009;
            public const int confirmation = 0x7f0a000a;
            public const int drawermenu = 0x7f0a000b;
            public const int fragment_myearning = 0x7f0a000c;
            public const int fragment_mynetwork = 0x7f0a000d;
            public const int fragment_news = 0x7f0a000e;
            public const int listview_item_news = 0x7f0a000f;
            public const int popup = 0x7f0a0010;
            public const int popup_false = 0x7f0a0011;
            public const int ptcad = 0x7f0a0012;
            public const int reg = 0x7f0a0013;
            public const int signin = 0x7f0a0014;
        }
        public partial class Menu
        {
            public const int nav_menu = 0x7f0b0000;
        }
        public partial class String
        {
            public const int app_name = 0x7f0c0000;
            public const int close_drawer = 0x7f0c0001;
            public const int open_drawer = 0x7f0c0002;
        }
    }
}
