/*
 * Defines the story steps the game can wait on, and a two-way mapping between each step and a
 * snake_case string key. The Action enum and the private _actions array are kept in the same
 * order, so an enum value's integer is its index into the array. ActionToString reads the array by
 * index, and StringToAction scans it to recover the enum value.
 */
namespace Assets.Scripts
{
    /// <summary>
    /// Order matters: each member's integer value must equal the index of its string in _actions.
    /// Inserting or moving a member without doing the same in the array shifts every later mapping.
    /// </summary>
    public enum Action
    {
        /// <summary>
        /// None is 0 and pairs with the empty string at index 0 of _actions.
        /// </summary>
        None,

        CleanPlates,
        GoToBathroomDoor,
        GoToKitchenDay2,
        SitAtTheTable,
        EatCereal,
        CleanBowl,
        OpenCupboard,
        CheckBin,
        Cook,
        GoToLivingRoom,
        TakeLaptop,
        LaptopSearchButton,
        BackButtonPressed,
        OpenDoor,
        DrinkWater,
        TakeShower,
        GetChanged,
        GoRunning,
        GoToKitchenDay4,
        WriteReport,
        Day2WorkStart,
        FindPen,
        Day2WorkContinue,
        Day5GetWorkDone,
        LandOnBulimiaPage,
        Day2StartSeriousConversation,
        GoToBed,
        CallJoe,
        FinishCallWithJoe,
        GoShoppingNetflixAndChill,
        WatchMoviesWine,
        WatchMoviesSnacks,
        GetToSupermarketDay3NetflixAndChill,
        WaitForTheRelease,
        Day4BackToWork,
        MomMessageRead,
        CallJoeToRant,
        FinishRantCallWithJoe,
        EnterBedroomDay4,
        BrushTeeth,
        GoToBedDay4
    }

    public static class AwaitableAction
    {
        /// <summary>
        /// These public fields are not readonly. _actions takes their values once, when the class
        /// initializes, so reassigning one of them later does not change what the mapping methods
        /// use.
        /// </summary>
        public static string CleanPlates = "clean_plates";
        public static string GoToBathroomDoor = "go_to_bathroom_door";
        public static string GoToKitchenDay2 = "go_to_kitchen_day2";
        public static string SitAtTheTable = "sit_at_the_table";
        public static string EatCereal = "eat_cereal";
        public static string CleanBowl = "clean_bowl";
        public static string OpenCupboard = "open_cupboard";
        public static string CheckBin = "check_bin";
        public static string Cook = "cook";
        public static string GoToLivingRoom = "go_to_living_room";
        public static string TakeLaptop = "take_laptop";
        public static string LaptopSearchButton = "laptop_search_button";
        public static string BackButtonPressed = "back_button_pressed";
        public static string OpenDoor = "open_door";
        public static string DrinkWater = "drink_water";
        public static string TakeShower = "take_shower";
        public static string GetChanged = "get_changed";
        public static string GoRunning = "go_running";
        public static string GoToKitchenDay4 = "go_to_kitchen_day4";
        public static string WriteReport = "write_report";
        public static string Day2WorkStart = "day_2_work_start";
        public static string FindPen = "find_pen";
        public static string Day2WorkContinue = "day_2_work_continue";
        public static string Day5GetWorkDone = "day_5_get_work_done";
        public static string LandOnBulimiaPage = "land_on_bulimia_page";
        public static string Day2StartSeriousConversation = "day_2_start_serious_conversation";
        public static string GoToBed = "go_to_bed";
        public static string CallJoe = "call_joe";
        public static string FinishCallWithJoe = "finish_call_with_joe";
        public static string GoShoppingNetflixAndChill = "go_shopping_netflix_and_chill";
        public static string WatchMoviesWine = "watch_movies_wine";
        public static string WatchMoviesSnacks = "watch_movies_snacks";
        public static string GetToSupermarketDay3NetflixAndChill = "get_to_supermarket_day_3_netflix_and_chill";
        public static string WaitForTheRelease = "wait_for_the_release";
        public static string Day4BackToWork = "day_4_back_to_work";
        public static string MomMessageRead = "mom_message_read";
        public static string CallJoeToRant = "call_joe_to_rant";
        public static string FinishRantCallWithJoe = "finish_rant_call_with_joe";
        public static string EnterBedroomDay4 = "enter_bedroom_day_4";
        public static string BrushTeeth = "brush_teeth";
        public static string GoToBedDay4 = "go_to_bed_day_4";

        /// <summary>
        /// Static field initializers run in textual order, so this array must stay below the string
        /// fields it reads; declared above them, it would be filled with nulls. Its length is 41,
        /// one more than the number of named actions, because of the leading empty string for None.
        /// </summary>
        private static string[] _actions = new string[]
        {
            "", CleanPlates, GoToBathroomDoor, GoToKitchenDay2, SitAtTheTable,
            EatCereal, CleanBowl, OpenCupboard, CheckBin, Cook, GoToLivingRoom,
            TakeLaptop, LaptopSearchButton, BackButtonPressed, OpenDoor,
            DrinkWater, TakeShower, GetChanged, GoRunning, GoToKitchenDay4,
            WriteReport, Day2WorkStart, FindPen, Day2WorkContinue, Day5GetWorkDone,
            LandOnBulimiaPage, Day2StartSeriousConversation, GoToBed, CallJoe,
            FinishCallWithJoe, GoShoppingNetflixAndChill, WatchMoviesWine, WatchMoviesSnacks,
            GetToSupermarketDay3NetflixAndChill, WaitForTheRelease, Day4BackToWork, MomMessageRead,
            CallJoeToRant, FinishRantCallWithJoe, EnterBedroomDay4, BrushTeeth, GoToBedDay4
        };

        /// <summary>
        /// Casts the enum to int and uses it as an index, so Action.Cook (9) returns "cook". An
        /// integer cast to Action outside 0–40 throws IndexOutOfRangeException.
        /// </summary>
        public static string ActionToString(Action action)
        {
            return _actions[(int)action];
        }

        /// <summary>
        /// Linear search over _actions that returns the first index whose string is equal. For
        /// example, "cook" is found at i = 9 and returned as Action.Cook. Both an unknown string
        /// and the empty string give None, the first through the fallback below and the second by
        /// matching index 0.
        /// </summary>
        public static Action StringToAction(string action)
        {
            for (int i = 0; i < _actions.Length; i++) {
                if (_actions[i] == action) {
                    return (Action)i;
                }
            }
            return Action.None;
        }

    }
}
