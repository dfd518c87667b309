/*
 * Wraps ChoiceAdapter in a dialog where the user picks choices for the option named by the
 * CHOICEOPTION slot. That slot must be set before construction, because the adapter is built
 * there. Callers call SetDescription and SetSelectedData before showing the dialog, and
 * SetDescription sets the required flag that the OK button checks. OK refuses an empty selection
 * for a required option. Otherwise it stores the selected ids in ChoiceSelected under the current
 * option id, replacing any earlier entry, and sets DialogResult true. Cancel sets DialogResult
 * false and leaves ChoiceSelected untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using TeldaNor.MeldeDor.Library.Android.Objects;

namespace TeldaNor.MeldeDor.Tablet
{
    class ChoiceDialog : Dialog
    {
        private Context context;
        private ListView lvChoice;
        private ChoiceAdapter choiceadpt;
        private TextView tvChoiceDesc;
        private bool isrequired;

        /// <summary>
        /// Maps a choice option id to the choice ids picked for it. SetSelectedData reads it to
        /// restore earlier picks.
        /// </summary>
        public Dictionary<int, int[]> ChoiceSelected;
        public ArrayList ChoiceOptionList;

        public bool DialogResult;

        public ChoiceDialog(Context c)
            : base(c)
        {
            context = c;
            ChoiceSelected = new Dictionary<int, int[]>();
            InitializeComponent();
        }

        public ChoiceDialog(Context c, int theme)
            : base(c, theme)
        {
            context = c;
            ChoiceSelected = new Dictionary<int, int[]>();
            InitializeComponent();
        }

        /// <summary>
        /// Initialize Component
        /// </summary>
        private void InitializeComponent()
        {
            LayoutInflater inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            View dialogView = inflater.Inflate(Resource.Layout.DialogChoice, null);
            AddContentView(dialogView, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.FillParent));
            SetCanceledOnTouchOutside(false);

            TextView btOK = dialogView.FindViewById<TextView>(Resource.Id.choiceBTOK);
            btOK.Click += delegate(object sender, EventArgs e) {
                // --------- Select Item from ChoiceAdapter
                if (choiceadpt != null)
                {
                    if (choiceadpt.SelectedItems.Count == 0 && isrequired)
                    {
                        Toast.MakeText(context, "Select one or more choice", ToastLength.Short).Show();
                        return;
                    }
                    else
                    {
                        if (ChoiceSelected.ContainsKey((int)AppDomain.CurrentDomain.GetData(Current.CHOICEOPTION)))
                        {
                            ChoiceSelected.Remove((int)AppDomain.CurrentDomain.GetData(Current.CHOICEOPTION));
                        }

                        ChoiceSelected.Add((int)AppDomain.CurrentDomain.GetData(Current.CHOICEOPTION), (int[])choiceadpt.SelectedItems.ToArray(typeof(int)));
                    }
                }
                // -----------------------------------

                this.DialogResult = true;
                Dismiss();
            };

            TextView btCancel = dialogView.FindViewById<TextView>(Resource.Id.choiceBTCancel);
            btCancel.Click += delegate(object sender, EventArgs e) {
                this.DialogResult = false;
                this.Dismiss();
            };

            tvChoiceDesc = dialogView.FindViewById<TextView>(Resource.Id.tvChoiceDesc);
            
            choiceadpt = new ChoiceAdapter(context);
            lvChoice = dialogView.FindViewById<ListView>(Resource.Id.choiceChoiceList);
            lvChoice.Adapter = choiceadpt;
            lvChoice.ChoiceMode = ChoiceMode.Single;
            lvChoice.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(lvChoice_ItemClick);
        }

        /// <summary>
        /// e.Id is the ChoiceID from ChoiceAdapter.GetItemId. A multi-choice option toggles the
        /// tapped id, so tapping 3 twice leaves it unselected. A single-choice option clears the
        /// selection first, so at most one id stays selected.
        /// </summary>
        void lvChoice_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var fmenu = (FoodMenu)AppDomain.CurrentDomain.GetData(Current.MENU);
            if (fmenu.FoodList[(int)AppDomain.CurrentDomain.GetData(Current.FOOD)].FoodChoiceOptionList[(int)AppDomain.CurrentDomain.GetData(Current.CHOICEOPTION)].ChoiceMulti == true)
            {
                if (choiceadpt.SelectedItems.Contains((int)e.Id))
                {
                    choiceadpt.SelectedItems.Remove((int)e.Id);
                }
                else
                {
                    choiceadpt.SelectedItems.Add((int)e.Id);
                }
            }
            else
            {
                choiceadpt.SelectedItems.Clear();
                choiceadpt.SelectedItems.Add((int)e.Id);
            }
            // Redraws the list so GetView reapplies the highlights.
            choiceadpt.NotifyDataSetChanged();
        }

        /// <summary>
        /// set selected index data before show dialog
        /// </summary>
        /// <param name="coptid"></param>
        public void SetSelectedData(int coptid)
        {
            // -------- Set Selected ChoiceID (Previous Selected item)
            if (ChoiceSelected.ContainsKey(coptid))
            {
                // Adds to SelectedItems without clearing it first, so ids already present are
                // added again.
                int[] selectedid = ChoiceSelected[coptid];
                foreach (int item in selectedid)
                {
                    choiceadpt.SelectedItems.Add(item);
                }
            }
        }

        /// <summary>
        /// set description data before show dialog
        /// </summary>
        /// <param name="isrequire"></param>
        /// <param name="ismultichoice"></param>
        public void SetDescription(bool isrequire,bool ismultichoice)
        {
            // Builds one sentence from the two flags. Required and single gives "This option is
            // required and can select only one item." Not required and multi gives "This option
            // can select for multiple items."
            tvChoiceDesc.Text = "This option";
            if (isrequire)
            {
                tvChoiceDesc.Text += " is required";
                isrequired = true;
            }
            else
            {
                isrequired = false;
            }

            if (ismultichoice)
            {
                if (isrequire)
                {
                    tvChoiceDesc.Text += " and";
                }
                tvChoiceDesc.Text += " can select for multiple items";
            }
            else
            {
                if (isrequire)
                {
                    tvChoiceDesc.Text += " and";
                }
                tvChoiceDesc.Text += " can select only one item";
            }
            tvChoiceDesc.Text += ".";

            // When neither flag is set, this replaces the whole sentence built above.
            if (!isrequire && !ismultichoice)
            {
                tvChoiceDesc.Text = "Selected as needed.";
            }
        }
    }
}
