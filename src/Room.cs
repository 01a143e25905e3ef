/*
 * Runs one playable room: it picks a spawn and exit variation, spawns enemies and arms them by
 * difficulty, places the player and tracks kills. EnterRoom activates only the chosen variation
 * and calls ResetRoom. ResetRoom destroys the old enemies, spawns one per spawn point, registers
 * each on a radar, runs SetRoomDifficulty and moves the player to the spawn. EnemyKilled updates
 * the counters, radar, loot and LevelManager statistics. AlertEnemies sets the flag that stops
 * LevelManager from counting the room as stealthed. currentEnemies[i] always comes from
 * EnemySpawns[i].
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Room : MonoBehaviour {

    [Serializable]
    public class Variation
    {
        public Transform PlayerSpawn;
        public Transform Exit;
            
    }

    /// <summary>
    /// Never serialized, so it exists only at runtime. EnterRoom or TestRoom must set it before
    /// ResetRoom runs.
    /// </summary>
    [NonSerialized]
    public Variation currentVariation;

    public List<Variation> Variations = new List<Variation>();

    public Transform EnemySpawnParent;

    public List<Transform> EnemySpawns = new List<Transform>();
    /// <summary>
    /// Killed enemies stay in this list until the next reset. That keeps its indexes lined up with
    /// EnemySpawns, which EnemyKilled relies on.
    /// </summary>
    public List<Enemy> currentEnemies = new List<Enemy>();

    public Transform container;
    
    public bool EnemiesAlerted;

    /// <summary>
    /// EnemiesInRoom counts living enemies. MaxEnemies keeps the count from the last reset, for the
    /// UI's remaining-enemies display.
    /// </summary>
    private int EnemiesInRoom;
    private int MaxEnemies;

    public float CompletionTimeReward;

    public void EnterRoom(LevelManager.RoomData data) {
        // If data.Variation matches no index, every spawn and exit is turned off and
        // currentVariation keeps its old value.
        for (int i = 0; i < Variations.Count; i++)
        {
            if (i != data.Variation)
            {
                Variations[i].PlayerSpawn.gameObject.SetActive(false);
                Variations[i].Exit.gameObject.SetActive(false);
            }
            else
            {
                Variations[i].PlayerSpawn.gameObject.SetActive(true);
                Variations[i].Exit.gameObject.SetActive(true);
                currentVariation = Variations[i];
            }
        }

        ResetRoom();
    }

    public void AlertDanger() {
        UIManager.instance.AlertDanger();
    }

    public void StopAlertDanger() {
        UIManager.instance.StopAlertDanger();
    }

    public void AlertEnemies() {
        EnemiesAlerted = true;

        for (int i = 0; i < currentEnemies.Count; i++) {
            currentEnemies[i].SetAlerted();
        }

        StopAlertDanger();

        SoundManager.instance.PlayAction();
        UIManager.instance.EnemiesAlerted.SetActive(true);
    }
    
    public void SetRoomDifficulty() {
        // With no enemies this returns early, which avoids dividing by EnemiesInRoom, and player
        // health is not set.
        if (EnemiesInRoom == 0) {
            return;
        }

        // Bucket k pairs with weapon index k, so mod 1 maps to weapon 0, mod 2 to weapon 2, and
        // mod 13 to weapon 24.
        int[] weaponModBuckets = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 },
            matchingWeaponIndexes = new[] { 0, 2, 4, 6, 8, 10, 12, 14, 16, 18, 20, 22, 24 };

        int maxWeaponMod = 13,
            maxWeaponIndex = matchingWeaponIndexes[matchingWeaponIndexes.Length - 1],
            SpecialRate = 5;

        // Example with 4 enemies and campaign difficulty 1: base 4, special 4/5*13 = 0, cluster
        // (int)(4/2.8*13) = 18, double (int)(4/2.2*13) = 23.
        int baseWeaponMod = EnemiesInRoom * 1,
            specialModBonus = EnemiesInRoom / SpecialRate * maxWeaponMod,
            clusterModBonus = (int)(EnemiesInRoom / 2.8f * maxWeaponMod),
            doubleModBonus = (int)(EnemiesInRoom / 2.2f * maxWeaponMod);

        // Subject weapons to increasing/swinging weapon mods
        int campaignModBonus = LevelManager.instance == null ? 1 : LevelManager.instance.campaignDifficulty,
            totalWeaponMod = Mathf.Clamp(baseWeaponMod + (specialModBonus + clusterModBonus + doubleModBonus) / maxWeaponIndex * campaignModBonus, 0, EnemiesInRoom * maxWeaponMod);

        // This is the average mod per enemy, 5/4 = 1.25 in the example.
        float weaponMod = (float)totalWeaponMod / EnemiesInRoom,
            overflow = 0;

        int step = 0;

        // Finds the highest bucket at or below the average and turns the fraction above it into a
        // shared overflow. In the example that is bucket 1, with overflow 4*0.25 = 1 and a step of
        // 1. step stays 0 when the top bucket is chosen.
        for (int i = weaponModBuckets.Length - 1; i > -1; --i)
            if (weaponModBuckets[i] <= weaponMod) {
                float delta = weaponMod - weaponModBuckets[i];
                weaponMod = weaponModBuckets[i];
                overflow = EnemiesInRoom * delta;

                if (i + 1 < weaponModBuckets.Length)
                    step = weaponModBuckets[i + 1] - weaponModBuckets[i];

                break;
            }

        int[] weaponMods = new int[EnemiesInRoom];

        // First puts the weapons in their designated weapon mod bucket
        for (int i = 0; i < EnemiesInRoom; ++i) {
            weaponMods[i] = (int)weaponMod;
        }

        // Second, distribute the overflow among the weapons to swing their weapon mod to higher weapon mod bucket
        for (int i = 0; i < weaponMods.Length; ++i) {
            if (overflow == 0 || step == 0)
                break;

            // Overflow is handed out one whole step per enemy, in list order. Any remainder
            // smaller than a step is dropped. In the example the first enemy rises to mod 2,
            // giving mods [2,1,1,1].
            if (overflow - step >= 0) {
                weaponMods[i] += step;
                overflow -= step;
            }
            else
                break;
        }

        // Then use the weaponModBuckets and the matchingWeaponIndexes to determine the actual weapon index based on their assigned weapon mod
        int[] weaponIndexes = new int[EnemiesInRoom];
        for (int i = 0; i < weaponMods.Length; ++i) {
            // Mods only move by the gap to the next bucket, so each one is still a bucket value
            // that IndexOf can find. In the example, the weapon indexes are [2,0,0,0].
            int index = Array.IndexOf(weaponModBuckets, weaponMods[i]);
            weaponIndexes[i] = matchingWeaponIndexes[index];
        }

        int highestIndex = 0;
        for (int i = 0; i < weaponIndexes.Length; ++i) {
            if(weaponIndexes[i] > highestIndex)
                highestIndex = weaponIndexes[i];

            // currentEnemies was rebuilt in spawn order just before this, so it has exactly
            // EnemiesInRoom entries lined up with weaponIndexes.
            currentEnemies[i].GiveWeapon(weaponIndexes[i]);
        }

        // Player health is set from the strongest weapon handed out and from the enemy count.
        GameManager.instance.player.SetHealth(Database.instance.Weapons[highestIndex], currentEnemies.Count);
    }

    public void ResetRoom() {
        
        UIManager.instance.firstRadar.ResetRadar();
        UIManager.instance.secondRadar.ResetRadar();

        EnemiesInRoom = 0;
        // The loop works on a copy because RemoveEnemy removes items from currentEnemies.
        List<Enemy> tempEnemies = new List<Enemy>(currentEnemies);
        foreach (Enemy enemy in tempEnemies)
        {
            RemoveEnemy(enemy);
        }

        for (int i = 0; i < EnemySpawns.Count; i++) {
            Transform enemy;

            SpawnManager.instance.SpawnEnemy(out enemy);
            enemy.position = EnemySpawns[i].position;
            enemy.parent = container;
            enemy.rotation = EnemySpawns[i].rotation;

            Enemy enemyScript = enemy.GetComponent<Enemy>();
            currentEnemies.Add(enemyScript);
            
            // Every spawn point needs a Waypoint. Its radarLevel decides which radar tracks the
            // enemy: 0 means the first radar, anything else the second.
            enemyScript.SetData(EnemySpawns[i].GetComponent<Waypoint>());
            
            EnemiesInRoom++;
            if (LevelManager.instance != null)
            {
                // This runs on every reset, so the campaign's kill target builds up across rooms
                // and retries.
                LevelManager.instance.campaignStats.TargetKills++;
            }
            int index;
            if (EnemySpawns[i].GetComponent<Waypoint>().radarLevel == 0)
            {
                UIManager.instance.firstRadar.SetEnemy(enemy, out index);
            }
            else
            {
                UIManager.instance.secondRadar.SetEnemy(enemy, out index);
            }
            // The index the radar returned is stored so EnemyKilled can clear the same entry
            // later.
            enemyScript.radarIndex = index;
        }

        // Difficulty must run after spawning, because it arms the enemies in currentEnemies.
        SetRoomDifficulty();

        EnemiesAlerted = false;

        MaxEnemies = EnemiesInRoom;

        UIManager.instance.UpdateEnemiesLeft(EnemiesInRoom, MaxEnemies);

        // Reads currentVariation, so a variation must have been chosen before any reset.
        GameManager.instance.player.transform.position = currentVariation.PlayerSpawn.position;
        GameManager.instance.player.transform.localEulerAngles = currentVariation.PlayerSpawn.localEulerAngles;
        GameManager.instance.player.AdjustSpawnRotation(currentVariation.PlayerSpawn);

        UIManager.instance.SetCurrentRadar(currentVariation.PlayerSpawn.GetComponent<PlayerSpawn>().radarLevel);

        UIManager.instance.EnemiesAlerted.SetActive(false);
        Time.timeScale = 1;

        UIManager.instance.ResetUI();
        SoundManager.instance.PlaySneak();

        GameManager.instance.GameStarted = true;
    }

    public void EnemyKilled(Enemy enemy) {
        float chance = enemy.myWeapon.DropChance;
        // The integer Range returns 0 to 99, so a DropChance of 25 drops loot about a quarter of
        // the time.
        if (UnityEngine.Random.Range(0, 100) < chance) {
            GameObject loot = Instantiate(LevelManager.instance.LootPrefab, enemy.lootPoint.position, LevelManager.instance.LootPrefab.transform.rotation) as GameObject;
            loot.GetComponent<Loot>().SetLoot(enemy.myWeapon);
        }

        EnemiesInRoom--;
        UIManager.instance.UpdateEnemiesLeft(EnemiesInRoom, MaxEnemies);
        // The enemy's list position finds its spawn point, which names the radar it was registered
        // on.
        Radar radar = EnemySpawns[currentEnemies.IndexOf(enemy)].GetComponent<Waypoint>().radarLevel == 0 ? UIManager.instance.firstRadar : UIManager.instance.secondRadar;
        radar.EnemyKilled(enemy.radarIndex);

        // The kill is credited to the weapon the player is holding now.
        string weapon = GameManager.instance.player.myWeapon.Name;

        if (LevelManager.instance.campaignStats.FavoriteWeapon.ContainsKey(weapon))
        {
            LevelManager.instance.campaignStats.FavoriteWeapon[weapon]++;
        }
        else
        {
            LevelManager.instance.campaignStats.FavoriteWeapon.Add(weapon, 1);
        }
        
        LevelManager.instance.campaignStats.Kills++;

        // The enemy is marked dead and its box is disabled, but its object stays until the next
        // reset destroys it.
        enemy.Dead = true;
        enemy.myBox.enabled = false;

        if (GameManager.instance.player.targetEnemy == enemy) {
            GameManager.instance.player.ResetTarget();
        }

        enemy.animationCharacter.Death();

        if (GameManager.instance.GameIsTutorial)
        {
            Tutorial.instance.EnemyKilled();
        }
    }

    public void RemoveEnemy(Enemy enemy)
    {
        currentEnemies.Remove(enemy);
        // Unity's Destroy takes effect at the end of the current frame.
        Destroy(enemy.gameObject);
    }
}
