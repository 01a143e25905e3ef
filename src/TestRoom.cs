/*
 * Starts a single chosen room for testing. It initializes the scene's managers, selects the room's
 * first variation and resets the room without going through LevelManager.
 */
using UnityEngine;

public class TestRoom : MonoBehaviour {

    public Room roomToPlay;

	// Use this for initialization
	void Awake () {
	
        /// TESTING ROOM ///

        (FindObjectOfType(typeof(GameManager)) as GameManager).Init();
        (FindObjectOfType(typeof(UIManager)) as UIManager).Init();
        (FindObjectOfType(typeof(SoundManager)) as SoundManager).Init();
        (FindObjectOfType(typeof(SpawnManager)) as SpawnManager).Init();
        (FindObjectOfType(typeof(Database)) as Database).Init();
        (FindObjectOfType(typeof(CoverManager)) as CoverManager).Init();

        // ResetRoom reads currentVariation.PlayerSpawn, so the room needs at least one variation.
        if (roomToPlay.Variations.Count == 0)
        {
            Debug.LogError("At least set 1 spawn/exit variation");
            return;
        }
        // EnterRoom is skipped here, so the spawn and exit objects of other variations keep
        // whatever active state they have in the scene.
        roomToPlay.currentVariation = roomToPlay.Variations[0];
        // If LevelManager.instance is null, SetRoomDifficulty uses a campaign bonus of 1 and
        // ResetRoom skips the kill target.
        roomToPlay.ResetRoom();
        GameManager.instance.GameStarted = true;

    }



    private void SetRoom()
    {
    }
}
