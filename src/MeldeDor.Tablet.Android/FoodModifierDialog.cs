/*
 * Lets the user build a set of food modifiers. The user taps a prefix label (No, Add, More, Less
 * or Sub, ids 1 to 5) and then taps choices in the list. The adapter's SelectedItems dictionary
 * holds the picks, keyed by choice id with the prefix id as its value, and the summary label is
 * rebuilt after every change. OK turns that dictionary into ModifierSelected's choice list, copies
 * the text fields, publishes the result in AppDomain data, sets DialogResult and dismisses.
 * SetSelectedItem does the reverse, loading whatever ModifierSelected holds back into the controls
 * and the adapter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
	class FoodModifierDialog : Dialog
	{
		Context context;
		
		FoodModifierAdapter choiceadpt;
		ListView lvChoice;
		TextView lbTextModifier;
		
		TextView lbNo, lbAdd, lbMore, lbLess, lbSub;
		/// <summary>
		/// Starts at 1, so choices tapped before any prefix label get the "No" prefix.
		/// </summary>
		int currentprefix = 1;
		EditText inComment, inExtra, inExtraPrice;
		
		public Order ModifierSelected;

		public bool DialogResult = false;	
		public string ModifyText;
		
		public FoodModifierDialog(Context c) : base(c)
		{
			this.context = c;
			
			InitializeComponent();
		}
		
		void InitializeComponent()
		{
			ModifierSelected = new Order();
			
			LayoutInflater layoutInflater = (LayoutInflater)context.GetSystemService(global::Android.Content.Context.LayoutInflaterService);
			View modcontainer = layoutInflater.Inflate(Resource.Layout.FoodModifierDialog, null);			
			AddContentView(modcontainer, new ViewGroup.LayoutParams(global::Android.Views.ViewGroup.LayoutParams.MatchParent, global::Android.Views.ViewGroup.LayoutParams.MatchParent));
			SetCanceledOnTouchOutside(false);
						
			
			lbTextModifier = modcontainer.FindViewById<TextView>(Resource.Id.FoodModifier_ModifyText);
			
			lbNo = modcontainer.FindViewById<TextView>(Resource.Id.lbFoodModifier_no);
			lbNo.Click += new EventHandler(lbPrefix_Click);
			
			lbAdd = modcontainer.FindViewById<TextView>(Resource.Id.lbFoodModifier_add);
			lbAdd.Click += new EventHandler(lbPrefix_Click);
			
			lbMore = modcontainer.FindViewById<TextView>(Resource.Id.lbFoodModifier_more);
			lbMore.Click += new EventHandler(lbPrefix_Click);
			
			lbLess = modcontainer.FindViewById<TextView>(Resource.Id.lbFoodModifier_less);
			lbLess.Click += new EventHandler(lbPrefix_Click);
			
			lbSub = modcontainer.FindViewById<TextView>(Resource.Id.lbFoodModifier_sub);
			lbSub.Click += new EventHandler(lbPrefix_Click);

			choiceadpt = new FoodModifierAdapter(context);
			lvChoice = modcontainer.FindViewById<ListView>(Resource.Id.FoodModifierDialog_ListView);
			lvChoice.Adapter = choiceadpt;
			lvChoice.ChoiceMode = ChoiceMode.Single;
			lvChoice.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(lvChoice_ItemClick);
			
			inComment = modcontainer.FindViewById<EditText>(Resource.Id.FoodModifier_Comment);
			inExtra = modcontainer.FindViewById<EditText>(Resource.Id.FoodModifier_Extra);
			inExtraPrice = modcontainer.FindViewById<EditText>(Resource.Id.FoodModifier_ExtraAmount);
			
			TextView btOK = modcontainer.FindViewById<TextView>(Resource.Id.btOK);
			btOK.Click += new EventHandler(btOK_Click);
			TextView btCancel = modcontainer.FindViewById<TextView>(Resource.Id.btCancel);
			btCancel.Click += new EventHandler(btCancel_Click);
		}

		
		void lvChoice_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			FoodMenu foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
			
			// A tap toggles the choice, whatever prefix is current. Example: with prefix 3
			// current, tapping choice 7 stores {7:3}, and tapping it again removes it. To change a
			// choice's prefix it has to be removed and tapped again.
			if(choiceadpt.SelectedItems.ContainsKey(Convert.ToInt32(e.Id)))
			{
				choiceadpt.SelectedItems.Remove(Convert.ToInt32(e.Id));
			}
			else
			{
				choiceadpt.SelectedItems.Add(Convert.ToInt32(e.Id), currentprefix);
			}
			
			
			
			// The summary is rebuilt from scratch rather than appended. Example: {7:3, 9:1} gives
			// "More <name of 7>, No <name of 9>".
			lbTextModifier.Text = string.Empty;
			foreach(KeyValuePair<int, int> keypairvalue in choiceadpt.SelectedItems)
			{
				if(lbTextModifier.Text.Length > 0) lbTextModifier.Text += ", ";
				
				switch(keypairvalue.Value)
				{
					case 1:
						lbTextModifier.Text += "No ";
						break;
					case 2:
						lbTextModifier.Text += "Add ";
						break;
					case 3:
						lbTextModifier.Text += "More ";
						break;
					case 4:
						lbTextModifier.Text += "Less ";
						break;
					case 5:
						lbTextModifier.Text += "Sub ";
						break;
				}
				lbTextModifier.Text += foodmenu.FoodModifierList[keypairvalue.Key].ChoiceName;
			}
			
			
			
			// Lets the adapter redraw rows so their selected state matches SelectedItems.
			choiceadpt.NotifyDataSetChanged();
		}
		
		void lbPrefix_Click(object sender, EventArgs e)
		{
			TextView lb = (TextView)sender;
			// Each prefix label's Tag holds its prefix id as text, and these ids must match the 1
			// to 5 cases used in the switches below.
			currentprefix = Convert.ToInt32(lb.Tag.ToString());
			
			ClearBackgroundColor();
			
			lb.SetBackgroundColor(Android.Graphics.Color.ParseColor("#88ff0000"));
		}
		
		void ClearBackgroundColor()
		{
			lbNo.SetBackgroundColor(Android.Graphics.Color.Transparent);
			lbAdd.SetBackgroundColor(Android.Graphics.Color.Transparent);
			lbMore.SetBackgroundColor(Android.Graphics.Color.Transparent);
			lbLess.SetBackgroundColor(Android.Graphics.Color.Transparent);
			lbSub.SetBackgroundColor(Android.Graphics.Color.Transparent);
		}

		void btOK_Click (object sender, EventArgs e)
		{
			decimal extraprice = 0;
			// An empty price is allowed and counts as 0. Non-numeric text returns before anything
			// is changed, so the dialog stays open with its state intact.
			if(inExtraPrice.Text.Trim().Length > 0 && !decimal.TryParse(inExtraPrice.Text, out extraprice))
			{
				Toast.MakeText(context, "Enter the extra price as a number", ToastLength.Short).Show();
				return;
			}
			
			FoodMenu foodmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
			if(choiceadpt!=null)
			{
				// Clearing first means pressing OK again, or on a reused ModifierSelected,
				// replaces the choices instead of duplicating them.
				ModifierSelected.OrderChoiceList.Clear();
				
				foreach(KeyValuePair<int, int> keypairvalue in choiceadpt.SelectedItems)
				{
					string prefix = string.Empty;
					string additionalprice = string.Empty;
					int prefixid = keypairvalue.Value;
					int choiceid = keypairvalue.Key;
					
					switch(prefixid)
					{
						case 1:
							prefix = "No ";
							break;
						case 2:
							prefix = "Add ";
							// Only the Add prefix shows a price in the text, and only when the
							// price is above zero. Example: a price of 1.5 appends " " plus 1.5 in
							// currency format. ChoicePrice is still passed below for every prefix.
							if(foodmenu.FoodModifierList[choiceid].ChoicePrice > 0)
							{
								additionalprice = string.Format(" {0:c}", foodmenu.FoodModifierList[choiceid].ChoicePrice);
							}
							break;
						case 3:
							prefix = "More ";
							break;
						case 4:
							prefix = "Less ";
							break;
						case 5:
							prefix = "Sub ";
							break;
					}
					
					ModifierSelected.InsertOrderChoice( OrderChoice.OrderChoiceTypeValue.Modifier, 
				                                       choiceid, 
				                                       prefix + foodmenu.FoodModifierList[choiceid].ChoiceName + additionalprice, 
				                                       prefix + foodmenu.FoodModifierList[choiceid].ChoiceNameAlt + additionalprice, 
				                                       foodmenu.FoodModifierList[choiceid].ChoicePrice, "+", 
				                                       prefixid, 
														OrderChoice.OrderChoiceStatusValue.A,
				                                       foodmenu.FoodModifierList[choiceid].ChoiceSorting);
				}
				
			}
			// Taken from the label, so it matches the summary as last rebuilt by the item clicks
			// or by SetSelectedItem.
			ModifyText = lbTextModifier.Text;	
			ModifierSelected.OrderComment = inComment.Text;
			ModifierSelected.ExtraText = inExtra.Text;
			
			if(inExtraPrice.Text.Trim().Length == 0) 
				ModifierSelected.ExtraAmount = 0;
			else
				ModifierSelected.ExtraAmount = extraprice;
			
			// Also published under the "modifierselected" key, so it can be read without holding a
			// reference to this dialog.
			AppDomain.CurrentDomain.SetData("modifierselected", ModifierSelected);
			
			DialogResult = true;
			Dismiss();
		}
		
		void btCancel_Click (object sender, EventArgs e)
		{
			DialogResult = false;
			Dismiss();
		}
		
		/// <summary>
		/// Must run after ModifierSelected has been set. It refills the comment and extra fields,
		/// the summary label and SelectedItems from its OrderChoiceList.
		/// </summary>
		public void SetSelectedItem()
		{
			if(ModifierSelected != null)
			{
				choiceadpt.SelectedItems.Clear();

				inComment.Text = ModifierSelected.OrderComment;
				inExtra.Text = ModifierSelected.ExtraText;
				// Formatting with "0.00" turns an amount of 0 into "0.00", which OK parses back as
				// 0.
				inExtraPrice.Text = ModifierSelected.ExtraAmount.ToString("0.00");
				
				lbTextModifier.Text = string.Empty;
				foreach(OrderChoice choice in ModifierSelected.OrderChoiceList.Values)
				{
					if(lbTextModifier.Text.Length > 0) lbTextModifier.Text += ", ";
					
					switch(choice.PrefixID)
					{
						case 1:
							lbTextModifier.Text += "No ";
							break;
						case 2:
							lbTextModifier.Text += "Add ";
							break;
						case 3:
							lbTextModifier.Text += "More ";
							break;
						case 4:
							lbTextModifier.Text += "Less ";
							break;
						case 5:
							lbTextModifier.Text += "Sub ";
							break;
					}
					lbTextModifier.Text += ((FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU)).FoodModifierList[choice.ChoiceID].ChoiceName;
					
					choiceadpt.SelectedItems.Add(choice.ChoiceID, choice.PrefixID);
				}
				
				choiceadpt.NotifyDataSetChanged();
			}
		}
	}
}
