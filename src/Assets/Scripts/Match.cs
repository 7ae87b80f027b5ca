/*
 * Central match object. Start flips the state to Start and stamps the start time. Each Update
 * slides the camera along x toward the target and speed set by updateCamera, then runs any delayed
 * tasks that are due. Delayed tasks live in one static list shared by every Match, and scene
 * reloads do not clear it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Match : MonoBehaviour
{
    public enum MatchState { Prepare, Start }

    public float accurateRadius = 1;
    public Team redTeam;
    public Texture[] manSkin;
    public Texture[] womanSkin;
    public VolleyBall volleyBall;
    public Action<MatchEvent> preHandler;

    MatchState matchState = MatchState.Prepare;
    float startTime;
    Vector3 cameraGoto;
    float cameraSpeed;

    /// <summary>
    /// Each entry pairs its due time (Time.time plus the delay at the moment it is added) with the
    /// task.
    /// </summary>
    static readonly List<KeyValuePair<float, Action<object>>> delayTasks = new List<KeyValuePair<float, Action<object>>>();

    void Start()
    {
        matchState = MatchState.Start;
        startTime = Time.time;
    }

    void Update()
    {
        GameObject cameraGo = GameObject.Find(ScreenTrails.path);
        if (cameraGo != null)
        {
            Vector3 pos = cameraGo.transform.position;
            // Only x moves. MoveTowards snaps to the target once it is within one step; for
            // example, speed 5 at 0.02 s per frame gives 0.1 per frame.
            pos.x = Mathf.MoveTowards(pos.x, cameraGoto.x, cameraSpeed * Time.deltaTime);
            cameraGo.transform.position = pos;
        }

        // Works on a snapshot, so a task added while this loop runs waits for the next Update even
        // with delay 0. Each task is removed before it runs, so one that throws is not retried.
        foreach (var task in delayTasks.ToArray())
        {
            if (Time.time >= task.Key)
            {
                delayTasks.Remove(task);
                task.Value(null);
            }
        }
    }

    public MatchState getMatchState()
    {
        return matchState;
    }

    //比赛开始后的秒数
    public float getMatchDuration()
    {
        return Time.time - startTime;
    }

    //镜头横向跟随球员的目标点
    public void updateCamera(Player player, Vector3 playerGoto, float moveBoost)
    {
        cameraGoto = playerGoto;
        cameraSpeed = Player.personSpeed * moveBoost;
    }

    public static void addDelayTask(Action<object> task, float delay)
    {
        // Added at time 0.2 with delay 1, a task is due at 1.2 and runs on the first Update where
        // Time.time is at least 1.2.
        delayTasks.Add(new KeyValuePair<float, Action<object>>(Time.time + delay, task));
    }
}
