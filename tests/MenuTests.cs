/*
 * End-to-end tests of the ordering screen. Each test opens a table through the harness, then taps
 * views, picks list items and types into fields. It checks either the screen dump or, through
 * Part, the dump of a single list. The tests cover category and food set navigation, adding foods
 * with and without choice groups, the order type switch, modifiers with comments and extra prices,
 * and the guest number, following prices through to the drawer total.
 */
using Xunit;

namespace SmileTablet.Tests
{
    public class MenuTests
    {
        [Fact]
        public void Menu_ShowsCategoriesAndFoods_Home_FoodSets_AndBack()
        {
            using (Tablet tablet = new Tablet())
            {
                // OpenTable leaves the menu at the top of the Lunch food set.
                tablet.OpenTable();
                Assert.Contains("#0: Mains [bg #99000000]\n    #1: Drinks", tablet.Part("menuLayout"));
                Assert.Contains("TextView lbCategory: Lunch :: \n", tablet.Screen);

                // Picking a category shows its subcategories; picking one of those lists its foods
                // and extends the breadcrumb.
                tablet.Do("item menuLayout 0");
                Assert.Contains("#0: Noodle Soups [bg #99000000]\n    #1: Fried Rice [bg #330000ff]", tablet.Part("menuLayout"));
                tablet.Do("item menuLayout 0");
                Assert.Contains("TextView lbCategory: Lunch ::  > Mains > Noodle Soups", tablet.Screen);
                Assert.Contains("#0: Beef Noodle Soup", tablet.Part("menuLayout"));

                tablet.Do("tap lbHome");
                Assert.Contains("TextView lbCategory: Lunch :: \n", tablet.Screen);
                Assert.Contains("#0: Mains", tablet.Part("menuLayout"));

                // The food set button shows a grid of food sets, and picking Dinner switches the
                // menu.
                Assert.Contains("GridView foodsetLayout\n  #0: Lunch [bg #88cc6600]\n  #1: Dinner", tablet.Do("tap lbFoodSet"));
                tablet.Do("item foodsetLayout 1", "item menuLayout 0");
                Assert.Contains("TextView lbCategory: Dinner ::  > Mains", tablet.Screen);
                Assert.Contains("#0: Grill [bg #99000000]\n    #1: Spring Rolls", tablet.Part("menuLayout"));

                tablet.Do("back");
                Assert.Contains("TextView lbCategory: Dinner :: \n", tablet.Screen);
                // With the food set grid open, back closes only the grid.
                Assert.Contains("RelativeLayout menuMainLayout", tablet.Do("tap lbFoodSet", "back"));
                Assert.DoesNotContain("foodsetLayout", tablet.Screen);
            }
        }

        [Fact]
        public void AddFood_WithoutOptions_IsAddedAtOnce()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();

                // This picks Mains, then Fried Rice, which is added at once as order 01.
                string screen = tablet.Do("item menuLayout 0", "item menuLayout 1");

                Assert.Contains("toast: Add Fried Rice", screen);
                Assert.Contains("TextView lbLastOrder: 01 : Fried Rice", screen);
                Assert.Contains("TextView lbFinish: Finish", screen);
                Assert.Contains("RelativeLayout menuMainLayout", screen);
                // The drawer lists each order with its number, state and price.
                Assert.Contains("#0: 01: Fried Rice | NEW | $8.00", tablet.Do("tap btDrawerToggle"));
                Assert.Contains("TextView lbTotal: Total: $8.00", tablet.Screen);
            }
        }

        [Fact]
        public void AddFood_WithOptions_AsksTheRequiredOnes_ChecksThem_AndAddsThePricedOrder()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();

                // This picks Mains, Noodle Soups, then Beef Noodle Soup, and the dialog for its
                // required Noodle group opens at once.
                string screen = tablet.Do("item menuLayout 0", "item menuLayout 0", "item menuLayout 0");
                Assert.Contains("-- dialog: Noodle\n  TextView tvChoiceDesc: This option is required and can select only one item.", screen);
                // Pressing OK with nothing picked gives a toast and keeps the dialog open.
                Assert.Contains("toast: Select one or more choice", tablet.Do("tap choiceBTOK"));

                // Confirming the food with the required group empty gives an alert naming that
                // group.
                tablet.Do("tap choiceBTCancel", "tap btChoiceOK");
                Assert.Contains("-- alert: Option Required\n  message: 'Noodle'", tablet.Screen);
                // Noodle takes one item, so picking item 2 after item 0 keeps only Rice Noodle.
                tablet.Do("button OK", "item lbChoiceGroup 0", "item choiceChoiceList 0", "item choiceChoiceList 2", "tap choiceBTOK");
                Assert.Contains("#0: Noodle | Required | Rice Noodle  [+$0.50]\n    #1: Toppings", tablet.Part("lbChoiceGroup"));

                screen = tablet.Do("item lbChoiceGroup 1");
                Assert.Contains("-- dialog: Toppings\n  TextView tvChoiceDesc: This option can select for multiple items.", screen);
                // Toppings takes several items, so Egg and Extra Beef both stay.
                tablet.Do("item choiceChoiceList 0", "item choiceChoiceList 1", "tap choiceBTOK");
                Assert.Contains("#1: Toppings | Egg  [+$1.00], Extra Beef  [+$2.50]", tablet.Part("lbChoiceGroup"));

                screen = tablet.Do("tap btChoiceOK");
                Assert.Contains("toast: Add Beef Noodle Soup Rice Noodle, Egg, Extra Beef", screen);
                Assert.Contains("RelativeLayout menuMainLayout", screen);
                tablet.Do("tap btDrawerToggle");
                // The total of 13.50 includes the 0.50, 1.00 and 2.50 choice prices.
                Assert.Contains("#0: 01: Beef Noodle Soup | NEW | Rice Noodle, Egg, Extra Beef | $13.50", tablet.Part("lbDrawerOrder"));
                Assert.Contains("TextView lbTotal: Total: $13.50", tablet.Screen);
                // The list behind options menu item 2 shows the order with its table and choices.
                Assert.Contains("| Table 1 | Beef Noodle Soup | Rice Noodle, Egg, Extra Beef", tablet.Do("menu 2"));

                // Back from that list, the soup is picked again; cancelling the choice screen
                // drops the order, so the last order stays 01.
                tablet.Do("back", "item menuLayout 0", "item choiceChoiceList 1", "tap choiceBTOK");
                screen = tablet.Do("tap btChoiceCancel");
                Assert.Contains("#0: Beef Noodle Soup", tablet.Part("menuLayout"));
                Assert.DoesNotContain("choiceLayout", screen);
                Assert.Contains("TextView lbLastOrder: 01 : Beef Noodle Soup", screen);

                // Another soup is started and Home is tapped instead of confirming it; Green Tea
                // then becomes order 02.
                tablet.Do("item menuLayout 0", "item choiceChoiceList 1", "tap choiceBTOK", "tap lbHome", "item menuLayout 1", "item menuLayout 0");
                Assert.Contains("TextView lbLastOrder: 02 : Green Tea", tablet.Screen);
            }
        }

        [Fact]
        public void OrderType_CyclesDineInTogoDontMake_AndNamesTheOrder()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();
                tablet.Do("item menuLayout 0", "item menuLayout 0", "item menuLayout 0", "item choiceChoiceList 0", "tap choiceBTOK");
                Assert.Contains("TextView lbOrderType: DineIn", tablet.Screen);

                // Each tap moves the type from DineIn to Togo, then to Don't Make, and back to
                // DineIn.
                Assert.Contains("TextView lbOrderType: Togo", tablet.Do("tap lbOrderType"));
                Assert.Contains("TextView lbOrderType: Don't Make", tablet.Do("tap lbOrderType"));
                Assert.Contains("TextView lbOrderType: DineIn", tablet.Do("tap lbOrderType"));
                // The tag follows the food name after two spaces for Togo and one for Don't Make,
                // as in BindFoodList.
                Assert.Contains("TextView lbLastOrder: 01 : Beef Noodle Soup  <Togo> Thin", tablet.Do("tap lbOrderType", "tap btChoiceOK"));

                tablet.Do("item menuLayout 0", "item choiceChoiceList 0", "tap choiceBTOK", "tap lbOrderType", "tap lbOrderType", "tap btChoiceOK");
                Assert.Contains("TextView lbLastOrder: 02 : Beef Noodle Soup <Don't Make> Thin", tablet.Screen);
            }
        }

        [Fact]
        public void Modifiers_TakePrefixesCommentAndExtra_AndAPricedAddCounts()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();
                tablet.Do("item menuLayout 0", "item menuLayout 0", "item menuLayout 0", "item choiceChoiceList 0", "tap choiceBTOK");

                // A prefix button applies to the next picked modifier item and is shown
                // highlighted.
                string screen = tablet.Do("tap lbModifier", "tap lbFoodModifier_add", "item FoodModifierDialog_ListView 1");
                Assert.Contains("-- dialog: Item Modifier\n  TextView FoodModifier_ModifyText: Add Cheese\n", screen);
                Assert.Contains("TextView lbFoodModifier_add: Add [bg #88ff0000]", screen);
                tablet.Do("tap lbFoodModifier_no", "item FoodModifierDialog_ListView 0", "tap lbFoodModifier_less", "item FoodModifierDialog_ListView 2",
                    "type FoodModifier_Comment spicy", "type FoodModifier_Extra sauce", "type FoodModifier_ExtraAmount 1.25");
                Assert.Contains("TextView FoodModifier_ModifyText: Add Cheese, No Onion, Less Salt", tablet.Screen);
                // A non-numeric extra price gives a toast and keeps the dialog open.
                Assert.Contains("toast: Enter the extra price as a number", tablet.Do("type FoodModifier_ExtraAmount one", "tap btOK"));
                Assert.Contains("-- dialog: Item Modifier", tablet.Screen);

                screen = tablet.Do("type FoodModifier_ExtraAmount 1.25", "tap btOK");
                // The summary joins the modifiers, the comment, and the extra with its price.
                Assert.Contains("TextView lbModifierCmt: Add Cheese, No Onion, Less Salt, spicy, sauce=$1.25", screen);
                Assert.Contains("TextView FoodModifier_ModifyText: Add Cheese, No Onion, Less Salt", tablet.Do("tap lbModifier"));
                Assert.Contains("EditText FoodModifier_Comment: spicy", tablet.Screen);

                // Cancelling the reopened dialog keeps the saved modifiers.
                tablet.Do("tap btCancel", "tap btChoiceOK", "tap btDrawerToggle");
                // The drawer shows line breaks as a literal backslash-n. The priced Add modifier
                // counts, so 11.50 includes both 0.75 and the 1.25 extra.
                Assert.Contains("#0: 01: Beef Noodle Soup | NEW | Thin, Add Cheese $0.75, No Onion, Less Salt\\nCmt: spicy\\nExtra: sauce=$1.25 | $11.50", tablet.Part("lbDrawerOrder"));
                Assert.Contains("TextView lbTotal: Total: $11.50", tablet.Screen);

                // A long press reopens the order. Clearing both extra fields removes the Extra
                // line and takes 1.25 off the price, 11.50 - 1.25 = 10.25, and the order stays 01.
                tablet.Do("hold lbDrawerOrder 0", "tap lbModifier", "type FoodModifier_Extra ", "type FoodModifier_ExtraAmount ", "tap btOK", "tap btChoiceOK", "tap btDrawerToggle");
                Assert.Contains("#0: 01: Beef Noodle Soup | NEW | Thin, Add Cheese $0.75, No Onion, Less Salt\\nCmt: spicy | $10.25", tablet.Part("lbDrawerOrder"));
            }
        }

        [Fact]
        public void GuestNumber_StaysWithin1And99_AndGroupsTheDrawer()
        {
            using (Tablet tablet = new Tablet())
            {
                tablet.OpenTable();

                // Tapping down shows 1, and two taps up then show 3.
                Assert.Contains("TextView lbGuestNum: 1\n", tablet.Do("tap lbGuestDown"));
                Assert.Contains("TextView lbGuestNum: 3\n", tablet.Do("tap lbGuestUp", "tap lbGuestUp"));
                // Green Tea goes to guest 3 and Cola to guest 1.
                tablet.Do("item menuLayout 1", "item menuLayout 0", "tap lbGuestDown", "tap lbGuestDown", "item menuLayout 1");
                // The drawer lists guest 1's Cola ahead of guest 3's tea and numbers them in that
                // order.
                Assert.Contains("#0: 01: Cola | NEW | $2.50\n      #1: 02: Green Tea | NEW | $2.00", tablet.Do("tap btDrawerToggle"));

                // Starting from guest 1, 99 taps up would reach 100 without a cap, but the number
                // stops at 99.
                for (int i = 0; i < 99; i++)
                {
                    tablet.Do("tap lbGuestUp");
                }
                Assert.Contains("TextView lbGuestNum: 99\n", tablet.Screen);
            }
        }
    }
}
