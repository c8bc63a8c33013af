/*
 * Sets up a PlayerControl hero with a four-hit basic attack combo and its own damage, range and
 * cooldown values. GetDamageData runs the base version, then overwrites damage, minimum distances
 * and skill cooldowns from HeroRecipe and DataControl; ComboAttack and AnimComplete drive and end
 * the combo.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Tsunami : PlayerControl
{
    private int maxAttack = 4;

    public override void Start()
    {
        // Assigned before base.Start() so base start-up sees this move name.
        move = "yidong2";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();

        // Index is read as 1-based: Index 1 reads lstInfo[0], and Index 0 would be out of range.
        int levelSkill1 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        int levelSkill2 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        int levelSkill3 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;
        // Basic attack damage uses skill 0 at a fixed level 1; the three skills use the levels
        // read above.
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, levelSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, levelSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, levelSkill3);
        // This hero reads distance entries 4 to 7: 4 for the basic attack and 5 to 7 for the three
        // skills.
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(4);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(5);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(6);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(7);
        for (int i = 0; i < 3; i++)
        {
            // i from 0 to 2 reads Skill[5], Skill[6] and Skill[7].
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 5].CD;
        }
    }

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
            if (countAttack >= maxAttack)
            {
                countAttack = 0;

                // For the player-controlled hero only the counter resets; otherwise the flags
                // clear and the combo cooldown restarts.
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

    #region Attack funciton
    public override void PlayerAttack()
    {
        base.PlayerAttack();
    }

    public override void ComboAttack()
    {
        if (isAttack && CountDownTimeDelayAttack())
        {
            // Counter 0 to 3 picks attack1 to attack4; other values play nothing yet still set the
            // cooldown.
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
            }
            coolDownTimeIsPlayerAttack = 1f;
        }
    }
    #endregion

    #region Skill function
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



    #endregion
}
