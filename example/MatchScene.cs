// The host's part (Unity is not here): builds the match scene in code, as Unity loads it from the
// scene file, sends Awake and Start to every object, then Update frames.
using UnityEngine;

public static class MatchScene
{
    /// <summary>
    /// Each name is what team() and player() build: "Player", then side R or B, then 1 or 2.
    /// Program looks the players up by these names.
    /// </summary>
    public static readonly string[] playerNames = { "PlayerR1", "PlayerR2", "PlayerB1", "PlayerB2" };

    /// <summary>
    /// Rebuilds the whole scene. It quits and drops the previous objects, resets the clock and
    /// screen, and builds the hierarchy. It then sends Awake to every object before any Start, so
    /// Start code can rely on what every Awake set up; MatchBehavior.Awake finds the Match this
    /// way.
    /// </summary>
    public static Match load(int level)
    {
        // Iterates a copy, because a handler that creates or destroys objects changes the scene
        // list, and changing a List inside foreach throws.
        foreach (GameObject go in GameObject.scene.ToArray())
            go.SendMessage("OnApplicationQuit");
        GameObject.scene.Clear();
        Time.time = 0;
        // Fixed step: ten frames bring Time.time from 0 to 0.2.
        Time.deltaTime = 0.02f;
        Screen.width = 800;
        Screen.height = 480;
        PlayingData.levelNumber = level;
        // A negative value gets the key written as 0 before any object wakes.
        if (PlayingData.getChooseCountry() < 0)
            PlayerPrefs.SetInt(PlayingData.CHOOSE_COUNTRY_KEY, 0);

        // child reuses existing names, so Stage becomes a root with Main Camera as its one child.
        Transform camera = child(new GameObject("Stage").transform, "Main Camera");
        camera.gameObject.AddComponent<Camera>();
        ScreenTrails trails = child(camera, "Trails").gameObject.AddComponent<ScreenTrails>();
        for (int i = 1; i <= 2; i++)
            child(trails.transform, "Trail" + i).gameObject.AddComponent<TrailRenderer>().time = 0.5f;
        trails.dragDetector = new GameObject("DragDetector").AddComponent<DragDetector>();

        Match match = new GameObject("Match").AddComponent<Match>();
        match.manSkin = skins("manSkin");
        match.womanSkin = skins("womanSkin");
        match.volleyBall = new GameObject("VolleyBall").AddComponent<VolleyBall>();
        match.volleyBall.gameObject.AddComponent<Rigidbody>();
        // Only the red team is stored on the Match; the blue team at z = -4 is reached only
        // through the scene.
        match.redTeam = team("R", 4);
        team("B", -4);
        new GameObject("SaleTime").AddComponent<SaleTimeCT>();
        new GameObject("Platform").AddComponent<Platform>();

        foreach (GameObject go in GameObject.scene.ToArray())
            go.SendMessage("Awake");
        foreach (GameObject go in GameObject.scene.ToArray())
            go.SendMessage("Start");
        return match;
    }

    /// <summary>
    /// Advances the clock before Update, then sends Update only to active objects, over a copy of
    /// the list.
    /// </summary>
    public static void frame()
    {
        Time.time += Time.deltaTime;
        foreach (GameObject go in GameObject.scene.ToArray())
            if (go.active)
                go.SendMessage("Update");
    }

    static Texture[] skins(string name)
    {
        // String plus int concatenation, so manSkin gives manSkin1, manSkin2 and manSkin3.
        return new[] { new Texture { name = name + 1 }, new Texture { name = name + 2 }, new Texture { name = name + 3 } };
    }

    static Team team(string side, float z)
    {
        Team team = new GameObject("Team" + side).AddComponent<Team>();
        team.players = new[] { player("Player" + side + "1", 1.5f, z, team), player("Player" + side + "2", -1.5f, z, team) };
        return team;
    }

    static Player player(string name, float x, float z, Team team)
    {
        Player player = new GameObject(name).AddComponent<Player>();
        player.transform.position = new Vector3(x, 0, z);
        // (int)z turns 4 into yaw 180 and -4 into yaw 0, so both sides face the net at z = 0.
        player.transform.rotation = Team.getFaceTo((int)z);
        player.team = team;
        player.shadow = child(player.transform, "shadow").gameObject;
        // Both models are built on every player; the out argument receives the cloth renderer of
        // the same model.
        player.manSkinObj = model(player, Player.MODEL_NAME_M, out player.manClothObj);
        player.womanSkinObj = model(player, Player.MODEL_NAME_F, out player.womanClothObj);
        return player;
    }

    static SkinnedMeshRenderer model(Player player, string name, out SkinnedMeshRenderer cloth)
    {
        Transform model = child(player.transform, name);
        model.gameObject.AddComponent<Animation>();
        // The bone chains share Root_M and Chest_M because child reuses existing segments.
        child(model, "Root_M/Chest_M/Head_M");
        child(model, "Root_M/Chest_M/Wrist_L/MiddleFinger1_L");
        child(model, "Root_M/Chest_M/Wrist_R/MiddleFinger1_R");
        cloth = child(model, "cloth").gameObject.AddComponent<SkinnedMeshRenderer>();
        return child(model, "body").gameObject.AddComponent<SkinnedMeshRenderer>();
    }

    /// <summary>
    /// Walks the path one segment at a time, taking an existing child of that name or creating and
    /// parenting a new one, so a repeated path returns the same transform.
    /// </summary>
    static Transform child(Transform parent, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform found = parent.FindChild(name);
            if (found == null)
            {
                found = new GameObject(name).transform;
                found.parent = parent;
            }
            parent = found;
        }
        return parent;
    }
}
