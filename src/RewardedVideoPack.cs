/*
 * Panel showing the remote cinema gold reward, with a button that asks for confirmation before
 * opening the video. Each confirmed view increments a per-day view count, stores the view time and
 * runs the callback set through SetOnViewCinema.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardedVideoPack : MonoBehaviour
{
    public TextMeshProUGUI value;
    public Button btnWatchAd;

    Action OnViewCinema;

    void Start()
    {
        // "N0" formats the reward with thousand separators and no decimals, matching the dialog
        // text.
        value.text = RemoteSettingsConfig.CinemaReward.ToString("N0");
        btnWatchAd.onClick.AddListener(() =>
        {
            new DialogBuilder()
                .SetTitle("NOTICE")
                .SetMessage(string.Format("Watch a short video to earn {0} gold.", RemoteSettingsConfig.CinemaReward.ToString("N0")))                
                .SetOnPositiveButtonClick(ViewCinema)
                .Show();
        });
    }

    void ViewCinema()
    { 
        Cinema.Show();
        // The key uses the local calendar day, so the count for a new day starts again from 0.
        var dateString = DateTime.Now.ToString("MMddyyyy");
        int todayViewed = PlayerPrefsManager.GetInt("cinema_" + dateString, 0);
        // Pre-increment stores the new count; a second view on the same day saves 2.
        PlayerPrefsManager.SetInt("cinema_" + dateString, ++todayViewed);
        PlayerPrefsManager.SetInt("cinema_last_view_second", TimeUtilities.GetTotalSeconds2017());

        if (OnViewCinema != null)
        {
            OnViewCinema();
        }
    }

    /// <summary>
    /// Replaces any earlier callback; passing null turns the callback off.
    /// </summary>
    public void SetOnViewCinema( Action OnViewCinema)
    {        
        this.OnViewCinema = OnViewCinema;
    }
}
