/*
 * Schedules an Android local notification for the moment stamina would be full, and clears
 * notifications when the app resumes. On pause it works out the time left from saved stamina
 * values and replaces any pending notifications; on resume it cancels them all.
 */
using UnityEngine;
using System;

public class LocalNotification : MonoBehaviour
{

    public LocalNotification()
    {

    }

    //stamina
    void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            checkLocalPush();
        }
        else {
            clearAllNotification();
        }
    }

    //重複時の対応
    void checkLocalPush(){
        int _plus = PlayerPrefs.GetInt(GlobalData.plusStaminaKey);//お布施も含んだスタミナMAX
        int _maxS = GlobalData.defMaxSutamina + _plus;
        int _s    = PlayerPrefs.GetInt(GlobalData.myStaminaKey);
        if (_s < _maxS) {//スタミナ回復が有る場合
            DateTime _d = DateTime.Now;
            string _passT = PlayerPrefs.GetString(GlobalData.staminaTimeKey);                    
            // The saved string holds a DateTime.ToBinary value written as decimal text.
            DateTime _staminaTime = DateTime.FromBinary(Convert.ToInt64(_passT));//最後にアプリを閉じた時間をくみだす                   
            
            TimeSpan ts = _staminaTime.AddMinutes(GlobalData.staminaIntervalMin * (_maxS - _s)).Subtract(_d);
            // Whole seconds only, with fractions dropped; the result is negative if the refill
            // time has already passed.
            double sec = ts.Days * 24 * 60 * 60 + ts.Hours * 60 * 60 + ts.Minutes * 60 + ts.Seconds;
            addLocalNotification(LTLocalization.GetText("LocalNotificationTitle"), LTLocalization.GetText("LocalNotificationMsg"), sec);    
        }
    }
    
    void addLocalNotification(string title, string msg, double delaySecond){
        // Cancels first so only the new notification stays scheduled.
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
        Assets.SimpleAndroidNotifications.NotificationManager.Send(
            TimeSpan.FromSeconds(delaySecond), 
            title, 
            msg, 
            new Color(1f, 0.3f, 0.15f), 
            Assets.SimpleAndroidNotifications.NotificationIcon.Bell);
    }

    void clearAllNotification(){
        Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
    }    
}
