/*
 * Runs a hero whose basic attack is a four-step combo, on top of PlayerControl. Start sets the
 * movement animation name and then runs the base setup. GetDamageData fills the damage, range and
 * cooldown tables from the shared hero and skill data. ComboAttack picks the combo step's
 * animation from countAttack, and AnimComplete sets that counter back to zero once the last step
 * has finished.
 */
using System;
using UnityEngine;
using Spine;
using Spine.Unity;

public class Cliff : PlayerControl
{
    /// <summary>
    /// Number of combo steps; AnimComplete resets countAttack to zero once it reaches this value,
    /// so the combo starts again at attack1.
    /// </summary>
    int maxAttack = 4;

    public Cliff()
    {
    }

    // Start is called before the first frame update
    public override void Start()
    {
        // Assigned before base.Start runs, so the value is already in place for anything the base
        // setup does with move.
        move = "yidong2";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();
        // Index is one-based here: Index 1 reads lstInfo[0], so Index must be at least 1.
        int levelSkill1 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        int levelSkill2 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        int levelSkill3 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;
        // The basic attack uses damage entry 0 at a fixed level of 1, while each skill uses its
        // own entry at the level read above.
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, levelSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, levelSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, levelSkill3);

        // This hero uses range entries 12 to 15: the basic attack uses 12 and skills 1 to 3 use 13
        // to 15.
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(12);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(13);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(14);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(15);

        for (int i = 0; i < 3; i++)
        {
            // Cooldown rows are offset by 13, so i = 0 reads Skill[13] and i = 2 reads Skill[15],
            // matching the range entries above.
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 13].CD;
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
            || entry.Animation.Name == attack4)
        {
            // The combo wraps only when countAttack is at 4 or more; completions of earlier steps
            // leave the counter unchanged.
            if (countAttack >= maxAttack)
            {
                countAttack = 0;
                // A hero that is not player-controlled also stops attacking and waits the full
                // combo cooldown; a player-controlled one only has its counter reset.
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
            // Step 0 plays attack1 through step 3, which plays attack4; any other value plays
            // nothing but still sets the delay below.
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
