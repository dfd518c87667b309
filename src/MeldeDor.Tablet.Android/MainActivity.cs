/*
 * Runs a touch-screen restaurant ordering client. Staff log in with a PIN, pick a dine-in table or
 * a to-go job, build orders from a protobuf menu file, and send the whole job back to a web
 * service on port 9098 as base64 protobuf. Handlers share state through AppDomain data slots keyed
 * by Current constants and by "choiceselected" and "modifierselected", so each handler depends on
 * slots set by earlier ones. Network calls for opening and saving jobs run on ThreadPool workers,
 * which report back through RunOnUiThread. SetActiveLayout shows one panel at a time and sets the
 * screen state; a server IP of "demo" makes most service calls be skipped.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Net;
using Android.OS;
using Android.Preferences;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Database.Sqlite;
using ProtoBuf;
using TeldaNor.MeldeDor.Library.Android;
using TeldaNor.MeldeDor.Library.Android.Objects;
using TeldaNor.MeldeDor.Tablet.MeldeDorServer;

namespace TeldaNor.MeldeDor.Tablet
{
	/// <summary>
	/// Locks the activity to portrait. The Label becomes the default window title, which logout and
	/// failed logins reset to TAG.
	/// </summary>
	[Activity (Label = "SmileTablet", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	
	public class MainActivity : Activity
	{
		/// <summary>
		/// Serves both as the Android log tag and as the base window title; a successful login
		/// appends the employee's screen name to it.
		/// </summary>
		string TAG = "SmileTablet";
		/// <summary>
		/// Read only in OnStart, and only when the server IP slot is empty.
		/// </summary>
		private ISharedPreferences preferences;
		
		/// <summary>
		/// Created lazily by goHome and disposed after each successful save, so the next order
		/// builds a fresh menu grid.
		/// </summary>
		MenuButtonAdapter menuadpt;
		/// <summary>
		/// Feeds the sliding drawer's order list for the current ticket. Its SelectedItems holds
		/// order ids as strings, and the four drawer action buttons are enabled exactly when that
		/// set is non-empty.
		/// </summary>
		DrawerAdapter draweradpt;
		
		/// <summary>
		/// These view fields are all resolved once in InitializeComponent; they stay null until
		/// OnCreate has inflated the layout and called it.
		/// </summary>
		GridView gvFoodSetLayout, gvMenu, gvTable, gvTogoList;
		LinearLayout loginLayout, togoLayout;
		RelativeLayout rlChoice, rlTable, rlMenuLayout;
		SlidingDrawer DrawerMain;
		ListView lvChoiceGroup, lvDrawerOrder;
		Gallery glTableFloor;
		ImageView lbGuestUp, lbGuestDown;
		Button btNewTogo, btSetFirstCourse, btHoldOrder, btDrawerToggle, btRepeat, btDelete;
		Button btLogin, btdigit1, btdigit2, btdigit3, btdigit4, btdigit5, btdigit6, btdigit7, btdigit8, btdigit9, btdigitc, btdigit0, btdigits;
		EditText inPin;
		/// <summary>
		/// choiceBtOK and choiceBtCancel are TextViews used as buttons. The OK background is turned
		/// to a highlight colour once every required choice is satisfied, and SetActiveLayout makes
		/// it transparent again whenever the choice panel is shown.
		/// </summary>
		TextView lbCategory, lbTableShow, lbTicketShow, lbTableShowTop, lbFoodName, lbFoodPrice, lbFinish, lbGuestNum, lbOrderType, lbModifier, lbModifierCmt,
			choiceBtOK, choiceBtCancel;
		TextView lbTotal, lbLastOrder, lbFloorName, lbPreTicket, lbTicketShowBottom, lbNextTicket;
		TextView lbFoodSet, lbPhoto, lbHome;
		
		/// <summary>
		/// Replaced by the open-table and open-to-go workers on a pool thread, then read and
		/// mutated on the UI thread by every order handler. It is also published in the JOB slot.
		/// </summary>
		Job CurrentJob;
		FoodMenu foodmenu;
		/// <summary>
		/// Shared by every background operation. Each worker dismisses it on success, on a false
		/// result and in each catch branch.
		/// </summary>
		ProgressDialog waitingdialog;
		HistoryDBHelper historydb;

		/// <summary>
		/// Stored boxed in the STATE slot. Free, Table and ToGo are browsing states, and 11/12 and
		/// 21/22 are the dine-in and to-go order-editing states. Handlers test for these four
		/// explicitly rather than by numeric range.
		/// </summary>
		private enum AppState { Free = 0, Table = 1, ToGo = 2, NewOrderDineIn = 11, EditOrderDineIn = 12, NewOrderToGo = 21, EditOrderToGo = 22  }

		/// <summary>
		/// Ordering matters here. The exception hooks are installed first, SetContentView must
		/// inflate the layout before InitializeComponent can look up views, and STATE must hold a
		/// value before any handler unboxes it with (AppState).
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			// The managed handler is detached again in OnDestroy. The Java default handler is
			// replaced with an ErrorReport bound to this activity.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
			Java.Lang.Thread.DefaultUncaughtExceptionHandler = new ErrorReport(this);
			
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.Main);
			// Casting a null slot to the AppState value type would throw NullReferenceException,
			// so every state-reading handler relies on this initial value.
			AppDomain.CurrentDomain.SetData (Current.STATE, AppState.Free);
			
			InitializeComponent();	
			
			// Opens on the PIN pad. Only the tags "tableLayout", "togoLayout" and "choiceLayout"
			// trigger extra work in SetActiveLayout.
			SetActiveLayout(loginLayout);
		}

		/// <summary>
		/// Loads process-wide data once and caches it in AppDomain slots, so later OnStart calls
		/// (for example, after returning from Setting or HistoryActivity) skip the file reads.
		/// </summary>
		protected override void OnStart ()
		{
			foodmenu = (FoodMenu) AppDomain.CurrentDomain.GetData(Current.MENU);
			
			// The menu is deserialized with protobuf from the app's private file "menu.obj". There
			// is no catch here, so a missing or unreadable file lets the exception escape OnStart.
			if (foodmenu == null) {
				Stream metafile = OpenFileInput ("menu.obj");
				foodmenu = Serializer.Deserialize<FoodMenu> (metafile);
				AppDomain.CurrentDomain.SetData (Current.MENU, foodmenu);
				metafile.Dispose();
			}
			
			string srvip = (string) AppDomain.CurrentDomain.GetData(Current.SERVERIP);
			
			
			// Falls back to the "serverip" shared preference, which defaults to an empty string.
			// The value "demo" switches the app to offline behaviour in every service call site
			// that tests for it.
			if (srvip == null || srvip.Length == 0) {
				
				preferences = PreferenceManager.GetDefaultSharedPreferences(this);
				AppDomain.CurrentDomain.SetData (Current.SERVERIP, preferences.GetString("serverip", string.Empty));	
			}
			
			// Unboxing an empty slot as int? gives no value, so the client file is read only once.
			// ReadByte returns 0–255 for the first byte, or -1 if the file is empty, and that int
			// is stored as the client slot.
			if (!((int?) AppDomain.CurrentDomain.GetData (Current.CLIENT)).HasValue) {
				Stream metafile = OpenFileInput ("client.obj");
				AppDomain.CurrentDomain.SetData (Current.CLIENT, metafile.ReadByte ());
				metafile.Dispose();
			}
			
			base.OnStart ();
		}
		
		/// <summary>
		/// Removing with a new delegate instance works because delegate equality compares target
		/// and method, so the handler added in OnCreate is detached.
		/// </summary>
		protected override void OnDestroy ()
		{
			AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
			base.OnDestroy ();
		}
		
		public void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
      	{
			try {
			} catch {
				
			}  
	    }
		
		/// <summary>
		/// Binds every view and wires its handler. All twelve digit-pad buttons share btdigit_Click
		/// and are told apart by their Tag, and the table and ticket labels share
		/// lbTableShow_Click. The four drawer action buttons start disabled until a drawer row is
		/// selected.
		/// </summary>
		private void InitializeComponent() {
			
			historydb = new HistoryDBHelper(this);
			
			gvFoodSetLayout = FindViewById<GridView> (Resource.Id.foodsetLayout);
			gvFoodSetLayout.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(gvFoodSetLayout_ItemClick);
			
			gvTogoList = FindViewById<GridView> (Resource.Id.togoList);
			gvTogoList.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(gvTogoList_ItemClick);
			
			loginLayout = FindViewById<LinearLayout> (Resource.Id.loginBox);
			
			rlChoice = FindViewById<RelativeLayout> (Resource.Id.choiceLayout);
			rlTable = FindViewById<RelativeLayout> (Resource.Id.tableLayout);
			togoLayout = FindViewById<LinearLayout> (Resource.Id.togoLayout);
			
			lvChoiceGroup = FindViewById<ListView> (Resource.Id.lbChoiceGroup);
			lvChoiceGroup.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(lvChoiceGroup_ItemClick);
				
			lvDrawerOrder = FindViewById<ListView> (Resource.Id.lbDrawerOrder);
			lvDrawerOrder.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(lvDrawerOrder_ItemClick);
			lvDrawerOrder.ItemLongClick += new EventHandler<AdapterView.ItemLongClickEventArgs>(lvDrawerOrder_ItemLongClick);
			
			lbCategory = FindViewById<TextView> (Resource.Id.lbCategory);
			
			
			lbTableShow = FindViewById<TextView> (Resource.Id.lbTableShow);
			lbTableShow.Click += new EventHandler(lbTableShow_Click);;
			
			lbTicketShow = FindViewById<TextView> (Resource.Id.lbTicketShow);
			lbTicketShow.Click += new EventHandler(lbTableShow_Click);;
			
			lbTableShowTop = FindViewById<TextView> (Resource.Id.lbTableShowTop);
			
			lbFoodName = FindViewById<TextView> (Resource.Id.lbFoodName);
			lbFoodPrice = FindViewById<TextView> (Resource.Id.lbFoodPrice);
			
			lbFinish = FindViewById<TextView> (Resource.Id.lbFinish);
			lbFinish.Click += new EventHandler(btFinish_Click);
			
			lbGuestUp = FindViewById<ImageView> (Resource.Id.lbGuestUp);
			lbGuestUp.Click += new EventHandler(lbGuestUp_Click);
			
			lbGuestNum = FindViewById<TextView> (Resource.Id.lbGuestNum);
			
			lbGuestDown = FindViewById<ImageView> (Resource.Id.lbGuestDown);
			lbGuestDown.Click += new EventHandler(lbGuestDown_Click);
			
			lbHome = FindViewById<TextView> (Resource.Id.lbHome);
			lbHome.Click += new EventHandler(lbHome_Click);
			
			lbFoodSet = FindViewById<TextView> (Resource.Id.lbFoodSet);
			lbFoodSet.Click += new EventHandler(lbFoodSet_Click);
			
			lbPhoto = FindViewById<TextView> (Resource.Id.lbPhoto);
			lbPhoto.Click += new EventHandler(lbPhoto_Click);
			
			inPin = FindViewById<EditText> (Resource.Id.inPin);
			
			btLogin = FindViewById<Button> (Resource.Id.btLogin);
			btLogin.Click += new EventHandler(btLogin_Click);
			
			btdigit1 = FindViewById<Button> (Resource.Id.btdigit1);
			btdigit1.Click += new EventHandler(btdigit_Click);
			
			btdigit2 = FindViewById<Button> (Resource.Id.btdigit2);
			btdigit2.Click += new EventHandler(btdigit_Click);
			
			btdigit3 = FindViewById<Button> (Resource.Id.btdigit3);
			btdigit3.Click += new EventHandler(btdigit_Click);
			
			btdigit4 = FindViewById<Button> (Resource.Id.btdigit4);
			btdigit4.Click += new EventHandler(btdigit_Click);
			
			btdigit5 = FindViewById<Button> (Resource.Id.btdigit5);
			btdigit5.Click += new EventHandler(btdigit_Click);
			
			btdigit6 = FindViewById<Button> (Resource.Id.btdigit6);
			btdigit6.Click += new EventHandler(btdigit_Click);
			
			btdigit7 = FindViewById<Button> (Resource.Id.btdigit7);
			btdigit7.Click += new EventHandler(btdigit_Click);
			
			btdigit8 = FindViewById<Button> (Resource.Id.btdigit8);
			btdigit8.Click += new EventHandler(btdigit_Click);
			
			btdigit9 = FindViewById<Button> (Resource.Id.btdigit9);
			btdigit9.Click += new EventHandler(btdigit_Click);
			
			btdigitc = FindViewById<Button> (Resource.Id.btdigitc);
			btdigitc.Click += new EventHandler(btdigit_Click);
			
			btdigit0 = FindViewById<Button> (Resource.Id.btdigit0);
			btdigit0.Click += new EventHandler(btdigit_Click);
			
			btdigits = FindViewById<Button> (Resource.Id.btdigits);
			
			gvMenu = FindViewById<GridView> (Resource.Id.menuLayout);
			gvMenu.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(gvMenuLayout_ItemClick);
			
			rlMenuLayout = FindViewById<RelativeLayout> (Resource.Id.menuMainLayout);
			
			lbOrderType = FindViewById<TextView>(Resource.Id.lbOrderType);
			lbOrderType.Click += new EventHandler(lbOrderType_Click);
			
			lbModifier = FindViewById<TextView>(Resource.Id.lbModifier);
			lbModifier.Click += new EventHandler(lbModifier_Click);
			
			lbModifierCmt = FindViewById<TextView>(Resource.Id.lbModifierCmt);
			
			choiceBtOK = FindViewById<TextView>(Resource.Id.btChoiceOK);
			choiceBtOK.Click +=  new EventHandler(choiceBtOK_Click);
			
			choiceBtCancel = FindViewById<TextView>(Resource.Id.btChoiceCancel);
			choiceBtCancel.Click +=  new EventHandler(choiceBtCancel_Click);
			
			DrawerMain = FindViewById<SlidingDrawer> (Resource.Id.drawerMain);
			
			lbTotal = FindViewById<TextView>(Resource.Id.lbTotal);
			lbLastOrder = FindViewById<TextView>(Resource.Id.lbLastOrder);
			
			lbPreTicket = FindViewById<TextView>(Resource.Id.lbPreTicket);
			lbPreTicket.Click += new EventHandler(lbPreTicket_Click);
			
			lbTicketShowBottom = FindViewById<TextView>(Resource.Id.lbTicketShowBottom);
			
			lbNextTicket = FindViewById<TextView>(Resource.Id.lbNextTicket);
			lbNextTicket.Click += new EventHandler(lbNextTicket_Click);
			
			btSetFirstCourse = FindViewById<Button> (Resource.Id.btSetFirstCourse);
			btSetFirstCourse.Click += new EventHandler(btSetFirstCourse_Click);
			btSetFirstCourse.Enabled = false;
			
			btHoldOrder = FindViewById<Button> (Resource.Id.btHoldOrder);
			btHoldOrder.Click += new EventHandler(btHoldOrder_Click);
			btHoldOrder.Enabled = false;
			
			btDrawerToggle = FindViewById<Button> (Resource.Id.btDrawerToggle);
			btDrawerToggle.Click += new EventHandler(btDrawerToggle_Click);

			btRepeat = FindViewById<Button> (Resource.Id.btRepeat);
			btRepeat.Click += new EventHandler(btRepeat_Click);
			btRepeat.Enabled = false;

			btDelete = FindViewById<Button> (Resource.Id.btDelete);
			btDelete.Click += new EventHandler(btDelete_Click);
			btDelete.Enabled = false;

			glTableFloor = FindViewById<Gallery> (Resource.Id.glTopLevel);
			glTableFloor.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(glTableFloor_ItemSelected);
			
			gvTable = FindViewById<GridView> (Resource.Id.tableArea);
			gvTable.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(gvTable_ItemClick);
			
			lbFloorName = FindViewById<TextView>(Resource.Id.lbFloorName);
			
			btNewTogo = FindViewById<Button> (Resource.Id.btNewTogo);
			btNewTogo.Click += new EventHandler(btNewTogo_Click);
			
			draweradpt	= new DrawerAdapter(this);
			draweradpt.lb = lbLastOrder;
		}
		

		/// <summary>
		/// Item ids 1–4 are the keys matched in OnOptionsItemSelected.
		/// </summary>
		public override bool OnCreateOptionsMenu(IMenu menu) {
			menu.Add (0, 1, 1, "Log Out");
			menu.Add (0, 2, 2, "History");
			menu.Add (0, 3, 3, "Setting");
			menu.Add (0, 4, 4, "Exit");
			return true;
		}

		/// <summary>
		/// Log Out clears the employee slot and all order UI before returning to the PIN pad.
		/// History and Setting open separate activities, and Exit finishes this activity after a
		/// forced collection.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item) {
			switch (item.ItemId) {
				case 1:
					AppDomain.CurrentDomain.SetData(Current.EMPLOYEE, null);
					ClearData(string.Empty);
					this.Title = TAG;
					SetActiveLayout(loginLayout);
					return true;
				case 2:
					this.StartActivity(typeof(HistoryActivity));
					return true;
				case 3:
					this.StartActivity(typeof(Setting));
					return true;
				case 4:
					GC.Collect();
					this.Finish();
					return true;
				
				default:
					return base.OnOptionsItemSelected(item);
			}
		}
		
		/// <summary>
		/// Handles back in priority order. An open drawer is closed first. In an order state, the
		/// food-set grid falls back to the menu, and a visible menu goes to the category home. In
		/// Table or ToGo, back switches between the two lists. The base handler is never called, so
		/// back never closes the activity.
		/// </summary>
		public override void OnBackPressed() {	
			
			if (DrawerMain.IsOpened) {
				DrawerMain.Close();
				return;
			}
			
			switch ((AppState) AppDomain.CurrentDomain.GetData(Current.STATE))
			{
				case AppState.EditOrderDineIn: case AppState.NewOrderDineIn: case AppState.EditOrderToGo: case AppState.NewOrderToGo:
					
					// From the food-set grid, SetActiveLayout makes the menu visible. The next
					// test then also succeeds, so one back press lands on the menu home with a
					// rebuilt breadcrumb.
					if (gvFoodSetLayout.Visibility == ViewStates.Visible) {
						this.SetActiveLayout(rlMenuLayout);
					}
				
					if (rlMenuLayout.Visibility == ViewStates.Visible) {
						this.goHome();
						return;
					}
					break;
				
				case AppState.Table: case AppState.ToGo:
					btFinish_Click(null, null);
					break;
			}
		}
		
		/// <summary>
		/// The grid item id becomes the active FOODSET key; goHome then rebuilds the breadcrumb and
		/// menu for that set.
		/// </summary>
		void gvFoodSetLayout_ItemClick(object sender, AdapterView.ItemClickEventArgs args) {
			AppDomain.CurrentDomain.SetData(Current.FOODSET, System.Convert.ToInt32(args.Id));
			this.goHome();
		}
		
		/// <summary>
		/// Each menu cell's Tag is an int array. When element 0 is 0, the cell is a category and
		/// element 1 is its key in the active food set; otherwise the cell's item id is a food key
		/// in FoodList.
		/// </summary>
		void gvMenuLayout_ItemClick(object sender, AdapterView.ItemClickEventArgs args) {
			int[] arrLevel = (int[]) args.View.Tag;
			if (arrLevel[0] == 0) {
				string foodcat = foodmenu.FoodSetList[(int) AppDomain.CurrentDomain.GetData(Current.FOODSET)].FoodCatList[arrLevel[1]].FoodCatName;
				
				// goHome leaves text like "Dinner :: ", so drilling into "Soup" yields "Dinner ::
				// > Soup", and deeper categories keep appending " > name".
				if (lbCategory.Text.Length > 0) {
					lbCategory.Text += " > " + foodcat;
				} else {
					lbCategory.Text = foodcat;
				}
				
				this.menuadpt.SetItems(arrLevel[1]);
			} else {
				// FOOD must be stored before showChoiceOption, which reads it indirectly through
				// choiceBtOK_Click when the food needs no options.
				rlMenuLayout.Visibility = ViewStates.Invisible;
				
				lbFoodName.Text = foodmenu.FoodList[(int) args.Id].FoodName;
				// The "$0.00" format pads to two decimals, so a price of 4.5 shows as "$4.50".
				lbFoodPrice.Text = foodmenu.FoodList[(int) args.Id].FoodPrice.ToString ("$0.00");
				AppDomain.CurrentDomain.SetData (Current.FOOD, System.Convert.ToInt32 (args.Id));

				this.showChoiceOption(System.Convert.ToInt32(args.Id), string.Empty);
			}
		}
		
		/// <summary>
		/// The gallery item's Tag holds the floor name, and its id is stored as FLOOR.
		/// bgWorker_OpenTable later uses FLOOR to look up the table name, and the new TableAdapter
		/// draws from the TABLESTATUS map loaded by SetActiveLayout.
		/// </summary>
		void glTableFloor_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs args) {
			lbFloorName.Text = (string) args.View.Tag;
			AppDomain.CurrentDomain.SetData (Current.FLOOR, System.Convert.ToInt32 (args.Id));
			
			TableAdapter tbdapt = new TableAdapter (this);
			tbdapt.TableStatus = (Dictionary<int, Floor>) AppDomain.CurrentDomain.GetData (Current.TABLESTATUS);
				
			gvTable.Adapter = tbdapt;
		}
		
		/// <summary>
		/// The item id (a long) is boxed and passed to the worker, which converts it to the int
		/// table id. The progress dialog blocks input until the worker dismisses it.
		/// </summary>
		void gvTable_ItemClick(object sender, AdapterView.ItemClickEventArgs args) {
			waitingdialog = ProgressDialog.Show(this, "Loading", "Please wait", true);
			ThreadPool.QueueUserWorkItem(new WaitCallback(bgWorker_OpenTable), args.Id);
		}
		
		/// <summary>
		/// Passing null args makes the list handler send an empty name, which asks the service for
		/// a brand-new to-go job.
		/// </summary>
		void btNewTogo_Click (object sender, EventArgs args) {
			gvTogoList_ItemClick (sender, null);
		}
		
		/// <summary>
		/// The to-go item id is sent as a string, and an empty string means a new job.
		/// bgWorker_OpenTogo receives it as its state object.
		/// </summary>
		void gvTogoList_ItemClick(object sender, AdapterView.ItemClickEventArgs args) {
			waitingdialog = ProgressDialog.Show(this, "Loading", "Please wait", true);
			string tableidstr = string.Empty;
			if (args != null) {
				tableidstr = args.Id.ToString();
			}
			ThreadPool.QueueUserWorkItem(new WaitCallback(bgWorker_OpenTogo), tableidstr);
		}
		
		/// <summary>
		/// Edits one option group at a time. The list holds just the clicked option id, so after OK
		/// the dismiss handler empties the list and writes the selections back to the adapter.
		/// CHOICEOPTION is set first because the dismiss handler removes that id from the list.
		/// </summary>
		void lvChoiceGroup_ItemClick(object sender, AdapterView.ItemClickEventArgs args) {
			ArrayList arry = new ArrayList ();
			arry.Add (System.Convert.ToInt32 (args.Id));
			if (arry.Count > 0) {
				AppDomain.CurrentDomain.SetData (Current.CHOICEOPTION, System.Convert.ToInt32 (arry [0]));
				
				ChoiceDialog choice = new ChoiceDialog (this, Android.Resource.Style.ThemeDialog);
				choice.ChoiceOptionList = arry;
				choice.DismissEvent +=new EventHandler(choiceDialog_DismissEvent);
				choice.ChoiceSelected = ((ChoiceOptionAdapter) lvChoiceGroup.Adapter).ChoiceSelected;
				choice.SetSelectedData(System.Convert.ToInt32(arry[0]));
				
				choice.SetTitle(foodmenu.FoodList[(int) AppDomain.CurrentDomain.GetData(Current.FOOD)].FoodChoiceOptionList[System.Convert.ToInt32(arry[0])].ChoiceOptionName);
				choice.SetDescription(foodmenu.FoodList[(int) AppDomain.CurrentDomain.GetData(Current.FOOD)].FoodChoiceOptionList[System.Convert.ToInt32(arry[0])].ChoiceRequire,
					foodmenu.FoodList[(int) AppDomain.CurrentDomain.GetData(Current.FOOD)].FoodChoiceOptionList[System.Convert.ToInt32(arry[0])].ChoiceMulti);

				choice.Show ();
			} else {
				
			}
		}
		
		/// <summary>
		/// Toggles the clicked order id in the selection set and redraws. Example: tapping rows 3
		/// and 5 enables the buttons, and tapping both again disables them.
		/// </summary>
		void lvDrawerOrder_ItemClick(object sender, AdapterView.ItemClickEventArgs args) {
			if (draweradpt.SelectedItems.Contains(args.Id.ToString ())) {
				draweradpt.SelectedItems.Remove(args.Id.ToString ());
			} else {
				draweradpt.SelectedItems.Add(args.Id.ToString ());
			}
			
			if (draweradpt.SelectedItems.Count > 0) {
				btSetFirstCourse.Enabled = true;
				btHoldOrder.Enabled = true;
				btRepeat.Enabled = true;
				btDelete.Enabled = true;
			} else {
				btSetFirstCourse.Enabled = false;
				btHoldOrder.Enabled = false;
				btRepeat.Enabled = false;
				btDelete.Enabled = false;
			}
			
			draweradpt.NotifyDataSetChanged ();
		}
		
		/// <summary>
		/// Only orders still InMemory (added in this session and not yet saved) can be reopened.
		/// Setting ORDER makes choiceBtOK_Click update this order instead of inserting a new one.
		/// </summary>
		void lvDrawerOrder_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs args) {
			Order orderitem = CurrentJob.TicketList[(string) AppDomain.CurrentDomain.GetData(Current.TICKET)].OrderList[args.Id.ToString ()];
			if (orderitem.InMemory) {
				rlMenuLayout.Visibility = ViewStates.Invisible;
				
				lbFoodName.Text = orderitem.FoodName;
				// Unlike the menu path, the price is shown with the default ToString, not the
				// "$0.00" format.
				lbFoodPrice.Text = orderitem.FoodPrice.ToString ();
				AppDomain.CurrentDomain.SetData (Current.FOOD, orderitem.FoodID);
				AppDomain.CurrentDomain.SetData (Current.ORDER, args.Id.ToString ());

				this.showChoiceOption(orderitem.FoodID, args.Id.ToString ());
				DrawerMain.Close ();
			}
		}
		
		/// <summary>
		/// Runs on a pool thread. It serializes the whole job with protobuf, sends it
		/// base64-encoded, and treats the boolean reply as success. In demo mode the send is
		/// skipped and success is assumed. All UI work is marshalled back with RunOnUiThread.
		/// </summary>
		private void bgWorker_SaveOrder(Object obj) {
			try 
			{
				MemoryStream metafile = new MemoryStream ();;
				Serializer.Serialize (metafile, CurrentJob);
	
				bool Status = false;
				
				if ((string) AppDomain.CurrentDomain.GetData(Current.SERVERIP) != "demo") {
					CoreTabletService savejob = new CoreTabletService();
					savejob.Url = string.Format ("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData (Current.SERVERIP));
					Status = savejob.SaveOrder (Convert.ToBase64String (metafile.ToArray()));
					savejob.Dispose ();
				} else {
					Status = true;
				}
				
				metafile.Dispose();
				// A false reply keeps the job, state and screen as they are, so the user can retry
				// Finish.
				if (Status)
				{
					this.RunOnUiThread(() =>
					{
						if (menuadpt != null) {
							menuadpt.Dispose();
							menuadpt = null;
						}
						
						// Collects generation 0 right after the menu adapter is released.
						GC.Collect(0);
						
						draweradpt.SetData(null);
						draweradpt.NotifyDataSetChanged();
						lbLastOrder.Text = string.Empty;

						lbCategory.Text = string.Empty;
						lbGuestNum.Text = string.Empty;
						lbTableShowTop.Text = "DineIn";
						lbTableShow.Text = string.Empty;
						lbTotal.Text = string.Empty;
						lbTicketShowBottom.Text = "1 / 1";
						
						// Free is set here, but SetActiveLayout with the table panel then sets
						// STATE to Table and reloads table status from the server.
						AppDomain.CurrentDomain.SetData (Current.STATE, AppState.Free);
						waitingdialog.Dismiss();
						this.SetActiveLayout(rlTable);
					});
				}
				else
				{
					this.RunOnUiThread(() =>
					{
						waitingdialog.Dismiss();
						AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
				        errmsg.SetMessage("Could not save order. Table is in use.");
				        errmsg.SetNeutralButton("OK", (s, e) => { return; });
				        errmsg.Show();
					});
				}
			} 
			catch (System.Net.WebException exweb)
			{
				this.RunOnUiThread(() => {
					waitingdialog.Dismiss();
					Log.Verbose(TAG, exweb.Message);
					AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
			        errmsg.SetMessage("Connection Error: Check WiFi\n" + exweb.Message);
			        errmsg.SetNeutralButton("OK", (s, e) => { return; });
			        errmsg.Show();
				});
			} catch (Exception ex) {
				
				this.RunOnUiThread(() => {
					waitingdialog.Dismiss();
					Log.Verbose(TAG, ex.Message);
					AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
			        errmsg.SetMessage("Could not save order. Error:\n" + ex.Message);
			        errmsg.SetNeutralButton("OK", (s, e) => { return; });
			        errmsg.Show();
				});
			}
		}
		
		/// <summary>
		/// Same protocol as bgWorker_SaveOrder, but success returns to the to-go list.
		/// SetActiveLayout leaves STATE as ToGo when that panel's tag is "togoLayout".
		/// </summary>
		private void bgWorker_SaveTogo(Object obj) {
			try 
			{
				MemoryStream metafile = new MemoryStream ();;
				Serializer.Serialize (metafile, this.CurrentJob);
	
				bool Status = false; 

				
				if ((string) AppDomain.CurrentDomain.GetData(Current.SERVERIP) != "demo") {
					CoreTabletService savejob = new CoreTabletService();
					savejob.Url = string.Format ("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData (Current.SERVERIP));
					Status = savejob.SaveOrder (Convert.ToBase64String (metafile.ToArray()));
					savejob.Dispose ();
				} else {
					Status = true;
				}
				
				metafile.Dispose();
				if (Status)
				{
					this.RunOnUiThread(() =>
					{
						if (menuadpt != null) {
							menuadpt.Dispose();
							menuadpt = null;
						}
						
						GC.Collect(0);
						
						draweradpt.SetData(null);
						draweradpt.NotifyDataSetChanged();
						lbLastOrder.Text = string.Empty;
						
						this.lbCategory.Text = string.Empty;
						this.lbGuestNum.Text = string.Empty;
						this.lbTableShowTop.Text = "DineIn";
						this.lbTableShow.Text = string.Empty;
						this.lbTotal.Text = string.Empty;
						this.lbTicketShowBottom.Text = "1 / 1";
						
						AppDomain.CurrentDomain.SetData (Current.STATE, AppState.Free);
						this.waitingdialog.Dismiss();
						this.SetActiveLayout(this.togoLayout);
					});
				}
				else
				{
					this.RunOnUiThread(() =>
					{
						waitingdialog.Dismiss();
						AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
				        errmsg.SetMessage("Could not save order.");
				        errmsg.SetNeutralButton("OK", (s, e) => { return; });
				        errmsg.Show();
					});
				}
			} 
			catch (System.Net.WebException exweb)
			{
				this.RunOnUiThread(() => {
					waitingdialog.Dismiss();
					Log.Verbose(TAG, exweb.Message);
					AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
			        errmsg.SetMessage("Connection Error: Check WiFi\n" + exweb.Message);
			        errmsg.SetNeutralButton("OK", (s, e) => { return; });
			        errmsg.Show();
				});
			} catch (Exception ex) {
				
				this.RunOnUiThread(() => {
					waitingdialog.Dismiss();
					AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
			        errmsg.SetMessage("Could not save order. Error:\n" + ex.Message);
			        errmsg.SetNeutralButton("OK", (s, e) => { return; });
			        errmsg.Show();
			        Log.Verbose(TAG, ex.Message);
				});
			}
		}

		/// <summary>
		/// Asks the service for the table's job as protobuf bytes. A ClientID of 0 marks an
		/// unclaimed job, which starts a new order; otherwise the saved job is loaded for editing.
		/// Demo mode fabricates an empty job with ClientID 0.
		/// </summary>
		private void bgWorker_OpenTable (Object obj) {
			try {
				int tableid = Convert.ToInt32 (obj);
				
				
				if ((string) AppDomain.CurrentDomain.GetData(Current.SERVERIP) != "demo") {
					CoreTabletService opentable = new CoreTabletService ();
					opentable.Url = string.Format ("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData (Current.SERVERIP));
					byte[] jbarr = opentable.GetTableJob (tableid);
					opentable.Dispose ();
					
					MemoryStream metafile = new MemoryStream (jbarr);
					CurrentJob = Serializer.Deserialize<Job> (metafile);
					metafile.Dispose();	
				} else {
					CurrentJob = new Job();
					CurrentJob.ClientID = 0;
					CurrentJob.JobID = string.Empty;	
				}
				
				this.RunOnUiThread (() => {
					waitingdialog.Dismiss ();
					lbGuestNum.Text = "1";
					
					if (CurrentJob.ClientID == 0) {
						CurrentJob.TableID = tableid;
						// The name is built from the floor chosen in the gallery. For example,
						// TableName "12" on the current floor becomes "Table 12".
						CurrentJob.TableName = "Table " + foodmenu.FloorList[((int) AppDomain.CurrentDomain.GetData (Current.FLOOR))].TableList[CurrentJob.TableID].TableName;
						lbTableShow.Text = CurrentJob.TableName;

						// STATE is still Table at this point, so btNewOrder_Click picks DineIn and
						// sets PartySize to 2. The size dialog below is then preset with
						// SetSize(2, true).
						btNewOrder_Click(null, null);
						
						TableSizeDialog tablesizedialog = new TableSizeDialog(this);
						tablesizedialog.SetTitle("Table Size");
						
						if (CurrentJob.PartySize > 0) {
							tablesizedialog.SetSize(CurrentJob.PartySize, true);
						}
						
						tablesizedialog.DismissEvent +=new EventHandler(TableSizeDialogDismiss);
						
						tablesizedialog.Show();
						
					} else {
						// For an existing job, the food set is fetched, the ticket index is built,
						// and the first ticket is bound before the drawer is attached.
						GetFoodSetID ();
						LoadTicket();

						draweradpt.SetData (this.CurrentJob);
						lvDrawerOrder.Adapter = draweradpt;
						lbTableShow.Text = CurrentJob.TableName;
						
						lbFinish.Text = "Cancel";
						AppDomain.CurrentDomain.SetData (Current.JOB, CurrentJob);
						AppDomain.CurrentDomain.SetData (Current.STATE, AppState.EditOrderDineIn);
						
						this.SetActiveLayout (this.rlMenuLayout);
						
						goHome ();
					}
				});
			} catch (System.Net.WebException) {
				this.RunOnUiThread (() => {
					waitingdialog.Dismiss ();
					AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
			        errmsg.SetMessage("Connection Error: Check Wifi");
			        errmsg.SetNeutralButton("OK", (s, e) => { return; });
			        errmsg.Show();
				});
			} catch {
				this.RunOnUiThread (() => {
					waitingdialog.Dismiss ();
					AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
			        errmsg.SetMessage("Table is in use.");
			        errmsg.SetNeutralButton("OK", (s, e) => { return; });
			        errmsg.Show();
				});
			}

		}
		
		/// <summary>
		/// Mirrors bgWorker_OpenTable for to-go jobs. An empty name requests a new job from the
		/// service, and any other string is sent as is.
		/// </summary>
		private void bgWorker_OpenTogo (Object obj) {
			try {
				string togotablename = (string) obj;
				
				
				if ((string) AppDomain.CurrentDomain.GetData(Current.SERVERIP) != "demo") {
					CoreTabletService opentable = new CoreTabletService ();
					opentable.Url = string.Format ("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData (Current.SERVERIP));
					byte[] jbarr;
					if (togotablename.Length == 0) {
						jbarr = opentable.GetToGoJob (string.Empty);
					} else {
						jbarr = opentable.GetToGoJob (togotablename);	
					}
					opentable.Dispose ();
	
					MemoryStream metafile = new MemoryStream (jbarr);
					CurrentJob = Serializer.Deserialize<Job> (metafile);
					metafile.Dispose();	
				} else {
					CurrentJob = new Job();
					CurrentJob.ClientID = 0;
					CurrentJob.JobID = string.Empty;
					CurrentJob.TableName = string.Empty;
				}
				
				this.RunOnUiThread (() => {
					waitingdialog.Dismiss ();
					lbGuestNum.Text = "1";
					
					// STATE is ToGo here, so btNewOrder_Click sets order type TogoWaiting and
					// guest type "CR". The name dialog is prefilled only when the service returned
					// a name.
					if (CurrentJob.ClientID == 0) {
						btNewOrder_Click(null, null);
						
						ToGoNameDialog togonamedialog = new ToGoNameDialog(this);
						togonamedialog.SetTitle("Guest Name");
						
						if (CurrentJob.TableName != null && CurrentJob.TableName.Length > 0) {
							togonamedialog.SetName(CurrentJob.TableName);
						}
						
						togonamedialog.DismissEvent +=new EventHandler(ToGoNameDialogDismiss);
						
						togonamedialog.Show();
					} else {
						GetFoodSetID ();
						LoadTicket ();

						draweradpt.SetData (this.CurrentJob);
						lvDrawerOrder.Adapter = draweradpt;
						lbTableShowTop.Text = "ToGo";
						
						lbTableShow.Text = CurrentJob.TableName;
						lbFinish.Text = "Cancel";
						AppDomain.CurrentDomain.SetData (Current.JOB, CurrentJob);
						AppDomain.CurrentDomain.SetData (Current.STATE, AppState.EditOrderToGo);
						
						this.SetActiveLayout (this.rlMenuLayout);
						
						goHome ();
					}
				});
			} catch (System.Net.WebException) {
				this.RunOnUiThread (() => {
					waitingdialog.Dismiss ();
					AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
			        errmsg.SetMessage("Connection Error: Check WiFi");
			        errmsg.SetNeutralButton("OK", (s, e) => { return; });
			        errmsg.Show();
				});
			} catch (Exception ex) {
				this.RunOnUiThread (() => {
					waitingdialog.Dismiss ();
					AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
			        errmsg.SetMessage("ToGo job is in use. " + ex.Message);
			        errmsg.SetNeutralButton("OK", (s, e) => { return; });
			        errmsg.Show();
				});
			}

		}

		/// <summary>
		/// Does nothing while the choice panel is open. In order states, a job with pending changes
		/// is sent in the background; otherwise the job is discarded and the matching list is
		/// shown. In Table and ToGo, the label toggles between the two lists, matching its text
		/// "&gt;ToGo" or "&lt;Table".
		/// </summary>
		void btFinish_Click(object sender, EventArgs e) {
			if (rlChoice.Visibility == ViewStates.Visible) {
				return;
			}
			
			switch ((AppState) AppDomain.CurrentDomain.GetData(Current.STATE)) 
			{ 					
				case AppState.NewOrderDineIn: case AppState.EditOrderDineIn:
					if (this.CheckHaveOrder()) {
						waitingdialog = ProgressDialog.Show(this, "Sending Order", "Please wait", true);
						ThreadPool.QueueUserWorkItem(new WaitCallback(bgWorker_SaveOrder));
					} else {
						// ClearData sets Free, and SetActiveLayout then moves STATE to Table.
						this.ClearData(string.Empty);
						this.SetActiveLayout(rlTable);
					}
					
					this.btSetFirstCourse.Enabled = false;
					this.btHoldOrder.Enabled = false;
					this.btRepeat.Enabled = false;
					this.btDelete.Enabled = false;
					break;
					
				case AppState.NewOrderToGo: case AppState.EditOrderToGo:
					if (this.CheckHaveOrder()) {
						waitingdialog = ProgressDialog.Show(this, "Sending Order", "Please wait", true);
						ThreadPool.QueueUserWorkItem(new WaitCallback(bgWorker_SaveTogo));
					} else {
						this.ClearData(string.Empty);
						this.SetActiveLayout(this.togoLayout);
					}
					
					
					this.btSetFirstCourse.Enabled = false;
					this.btHoldOrder.Enabled = false;
					this.btRepeat.Enabled = false;
					this.btDelete.Enabled = false;
					break;
					
				case AppState.Table:
					this.SetActiveLayout(this.togoLayout);
					break;
				
				case AppState.ToGo:
					this.SetActiveLayout(this.rlTable);
					break;
				
				default:
					AppDomain.CurrentDomain.SetData (Current.STATE, AppState.Free);
					lbFinish.Text = "Hi!";
					SetActiveLayout(loginLayout);
					break;
			}
		}
		
		/// <summary>
		/// Decides whether a job needs sending by checking every order in every ticket. It returns
		/// true at the first order that is InMemory, is marked "CLEAR", or still has kitchen status
		/// "W". A job with no tickets or no orders returns false.
		/// </summary>
		bool CheckHaveOrder () {
			foreach (Ticket ticketitem in CurrentJob.TicketList.Values) {
				foreach (Order orderitem in ticketitem.OrderList.Values) {
					if (orderitem.InMemory) {
						return true;
					}
					
					// Only the first "CLEAR" order reached is restamped, with the sortable "s"
					// timestamp pattern yyyy-MM-ddTHH:mm:ss. The method returns immediately after
					// it.
					if (orderitem.HoldPrintTime == "CLEAR") {
						orderitem.HoldPrintTime = DateTime.Now.ToString ("s");
						return true;
					}
					
					if (orderitem.KitchenPrintStatus == "W") {
						return true;
					}
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// PartySize changes only when the dialog runs in select-only mode and was confirmed;
		/// lbTableShow_Click sets that mode. The dialog is disposed either way.
		/// </summary>
		void TableSizeDialogDismiss(object sender, EventArgs args) {
			TableSizeDialog tablesizedialog = (TableSizeDialog) sender; 
			
			if (tablesizedialog.SelectOnly && tablesizedialog.DialogResult) {
				CurrentJob.PartySize = tablesizedialog.Size;
			}
			
			tablesizedialog.Dispose();
		}
		
		/// <summary>
		/// A null name becomes an empty string so the length test is safe, and an empty name is
		/// shown as "Guest#".
		/// </summary>
		void ToGoNameDialogDismiss(object sender, EventArgs args) {
			ToGoNameDialog togonamedialog = (ToGoNameDialog) sender; 
			
			if (togonamedialog.SelectOnly) {
				if (togonamedialog.TableName == null) {
					CurrentJob.TableName = string.Empty;
				} else {
					CurrentJob.TableName = togonamedialog.TableName;
				}

				if (CurrentJob.TableName.Length == 0) {
					lbTableShow.Text = "Guest#";
				} else {
					lbTableShow.Text = CurrentJob.TableName;
				}
			}
			
			togonamedialog.Dispose();
		}
		
		/// <summary>
		/// Reopens the job's header dialog in any order state. Dine-in gets the size dialog,
		/// flagged as a new table only in NewOrderDineIn. To-go gets the name dialog, prefilled
		/// only for TogoWaiting jobs with a name.
		/// </summary>
		void lbTableShow_Click(object sender, EventArgs e) {
			
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			if (currentstate == AppState.NewOrderDineIn || currentstate == AppState.NewOrderToGo || currentstate == AppState.EditOrderDineIn || currentstate == AppState.EditOrderToGo) {
				
				if (currentstate == AppState.NewOrderDineIn || currentstate == AppState.EditOrderDineIn) {
					TableSizeDialog tablesizedialog = new TableSizeDialog(this);
					tablesizedialog.SetTitle("Table & Size");
					
					if (CurrentJob.PartySize > 0) {
						bool newtable = false;
						
						if (currentstate == AppState.NewOrderDineIn) {
							newtable = true;
						}
						
						tablesizedialog.SetSize(CurrentJob.PartySize, newtable);
					}
					
					tablesizedialog.SelectOnly = true;
					tablesizedialog.DismissEvent +=new EventHandler(TableSizeDialogDismiss);
					
					tablesizedialog.Show();
				} else {
					ToGoNameDialog togonamedialog = new ToGoNameDialog(this);
					togonamedialog.SetTitle("Guest Name");
					
					if (CurrentJob.OrderTypeID == (int) Order.OrderTypeValue.TogoWaiting && CurrentJob.TableName.Length > 0) {
						togonamedialog.SetName(CurrentJob.TableName);
					}
					
					togonamedialog.SelectOnly = true;
					togonamedialog.DismissEvent +=new EventHandler(ToGoNameDialogDismiss);
					
					togonamedialog.Show();
				}
			}
		}
		
		/// <summary>
		/// Raises the guest number used for new orders, capped at 99: "99" becomes 100 and is
		/// clamped back to 99. ClearData empties the label, which Convert.ToInt32 could not parse,
		/// but it also sets Free, which fails the state check.
		/// </summary>
		void lbGuestUp_Click(object sender, EventArgs e) {
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			if (currentstate == AppState.NewOrderDineIn || currentstate == AppState.NewOrderToGo || currentstate == AppState.EditOrderDineIn || currentstate == AppState.EditOrderToGo) {
				int guestnum = Convert.ToInt32 (lbGuestNum.Text) + 1;
				if (guestnum > 99) {
					guestnum = 99;
				}
				
				lbGuestNum.Text = guestnum.ToString ();
			}
		}
		
		/// <summary>
		/// Lowers the guest number with a floor of 1, so "1" stays "1".
		/// </summary>
		void lbGuestDown_Click(object sender, EventArgs e) {
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			if (currentstate == AppState.NewOrderDineIn || currentstate == AppState.NewOrderToGo || currentstate == AppState.EditOrderDineIn || currentstate == AppState.EditOrderToGo) {
				int guestnum = Convert.ToInt32 (lbGuestNum.Text) - 1;
				if (guestnum < 1) {
					guestnum = 1;
				}
				
				lbGuestNum.Text = guestnum.ToString ();
			}
		}
		
		/// <summary>
		/// Launches whatever app handles ACTION_GET_CONTENT for image MIME types.
		/// </summary>
		void lbPhoto_Click(object sender, EventArgs e) {
			Intent intent = new Intent(Intent.ActionGetContent);
        	intent.SetType("image/*");
			StartActivity(intent);
		}
		
		/// <summary>
		/// Builds a new FoodSetAdapter on every tap. Picking a set stores it as FOODSET via
		/// gvFoodSetLayout_ItemClick.
		/// </summary>
		void lbFoodSet_Click(object sender, EventArgs e) {
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			if (currentstate == AppState.NewOrderDineIn || currentstate == AppState.NewOrderToGo || currentstate == AppState.EditOrderDineIn || currentstate == AppState.EditOrderToGo) {
				FoodSetAdapter fsa = new FoodSetAdapter(this);
				gvFoodSetLayout.Adapter = fsa;
				SetActiveLayout(gvFoodSetLayout);
			}
		}
		
		void lbHome_Click(object sender, EventArgs e) {
			goHome();
		}
		
		/// <summary>
		/// Each digit button's Tag holds the character it appends; the "C" tag clears the PIN
		/// instead. Focus returns to the PIN box after every press.
		/// </summary>
		void btdigit_Click(object sender, EventArgs e) {
			Button btdigits = (Button) sender;

		    switch (btdigits.Tag.ToString ()) {
				case "C":
					inPin.Text = string.Empty;
					break;
				default:
					inPin.Append (btdigits.Tag.ToString ());
					break;
		    }
		    
		    inPin.RequestFocus ();
		}
		
		/// <summary>
		/// Checks the PIN against the local menu data. Outside demo mode, the employee must also
		/// have an open clock record on the server. The clock id stored in USERCLOCK is copied into
		/// every new job, and demo mode stores 0. A whitespace-only PIN is ignored, but the
		/// untrimmed text is what gets checked.
		/// </summary>
		void btLogin_Click(object sender, EventArgs e) {
			if (inPin.Text.Trim().Length > 0) {
				Employee thisuser = foodmenu.Login (inPin.Text);
				
				if (thisuser != null) {
					// The employee is stored before the clock check, so it stays set if that check
					// fails and the screen remains on the PIN pad.
					AppDomain.CurrentDomain.SetData (Current.EMPLOYEE, thisuser);
					
					if ((string) AppDomain.CurrentDomain.GetData(Current.SERVERIP) != "demo") {
						int clockid = 0;
						// This service call is synchronous on the UI thread, unlike the job open
						// and save calls.
						try {
							CoreTabletService clocktest = new CoreTabletService ();
							clocktest.Url = string.Format ("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData (Current.SERVERIP));
							clockid = clocktest.GetUserClockID (thisuser.EmployeesID);
							clocktest.Dispose ();
						} catch (System.Net.WebException) {
							Toast.MakeText (this, "Connection Error: Check WiFi", ToastLength.Long).Show ();
							return;
						} catch (Exception ex) {
							Toast.MakeText (this, "Log In Failed: " + ex.Message, ToastLength.Long).Show ();
							return;
						}
						
						if (clockid > 0) {
							AppDomain.CurrentDomain.SetData (Current.USERCLOCK, clockid);
						} else {
							Toast.MakeText (this, "Please Clock-In at the terminal first.", ToastLength.Long).Show ();
							inPin.Text = string.Empty;
							return;
						}
						
						this.Title = string.Format ("{0} - {1}", TAG, thisuser.ScreenName.ToUpper ());
					} else {
						AppDomain.CurrentDomain.SetData (Current.USERCLOCK, 0);
						this.Title = string.Format ("{0} - {1} ** DEMO **", TAG, thisuser.ScreenName.ToUpper ());
					}
					
					Toast.MakeText (this, "Welcome " + thisuser.ScreenName.ToUpper (), ToastLength.Long).Show ();
					inPin.Text = string.Empty;
				
					this.SetActiveLayout (this.rlTable);
				} else {
					Toast.MakeText (this, "Log In Failed", ToastLength.Short).Show ();
					inPin.Text = string.Empty;
					this.Title = TAG;
				}
			}
		}
		
		/// <summary>
		/// Initializes CurrentJob as a new job. It is called while STATE is still Table or ToGo,
		/// which picks the order type. It then creates the job's first ticket, publishes JOB and
		/// TICKET, and switches to the matching new-order state. In any other state the order type
		/// is left as it was.
		/// </summary>
		void btNewOrder_Click(object sender, EventArgs e) {
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			switch (currentstate) {
				case AppState.Table:
					CurrentJob.OrderTypeID = (int) Order.OrderTypeValue.DineIn;
					lbTableShowTop.Text = "DineIn";
					CurrentJob.GuestType = "D";
					break;
				case AppState.ToGo:
					CurrentJob.OrderTypeID = (int) Order.OrderTypeValue.TogoWaiting;
					lbTableShowTop.Text = "ToGo";
					CurrentJob.GuestType = "CR";
					break;
			}
				
			CurrentJob.ClientID = ClientConfig.GetClientID();
			CurrentJob.SettlementID = string.Empty;
			// Defaults to a party of 2, which the table-size dialog then shows as its preset.
			CurrentJob.PartySize = 2;
			CurrentJob.JobCreateOn = DateTime.Now.ToString("s");
			Employee thisuser = (Employee) AppDomain.CurrentDomain.GetData (Current.EMPLOYEE);
			CurrentJob.EmployeesID = thisuser.EmployeesID;
			// Unboxing requires USERCLOCK to be set, which btLogin_Click does on both its demo and
			// server paths.
			CurrentJob.UserClockID = (int) AppDomain.CurrentDomain.GetData (Current.USERCLOCK);
			
			CurrentJob.ApplyGratuity = false;
			CurrentJob.ApplyNoTax = false;
			CurrentJob.ReopenCount = 0;
			CurrentJob.JobStatus = Job.JobStatusValue.A.ToString();
			
			string TicketID = CreateTicket ();
			
			AppDomain.CurrentDomain.SetData (Current.TICKET, TicketID);
			AppDomain.CurrentDomain.SetData (Current.JOB, CurrentJob);
			
			// FOODSET must be set before goHome, which indexes FoodSetList with it.
			GetFoodSetID ();
			lvDrawerOrder.Adapter = draweradpt;

			lbGuestNum.Text = "1";
			
			if (CurrentJob.OrderTypeID == (int) Order.OrderTypeValue.DineIn) {
				AppDomain.CurrentDomain.SetData (Current.STATE, AppState.NewOrderDineIn);
			} else {
				AppDomain.CurrentDomain.SetData (Current.STATE, AppState.NewOrderToGo);
			}
			
			lbFinish.Text = "Cancel";
			this.SetActiveLayout (this.rlMenuLayout);
			
			goHome ();
			
			// Binds the ticket after goHome has drawn the menu, so the drawer reflects the new
			// empty ticket.
			CurrentJob.BindFoodList(TicketID);
		}
		
		/// <summary>
		/// Cycles the pending item's order type DineIn → TogoWaiting → DontMake → DineIn. Any other
		/// stored value restarts at DineIn. showChoiceOption seeds ORDERTYPE before this label is
		/// shown.
		/// </summary>
		void lbOrderType_Click(object sender, EventArgs e) {
			Order.OrderTypeValue ordertaketype = (Order.OrderTypeValue) AppDomain.CurrentDomain.GetData(Current.ORDERTYPE);
			
			if (ordertaketype == Order.OrderTypeValue.DineIn) {
				AppDomain.CurrentDomain.SetData(Current.ORDERTYPE, Order.OrderTypeValue.TogoWaiting);
				lbOrderType.Text = "Togo";
			} else if (ordertaketype == Order.OrderTypeValue.TogoWaiting) {
				AppDomain.CurrentDomain.SetData(Current.ORDERTYPE, Order.OrderTypeValue.DontMake);
				lbOrderType.Text = "Don't Make";
			} else {
				AppDomain.CurrentDomain.SetData(Current.ORDERTYPE, Order.OrderTypeValue.DineIn);
				lbOrderType.Text = "DineIn";
			}
		}
		
		/// <summary>
		/// Seeds the modifier dialog from the "modifierselected" slot. showChoiceOption always
		/// leaves a non-null Order there: empty for a new item, or rebuilt from an edited order.
		/// </summary>
		void lbModifier_Click(object sender, EventArgs e) {	
			FoodModifierDialog foodmoddialog = new FoodModifierDialog(this);
			foodmoddialog.SetTitle ("Item Modifier");
			
			Order OrderModifier = (Order) AppDomain.CurrentDomain.GetData("modifierselected");
			if (OrderModifier != null) {
				foodmoddialog.ModifierSelected = OrderModifier;
			}
			
			foodmoddialog.SetSelectedItem();
			
			foodmoddialog.DismissEvent +=new EventHandler(foodmoddialog_DismissEvent);
			
			foodmoddialog.Show ();
		}
		
		/// <summary>
		/// Builds only the display summary. choiceBtOK_Click reads the modifier data from the
		/// "modifierselected" slot, not from this label. Example: text "No onion", empty comment,
		/// extra "Add cheese" and amount 1.5 give "No onion, Add cheese=$1.50".
		/// </summary>
		void foodmoddialog_DismissEvent(object sender, EventArgs e) {
			FoodModifierDialog foodmoddialog = (FoodModifierDialog) sender;
			
			if (foodmoddialog.DialogResult) {
				string ModifierText = foodmoddialog.ModifyText;
				
				Order OrderItem = foodmoddialog.ModifierSelected;
				if (OrderItem.OrderComment.Length > 0) {
					if (ModifierText.Length > 0) {
						ModifierText = ModifierText + ", ";
					}

					ModifierText += OrderItem.OrderComment;
				}
				
				if (OrderItem.ExtraText.Length > 0) {
					if (ModifierText.Length > 0) {
						ModifierText = ModifierText + ", ";
					}

					ModifierText += OrderItem.ExtraText;
				}

				if (OrderItem.ExtraAmount > 0) {
					ModifierText += "=$" + OrderItem.ExtraAmount.ToString("0.00");
				}
				
				lbModifierCmt.Text = ModifierText;
			}
			
			foodmoddialog.Dispose();
		}
		
		/// <summary>
		/// Commits the pending item. It first checks required options, then either updates the
		/// order named in the ORDER slot or builds a new Order from the menu. Choices and modifiers
		/// are copied in, the shared slots are reset, and totals, history and the drawer are
		/// refreshed.
		/// </summary>
		void choiceBtOK_Click(object sender, EventArgs e) {
			int foodid = (int) AppDomain.CurrentDomain.GetData(Current.FOOD);
			int requirecoptid = 0;
			
			Dictionary<int, int[]> choicedic = (Dictionary<int, int[]>)AppDomain.CurrentDomain.GetData("choiceselected");
			// The loop ends holding the first required option with no selection, or 0. Example:
			// required options 5 and 7 with only 5 selected: 5 resets the id to 0, 7 is missing,
			// so the loop breaks holding 7. If nothing is selected at all, the id ends as the last
			// required option.
			foreach (FoodChoiceOption foodchoiceopt in foodmenu.FoodList[foodid].FoodChoiceOptionList.Values) {
				if (foodchoiceopt.ChoiceRequire) {
					requirecoptid = foodchoiceopt.ChoiceOptionID;
					
					if (choicedic != null && choicedic.Count > 0) {
						if (choicedic.ContainsKey(foodchoiceopt.ChoiceOptionID)) {
							requirecoptid = 0;
						} else {
							break;
						}
					}
				}
			}
			
			if (requirecoptid > 0) {
				AlertDialog.Builder errmsg = new AlertDialog.Builder(this);
		        errmsg.SetTitle("Option Required");
		        errmsg.SetMessage(string.Format("'{0}'", foodmenu.FoodList[foodid].FoodChoiceOptionList[requirecoptid].ChoiceOptionName));
		        errmsg.SetPositiveButton("OK", (c, co) => { return; });
		        errmsg.Show();
				return;
			}
		
			string currentticketid = (string) AppDomain.CurrentDomain.GetData (Current.TICKET);
			string currentorderid = (string) AppDomain.CurrentDomain.GetData (Current.ORDER);
			
			
			Employee employeeitem = (Employee) AppDomain.CurrentDomain.GetData (Current.EMPLOYEE);
			
			Order OrderItem;
			
			// An edited order keeps its price and identity, but its choices, comment and extras
			// are cleared, to be rebuilt from the slots below.
			if (currentorderid != null && currentorderid.Length > 0) {
				OrderItem = CurrentJob.TicketList[currentticketid].OrderList[currentorderid];
				OrderItem.OrderTypeID = (int) AppDomain.CurrentDomain.GetData(Current.ORDERTYPE);
				OrderItem.GuestName = lbGuestNum.Text;
				OrderItem.OrderChoiceList.Clear();
				OrderItem.OrderComment = string.Empty;
				OrderItem.ExtraText = string.Empty;
				OrderItem.ExtraAmount = 0;
			} else {
				OrderItem = new Order();
				// NewKeyID(true) gives the order its key; the ticket's OrderList is keyed by that
				// id.
				OrderItem.NewKeyID(true);
				
				OrderItem.DisplayFoodName = foodmenu.FoodList[foodid].FoodName;
				OrderItem.DisplayFoodInfo = string.Empty;
				OrderItem.DisplayFoodInfo = string.Empty;
				
				OrderItem.DisplayFoodPrice = foodmenu.FoodList[foodid].FoodPrice.ToString ();				
				OrderItem.OrderEmployeeID = employeeitem.EmployeesID;
				OrderItem.OrderTypeID = (int) AppDomain.CurrentDomain.GetData (Current.ORDERTYPE);
				OrderItem.ClientID = ClientConfig.GetClientID ();
				OrderItem.GuestName = lbGuestNum.Text;
				OrderItem.FoodID = foodid;
				OrderItem.FoodSetID = foodmenu.FoodList[foodid].FoodSetID;
				OrderItem.FoodCatID = foodmenu.FoodList[foodid].FoodCatID;
				OrderItem.RevenueClassID = foodmenu.FoodList[foodid].RevenueClassID;
				OrderItem.TaxRateID = foodmenu.FoodList[foodid].TaxRateID;
				OrderItem.FoodName = foodmenu.FoodList[foodid].FoodName;
				OrderItem.FoodNameAlt = foodmenu.FoodList[foodid].FoodNameAlt;
				OrderItem.FoodPrice = foodmenu.FoodList[foodid].FoodPrice;
				OrderItem.OrderComment = string.Empty;
				OrderItem.ExtraText = string.Empty;
				OrderItem.ExtraAmount = 0;
				OrderItem.OrderChoiceAmount = 0;
				OrderItem.DiscountAmount = 0;		
				OrderItem.OrderNetPrice = 0;
				OrderItem.TaxAmount = 0;
				OrderItem.Tax2Amount = 0;
				
				OrderItem.Priority = foodmenu.FoodList[foodid].Priority;
				// Status "W" makes CheckHaveOrder count this order as pending.
				OrderItem.KitchenPrintStatus = "W";
				
				// Only kitchen items get "0". holdtimedialog_DismissEvent rewrites HoldPrintTime
				// only when it is non-empty, so non-kitchen items are never held.
				if (foodmenu.FoodList[foodid].PrintToKitchen) {
					OrderItem.HoldPrintTime = "0";
				} else {
					OrderItem.HoldPrintTime = string.Empty;
				}
				
				OrderItem.KitchenPrintDateTime = string.Empty;
				
				OrderItem.VoidReasonText = string.Empty;
				OrderItem.VoidDateTime = string.Empty;
				
				OrderItem.VoidReasonID = 0;
				OrderItem.VoidEmployeesID = 0;
				
				// InMemory marks the order as unsent. This is what allows long-press editing,
				// deletion and priority changes.
				OrderItem.InMemory = true;
				OrderItem.SetFoodCommand(foodmenu.FoodList[foodid].IsCommand);
				OrderItem.PrintSingle = foodmenu.FoodList[foodid].PrintSingle;
				OrderItem.GratuityAmount = 0;
				OrderItem.GratuityTax = 0;
				OrderItem.OtherTax = 0;
			}
			
			// Each selected choice is added once with quantity 1 and status A. Price, operator and
			// sort order are taken from the menu's choice entry.
			Dictionary<int, int[]> choiceselected = (Dictionary<int, int[]>) AppDomain.CurrentDomain.GetData("choiceselected");
			if (choiceselected != null && choiceselected.Count > 0) {
				foreach (int coptid in choiceselected.Keys) {
					foreach (int choiceid in choiceselected[coptid]) {
						FoodChoice foodchoiceitem = foodmenu.FoodList[foodid].FoodChoiceOptionList[coptid].FoodChoiceList[choiceid];
						
						OrderItem.InsertOrderChoice ((OrderChoice.OrderChoiceTypeValue) foodchoiceitem.ChoiceTypeID,
							foodchoiceitem.ChoiceID,
							foodchoiceitem.ChoiceName,
							foodchoiceitem.ChoiceNameAlt,
							foodchoiceitem.ChoicePrice,
							foodchoiceitem.ChoiceOperator,
							1,
							OrderChoice.OrderChoiceStatusValue.A,
							foodchoiceitem.ChoiceSorting);
					}
				}
			}
			
			Order OrderModifier = (Order) AppDomain.CurrentDomain.GetData("modifierselected");
			if (OrderModifier != null) {
				
				if (OrderModifier.OrderChoiceList.Count > 0) {					
					foreach (OrderChoice OrderChoiceModifier in OrderModifier.OrderChoiceList.Values) {
						// Dictionary.Add throws ArgumentException if an entry with the same
						// OrderChoiceID is already in the list.
						OrderItem.OrderChoiceList.Add(OrderChoiceModifier.OrderChoiceID, OrderChoiceModifier);
					}
				}
				
				if (OrderModifier.OrderComment.Trim().Length > 0) {
					OrderItem.OrderComment = OrderModifier.OrderComment;
				}
				
				if (OrderModifier.ExtraText.Trim().Length > 0) {
					OrderItem.ExtraText = OrderModifier.ExtraText;
				}
				
				if (OrderModifier.ExtraAmount > 0) {
					OrderItem.ExtraAmount = OrderModifier.ExtraAmount;
				}
			}
			
			// Resets the slots for the next item. Later reads of FOOD unbox null and would throw
			// until a food is picked again.
			AppDomain.CurrentDomain.SetData ("choiceselected", new Dictionary<int, int[]>());
			AppDomain.CurrentDomain.SetData ("modifierselected", new Order());
			AppDomain.CurrentDomain.SetData (Current.FOOD, null);
			AppDomain.CurrentDomain.SetData (Current.ORDER, null);
			lvChoiceGroup.Adapter = null;
			
			// Only new orders are inserted with status A. Edited orders are already in the ticket
			// and were changed in place.
			if (currentorderid == null || currentorderid.Length == 0) {
				CurrentJob.TicketList[currentticketid].InsertOrder(OrderItem, Order.OrderStatusValue.A);
			}
			
			CurrentJob.BindFoodList(currentticketid);
			InsertHistory(CurrentJob.TableName, OrderItem.DisplayFoodName, OrderItem.DisplayFoodInfo);

			lbTotal.Text = string.Format("Total: ${0}", CurrentJob.TicketList[currentticketid].GrandTotal);
			
			lbFoodName.Text = string.Empty;
			lbFoodPrice.Text = "$0.00";

			draweradpt.SetData(CurrentJob);
			draweradpt.NotifyDataSetChanged();
			
			Toast.MakeText (this, "Add " + OrderItem.DisplayFoodName + " " + OrderItem.DisplayFoodInfo, ToastLength.Short).Show ();
			lbFinish.Text = "Finish";
			
			this.SetActiveLayout (rlMenuLayout);
			
		}
		
		/// <summary>
		/// Abandons the pending item: choices and ORDER are cleared and the menu is shown again.
		/// FOOD and "modifierselected" are left as they were until the next item overwrites them.
		/// </summary>
		void choiceBtCancel_Click(object sender, EventArgs e) {
			
			AppDomain.CurrentDomain.SetData ("choiceselected", null);
			AppDomain.CurrentDomain.SetData (Current.ORDER, null);
			
			lbFoodName.Text = string.Empty;
			lbFoodPrice.Text = "$0.00";
			
			rlChoice.Visibility = ViewStates.Gone;
			rlMenuLayout.Visibility = ViewStates.Visible;
		}
		
		/// <summary>
		/// Moves to the previous ticket of a multi-ticket job. The ids come from TICKETINDEX, which
		/// LoadTicket builds. The counter shows 1-based positions: from index 2 of 3, the new
		/// ticket is index 1 and the label reads "2 / 3".
		/// </summary>
		void lbPreTicket_Click(object sender, EventArgs e) {
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			if (rlChoice.Visibility != ViewStates.Visible && (currentstate == AppState.NewOrderDineIn || currentstate == AppState.NewOrderToGo || currentstate == AppState.EditOrderDineIn || currentstate == AppState.EditOrderToGo) && CurrentJob.TicketList.Count > 1) {
				string currentticketid = (string) AppDomain.CurrentDomain.GetData(Current.TICKET);
				ArrayList ticketindex = (ArrayList) AppDomain.CurrentDomain.GetData(Current.TICKETINDEX);
				int currentindex = ticketindex.IndexOf(currentticketid);
				if (currentindex == 0) {
					return;
				}
				
				AppDomain.CurrentDomain.SetData (Current.TICKET, CurrentJob.TicketList[(string) ticketindex[currentindex - 1]].TicketID);
				CurrentJob.BindFoodList(CurrentJob.TicketList[(string) ticketindex[currentindex - 1]].TicketID);
				
				lbTicketShowBottom.Text = string.Format ("{0} / {1}", currentindex, ticketindex.Count);
				lbTotal.Text = string.Format("Total: ${0}", CurrentJob.TicketList[(string) ticketindex[currentindex - 1]].GrandTotal);
				draweradpt.SetData (this.CurrentJob);
				draweradpt.NotifyDataSetChanged();
			}
		}
		
		/// <summary>
		/// Moves to the next ticket and is a no-op on the last one. From index 0 of 3, it moves to
		/// index 1 and shows "2 / 3".
		/// </summary>
		void lbNextTicket_Click(object sender, EventArgs e) {
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			if (rlChoice.Visibility != ViewStates.Visible && (currentstate == AppState.NewOrderDineIn || currentstate == AppState.NewOrderToGo || currentstate == AppState.EditOrderDineIn || currentstate == AppState.EditOrderToGo) && CurrentJob.TicketList.Count > 1) {
				string currentticketid = (string) AppDomain.CurrentDomain.GetData(Current.TICKET);
				ArrayList ticketindex = (ArrayList) AppDomain.CurrentDomain.GetData(Current.TICKETINDEX);
				int currentindex = ticketindex.IndexOf(currentticketid);
				if (currentindex == ticketindex.Count - 1) {
					return;
				}
				
				AppDomain.CurrentDomain.SetData (Current.TICKET, CurrentJob.TicketList[(string) ticketindex[currentindex + 1]].TicketID);
				CurrentJob.BindFoodList(CurrentJob.TicketList[(string) ticketindex[currentindex + 1]].TicketID);
				lbTicketShowBottom.Text = string.Format ("{0} / {1}", currentindex + 2, ticketindex.Count);
				lbTotal.Text = string.Format("Total: ${0}", CurrentJob.TicketList[(string) ticketindex[currentindex + 1]].GrandTotal);
				draweradpt.SetData (this.CurrentJob);
				draweradpt.NotifyDataSetChanged();
			}
		}
		
		/// <summary>
		/// Toggles first-course priority for the selection as a group. If every selected order is
		/// already priority, all are cleared; otherwise all are set. Example: A true and B false
		/// sets both true. Orders already sent keep their value.
		/// </summary>
		void btSetFirstCourse_Click(object sender, EventArgs e) {
			string currentticketid = (string) AppDomain.CurrentDomain.GetData(Current.TICKET);
			
			bool setasfirst = true;
			foreach (string orderid in draweradpt.SelectedItems) {
				if (CurrentJob.TicketList[currentticketid].OrderList[orderid].Priority == false) {
					setasfirst = false;
					break;
				}
			}
			
			if (setasfirst) {
				foreach (string orderid in draweradpt.SelectedItems) {
					if (CurrentJob.TicketList[currentticketid].OrderList[orderid].InMemory) {
						CurrentJob.TicketList[currentticketid].OrderList[orderid].Priority = false;
					}
				}
			} else {
				foreach (string orderid in draweradpt.SelectedItems) {
					if (CurrentJob.TicketList[currentticketid].OrderList[orderid].InMemory) {
						CurrentJob.TicketList[currentticketid].OrderList[orderid].Priority = true;
					}
				}
			}
			
			draweradpt.SelectedItems.Clear();
			draweradpt.NotifyDataSetChanged();
			
			this.btSetFirstCourse.Enabled = false;
			this.btHoldOrder.Enabled = false;
			this.btRepeat.Enabled = false;
			this.btDelete.Enabled = false;
		}
		
		/// <summary>
		/// Disables the buttons as soon as the dialog opens. The selection itself stays intact
		/// until the dismiss handler reads it.
		/// </summary>
		void btHoldOrder_Click(object sender, EventArgs e) {
			HoldTimeDialog holdtimedialog = new HoldTimeDialog(this);
			holdtimedialog.DismissEvent +=new EventHandler(holdtimedialog_DismissEvent);			
			holdtimedialog.Show ();
			
			this.btSetFirstCourse.Enabled = false;
			this.btHoldOrder.Enabled = false;
			this.btRepeat.Enabled = false;
			this.btDelete.Enabled = false;
		}
		
		/// <summary>
		/// Applies the hold to each selected order not yet printed (status "P"). A hold of "0" on a
		/// saved order writes "CLEAR", which CheckHaveOrder later turns into a timestamp and counts
		/// as a change. Otherwise only kitchen items get the new hold value.
		/// </summary>
		void holdtimedialog_DismissEvent(object sender, EventArgs e) {
			HoldTimeDialog holdtimedialog = (HoldTimeDialog) sender;
			
			if (holdtimedialog.DialogResult) {				
				string currentticketid = (string) AppDomain.CurrentDomain.GetData(Current.TICKET);
				
				foreach (string orderid in draweradpt.SelectedItems) {
					if (CurrentJob.TicketList[currentticketid].OrderList[orderid].KitchenPrintStatus != "P") {
														
						if (holdtimedialog.HoldFor == "0" && !CurrentJob.TicketList[currentticketid].OrderList[orderid].InMemory) {
							CurrentJob.TicketList[currentticketid].OrderList[orderid].HoldPrintTime = "CLEAR";
						} else if (CurrentJob.TicketList[currentticketid].OrderList[orderid].HoldPrintTime.Length != 0) {
							CurrentJob.TicketList[currentticketid].OrderList[orderid].HoldPrintTime = holdtimedialog.HoldFor;
						}
					}
				}
				
				CurrentJob.BindFoodList(currentticketid);
				draweradpt.SelectedItems.Clear();
				draweradpt.SetData(CurrentJob);
				draweradpt.NotifyDataSetChanged();
				
				this.lbFinish.Text = "Finish";
			}
			
			holdtimedialog.Dispose();
			
		}
		
		/// <summary>
		/// After toggling, the button's selected look is set to match whether the drawer is open.
		/// </summary>
		void btDrawerToggle_Click(object sender, EventArgs e) {
			this.DrawerMain.Toggle ();
			
			((Button) sender).Selected = this.DrawerMain.IsOpened;
		}
		
		void btRepeat_Click(object sender, EventArgs e) {
			QuantityDialog quantitydialog = new QuantityDialog(this);
			quantitydialog.SetTitle("Please Select Quantity");
			quantitydialog.DismissEvent +=new EventHandler(quantitydialog_DismissEvent);
			quantitydialog.Show ();
		}
		
		/// <summary>
		/// Copies each selected order quantity times. For example, 2 copies of 3 selected orders
		/// adds 6 orders, each logged to history. neworderstr ends as the id of the last copy, and
		/// a non-empty value triggers the refresh. With quantity 0, the drawer and selection are
		/// left untouched.
		/// </summary>
		void quantitydialog_DismissEvent(object sender, EventArgs e) {
			QuantityDialog quantitydialog = (QuantityDialog) sender;
			
			string currentticketid = (string) AppDomain.CurrentDomain.GetData(Current.TICKET);
			
			string neworderstr = string.Empty;
			int quantity = quantitydialog.Quantity;
			
			if (quantity > 0) {
				for (int q = 0; q < quantity; ++q) {
					foreach (string orderid in draweradpt.SelectedItems) {
						neworderstr = CurrentJob.TicketList[currentticketid].CopyOrder(orderid);
						InsertHistory(CurrentJob.TableName, CurrentJob.TicketList[currentticketid].OrderList[orderid].DisplayFoodName, CurrentJob.TicketList[currentticketid].OrderList[orderid].DisplayFoodInfo);
					}
				}
				
				if (neworderstr.Length > 0) {
					lbFinish.Text = "Finish";
					CurrentJob.BindFoodList(currentticketid);
					
					lbTotal.Text = string.Format("Total: ${0}", CurrentJob.TicketList[currentticketid].GrandTotal);
					draweradpt.SelectedItems.Clear();
					
					draweradpt.SetData(CurrentJob);
					draweradpt.NotifyDataSetChanged();
					
					this.btSetFirstCourse.Enabled = false;
					this.btHoldOrder.Enabled = false;
					this.btRepeat.Enabled = false;
					this.btDelete.Enabled = false;
				}
			}
			
			quantitydialog.Dispose();
		}
		
		/// <summary>
		/// Removes only unsent selected orders. The order currently open in the choice editor (the
		/// ORDER slot) is kept and reported in a toast. Ticket numbering is rearranged only if
		/// something was actually removed.
		/// </summary>
		void btDelete_Click(object sender, EventArgs e) {
			string currentticketid = (string) AppDomain.CurrentDomain.GetData(Current.TICKET);
			
			bool refreshordernum = false;
			string currentorderid = (string) AppDomain.CurrentDomain.GetData (Current.ORDER);
			foreach (string orderid in draweradpt.SelectedItems) {
				
				if (CurrentJob.TicketList[currentticketid].OrderList[orderid].InMemory) {
					if (currentorderid != null && currentorderid == orderid) {
						Toast.MakeText (this, string.Format ("Could not delete '{0}'. This order is openning.",
				                       CurrentJob.TicketList[currentticketid].OrderList[orderid].DisplayFoodName),
				                       ToastLength.Short).Show ();
					} 
					else {
						CurrentJob.TicketList[currentticketid].OrderList.Remove(orderid);
						refreshordernum = true;
					}
				}
			}
			
			if (refreshordernum) {
				CurrentJob.TicketList[currentticketid].ReArrangeOrder();
			}
			
			CurrentJob.BindFoodList(currentticketid);
			
			
			lbTotal.Text = string.Format("Total: ${0}", CurrentJob.TicketList[currentticketid].GrandTotal);
			
			this.btSetFirstCourse.Enabled = false;
			this.btHoldOrder.Enabled = false;
			this.btRepeat.Enabled = false;
			this.btDelete.Enabled = false;
			
			draweradpt.SelectedItems.Clear();
			draweradpt.SetData (CurrentJob);
			draweradpt.NotifyDataSetChanged();
		}

		/// <summary>
		/// Returns the menu to its top level for the active food set, but only in an order state.
		/// The breadcrumb is reset to "SetName :: ". The menu adapter is created once per order and
		/// reset with SetHome afterwards. FOODSET must already be set.
		/// </summary>
		private void goHome ()
		{
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			if (currentstate == AppState.NewOrderDineIn || currentstate == AppState.NewOrderToGo || currentstate == AppState.EditOrderDineIn || currentstate == AppState.EditOrderToGo) {
				lbCategory.Text = foodmenu.FoodSetList [(int) AppDomain.CurrentDomain.GetData (Current.FOODSET)].FoodSetName + " :: ";
				
				lbFoodName.Text = string.Empty;
				lbFoodPrice.Text = "$0.00";
	
				if (menuadpt == null) {
					menuadpt = new MenuButtonAdapter (this);
					gvMenu.Adapter = menuadpt;
				} else {
					menuadpt.SetHome();
				}
				
				this.SetActiveLayout (rlMenuLayout);
			}
		}

		/// <summary>
		/// Prepares the choice panel for a food. Editing rebuilds the order's per-option choice
		/// ids, modifiers, comment and extras into the shared slots. A new item clears the slots
		/// and chains ChoiceDialogs over its required options. If it has none and FoodShowOption is
		/// false, the item is committed at once without showing the panel.
		/// </summary>
		private void showChoiceOption(int foodid, string orderid) {
			
			AppState currentstate = (AppState) AppDomain.CurrentDomain.GetData(Current.STATE);
			if (currentstate == AppState.NewOrderDineIn || currentstate == AppState.EditOrderDineIn || currentstate == AppState.Table) {
				AppDomain.CurrentDomain.SetData(Current.ORDERTYPE, Order.OrderTypeValue.DineIn);
				lbOrderType.Text = "DineIn";
			} else {
				AppDomain.CurrentDomain.SetData(Current.ORDERTYPE, Order.OrderTypeValue.TogoWaiting);
				lbOrderType.Text = "ToGo";
			}
			
			ArrayList choiceidlist = new ArrayList ();
			
			ChoiceOptionAdapter choiceselectadapter = new ChoiceOptionAdapter (this);
			
			if (orderid.Length > 0) {
				Order modifierselected = new Order ();
				Order orderdata = CurrentJob.TicketList[(string) AppDomain.CurrentDomain.GetData(Current.TICKET)].OrderList[orderid];
				
				foreach (FoodChoiceOption foodchoiceopt in foodmenu.FoodList[foodid].FoodChoiceOptionList.Values) {
					ArrayList choiceint = new ArrayList ();

					foreach (OrderChoice choiceitem in orderdata.OrderChoiceList.Values) {
						if (foodchoiceopt.FoodChoiceList.ContainsKey(choiceitem.ChoiceID)) {
							choiceint.Add (choiceitem.ChoiceID);
						}
					}
					
					// Every option gets an entry, possibly an empty array. choiceBtOK_Click's
					// ContainsKey test therefore passes for all options of an edited order.
					choiceselectadapter.ChoiceSelected.Add (foodchoiceopt.ChoiceOptionID, (int[]) choiceint.ToArray (typeof(int)));
				}
				
				foreach (OrderChoice choiceitem in orderdata.OrderChoiceList.Values) {
					// Only Modifier-type choices are copied into the modifier Order, and the
					// ContainsKey test skips duplicate OrderChoiceIDs.
					if (choiceitem.ChoiceTypeID == (int) OrderChoice.OrderChoiceTypeValue.Modifier && !modifierselected.OrderChoiceList.ContainsKey (choiceitem.OrderChoiceID)) {
						modifierselected.OrderChoiceList.Add (choiceitem.OrderChoiceID, choiceitem);
					}
				}
				
				if (orderdata.OrderComment.Trim().Length > 0) {
					modifierselected.OrderComment = orderdata.OrderComment;
				}
				
				if (orderdata.ExtraText.Trim().Length > 0) {
					modifierselected.ExtraText = orderdata.ExtraText;
				}
				
				if (orderdata.ExtraAmount > 0) {
					modifierselected.ExtraAmount = orderdata.ExtraAmount;
				}
				
				AppDomain.CurrentDomain.SetData ("choiceselected", choiceselectadapter.ChoiceSelected);
				AppDomain.CurrentDomain.SetData ("modifierselected", modifierselected);
			} else {
				AppDomain.CurrentDomain.SetData ("choiceselected", null);
				AppDomain.CurrentDomain.SetData ("modifierselected", new Order());
				AppDomain.CurrentDomain.SetData (Current.ORDER, null);
				
				foreach (FoodChoiceOption foodchoiceopt in foodmenu.FoodList [foodid].FoodChoiceOptionList.Values) {				
					if (foodchoiceopt.ChoiceRequire) {
						choiceidlist.Add (foodchoiceopt.ChoiceOptionID);
					}
				}
				
				// Only the first required option is shown now. Each dismissal removes the current
				// option id, and choiceDialog_DismissEvent opens the next one.
				if (choiceidlist.Count > 0) {
					AppDomain.CurrentDomain.SetData (Current.CHOICEOPTION, System.Convert.ToInt32 (choiceidlist [0]));
		
					ChoiceDialog choice = new ChoiceDialog (this, Android.Resource.Style.ThemeDialog);
					choice.ChoiceOptionList = choiceidlist;
					choice.SetTitle (foodmenu.FoodList [foodid].FoodChoiceOptionList [System.Convert.ToInt32 (choiceidlist [0])].ChoiceOptionName);
					choice.SetDescription (foodmenu.FoodList [foodid].FoodChoiceOptionList [System.Convert.ToInt32 (choiceidlist [0])].ChoiceRequire, 
					foodmenu.FoodList [foodid].FoodChoiceOptionList [System.Convert.ToInt32 (choiceidlist [0])].ChoiceMulti);
					choice.DismissEvent +=  new EventHandler (choiceDialog_DismissEvent);
					choice.Show ();
				} else {					
					// With no required options, OK is highlighted at once. SetActiveLayout resets
					// this background to transparent if the shown view's tag is "choiceLayout".
					choiceBtOK.SetBackgroundColor(Android.Graphics.Color.ParseColor("#49b28c"));
					if (!foodmenu.FoodList [foodid].FoodShowOption) {
						choiceBtOK_Click(null, null);
						return;
					}
				}
				lbModifierCmt.Text = string.Empty;
			}
			
			lvChoiceGroup.Adapter = choiceselectadapter;
			lbModifierCmt.Text = string.Empty;
			
			this.SetActiveLayout (rlChoice);
		}
		
		/// <summary>
		/// Drives the chain of option dialogs. On OK, the finished option is removed. When the list
		/// runs out, the selections are written to the list adapter and slot, and OK is highlighted
		/// if every required option is satisfied; otherwise a dialog opens for the next option,
		/// carrying the same selections. On cancel, any partial selections are kept.
		/// </summary>
		void choiceDialog_DismissEvent(object sender, EventArgs e) {
			ChoiceDialog choice = (ChoiceDialog) sender;
			
			if (choice.DialogResult) {
				// ArrayList.Remove compares with Equals, so the boxed int from CHOICEOPTION
				// matches the boxed id in the list. Example: [3, 8] becomes [8] and a dialog for
				// option 8 follows; OK there empties the list.
				choice.ChoiceOptionList.Remove (AppDomain.CurrentDomain.GetData (Current.CHOICEOPTION));
		
				if (choice.ChoiceOptionList.Count == 0) {
					ChoiceOptionAdapter choiceselectadapter = (ChoiceOptionAdapter) lvChoiceGroup.Adapter;
					choiceselectadapter.ChoiceSelected = choice.ChoiceSelected;
					
					int foodid = (int) AppDomain.CurrentDomain.GetData(Current.FOOD);
					int requirecoptid = 0;
					
					foreach (FoodChoiceOption foodchoiceopt in foodmenu.FoodList[foodid].FoodChoiceOptionList.Values) {
						if (foodchoiceopt.ChoiceRequire) {
							requirecoptid = foodchoiceopt.ChoiceOptionID;
							
							if (choiceselectadapter.ChoiceSelected != null && choiceselectadapter.ChoiceSelected.Count > 0) {
								if (choiceselectadapter.ChoiceSelected.ContainsKey(foodchoiceopt.ChoiceOptionID)) {
									requirecoptid = 0;
								} else {
									break;
								}
							}
						}
					}
					
					if (requirecoptid == 0) {
						choiceBtOK.SetBackgroundColor(Android.Graphics.Color.ParseColor("#49b28c"));
					}
					
					AppDomain.CurrentDomain.SetData ("choiceselected", choice.ChoiceSelected);
					
					choiceselectadapter.NotifyDataSetChanged ();
				} else {
					AppDomain.CurrentDomain.SetData (Current.CHOICEOPTION, System.Convert.ToInt32 (choice.ChoiceOptionList [0]));
		
					FoodChoiceOption foodchoiceopt = foodmenu.FoodList [(int) AppDomain.CurrentDomain.GetData (Current.FOOD)].FoodChoiceOptionList [System.Convert.ToInt32 (choice.ChoiceOptionList [0])];
	
					ChoiceDialog dialogchoice = new ChoiceDialog (this, Android.Resource.Style.ThemeDialog);
					dialogchoice.ChoiceOptionList = choice.ChoiceOptionList;
					dialogchoice.ChoiceSelected = choice.ChoiceSelected;
					dialogchoice.SetTitle (foodchoiceopt.ChoiceOptionName);
					dialogchoice.SetDescription (foodchoiceopt.ChoiceRequire, foodchoiceopt.ChoiceMulti);
					dialogchoice.DismissEvent +=  new EventHandler (choiceDialog_DismissEvent);
					dialogchoice.Show ();
					foodchoiceopt = null;
				}
			} else {
				
				if (choice.ChoiceSelected.Count > 0) {
					ChoiceOptionAdapter choiceselectadapter = (ChoiceOptionAdapter) lvChoiceGroup.Adapter;
					choiceselectadapter.ChoiceSelected = choice.ChoiceSelected;

					AppDomain.CurrentDomain.SetData ("choiceselected", choice.ChoiceSelected);
					
					choiceselectadapter.NotifyDataSetChanged ();
				}
				
				choice.ChoiceSelected = null;
				choice.ChoiceOptionList = null;
			}
			choice.Dispose();
		}

		/// <summary>
		/// Creates a ticket with all amounts zeroed, ThirdPartyFixTax -1 and status A. It is added
		/// to CurrentJob and its new id is returned for the TICKET slot.
		/// </summary>
		string CreateTicket() {			
			Ticket newticket = new Ticket ();

            newticket.NewKeyID (true);

            newticket.PrintCount = 0;
            newticket.SubTotal = 0;
            newticket.DeliveryCharge = 0;
            newticket.MinimumOrderCharge = 0;
            newticket.GratuityCharge = 0;
            newticket.CCTransactionFee = 0;
            newticket.DiscountAmount = 0;
            newticket.TaxAmount = 0;
            newticket.GrandTotal = 0;
            newticket.ApplyGratuity = false;
            newticket.ThirdPartyFixTax = -1;
            newticket.TicketStatus = Ticket.TicketStatusValue.A.ToString();

            CurrentJob.InsertTicket (newticket, Ticket.TicketStatusValue.A);

            return newticket.TicketID;
		}
		
		/// <summary>
		/// Resets the order UI and drawer and sets STATE to Free. An empty finishtext shows "Hi!",
		/// and every caller here passes an empty string.
		/// </summary>
		private void ClearData(string finishtext) {
			draweradpt.SetData(null);
			draweradpt.NotifyDataSetChanged();
			lbLastOrder.Text = string.Empty;
								
			this.lbCategory.Text = string.Empty;
			this.lbGuestNum.Text = string.Empty;
			this.lbTableShowTop.Text = "DineIn";
			this.lbTableShow.Text = string.Empty;
			this.lbTotal.Text = string.Empty;
			this.lbTicketShowBottom.Text = "1 / 1";
			this.btSetFirstCourse.Enabled = false;
			this.btHoldOrder.Enabled = false;
			this.btRepeat.Enabled = false;
			this.btDelete.Enabled = false;
			
			AppDomain.CurrentDomain.SetData (Current.STATE, AppState.Free);
			
			if (finishtext.Length > 0) {
				lbFinish.Text = finishtext;
			} else {
				lbFinish.Text = "Hi!";
			}
		}
		
		/// <summary>
		/// Hides all six panels, then shows the requested one after doing the work its Tag string
		/// calls for. Every view passed in must have a non-null Tag, or Tag.ToString() throws.
		/// </summary>
		private void SetActiveLayout (View layoutshow)
		{
			togoLayout.Visibility = ViewStates.Gone;
			gvFoodSetLayout.Visibility = ViewStates.Gone;
			rlMenuLayout.Visibility = ViewStates.Gone;
			rlTable.Visibility = ViewStates.Gone;
			rlChoice.Visibility = ViewStates.Gone;
			loginLayout.Visibility = ViewStates.Gone;
			
			// Table status is fetched synchronously on the calling thread. On failure an alert is
			// shown and TABLESTATUS keeps its previous value, but the floor gallery is still
			// rebuilt and STATE still becomes Table.
			if (layoutshow.Tag.ToString() == "tableLayout") {
				try {
					Dictionary<int, Floor> tablestatus;
					if ((string) AppDomain.CurrentDomain.GetData(Current.SERVERIP) != "demo") {
						CoreTabletService tablestsrv = new CoreTabletService();
						tablestsrv.Url = string.Format ("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData (Current.SERVERIP));
						byte[] tbytestatus = tablestsrv.GetTableStatus ();
						tablestsrv.Dispose();
						
						MemoryStream metafile = new MemoryStream (tbytestatus);
						tablestatus = Serializer.Deserialize<Dictionary<int, Floor>> (metafile);
						metafile.Dispose();
					} else {
						tablestatus = new Dictionary<int, Floor>();
					}
					
					AppDomain.CurrentDomain.SetData (Current.TABLESTATUS, tablestatus);
				} catch (System.Net.WebException exweb) {
					Alert("Error", "Connection Error: Check WiFi");
					Log.Error(TAG, exweb.Message);
				} catch (Exception ex) {
					Alert("Error", "Loading Table Failed");
					Log.Error(TAG, ex.Message);
				} 
					
				FloorAdapter flooradpt = new FloorAdapter(this);
				
				glTableFloor.Adapter = flooradpt;
				AppDomain.CurrentDomain.SetData (Current.STATE, AppState.Table);
				lbFinish.Text = ">ToGo";
			} else if (layoutshow.Tag.ToString() == "togoLayout") {
				try {
					Dictionary<string, string> togotablelist = null;
					if ((string) AppDomain.CurrentDomain.GetData(Current.SERVERIP) != "demo") {
						CoreTabletService getsavetogo = new CoreTabletService();
						getsavetogo.Url = string.Format ("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData (Current.SERVERIP));
						byte[] togotableb = getsavetogo.GetToGoList ();
						getsavetogo.Dispose();
												
						MemoryStream metafile = new MemoryStream (togotableb);
						togotablelist = Serializer.Deserialize<Dictionary<string, string>> (metafile);
						metafile.Dispose();
					} else {
						togotablelist = new Dictionary<string, string>();
					}
					
					ToGoAdapter tgadpt = new ToGoAdapter(this);
					tgadpt.ToGoList = togotablelist;
					
					tgadpt.SetData();
					
					gvTogoList.Adapter = tgadpt;
				} catch (System.Net.WebException exweb) {
					Alert("Error", "Connection Error: Check WiFi");
					Log.Error(TAG, exweb.Message);
				} catch (Exception ex) {
					Alert("Error", "Loading Togo Job Failed");
					Log.Error(TAG, ex.Message);
				}
				lbFinish.Text = "<Table";
				AppDomain.CurrentDomain.SetData (Current.STATE, AppState.ToGo);
			} else if (layoutshow.Tag.ToString() == "choiceLayout") {
				choiceBtOK.SetBackgroundColor(Android.Graphics.Color.Transparent);
			}
			
			layoutshow.Visibility = ViewStates.Visible;
		}

		/// <summary>
		/// Asks the service for the active food set and treats 0 as a failure. On any failure,
		/// FOODSET is filled only if it is still unset, using the first food set the menu
		/// enumerates.
		/// </summary>
		private void GetFoodSetID ()
		{
			try {
				CoreTabletService foodsetsrv = new CoreTabletService ();
				foodsetsrv.Url = string.Format ("http://{0}:9098/Tablet", AppDomain.CurrentDomain.GetData (Current.SERVERIP));
				int tfoodset = foodsetsrv.GetFoodSetID ();
				foodsetsrv.Dispose ();
				
				if (tfoodset == 0) {
					throw new Exception("foodset=0");
				}
				
				AppDomain.CurrentDomain.SetData (Current.FOODSET, foodsetsrv.GetFoodSetID ());
			} catch {
				if (AppDomain.CurrentDomain.GetData (Current.FOODSET) == null) {
					foreach (FoodSet foodsetitem in foodmenu.FoodSetList.Values) {
						AppDomain.CurrentDomain.SetData (Current.FOODSET, foodsetitem.FoodSetID);
						break;
					}
				}
			}
		}
		
		/// <summary>
		/// Builds TICKETINDEX from TicketList in its enumeration order and makes the first ticket
		/// current, with the counter at "1 / n". A job with no tickets makes ticketindex[0] throw.
		/// </summary>
		private void LoadTicket() {
			ArrayList ticketindex = new ArrayList();
			foreach (Ticket ticketitem in CurrentJob.TicketList.Values) {
				ticketindex.Add(ticketitem.TicketID);
			}
			
			AppDomain.CurrentDomain.SetData (Current.TICKETINDEX, ticketindex);
			AppDomain.CurrentDomain.SetData (Current.TICKET, CurrentJob.TicketList[(string) ticketindex[0]].TicketID);
			
			CurrentJob.BindFoodList(CurrentJob.TicketList[(string) ticketindex[0]].TicketID);
			
			lbTotal.Text = string.Format("Total: ${0}", CurrentJob.TicketList[(string) ticketindex[0]].GrandTotal);
			
			this.lbTicketShowBottom.Text = string.Format ("{0} / {1}", 1, ticketindex.Count);
		}
		
		/// <summary>
		/// Shows a one-button dialog; the OK callback does nothing beyond closing it.
		/// </summary>
		private void Alert(string title, string desc) {
			AlertDialog.Builder alert = new AlertDialog.Builder(this);
			alert.SetTitle(title);
	        alert.SetMessage(desc);
	        alert.SetPositiveButton("OK", (c, e) => { return; });
	        alert.Show();
		}
		
		/// <summary>
		/// Appends a row to the local history table with an auto id, table name, food name, food
		/// info and an "s"-pattern timestamp. Single quotes are stripped from the three texts
		/// before binding, and a null text would throw on Replace.
		/// </summary>
		private void InsertHistory(string tablename, string foodname, string foodinfo) {
			SQLiteDatabase hisdb = historydb.WritableDatabase;
			hisdb.ExecSQL ("INSERT INTO history VALUES(NULL, ?, ?, ?, ?);",
				new Java.Lang.Object[] {
					tablename.Replace("'", string.Empty),
					foodname.Replace("'", string.Empty),
					foodinfo.Replace("'", string.Empty),
					DateTime.Now.ToString("s") });
		}
	}
}
