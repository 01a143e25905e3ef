/*
 * Plays the game through the host's text commands (click, drag, release, wait, look, key), one
 * test per job, and checks the scene, Account, Database and the PlayerPrefs file afterward. Each
 * test runs on a new GameTest instance whose constructor gives it an empty PlayerPrefs file and a
 * freshly built scene, so the tests count from the same starting values, such as 9988 of each
 * currency. Calling Start() inside a test rebuilds the scene from that same file, which is how the
 * tests check what persists. Some tests set fields on singletons such as LevelManager.instance or
 * Database.instance directly to reach a state faster than the menus would.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, played from the main menu as a user plays it.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartTheGame()
    {
        // A new PlayerPrefs file gives 9988 of each currency, and the top bar prints it with a dot
        // between thousands, as "9.988".
        Assert.Equal(9988, Account.SoftCurrency);
        Assert.Equal(9988, Account.HardCurrency);
        Assert.True(Shown("MainMenu") && Shown("RateScreen"));
        Assert.Equal("9.988", Text("SoftCurrency"));
        Assert.Equal("9.988", Text("HardCurrency"));
        Assert.True(SoundManager.instance.MenuMusic.isPlaying);
        Transform stage = Find("MenuStage").transform;
        float turned = stage.eulerAngles.y;
        Run("wait 1");
        // The menu stage turns 10 degrees a second, so one second of waiting adds 10 to its yaw,
        // compared to one decimal place.
        Assert.Equal(turned + 10, stage.eulerAngles.y, 1);
    }

    [Fact]
    public void Settings()
    {
        Run("click MainMenu ShowSettingsMenu", "click SettingsMenu AimingSensitivityUp", "click SettingsMenu MusicOff", "click SettingsMenu SoundOff");
        // One step up from the default 1.0 reads 1.1; fifteen more steps would reach 2.6, but the
        // text stops at "2.0", so the setting is capped there.
        Assert.Equal("1.1", Text("AimingSensitivity"));
        Assert.True(SoundManager.instance.SneakMusic.mute && SoundManager.instance.buySound.mute);
        Assert.Equal("ButtonActivated", Find("MusicOff").GetComponent<Image>().sprite.name);
        for (int i = 0; i < 15; i++) Run("click SettingsMenu AimingSensitivityUp");
        Assert.Equal("2.0", Text("AimingSensitivity"));
        // Start rebuilds the scene from the same PlayerPrefs file, so the mute flags and the
        // sensitivity of 2 must have been saved there.
        Start();
        Assert.True(Account.MuteMusic && Account.MuteSound && SoundManager.instance.MenuMusic.mute);
        Assert.Equal(2, Account.AimingSensitivity, 3);
        Play();
        float yaw = Player.transform.eulerAngles.y;
        // With sensitivity 2, a look of 10 degrees turns the player by 20.
        Run("look 10 0");
        Assert.Equal(yaw + 20, Player.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void TopBarAndBack()
    {
        Run("click RateScreen Rate");
        // Rate goes through Application.OpenURL, which the stub only writes to the log, so the
        // check searches the captured console output.
        Assert.Contains("details?id=com.example.covershooter", log.ToString());
        Run("click TopBar MoreGames", "click TopBar ShowShopMenu", "click ShopMainMenu ShowShopConsumables", "key Escape");
        // Escape from the consumables shop steps back one menu, to the shop's main menu, not out
        // of the shop.
        Assert.True(Shown("ShopMainMenu") && !Shown("ShopConsumablesMenu"));
        Run("key Escape", "click MainMenu ShowSettingsMenu", "click TopBar BackButton");
        Assert.False(Shown("ShopMainMenu") || Shown("SettingsMenu"));
        Run("click MainMenu ShowLevelSelectionMenu", "key Escape");
        Assert.True(Shown("MainMenu") && !Shown("LevelSelectionMenu"));
        // Escape on the main menu quits; the test sees that through Application.quitting, which
        // the stub's Quit raises, and unhooks its handler at once so it cannot fire in later
        // tests.
        bool quit = false;
        Action quitting = () => quit = true;
        Application.quitting += quitting;
        Run("key Escape");
        Application.quitting -= quitting;
        Assert.True(quit);
        Start();
        // With the same prefs file, the second start no longer shows the rate screen.
        Assert.False(Shown("RateScreen"));
    }

    [Fact]
    public void LevelSelection()
    {
        // Set directly before the menu opens, so that the menu draws these states.
        LevelManager.instance.Campaign[1].Unlocked = true;
        LevelManager.instance.Campaign[0].StealthCompleted = true;
        Run("click MainMenu ShowLevelSelectionMenu");
        // Level one is the selected button, level two unlocked, level three locked.
        Assert.Equal(new[] { "Selected", "Unlocked", "Locked" }, new[] { "Level1", "Level2", "Level3" }.Select(b => Find(b).GetComponent<Image>().sprite.name));
        // The stealth flag of level one shows as its first star drawn in white.
        Assert.Equal(Color.white, Find("Level1").transform.Find("Star1").GetComponent<Image>().color);
        Assert.Equal("500", Text("RewardSoftCurrency"));
        // Clicking the locked third level leaves the selection at index 0; the unlocked second
        // moves it to 1, and level one then shows as Played.
        Run("click Level3 ButtonClick");
        Assert.Equal(0, Find("LevelSelectionMenu").GetComponent<Menu_LevelSelectionMenu>().SelectedButton);
        Run("click Level2 ButtonClick");
        Assert.Equal(1, Find("LevelSelectionMenu").GetComponent<Menu_LevelSelectionMenu>().SelectedButton);
        Assert.Equal(new[] { "Played", "Selected" }, new[] { "Level1", "Level2" }.Select(b => Find(b).GetComponent<Image>().sprite.name));
        Run("click Tutorial SelectTutorial");
        Assert.Equal("TutorialSelected", Find("Tutorial").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void PlayACampaignLevel()
    {
        Run("click MainMenu ShowLevelSelectionMenu", "click LevelSelectionMenu PlayGame");
        // Right after PlayGame both the loading and the interface screens are up; two seconds
        // later the loading screen has gone.
        Assert.True(Shown("LoadingScreen") && Shown("InterfaceScreen"));
        Run("wait 2");
        Assert.False(Shown("LoadingScreen"));
        Room room = LevelManager.instance.currentRoom;
        // Each guard stands on its spawn point, in the same order, and carries weapon 0.
        Assert.Equal(room.EnemySpawns.Select(s => s.position), room.currentEnemies.Select(e => e.transform.position));
        Assert.All(room.currentEnemies, e => Assert.Equal(Database.instance.Weapons[0], e.myWeapon));
        // Three guards: the counter reads 3/3 and the radar has one blip for each.
        Assert.Equal("3/3", Text("EnemiesLeft"));
        Assert.Equal(3, UIManager.instance.currentRadar.Blips.Count);
        Assert.Equal(room.currentVariation.PlayerSpawn.position, Player.transform.position);
        Assert.Equal(150, Player.health);
        // Starting a level swaps the menu music for the sneak music.
        Assert.True(SoundManager.instance.SneakMusic.isPlaying && !SoundManager.instance.MenuMusic.isPlaying);
    }

    [Fact]
    public void MoveAndTakeCover()
    {
        Play();
        Vector3 spawn = Player.transform.position;
        // Dragging up by 100 for 2.4 seconds walks the player 6.5 to 8.6 units forward along z,
        // into the cover.
        Run("drag 0 100", "wait 2.4", "release");
        Assert.InRange(Player.transform.position.z - spawn.z, 6.5f, 8.6f);
        Assert.Equal(Player.PlayerState.InCover, Player.playerState);
        // A second drag while in cover starts a transition over the cover; once it ends the player
        // is back to Normal and more than 11 units past the spawn.
        Run("drag 0 100", "wait 0.6");
        Assert.True(CoverManager.instance.InTransition);
        Run("wait 2", "release");
        Assert.False(CoverManager.instance.InTransition);
        Assert.Equal(Player.PlayerState.Normal, Player.playerState);
        Assert.True(Player.transform.position.z > spawn.z + 11);
    }

    [Fact]
    public void Fight()
    {
        // the guards stand on the upper floor's radar, the player's spawn on the first
        foreach (Transform spawn in LevelManager.instance.Campaign[0].Rooms[0].myRoom.EnemySpawns) spawn.GetComponent<Waypoint>().radarLevel = 1;
        Play();
        Run("drag 0 100", "wait 2.4", "release");
        Enemy target = Player.targetEnemy;
        Assert.True(Shown("Hitbox"));
        // The later Loot lookup depends on this DropChance of 100 being set before the kill.
        Database.instance.Weapons[0].DropChance = 100;
        Run("click FireButton Fire", "click FireButton Fire");
        // Two clicks with no wait between leave 119 of the starting 120, and the target drops from
        // 30 to 20: one round spent and one hit of 10.
        Assert.Equal(119, Database.instance.ammoPool[0].Amount);
        Assert.True(Find("WeaponModel0").transform.Find("Muzzle").gameObject.activeSelf);
        Assert.Equal(20, target.health);
        Run("wait 0.5");
        Shoot(2);
        // Two more shots, half a second apart, kill the guard: 20 - 10 - 10 = 0.
        Assert.True(target.Dead);
        Assert.Equal("2/3", Text("EnemiesLeft"));
        Assert.Equal(Color.black, UIManager.instance.secondRadar.Blips[target.radarIndex].image.color);
        Assert.Equal(1, LevelManager.instance.campaignStats.FavoriteWeapon["Pistol"]);
        Assert.Equal("Death", target.animationCharacter.animator.state);
        Loot loot = UnityEngine.Object.FindObjectOfType(typeof(Loot)) as Loot;
        Vector3 to = loot.transform.position - Player.transform.position;
        // The look angle is atan2(x, z) in degrees, the loot's bearing from the player; five
        // seconds of walking toward it must pick it up, so the Loot object is gone.
        Run("look " + Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg + " 0", "drag 0 100", "wait 5", "release");
        Assert.True(loot == null);
        // 119 minus the two rounds of Shoot(2) is 117, and the loot adds 10.
        Assert.Equal(117 + 10, Database.instance.ammoPool[0].Amount);
    }

    [Fact]
    public void StealthAndAlert()
    {
        Play();
        // After 7.5 seconds of walking into the open a guard sees the player: the danger sign
        // shows first and the room is alerted only one second later.
        Run("drag 0 100", "wait 7.5", "release");
        Assert.True(Shown("DangerSign"));
        Assert.False(LevelManager.instance.currentRoom.EnemiesAlerted);
        Run("wait 1");
        Assert.True(LevelManager.instance.currentRoom.EnemiesAlerted && Shown("EnemiesAlerted") && !Shown("DangerSign"));
        Assert.True(SoundManager.instance.ActionMusic.isPlaying);
        Run("wait 0.6");
        // 150 - 90 = 60 damage taken within 0.6 seconds of the alert, and one of the four
        // direction markers shows where it came from.
        Assert.Equal(90, Player.health);
        Assert.Contains(new[] { "DamageForward", "DamageLeft", "DamageBack", "DamageRight" }, Shown);
    }

    [Fact]
    public void DieRetryOrQuit()
    {
        Play();
        // One shot from the cover, then out into the open for six seconds and a further six of
        // standing, long enough for the guards to kill the player.
        Run("drag 0 100", "wait 2.4", "release", "click FireButton Fire", "drag 0 100", "wait 6", "release", "wait 6");
        Assert.True(Player.Dead);
        Assert.Contains("Complete", log.ToString());
        Assert.True(Shown("DeathScreen") && Shown("AskForCustomize"));
        Assert.Equal(120, Database.instance.ammoPool[0].Amount);
        // Reads the PlayerPrefs file itself, one key TAB value a line, so the check is on what was
        // written, not on Account in memory.
        Assert.Equal("9988", System.IO.File.ReadAllLines(Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")).First(l => l.StartsWith("SoftCurrency")).Split('\t')[1]);
        // Retry puts the player back on the room's spawn with full health and the game running.
        Run("click DeathScreen ResetGame", "wait 2");
        Assert.False(Player.Dead || Shown("DeathScreen"));
        Assert.Equal(LevelManager.instance.currentRoom.currentVariation.PlayerSpawn.position, Player.transform.position);
        Assert.Equal(150, Player.health);
        Assert.True(GameManager.instance.GameStarted);
    }

    [Fact]
    public void FinishRoomsAndALevel()
    {
        ClearFirstLevel();
        Assert.True(Shown("EndScreen"));
        // One room of one, three kills, all with the Pistol, a 01:00 speed target and the first
        // level's 500 reward.
        Assert.Equal(new[] { "1/1", "3", "Pistol", "01:00", "500" }, new[] { "RoomLength", "Kills", "FavoriteWeapon", "SpeedTargetAmount", "Reward" }.Select(Text));
        Assert.Equal(9988 + 500, Account.SoftCurrency);
        Assert.True(LevelManager.instance.Campaign[1].Unlocked);
        // NextCampaign raises Account.CampaignLevel to 1 and loads the first room of level two.
        Run("click EndScreen NextCampaign", "wait 2");
        Assert.Equal(1, Account.CampaignLevel);
        Assert.Equal(LevelManager.instance.Campaign[1].Rooms[0].myRoom, LevelManager.instance.currentRoom);
        Start();
        Assert.Equal(9988 + 500, Account.SoftCurrency);
        // The 120 starting rounds less the 9 shots of ClearFirstLevel (3 and 6) is 111, and that
        // figure survives the restart.
        Assert.Equal(111, Database.instance.ammoPool[0].Amount);
        Assert.True(LevelManager.instance.Campaign[1].Unlocked && LevelManager.instance.Campaign[0].StealthCompleted);
    }

    [Fact]
    public void Pause()
    {
        Play();
        // The drag is given while paused, so for that second the player's local z stays at 100;
        // after closing, one more second moves it past 102.
        Run("click PauseButton ShowPauseScreen", "drag 0 100", "wait 1");
        Assert.True(Shown("PauseScreen"));
        Assert.Equal(0, Player.transform.localPosition.z - 100, 1);
        Run("click PauseScreen ClosePauseScreen", "wait 1");
        Assert.True(Player.transform.localPosition.z > 102);
        // Both ways out of the pause screen, Back and QuitFromDeath, must leave Time.timeScale at
        // 1.
        Run("click PauseButton ShowPauseScreen", "click PauseScreen BackButton");
        Assert.Equal(1, Time.timeScale);
        Run("click PauseButton ShowPauseScreen", "click PauseScreen QuitFromDeath");
        Assert.True(Shown("MainMenu") && !Shown("PauseScreen"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Tutorial()
    {
        // Runs the whole tutorial twice, so it must be playable again after leaving its end screen
        // by QuitFromDeath.
        for (int round = 0; round < 2; round++)
        {
            Run("click MainMenu ShowLevelSelectionMenu", "click Tutorial SelectTutorial", "click LevelSelectionMenu PlayGame", "wait 0.2");
            // The first tutorial card stops time until it is closed, and the fire button and
            // target lock stay off until the shooting lesson.
            Assert.True(Shown("TutorialLearnWalk") && !Shown("FireButton") && !Shown("LoadingScreen") && global::Tutorial.instance.cantLockon);
            Assert.Equal(0, Time.timeScale);
            Run("click TutorialLearnWalk CloseTutorial", "drag 0 100", "wait 1.5", "click TutorialLearnStealth CloseTutorial", "wait 2",
                "click TutorialLearnCover CloseTutorial", "wait 1.5");
            // The shoot lesson's card is closed while the drag still holds; the fire button and a
            // locked target must then be there.
            Run("click TutorialLearnShoot CloseTutorial", "wait 0.7", "release");
            Assert.True(Shown("FireButton") && Player.targetEnemy != null);
            // Nine shots clear the tutorial's guards; the jump lesson then opens and the cover
            // becomes jumpable.
            Shoot(9);
            Assert.True(Shown("TutorialLearnJump") && global::Tutorial.instance.cover.Jumpable);
            Run("click TutorialLearnJump CloseTutorial", "drag 0 100", "wait 6", "click TutorialLearnSpeed CloseTutorial");
            // The exit door shows only after the exit lesson's card is closed.
            Assert.False(Shown("ExitDoor"));
            Run("wait 1.5", "click TutorialLearnExit CloseTutorial");
            Assert.True(Shown("ExitDoor"));
            Run("wait 3", "release");
            Assert.True(Shown("EndScreen"));
            // Finishing the tutorial pays nothing: SoftCurrency stays at 9988.
            Assert.Equal(9988, Account.SoftCurrency);
            Run("click EndScreen QuitFromDeath");
        }
    }

    [Fact]
    public void CustomizeTheCharacter()
    {
        Run("click MainMenu ShowCustomizeMenu", "click CustomizeMenu NextItem");
        // Clothing 1 costs 2000 soft or 1600 hard, printed with the dot thousands separator.
        Assert.Equal(new[] { "Buy", "2.000", "1.600" }, new[] { "BuyEquip", "SoftPrice", "HardPrice" }.Select(Text));
        Run("click CustomizeMenu BuyButton", "click CustomizePayment BuyWithHardCurrency");
        Assert.Equal(9988 - 1600, Account.HardCurrency);
        Assert.True(Database.instance.Clothing[1].Unlocked && Shown("Clothing1") && !Shown("Clothing0"));
        Assert.Equal("Equipped", Text("BuyEquip"));
        // From item 1, two steps back wrap round to item 3, so there are four items; its soft
        // price is more than the 9988 held, so nothing is spent and NotEnoughMoney shows.
        Run("click CustomizeMenu PreviousItem", "click CustomizeMenu PreviousItem", "click CustomizeMenu BuyButton", "click CustomizePayment BuyWithSoftCurrency");
        Assert.Equal(3, Find("CustomizeMenu").GetComponent<Menu_Customization>().CurrentItemSelected);
        Assert.Equal(9988, Account.SoftCurrency);
        Assert.True(Shown("NotEnoughMoney"));
        Run("click CustomizeMenu SelectWeapons", "click CustomizeMenu NextItem", "click CustomizeMenu BuyButton", "click CustomizePayment BuyWithSoftCurrency");
        Assert.Equal(9988 - 1500, Account.SoftCurrency);
        Assert.Equal(1, Player.myCustomization.EquippedWeapon);
        // Buying weapon 1 adds 12 rounds to its pool of 30.
        Assert.Equal(30 + 12, Database.instance.ammoPool[1].Amount);
        Start();
        // After a restart the choices are kept: clothing 1, hat 0, glasses 0, weapon 1.
        Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { Player.myCustomization.EquippedClothing, Player.myCustomization.EquippedHat, Player.myCustomization.EquippedGlasses, Player.myCustomization.EquippedWeapon });
        Assert.True(Shown("Clothing1") && Shown("WeaponModel1") && Database.instance.Weapons[1].Unlocked);
    }

    [Fact]
    public void UpgradeWeapons()
    {
        Run("click MainMenu ShowCustomizeMenuWeapons", "click WeaponInformation UpgradeStatsButton 1");
        // The first damage upgrade of weapon 0 costs 100 soft or 33 hard.
        Assert.Equal(new[] { "100", "33" }, new[] { "CustomizePayment/SoftCurrencyPrice", "CustomizePayment/HardCurrencyPrice" }.Select(Text));
        Run("click CustomizePayment BuyWithSoftCurrency");
        Assert.Equal(9988 - 100, Account.SoftCurrency);
        // Damage reads 12.0 after one upgrade: a base of 10 plus 2 a level.
        Assert.Equal("12.0", Find("DamageSlider").transform.Find("Text_SliderInfo").GetComponent<Text>().text);
        // Five more attempts after the first, but only four charge 33 each, because the level
        // stops at 5; damage is then 10 + 2 × 5 = 20, which the last check sees as 30 - 20.
        for (int i = 0; i < 5; i++) Run("click WeaponInformation UpgradeStatsButton 1", "click CustomizePayment BuyWithHardCurrency");
        Assert.Equal(5, Database.instance.Weapons[0].DamageUpgrade);
        Assert.Equal(9988 - 4 * 33, Account.HardCurrency);
        Assert.Equal("9mm x <color=yellow>120</color>", Text("AmmoAmount"));
        Run("click WeaponInformation BuyAmmo");
        Assert.True(Shown("ShopAmmunitionMenu"));
        // Three Escapes back out to the main menu, where Play starts its clicks.
        Run("key Escape", "key Escape", "key Escape");
        Play();
        Run("drag 0 100", "wait 2.4", "release", "click FireButton Fire");
        Assert.Equal(30 - 20, Player.targetEnemy.health);
    }

    [Fact]
    public void AmmunitionShop()
    {
        Run("click TopBar ShowShopMenu", "click ShopMainMenu ShowShopAmmunition");
        Assert.Equal(new[] { "75", "25" }, new[] { "AmmoPack1/SoftPrice", "AmmoPack1/HardPrice" }.Select(Text));
        // Buys ammo packs 1 to 9 once each at 75 soft apiece, 9 × 75 = 675 in all; pack 9 fills
        // pool 9, which reads 70 here.
        for (int pack = 1; pack <= 9; pack++) Run("click AmmoPack" + pack + " BuyPackSoftCurrency " + pack);
        Assert.Equal(new[] { 120, 110, 150, 50, 2530, 2030, 110, 50, 50, 70 }, Database.instance.ammoPool.Select(p => p.Amount));
        Assert.Equal(9988 - 9 * 75, Account.SoftCurrency);
        // One hard purchase costs 25 and raises pool 9 from 70 to 110; with only 20 hard the next
        // one is refused and the pool stays at 110, also after the restart.
        Run("click AmmoPack9 BuyPackHardCurrency 9");
        Assert.Equal(9988 - 25, Account.HardCurrency);
        Account.HardCurrency = 20;
        Run("click AmmoPack9 BuyPackHardCurrency 9");
        Assert.Equal(110, Database.instance.ammoPool[9].Amount);
        Assert.True(Shown("NotEnoughMoney"));
        Start();
        Assert.Equal(110, Database.instance.ammoPool[9].Amount);
    }

    [Fact]
    public void ConsumablesAndPackagesShops()
    {
        Run("click TopBar ShowShopMenu", "click ShopMainMenu ShowShopConsumables", "click ShopConsumablesMenu SelectPack 2");
        // Consumables pack 2 costs 200 soft or 80 hard.
        Assert.Equal(new[] { "200", "80" }, new[] { "ConsumablesPayment/SoftCurrencyPrice", "ConsumablesPayment/HardCurrencyPrice" }.Select(Text));
        Run("click ConsumablesPayment BuyPackSoftCurrency");
        Assert.False(Shown("ConsumablesPayment"));
        Run("key Escape", "click ShopMainMenu ShowShopPackages", "click ShopPackages SelectPack 4", "click PackagesPayment BuyPackHardCurrency");
        Assert.Equal(9988 - 200, Account.SoftCurrency);
        // The 2800 hard spent is the price of package 4.
        Assert.Equal(9988 - 2800, Account.HardCurrency);
        // With 100 hard, package 4 at 2800 is refused and nothing is taken.
        Account.HardCurrency = 100;
        Run("click ShopPackages SelectPack 4", "click PackagesPayment BuyPackHardCurrency");
        Assert.Equal(100, Account.HardCurrency);
        Assert.True(Shown("NotEnoughMoney"));
        Start();
        Assert.Equal(9988 - 200, Account.SoftCurrency);
        Assert.Equal(9988 - 2800, Account.HardCurrency);
    }

    [Fact]
    public void HardCurrencyShop()
    {
        Run("click TopBar ShowShopMenu", "click ShopMainMenu ShowShopHardCurrency");
        for (int pack = 1; pack <= 9; pack++) Run("click ShopHardCurrencyMenu BuyPack " + pack);
        // Without a paying store the nine clicks change nothing; the log at least reports the 5000
        // pack as not paid.
        Assert.Contains("purchase of hardcurrency.5000 not paid", log.ToString());
        Assert.Equal(9988, Account.HardCurrency);
        Assert.False(Account.UnlimitedAmmo || Database.instance.Weapons[1].Unlocked || Database.instance.Hats[1].Unlocked);
        // completes a purchase, as only a paid store would
        Action<PurchaseEvent> complete = e => ((Action<PurchaseEvent>)typeof(Unibiller).GetField("onPurchaseCompleteEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))(e);
        PurchasableItem[] items = Unibiller.AllPurchasableItems;
        for (int i = 0; i < 5; i++) complete(new PurchaseEvent(items[i]));
        // Items 0 to 4 together add 155000 hard currency.
        Assert.Equal(9988 + 155000, Account.HardCurrency);
        complete(new PurchaseEvent(items[5]));
        // Item 5 unlocks every weapon but no hats, and item 6 unlocks every clothing, hat and
        // glasses; only item 8 gives unlimited ammo, counted as one purchase.
        Assert.True(Database.instance.Weapons.All(w => w.Unlocked) && !Database.instance.Hats[1].Unlocked);
        complete(new PurchaseEvent(items[6]));
        Assert.True(Database.instance.Clothing.Concat(Database.instance.Hats).Concat(Database.instance.Glasses).All(w => w.Unlocked));
        Assert.False(Account.UnlimitedAmmo);
        complete(new PurchaseEvent(items[8]));
        Assert.True(Account.UnlimitedAmmo);
        Assert.Equal(1, Unibiller.GetPurchaseCount(items[8]));
        Start();
        Assert.True(Account.UnlimitedAmmo && Database.instance.Glasses[2].Unlocked);
        Assert.Equal(9988 + 155000, Account.HardCurrency);
        // Clears the three flags so that item 7 can be seen setting unlimited ammo, weapon 1 and
        // hat 1 all again.
        Account.UnlimitedAmmo = Database.instance.Weapons[1].Unlocked = Database.instance.Hats[1].Unlocked = false;
        Run("click TopBar ShowShopMenu", "click ShopMainMenu ShowShopHardCurrency");
        complete(new PurchaseEvent(items[7]));
        Assert.True(Account.UnlimitedAmmo && Database.instance.Weapons[1].Unlocked && Database.instance.Hats[1].Unlocked);
    }

    [Fact]
    public void PopUps()
    {
        // 10 soft is less than the 75 that ammo pack 1 costs, so the purchase brings up
        // NotEnoughMoney.
        Account.SoftCurrency = 10;
        Run("click TopBar ShowShopMenu", "click ShopMainMenu ShowShopAmmunition", "click AmmoPack1 BuyPackSoftCurrency 1", "click NotEnoughMoney GotoShop");
        Assert.True(Shown("ShopHardCurrencyMenu") && !Shown("ShopAmmunitionMenu") && !Shown("PopUp"));
        // Opens the pop-up directly, without dying first.
        PopUpSystem.instance.AskForCustomizePopUp();
        Run("click AskForCustomize GotoCustomize");
        Assert.True(Shown("CustomizeMenu") && !Shown("ShopHardCurrencyMenu") && !Shown("WeaponInformation"));
        PopUpSystem.instance.AskForCustomizePopUp();
        Run("click AskForCustomize GotoWeapons");
        Assert.True(Shown("WeaponInformation") && !Shown("AskForCustomize"));
    }

    [Fact]
    public void ProgressPersists()
    {
        Run("click MainMenu ShowSettingsMenu", "click SettingsMenu SoundOff", "click SettingsMenu AimingSensitivityDown", "key Escape",
            "click MainMenu ShowCustomizeMenu", "click CustomizeMenu SelectHats", "click CustomizeMenu NextItem", "click CustomizeMenu BuyButton",
            "click CustomizePayment BuyWithHardCurrency", "click CustomizeMenu SelectWeapons", "click WeaponInformation UpgradeStatsButton 3",
            "click CustomizePayment BuyWithSoftCurrency");
        Start();
        // 100 soft paid for a speed upgrade of weapon 0 (stat button 3) and 1200 hard for hat 1.
        Assert.Equal(new[] { 9988 - 100, 9988 - 1200 }, new[] { Account.SoftCurrency, Account.HardCurrency });
        Assert.True(Account.MuteSound && SoundManager.instance.buySound.mute);
        // One step down from the default 1.0 gives 0.9.
        Assert.Equal(0.9f, Account.AimingSensitivity, 3);
        Assert.True(Database.instance.Hats[1].Unlocked && Shown("Hat1"));
        Assert.Equal(1, Database.instance.Weapons[0].SpeedUpgrade);
    }

    [Fact]
    public void GenerateTheCampaign()
    {
        LevelManager levels = LevelManager.instance;
        // A fixed seed makes the generated campaign the same on every run.
        UnityEngine.Random.InitState(11);
        levels.GenerateCampaign();
        // Twenty-four levels: three of one room, three of two, six of three and twelve of four, 3
        // + 6 + 18 + 48 = 75 rooms in all, among which each room of levels.Rooms appears exactly
        // five times.
        Assert.Equal(Enumerable.Repeat(1, 3).Concat(Enumerable.Repeat(2, 3)).Concat(Enumerable.Repeat(3, 6)).Concat(Enumerable.Repeat(4, 12)), levels.Campaign.Select(l => l.Rooms.Count));
        Assert.All(levels.Rooms, r => Assert.Equal(5, levels.Campaign.SelectMany(l => l.Rooms).Count(d => d == r)));
        Assert.Equal(new[] { 500, 500, 500 }, levels.Campaign.Take(3).Select(l => l.BaseReward));
        // Level 10 pays 2000 times rewardCurve at 10/23, rounded up; level 23, at 23/23 = 1, pays
        // exactly 2000, while the first three pay 500.
        Assert.Equal(Mathf.CeilToInt(2000 * levels.rewardCurve.Evaluate(10 / 23f)), levels.Campaign[10].BaseReward);
        Assert.Equal(2000, levels.Campaign[23].BaseReward);
    }

    [Fact]
    public void TestRoom()
    {
        // Start(true) builds the test room, which starts the game at once, with no main menu.
        Start(true);
        Room room = Find("Room1").GetComponent<Room>();
        Assert.True(GameManager.instance.GameStarted && Shown("InterfaceScreen") && !Shown("MainMenu"));
        // The room's container holds three children.
        Assert.Equal(3, room.container.childCount);
        Assert.Equal(room.Variations[0].PlayerSpawn.position, Player.transform.position);
        Run("drag 0 100", "wait 2.4", "release");
        Assert.Equal(Player.PlayerState.InCover, Player.playerState);
    }
}
