// The scenes and prefabs that the Unity editor would hold: each builder makes the objects that the
// scripts look up and sets their fields as the inspector would. Art and sounds are named blank
// placeholders.
using System;
using System.Collections.Generic;
using CnControls;
using UnityEngine;
using UnityEngine.UI;

static class Scenes
{
    static bool registered;

    public static void Register()
    {
        // The flag lets Start run more than once without adding the scenes a second time.
        if (registered) return;
        registered = true;
        Engine.AddScene("Splash", () => Make("GameSplash").AddComponent<GameSplash>());
        Engine.AddScene(GameConstants.MAIN_SCREEN, BuildMainMenu);
        Engine.AddScene(GameConstants.LOADING_SCREEN, BuildLoading);
        Engine.AddScene(GameConstants.GAMEPLAY_SCREEN, BuildGamePlay);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float z = 0, string tag = "Untagged", bool active = true)
    {
        // Every object gets a tag, "Untagged" unless one is given.
        var made = new GameObject(name) { tag = tag };
        // With worldPositionStays false the position set next is relative to the parent; a null
        // parent leaves the object at the root.
        made.transform.SetParent(parent, false);
        // Objects are always placed on the y = 0 plane; only x and z are given.
        made.transform.localPosition = new Vector3(x, 0, z);
        // The object is deactivated last, after it has been parented and placed.
        made.SetActive(active);
        return made;
    }

    static Sprite[] Sprites(params string[] names) => Array.ConvertAll(names, name => new Sprite(name));

    static AudioClip[] Clips(params string[] names) => Array.ConvertAll(names, name => new AudioClip(name));

    static void BuildSoundManager()
    {
        // The tag is how scripts find this object.
        SoundManager sounds = Make("SoundManager", tag: "SoundManager").AddComponent<SoundManager>();
        sounds.musicSource = Make("Music", sounds.transform).AddComponent<AudioSource>();
        sounds.soundSource = Make("Sounds", sounds.transform).AddComponent<AudioSource>();
        sounds.voiceOverSource = Make("VoiceOver", sounds.transform).AddComponent<AudioSource>();
        // The order matches the musicClips slots: 0 menu, 1 gameplay, 2 failed, 3 completed, 4
        // pause.
        sounds.musicClips = Clips("MenuMusic", "GameplayMusic", "LevelFailedMusic", "LevelCompletedMusic", "PauseMusic");
        sounds.voiceOverClips = Clips("Hurt", "Alert");
        // ENEMY_PUNCHING is 17 + 5 = 22, so the array has 23 slots, 0 to 22.
        var names = new string[(int)SOUND_TYPE.ENEMY_PUNCHING + 1];
        // Slots 0, 14 and 15 belong to neither enum, so they are named by hand; MSoundsType fills
        // 1 to 13 and 16, and SOUND_TYPE fills 17 to 22, which leaves no slot without a name.
        names[0] = "Click";
        names[14] = "SlidingDoor";
        names[15] = "SwingingDoor";
        // Each enum value's name becomes its clip name, for example slot 3 becomes "RUN".
        foreach (SoundManager.MSoundsType sound in Enum.GetValues<SoundManager.MSoundsType>()) names[(int)sound] = sound.ToString();
        foreach (SOUND_TYPE sound in Enum.GetValues<SOUND_TYPE>()) names[(int)sound] = sound.ToString();
        sounds.soundClips = Clips(names);
    }

    // MainMenu's children: 0 background, 1 main panel, 2 episodes, 3 levels, 4 locked-level popup.
    static void BuildMainMenu()
    {
        // Each scene builds its own SoundManager.
        BuildSoundManager();
        MainMenu menu = Make("MainMenu").AddComponent<MainMenu>();
        // The creation order of these five children gives the indices in the comment above;
        // reordering these calls changes them.
        Make("Background", menu.transform);
        GameObject mainPanel = Make("MainPanel", menu.transform);
        Make("Episodes", menu.transform, active: false);
        GameObject levelPanel = Make("Levels", menu.transform, active: false);
        Make("LockedLevelPopup", menu.transform, active: false);
        menu.removeAds = Make("RemoveAds", mainPanel.transform).transform;
        menu.unlockAllLevels = Make("UnlockAllLevels", levelPanel.transform).transform;
        menu.levels = Make("LevelButtons", levelPanel.transform).transform;
        // One button per level, Level1 to LevelN, each with its number text as child 0 and a lock
        // animator as child 1.
        for (int i = 0; i < GameConstants.Total_Levels_In_Game; i++)
        {
            GameObject level = Make("Level" + (i + 1), menu.levels);
            Make("Number", level.transform).AddComponent<Text>().text = (i + 1).ToString();
            Make("Lock", level.transform).AddComponent<Animator>();
        }
    }

    static void BuildLoading()
    {
        Loading loading = Make("Loading").AddComponent<Loading>();
        loading.mFire = Make("Fire", loading.transform).transform;
    }

    static void BuildGamePlay()
    {
        BuildSoundManager();
        GameObject camera = Make("MainCamera", tag: "MainCamera");
        camera.AddComponent<Camera>();
        // The camera stands 10 up and 12 back, tilted 60 degrees down toward the origin.
        camera.transform.position = new Vector3(0, 10, -12);
        camera.transform.rotation = Quaternion.Euler(60, 0, 0);
        BuildHud();
        GameplayController gameplay = Make("GameplayController").AddComponent<GameplayController>();
        gameplay.healthBar = Make("HealthBar", gameplay.transform);
        LevelLoader loader = Make("LevelLoader").AddComponent<LevelLoader>();
        // The first call builds the prefabs of both episodes, so the second call only returns the
        // cached array.
        loader.episode01LevelsArray = Levels(0);
        loader.episode02LevelsArray = Levels(1);
    }

    // HUD's children: 0 the in-play controls, 1 the menus in GP_Menus order.
    static void BuildHud()
    {
        HUD hud = Make("HUD", tag: "HUD").AddComponent<HUD>();
        Transform controls = Make("Controls", hud.transform).transform;
        // The Menus group and each menu start inactive.
        Transform menus = Make("Menus", hud.transform, active: false).transform;
        // Enum.GetNames lists the names in value order, so when the values run 0, 1, 2 and so on,
        // GetChild((int)menu) reaches that menu's object.
        foreach (string menu in Enum.GetNames<HUD.GP_Menus>()) Make(menu, menus, active: false);
        hud.nextLevelBtn = Make("NextLevelButton", menus.GetChild((int)HUD.GP_Menus.LevelCompleted)).AddComponent<Button>();
        hud.objectiveTxt = Make("ObjectiveText", menus.GetChild((int)HUD.GP_Menus.LevelObjective)).AddComponent<Text>();
        hud.joystick = Make("Joystick", controls).AddComponent<SimpleJoystick>();
        hud.superPowerBtn = Make("SuperPowerButton", controls).AddComponent<Button>();
        hud.weaponSwitchBtn = Make("WeaponSwitchButton", controls).AddComponent<Button>();
        hud.showCamBtn = Make("MapButton", controls).AddComponent<Button>();
        hud.mapCamBtnSprites = Sprites("MapShown", "MapHidden");
        // The map button starts on sprite 0, "MapShown".
        hud.showCamBtn.gameObject.AddComponent<Image>().sprite = hud.mapCamBtnSprites[0];
        hud.killingCounters = Sprites("KillCounterEpisode1", "KillCounterEpisode2");
        // Counter returns the Text inside a panel that has an Image.
        hud.killCounter = Counter("KillCounter", controls);
        hud.releaseCounter = Counter("ReleaseCounter", controls);
        hud.playerProfile = Profile("PlayerProfile", controls);
        hud.enemyProfile = Profile("EnemyProfile", controls);
        hud.playerProfilePics = Sprites("PlayerPicture");
        // These pictures are indexed by each enemy's picture id, 0 for police and 1 for inmates,
        // as the Enemy calls below set it.
        hud.enemyProfileProfilePics = Sprites("PolicePicture", "InmatePicture");
        hud.mapCam = Make("MapCamera");
        hud.mapCam.AddComponent<Camera>();
        hud.externalArea = Make("ExternalArea");
    }

    static Text Counter(string name, Transform parent)
    {
        GameObject panel = Make(name, parent);
        panel.AddComponent<Image>();
        return Make("Count", panel.transform).AddComponent<Text>();
    }

    // Children: 0 picture, 1 health, 2 hitting power.
    static GameObject Profile(string name, Transform parent)
    {
        GameObject profile = Make(name, parent);
        // The creation order here gives the child indices in the comment above.
        Make("Picture", profile.transform).AddComponent<Image>();
        Make("Health", profile.transform).AddComponent<Slider>();
        Make("Power", profile.transform).AddComponent<Slider>();
        return profile;
    }

    /// <summary>
    /// The fields are static, so the prefabs are built once per process and are shared by every
    /// later load of the gameplay scene.
    /// </summary>
    static Transform[][] levels;
    static GameObject blood, droppedBaton;

    // Prefabs, built once: one layout for every slot, named after its episode and level.
    static Transform[] Levels(int episode)
    {
        if (levels == null)
        {
            blood = Make("BloodEffect");
            blood.AddComponent<DisableMe>();
            Engine.Prefab(blood);
            droppedBaton = Make("Baton1", tag: "ExtraWeapon"); // its digit is the player's weapon slot
            droppedBaton.AddComponent<BoxCollider>();
            Engine.Prefab(droppedBaton);
            // There are two episodes, each with Total_Levels_In_Game slots.
            levels = new Transform[2][];
            for (int e = 0; e < 2; e++)
            {
                levels[e] = new Transform[GameConstants.Total_Levels_In_Game];
                // For example, e = 1 and l = 0 builds "Episode2Level1".
                for (int l = 0; l < levels[e].Length; l++) levels[e][l] = Level(e, l);
            }
        }
        return levels[episode];
    }

    static Transform Level(int episode, int level)
    {
        Transform root = Make("Episode" + (episode + 1) + "Level" + (level + 1)).transform;
        BuildPlayer(root);

        // The guard starts at (-6, 6) and patrols between waypoints at x = -6 and x = 6 on the
        // line z = 6.
        EnemyAI guard = Enemy("PoliceGuard", root, -6, 6, 0);
        guard.patrolWayPoints = new[] { Make("WayPoint1", root, -6, 6).transform, Make("WayPoint2", root, 6, 6).transform };
        guard.hasWeapon = true;
        guard.isWeaponReleased = true;
        guard.mWeapons = Make("GuardWeapons", guard.transform);
        Make("GuardBaton", guard.mWeapons.transform, active: false);
        // The guard holds an inactive baton and has the baton prefab to drop.
        guard.releaseWeapons = new[] { droppedBaton };

        EnemyAI inmate = Enemy("Inmate", root, 9, -6, 1);
        inmate.rangeDistance = 0;
        // The cell door stands at (7, -6), two units from the inmate at (9, -6).
        inmate.cellDoor = Door("CellDoor", root, 7, -6).transform;

        // Each swinging door hangs one unit along x from its hinge at x = 3 or x = -3; the locked
        // one is not opened by prisoners touching it.
        Door("Door", Make("DoorHinge", root, 3, 0).transform, 1, 0).isSlidingDoor = false;
        OpenDoor lockedDoor = Door("LockedDoor", Make("LockedDoorHinge", root, -3, 0).transform, 1, 0);
        lockedDoor.isSlidingDoor = false;
        lockedDoor.isOpenOnPrisonerCollide = false;

        // Enough enemies and prisoners for the level's goals, so that every level can be finished.
        int kills = GameConstants.NoOfKillRequiredPerLevel[episode, level];
        // The guard and the inmate already count as two kills, hence kills - 2. For example, a
        // goal of 5 adds Police2 at (20, 20), Inmate3 at (24, 20) and Police4 at (28, 20), with
        // pictures 0, 1 and 0. A goal of 2 or less adds none.
        for (int i = 0; i < kills - 2; i++)
        {
            EnemyAI idler = Enemy((i % 2 == 0 ? "Police" : "Inmate") + (i + 2), root, 20 + 4 * i, 20, i % 2);
            // i % 5 sets exactly one pose per idler, in the cycle talking, dancing, sitting,
            // pointing back, pointing forward.
            idler.isTalking = i % 5 == 0;
            idler.isDanceing = i % 5 == 1;
            idler.isSitting = i % 5 == 2;
            idler.isPointingBack = i % 5 == 3;
            idler.isPointingForward = i % 5 == 4;
        }
        for (int i = 0; i < GameConstants.NoOfReleaseRequiredPerLevel[episode, level]; i++)
        {
            // One prisoner per required release, spaced 2 apart along x from -20 on the line z =
            // -10; a goal of zero places none.
            Make("Prisoner" + (i + 1), root, -20 - 2 * i, -10, "Prisoner").AddComponent<BoxCollider>();
        }

        Make("2", root, -2, -3, "ExtraWeapon").AddComponent<BoxCollider>(); // a pickup of the last weapon slot
        Make("ExitPoint", root, -20, -20).AddComponent<BoxCollider>().gameObject.AddComponent<ExitPoint>();
        Make("Ring", root, 0, 10, "Ring").AddComponent<BoxCollider>().gameObject.AddComponent<RingController>();
        Make("Ground", root, tag: "Ground").AddComponent<BoxCollider>();

        GameObject car = Make("PoliceCar", root, 0, -30);
        car.AddComponent<BoxCollider>();
        // The car follows at speed 2 and stops 3 units short; navMeshAgentController reads this
        // agent from the same object.
        NavMeshAgent carAgent = car.AddComponent<NavMeshAgent>();
        carAgent.speed = 2;
        carAgent.stoppingDistance = 3;
        car.AddComponent<navMeshAgentController>();
        car.AddComponent<policeCarAi>();

        GameObject fight = Make("FightPair", root, 10, 10);
        // The handler's animator is the Animator on its own object.
        fight.AddComponent<policeFightHandler>().animator = fight.AddComponent<Animator>();

        // The root is registered once all its children exist.
        Engine.Prefab(root.gameObject);
        return root;
    }

    static void BuildPlayer(Transform root)
    {
        // The Player is placed at (0, -5) with the tag "Player"; navMeshAgentController finds it
        // by the name "Player".
        GameObject player = Make("Player", root, 0, -5, "Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<Animation>();
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<AudioSource>();
        PlayerController controller = player.AddComponent<PlayerController>();
        controller.animationNames = new[] { "Idle", "Walk", "running", "Jump", "GotHit", "Defend", "Death", "WeaponSwitch", "Attack",
            "AttackWithArmed", "SuperAttack01", "SuperAttack02", "Combo_A", "Combo_B", "Combo_C" };
        controller.bloodParticle = blood;
        controller.mapArrow = Make("MapArrow", player.transform);
        controller.extraWeapons = Make("ExtraWeapons", player.transform);
        controller.extraWeaponsHanger = Make("WeaponHanger", player.transform);
        // The collider order is 0 right hand (power 10), 1 right foot (power 15, kick), then 2
        // Knife, 3 Baton and 4 Axe (power 25 each).
        var colliders = new List<BoxCollider> { Weapon("RightHand", player.transform, 10, false), Weapon("RightFoot", player.transform, 15, true) };
        foreach (string weapon in new[] { "Knife", "Baton", "Axe" }) // slots 0, 1, 2
        {
            colliders.Add(Weapon(weapon, controller.extraWeapons.transform, 25, false));
            // Held weapons and their hanging copies start inactive; the pickups named "1" (Baton1)
            // and "2" refer to the Baton and Axe slots.
            colliders[colliders.Count - 1].gameObject.SetActive(false);
            Make("Hanging" + weapon, controller.extraWeaponsHanger.transform, active: false);
        }
        controller.weaponsColliders = colliders.ToArray();
        GameObject healthTrigger = Make("HealthTrigger", player.transform);
        // The health bar's collider is a trigger, unlike the solid colliders.
        healthTrigger.AddComponent<BoxCollider>().isTrigger = true;
        healthTrigger.AddComponent<playerHealthBar>();
    }

    static BoxCollider Weapon(string name, Transform parent, int power, bool isLegHit)
    {
        GameObject weapon = Make(name, parent, tag: "Weapon");
        PlayerWeapon hit = weapon.AddComponent<PlayerWeapon>();
        hit.hittingPower = power;
        hit.isLegHit = isLegHit;
        BoxCollider collider = weapon.AddComponent<BoxCollider>();
        // Each weapon collider starts disabled, since PlayerController turns it on only while
        // attacking.
        collider.enabled = false;
        return collider;
    }

    // A solid body, a trigger that notices prisoners, and what EnemyAI looks up.
    static EnemyAI Enemy(string name, Transform root, float x, float z, int pictureId)
    {
        // Enemies are tagged "Enemy"; the first collider is solid and the second is the trigger.
        GameObject body = Make(name, root, x, z, "Enemy");
        body.AddComponent<BoxCollider>();
        body.AddComponent<BoxCollider>().isTrigger = true;
        body.AddComponent<Rigidbody>();
        body.AddComponent<NavMeshAgent>();
        body.AddComponent<Animation>();
        EnemyAI enemy = body.AddComponent<EnemyAI>();
        enemy.bloodParticle = blood;
        enemy.mapArrow = Make("MapArrow", body.transform);
        enemy.cureentPictureID = pictureId;
        // An empty array rather than none, for enemies that do not patrol; the guard's array is
        // replaced after this returns.
        enemy.patrolWayPoints = new Transform[0];
        return enemy;
    }

    static OpenDoor Door(string name, Transform parent, float x, float z)
    {
        // The position is relative to the parent, the hinge in the case of the swinging doors.
        GameObject door = Make(name, parent, x, z, "Door");
        door.AddComponent<BoxCollider>();
        return door.AddComponent<OpenDoor>();
    }
}
