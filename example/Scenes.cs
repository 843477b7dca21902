// The host's part, played here because there is no Unity editor: it builds the two scenes that the
// scripts load, "home" (index 0) and "game" (index 1), with blank placeholder art.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cell is the side of one map cell in world units, and Host sizes its contact boxes from it: at
/// scale 1 a box's half-size is 0.72/2 - 0.05 = 0.31, so boxes on neighbouring cells, 0.72 apart,
/// never touch.
/// </summary>
public static class Scenes
{
    public const float Cell = 0.72f;
    /// <summary>
    /// The player's start cell; CellCenter puts cell (x, y) one cell further out on each axis, so
    /// (1, 1) stands at (1.44, 1.44).
    /// </summary>
    public const int PlayerX = 1, PlayerY = 1;

    public static void Register()
    {
        // The indices must match the loads: Program reaches "game" by loading index 1 with
        // Application.LoadLevelAsync.
        Engine.RegisterScene(0, "home", BuildHome);
        Engine.RegisterScene(1, "game", BuildGame);
    }

    /// <summary>Where a script on the cell (x, y) of the map stands.</summary>
    public static Vector2 CellCenter(int x, int y) { return new Vector2(Cell * (x + 1), Cell * (y + 1)); }

    private static void BuildHome()
    {
        GameObject face = new GameObject("FaceManager");
        FaceManager faceManager = face.AddComponent<FaceManager>();
        faceManager.isAutoLogin = true;
        faceManager.mUsername = Label("Username", face);
        faceManager._FrameUser = Child(new GameObject("FrameUser"), face);
        faceManager._listFriend = Child(new GameObject("ListFriend"), face);
        // The friend row template carries its ItemFriend and, on the same object, the Text that
        // AddUser writes the friend's name into.
        GameObject row = Engine.Prefab("ItemFriend");
        row.AddComponent<ItemFriend>()._name = row.AddComponent<Text>();
        faceManager._prefrabItem = row;

        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        // SoundManager plays ids up to 6, so the array needs seven clips; the AudioSource that its
        // Awake looks up sits on the same object.
        soundManager.sounds = new AudioClip[7];
        for (int i = 0; i < 7; i++) soundManager.sounds[i] = new AudioClip { name = "sound" + i };
        GameObject music = new GameObject("MusicManager");
        // MusicManager's Awake plays or stops the source on its own object by the stored switch,
        // so the source carries the background clip.
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "background" };
        music.AddComponent<MusicManager>();
        new GameObject("AdmodManager").AddComponent<AdmodManager>();
        new GameObject("ADCAdManager").AddComponent<ADCAdManager>();
        new GameObject("GoogleAnalytics") { tag = "GA_V3" }.AddComponent<GoogleAnalyticsV3>();
        Label("Coint", null).tag = "Coint";
    }

    private static void BuildGame()
    {
        GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
        // The result panels start inactive through Panel; Program ends its loop once _Winner or
        // _Failure becomes active.
        game._Winner = Panel("Winner");
        game._Failure = Panel("Failure");
        game._Pause = Panel("Pause");
        game._Waiting = Panel("Waiting");
        game._Shop = Panel("Shop");
        game._Exitgame = Panel("ExitGame");
        game._Exitgame.AddComponent<myDialog>()._messenger = Label("Messenger", game._Exitgame);
        game._txt_Lifes = Label("Lifes", null);
        game._txt_Golf = Label("Gold", null);
        game._txt_Bomb = Label("Bombs", null);
        game._txt_TDefuse = Label("Defuse", null);
        game._txt_timer = Label("Timer", null);
        game._btn_defuse = new GameObject("BtnDefuse");

        // ObjectPool's Awake reads objectPrefabs and amountToBuffer, so both must be filled, as at
        // the end of this block, before it runs.
        ObjectPool pool = new GameObject("Pool").AddComponent<ObjectPool>();
        List<GameObject> prefabs = new List<GameObject>();
        List<int> amounts = new List<int>();
        // Deactivates each prefab, so its copies start inactive and wake only when handed out, and
        // keeps each prefab and its amount at the same index, the pairing amountToBuffer relies
        // on.
        void Pooled(GameObject prefab, int amount)
        {
            prefab.SetActive(false);
            prefabs.Add(prefab);
            amounts.Add(amount);
        }
        // The names are the pool's keys. PlayerController asks for "Bomb" with onlyPooled, and
        // each copy taken back is replaced by one fresh copy, so at most 10 player bombs are out
        // at once.
        Pooled(Bomb<BombController>("Bomb"), 10);
        Pooled(Raised(Bomb<BombEnemyController>("BombEnemy")), 20);
        Pooled(Raised(Bomb<BombBossController>("SuperBombBoss")), 10);
        // Each arm's type is its index, 0 to 4, cast to the arm script's enum. Enemy and boss
        // blasts share the tag bomb_enemy, and Host treats both blast tags alike.
        Pooled(Blast<ExplosionControl, DirectBox>("BombCollider", "bomb_collider", (box, i) => box.type = (DirectBox.BoxType)i), 10);
        Pooled(Raised(Blast<ExplosionEnemyControl, DirectBoxEnemy>("BombEnemyCollider", "bomb_enemy", (box, i) => box.type = (DirectBoxEnemy.BoxTypeEnemy)i)), 20);
        Pooled(Raised(Blast<ExplosionBossControl, DirectBoxBoss>("BombBossCollider", "bomb_enemy", (box, i) => box.type = (DirectBoxBoss.BoxTypeEnemy)i)), 10);
        // Effects get no collider, so Host never reports contacts for them.
        foreach (string effect in new[] { "BombEffect_Fire", "BombEffect_lighning", "BombEffect_water", "ExploObj" }) Pooled(Effect<ExplosionControl>(effect), 30);
        Pooled(Effect<ExplosionEnemyControl>("BombEffect_enemy"), 60);
        foreach (string item in new[] { "item_bomb", "item_coin", "item_gift", "item_kit", "item_life", "item_protect", "item_time", "item_ice" })
        {
            Pooled(Engine.Prefab(item), 12);
            prefabs[prefabs.Count - 1].tag = "item";
        }
        pool.objectPrefabs = prefabs.ToArray();
        pool.amountToBuffer = amounts.ToArray();

        LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
        level._GridBox = new GameObject("GridBox");
        level._GridBox.transform.position = new Vector2(Cell, 0);
        level._bgSprite = new GameObject("Background").AddComponent<SpriteRenderer>();
        level.bg_Sprite = new[] { new Sprite { name = "city" }, new Sprite { name = "desert" }, new Sprite { name = "snow" } };
        // One tile prefab, with its ExplosionObject, serves all four level entries, while each
        // entry gets its own background tile and stone.
        GameObject tile = Solid("Tile", "tile");
        tile.AddComponent<ExplosionObject>();
        for (int i = 0; i < 4; i++)
            level._LevelItem.Add(new LevelManager.ItemLevel { _Bg_Tile = Engine.Prefab("BgTile"), _Stone = Solid("Stone", "stone"), _Tile = tile });
        level._EnemyPrefrab = new GameObject[5];
        // Walker tags each enemy and boss "enemy" and gives it an Animator, whose Dead and
        // Thinking flags Host turns into animation events.
        for (int i = 0; i < 5; i++) level._EnemyPrefrab[i] = Walker<EnemyAStar>("Enemy" + i);
        level._BossPrefrab = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            level._BossPrefrab[i] = Walker<BossAStar>("Boss" + i);
            level._BossPrefrab[i].GetComponent<BossAStar>().isSetupBoomb = true;
        }

        FindManager find = new GameObject("FindManager").AddComponent<FindManager>();
        GameObject grid = new GameObject("Grid");
        // The cell template is tagged bomb_position, the tag Host lets enemies meet. Its transform
        // sits at (0.72, 0.36), and its offset raises the box centre to (0.72, 0.72), which is
        // CellCenter(0, 0).
        find.gridBox = Child(new GameObject("Cell") { tag = "bomb_position" }, grid);
        find.gridBox.transform.position = new Vector2(Cell, Cell / 2);
        find.gridBox.AddComponent<Collider2D>().offset = new Vector2(0, Cell / 2);
        // Both templates stay inactive, so Host's Active lists skip them.
        find.gridBox.SetActive(false);
        find.boxUK = Child(new GameObject("Wall"), grid);
        find.boxUK.SetActive(false);
        find.gridWidth = 16;
        find.gridHeight = 10;
        find.gridSize = Cell;

        GameObject player = new GameObject("Player") { tag = "Player" };
        // The player's box has no offset, so its centre is the cell centre itself; its bombs are
        // planted at this same position.
        player.transform.position = CellCenter(PlayerX, PlayerY);
        player.AddComponent<PlayerController>();
        player.AddComponent<Collider2D>();
    }

    private static GameObject Child(GameObject child, GameObject parent)
    {
        child.transform.parent = parent.transform;
        return child;
    }

    private static Text Label(string name, GameObject parent)
    {
        GameObject label = new GameObject(name);
        if (parent != null) Child(label, parent);
        return label.AddComponent<Text>();
    }

    private static GameObject Panel(string name)
    {
        GameObject panel = new GameObject(name);
        panel.SetActive(false);
        return panel;
    }

    private static GameObject Solid(string name, string tag)
    {
        GameObject solid = Engine.Prefab(name);
        solid.tag = tag;
        // Host treats this collider as a box of one cell stretched by the object's scale, and the
        // tag decides which pairs it reports.
        solid.AddComponent<Collider2D>();
        return solid;
    }

    private static GameObject Bomb<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject bomb = Solid(name, "bomb");
        bomb.AddComponent<T>();
        bomb.AddComponent<CircleCollider2D>().isTrigger = true;
        return bomb;
    }

    /// <summary>A blast: its effect script on the root, and five arms (centre, left, right, up,
    /// down), each with a collider.</summary>
    private static GameObject Blast<TEffect, TArm>(string name, string tag, System.Action<TArm, int> setType)
        where TEffect : MonoBehaviour, new() where TArm : MonoBehaviour, new()
    {
        // The root and each of the five arms carry their own collider with the same tag, so Host
        // tests every arm on its own.
        GameObject blast = Solid(name, tag);
        blast.AddComponent<AudioSource>();
        blast.AddComponent<TEffect>();
        for (int i = 0; i < 5; i++)
        {
            GameObject arm = Child(Solid(name + "Arm" + i, tag), blast);
            setType(arm.AddComponent<TArm>(), i);
        }
        return blast;
    }

    /// <summary>Enemies and bosses plant at a path cell's transform, half a cell below the cell's
    /// box: the boxes of their bombs and blasts are raised as the cell's is.</summary>
    private static GameObject Raised(GameObject prefab)
    {
        // An offset of (0, 0.36) moves each box up by half a cell. This expects a Collider2D on
        // the root and on every child, as Bomb and Blast provide.
        prefab.GetComponent<Collider2D>().offset = new Vector2(0, Cell / 2);
        for (int i = 0; i < prefab.transform.childCount; i++) prefab.transform.GetChild(i).GetComponent<Collider2D>().offset = new Vector2(0, Cell / 2);
        return prefab;
    }

    private static GameObject Effect<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject effect = Engine.Prefab(name);
        effect.AddComponent<T>();
        return effect;
    }

    private static GameObject Walker<T>(string name) where T : MonoBehaviour, new()
    {
        GameObject walker = Solid(name, "enemy");
        walker.AddComponent<Animator>();
        walker.AddComponent<T>();
        return walker;
    }
}
