// The fight's prefabs, built once as assets: the five heroes and five PvP opponents, the enemies (Resources
// "Enemy/Enemy_1".."Enemy/Enemy_34"), their bullets, the gold, diamond and item pickups with their flying texts,
// the hit boxes, effects and maps. Spine skeleton data is placeholder art: the animations each class plays, each
// with a fixed length, and on attacks and skills the events its OnEvent handlers act on.
using System;
using System.Collections.Generic;
using System.Linq;
using Spine;
using Spine.Unity;
using Tiled2Unity;
using UnityEngine;
using UnityEngine.UI;
using Event = Spine.Event;

public static partial class Scenes
{
    static readonly Dictionary<string, GameObject> fightAssets = new Dictionary<string, GameObject>();

    // Enemy kinds: class, attack animations (gongji1..4) that fire a bullet, the ranges of numberAttack 1..3, how many
    // of them RandomDistanceAttack picks from, bullet tags (as BulletControl compares them).
    static readonly (Type type, string shots, float d1, float d2, float d3, int choices, string bullets)[] enemyKinds =
    {
        (typeof(Crab), "2", 1.5f, 4.5f, 2f, 2, "ChuanZhang2"),
        (typeof(Clown), "2", 1.5f, 4.5f, 2f, 3, "XiaoChou2"),
        (typeof(Archer), "12", 4.5f, 5f, 4f, 2, "GongShou1 GongShou2"),
        (typeof(Cannon), "1", 4.5f, 5.5f, 4f, 2, "PaoChe1 PaoChe2"),
        (typeof(Devil), "", 1.5f, 2f, 2.5f, 3, ""),
        (typeof(Long), "", 1.5f, 2f, 2.5f, 3, ""),
        (typeof(Samurai), "", 1.5f, 2f, 2.5f, 3, ""),
        (typeof(Succubus), "2", 1.5f, 4.5f, 2.5f, 3, "Succubus"),
        (typeof(TangLang), "", 1.5f, 2f, 2.5f, 3, ""),
        (typeof(XiNiu), "", 1.5f, 2f, 2.5f, 3, ""),
    };

    static partial void RegisterFightPrefabs()
    {
        for (int id = 1; id <= 34; id++)
        {
            int enemyId = id;
            EngineLoop.RegisterPrefab("Enemy/Enemy_" + id, () => Enemy(enemyId));
        }
    }

    static GameObject FightAsset(string key, Func<GameObject> build)
    {
        if (!fightAssets.TryGetValue(key, out GameObject go)) fightAssets[key] = go = EngineLoop.BuildAsset(build);
        return go;
    }

    static GameObject[] Heroes
    {
        get
        {
            return new[] { typeof(Lava), typeof(Tsunami), typeof(Tornado), typeof(Cliff), typeof(Atils) }
                .Select((t, i) => FightAsset(t.Name, () => Fighter(t, i + 1, false))).ToArray();
        }
    }

    static GameObject[] PvPHeroes
    {
        get
        {
            return new[] { typeof(Lava_PvP), typeof(Tsunami_PvP), typeof(Tornado_PvP), typeof(Cliff_PvP), typeof(Atlas_PvP) }
                .Select((t, i) => FightAsset(t.Name, () => Fighter(t, i + 1, true))).ToArray();
        }
    }

    static GameObject[] Maps
    {
        get { return Enumerable.Range(1, 3).Select(n => FightAsset("Map" + n, () => Map(n))).ToArray(); }
    }

    static GameObject[] Enemies(params int[] ids)
    {
        return ids.Select(id => Resources.Load<GameObject>("Enemy/Enemy_" + id)).ToArray();
    }

    // A floating TextMesh (damage, miss, healing, picked-up gold, diamond or item), and a plain visual effect.
    static GameObject FlyText
    {
        get { return FightAsset("FlyText", () => new GameObject("FlyText", typeof(TextMesh), typeof(MeshRenderer))); }
    }

    static GameObject Effect(string name)
    {
        return FightAsset(name, () => new GameObject(name));
    }

    static Event Ev(float time, string name, int number = 0, string text = null)
    {
        return new Event(time, new Spine.EventData(name)) { Int = number, String = text };
    }

    static SkeletonAnimation Skeleton(GameObject go, SkeletonDataAsset data, string starting)
    {
        var anim = go.AddComponent<SkeletonAnimation>();
        anim.skeletonDataAsset = data;
        anim.loop = true;
        anim.AnimationName = starting;
        return anim;
    }

    static void Poses(SkeletonDataAsset data, string die)
    {
        data.AddAnimation("daiji", 1f);
        data.AddAnimation(die, 1f);
        data.AddAnimation("jifei", 0.6f);
        data.AddAnimation("fukong", 0.8f);
        data.AddAnimation("jitui", 0.4f);
        data.AddAnimation("qishen", 0.5f);
    }

    // A body or hit box: 2 high, centred a unit above the feet; hit boxes are triggers, off until an attack.
    static T Box<T>(GameObject go, float width, bool trigger, bool enabled = true) where T : Collider2D
    {
        return Shape(go.AddComponent<T>(), width, trigger, enabled);
    }

    static T Shape<T>(T box, float width, bool trigger, bool enabled) where T : Collider2D
    {
        box.offset = new Vector2(0, 1);
        if (box is BoxCollider2D b) b.size = new Vector2(width, 2);
        if (box is CircleCollider2D c) c.radius = width / 2;
        box.isTrigger = trigger;
        box.enabled = enabled;
        return box;
    }

    // Hero or PvP opponent: combo of 5 (Lava, Atlas) or 4 hits, each hit damaging and knocking back; skills
    // launching; entrance lengths as the tutorial waits for them.
    static GameObject Fighter(Type type, int index, bool pvp)
    {
        var go = new GameObject(type.Name) { tag = pvp ? "Enemy" : "Untagged" };
        var data = new SkeletonDataAsset();
        Poses(data, "siwang_01");
        foreach (string move in new[] { "zhandoudaiji", "yidong", "yidong01", "yidong02", "yidong2" })
            data.AddAnimation(move, 1f);
        data.AddAnimation("chuchang", index == 3 ? 3.5333f : index == 5 ? 2.7f : 2f);
        int hits = index == 1 || index == 5 ? 5 : 4;
        for (int i = 1; i <= hits; i++)
            data.AddAnimation("pugong_0" + i, 0.4f, Ev(0.05f, "Move_X", 10), Ev(0.1f, "soundEvent", 0, "pugong_0" + i),
                Ev(0.15f, "DamageScale", 0, "1"), Ev(0.15f, "EnemyBeHitType", i == hits ? 3 : 0));
        for (int i = 1; i <= 3; i++)
            data.AddAnimation("jineng" + i, 1.2f, Ev(0.1f, "EventData", 7), Ev(0.2f, "Move_X", 30), Ev(0.3f, "soundEvent", 0, "jineng" + i),
                Ev(0.6f, "DamageScale", 0, "1"), Ev(0.6f, "EnemyBeHitType", i == 3 ? 2 : 3));
        Skeleton(go, data, "daiji");
        Box<BoxCollider2D>(go, 1f, false);
        GameObject red = Wiring.Child("redBox", go.transform), hit = Wiring.Child("beHitBox", go.transform);
        Box<BoxCollider2D>(red, 6f, true, false);
        Box<BoxCollider2D>(hit, 6f, true, false);
        var redBox = red.AddComponent<PlayerRedBox>();
        var hitBox = hit.AddComponent<PlayerHitTypeBox>();
        redBox.isEnemyPvP = hitBox.isEnemyPvP = pvp;
        Animator animHit = go.AddComponent<Animator>();
        Component fighter = go.AddComponent(type);
        redBox._Player = hitBox._Player = fighter as PlayerControl;
        Set(fighter, "Index", index);
        Set(fighter, "redBox", red);
        Set(fighter, "beHitBox", hit);
        Set(fighter, "flyHealth", FlyText);
        Set(fighter, "animHit", animHit);
        if (pvp) Set(fighter, "healthBarImage", Wiring.Add<Image>("healthBarImage", go.transform));
        else Set(fighter, "levelUpPrefab", Effect("LevelUp"));
        return go;
    }

    // Sets a public field the classes name alike; `many` goes to a field that is an array.
    static void Set(object target, string field, object one, object many = null)
    {
        var f = target.GetType().GetField(field);
        f?.SetValue(target, f.FieldType.IsArray ? many : one);
    }

    // Enemy ids 1-18 are monsters (four light kinds in turn), 19-24 elites and 25-34 bosses (the six heavy kinds),
    // scaled and paced as the enemy table says. Index follows the id: 4 and 6 have an EdgeCollider2D body.
    static GameObject Enemy(int id)
    {
        var kind = enemyKinds[id <= 18 ? (id - 1) % 4 : 4 + (id - 19) % 6];
        var go = new GameObject("Enemy_" + id) { tag = "Enemy" };
        go.transform.localScale = Vector3.one * (id >= 25 ? 1.5f : id >= 19 ? 1.2f : 1f);
        var data = new SkeletonDataAsset();
        Poses(data, "siwang");
        data.AddAnimation("yidong", 1f);
        for (int i = 1; i <= 4; i++)
        {
            bool shoots = kind.shots.Contains((char)('0' + i));
            float length = i == 3 && kind.type == typeof(Succubus) ? 2.5f : i == 3 && kind.type == typeof(Samurai) ? 1.4f : 1f;
            data.AddAnimation("gongji" + i, length, shoots ? new[] { Ev(0.5f, "EnemyBullet") }
                : new[] { Ev(0.1f, "Move_X", 20), Ev(0.4f, "EnemyBeHitType", i == 3 ? 5 : i == 2 ? 6 : 4) });
        }
        SkeletonAnimation anim = Skeleton(go, data, "daiji");
        if (id == 4 || id == 6) Box<EdgeCollider2D>(go, 0, false);
        else Box<BoxCollider2D>(go, 1f, false);
        var enemy = (EnemyControl)go.AddComponent(kind.type);
        enemy.ID = enemy.Index = id;
        enemy.anim = anim;
        enemy.CurrentIndex = kind.choices;
        enemy.distanceAttack1 = kind.d1;
        enemy.distanceAttack2 = kind.d2;
        enemy.distanceAttack3 = kind.d3;
        enemy.maxCoolDownTimeAttack = id >= 25 ? 2f : id >= 19 ? 1.2f : 1.5f;
        GameObject[] bullets = kind.bullets.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Bullet).ToArray();
        Set(enemy, "bullet", bullets.FirstOrDefault(), bullets);
        Set(enemy, "posX", 0.8f, new[] { 0.8f, 0.8f });
        Wiring.Fill(enemy, "", "bulletPoint=2");
        Unfill(enemy, "target");
        foreach (Transform point in go.transform.Cast<Transform>().Where(t => t.name.StartsWith("bulletPoint")))
            point.localPosition = new Vector3(0, 1, 0);
        if (kind.type.GetField("redBox")?.GetValue(enemy) is BoxCollider2D redBox)
            Shape(redBox, 4f, true, false).gameObject.AddComponent<EnemyRedBox>()._Enemy = enemy;
        if (kind.type.GetField("hitTypeBox")?.GetValue(enemy) is BoxCollider2D hitTypeBox)
            Shape(hitTypeBox, 4f, true, false).gameObject.AddComponent<EnemyHitTypeBox>();
        return go;
    }

    static GameObject Bullet(string tag)
    {
        return FightAsset(tag, () =>
        {
            var go = new GameObject(tag) { tag = tag };
            var data = new SkeletonDataAsset();
            data.AddAnimation("animation", 0.5f);
            foreach (string end in new[] { "siwang_zidan", "siwang_zidan1", "siwang_zidan2" })
                data.AddAnimation(end, 0.3f);
            var box = Box<BoxCollider2D>(go, 0.6f, true);
            box.offset = new Vector2(0.2f, 0);
            box.size = new Vector2(0.6f, 0.3f);
            go.AddComponent<BulletControl>().anim = Skeleton(go, data, "animation");
            return go;
        });
    }

    // Gold (a CircleCollider2D), diamond or item pickup: its trigger turns on once it has landed; it spawns flying text.
    static GameObject Pickup<T, TCollider>(string name) where T : MonoBehaviour where TCollider : Collider2D
    {
        return FightAsset(name, () =>
        {
            var go = new GameObject(name, typeof(Animator), typeof(SpriteRenderer));
            Box<TCollider>(go, 0.6f, true, false).offset = Vector2.zero;
            T pickup = go.AddComponent<T>();
            Set(pickup, "anim", go.GetComponent<Animator>());
            Set(pickup, "flyDrop" + name, FlyText);
            return go;
        });
    }

    // A Tiled2Unity map: one tile layer drawn with GPU instancing. Its rooms are on the camera (ProCamera2DRooms).
    static GameObject Map(int n)
    {
        var map = new GameObject("Map" + n);
        GameObject layer = Wiring.Add<TileLayer>("TileLayer", map.transform).gameObject;
        layer.AddComponent<MeshRenderer>();
        layer.AddComponent<GPUInstancing>();
        layer.AddComponent<SortingLayerExposed>();
        return map;
    }
}
