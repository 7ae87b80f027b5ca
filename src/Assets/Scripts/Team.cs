/*
 * Two-player team. getFriendPlayer returns the other player, or players[0] when the given one is
 * not on the team. getFaceTo gives yaw 180 for a positive side and 0 otherwise.
 */
using UnityEngine;

public class Team : MonoBehaviour
{
    public Player[] players;

    public Player getFriendPlayer(Player player)
    {
        return players[0] == player ? players[1] : players[0];
    }

    //面向球网(z = 0)
    public static Quaternion getFaceTo(int whichPartGround)
    {
        if (whichPartGround > 0)
            return Quaternion.Euler(0, 180, 0);
        else
            return Quaternion.Euler(0, 0, 0);
    }
}
