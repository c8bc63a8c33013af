// The player in a fight, as the tests play it: walks with the joystick (UIGamePlayController.OnMove/End), taps
// the attack button (an EasyTouch touch on it, then ButtonAttack.ButtonUp) and the skills when their buttons are ready.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public static class Fighter
{
    // Gear on the first hero's first slot with one random property (name "1" heals, "4" reflects) of that value.
    public static void Gear(string property, int value)
    {
        HeroSlots gear = DataControl.Instance.GetHeroSlotObject();
        gear.lstItemSlots[0].lstSlot[0].randomName1 = property;
        gear.lstItemSlots[0].lstSlot[0].randomProperty1 = value;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetString("ItemSlots", JsonUtility.ToJson(gear));
    }

    // One beat of the player: walks toward the nearest enemy (none left: the nearest drop in reach, else to the right), and
    // beside an enemy taps a skill whose button is ready, or the attack button.
    public static void Beat(UIGamePlayController hud)
    {
        PlayerControl player = hud._Player;
        Transform hero = player.transform;
        var drops = EngineLoop.LiveObjects().Where(g => (g.GetComponent<GoldControl>() || g.GetComponent<DiamondControl>() || g.GetComponent<DropItemControl>())
            && g.transform.position.x > player.minclampX - 0.5f && g.transform.position.x < player.maxClampX + 0.5f);
        GameObject target = (hud.lstEnemy.Count > 0 ? hud.lstEnemy : drops).OrderBy(g => Mathf.Abs(g.transform.position.x - hero.position.x)).FirstOrDefault();
        float gap = target == null ? 1 : target.transform.position.x - hero.position.x;
        if (target == null || Mathf.Abs(gap) > (hud.lstEnemy.Count > 0 ? 2f : 0.2f))
        {
            Frames(hud, 9, Mathf.Sign(gap));
            Play.Do("call UIGamePlayController.End");
            return;
        }
        if (hud.lstEnemy.Count > 0)
        {
            int skill = Array.FindIndex(hud.btnSkillObject, b => b.GetComponent<Button>().enabled);
            if (skill >= 0) Play.Do("call UIGamePlayController.ButtonSkill" + (skill + 1));
            else Attack();
        }
        Frames(hud, 9);
    }

    // Up to n frames, the joystick held toward `dir` if given; they stop once a result panel shows.
    public static void Frames(UIGamePlayController hud, int n, float dir = 0)
    {
        for (int i = 0; i < n && !hud.panelWin.activeSelf && !hud.panelGameOver.activeSelf; i++)
        {
            if (dir != 0) hud.OnMove(new Vector2(dir, 0));
            EngineLoop.Frame();
        }
    }

    public static void Attack()
    {
        Play.Do("touch ButtonAttack");
        Play.Do("call ButtonAttack.ButtonUp");
    }

    public static UIGamePlayController Fight(Func<UIGamePlayController, bool> until)
    {
        var hud = Play.Live<UIGamePlayController>();
        for (int i = 0; i < 500 && !until(hud); i++) Beat(hud);
        Assert.True(until(hud));
        return hud;
    }
}
