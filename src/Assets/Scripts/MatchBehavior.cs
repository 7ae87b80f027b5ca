/*
 * Base for scripts that need the match. Awake stores the first Match found in the scene, so a
 * subclass that overrides Awake must call it to get match set. findChild searches depth first: it
 * checks a child's name, then that child's descendants, then the next sibling. It returns the
 * first hit and never matches the root itself.
 */
using UnityEngine;

public class MatchBehavior : MonoBehaviour
{
    protected Match match;

    protected virtual void Awake()
    {
        match = FindObjectOfType(typeof(Match)) as Match;
    }

    public Match getMatch()
    {
        return match;
    }

    public GameObject findChild(string name)
    {
        return findChild(gameObject, name);
    }

    public static GameObject findChild(GameObject root, string name)
    {
        for (int i = 0; i < root.transform.childCount; i++)
        {
            GameObject child = root.transform.GetChild(i).gameObject;
            if (child.name == name)
                return child;
            GameObject found = findChild(child, name);
            if (found != null)
                return found;
        }
        return null;
    }
}
