/*
 * Holds the campaign, a list of levels that are each an ordered list of rooms, and plays a level
 * room by room. Init registers the singleton and reads the unlock and medal flags from
 * PlayerPrefs. SetTutorial or SetCampaign resets roomIndex and the stats, then SetRoom enters the
 * first room, with a paused fake loading screen outside the tutorial. ContinueCampaign adds the
 * finished room's time and stealth result, then either shows the continue screen or calls
 * CompleteCampaign, which scores the goals, pays the reward and saves progress. GenerateCampaign
 * builds the level list at random from fifteen room templates, and SetEarnings assigns the base
 * rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelManager : MonoBehaviour {

    /// <summary>
    /// Set in Init. Room checks this for null in some places before reading campaignStats and
    /// campaignDifficulty.
    /// </summary>
    public static LevelManager instance;

    /// <summary>
    /// GenerateCampaign reads entries 0 to 14, so this list needs at least fifteen entries.
    /// </summary>
    public List<RoomData> Rooms = new List<RoomData>();

    public CampaignLevel TutorialLevel;

    public List<CampaignLevel> Campaign = new List<CampaignLevel>();

    public CampaignStats campaignStats;

    public CampaignLevel currentCampaignLevel;

    /// <summary>
    /// Position of the room being played within currentCampaignLevel.Rooms.
    /// </summary>
    public int roomIndex;

    public Room currentRoom;

    /// <summary>
    /// Time.time when the current room was entered. SetCumulativeStats subtracts it to get the
    /// room's duration.
    /// </summary>
    private float roomTime;

    /// <summary>
    /// Room.SetRoomDifficulty multiplies its weapon bonus by this value.
    /// </summary>
    public int campaignDifficulty = 0;

    public GameObject LootPrefab;

    /// <summary>
    /// Divided by the number of levels in SetEarnings to give the highest base reward.
    /// </summary>
    public int TotalRoomEarnings;

    /// <summary>
    /// Sampled from 0 for the first level to 1 for the last to scale each level's base reward.
    /// </summary>
    public AnimationCurve rewardCurve;

    // Use this for initialization
    public void Init() {
        instance = this;

        LoadLevels();
    }

    public void SetTutorial()
    {
        roomIndex = 0;
        currentCampaignLevel = TutorialLevel;
        // Unlike SetCampaign, this never sums room target times, so TargetCompletionTime stays at
        // 0 for the tutorial.
        campaignStats = new CampaignStats(currentCampaignLevel.Rooms.Count, currentCampaignLevel.BaseReward);
        campaignDifficulty = Account.instance.CampaignLevel;
        SetRoom();
        UIManager.instance.HideEndScreen();
        Time.timeScale = 1;
    }

    public void SetCampaign()
    {
        roomIndex = 0;
        // Account.instance.CampaignLevel is used directly as an index, so it must be below
        // Campaign.Count.
        currentCampaignLevel = Campaign[Account.instance.CampaignLevel];
        campaignStats = new CampaignStats(currentCampaignLevel.Rooms.Count, currentCampaignLevel.BaseReward);

        // The speed target is the sum of the rooms' CompletionTimeReward values. For example,
        // rooms worth 30 and 45 give a target of 75 seconds.
        for (int i = 0; i < currentCampaignLevel.Rooms.Count; i++)
        {
            campaignStats.TargetCompletionTime += currentCampaignLevel.Rooms[i].myRoom.CompletionTimeReward;
        }
        
        campaignDifficulty = Account.instance.CampaignLevel;

        SetRoom();
        UIManager.instance.HideEndScreen();
        Time.timeScale = 1;

        Analytics.gua.sendEventHit("Play Campaign", "Room " + Account.instance.CampaignLevel, null, -1);
    }

    public void SetRoom() {

        if (!GameManager.instance.GameIsTutorial) {
            // Time stays frozen while the fake load runs. SetRoomAfterLoading sets timeScale back
            // to 1.
            Time.timeScale = 0;
            SoundManager.instance.StopAllMusic();
            LoadingScreen.Instance.LoadFake(SetRoomAfterLoading);
        } else {
            SetRoomAfterLoading();
        }
    }

    public void SetRoomAfterLoading()
    {
        Time.timeScale = 1;
        // roomIndex must be below Rooms.Count here. ContinueCampaign only shows the continue
        // screen when it is.
        RoomData nextRoom = currentCampaignLevel.Rooms[roomIndex];
        currentRoom = nextRoom.myRoom;
        currentRoom.EnterRoom(nextRoom);
        // ResetRoom does not restart this clock, so time spent on retries counts toward the room.
        roomTime = Time.time;
        SoundManager.instance.PlaySneak();
    }

    public void StartTutorial()
    {
        GameManager.instance.StartTutorial();
    }

    public void ResetRoom()
    {
        currentRoom.ResetRoom();
    }

    public void ContinueCampaign() {

        // Stats are recorded before roomIndex moves, so they belong to the room just finished.
        SetCumulativeStats();

        // The tutorial ends after its first room, however many rooms it lists.
        if (GameManager.instance.GameIsTutorial)
        {
            CompleteCampaign();
            GameManager.instance.StopGame();
            return;
        }

        // next mission...
        roomIndex++;

        GameManager.instance.StopGame();

        if (roomIndex >= currentCampaignLevel.Rooms.Count) {
            CompleteCampaign();
        } else {
            UIManager.instance.ShowContinueCampaignScreen();
        }
    }

    private void SetCumulativeStats()
    {
        // Time.time is scaled game time, so stretches with timeScale 0, such as the fake load and
        // tutorial screens, are not counted.
        var roomTimeAmount = Time.time - roomTime;
        campaignStats.CompletionTime += roomTimeAmount;
        // EnemiesAlerted is set by Room.AlertEnemies and cleared on every room reset, so only the
        // last attempt at the room decides stealth.
        if (!currentRoom.EnemiesAlerted)
        {
            campaignStats.RoomsStealthed++;
        }
    }

    public void CompleteCampaign()
    {
        string favWeapon = string.Empty;
        int highest = 0;
        // Picks the weapon with the most kills. The first entry is always taken, and a later one
        // replaces it only with a strictly higher count, so the first entry met in enumeration
        // wins a tie.
        foreach (KeyValuePair<string, int> weapon in campaignStats.FavoriteWeapon) {
            
            
            if (highest == 0 || weapon.Value > highest)
            {
                highest = weapon.Value;
                favWeapon = weapon.Key;
            }

        }
        if (campaignStats.FavoriteWeapon.Count > 0)
        {
            campaignStats.favoriteWeapon = favWeapon;
        }
        else
        {
            campaignStats.favoriteWeapon = "N/A";
        }
        // The reward is split into quarters with integer division, then one quarter is kept and
        // one more is added per goal met. A base of 500 gives 125, and meeting all three goals
        // returns it to 500. A base of 502 still tops out at 500.
        var reward = campaignStats.Reward / 4;
        campaignStats.Reward = reward;

        if (campaignStats.CompletionTime <= campaignStats.TargetCompletionTime)
        {
            currentCampaignLevel.SpeedCompleted = true;
            campaignStats.Reward += reward;
        }

        // TargetKills grows by one for each enemy Room.ResetRoom spawns, so room resets raise the
        // kill target.
        if (campaignStats.Kills >= campaignStats.TargetKills)
        {
            currentCampaignLevel.GunsBlazingCompleted = true;
            campaignStats.Reward += reward;
        }

        // The stealth goal needs every room of the level finished without an alert.
        if (campaignStats.RoomsStealthed == currentCampaignLevel.Rooms.Count)
        {
            currentCampaignLevel.StealthCompleted = true;
            campaignStats.Reward += reward;
        }
        
        // Unlocks the level just played and the next one, if there is one, and writes both to
        // PlayerPrefs.
        Campaign[Account.instance.CampaignLevel].Unlocked = true;
        SaveLevel(Campaign[Account.instance.CampaignLevel]);
        if (Account.instance.CampaignLevel + 1 < Campaign.Count)
        {
            Campaign[Account.instance.CampaignLevel + 1].Unlocked = true;
            SaveLevel(Campaign[Account.instance.CampaignLevel + 1]);
        }

        // In the tutorial the level counter, currency and ammo are left alone, but Account.Save
        // still runs.
        if (!GameManager.instance.GameIsTutorial)
        {
            if (Account.instance.CampaignLevel + 1 < Campaign.Count)
            {
                // The counter stops at the last level's index, so finishing the final level again
                // leaves it there.
                Account.instance.CampaignLevel++;
            }
            Account.instance.SoftCurrency += campaignStats.Reward;
            Database.instance.SaveAmmo();
        }

        Account.instance.Save();

        // Pauses gameplay behind the end screen.
        Time.timeScale = 0;
        UIManager.instance.ShowEndScreen(campaignStats);
    }

    private void SaveLevel(CampaignLevel levelToSave)
    {
        // Keys use the level's position in Campaign. IndexOf compares CampaignLevel references,
        // since the class does not override equality.
        int index = Campaign.IndexOf(levelToSave);

        // Each flag is stored as 0 or 1 under a key such as "Campaign3Speed".
        PlayerPrefs.SetInt("Campaign" + index + "Unlocked", Convert.ToInt32(levelToSave.Unlocked));
        PlayerPrefs.SetInt("Campaign" + index + "GunsBlazing", Convert.ToInt32(levelToSave.GunsBlazingCompleted));
        PlayerPrefs.SetInt("Campaign" + index + "Stealth", Convert.ToInt32(levelToSave.StealthCompleted));
        PlayerPrefs.SetInt("Campaign" + index + "Speed", Convert.ToInt32(levelToSave.SpeedCompleted));
    }

    private void LoadLevels()
    {
        for (int i = 0; i < Campaign.Count; i++)
        {
            // Missing keys read as 0, which becomes false.
            Campaign[i].Unlocked = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Unlocked", 0));
            Campaign[i].GunsBlazingCompleted = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "GunsBlazing", 0));
            Campaign[i].StealthCompleted = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Stealth", 0));
            Campaign[i].SpeedCompleted = Convert.ToBoolean(PlayerPrefs.GetInt("Campaign" + i + "Speed", 0));
        }
        // The first level is always unlocked after loading. This line needs Campaign to be
        // non-empty.
        Campaign[0].Unlocked = true;
    }

    private void SetEarnings()
    {
        float min = 0;
        // The division is done on integers before the result becomes a float. For example, 10000
        // earnings over 24 levels gives a maximum of 416.
        float max = TotalRoomEarnings / Campaign.Count;
        var range = max - min;

        for (int i = 0; i < Campaign.Count; i++)
        {
            // Level i samples the curve at i/(Count-1), so the first level samples at 0 and the
            // last at 1. With 24 levels, level 12 samples at 12/23, about 0.52.
            var t = rewardCurve.Evaluate(1f / (Campaign.Count-1) * i);
            // The reward is rounded up. For example, a curve value of 0.5 with a range of 416
            // gives 208.
            Campaign[i].BaseReward = Mathf.CeilToInt(min + (range * t));
        }
        // hardcoz, the first 3 levels are not fun unless rewarding
        Campaign[0].BaseReward = 500;
        Campaign[1].BaseReward = 500;
        Campaign[2].BaseReward = 500;
    }

    /// <summary>
    /// Builds 24 levels: 3 with one room, 3 with two, 6 with three and 12 with four, for 75 rooms
    /// in total. Rooms 0-4, 5-9 and 10-14 form three groups, and each group's pool holds five
    /// copies of its five rooms, 25 entries each. The blocks below draw 1+2+6+16 = 25 times from
    /// each group, so every pooled entry is used exactly once. New levels have every flag false and
    /// BaseReward 0 until SetEarnings runs.
    /// </summary>
    public void GenerateCampaign()
    {
        Campaign.Clear();

        List<CampaignLevel> rooms_1_3 = new List<CampaignLevel>();
        List<CampaignLevel> rooms_4_6 = new List<CampaignLevel>();
        List<CampaignLevel> rooms_7_9 = new List<CampaignLevel>();

        // Each CampaignLevel created here is only a draw bucket of five rooms, not a playable
        // level. The list copies mean draws never change Rooms itself.
        for (int i = 0; i < 5; i++)
        {
            List<RoomData> templist_1_3 = new List<RoomData>();
            templist_1_3.Add(Rooms[0]);
            templist_1_3.Add(Rooms[1]);
            templist_1_3.Add(Rooms[2]);
            templist_1_3.Add(Rooms[3]);
            templist_1_3.Add(Rooms[4]);

            List<RoomData> templist_4_6 = new List<RoomData>();
            templist_4_6.Add(Rooms[5]);
            templist_4_6.Add(Rooms[6]);
            templist_4_6.Add(Rooms[7]);
            templist_4_6.Add(Rooms[8]);
            templist_4_6.Add(Rooms[9]);

            List<RoomData> templist_7_9 = new List<RoomData>();
            templist_7_9.Add(Rooms[10]);
            templist_7_9.Add(Rooms[11]);
            templist_7_9.Add(Rooms[12]);
            templist_7_9.Add(Rooms[13]);
            templist_7_9.Add(Rooms[14]);

            rooms_1_3.Add(new CampaignLevel());
            rooms_4_6.Add(new CampaignLevel());
            rooms_7_9.Add(new CampaignLevel());

            rooms_1_3[i].Rooms = new List<RoomData>(templist_1_3);
            rooms_4_6[i].Rooms = new List<RoomData>(templist_4_6);
            rooms_7_9[i].Rooms = new List<RoomData>(templist_7_9);
        }

        // The bucket currently drawn from in each group. GetRandomLevel moves it forward when a
        // bucket empties.
        int listIndex1 = 0;
        int listIndex2 = 0;
        int listIndex3 = 0;

        /// MIX LEVELS ///

        // first 3 levels won't have mixed
        List<int> tempList = new List<int>();
        // Three one-room levels, each taking its room from a different group in random order,
        // because a group's token is removed once picked.
        int[] tempArray = { 1, 2, 3 };

        tempList.Clear();
        tempList.AddRange(tempArray);

        for (int j = 0; j < 3; j++)
        {
            CampaignLevel level = new CampaignLevel();

            RoomData data = null;

            int choice = tempList[UnityEngine.Random.Range(0, tempList.Count)];

            if (choice == 1)
            {
                data = GetRandomLevel(rooms_1_3, listIndex1, out rooms_1_3, out listIndex1);
            }
            else if (choice == 2)
            {
                data = GetRandomLevel(rooms_4_6, listIndex2, out rooms_4_6, out listIndex2);
            }
            else
            {
                data = GetRandomLevel(rooms_7_9, listIndex3, out rooms_7_9, out listIndex3);
            }

            tempList.Remove(choice);
            level.Rooms.Add(data);
            Campaign.Add(level);
        }


        // Pool of six group tokens, two per group, for three two-room levels. Each draw removes
        // its token, so each group supplies exactly two rooms here.
        tempArray = new int[] { 1, 1, 2, 2, 3, 3 };

        tempList.Clear();
        tempList.AddRange(tempArray);

        int previousChoice = 0;

        for (int x = 0; x < 3; x++)
        {
            CampaignLevel level = new CampaignLevel();

            for (int i = 0; i < 2; i++)
            {
                RoomData data = null;

                int choice = tempList[UnityEngine.Random.Range(0, tempList.Count)];

                while (choice == previousChoice)
                {
                    choice = tempList[UnityEngine.Random.Range(0, tempList.Count)];
                }

                if (choice == 1)
                {
                    data = GetRandomLevel(rooms_1_3, listIndex1, out rooms_1_3, out listIndex1);
                }
                else if (choice == 2)
                {
                    data = GetRandomLevel(rooms_4_6, listIndex2, out rooms_4_6, out listIndex2);
                }
                else
                {
                    data = GetRandomLevel(rooms_7_9, listIndex3, out rooms_7_9, out listIndex3);
                }

                tempList.Remove(choice);
                level.Rooms.Add(data);

            }

            Campaign.Add(level);
        }

        // Six three-room levels. Each first room comes from the six-token pool, two per group, and
        // the next two come from the twelve-token pool, four per group. previousChoices keeps the
        // three rooms of a level in three different groups.
        tempArray = new int[] { 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3 };
        
        int[] tempArray1 = new int[] { 1, 1, 2, 2, 3, 3 };
        
        tempList.Clear();
        tempList.AddRange(tempArray);

        List<int> tempList2 = new List<int>();
        tempList2.AddRange(tempArray1);
        
        for (int x = 0; x < 6; x++)
        {
            CampaignLevel level = new CampaignLevel();

            List<int> previousChoices = new List<int>();

            for (int i = 0; i < 3; i++)
            {
                RoomData data = null;

                int choice = 0;

                if (i == 0) // first choice is tempArray1, otherwise tempArray
                {
                    choice = tempList2[UnityEngine.Random.Range(0, tempList2.Count)];
                    while (previousChoices.Contains(choice))
                    {
                        choice = tempList2[UnityEngine.Random.Range(0, tempList2.Count)];
                    }
                    previousChoices.Add(choice);
                    tempList2.Remove(choice);
                }
                else
                {
                    choice = tempList[UnityEngine.Random.Range(0, tempList.Count)];
                    while (previousChoices.Contains(choice))
                    {
                        choice = tempList[UnityEngine.Random.Range(0, tempList.Count)];
                    }
                    previousChoices.Add(choice);
                    tempList.Remove(choice);
                }

                
                if (choice == 1)
                {
                    data = GetRandomLevel(rooms_1_3, listIndex1, out rooms_1_3, out listIndex1);
                }
                else if (choice == 2)
                {
                    data = GetRandomLevel(rooms_4_6, listIndex2, out rooms_4_6, out listIndex2);
                }
                else
                {
                    data = GetRandomLevel(rooms_7_9, listIndex3, out rooms_7_9, out listIndex3);
                }

                level.Rooms.Add(data);

            }

            Campaign.Add(level);
        }

        int[] tempArray2, tempArray3, tempArray4, tempArray5;
        
        // Twelve four-room levels from fixed patterns. In pass x, group x+1 appears twice in each
        // of four orderings. Per pass that is 8 draws from that group and 4 from each of the
        // others, 16 per group over all three passes.
        for (int x = 0; x < 3; x++)
        {
            if (x == 0)
            {
                tempArray2 = new int[] { 1, 2, 1, 3 };
                tempArray3 = new int[] { 1, 3, 1, 2 };
                tempArray4 = new int[] { 1, 2, 3, 1 };
                tempArray5 = new int[] { 1, 3, 2, 1 };
            }
            else if (x == 1)
            {

                tempArray2 = new int[] { 2, 1, 2, 3 };
                tempArray3 = new int[] { 2, 3, 2, 1 };
                tempArray4 = new int[] { 2, 1, 3, 2 };
                tempArray5 = new int[] { 2, 3, 1, 2 };
            }
            else
            {

                tempArray2 = new int[] { 3, 2, 3, 1 };
                tempArray3 = new int[] { 3, 1, 3, 2 };
                tempArray4 = new int[] { 3, 2, 1, 3 };
                tempArray5 = new int[] { 3, 1, 2, 3 };
            }

            for (int i = 0; i < 4; i++)
            {
                CampaignLevel level = new CampaignLevel();

                int[] tempArray6;

                if (i == 0)
                {
                    tempArray6 = tempArray2;
                }
                else if (i == 1)
                {
                    tempArray6 = tempArray3;
                }
                else if (i == 2)
                {
                    tempArray6 = tempArray4;
                }
                else
                {
                    tempArray6 = tempArray5;
                }

                for (int j = 0; j < 4; j++)
                {
                    RoomData data = null;

                    int choice = tempArray6[j];

                    if (choice == 1)
                    {
                        data = GetRandomLevel(rooms_1_3, listIndex1, out rooms_1_3, out listIndex1);
                    }
                    else if (choice == 2)
                    {
                        data = GetRandomLevel(rooms_4_6, listIndex2, out rooms_4_6, out listIndex2);
                    }
                    else
                    {
                        data = GetRandomLevel(rooms_7_9, listIndex3, out rooms_7_9, out listIndex3);
                    }

                    level.Rooms.Add(data);

                }

                Campaign.Add(level);
            }
        }

        // Base rewards are assigned only once all 24 levels exist.
        SetEarnings();
    }

    /// <summary>
    /// Removes a random room from the bucket at index and returns it. When that bucket empties, the
    /// returned index moves on to the next bucket. The returned list is the same list that was
    /// passed in. With five rooms per bucket, index ends at 5 after a group's 25 draws, and nothing
    /// reads that position.
    /// </summary>
    private RoomData GetRandomLevel(List<CampaignLevel> roomList, int index, out List<CampaignLevel> returnList, out int returnIndex)
    {
        // The integer Range excludes its upper bound, so rand falls in 0 to Count-1.
        var rand = UnityEngine.Random.Range(0, roomList[index].Rooms.Count);
        var data = roomList[index].Rooms[rand];
        roomList[index].Rooms.Remove(data);

        if (roomList[index].Rooms.Count == 0)
        {
            index++;
        }
        returnList = roomList;
        returnIndex = index;
        return data;
    }

    [Serializable]
	public class RoomData
	{
	    /// <summary>
	    /// Room.EnterRoom uses Variation as an index into the room's Variations list to choose the
	    /// spawn and exit.
	    /// </summary>
	    public Room myRoom;
		public int Variation;
	}

    [Serializable]
    public class CampaignLevel
    {
        public bool Unlocked;
        public bool GunsBlazingCompleted;
        public bool StealthCompleted;
        public bool SpeedCompleted;
        public int BaseReward;
        public List<RoomData> Rooms = new List<RoomData>();
    }

    [Serializable]
    public class CampaignStats
    {
        /// <summary>
        /// Holds the room count passed to the constructor.
        /// </summary>
        public int RoomLength;

        public int Kills;
        public int TargetKills;

        /// <summary>
        /// Kills per player weapon name, filled by Room.EnemyKilled. CompleteCampaign writes the
        /// winning name, or "N/A", into favoriteWeapon.
        /// </summary>
        public Dictionary<string, int> FavoriteWeapon = new Dictionary<string, int>();

        public string favoriteWeapon;

        public float CompletionTime;
        public float TargetCompletionTime;

        public int RoomsStealthed;
        /// <summary>
        /// Starts as the level's BaseReward, and CompleteCampaign replaces it with the earned
        /// amount.
        /// </summary>
        public int Reward;
        
        public CampaignStats(int roomLength, int _reward)
        {
            RoomLength = roomLength;
            Reward = _reward;
        }
        
    }
	
}
