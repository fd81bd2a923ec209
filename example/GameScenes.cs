// Host: the level scenes "Forest_19" / "Snow_19", the player prefabs and the dinos' blood prefabs, built in code.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameScenes
{
    // One letter per level (index = level - 1): p plain, a attack-player, x x-ray, n no player control,
    // r run-away, j jeep, w weak point, o attack-others (herd with a HealthChecker), v wave-based sniper, f flying dino.
    const string Kinds = "ppapxnrajwopvpppfppp";
    static readonly string[] Goals = {
        "Hunt down every dinosaur before it escapes.", "The dinosaurs will charge at you. Shoot them first.",
        "Switch on the X-Ray scope and shoot the organs.", "Hold your position and clear the area.",
        "Kill the dinosaurs before they run away.", "Hunt the dinosaurs from the jeep.",
        "Shoot the dinosaurs' weak points.", "Protect the herd from the attacking dinosaurs.",
        "The dinosaurs come one by one. Hunt them all.", "Shoot down the flying dinosaur." };
    /// <summary>
    /// Shared by every dino that Dino builds. Register must run before a level scene is built, or
    /// the dinos get null blood prefabs.
    /// </summary>
    static GameObject s_Blood, s_Projector;

    public static void Register()
    {
        s_Blood = EngineHost.NewPrefab("BloodPart");
        Build.Obj("Particles", s_Blood).AddComponent<ParticleSystem>();
        s_Projector = EngineHost.NewPrefab("obj_HitBloodProjector");
        // Registers five players of each kind, matching the five guns per kind in the upgrade
        // pages.
        for (int n = 1; n <= 5; n++)
        {
            EngineHost.RegisterPrefab("SniperPlayer_" + n, Player(true, n));
            EngineHost.RegisterPrefab("AssaultPlayer_" + n, Player(false, n));
        }
        EngineHost.RegisterScene("Forest_19", () => Level("Forest_19"));
        EngineHost.RegisterScene("Snow_19", () => Level("Snow_19"));
    }

    // Root -> "Player" (playercontroller) -> "Main Camera" -> "Weapon" -> "Gun" -> "Shooter": GameManager reads this shape.
    static GameObject Player(bool sniper, int n)
    {
        var p = EngineHost.NewPrefab((sniper ? "SniperPlayer_" : "AssaultPlayer_") + n);
        var pc = Build.Obj<playercontroller>("Player", p);
        pc.gameObject.AddComponent<CharacterController>().height = 2f;
        var cam = Build.Obj<Camera>("Main Camera", pc.gameObject);
        cam.tag = "MainCamera";
        cam.transform.localPosition = Vector3.up * 1.6f;
        pc.mycamera = cam.transform;
        cam.gameObject.AddComponent<CameraFilterPack_Color_RGB>().enabled = false;
        cam.gameObject.AddComponent<CameraFilterPack_Colors_Adjust_ColorRGB>().enabled = false;
        if (!sniper)
            cam.gameObject.AddComponent<CameraControllesAssaults>();
        // Built inside-out, giving the chain Weapon -> Gun -> Shooter under the camera.
        var shooter = Build.Obj("Shooter", Build.Obj("Gun", Build.Obj("Weapon", cam.gameObject)));
        raycastfire fire;
        // The assault branch stores its RayCastFire_Assault in a raycastfire variable, so that
        // type must derive from raycastfire.
        if (sniper) { shooter.AddComponent<genericShooter>(); fire = shooter.AddComponent<raycastfire>(); }
        else { shooter.AddComponent<GenericShooter_Assault>(); fire = shooter.AddComponent<RayCastFire_Assault>(); }
        // Damage rises by 15 per gun: gun 1 gives 40 and gun 5 gives 100.
        fire.mf_Damage = 40 + 15 * (n - 1);
        return p;
    }

    static void Level(string scene)
    {
        var root = new GameObject(scene);
        root.SetActive(false);
        Build.Obj<QualitySettingsInGame>("QualitySettings", root);
        var gm = Build.Obj<GameManager>("GameManager", root);
        var lm = Build.Obj<LevelManager>("LevelManager", root);
        Build.Obj<AssaultMovement>("AssaultMovement", root);
        var map = Build.Obj<MapCanvasController>("MapCanvas", root).gameObject;
        var die = Build.Obj("DinoDieEffect", root, false);
        die.AddComponent<ParticleSystem>();

        // ---- UI: one canvas, the panels are PageAnimHandler objects with a TweenHandler child holding their content ----
        var canvas = Build.Obj("Canvas_InGame", root);
        var ui = canvas.AddComponent<InGameUIHandler>();
        gm.mg_CanvasInGame = canvas;
        gm._Raycaster = canvas.AddComponent<GraphicRaycaster>();
        gm._Eventsystemref = Build.Obj<EventSystem>("EventSystem", root);
        // The child object is named after the field and stored into the owner's field of that
        // name, so both names must match.
        T Ui<T>(object owner, string field, GameObject parent, bool active = true) where T : Component
        {
            var c = Build.Obj<T>(field, parent, active);
            Build.Set(owner, field, c);
            return c;
        }
        GameObject Go(object owner, string field, GameObject parent, bool active = true)
        {
            var g = Build.Obj(field, parent, active);
            Build.Set(owner, field, g);
            return g;
        }
        Text Label(GameObject parent, string text) { var t = Build.Obj<Text>("Label", parent); t.text = text; return t; }
        // The page starts inactive and its content goes into the "Panel" child; the panel is
        // returned, not the page.
        GameObject Page(string field, string buttons)
        {
            var page = Ui<PageAnimHandler>(ui, field, canvas, false).gameObject;
            var panel = Build.Obj<TweenHandler>("Panel", page).gameObject;
            foreach (string b in buttons.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
                Build.Obj<Button>(b, panel);
            return panel;
        }
        // Each space-separated name becomes a Text that is stored in the InGameUIHandler field of
        // the same name.
        void Texts(GameObject parent, string fields) { foreach (string f in fields.Split(' ')) Ui<Text>(ui, f, parent); }

        var obj = Page("mg_Objective", "Btn_Begin");
        var tw = Ui<Text>(ui, "Text_Objective", obj).gameObject.AddComponent<TypeWriter_CS>();
        // This reads the field that Ui set on the line above.
        tw.Text_Show = ui.Text_Objective;
        tw.LetterToLetterDelay = 0.02f;

        var play = Page("mg_PlayArea", "Btn_Pause");
        // The timer sits on the page object, while its text sits in the page's panel.
        var timer = ui.mg_PlayArea.gameObject.AddComponent<TimerHandler>();
        timer.Text_Timer = Build.Obj<Text>("Text_Timer", play);
        timer.m_TimeType = TimerHandler.e_TimeType.Decrement;
        timer.m_TimeFormat = TimerHandler.e_TimeFormat.MM_SS;
        timer.TimerCanRun = true;
        Texts(play, "Text_DisplayName Text_ShotName Text_BulletCount");
        Texts(Go(ui, "mg_TargetPanel", play), "Text_TtlTargets Text_CurrentTargets");
        ui.Text_CurrentTargets.text = "0";
        foreach (string f in "mg_BtnZoom mg_Slider mg_AssaultPointer".Split(' '))
            Go(ui, f, play);
        var fireBtn = Go(ui, "mg_BtnFire", play);
        fireBtn.AddComponent<Button>();
        Build.Obj<ButtonClickEffect>("Icon", fireBtn);
        gm.scr_Joystick = Go(ui, "mg_Joystick", play).AddComponent<Virtualjoystick>();
        Label(Go(ui, "mg_AlertMsg", play, false), "Dinosaurs are coming!");
        Label(Go(ui, "nextWaveAlert", play, false), "Next wave!");
        Build.Obj<Image>("ScopeImage", Go(ui, "mg_Scope", play));
        Ui<Image>(ui, "im_PlayerHealthBar", play);
        // The X-Ray button is stored on GameManager, while its fill image is stored on the UI
        // handler.
        Ui<Image>(ui, "im_XRayFill", Go(gm, "mg_BtnXRay", play, false));
        var slowMo = Go(ui, "mg_BtnSlowMo", play);
        slowMo.AddComponent<Button>();
        Ui<Image>(ui, "im_SlowMotion", slowMo);
        Go(ui, "mg_GetSlowmotion", slowMo, false);
        Go(gm, "mg_BtnReload", play, false);
        Go(gm, "mg_MiniMap", map, false);

        var lc = Page("mg_LC", "Btn_NextLevel Btn_LCRetry Btn_Menu Btn_FShare");
        Label(lc, "LEVEL COMPLETE");
        Texts(lc, "Text_Headshots Text_Brainshots Text_HeartShots Text_Lungshots Text_LevelRewards Text_TotalRewards");
        Go(ui, "mg_BtnDbleReward", lc).AddComponent<Button>();
        var lf = Page("mg_LF", "Btn_LFRetry Btn_Menu");
        Label(lf, "LEVEL FAILED");
        Texts(lf, "Text_LFRewards Text_LFReason");
        ui.Text_LFReason.text = "Mission Failed";
        foreach (string f in "mg_WKPt mg_BtnUAL mg_BtnUAUp".Split(' '))
            Go(ui, f, lf);
        Page("mg_Revive", "Btn_Revive");
        Label(Page("mg_Resume", "Btn_Continue"), "You are hurt! Continue?");
        ui.mg_Resume.gameObject.AddComponent<ResumePage>();

        var pause = Go(ui, "mg_Pause", canvas, false);
        foreach (string b in new[] { "Btn_Resume", "Btn_PauseRetry", "Btn_Menu" })
            Build.Obj<Button>(b, pause);
        // Index 0 is the sniper tutorial and index 1 the assault tutorial.
        ui.mg_Tuto = new[] { Build.Obj("Tuto_Sniper", canvas, false), Build.Obj("Tuto_Assault", canvas, false) };
        Label(ui.mg_Tuto[0], "Drag to aim, tap Fire to shoot.");
        Label(ui.mg_Tuto[1], "Hold Fire to shoot, tap Reload for a new magazine.");
        Label(Go(ui, "mg_XRayTuto", canvas, false), "Tap X-Ray to see the organs.");
        Label(Go(ui, "mg_MovementUI", canvas, false), "Use the joystick to move.");
        Label(Go(ui, "mg_WaringObj", canvas, false), "Warning!");
        var scratch = Ui<Image>(ui, "im_Scratch", canvas);
        scratch.fillAmount = 0f;
        foreach (string f in new[] { "im_FadeObj", "im_BloodEffect" })
        {
            var im = Ui<Image>(ui, f, canvas, false);
            // Both images start fully transparent. The blood overlay keeps its red colour, so only
            // its alpha needs to rise.
            im.color = f == "im_FadeObj" ? Color.clear : new Color(1f, 0f, 0f, 0f);
            im.gameObject.AddComponent<FadeInOut>().FadeImage = im.gameObject;
        }
        ui.DinoDieEffect = die;
        // Entries 0..4 hold Scope_1..Scope_5.
        ui.spr_Scopes = new Sprite[5];
        for (int i = 0; i < 5; i++)
            ui.spr_Scopes[i] = Build.Sprite("Scope_" + (i + 1));
        ui.spr_scratches = new[] { Build.Sprite("Scratch_1"), Build.Sprite("Scratch_2"), Build.Sprite("Scratch_3") };

        // ---- environment and render settings ----
        gm.mg_Environment = Build.Obj("Environment", root, false);
        gm.mg_Forest = Build.Obj("Forest", gm.mg_Environment);
        gm.mg_Desrt = Build.Obj("Desert", gm.mg_Environment);
        gm.mat_Forest = Build.Material("Sky_Forest");
        gm.mat_Desert = Build.Material("Sky_Desert");
        gm.mat_Rainy = Build.Material("Sky_Rainy");
        gm.clr_ForestFog = new Color(0.55f, 0.65f, 0.55f);
        gm.clr_DesertFog = new Color(0.85f, 0.75f, 0.55f);
        gm.clr_RainFog = new Color(0.4f, 0.4f, 0.45f);
        gm.newSkyBoxMats = new Material[StaticVariables.mi_TotalLevels];
        gm.fogColors = new Color[StaticVariables.mi_TotalLevels];
        if (scene == "Snow_19")
        {
            // The scene's own lighting settings, which GameManager leaves as they are outside "Forest_19".
            RenderSettings.skybox = Build.Material("Sky_Snow");
            RenderSettings.fog = true;
            RenderSettings.fogColor = new Color(0.85f, 0.9f, 0.95f);
        }
        var matNormal = Build.Material("Dino_Normal");
        var matXRay = Build.Material("Dino_Transparent");

        // ---- the 20 levels, one loop: each level object holds its LevelInfo, dinos and waves ----
        lm.mg_Levels = new GameObject[StaticVariables.mi_TotalLevels];
        lm.mi_LevelTimes = new int[StaticVariables.mi_TotalLevels];
        lm.ms_LvlObjmsgs = new string[StaticVariables.mi_TotalLevels];
        var levels = Build.Obj("Levels", root);
        var starts = Build.Obj("LevelPos", root);
        var objectives = Build.Obj("Objectives", gm.gameObject);
        for (int i = 0; i < StaticVariables.mi_TotalLevels; i++)
        {
            int lv = i + 1;
            char k = Kinds[i];
            bool sniper = StaticVariables._iSniperLevels.Contains(lv);
            var start = Build.Obj("LevelPos_" + lv, starts).transform;
            // List entries are added in level order, so index i belongs to level i + 1.
            gm.mt_LevelPos.Add(start);
            gm.mlist_LevelObjectives.Add(Build.Obj("Objective_" + lv, objectives, false));
            // Level 1 uses the plain forest fog and level 20 sits 95% of the way to white (19/20).
            gm.fogColors[i] = Color.Lerp(gm.clr_ForestFog, Color.white, i / 20f);
            if (lv == 2 || lv == 5 || lv == 7)
                gm.newSkyBoxMats[i] = Build.Material("Sky_Level_" + lv);
            // Level 1 allows 120 s and each later level adds 10 s, so level 20 allows 310 s.
            lm.mi_LevelTimes[i] = 120 + 10 * i;
            // Assault levels always have two waves, hence the extra sentence.
            lm.ms_LvlObjmsgs[i] = Goals["paxnrjwovf".IndexOf(k)] + (sniper ? "" : " Clear both waves.");

            var lvl = Build.Obj("Level_" + lv, levels, false);
            lm.mg_Levels[i] = lvl;
            var info = lvl.AddComponent<LevelInfo>();
            info.isJeepEnable = k == 'j';
            info.needPlayerControl = k != 'n';
            info.SniperInfo.mb_XRayMode = k == 'x';
            info.SniperInfo.mb_WeakpointDino = k == 'w';
            info.SniperInfo.mb_WaveBased = k == 'v';
            if (info.isJeepEnable)
            {
                Build.Obj<RCC_AICarController>("Jeep", lvl).gameObject.AddComponent<AiCar>();
                info.stopPoints = new[] { 0, 1 };
            }
            GameObject herd = null;
            if (k == 'o')
            {
                // The herd: a trigger on the Ignore Raycast layer, so shots pass through it.
                herd = Build.Obj("Herd", lvl);
                herd.layer = 2;
                // The herd stands 70 units in front of the level start.
                herd.transform.position = start.position + start.forward * 70f;
                var box = herd.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.center = Vector3.up * 0.5f;
                // With centre 0.5 and height 1, the trigger spans y 0..1 and covers 6 × 6 units.
                box.size = new Vector3(6f, 1f, 6f);
                herd.AddComponent<HealthChecker>().im_HealthBar = Build.Obj<Image>("HerdHealthBar", herd);
            }
            // Sniper levels get one wave of 3 dinos; assault levels get two waves of 2 dinos.
            int waves = sniper ? 1 : 2, perWave = sniper ? 3 : 2;
            info.AssaultInfo.m_Waves = new LevelInfo.Waves[waves];
            for (int w = 0; w < waves; w++)
            {
                var wave = Build.Obj("Wave_" + (w + 1), lvl, false);
                var pos = Build.Obj("PlayerPos", wave).transform;
                // On levels 1-5 the second wave's player position lies 100 units ahead; from level
                // 6 on, every wave starts at the level start.
                pos.position = start.position + start.forward * (lv < 6 ? 100f * w : 0f);
                var dinos = Build.Obj("Dinos", wave);
                info.AssaultInfo.m_Waves[w] = new LevelInfo.Waves
                {
                    mg_WaveObj = wave, mg_DinoObj = dinos, mt_PlayerPos = pos,
                    mlist_CreateObj = new List<CreateDino>(), mlist_Dinos = new List<DinoBehaviourHandler>()
                };
                if (!sniper)
                    for (int d = 0; d < perWave; d++)
                        Dino(dinos, w * perWave + d + 1, pos.position, k, herd, matNormal, matXRay);
            }
            // Sniper dinos go under SniperInfo and are placed from the level start; the single
            // wave keeps an empty Dinos object.
            if (sniper)
            {
                info.SniperInfo.mg_DinoObj = Build.Obj("Dinos", lvl);
                for (int d = 0; d < perWave; d++)
                    Dino(info.SniperInfo.mg_DinoObj, d + 1, start.position, k, herd, matNormal, matXRay);
            }
            // mi_CurrentLevel is read once here, at scene build time.
            if (lv == StaticVariables.mi_CurrentLevel)
                timer.TimeInSec = lm.mi_LevelTimes[i];
        }
        root.SetActive(true);
    }

    // A CreateDino slot whose first child is the dino (40-60 from the player, facing him) and whose second is its flight target.
    // Wave-based dinos stand idle beyond the 70 units at which the player's nearness alerts them, so they come one by one.
    static void Dino(GameObject dinos, int n, Vector3 from, char kind, GameObject herd, Material normal, Material xray)
    {
        var slot = Build.Obj<CreateDino>("CreateDino_" + n, dinos).gameObject;
        // Only dino 1 of an 'f' level flies.
        bool fly = kind == 'f' && n == 1, waves = kind == 'v';
        // The angle cycles by n: n = 1 gives +25°, n = 2 gives −25°, n = 3 gives 0°, and n = 4
        // repeats the cycle.
        Vector3 dir = Quaternion.Euler(0f, ((n + 1) % 3 - 1) * 25f, 0f) * Vector3.forward;
        // Distance is 40, 50 or 60 by n. Wave-based dinos add 35 (75..95) and the flyer is raised
        // 6 units.
        Vector3 pos = from + dir * (40f + 10f * ((n - 1) % 3) + (waves ? 35f : 0f)) + (fly ? Vector3.up * 6f : Vector3.zero);
        var go = Build.Obj("Dino_" + n, slot);
        go.transform.position = pos;
        go.transform.rotation = Quaternion.LookRotation(-dir);
        var target = Build.Obj("RunAwayTarget", slot).transform;
        // A run-away target lies 15 units further out on 'r' levels and 250 units out elsewhere.
        target.position = pos + dir * (kind == 'r' ? 15f : 250f);

        var h = go.AddComponent<DinoBehaviourHandler>();
        go.AddComponent<Animator>();
        var agent = go.AddComponent<NavMeshAgent>();
        if (fly)
        {
            // The flyer moves on its hoMove path; its agent, set in the inspector, stays off until StartDino.
            go.AddComponent<hoMove>();
            agent.enabled = false;
            h.m_Agent = agent;
        }
        go.AddComponent<MapMarker>();
        // Every hit part is a child collider on layer 10 whose tag names the organ it stands for.
        T Part<T>(string name, string tag, Vector3 at, bool active = true) where T : Collider
        {
            var p = Build.Obj(name, go, active);
            p.tag = tag;
            p.layer = 10;
            p.transform.localPosition = at;
            return p.AddComponent<T>();
        }
        var mesh = Part<BoxCollider>("Mesh", "Body", Vector3.zero);
        mesh.center = Vector3.up * 1.5f;
        // The box spans y 0..3, which is where the head's "top of body" in the comment below comes
        // from, and it is 4 long on the dino's forward axis.
        mesh.size = new Vector3(2f, 3f, 4f);
        mesh.gameObject.AddComponent<SkinnedMeshRenderer>().material = normal;
        // The head sits above the body's top (y 3), a little to the front, so a ray from the player meets it first.
        Part<SphereCollider>("Head", "Head", new Vector3(0f, 3.6f, 1.6f)).radius = 0.6f;
        // Brain shares the Head's position but starts inactive, so while it is off only the Head
        // collider can be hit there.
        h.mg_Brain = Part<SphereCollider>("Brain", "Brain", new Vector3(0f, 3.6f, 1.6f), false).gameObject;
        h.mg_Heart = Part<SphereCollider>("Heart", "Heart", new Vector3(0f, 1.6f, 1f), false).gameObject;
        h.mg_Lungs = Part<SphereCollider>("Lungs", "Lung", new Vector3(0f, 2f, -0.3f), false).gameObject;
        // Exactly one organ flag is set, cycling by n: 1 brain, 2 heart, 3 lungs, 4 brain again.
        h.mb_Brain = n % 3 == 1;
        h.mb_Heart = n % 3 == 2;
        h.mb_Lungs = n % 3 == 0;
        if (kind == 'w')
        {
            // Weak points reuse the Heart and Lung tags and sit on opposite flanks, both starting
            // inactive.
            h.mg_Wkpts.Add(Part<SphereCollider>("Wkpt_1", "Heart", new Vector3(1.1f, 2f, 0.5f), false).gameObject);
            h.mg_Wkpts.Add(Part<SphereCollider>("Wkpt_2", "Lung", new Vector3(-1.1f, 2f, -0.5f), false).gameObject);
        }

        h.Is_FlyingDino = fly;
        // Odd-numbered dinos walk and even ones idle; wave-based dinos always start idle.
        h.m_DinoState = n % 2 == 1 && !waves ? DinoBehaviourHandler.e_DinoState.Walk : DinoBehaviourHandler.e_DinoState.Idle;
        // Every kind other than 'a' and 'o' (plain, x-ray, jeep, wave and so on) runs away.
        h.m_DinoBihaviour = kind == 'a' ? DinoBehaviourHandler.e_DinoBihaviour.AttacktoPlayer
            : kind == 'o' ? DinoBehaviourHandler.e_DinoBihaviour.AttackOthers : DinoBehaviourHandler.e_DinoBihaviour.RunAway;
        h.mt_TargetPos = target;
        h.AttackOthersObj = herd;
        h.mf_HealthVal = 100f;
        h.mf_WalkSpeed = 2f;
        h.mf_RunSpeed = 6f;
        // A herd attacker stops within 3 units of the herd's centre, inside its trigger.
        h.mf_DistoAttack = kind == 'o' ? 3f : 12f;
        h.obj_HitBloodProjector = s_Projector;
        h.BloodPart = s_Blood;
        h.mat_Normal = normal;
        h.mat_Transparancy = xray;
    }
}
