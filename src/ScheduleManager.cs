/*
 * Runs delayed and repeating callbacks from the Update of one hidden runner object that is kept
 * across scene loads and created on the first Schedule call. Each task is stored across four
 * parallel lists at the same index, and Update checks the tasks due by game time, reschedules the
 * repeating ones and removes the one-shot ones before calling them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 延时调用：Schedule 在 delay 秒（游戏时间）后执行 action，repeat 时之后每 interval 秒再执行。
/// 由一个隐藏的 DontDestroyOnLoad 物体驱动，所以切换场景后仍会执行。
/// </summary>
public class ScheduleManager : MonoBehaviour
{
    private static ScheduleManager _runner = null;

    /// <summary>
    /// The four lists always change together, so index i of each describes the same task.
    /// </summary>
    private readonly List<UnityAction> actions = new List<UnityAction>();
    private readonly List<float> dueTimes = new List<float>();
    private readonly List<float> intervals = new List<float>();
    private readonly List<bool> repeats = new List<bool>();

    public static void Schedule(UnityAction action, float delay, bool repeat = false, float interval = 1)
    {
        if (action == null) return;
        // 第一次调用或物体被销毁后重新创建
        if (_runner == null)
        {
            GameObject go = new GameObject("ScheduleManager");
            DontDestroyOnLoad(go);
            _runner = go.AddComponent<ScheduleManager>();
        }
        _runner.actions.Add(action);
        // A negative delay counts as zero: the task runs at the runner's next Update.
        _runner.dueTimes.Add(Time.time + Mathf.Max(0f, delay));
        _runner.intervals.Add(Mathf.Max(0f, interval));
        _runner.repeats.Add(repeat);
    }

    void Update()
    {
        // 只处理本帧开始时已有的任务；本帧新加的任务最早下一帧执行
        int count = actions.Count;
        // count is lowered together with each removal, so tasks added by a running action wait for
        // the next frame.
        for (int i = 0; i < count && i < actions.Count; i++)
        {
            if (Time.time < dueTimes[i]) continue;
            UnityAction action = actions[i];
            if (repeats[i])
            {
                dueTimes[i] += intervals[i];
                // Missed repeats are not replayed: with interval 1, due 5.0 and time 7.3, due
                // becomes 6.0, then is raised to 7.3, so the task runs once this frame and is due
                // again now; an interval of 0 runs every frame.
                if (dueTimes[i] < Time.time) dueTimes[i] = Time.time;
            }
            else
            {
                // Removed before it runs, so a one-shot task that throws is still gone; i-- keeps
                // the next task from being skipped.
                actions.RemoveAt(i);
                dueTimes.RemoveAt(i);
                intervals.RemoveAt(i);
                repeats.RemoveAt(i);
                i--;
                count--;
            }
            try
            {
                action();
            }
            catch (Exception e)
            {
                // 和 Unity 一样：记录异常，继续执行其他任务
                Debug.LogError(e.ToString());
            }
        }
    }
}
