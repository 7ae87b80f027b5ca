/*
 * Predicts a thrown ball under gravity alone. reset stores the start position, velocity and time.
 * setY solves for the moment the ball is at a chosen height, and getPos and getTime report that
 * moment's position and absolute time.
 */
using UnityEngine;

/// <summary>
/// 模拟球的飞行(只有重力, 没有阻力)
/// </summary>
public class PosVelSim
{
    readonly Player player;
    Vector3 startPos;
    Vector3 startVel;
    float startTime;
    float t;

    public PosVelSim(Player player)
    {
        this.player = player;
    }

    public void reset(Vector3 pos, Vector3 vel, float time)
    {
        startPos = pos;
        startVel = vel;
        startTime = time;
        t = 0;
    }

    // 移动到球在高度 h 的时刻: falling 取下落时(较晚), 否则取上升时(较早); 达不到 h 则停在最高点
    public void setY(float h, bool falling)
    {
        float g = Physics.gravity.y;
        // Discriminant of h = y0 + vy t + g t²/2. Because g is negative, (-vy - root)/g is the
        // later root; for example, y0 = 0, vy = 9.81 and h = 0 give t = 2 falling and t = 0
        // rising.
        float disc = startVel.y * startVel.y - 2 * g * (startPos.y - h);
        if (disc < 0)
            t = -startVel.y / g;
        else if (falling)
            t = (-startVel.y - Mathf.Sqrt(disc)) / g;
        else
            t = (-startVel.y + Mathf.Sqrt(disc)) / g;
    }

    public float getTime()
    {
        return startTime + t;
    }

    public Vector3 getPos()
    {
        return startPos + startVel * t + Physics.gravity * (0.5f * t * t);
    }
}
