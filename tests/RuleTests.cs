/*
 * Tests the campaign, combat, ammo, detection and room-exit rules by setting state on the shared
 * singletons, driving input through scripted Run steps and then asserting on the account, the
 * player, the ammo pool and which UI objects are shown. Each test starts a level through Play or
 * Start and relies on the order of its steps, since every action changes the state that the next
 * assertion reads.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void CompleteCampaignPaysAQuarterOfTheRewardAndAQuarterForEachStar()
    {
        LevelManager levels = LevelManager.instance;
        levels.currentCampaignLevel = levels.Campaign[0];
        // Kills 2 of 3 and time 61 over 60 earn no star, so only the base quarter is paid: 500 / 4
        // = 125.
        levels.campaignStats = new LevelManager.CampaignStats(1, 500) { Kills = 2, TargetKills = 3, CompletionTime = 61, TargetCompletionTime = 60 };
        levels.CompleteCampaign();
        Assert.Equal(9988 + 125, Account.SoftCurrency);
        Assert.False(levels.Campaign[0].SpeedCompleted || levels.Campaign[0].GunsBlazingCompleted || levels.Campaign[0].StealthCompleted);
        // With no weapon use recorded, the favourite weapon reads "N/A".
        Assert.Equal("N/A", levels.campaignStats.favoriteWeapon);
        Assert.True(levels.Campaign[1].Unlocked && !levels.Campaign[2].Unlocked);
        levels.currentCampaignLevel = levels.Campaign[1];
        // Here kills meet the target and time equals it, which counts as done, so two stars add
        // two quarters: 250 + 250 + 250 = 750.
        levels.campaignStats = new LevelManager.CampaignStats(1, 1000) { Kills = 3, TargetKills = 3, CompletionTime = 60, TargetCompletionTime = 60 };
        levels.campaignStats.FavoriteWeapon.Add("Uzi", 1);
        levels.campaignStats.FavoriteWeapon.Add("Pistol", 2);
        levels.CompleteCampaign();
        Assert.Equal(9988 + 125 + 750, Account.SoftCurrency);
        Assert.True(levels.Campaign[1].SpeedCompleted && levels.Campaign[1].GunsBlazingCompleted && !levels.Campaign[1].StealthCompleted);
        // Pistol was used twice against the Uzi's once, so it is chosen as the favourite.
        Assert.Equal(new[] { "Pistol", "750" }, new[] { "FavoriteWeapon", "Reward" }.Select(Text));
        Assert.Equal(2, Account.CampaignLevel);
        // Completing a level stops game time.
        Assert.Equal(0, Time.timeScale);
        // Restarting builds a new LevelManager, so the stars and unlocks it still shows must come
        // from saved progress.
        Start();
        Assert.True(levels != LevelManager.instance && LevelManager.instance.Campaign[1].SpeedCompleted && LevelManager.instance.Campaign[2].Unlocked);
    }

    [Fact]
    public void CoverTakesAllOrHalfOfTheDamageAndDeathComesOnce()
    {
        Play();
        // Dragging up and holding puts the player into cover and gives them a target.
        Run("drag 0 100", "wait 2.4", "release");
        Transform source = Player.targetEnemy.transform;
        // In cover the hit does no harm and health stays at 150.
        Player.GetDamage(10, source);
        Assert.Equal(150, Player.health);
        Run("click FireButton Fire");
        Assert.Equal(global::Player.PlayerState.FiringInCover, Player.playerState);
        // While firing from cover, half the damage goes through: 150 - 5 = 145.
        Player.GetDamage(10, source);
        Assert.Equal(145, Player.health);
        // Once firing ends, the player is back in full cover.
        Run("wait 1.1");
        Player.GetDamage(10, source);
        Assert.Equal(145, Player.health);
        // Dragging down leaves cover, so the full 10 is taken.
        Run("drag 0 -100", "wait 1", "release");
        Player.GetDamage(10, source);
        Assert.Equal(135, Player.health);
        Assert.True(Shown("DamageForward"));
        // The second hit after a lethal one must not log another death.
        Player.GetDamage(200, source);
        Player.GetDamage(10, source);
        Assert.Single(Regex.Matches(log.ToString(), "Player died"));
        Assert.True(Shown("DeathScreen"));
    }

    [Fact]
    public void ALevelLeftGivesItsAmmoBackAndNoAmmoFiresNothing()
    {
        Play();
        Run("drag 0 100", "wait 2.4", "release");
        // Two shots use two rounds from the pool of 120.
        Shoot(2);
        Assert.Equal(118, Database.instance.ammoPool[0].Amount);
        // Quitting the level returns the rounds spent in it.
        Run("click PauseButton ShowPauseScreen", "click PauseScreen QuitFromDeath");
        Assert.Equal(120, Database.instance.ammoPool[0].Amount);
        Database.instance.ammoPool[0].Amount = 0;
        Play();
        Run("drag 0 100", "wait 2.4", "release", "click FireButton Fire");
        // With an empty pool, firing deals no damage; one shot takes 10 health.
        Assert.Equal(30, Player.targetEnemy.health);
        // Unlimited ammo fires without drawing from the pool, which stays at 0.
        Account.UnlimitedAmmo = true;
        Run("click FireButton Fire");
        Assert.Equal(20, Player.targetEnemy.health);
        Assert.Equal(0, Database.instance.ammoPool[0].Amount);
    }

    [Fact]
    public void SeenBrieflyRaisesOnlyTheDangerSign()
    {
        Play();
        Enemy guard = LevelManager.instance.currentRoom.currentEnemies[0];
        // Standing 10 units in front of the guard puts the player in view.
        Player.transform.position = guard.transform.position + guard.transform.forward * 10;
        Run("wait 0.5");
        Assert.True(Shown("DangerSign"));
        // Moving behind the guard before the alert completes clears the sign without alerting the
        // room.
        Player.transform.position = guard.transform.position - guard.transform.forward * 10;
        Run("wait 1");
        Assert.False(Shown("DangerSign") || Shown("EnemiesAlerted") || LevelManager.instance.currentRoom.EnemiesAlerted);
    }

    [Fact]
    public void TheExitLeadsToTheNextRoomUntilTheLast()
    {
        // a save with every level open: level selection opens on the last
        for (int i = 1; i < 24; i++) PlayerPrefs.SetInt("Campaign" + i + "Unlocked", 1);
        Start();
        LevelManager levels = LevelManager.instance;
        Run("click MainMenu ShowLevelSelectionMenu");
        // Campaign0 plus the 23 unlocked keys make index 23 the last level, which is selected.
        Assert.Equal(23, Find("LevelSelectionMenu").GetComponent<Menu_LevelSelectionMenu>().SelectedButton);
        Run("click LevelSelectionMenu PlayGame", "wait 2");
        Assert.Equal(4, levels.currentCampaignLevel.Rooms.Count);
        for (int room = 0; room < 4; room++)
        {
            Room current = levels.currentRoom;
            Assert.Equal(levels.currentCampaignLevel.Rooms[room].myRoom, current);
            // A spawn with radarLevel 0 uses the first radar and any other level uses the second;
            // only one of them may be shown.
            Radar radar = current.currentVariation.PlayerSpawn.GetComponent<PlayerSpawn>().radarLevel == 0 ? UIManager.instance.firstRadar : UIManager.instance.secondRadar;
            Assert.True(radar == UIManager.instance.currentRadar && radar.gameObject.activeSelf);
            Assert.Single(new[] { "FirstRadar", "SecondRadar" }, Shown);
            // Placing the player 1.5 units short of the exit on z triggers it within the next
            // step.
            Player.transform.position = current.currentVariation.Exit.position - new Vector3(0, 0, 1.5f);
            Run("wait 0.1");
            // Every room but the last stops the game on the continue screen.
            if (room < 3)
            {
                Assert.True(Shown("ContinueScreen") && !GameManager.instance.GameStarted);
                Run("click ContinueScreen SetRoom");
                Assert.True(Shown("LoadingScreen"));
                Run("wait 2");
                Assert.False(Shown("ContinueScreen"));
            }
        }
        Assert.Equal("4/4", Text("RoomLength"));
        // The integer division runs first, so three quarters of the base reward is paid with any
        // remainder dropped.
        Assert.Equal(9988 + levels.Campaign[23].BaseReward / 4 * 3, Account.SoftCurrency);
        // the last level stays the account's level: next plays it again
        Run("click EndScreen NextCampaign", "wait 2");
        // With no level after it, the account stays on level 23.
        Assert.Equal(23, Account.CampaignLevel);
        Assert.False(Shown("EndScreen"));
    }
}
