using System;
using System.Collections.Generic;
using UnityEngine;

public class LocalNotificationsManager : Singleton<LocalNotificationsManager>
{

    [SerializeField] List<int> millisToShowNotification;
    [SerializeField] int notificationsDelayWhenPrizeTimePassed; 

    //#function MONO:
    void Awake()
    {
        CanceAllNotifications();
        DontDestroyOnLoad(gameObject);
    }


    /// <summary>
    /// Cancel all notifications.
    /// </summary>
    public void CanceAllNotifications()
    {
        LocalNotifications.CancelAll();

    }

    //#FUNTION MONO
    public void OnApplicationQuit()
    {
        ShowNotifications();
       
    }


    //#FUNTION MONO:
    public void OnApplicationPause(bool paused)
    {
        // Reminders are scheduled when the app goes to background and withdrawn when it returns.
        if (paused)
        {
            ShowNotifications();
        }
        else
        {

            CanceAllNotifications();
        }


  
    }

    /// <summary>
    /// Shows the notifications.
    /// </summary>
   public void ShowNotifications()
    {
        //*If prize was already taked (not neccesary to check if time of prize was parsed)
        if (PlayerStatus.GetLastPrizeTime() != "0" &&  PlayerStatus.GetNextPrizeTime() != "0")
        {
            // Cancelling first keeps repeated pauses from stacking duplicate reminders.
            CanceAllNotifications();
            
            // DateTime.Parse reads the stored string with the current culture and throws if it
            // cannot.
            DateTime nextPrizeTime = DateTime.Parse(PlayerStatus.GetNextPrizeTime());
            TimeSpan remainingTime = nextPrizeTime.Subtract(DateTime.Now);
            int millisRemaining = (int) remainingTime.TotalMilliseconds;

            int total = 0;
            //*we set a delay n case the remaining time was died / lost, so we wont have several notofications at same time 
            if (millisRemaining < 0 ) {
                // When the prize time has passed, offsets start from this fixed delay instead of a
                // negative remaining time.
                total = total + notificationsDelayWhenPrizeTimePassed;
            }

            int cont = 0;
            // Text keys follow the list index, NOTIFICATION_PRIZE_TITLE_0, _1 and so on, so the
            // string table needs a pair per offset.
            foreach ( int millisToShow in millisToShowNotification ) {
                //*if remaining time was lost 
                if (millisRemaining < 0)
                {
                   
                    LocalNotifications.ShowNotification(StringTable.GetText("NOTIFICATION_PRIZE_TITLE_{0}".Replace("{0}", cont.ToString())), StringTable.GetText("NOTIFICATION_PRIZE_MSG_{0}".Replace("{0}", cont.ToString())), millisToShow + total, millisToShow + total);
                    cont++;
                }
                else
                {
                   
                    // With 7200000 ms left, offsets 0 and 3600000 give reminders at two and three
                    // hours.
                    LocalNotifications.ShowNotification(StringTable.GetText("NOTIFICATION_PRIZE_TITLE_{0}".Replace("{0}", cont.ToString())), StringTable.GetText("NOTIFICATION_PRIZE_MSG_{0}".Replace("{0}", cont.ToString())), millisToShow + millisRemaining, millisToShow + millisRemaining);
                    cont++;
                }
            }
        }
    }
}
