/*
 * Fills and shows the end-of-campaign summary from a LevelManager.CampaignStats value plus the
 * current LevelManager state, and hides it again on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu_EndScreen : MonoBehaviour
{
    public GameObject EndScreen;
    public Text RoomLength;
    public Text Kills;
    public Text FavoriteWeapon;
    public Text CompletionTime;
    public Image SpeedCompletedImage;
    public Image StealthCompletedImage;
    public Image KillsCompletedImage;
    public Text SpeedTargetAmount;
    public Text Reward;
    public MonoBehaviour blur;

    public void ShowEndScreen(LevelManager.CampaignStats stats)
    {
        // Room progress pairs the live room index from LevelManager with the room count in stats.
        RoomLength.text = LevelManager.instance.roomIndex + "/" + stats.RoomLength;
        Kills.text = stats.Kills.ToString();
        FavoriteWeapon.text = stats.favoriteWeapon;
        CompletionTime.text = getTime(stats.CompletionTime);
        SpeedTargetAmount.text = getTime(stats.TargetCompletionTime);
        // Each objective icon is shown only when the current campaign level has that goal marked
        // completed.
        SpeedCompletedImage.enabled = LevelManager.instance.currentCampaignLevel.SpeedCompleted;
        StealthCompletedImage.enabled = LevelManager.instance.currentCampaignLevel.StealthCompleted;
        KillsCompletedImage.enabled = LevelManager.instance.currentCampaignLevel.GunsBlazingCompleted;
        Reward.text = Menu_Manager.instance.ConvertToSortedString(stats.Reward);
        EndScreen.gameObject.SetActive(true);
    }
    /// <summary>
    /// Minutes are not capped at 60. For example, 125.7 seconds gives 2 minutes and floor(5.7) = 5
    /// seconds, shown as 02:05, while 6000 seconds shows as 100:00.
    /// </summary>
    string getTime(float time)
    {
        float timeInSeconds = Mathf.Floor(time % 60); //convert to seconds
        float timeInMins = Mathf.Floor(time / 60); //convert to mins
        var sb = new System.Text.StringBuilder();
        sb.AppendFormat("{0:00}:{1:00}", timeInMins, timeInSeconds);
        return sb.ToString();
    } //converts the given time into a readable format
    public void HideEndScreen()
    {
        EndScreen.gameObject.SetActive(false);
    }
}
