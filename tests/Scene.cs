/*
 * Helpers shared by the test classes: find players, read prefs, capture console output, send NGUI
 * input and advance frames.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the tests read from the example's scene, and the input NGUI sends.
static class Scene
{
    public static Player player(string name)
    {
        return GameObject.Find(name).GetComponent<Player>();
    }

    public static int pref(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public static string log(Action action)
    {
        // Console output goes to a StringWriter and is restored in finally, so a throwing action
        // cannot leave later tests writing into the capture.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void send(string objectName, string message, int touchId, float x, float y, object value)
    {
        // The touch id and position are set before SendMessage because the handlers read them from
        // UICamera.
        UICamera.currentTouchID = touchId;
        UICamera.currentTouch = new UICamera.MouseOrTouch { pos = new Vector2(x, y) };
        GameObject.Find(objectName).SendMessage(message, value);
    }

    public static void frames(float seconds)
    {
        // Runs frames until the requested time has passed; the 0.001 margin stops float rounding
        // in the sum from adding an extra frame.
        for (float t = 0; t < seconds - 0.001f; t += Time.deltaTime)
            MatchScene.frame();
    }
}
