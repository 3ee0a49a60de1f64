/*
 * Runs the results pop-up shown after a race. On Start it pauses play, picks a title and a
 * finish-place image, then calls ShowLeaderboard. ShowLeaderboard adds the player to a copy of the
 * AI entries from TrackAverages, ranks everyone by their time at the final checkpoint, and fills
 * the name, time, prize and points labels. Midway through, it calls AddPlayerMoney, which pays the
 * player for the mode, class and place and fills RewardPos1..10; the prize labels are written only
 * after that call. Season and championship progress lives in the shared Vars object and is saved
 * with Vars.SaveGame. Each button method either stores a scene number under the PlayerPrefs key
 * LoadSceneNumber and starts LoadMaster's loading coroutine, or swaps this pop-up for a
 * race-select pop-up.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// MS and TA are only assigned in Start, so ShowLeaderboard, AddPlayerMoney and the button methods
/// all depend on Start having run first.
/// </summary>
public class PopUpMenuScript : MonoBehaviour
{
    //Vars
    public Vars Vars;
    /// <summary>
    /// Taken in Start from the GameObject named MainObject. It supplies the player's car
    /// controller, the game mode, the race type, the AI count and the final checkpoint number.
    /// </summary>
    MainScript MS;
    /// <summary>
    /// Also taken from MainObject. Its AIA list holds the AI entries whose per-checkpoint times
    /// ShowLeaderboard ranks.
    /// </summary>
    TrackAverages TA;
    //Leaderboard
    public UILabel Title;
    /// <summary>
    /// The labels form four groups. Labels 1-10 hold names in rank order and 11-20 the prize for
    /// each place. Labels 21-30 hold finish times, though label 21 is overwritten with the prize
    /// when a championship ends. Labels 31-40 hold total points at the end of a season.
    /// </summary>
    public UILabel Leaderboard_1, Leaderboard_2, Leaderboard_3, Leaderboard_4, Leaderboard_5, Leaderboard_6, Leaderboard_7, Leaderboard_8, Leaderboard_9, Leaderboard_10;
    public UILabel Leaderboard_11, Leaderboard_12, Leaderboard_13, Leaderboard_14, Leaderboard_15, Leaderboard_16, Leaderboard_17, Leaderboard_18, Leaderboard_19, Leaderboard_20;
    public UILabel Leaderboard_21, Leaderboard_22, Leaderboard_23, Leaderboard_24, Leaderboard_25, Leaderboard_26, Leaderboard_27, Leaderboard_28, Leaderboard_29, Leaderboard_30;
    public UILabel Leaderboard_31, Leaderboard_32, Leaderboard_33, Leaderboard_34, Leaderboard_35, Leaderboard_36, Leaderboard_37, Leaderboard_38, Leaderboard_39, Leaderboard_40;
    /// <summary>
    /// Activated only when MS.GameMode is 2 and deactivated otherwise, at the end of Start.
    /// </summary>
    public GameObject SeasonPointGo;

    /// <summary>
    /// Prize amounts for places 1-10, shown in labels 11-20. AddPlayerMoney fills them from the
    /// table for the current mode and class. They are display values only; the player is paid
    /// separately through Vars.AddMoney.
    /// </summary>
    int RewardPos1, RewardPos2, RewardPos3, RewardPos4, RewardPos5, RewardPos6, RewardPos7, RewardPos8, RewardPos9, RewardPos10;

    //Finished Images
    public UITexture FinTex;
    /// <summary>
    /// The ten FinishedPos_N_Text fields are looked up by name through reflection with
    /// GetField("FinishedPos_" + N + "_Text"). The default GetField finds only public instance
    /// fields, so renaming any of them or making it non-public breaks the finish image. A number
    /// outside 1..10 finds no field, and GetValue is then called on null.
    /// </summary>
    public Texture2D FinishedPos_1_Text;
    public Texture2D FinishedPos_2_Text;
    public Texture2D FinishedPos_3_Text;
    public Texture2D FinishedPos_4_Text;
    public Texture2D FinishedPos_5_Text;
    public Texture2D FinishedPos_6_Text;
    public Texture2D FinishedPos_7_Text;
    public Texture2D FinishedPos_8_Text;
    public Texture2D FinishedPos_9_Text;
    public Texture2D FinishedPos_10_Text;

    /// <summary>
    /// Adds dots as thousands separators when the number has 4 to 7 characters. For example, 1234
    /// becomes "1.234", 12345 "12.345" and 123456 "123.456". Strings of 1 to 3 or of 8 or more
    /// characters come back unchanged, so 20000 shows as "20.000" while 0 stays "0".
    /// </summary>
    string TurnIntToString(int Number)
    {
        string NumberString = Number.ToString();
        if (NumberString.Length == 4)
        {
            NumberString = NumberString.Insert(1, ".");
        }
        else if (NumberString.Length == 5)
        {
            NumberString = NumberString.Insert(2, ".");
        }
        else if (NumberString.Length == 6)
        {
            NumberString = NumberString.Insert(3, ".");
        }
        else if (NumberString.Length == 7)
        {
            // Seven digits need two dots. After the first insert the string is one character
            // longer, so the second dot goes at index 5: "1234567" becomes "1.234567" and then
            // "1.234.567".
            NumberString = NumberString.Insert(1, ".");
            NumberString = NumberString.Insert(5, ".");
        }
        return NumberString;
    }


    /// <summary>
    /// Chooses the title before ShowLeaderboard runs. For championships, ShowLeaderboard may later
    /// replace both the title and the finish image.
    /// </summary>
    void Start()
    {
        // Each component is found by object name when the pop-up starts. If no object is named
        // MainObject, GameObject.Find returns null and the GetComponent call throws.
        MS = GameObject.Find("MainObject").GetComponent<MainScript>();
        TA = GameObject.Find("MainObject").GetComponent<TrackAverages>();
        // Sets the shared pause flag while the results are on screen.
        Vars.Pause = true;
        //Title
        if (Vars.HasChampionship)
        {
            // Once the race counter has reached the championship total, the title depends only on
            // races won. Three wins shows 1st, two shows 2nd, and any other count shows the
            // generic end title.
            if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
            {
                if (Vars.Ch_RacesWon == 3)
                {
                    Title.text = "You finished 1st!";
                }
                else if (Vars.Ch_RacesWon == 2)
                {
                    Title.text = "You finished 2nd!";
                }
                else
                {
                    Title.text = "Championship over!";
                }
            }
            else
            {
                // These three checks are separate ifs rather than an else chain. When Failed is
                // set, its title is written last and replaces either finish title.
                if (Vars.Finish && MS.PlayerCarController.RacePosition == 1)
                {
                    Title.text = "Race Won!";
                }
                if (Vars.Finish && MS.PlayerCarController.RacePosition > 1)
                {
                    Title.text = "Race Lost!";
                }
                if (Vars.Failed)
                {
                    Title.text = "Championship failed!";
                }
            }
        }
        else
        {
            // Failed is tested after Finish, so a failed race shows the failure title even if
            // Finish is also set. If neither flag is set, the label keeps whatever text it already
            // had.
            if (Vars.Finish)
            {
                Title.text = "Race Finished!";
            }
            if (Vars.Failed)
            {
                Title.text = "Race Failed!";
            }

        }
        //Change finished image
        int Position = MS.PlayerCarController.RacePosition;
        // No FinishedPos_0_Text field exists, so a race position of 0 shows the 10th-place image.
        if (Position == 0)
        {
            Position = 10;
        }
        // Reads the texture field named after the position; position 3, for example, reads
        // FinishedPos_3_Text.
        FinTex.mainTexture = GetType().GetField("FinishedPos_" + Position + "_Text").GetValue(this) as Texture2D;

        //Set Leaderboard positions
        ShowLeaderboard();


        //SP
        if (Vars.S_AtRace >= Vars.S_TotalRaces)
        {
            // When the season race counter reaches its total, the season flag is cleared and saved
            // at once. This runs after ShowLeaderboard, whose season blocks test HasSeason, so the
            // final race still gets its points and the end-of-season table.
            Vars.HasSeason = false;
            Vars.SaveGame();
        }

        // Tests MS.GameMode, whereas the season blocks in ShowLeaderboard test Vars.GameMode.
        if(MS.GameMode == 2)
        {
            SeasonPointGo.SetActive(true);
        }
        else
        {
            SeasonPointGo.SetActive(false);
        }

    }
    /// <summary>
    /// Escape leads to the same scene as ToGarage and works whatever the pop-up is showing.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // LoadMaster receives the target scene through PlayerPrefs rather than as an argument,
            // so the key must be set before the coroutine starts.
            PlayerPrefs.SetInt("LoadSceneNumber", 2);
            StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
        }
    }
    /// <summary>
    /// Public, so the last ranking can be inspected; ShowLeaderboard replaces it with a new list on
    /// every call. The code changes AIAC members through the list indexer, which C# allows only for
    /// reference types. So the entries are the same objects as in TA.AIA, and any points added here
    /// also show up there.
    /// </summary>
    public List<TrackAverages.AIAC> AiList = new List<TrackAverages.AIAC>();
    /// <summary>
    /// Requires MS and TA from Start, and FinalCheckpoint-1 must be a valid index into every
    /// entry's time list. Several steps read AiList[9] or AiList[1] directly, so the list needs
    /// enough entries for the mode. It also calls AddPlayerMoney and SaveGame, so calling it twice
    /// pays the player twice.
    /// </summary>
    public void ShowLeaderboard()
    {
        // Empties the list currently held in the field before the field is pointed at a new copy.
        AiList.Clear();
        // Building a new list from TA.AIA means that adding the player and sorting leave the order
        // of TA.AIA itself unchanged.
        AiList = new List<TrackAverages.AIAC>(TA.AIA);
        // The player gets the same shape as an AI entry, so one comparer can rank both. Its Points
        // is a snapshot of RacePoints, taken before AddPlayerMoney adds this race's points.
        TrackAverages.AIAC PlayerEntry = new TrackAverages.AIAC();
        PlayerEntry.IsAI = false;
        PlayerEntry.Name = Vars.PlayerName;
        PlayerEntry.Points = Vars.RacePoints;
        // Fifteen zero times are appended so that the slot at FinalCheckpoint-1 exists. Only that
        // slot gets the real time, and it is the only slot the comparers ever read.
        for (int x = 0; x < 15; x++)
        {
            PlayerEntry.AI.Add(0);
        }
        PlayerEntry.AI[MS.FinalCheckpoint-1] = MS.PlayerCarController.RaceTime;
        Vars.PlayerRaceTime = MS.PlayerCarController.RaceTime;
        AiList.Add(PlayerEntry);
        // Sorts ascending by time at the final checkpoint, so the shortest time comes first.
        // List.Sort is not stable, so entries with equal times may come out in either order.
        AiList.Sort(delegate(TrackAverages.AIAC x, TrackAverages.AIAC y)
        {
            return (x.AI[MS.FinalCheckpoint - 1].CompareTo(y.AI[MS.FinalCheckpoint - 1]));
        });
        //Arcade

        if (MS.RaceType == 2)
        {
            // With RaceType 2 the list is reversed, so the entry with the largest final-checkpoint
            // value comes first.
            AiList.Reverse();
        }
        
        // Outside a championship, ranks 1 and 2 are always written. Rank n (3-10) is written only
        // when MS.AiAmmount is at least n-1, so the table shows AiAmmount+1 rows. Times appear as
        // minutes:seconds.hundredths: 83.456 gives Floor(83.456/60)=1, Floor(83.456)%60=23 and
        // Floor(8345.6%100)=45, so "1:23.45".
        if (!Vars.HasChampionship)
        {
            Leaderboard_1.text = AiList[0].Name;
            // The {1:00} and {2:00} formats pad seconds and hundredths to two digits. A time of
            // 5.07 gives 0, 5 and 7, shown as "0:05.07".
            Leaderboard_21.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[0].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[0].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[0].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            Leaderboard_2.text = AiList[1].Name;
            Leaderboard_22.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[1].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[1].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[1].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            if (MS.AiAmmount >= 2)
            {
                Leaderboard_3.text = AiList[2].Name;
                Leaderboard_23.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[2].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[2].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[2].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            }
            if (MS.AiAmmount >= 3)
            {
                Leaderboard_4.text = AiList[3].Name;
                Leaderboard_24.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[3].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[3].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[3].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            }
            if (MS.AiAmmount >= 4)
            {
                Leaderboard_5.text = AiList[4].Name;
                Leaderboard_25.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[4].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[4].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[4].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            }
            if (MS.AiAmmount >= 5)
            {
                Leaderboard_6.text = AiList[5].Name;
                Leaderboard_26.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[5].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[5].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[5].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            }
            if (MS.AiAmmount >= 6)
            {
                Leaderboard_7.text = AiList[6].Name;
                Leaderboard_27.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[6].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[6].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[6].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            }
            if (MS.AiAmmount >= 7)
            {
                Leaderboard_8.text = AiList[7].Name;
                Leaderboard_28.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[7].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[7].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[7].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            }
            if (MS.AiAmmount >= 8)
            {
                Leaderboard_9.text = AiList[8].Name;
                Leaderboard_29.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[8].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[8].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[8].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            }
            if (MS.AiAmmount >= 9)
            {
                Leaderboard_10.text = AiList[9].Name;
                Leaderboard_30.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[9].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[9].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[9].AI[MS.FinalCheckpoint - 1] * 100) % 100));
            }
        }
        else
        {
            // A championship uses only two rows. Once the championship has ended, row 1 shows just
            // the player's name; row 21 later receives the prize instead of a time.
            if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
            {
                Leaderboard_1.text = Vars.PlayerName;
            }
            else
            {
                // Mid-championship, the player's row is placed by RacePosition, not by the sorted
                // order. At 2nd or lower, AiList[0] is shown first, the player second, and the
                // 2nd-place image is used. Otherwise the player is first over AiList[1] with the
                // 1st-place image. Either way, the image set in Start is replaced.
                if (MS.PlayerCarController.RacePosition > 1)
                {
                    Leaderboard_1.text = AiList[0].Name;
                    Leaderboard_21.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[0].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[0].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[0].AI[MS.FinalCheckpoint - 1] * 100) % 100));
                    Leaderboard_2.text = Vars.PlayerName;
                    // The player's time is read from the car controller directly. The player's
                    // list entry holds the same value, because its slot was set from RaceTime
                    // above.
                    Leaderboard_22.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(MS.PlayerCarController.RaceTime / 60), (Mathf.Floor(MS.PlayerCarController.RaceTime) % 60), Mathf.Floor((MS.PlayerCarController.RaceTime * 100) % 100));
                    FinTex.mainTexture = GetType().GetField("FinishedPos_2" + "_Text").GetValue(this) as Texture2D;
                }
                else
                {
                    Leaderboard_1.text = Vars.PlayerName;
                    Leaderboard_21.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(MS.PlayerCarController.RaceTime / 60), (Mathf.Floor(MS.PlayerCarController.RaceTime) % 60), Mathf.Floor((MS.PlayerCarController.RaceTime * 100) % 100));
                    Leaderboard_2.text = AiList[1].Name;
                    Leaderboard_22.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[1].AI[MS.FinalCheckpoint - 1] / 60), (Mathf.Floor(AiList[1].AI[MS.FinalCheckpoint - 1]) % 60), Mathf.Floor((AiList[1].AI[MS.FinalCheckpoint - 1] * 100) % 100));
                    FinTex.mainTexture = GetType().GetField("FinishedPos_1" + "_Text").GetValue(this) as Texture2D;
                }
            }
            
        }

        //SP
        if (Vars.HasSeason && Vars.GameMode == 2)
        {
            // Season points go to the first ten entries in the current order: 25, 18, 15, 12, 10,
            // 8, 6, 4, 2, 1. At least ten entries are needed. The player's temporary entry is
            // included, but the player's stored total is RacePoints, which AddPlayerMoney raises.
            AiList[0].Points += 25;
            AiList[1].Points += 18;
            AiList[2].Points += 15;
            AiList[3].Points += 12;
            AiList[4].Points += 10;
            AiList[5].Points += 8;
            AiList[6].Points += 6;
            AiList[7].Points += 4;
            AiList[8].Points += 2;
            AiList[9].Points += 1;

            // i counts the AI entries seen so far, so the k-th AI in rank order is saved to slot
            // S_AI_k. The player entry is skipped; if the player is 3rd, ranks 1, 2, 4 and 5 fill
            // slots 1 to 4. If all ten ranked entries are AI, the tenth is not stored, because
            // there is no branch for i == 9.
            int i = 0;
            for (int x = 0; x < 10; x++)
            {
                if (AiList[x].IsAI)
                {
                    if (i == 0)
                    {
                        Vars.S_AI_1_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_1_Name = AiList[x].Name;
                    }
                    else if (i == 1)
                    {
                        Vars.S_AI_2_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_2_Name = AiList[x].Name;
                    }
                    else if (i == 2)
                    {
                        Vars.S_AI_3_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_3_Name = AiList[x].Name;
                    }
                    else if (i == 3)
                    {
                        Vars.S_AI_4_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_4_Name = AiList[x].Name;
                    }
                    else if (i == 4)
                    {
                        Vars.S_AI_5_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_5_Name = AiList[x].Name;
                    }
                    else if (i == 5)
                    {
                        Vars.S_AI_6_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_6_Name = AiList[x].Name;
                    }
                    else if (i == 6)
                    {
                        Vars.S_AI_7_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_7_Name = AiList[x].Name;
                    }
                    else if (i == 7)
                    {
                        Vars.S_AI_8_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_8_Name = AiList[x].Name;
                    }
                    else if (i == 8)
                    {
                        Vars.S_AI_9_Points = AiList[x].Points;
                        i++;
                        Vars.S_AI_9_Name = AiList[x].Name;
                    }
                }
            }
        }

        // Must come after the names and times and before the prize labels, because it fills the
        // RewardPos values those labels read. It also pays the player, so SaveGame follows at once
        // to keep the money, the points and the season slots written above.
        AddPlayerMoney();
        Vars.SaveGame();
        // The season table is sorted again. After the last race of the season it is ranked by
        // accumulated points, highest first, using an ascending sort followed by Reverse.
        // Otherwise it returns to ascending final-checkpoint time, which also undoes the RaceType
        // 2 reversal.
        if (Vars.HasSeason && Vars.GameMode == 2)
        {
            if (Vars.S_AtRace >= Vars.S_TotalRaces)
            {

			AiList.Sort(delegate(TrackAverages.AIAC x, TrackAverages.AIAC y)
            {
				return (x.Points.CompareTo(y.Points));
			});
				AiList.Reverse();
            }
            else
            {
                AiList.Sort(delegate(TrackAverages.AIAC x, TrackAverages.AIAC y)
                {
                    return (x.AI[MS.FinalCheckpoint-1].CompareTo(y.AI[MS.FinalCheckpoint-1]));
                });
            }

            // Rows are rewritten with the same rank and AiAmmount rules as the table above. When
            // the ranking is by points, each row still shows that entry's own time, so the time
            // column is not in time order.
            Leaderboard_1.text = AiList[0].Name;
            Leaderboard_21.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[0].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[0].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[0].AI[MS.FinalCheckpoint-1] * 100) % 100));
            Leaderboard_2.text = AiList[1].Name;
            Leaderboard_22.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[1].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[1].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[1].AI[MS.FinalCheckpoint-1] * 100) % 100));
            if (MS.AiAmmount >= 2)
            {
                Leaderboard_3.text = AiList[2].Name;
                Leaderboard_23.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[2].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[2].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[2].AI[MS.FinalCheckpoint-1] * 100) % 100));
            }
            if (MS.AiAmmount >= 3)
            {
                Leaderboard_4.text = AiList[3].Name;
                Leaderboard_24.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[3].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[3].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[3].AI[MS.FinalCheckpoint-1] * 100) % 100));
            }
            if (MS.AiAmmount >= 4)
            {
                Leaderboard_5.text = AiList[4].Name;
                Leaderboard_25.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[4].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[4].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[4].AI[MS.FinalCheckpoint-1] * 100) % 100));
            }
            if (MS.AiAmmount >= 5)
            {
                Leaderboard_6.text = AiList[5].Name;
                Leaderboard_26.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[5].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[5].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[5].AI[MS.FinalCheckpoint-1] * 100) % 100));
            }
            if (MS.AiAmmount >= 6)
            {
                Leaderboard_7.text = AiList[6].Name;
                Leaderboard_27.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[6].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[6].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[6].AI[MS.FinalCheckpoint-1] * 100) % 100));
            }
            if (MS.AiAmmount >= 7)
            {
                Leaderboard_8.text = AiList[7].Name;
                Leaderboard_28.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[7].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[7].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[7].AI[MS.FinalCheckpoint-1] * 100) % 100));
            }
            if (MS.AiAmmount >= 8)
            {
                Leaderboard_9.text = AiList[8].Name;
                Leaderboard_29.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[8].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[8].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[8].AI[MS.FinalCheckpoint-1] * 100) % 100));
            }
            if (MS.AiAmmount >= 9)
            {
                Leaderboard_10.text = AiList[9].Name;
                Leaderboard_30.text = string.Format("{0:#0}:{1:00}.{2:00}", Mathf.Floor(AiList[9].AI[MS.FinalCheckpoint-1] / 60), (Mathf.Floor(AiList[9].AI[MS.FinalCheckpoint-1]) % 60), Mathf.Floor((AiList[9].AI[MS.FinalCheckpoint-1] * 100) % 100));
            }
            // At the end of a season, rows 31-40 show accumulated points. Like the point awards
            // above, this reads ten entries without checking AiAmmount.
            if (Vars.S_AtRace >= Vars.S_TotalRaces)
            {
                Leaderboard_31.text = AiList[0].Points.ToString();
                Leaderboard_32.text = AiList[1].Points.ToString();
                Leaderboard_33.text = AiList[2].Points.ToString();
                Leaderboard_34.text = AiList[3].Points.ToString();
                Leaderboard_35.text = AiList[4].Points.ToString();
                Leaderboard_36.text = AiList[5].Points.ToString();
                Leaderboard_37.text = AiList[6].Points.ToString();
                Leaderboard_38.text = AiList[7].Points.ToString();
                Leaderboard_39.text = AiList[8].Points.ToString();
                Leaderboard_40.text = AiList[9].Points.ToString();
            }
        }


        //Arcade level 
        if (!Vars.HasChampionship)
        {
            // The prize column reads the RewardPos values that AddPlayerMoney has just set. This
            // test uses the season counters in every non-championship mode. When they show the
            // last race, the top three rows also get text naming extra rewards; this code only
            // displays that text.
            if (Vars.S_AtRace >= Vars.S_TotalRaces)
            {
                // TurnIntToString adds the dot separators; for example, a 5000 prize shows as
                // "5.000".
                Leaderboard_11.text = TurnIntToString(RewardPos1) + " + New Class, Championship ticket";
                Leaderboard_12.text = TurnIntToString(RewardPos2) + " + Championship ticket, Free spins";
                Leaderboard_13.text = TurnIntToString(RewardPos3) + " + Free spins";
                Leaderboard_14.text = TurnIntToString(RewardPos4);
                Leaderboard_15.text = TurnIntToString(RewardPos5);
                Leaderboard_16.text = TurnIntToString(RewardPos6);
                Leaderboard_17.text = TurnIntToString(RewardPos7);
                Leaderboard_18.text = TurnIntToString(RewardPos8);
            }
            else
            {
                Leaderboard_11.text = TurnIntToString(RewardPos1);
                Leaderboard_12.text = TurnIntToString(RewardPos2);
                Leaderboard_13.text = TurnIntToString(RewardPos3);
                Leaderboard_14.text = TurnIntToString(RewardPos4);
                Leaderboard_15.text = TurnIntToString(RewardPos5);
                Leaderboard_16.text = TurnIntToString(RewardPos6);
                Leaderboard_17.text = TurnIntToString(RewardPos7);
                Leaderboard_18.text = TurnIntToString(RewardPos8);
            }

            // When Vars.GameMode is 3, rows 19 and 20 are left as they were.
            if(Vars.GameMode != 3)
            {
                Leaderboard_19.text = TurnIntToString(RewardPos9);
                Leaderboard_20.text = TurnIntToString(RewardPos10);
            }
        }
        //Championship End
        if (Vars.HasChampionship)
        {
            // Also runs after a failed championship with no wins, because AddPlayerMoney has
            // already set CH_AtRace to the total in that case. The flag and the race counter are
            // cleared only here, after AddPlayerMoney has used them for its end-of-championship
            // payout.
            if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
            {
                // Replaces the time written to row 21 earlier with the championship prize held in
                // RewardedMoney. AddPlayerMoney set RewardedMoney to 0 before paying out.
                Leaderboard_21.text = TurnIntToString(Vars.RewardedMoney);
                Vars.HasChampionship = false;
                Vars.CH_AtRace = 0;
                // Chooses the same end title as Start from Ch_RacesWon, which this block does not
                // reset.
                if (Vars.Ch_RacesWon == 3)
                {
                    Title.text = "You finished 1st!";
                }
                else if (Vars.Ch_RacesWon == 2)
                {
                    Title.text = "You finished 2nd!";
                }
                else
                {
                    Title.text = "Championship over!";
                }

            }
        }

    }

    //BACK ON MENU....
    //After game over, continuing to next race..
    public void NextChampionshipRace()
    {
        // Sets up championship mode and RaceType 1 before reloading race scene 5 with the race set
        // to start on entry.
        Vars.GameMode = 3;
        Vars.RaceType = 1;
        // Random.Range with int arguments excludes the upper bound, so the level is picked from 1
        // to 23.
        Vars.CurrentLevel = Random.Range(1, 24);
        MS.StartRaceWhenEnterScene = true;
        PlayerPrefs.SetInt("LoadSceneNumber", 5);
        StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));

    }
    public void NextRace()
    {
        // Reloads race scene 5 and keeps the current Vars settings; only the start-on-entry flag
        // on MainScript is set.
        MS.StartRaceWhenEnterScene = true;
        PlayerPrefs.SetInt("LoadSceneNumber", 5);
        StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
    }
    /// <summary>
    /// Same as NextRace: the race scene loads again and the race starts on load.
    /// </summary>
    public void RetryRace()
    {
        MS.StartRaceWhenEnterScene = true;
        PlayerPrefs.SetInt("LoadSceneNumber", 5);
        StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
    }
    //ToGarage
    public void ToGarage()
    {
        // Loads scene 2, the same scene the Escape key leads to in Update.
        PlayerPrefs.SetInt("LoadSceneNumber", 2);
        StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
    }

    

    public void ForfeitChampionship()
    {
        // The championship flag and counter are cleared and saved before the load starts, so the
        // reset is stored before the scene changes.
        Vars.HasChampionship = false;
        Vars.CH_AtRace = 0;

        Vars.SaveGame();
        PlayerPrefs.SetInt("LoadSceneNumber", 2);
        StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, true));
    }

    //About to level
    public void ToRaceSelect()
    {
        // Loads the prefab from Resources by path. If the prefab is missing, Resources.Load
        // returns null, Instantiate throws, and this pop-up stays in place.
        GameObject POP_LVL = Instantiate(Resources.Load("Menus/POP_LVL", typeof(GameObject))) as GameObject;
        // Assigning transform.parent keeps the world position, so the local position and scale are
        // reset afterwards to put the pop-up at the UI Root's origin at unit scale.
        POP_LVL.transform.parent = GameObject.Find("UI Root").transform;
        POP_LVL.transform.localPosition = new Vector3(0, 0, 0);
        POP_LVL.transform.localScale = new Vector3(1, 1, 1);
        // Destroy only takes effect at the end of the frame. Disabling the component first stops
        // Update from responding to Escape in the meantime.
        enabled = false;
		Destroy(gameObject);
    }
    public void ToMenu()
    {
        // Loads scene 1. Every other load in this script passes true as the second argument to
        // LoadSceneFunction; this one passes false.
        PlayerPrefs.SetInt("LoadSceneNumber", 1);
        StartCoroutine(LoadMaster.instance.LoadSceneFunction(false, false));
    }

    public void MoreGames()
    {
        Vars.MoreGames();
    }
    /// <summary>
    /// Pays the player for this race and fills RewardPos1..10 for display. The branch depends on
    /// MS.GameMode: 1 for arcade, 2 for season, 3 for championship. Any other value pays nothing
    /// and leaves RewardPos unchanged. Each place test is a separate if, so one RacePosition
    /// matches at most one payout. Positions outside 1..10, or outside 1..8 in a championship, are
    /// not paid.
    /// </summary>
    public void AddPlayerMoney()
    {
        //Arcade
        if (MS.GameMode == 1)
        {
            // In arcade mode only the winner is paid 750. The display shows 750 for 1st and 0 for
            // places 2-10.
            if (MS.PlayerCarController.RacePosition == 1)
            {
                Vars.AddMoney(750);
            }
            RewardPos1 = 750;
            RewardPos2 = 0;
            RewardPos3 = 0;
            RewardPos4 = 0;
            RewardPos5 = 0;
            RewardPos6 = 0;
            RewardPos7 = 0;
            RewardPos8 = 0;
            RewardPos9 = 0;
            RewardPos10 = 0;
        }

        //Season
        if (MS.GameMode == 2)
        {
            // Season pay depends on the class letter. A class other than E, D, C, B or A pays
            // nothing and leaves RewardPos as it was, which is 0 if nothing was ever assigned. The
            // points per place, 25 down to 1, are the same ones ShowLeaderboard gives the AI
            // entries.
            if (Vars.RaceClass == "E")
            {
                if (MS.PlayerCarController.RacePosition == 1)
                {
                    // Class E pays 5000 for 1st, then 500 less per place, down to 500 for 10th.
                    Vars.AddMoney(5000);
                    Vars.RacePoints += 25;
                }
                if (MS.PlayerCarController.RacePosition == 2)
                {
                    Vars.AddMoney(4500);
                    Vars.RacePoints += 18;
                }
                if (MS.PlayerCarController.RacePosition == 3)
                {
                    Vars.AddMoney(4000);
                    Vars.RacePoints += 15;
                }
                if (MS.PlayerCarController.RacePosition == 4)
                {
                    Vars.AddMoney(3500);
                    Vars.RacePoints += 12;
                }
                if (MS.PlayerCarController.RacePosition == 5)
                {
                    Vars.AddMoney(3000);
                    Vars.RacePoints += 10;
                }
                if (MS.PlayerCarController.RacePosition == 6)
                {
                    Vars.AddMoney(2500);
                    Vars.RacePoints += 8;
                }
                if (MS.PlayerCarController.RacePosition == 7)
                {
                    Vars.AddMoney(2000);
                    Vars.RacePoints += 6;
                }
                if (MS.PlayerCarController.RacePosition == 8)
                {
                    Vars.AddMoney(1500);
                    Vars.RacePoints += 4;
                }
                if (MS.PlayerCarController.RacePosition == 9)
                {
                    Vars.AddMoney(1000);
                    Vars.RacePoints += 2;
                }
                if (MS.PlayerCarController.RacePosition == 10)
                {
                    Vars.AddMoney(500);
                    Vars.RacePoints += 1;
                }
                // Display table for class E, matching the amounts paid above.
                RewardPos1 = 5000;
                RewardPos2 = 4500;
                RewardPos3 = 4000;
                RewardPos4 = 3500;
                RewardPos5 = 3000;
                RewardPos6 = 2500;
                RewardPos7 = 2000;
                RewardPos8 = 1500;
                RewardPos9 = 1000;
                RewardPos10 = 500;
            }
            // Class D pays 6000 for 1st, then 500 less per place, down to 1500. A 4th place, for
            // example, pays 4500 and adds 12 points.
            if (Vars.RaceClass == "D")
            {
                if (MS.PlayerCarController.RacePosition == 1)
                {
                    Vars.AddMoney(6000);
                    Vars.RacePoints += 25;
                }
                if (MS.PlayerCarController.RacePosition == 2)
                {
                    Vars.AddMoney(5500);
                    Vars.RacePoints += 18;
                }
                if (MS.PlayerCarController.RacePosition == 3)
                {
                    Vars.AddMoney(5000);
                    Vars.RacePoints += 15;
                }
                if (MS.PlayerCarController.RacePosition == 4)
                {
                    Vars.AddMoney(4500);
                    Vars.RacePoints += 12;
                }
                if (MS.PlayerCarController.RacePosition == 5)
                {
                    Vars.AddMoney(4000);
                    Vars.RacePoints += 10;
                }
                if (MS.PlayerCarController.RacePosition == 6)
                {
                    Vars.AddMoney(3500);
                    Vars.RacePoints += 8;
                }
                if (MS.PlayerCarController.RacePosition == 7)
                {
                    Vars.AddMoney(3000);
                    Vars.RacePoints += 6;
                }
                if (MS.PlayerCarController.RacePosition == 8)
                {
                    Vars.AddMoney(2500);
                    Vars.RacePoints += 4;
                }
                if (MS.PlayerCarController.RacePosition == 9)
                {
                    Vars.AddMoney(2000);
                    Vars.RacePoints += 2;
                }
                if (MS.PlayerCarController.RacePosition == 10)
                {
                    Vars.AddMoney(1500);
                    Vars.RacePoints += 1;
                }
                RewardPos1 = 6000;
                RewardPos2 = 5500;
                RewardPos3 = 5000;
                RewardPos4 = 4500;
                RewardPos5 = 4000;
                RewardPos6 = 3500;
                RewardPos7 = 3000;
                RewardPos8 = 2500;
                RewardPos9 = 2000;
                RewardPos10 = 1500;
            }
            // Class C follows the same 500 steps, from 6500 for 1st down to 2000 for 10th.
            if (Vars.RaceClass == "C")
            {
                if (MS.PlayerCarController.RacePosition == 1)
                {
                    Vars.AddMoney(6500);
                    Vars.RacePoints += 25;
                }
                if (MS.PlayerCarController.RacePosition == 2)
                {
                    Vars.AddMoney(6000);
                    Vars.RacePoints += 18;
                }
                if (MS.PlayerCarController.RacePosition == 3)
                {
                    Vars.AddMoney(5500);
                    Vars.RacePoints += 15;
                }
                if (MS.PlayerCarController.RacePosition == 4)
                {
                    Vars.AddMoney(5000);
                    Vars.RacePoints += 12;
                }
                if (MS.PlayerCarController.RacePosition == 5)
                {
                    Vars.AddMoney(4500);
                    Vars.RacePoints += 10;
                }
                if (MS.PlayerCarController.RacePosition == 6)
                {
                    Vars.AddMoney(4000);
                    Vars.RacePoints += 8;
                }
                if (MS.PlayerCarController.RacePosition == 7)
                {
                    Vars.AddMoney(3500);
                    Vars.RacePoints += 6;
                }
                if (MS.PlayerCarController.RacePosition == 8)
                {
                    Vars.AddMoney(3000);
                    Vars.RacePoints += 4;
                }
                if (MS.PlayerCarController.RacePosition == 9)
                {
                    Vars.AddMoney(2500);
                    Vars.RacePoints += 2;
                }
                if (MS.PlayerCarController.RacePosition == 10)
                {
                    Vars.AddMoney(2000);
                    Vars.RacePoints += 1;
                }
                RewardPos1 = 6500;
                RewardPos2 = 6000;
                RewardPos3 = 5500;
                RewardPos4 = 5000;
                RewardPos5 = 4500;
                RewardPos6 = 4000;
                RewardPos7 = 3500;
                RewardPos8 = 3000;
                RewardPos9 = 2500;
                RewardPos10 = 2000;
            }
            // Class B goes from 7000 for 1st down to 2500 for 10th, in steps of 500.
            if (Vars.RaceClass == "B")
            {
                if (MS.PlayerCarController.RacePosition == 1)
                {
                    Vars.AddMoney(7000);
                    Vars.RacePoints += 25;
                }
                if (MS.PlayerCarController.RacePosition == 2)
                {
                    Vars.AddMoney(6500);
                    Vars.RacePoints += 18;
                }
                if (MS.PlayerCarController.RacePosition == 3)
                {
                    Vars.AddMoney(6000);
                    Vars.RacePoints += 15;
                }
                if (MS.PlayerCarController.RacePosition == 4)
                {
                    Vars.AddMoney(5500);
                    Vars.RacePoints += 12;
                }
                if (MS.PlayerCarController.RacePosition == 5)
                {
                    Vars.AddMoney(5000);
                    Vars.RacePoints += 10;
                }
                if (MS.PlayerCarController.RacePosition == 6)
                {
                    Vars.AddMoney(4500);
                    Vars.RacePoints += 8;
                }
                if (MS.PlayerCarController.RacePosition == 7)
                {
                    Vars.AddMoney(4000);
                    Vars.RacePoints += 6;
                }
                if (MS.PlayerCarController.RacePosition == 8)
                {
                    Vars.AddMoney(3500);
                    Vars.RacePoints += 4;
                }
                if (MS.PlayerCarController.RacePosition == 9)
                {
                    Vars.AddMoney(3000);
                    Vars.RacePoints += 2;
                }
                if (MS.PlayerCarController.RacePosition == 10)
                {
                    Vars.AddMoney(2500);
                    Vars.RacePoints += 1;
                }
                RewardPos1 = 7000;
                RewardPos2 = 6500;
                RewardPos3 = 6000;
                RewardPos4 = 5500;
                RewardPos5 = 5000;
                RewardPos6 = 4500;
                RewardPos7 = 4000;
                RewardPos8 = 3500;
                RewardPos9 = 3000;
                RewardPos10 = 2500;
            }
            // Class A pays 8000 for 1st and 7000 for 2nd, then 500 less per place, down to 3000
            // for 10th.
            if (Vars.RaceClass == "A")
            {
                if (MS.PlayerCarController.RacePosition == 1)
                {
                    Vars.AddMoney(8000);
                    Vars.RacePoints += 25;
                }
                if (MS.PlayerCarController.RacePosition == 2)
                {
                    Vars.AddMoney(7000);
                    Vars.RacePoints += 18;
                }
                if (MS.PlayerCarController.RacePosition == 3)
                {
                    Vars.AddMoney(6500);
                    Vars.RacePoints += 15;
                }
                if (MS.PlayerCarController.RacePosition == 4)
                {
                    Vars.AddMoney(6000);
                    Vars.RacePoints += 12;
                }
                if (MS.PlayerCarController.RacePosition == 5)
                {
                    Vars.AddMoney(5500);
                    Vars.RacePoints += 10;
                }
                if (MS.PlayerCarController.RacePosition == 6)
                {
                    Vars.AddMoney(5000);
                    Vars.RacePoints += 8;
                }
                if (MS.PlayerCarController.RacePosition == 7)
                {
                    Vars.AddMoney(4500);
                    Vars.RacePoints += 6;
                }
                if (MS.PlayerCarController.RacePosition == 8)
                {
                    Vars.AddMoney(4000);
                    Vars.RacePoints += 4;
                }
                if (MS.PlayerCarController.RacePosition == 9)
                {
                    Vars.AddMoney(3500);
                    Vars.RacePoints += 2;
                }
                if (MS.PlayerCarController.RacePosition == 10)
                {
                    Vars.AddMoney(3000);
                    Vars.RacePoints += 1;
                }
                RewardPos1 = 8000;
                RewardPos2 = 7000;
                RewardPos3 = 6500;
                RewardPos4 = 6000;
                RewardPos5 = 5500;
                RewardPos6 = 5000;
                RewardPos7 = 4500;
                RewardPos8 = 4000;
                RewardPos9 = 3500;
                RewardPos10 = 3000;
            }
        }
        //Championship
        if (MS.GameMode == 3)
        {
            // Cleared before any payout. ShowLeaderboard later shows this value in row 21 when a
            // championship ends.
            Vars.RewardedMoney = 0;
            // When the championship ends, the race position is replaced by a place based on races
            // won. One win gives 3rd or 4th, because Random.Range(3, 5) excludes 5. Two wins give
            // 2nd and three give 1st. With no wins, the last race's position is kept. The finish
            // image is then switched to match.
            if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
            {
                if (Vars.Ch_RacesWon == 1)
                {
                    MS.PlayerCarController.RacePosition = Random.Range(3, 5);
                }
                if (Vars.Ch_RacesWon == 2)
                {
                    MS.PlayerCarController.RacePosition = 2;
                }
                if (Vars.Ch_RacesWon == 3)
                {
                    MS.PlayerCarController.RacePosition = 1;
                }
                FinTex.mainTexture = GetType().GetField("FinishedPos_" + MS.PlayerCarController.RacePosition + "_Text").GetValue(this) as Texture2D;
            }
            // Failing with no wins ends the championship at once and places the player randomly
            // 5th-8th, with that place's image.
            if (Vars.Failed && Vars.Ch_RacesWon == 0)
            {
                // Setting the counter to the total makes every later end-of-championship check
                // take the end branch, both below and in ShowLeaderboard.
                Vars.CH_AtRace = Vars.CH_TotalRaces;
                MS.PlayerCarController.RacePosition = Random.Range(5, 9);
                FinTex.mainTexture = GetType().GetField("FinishedPos_" + MS.PlayerCarController.RacePosition + "_Text").GetValue(this) as Texture2D;
            }
            if (Vars.RaceClass == "E")
            {
                // The class championship counter rises once, when a championship ends, and is
                // capped at 3. Its value 1..3 selects the prize table, so later championships in
                // a class pay more.
                // Championship tables pay places 1-8 only. Rows 9 and 10 are set to 0.
                if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
                {
                    // Example: with ChampionshipE at 1, a 2nd place pays 15000 and RewardPos2
                    // shows 15000. The counter then moves to 2, so the next E championship uses
                    // the 16500 row.
                    if (Vars.ChampionshipE == 1)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(20000);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(15000);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(10000);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(5000);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(4000);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(3000);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(2000);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(1000);
                        }
                        RewardPos1 = 20000;
                        RewardPos2 = 15000;
                        RewardPos3 = 10000;
                        RewardPos4 = 5000;
                        RewardPos5 = 4000;
                        RewardPos6 = 3000;
                        RewardPos7 = 2000;
                        RewardPos8 = 1000;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The second E table is about 1.1 times the first, for example 16500 against
                    // 15000 for 2nd.
                    if (Vars.ChampionshipE == 2)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(22000);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(16500);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(11000);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(5500);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(4400);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(3300);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(2200);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(1100);
                        }
                        RewardPos1 = 22000;
                        RewardPos2 = 16500;
                        RewardPos3 = 11000;
                        RewardPos4 = 5500;
                        RewardPos5 = 4400;
                        RewardPos6 = 3300;
                        RewardPos7 = 2200;
                        RewardPos8 = 1100;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The third E table applies to the third E championship and every one after
                    // it, because the counter stays at 3.
                    if (Vars.ChampionshipE == 3)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(24000);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(18150);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(12100);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(6050);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(4840);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(3630);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(2420);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(1210);
                        }
                        RewardPos1 = 24000;
                        RewardPos2 = 18150;
                        RewardPos3 = 12100;
                        RewardPos4 = 6050;
                        RewardPos5 = 4840;
                        RewardPos6 = 3630;
                        RewardPos7 = 2420;
                        RewardPos8 = 1210;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // Raised only after the table has been chosen, so this championship pays from
                    // the table for the old value.
                    Vars.ChampionshipE++;
                    if (Vars.ChampionshipE > 3)
                    {
                        Vars.ChampionshipE = 3;
                    }
                }
            }
            if (Vars.RaceClass == "D")
            {
                // Class D has the same structure as class E. ChampionshipD picks one of three
                // tables, places 1-8 are paid, and the counter is raised and capped at 3 after the
                // payout.
                if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
                {
                    if (Vars.ChampionshipD == 1)
                    {

                        // Example: in the first D championship, 5th place pays 5324, and
                        // RewardPos5 shows the same amount.
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(26620);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(19965);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(13310);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(6655);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(5324);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(3993);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(2662);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(1331);
                        }
                        RewardPos1 = 26620;
                        RewardPos2 = 19965;
                        RewardPos3 = 13310;
                        RewardPos4 = 6655;
                        RewardPos5 = 5324;
                        RewardPos6 = 3993;
                        RewardPos7 = 2662;
                        RewardPos8 = 1331;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The second D table is roughly 1.1 times the first, for example 29282 against
                    // 26620 for 1st.
                    if (Vars.ChampionshipD == 2)
                    {

                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(29282);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(21962);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(14641);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(7321);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(5856);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(4392);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(2928);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(1464);
                        }

                        RewardPos1 = 29282;
                        RewardPos2 = 21962;
                        RewardPos3 = 14641;
                        RewardPos4 = 7321;
                        RewardPos5 = 5856;
                        RewardPos6 = 4392;
                        RewardPos7 = 2928;
                        RewardPos8 = 1464;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The third D table is used from the third D championship on.
                    if (Vars.ChampionshipD == 3)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(32210);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(24158);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(16105);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(8053);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(6442);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(4832);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(3221);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(1611);
                        }

                        RewardPos1 = 32210;
                        RewardPos2 = 24158;
                        RewardPos3 = 16105;
                        RewardPos4 = 8053;
                        RewardPos5 = 6442;
                        RewardPos6 = 4832;
                        RewardPos7 = 3221;
                        RewardPos8 = 1611;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    Vars.ChampionshipD++;
                    if (Vars.ChampionshipD > 3)
                    {
                        Vars.ChampionshipD = 3;
                    }
                }
            }
            if (Vars.RaceClass == "C")
            {
                // Class C has the same structure, with ChampionshipC choosing the table.
                if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
                {
                    // Example: in the first C championship, 1st place pays 35431.
                    if (Vars.ChampionshipC == 1)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(35431);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(26573);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(17716);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(8858);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(7086);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(5315);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(3543);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(1772);
                        }

                        RewardPos1 = 35431;
                        RewardPos2 = 26573;
                        RewardPos3 = 17716;
                        RewardPos4 = 8858;
                        RewardPos5 = 7086;
                        RewardPos6 = 5315;
                        RewardPos7 = 3543;
                        RewardPos8 = 1772;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The second C table is about 1.1 times the first, for example 38974 against
                    // 35431 for 1st.
                    if (Vars.ChampionshipC == 2)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(38974);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(29231);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(19487);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(9744);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(7795);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(5846);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(3897);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(1949);
                        }

                        RewardPos1 = 38974;
                        RewardPos2 = 29231;
                        RewardPos3 = 19487;
                        RewardPos4 = 9744;
                        RewardPos5 = 7795;
                        RewardPos6 = 5846;
                        RewardPos7 = 3897;
                        RewardPos8 = 1949;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The third C table is used from the third C championship on.
                    if (Vars.ChampionshipC == 3)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(42872);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(32154);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(21436);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(10718);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(8574);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(6431);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(4287);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(2144);
                        }

                        RewardPos1 = 42872;
                        RewardPos2 = 32154;
                        RewardPos3 = 21436;
                        RewardPos4 = 10718;
                        RewardPos5 = 8574;
                        RewardPos6 = 6431;
                        RewardPos7 = 4287;
                        RewardPos8 = 2144;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    Vars.ChampionshipC++;
                    if (Vars.ChampionshipC > 3)
                    {
                        Vars.ChampionshipC = 3;
                    }
                }
            }
            if (Vars.RaceClass == "B")
            {
                // Class B has the same structure, with ChampionshipB choosing the table.
                if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
                {
                    if (Vars.ChampionshipB == 1)

                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(47159);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(35369);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(23579);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(11790);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(9432);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(7074);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(4716);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(2358);
                        }
                        RewardPos1 = 47159;
                        RewardPos2 = 35369;
                        RewardPos3 = 23579;
                        RewardPos4 = 11790;
                        RewardPos5 = 9432;
                        RewardPos6 = 7074;
                        RewardPos7 = 4716;
                        RewardPos8 = 2358;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The second B table is about 1.1 times the first, for example 51875 against
                    // 47159 for 1st.
                    if (Vars.ChampionshipB == 2)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(51875);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(38906);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(25937);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(12969);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(10375);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(7781);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(5187);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(2594);
                        }
                        RewardPos1 = 51875;
                        RewardPos2 = 38906;
                        RewardPos3 = 25937;
                        RewardPos4 = 12969;
                        RewardPos5 = 10375;
                        RewardPos6 = 7781;
                        RewardPos7 = 5187;
                        RewardPos8 = 2594;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The third B table is used from the third B championship on.
                    if (Vars.ChampionshipB == 3)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(57062);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(42797);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(28531);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(14266);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(11412);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(8559);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(5706);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(2853);
                        }

                        RewardPos1 = 57062;
                        RewardPos2 = 42797;
                        RewardPos3 = 28531;
                        RewardPos4 = 14266;
                        RewardPos5 = 11412;
                        RewardPos6 = 8559;
                        RewardPos7 = 5706;
                        RewardPos8 = 2853;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    Vars.ChampionshipB++;
                    if (Vars.ChampionshipB > 3)
                    {
                        Vars.ChampionshipB = 3;
                    }
                }
            }
            if (Vars.RaceClass == "A")
            {
                // Class A has the same structure, with ChampionshipA choosing the table.
                if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
                {
                    if (Vars.ChampionshipA == 1)

                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(62769);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(47076);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(31384);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(15692);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(12554);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(9415);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(6277);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(3138);
                        }

                        RewardPos1 = 62769;
                        RewardPos2 = 47076;
                        RewardPos3 = 31384;
                        RewardPos4 = 15692;
                        RewardPos5 = 12554;
                        RewardPos6 = 9415;
                        RewardPos7 = 6277;
                        RewardPos8 = 3138;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The second A table is about 1.1 times the first, for example 69045 against
                    // 62769 for 1st.
                    if (Vars.ChampionshipA == 2)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(69045);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(51784);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(34523);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(17261);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(13809);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(10357);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(6905);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(3452);
                        }
                        RewardPos1 = 69045;
                        RewardPos2 = 51784;
                        RewardPos3 = 34523;
                        RewardPos4 = 17261;
                        RewardPos5 = 13809;
                        RewardPos6 = 10357;
                        RewardPos7 = 6905;
                        RewardPos8 = 3452;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    // The third A table is used from the third A championship on, and it holds the
                    // largest amounts in this method.
                    if (Vars.ChampionshipA == 3)
                    {
                        if (MS.PlayerCarController.RacePosition == 1)
                        {
                            Vars.AddMoney(75950);
                        }
                        if (MS.PlayerCarController.RacePosition == 2)
                        {
                            Vars.AddMoney(56962);
                        }
                        if (MS.PlayerCarController.RacePosition == 3)
                        {
                            Vars.AddMoney(37975);
                        }
                        if (MS.PlayerCarController.RacePosition == 4)
                        {
                            Vars.AddMoney(18987);
                        }
                        if (MS.PlayerCarController.RacePosition == 5)
                        {
                            Vars.AddMoney(15190);
                        }
                        if (MS.PlayerCarController.RacePosition == 6)
                        {
                            Vars.AddMoney(11392);
                        }
                        if (MS.PlayerCarController.RacePosition == 7)
                        {
                            Vars.AddMoney(7595);
                        }
                        if (MS.PlayerCarController.RacePosition == 8)
                        {
                            Vars.AddMoney(3797);
                        }

                        RewardPos1 = 75950;
                        RewardPos2 = 56962;
                        RewardPos3 = 37975;
                        RewardPos4 = 18987;
                        RewardPos5 = 15190;
                        RewardPos6 = 11392;
                        RewardPos7 = 7595;
                        RewardPos8 = 3797;
                        RewardPos9 = 0;
                        RewardPos10 = 0;
                    }
                    Vars.ChampionshipA++;
                    if (Vars.ChampionshipA > 3)
                    {
                        Vars.ChampionshipA = 3;
                    }
                }
            }

            //Showing champ reward
            if (Vars.CH_AtRace >= Vars.CH_TotalRaces)
            {
                // Writes the same row-21 text that ShowLeaderboard writes at the end of a
                // championship. Here the condition is MS.GameMode being 3, not
                // Vars.HasChampionship.
                Leaderboard_21.text = TurnIntToString(Vars.RewardedMoney);
            }
        }
    }
}
