/*
 * Drives one volleyball player on the court as a MatchBehavior. Awake splits this level's property
 * row into des, picks the gender, shows the matching model and skin, attaches finger trackers and
 * records the court side from the sign of z. Start assigns a role from the object name, builds the
 * PlayerStates machine, subscribes to the match's pre-event handler and loads hair and cloth
 * textures; Update then ticks that machine every frame. Property getters read red-team values from
 * PlayingData and other players' values from des, and getAttackPro turns two players' values into
 * a success probability. Ball forecasts share one lazily created PosVelSim that each call resets.
 */
using System;
using UnityEngine;

public class Player : MatchBehavior
{
    public float attack;
    public float defense;
    public float speedProperty;
    /// <summary>
    /// Fields of this level's property row, filled in Awake: index 0 is the gender code, 2 attack,
    /// 3 defense, 4 speed, 5 accuracy, 6 hanging ball, and 11 and 12 are one-based skin indices
    /// used for players outside the red team.
    /// </summary>
    string[] des;
    /// <summary>
    /// Bonus tier read by getAttackPro: 0 gives no bonus, 1 the yellow bonus, any other value the
    /// green bonus.
    /// </summary>
    int operateLevel;
    PlayerStates playerStates;
    GameObject model;

    /// <summary>
    /// Overwritten with the stored base accuracy whenever getAccurateProperty runs for a red-team
    /// player.
    /// </summary>
    public float accurate = 80;    //球精准
    public float accurateRadius = 1;//精准半径

    /// <summary>
    /// Divided by the 0–100 property span, so green gives a 0.2 bonus (×1.2) and yellow 0.05
    /// (×1.05).
    /// </summary>
    public readonly float floatGreen = 20;//浮空绿球
    public readonly float floatYellow = 5;//浮空黄球

    int gender;
    public static readonly string GENDER_KEY = "genderKey";
    public static readonly string MODEL_NAME_M = "nanren";
    public static readonly string MODEL_NAME_F = "nvren";
    public static readonly int FEMALE = 1;
    public static readonly int MALE = 0;

    static readonly string HAIRPARENT = "Head_M";
    /// <summary>
    /// Both hair lists hold six entries, so valid indices are 0 to 5; Start draws opponent hair
    /// with Random.Range(0, 6), whose upper bound is exclusive.
    /// </summary>
    static readonly string[] womanHairs = { "womenHair/nvren_toufa_1", "womenHair/nvren_toufa_2", "womenHair/nvren_toufa_3", "womenHair/nvren_toufa_4", "womenHair/nvren_toufa_5", "womenHair/nvren_toufa_6" };
    static readonly string[] manHairs = { "manHair/nan_toufa_1", "manHair/nan_toufa_2", "manHair/nan_toufa_3", "manHair/nan_toufa_4", "manHair/nan_toufa_5", "manHair/nan_toufa_6" };

    public SkinnedMeshRenderer manSkinObj;
    public SkinnedMeshRenderer womanSkinObj;

    public SkinnedMeshRenderer manClothObj;
    public SkinnedMeshRenderer womanClothObj;

    public static readonly float WOMEN_HEIGHT = 1.94f;//女子球员的高度
    public static readonly float personSpeed = 7.5f;//自己的上限速度

    public static readonly string ani_run = "paobu";
    public static readonly string ani_digBall = "jiuqiu";
    public static readonly string ani_setUp = "tuoqiu";

    public static readonly string[] anis = {
        ServeBall.ANI_SERVEBALL,
        ReceiveBall.ANI_RECEIVEBALL,
        SpikeBall.ANI_SPIKE,
        BlockBall.ANI_BLOCK,
        ani_run,
        ani_digBall,ani_setUp,
    IdleBreath.ANI_BREATH,
    IdleBreath.ANI_STANDBREATH};

    public PositionTracker leftHandTracker;
    public PositionTracker rightHandTracker;

    /// <summary>
    /// Run speed grows linearly from the low value at property 0 to the high value at property 100.
    /// </summary>
    public static readonly float MIN_RAW_RUN_SPEED = 3.2f;//低属性速度
    public static readonly float MAX_RAW_RUN_SPEED = 4.4f;//高属性速度
    public static readonly float ANI_STAND_RUN_SPEED = 3.7f;//动画播放速度
    public static readonly float RAW_ROTATE_SPEED = 720;//人物转动速度

    /// <summary>
    /// The span of 100 normalises the float bonuses and sets delMax in getAttackPro.
    /// </summary>
    static readonly float MIN_PROPERTY_VALUE = 0;//最小属性
    static readonly float MAX_PROPERTY_VALUE = 100;//最大属性

    /// <summary>
    /// 获取实际跑动速度
    /// </summary>
    /// <returns></returns>
    public float getRawRunSpeed()
    {
        // Example: speed property 50 gives 3.2 + 1.2 × 0.5 = 3.8. Nothing clamps the property, so
        // values above 100 give speeds above 4.4.
        float deltaSpeed = MAX_RAW_RUN_SPEED - MIN_RAW_RUN_SPEED;
        float propertyRatio = getSpeedProperty() / MAX_PROPERTY_VALUE;
        float raw = MIN_RAW_RUN_SPEED + deltaSpeed * propertyRatio;
        return getFatigueRawSpeed(raw);
    }

    float getFatigueRawSpeed(float rawRunSpeed)
    {
        int normalMinute = (int)(getMatch().getMatchDuration() / 60);
        int fatigueMinute = normalMinute - 4;
        return rawRunSpeed;
    }

    /// <summary>
    /// 获取人物的转动速度
    /// </summary>
    /// <returns></returns>
    public float getRawRotateSpeed()
    {
        return RAW_ROTATE_SPEED;
    }

    #region 'operate level'
    public void setOperateLevel(int level)
    {
        operateLevel = level;
    }

    public int getOperateLevel()
    {
        return operateLevel;
    }
    #endregion

    #region 'propertys'

    /// <summary>
    /// Returns 20 / 100 = 0.2; getFloatYellow returns 5 / 100 = 0.05.
    /// </summary>
    public float getFloatGreen()
    {
        return floatGreen / (MAX_PROPERTY_VALUE - MIN_PROPERTY_VALUE);
    }

    public float getFloatYellow()
    {
        return floatYellow / (MAX_PROPERTY_VALUE - MIN_PROPERTY_VALUE);
    }

    /// <summary>
    /// Red-team players read PlayingData slot 4 if male or 5 if female; others parse des[4]. Attack
    /// uses slots 0/1 and des[2], defense 2/3 and des[3], accuracy 6/7 and des[5].
    /// </summary>
    public float getSpeedProperty()
    {
        if (isRedTeam())
        {
            if (gender == MALE)
                return PlayingData.getPropertyNum(4);
            else
                return PlayingData.getPropertyNum(5);
        }
        else
            return int.Parse(des[4]);
    }

    /// <summary>
    /// Decided only by the GameObject name suffix, not by the team field that Awake and Start
    /// compare with match.redTeam.
    /// </summary>
    public bool isRedTeam()
    {

        return name.EndsWith("R1") || name.EndsWith("R2");
    }

    public float getAttackProperty()
    {

        if (isRedTeam())
        {
            if (gender == MALE)
                return PlayingData.getPropertyNum(0);
            else
                return PlayingData.getPropertyNum(1);
        }
        else
            return int.Parse(des[2]);
    }
    public float getDefenseProperty()
    {
        if (isRedTeam())
        {
            if (gender == MALE)
                return PlayingData.getPropertyNum(2);
            else
                return PlayingData.getPropertyNum(3);
        }
        else
            return int.Parse(des[3]);
    }
    /// <summary>
    /// Always taken from des[6], for red-team players too.
    /// </summary>
    public float getHangingBallProperty()
    {
        return int.Parse(des[6]);
    }


    /// <summary>
    /// floatLevel 0 returns the base value, 1 multiplies it by 1.05 and any other value by 1.2.
    /// Example: accuracy 80 at level 2 gives 96.
    /// </summary>
    public float getAccurateProperty(int floatLevel)
    {
        if (isRedTeam())
        {
            if (gender == MALE)
                accurate = PlayingData.getPropertyNum(6);
            else
                accurate = PlayingData.getPropertyNum(7);

            if (floatLevel == 0)
                return accurate;
            else if (floatLevel == 1)
                return accurate * (1f + getFloatYellow());
            else
                return accurate * (1f + getFloatGreen());
        }
        else
        {
            if (floatLevel == 0)
                return int.Parse(des[5]);
            else if (floatLevel == 1)
                return int.Parse(des[5]) * (1f + getFloatYellow());
            else
                return int.Parse(des[5]) * (1f + getFloatGreen());
        }

    }

    public float getDragScale()
    {
        return 0.7f;
    }

    /// <summary>
    /// Reads the match's radius, not this object's accurateRadius field.
    /// </summary>
    public float getAccurateRadius()
    {
        return getMatch().accurateRadius;
    }

    /// <summary>
    /// 获取进攻成功率
    /// </summary>
    ///<param name="halfRangeRatio">指定可用资源中, 中间值占的比率. 比率越小, 则该函数需要的值就越低</param>
    /// <returns></returns>
    public static float getAttackPro(Player attacker, Player defenser, float halfRangeRatio, bool isClear)
    {
        // The lower bound keeps delMax at 5 or more, so the division below never hits zero.
        halfRangeRatio = Mathf.Clamp(halfRangeRatio, 0.05f, 1f);

        float attackV;
        if (attacker.getOperateLevel() == 0)
            attackV = attacker.getAttackProperty();
        else if (attacker.getOperateLevel() == 1)
            attackV = attacker.getAttackProperty() * (1 + attacker.getFloatYellow());
        else
            attackV = attacker.getAttackProperty() * (1 + attacker.getFloatGreen());

        float defenseV;
        if (defenser.getOperateLevel() == 0)
            defenseV = defenser.getDefenseProperty();
        else if (defenser.getOperateLevel() == 1)
            defenseV = defenser.getDefenseProperty() * (1 + defenser.getFloatYellow());
        else
            defenseV = defenser.getDefenseProperty() * (1 + defenser.getFloatGreen());

        // Example: attack 70 against defense 50 with halfRangeRatio 0.5 gives delMax 50 and (20 +
        // 50) / 100 = 0.7; a gap of 50 or more clamps to 1.
        float deltaV = attackV - defenseV;
        // The reset runs after both values have been read, so the bonus counts for this
        // computation and is then spent.
        if (isClear)
        {
            attacker.setOperateLevel(0);
            defenser.setOperateLevel(0);
        }
        //最大范围是100 ((0 - 100) - (100 - 0))
        float delMax = (MAX_PROPERTY_VALUE - MIN_PROPERTY_VALUE) * halfRangeRatio;

        // 如果差距是 delMax, 则返回 1
        // 如果差距是 0,      则返回 1 / 2
        // 如果差距是 -delMax. 则返回 0
        return Mathf.Clamp((deltaV + delMax) / (2 * delMax), 0f, 1f);
    }
    #endregion

    #region 'State'
    /// <summary>
    /// playerStates is created in Start, so this is not usable before then.
    /// </summary>
    public int getPlayerState()
    {
        return playerStates.getCurrentStateIndex();
    }

    public float getMinDigDisFromBall()
    {
        // Returns -1 when the stored state is missing or not a DigBall.
        DigBall digBall = playerStates.getPlayerState(PlayerStates.DigBall) as DigBall;
        if (digBall != null)
            return digBall.getMinDigDisFromBall();
        else
            return -1;
    }
    #endregion
    /// <summary>
    /// Defaults to MainPlayer, the first enum value, until Start assigns a role.
    /// </summary>
    PlayerRole playerRole;

    #region 'Player Role'
    public enum PlayerRole { MainPlayer, AssistPlayer, ToBeDecided }
    public int getGender()
    {
        return gender;
    }
    public PlayerRole getPlayerRole()
    {
        return playerRole;
    }
    

    /// <summary>
    /// Every role change goes through here so roleChanged can update the shadow; shadow must be
    /// assigned before the first call in Start.
    /// </summary>
    void setPlayerRoleInner(PlayerRole playerRole)
    {
        this.playerRole = playerRole;
        roleChanged();
    }

    /// <summary>
    /// Allowed only while the current state is TeamPrepare; otherwise it logs an error and leaves
    /// the role as it is.
    /// </summary>
    public void clearPlayerRole()
    {
        AbstractState cur = playerStates.getCurrentState();
        if (cur is TeamPrepare)
            setPlayerRoleInner(PlayerRole.ToBeDecided);
        else
            Debug.LogError("clearPlayerRole only allow in TeamPrepare. But curState is " + cur.GetType().Name);
    }

    /// <summary>
    /// Only replaces ToBeDecided, so clearPlayerRole must come first; beginRound skips this check
    /// by calling setPlayerRoleInner directly.
    /// </summary>
    public void setPlayerRole(PlayerRole playerRole)
    {
        if (getPlayerRole() == PlayerRole.ToBeDecided)
            setPlayerRoleInner(playerRole);
        else
            Debug.LogError("player role has be setted...playerRole:" + playerRole);
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();

        // The row is chosen by the current level number and split on the shared field separator.
        des = PlayingData.playerPropertyData[PlayingData.levelNumber].Split(GlobalDefine.Data_Little_Symbol);

        // Code 0 means female and 1 male; any other code falls back to the name, where a trailing
        // "2" means male.
        if (int.Parse(des[0]) == 0)
        {
            gender = FEMALE;
        }
        else if (int.Parse(des[0]) == 1)
        {
            gender = MALE;
        }
        else
        {
            if (name.EndsWith("2"))
                gender = MALE;
            else
                gender = FEMALE;
        }

        GameObject man = transform.FindChild(MODEL_NAME_M).gameObject;
        GameObject woman = transform.FindChild(MODEL_NAME_F).gameObject;
        // Both models are hidden first so exactly one stays active.
        woman.SetActiveRecursively(false);
        man.SetActiveRecursively(false);
        if (gender == MALE)
        {
            man.SetActiveRecursively(true);
            // Red-team skin comes from the saved choice; others use des[11] minus one, because
            // that field is one-based.
            if (team == match.redTeam)
                manSkinObj.material.mainTexture = match.manSkin[PlayingData.getManSkinNum()];
            else
                manSkinObj.material.mainTexture = match.manSkin[int.Parse(des[11]) - 1];
        }
        else
        {
            woman.SetActiveRecursively(true);
            if (team == match.redTeam)
                womanSkinObj.material.mainTexture = match.womanSkin[PlayingData.getWomanSkinNum()];
            else
                womanSkinObj.material.mainTexture = match.womanSkin[int.Parse(des[12]) - 1];
        }

        // The trackers must come after gender is set, because getModelName picks the model from
        // the gender.
        addLeftHandTracker();
        addRightHandTracker();

        // 左右场地.
        whichPartGround = (int)Mathf.Sign(transform.position.z);

        // Cached for getAnimation and for the run speed reset in Start. The court side set just
        // above comes from Mathf.Sign, which returns 1 at z = 0, so a player standing on z = 0
        // counts as the positive side.
        model = transform.FindChild(getModelName()).gameObject;
    }

    public string getModelName()
    {
        if (getGender() == FEMALE)
            return MODEL_NAME_F;
        else
            return MODEL_NAME_M;
    }

    protected void Start()
    {
        PlayerRole role;

        // A name ending in "1" gives MainPlayer; every other name gives AssistPlayer.
        if (name.EndsWith("1"))
            role = PlayerRole.MainPlayer;
        else
            role = PlayerRole.AssistPlayer;

        setPlayerRoleInner(role);

        // Built after the role is set; Update dereferences it every frame.
        playerStates = new PlayerStates(this);
        playerStates.init();

        match.preHandler += preMatchHandleEvent;

        // Red-team appearance: hair comes from the saved index, and cloth is set only when a
        // country has been chosen. A positive fashion cloth takes priority over the country's
        // first field. Both the man and woman textures are set, whatever the gender.
        if (team == match.redTeam)
        {

            if (getGender() == FEMALE)
                addHair(womanHairs[PlayingData.getHairNum()]);
            else
                addHair(manHairs[PlayingData.getHairNum()]);


            if (PlayingData.getChooseCountry() >= 0)
            {
                if (PlayingData.getFashionCloth() > 0)
                {
                    manClothObj.material.mainTexture = Resources.Load("ManCloth/" + PlayingData.getFashionCloth()) as Texture;
                    womanClothObj.material.mainTexture = Resources.Load("WomanCloth/" + PlayingData.getFashionCloth()) as Texture;
                }
                else
                {
                    manClothObj.material.mainTexture = Resources.Load("ManCloth/" + PlayingData.countryList[PlayingData.getChooseCountry()].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                    womanClothObj.material.mainTexture = Resources.Load("WomanCloth/" + PlayingData.countryList[PlayingData.getChooseCountry()].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                }
            }

        }
        else
        {
            // Opponents get random hair. Their cloth comes from levelOrder, indexed by quickNumber
            // from level 25 up and by levelNumber below it; entry 25 is used instead whenever that
            // entry equals the player's chosen country.
            int index = UnityEngine.Random.Range(0, 6);
            if (getGender() == FEMALE)
                addHair(womanHairs[index]);
            else
                addHair(manHairs[index]);


            if (PlayingData.levelNumber >= 25)
            {
                if (PlayingData.levelOrder[PlayingData.quickNumber].Equals(PlayingData.countryList[PlayingData.getChooseCountry()].Split(GlobalDefine.Data_Little_Symbol)[0]))
                {
                    manClothObj.material.mainTexture = Resources.Load("ManCloth/" + PlayingData.levelOrder[25].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                    womanClothObj.material.mainTexture = Resources.Load("WomanCloth/" + PlayingData.levelOrder[25].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                }
                else
                {
                    manClothObj.material.mainTexture = Resources.Load("ManCloth/" + PlayingData.levelOrder[PlayingData.quickNumber].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                    womanClothObj.material.mainTexture = Resources.Load("WomanCloth/" + PlayingData.levelOrder[PlayingData.quickNumber].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                }
            }
            else
            {
                if (PlayingData.levelOrder[PlayingData.levelNumber].Equals(PlayingData.countryList[PlayingData.getChooseCountry()].Split(GlobalDefine.Data_Little_Symbol)[0]))
                {
                    manClothObj.material.mainTexture = Resources.Load("ManCloth/" + PlayingData.levelOrder[25].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                    womanClothObj.material.mainTexture = Resources.Load("WomanCloth/" + PlayingData.levelOrder[25].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                }
                else
                {
                    manClothObj.material.mainTexture = Resources.Load("ManCloth/" + PlayingData.levelOrder[PlayingData.levelNumber].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                    womanClothObj.material.mainTexture = Resources.Load("WomanCloth/" + PlayingData.levelOrder[PlayingData.levelNumber].Split(GlobalDefine.Data_Little_Symbol)[0]) as Texture;
                }
            }

        }

        //没有战术出现时，动画播放速度正常


        model.animation[ani_run].speed = 1;
    }
    /// <summary>
    /// Replaces the state machine only; the role and the event subscription from Start are left as
    /// they are.
    /// </summary>
    public void restartBegin()
    {
        playerStates = new PlayerStates(this);
        playerStates.init();
    }

    /// <summary>
    /// Loads the hair prefab and parents it to the head bone with zero local position and rotation
    /// and unit scale; it adds nothing if a child with that path already exists or the head bone is
    /// not found.
    /// </summary>
    void addHair(string hairName)
    {
        var modelName = getModelName();
        var model = findChild(modelName);
        GameObject headGo = MatchBehavior.findChild(model, HAIRPARENT);
        if (headGo != null)
        {
            var hairTr = headGo.transform.FindChild(hairName);
            if (hairTr == null)
            {
                var loadObj = Resources.Load(hairName, typeof(GameObject));
                GameObject hair = Instantiate(loadObj) as GameObject;
                hair.transform.parent = headGo.transform;
                hair.transform.localPosition = new Vector3(0, 0, 0);
                hair.transform.localRotation = Quaternion.Euler(0, 0, 0);
                hair.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Forwards events only while the match is in its Start state. tag is set to false while the
    /// state machine handles the event and cleared to null afterward.
    /// </summary>
    void preMatchHandleEvent(MatchEvent e)
    {
        Match.MatchState curState = e.match.getMatchState();
        if (curState != Match.MatchState.Start)
            return;

        if (playerStates != null)
        {
            e.tag = false;
            playerStates.preMatchHandleEvent(e);
            e.tag = null;
        }

    }

    void Update()
    {
        playerStates.update();
    }

    public void setPlayerPosition(Vector3 newPosition)
    {
        transform.position = newPosition;
    }


    public void tellCameraPlayerGoto(Vector3 playerGoto)
    {
        tellCameraPlayerGoto(playerGoto, 1);
    }



    /// <summary>
    /// Only the controlled role moves the camera; calls from other players are ignored.
    /// </summary>
    public void tellCameraPlayerGoto(Vector3 playerGoto, float moveBoost)
    {
        if (isControlledRole())
        {
            match.updateCamera(this, playerGoto, moveBoost);
        }

    }

    /// <summary>
    /// Adds a PositionTracker to the left middle finger bone of the active model; findChild must
    /// find the bone, or AddComponent is called on null.
    /// </summary>
    void addLeftHandTracker()
    {
        string leftFinger = "MiddleFinger1_L";
        var gameObjName = getModelName();
        GameObject obj = this.findChild(gameObjName);
        GameObject fingerGo = MatchBehavior.findChild(obj, leftFinger);
        leftHandTracker = fingerGo.AddComponent<PositionTracker>();
    }
    void addRightHandTracker()
    {
        string rightFinger = "MiddleFinger1_R";
        var gameObjName = getModelName();
        GameObject obj = this.findChild(gameObjName);
        GameObject fingerGo = MatchBehavior.findChild(obj, rightFinger);
        rightHandTracker = fingerGo.AddComponent<PositionTracker>();
    }

    #region 'Part of Ground'
    /// <summary>
    /// 拿到所在的场地
    /// </summary>
    /// <returns></returns>
    protected int whichPartGround;
    public int getWhichPartGround()
    {
        return whichPartGround;
    }
    #endregion
    #region 'animation and run'

    /// <summary>
    /// Created on first request from the cached model's animation, so model must already be set in
    /// Awake.
    /// </summary>
    AniProxy aniProxy;

    public AniProxy getAnimation()
    {
        if (aniProxy == null)
        {
            aniProxy = new AniProxy(model.animation);
        }
        return aniProxy;
    }
    #endregion

    /// <summary>
    /// Serving side: main player serves and assist player blocks. Receiving side: main player waits
    /// for the return and assist player receives. ToBeDecided switches no state.
    /// </summary>
    public void beginRound(bool teamServe, PlayerRole role)
    {
        setPlayerRoleInner(role);
        //每回合开始的第一个状态...
        if (teamServe)
        {
            if (role == PlayerRole.MainPlayer)
                playerStates.switchState(PlayerStates.ServeBall);
            if (role == PlayerRole.AssistPlayer)
                playerStates.switchState(PlayerStates.BlockBall);
        }
        else
        {
            if (role == PlayerRole.MainPlayer)
                playerStates.switchState(PlayerStates.WaitReturn);
            if (role == PlayerRole.AssistPlayer)
                playerStates.switchState(PlayerStates.AssistReceiveBall);
        }
    }





    /// <summary>
    /// One simulator per player; each forecast resets it, so no result carries over between calls.
    /// </summary>
    PosVelSim posVelSim;
    public PosVelSim getPosVelSim()
    {
        if (posVelSim == null)
            posVelSim = new PosVelSim(this);

        return posVelSim;
    }

    /// <summary>
    /// 预测球达到高度 hs 落下来将要落在哪里
    /// </summary>
    /// <param name="hGoal"></param>
    /// <returns></returns>
    public Vector3 forCastBallPos(float hGoal)
    {
        // The flight time is discarded; use the overload with the out parameter to get it.
        float needTime = 0;
        return forCastBallPos(hGoal, out needTime);
    }

    /// <summary>
    /// Starts from the ball's current rigidbody position and velocity and advances the simulation
    /// until it reaches hGoal, setting needTime to the time taken.
    /// </summary>
    public Vector3 forCastBallPos(float hGoal, out float needTime)
    {
        VolleyBall volleyBall = getMatch().volleyBall;
        Vector3 curVel = volleyBall.rigidbody.velocity;
        Vector3 curPos = volleyBall.rigidbody.position;

        PosVelSim sim = getPosVelSim();
        sim.reset(curPos, curVel, 0);
        sim.setY(hGoal, true);
        needTime = sim.getTime();
        return sim.getPos();
    }

    /// <summary>
    /// 预测球落地位置 是否落进指定的场地.
    /// </summary>
    /// <returns></returns>
    public bool ballWillFallInMyGround()
    {
        return ballWillFallIn(getWhichPartGround());
    }

    /// <summary>
    /// Forecasts the point at height 0 and tests it against a court of x in (-4, 4) and z in (0, 8)
    /// for the positive side or (-8, 0) otherwise; the bounds are strict, so a point exactly on a
    /// line counts as outside.
    /// </summary>
    public bool ballWillFallIn(int whichPartGround)
    {
        Vector3 ballPos = forCastBallPos(0);

        float minX = -4;
        float maxX = 4;
        float minZ = -8;
        float maxZ = 8;
        if (whichPartGround > 0)
        {
            minZ = 0;
        }
        else
        {
            maxZ = 0;
        }

        return (ballPos.x < maxX && ballPos.x > minX && ballPos.z < maxZ && ballPos.z > minZ);
    }

    /// <summary>
    /// 球如果始始位置, 下落到 he 这个高度, 所用的这时间.
    /// </summary>
    /// <param name="he"></param>
    /// <returns></returns>
    public float estimateTimeLeft(VolleyBall ball, float he)
    {
        // Same as forCastBallPos, but uses the given ball and returns only the time.
        PosVelSim sim = getPosVelSim();
        sim.reset(ball.rigidbody.position, ball.rigidbody.velocity, 0);
        sim.setY(he, true);
        return sim.getTime();
    }

    /// <summary>
    /// Yaw in degrees, from 0 to 360 as returned by eulerAngles.
    /// </summary>
    public float getRotate()
    {
        return transform.rotation.eulerAngles.y;
    }

    /// <summary>
    /// 获取到一个最佳躲避球点
    /// </summary>
    /// <param name="avoidPos"></param>
    /// <returns></returns>
    public Vector3 findBestAvoid(Vector3 avoidPos)
    {
        // Moves a quarter of the ground width away from the point, plus up to half a unit of
        // random jitter per axis. Example: avoidPos (1, 0, 5) gives dirX 1 and dirZ = Sign(3) = 1,
        // so both coordinates shrink; a z of 1 gives Sign(-1) = -1, so z grows. Mathf.Sign(0) is
        // 1, so x = 0 counts as positive.
        Vector3 finalPos = avoidPos;


        //球太靠近某个点, 就需要向反方向移动几步. 具体多少步后续计算.
        float dirX = Mathf.Sign(avoidPos.x);
        float dirZ = 0f;
        if (avoidPos.z > 0)
            dirZ = Mathf.Sign(avoidPos.z - 2);
        else
            dirZ = Mathf.Sign(avoidPos.z - (-2));

        float avoidDis = Consts.GROUND_WIDTH / 4;

        finalPos.x -= avoidDis * dirX + MathU.randF(-0.5f, 0.5f);
        finalPos.z -= avoidDis * dirZ + MathU.randF(-0.5f, 0.5f);

        return finalPos;
    }

    /// <summary>
    /// Chosen only by the name suffix "B1".
    /// </summary>
    public bool isDebugPlayer()
    {
        return name.EndsWith("B1");
    }

    /// <summary>
    /// Only the main player on the positive-z side counts as controlled; the camera and shadow
    /// depend on this.
    /// </summary>
    public bool isControlledRole()
    {
        return getWhichPartGround() > 0 && getPlayerRole() == PlayerRole.MainPlayer;

    }

    /// <summary>
    /// One-shot flag: the next allowCameraFollow call reads it and clears it.
    /// </summary>
    bool disableNextCamFollow;

    public void disableCamFollowAtNext()
    {
        disableNextCamFollow = true;
    }
    /// <summary>
    /// Clears the flag on every call, whatever the result, so one disable request blocks at most
    /// one follow.
    /// </summary>
    public bool allowCameraFollow()
    {
        bool ret = isControlledRole() && !disableNextCamFollow;
        disableNextCamFollow = false;
        return ret;
    }

    public Quaternion getTeamFaceTo()
    {
        return Team.getFaceTo(getWhichPartGround());
    }

    public Player getFriendPlayer()
    {
        return team.getFriendPlayer(this);
    }

    /// <summary>
    /// Shows the direction shadow only for the controlled role; it runs after each role change.
    /// </summary>
    void roleChanged()
    {
        if (isControlledRole())
        {
            // 球员的方向标.
            shadow.active = true;
        }
        else
        {
            shadow.active = false;
        }
    }

    public Team team;
    /// <summary>
    /// 球员的阴影.
    /// </summary>
    public GameObject shadow;
}
