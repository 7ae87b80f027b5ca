/*
 * Wraps one Animation reference, fixed at construction.
 */
using UnityEngine;

public class AniProxy
{
    public readonly Animation animation;

    public AniProxy(Animation animation)
    {
        this.animation = animation;
    }
}
