/*
 * Relays OnPress and OnDrag messages to callbacks registered through registe, passing this object
 * with each one. Registering again adds to the earlier callbacks rather than replacing them, and
 * nothing is called until some are registered.
 */
using System;
using UnityEngine;

public class DragDetector : MonoBehaviour
{
    Action<GameObject, bool> onPress;
    Action<GameObject, Vector2> onDrag;

    public void registe(Action<GameObject, bool> press, Action<GameObject, Vector2> drag)
    {
        onPress += press;
        onDrag += drag;
    }

    void OnPress(bool isPressed)
    {
        if (onPress != null)
            onPress(gameObject, isPressed);
    }

    void OnDrag(Vector2 delta)
    {
        if (onDrag != null)
            onDrag(gameObject, delta);
    }
}
