/// <summary>
/// Player state holding a dig distance of 1.2 by default, public and also returned by
/// getMinDigDisFromBall.
/// </summary>
public class DigBall : PlayerState
{
    public float minDigDisFromBall = 1.2f;//救球的最远距离

    public DigBall(Player player) : base(player)
    {
    }

    public float getMinDigDisFromBall()
    {
        return minDigDisFromBall;
    }
}
