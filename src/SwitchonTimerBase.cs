/*
 * Timer counts a total time down. If it has an interval, it also splits the total into repeating
 * intervals and appends true to QueueComplite each time one elapses. It caches whole minutes and
 * seconds of the current interval, or of the total, for display. TimerBase is a singleton kept
 * across scenes. Once a second it ticks every unfinished timer in PlayerData.GetTimersDictionary,
 * which holds the timers shared by string key. On its first Awake it subtracts the time that
 * passed since the last save.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using System;

[Serializable]
public class Timer{
    /// <summary>
    /// Set when the total reaches zero, and cleared by AddSecond. TimerBase skips timers that have
    /// it set.
    /// </summary>
    bool IsAllComplite = false;

    float timer = 0;

    public List<bool> QueueComplite;

    float check_timer = 0;
    /// <summary>
    /// -1 means there is no interval, and both IsCheckTime and RemoveSecond test for exactly that
    /// value.
    /// </summary>
    float check_time_setting = -1;

    public Timer() { QueueComplite = new List<bool>(); }

    /// <summary>
    /// Reached only through the two-argument constructor.
    /// </summary>
    private Timer(float max_time) : this() { 
        timer = max_time;
        check_timer = 0;
        check_time_setting = -1;

        CalculateCurrentMinutsAndSeconds();
    }
    public Timer(float max_time, float check_every_time) : this(max_time) {
        // The first interval starts full.
        check_timer = check_time_setting = check_every_time;

        CalculateCurrentMinutsAndSeconds();
    }

    public void RemoveSecond(float removeSec) {
        if(check_time_setting != -1) {
            var removed = removeSec;
            var t = timer;
            // Example with interval 10 and check_timer 3: removing 5 adds one entry and leaves 8 of
            // the next interval.
            if(check_timer - removed <= 0) {
                removed -= check_timer;
                t -= check_timer;
                // Total 50, interval 10, check_timer 3, removing 25: 3 closes one interval and 22
                // remains. Two more whole intervals pass and 2 is left, so three entries are
                // queued and check_timer becomes 8.
                while(true) {
                    QueueComplite.Add(true);
                    if(removed < check_time_setting) {
                        check_timer = check_time_setting - removed;
                        break;
                    } else if(t <= 0) { check_timer = 0; break; }
                    removed -= check_time_setting;
                    t -= check_time_setting;
                }
            } else {
                check_timer -= removed;
            }
        }
        timer -= removeSec;        
        if(timer <= 0) {
            IsAllComplite = true;
            timer = check_timer = 0;

            CalculateCurrentMinutsAndSeconds();
        } else { CalculateCurrentMinutsAndSeconds(); }        
    }
    public void AddSecond(float addSec) {       
        // check_timer is not refilled here. After completion it stays 0, so the next removal of 1
        // with interval 10 queues an entry at once and leaves 9.
        if(IsAllComplite) IsAllComplite = false;

        timer += addSec;
        CalculateCurrentMinutsAndSeconds();
    }

    void CalculateCurrentMinutsAndSeconds() {
        // With an interval set, the display counts down the current interval; otherwise it counts
        // down the total.
        var t = IsCheckTime() ? GetCheckTimer() : GetTimer();

        // Rounds up to whole seconds first, so 59.2 left shows as 1 min 0 s and 0.4 left as 1 s.
        minutes = Mathf.CeilToInt(t) / 60;
        seconds = Mathf.CeilToInt(t) - minutes * 60;
    }


    int minutes, seconds;
    public int GetCurrentMinutes { get { return minutes; } }
    public int GetCurrentSeconds { get { return seconds; } }

    public bool IsComplite { get { return IsAllComplite; } }

    public float GetTimer() { return timer; }
    public float GetCheckTimer() { return check_timer; }

    public bool IsCheckTime() { return check_time_setting == -1 ? false : true; }
}

public class TimerBase : MonoBehaviour {
    
    private static TimerBase _current = null;

    private void Awake() {
        if(_current != null) {          
            Destroy(gameObject);
        } else { 
            _current = this;
            
            LoadFromPlayerSaveData();
            Debug.Log("TimerBase");
            // Started only on the instance kept as current, so each timer ticks once per second.
            StartCoroutine("UpdateEverySeconds");

            DontDestroyOnLoad(gameObject);
        }
    } 

    public static void AddTimer(string key, Timer new_timer) {
        if(!PlayerData.GetTimersDictionary.ContainsKey(key)) {
            PlayerData.GetTimersDictionary.Add(key, new_timer);
        } else {
            // For an existing key, only new_timer's remaining total is added; its interval and
            // queue are dropped.
            PlayerData.GetTimersDictionary[key].AddSecond(new_timer.GetTimer());
        }
    }

    public static void RemoveTimer(string key) {       
        PlayerData.GetTimersDictionary.Remove(key);
    }
    public static Timer GetTimer(string key) {
        if(PlayerData.GetTimersDictionary.ContainsKey(key)) return PlayerData.GetTimersDictionary[key];
        return null;
    }

    IEnumerator UpdateEverySeconds() {
        WaitForSeconds sec = new WaitForSeconds(1);
        while(true) {
            // WaitForSeconds follows scaled time, so ticks pause while Time.timeScale is 0.
            yield return sec;

            foreach(var item in PlayerData.GetTimersDictionary) {
                if(item.Value.IsComplite == false) item.Value.RemoveSecond(1);
            }
        }
    }

    public static void LoadFromPlayerSaveData() {
        // Does nothing until Awake has set the singleton.
        if(_current == null) return;

        var span = DateTime.Now - PlayerData.GetLastSaveTime;

        var list = PlayerData.GetTimersDictionary.ToList();
        PlayerData.GetTimersDictionary.Clear();
        for(int i = 0; i < list.Count; i++) {
            var time_t = list[i].Value.GetTimer() - span.TotalSeconds;
            // A total of 30 after 100 offline seconds gives time_t -70, so only 30 is removed,
            // exactly what was left. Otherwise the full span is removed.
            if(time_t <= 0) list[i].Value.RemoveSecond((float)(span.TotalSeconds + time_t));
            else list[i].Value.RemoveSecond((float)span.TotalSeconds);
            PlayerData.GetTimersDictionary.Add(list[i].Key, list[i].Value);
        }
    }
}
