/*
 * Runs a hero whose basic attack is a five-step combo, on top of PlayerControl. The flow is the
 * same as the four-step hero: the movement name is set before base.Start, and damage, range and
 * cooldown values come from the shared hero and skill data. This hero reads range entries 0 to 3
 * and cooldown rows 1 to 3. ComboAttack maps countAttack to attack1 through attack5, and
 * AnimComplete wraps the counter after the fifth step.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class Lava : PlayerControl
{
    /// <summary>
    /// Five combo steps; the reset in AnimComplete waits until countAttack reaches 5, which is one
    /// step later than the four-step hero.
    /// </summary>
    int maxAttack = 5;

    public Lava()
    {
    }

    // Start is called before the first frame update
    public override void Start()
    {
        // Set before base.Start runs, so the base setup starts with this hero's movement animation
        // name already in place.
        move = "yidong01";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();
        // Index 1 maps to lstInfo[0], so an Index of 0 would read position -1.
        int levelSkill1 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        int levelSkill2 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        int levelSkill3 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;
        // The basic attack always uses damage entry 0 at level 1; the skills use entries 1 to 3 at
        // their stored levels.
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, levelSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, levelSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, levelSkill3);

        // Range entries 0 to 3 are read here: 0 for the basic attack and 1 to 3 for the three
        // skills.
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(0);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(1);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(2);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(3);

        for (int i = 0; i < 3; i++)
        {
            // Cooldown rows are offset by one, so i = 0 reads Skill[1] and i = 2 reads Skill[3].
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 1].CD;
        }
    }
    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }

    public override void PlayerMove(Vector2 dir)
    {
        base.PlayerMove(dir);
    }

    public override void AnimComplete(TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1
            || entry.Animation.Name == attack2
            || entry.Animation.Name == attack3
            || entry.Animation.Name == attack4
            || entry.Animation.Name == attack5)
        {
            // The counter is reset only after the fifth step completes; when attack1 through
            // attack4 finish, countAttack keeps its value.
            if (countAttack >= maxAttack)
            {
                countAttack = 0;
                // A hero that is not player-controlled leaves attack mode and restarts its full
                // combo cooldown; a player-controlled one keeps attacking with the counter back at
                // 0.
                if (!isPlayer)
                {
                    isAttack = false;
                    isAttacking = false;
                    coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
                }
            }
        }
    }

    public override void OnEvent(TrackEntry entry, Spine.Event e)
    {
        base.OnEvent(entry, e);
    }

    public override void PlayerAttack()
    {
        base.PlayerAttack();
    }

    public override void ComboAttack()
    {
        if (isAttack && CountDownTimeDelayAttack())
        {
            // countAttack 0 to 4 selects attack1 to attack5; any value outside that range plays no
            // animation, but the delay below is still set.
            switch (countAttack)
            {
                case 0:
                    SetAnim(attack1, false);
                    break;
                case 1:
                    SetAnim(attack2, false);
                    break;
                case 2:
                    SetAnim(attack3, false);
                    break;
                case 3:
                    SetAnim(attack4, false);
                    break;
                case 4:
                    SetAnim(attack5, false);
                    break;
                default:
                    break;
            }
            coolDownTimeIsPlayerAttack = 1;
        }
    }

    public override void PlayerSkill1()
    {
        base.PlayerSkill1();
    }

    public override void PlayerSkill2()
    {
        base.PlayerSkill2();
    }

    public override void PlayerSkill3()
    {
        base.PlayerSkill3();
    }
}
