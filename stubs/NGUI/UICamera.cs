// Stand-in for NGUI's UICamera (NGUI is not here): only the touch that NGUI sets before it sends OnPress and OnDrag.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    public static int currentTouchID;
    /// <summary>
    /// Never set in this stub, whereas NGUI sets it for each touch.
    /// </summary>
    public static MouseOrTouch currentTouch;
}
