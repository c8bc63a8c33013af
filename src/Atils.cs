/*
 * Sets up a player hero with a five-step combo on top of PlayerControl. GetDamageData reads the
 * hero's three skill levels and fills damage, attack ranges and cooldowns from the shared tables.
 * ComboAttack plays the step given by countAttack, and AnimComplete restarts the combo once
 * countAttack reaches maxAttack. Update, PlayerMove, OnEvent, PlayerAttack and the three skill
 * overrides only call their base versions.
 */
using UnityEngine;
using DG.Tweening;
using Spine;
using TMPro;

public class Atils : PlayerControl
{
    private int maxAttack = 5;

    public override void Start()
    {
        // Assigned before base.Start(), so anything the base start-up does with move already sees
        // this value.
        move = "yidong";
        base.Start();
    }

    public override void GetDamageData()
    {
        base.GetDamageData();
        // Index is treated as 1-based here: Index 1 reads lstInfo[0].
        int lvSkill1 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill1;
        int lvSkill2 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill2;
        int lvSkill3 = DataControl.Instance._heroInfo.lstInfo[Index - 1].levelSkill3;
        DamageBasic = HeroRecipe.Instance.getSkillDamage(0, damagePlayer, 1);
        DamageSkill[0] = HeroRecipe.Instance.getSkillDamage(1, damagePlayer, lvSkill1);
        DamageSkill[1] = HeroRecipe.Instance.getSkillDamage(2, damagePlayer, lvSkill2);
        DamageSkill[2] = HeroRecipe.Instance.getSkillDamage(3, damagePlayer, lvSkill3);
        minDistanceAttack = HeroRecipe.Instance.getSkillDistance(16);
        minDistanceSkill[0] = HeroRecipe.Instance.getSkillDistance(17);
        minDistanceSkill[1] = HeroRecipe.Instance.getSkillDistance(18);
        minDistanceSkill[2] = HeroRecipe.Instance.getSkillDistance(19);
        // Cooldowns come from skill table entries 17, 18 and 19, one for each of skill slots 0 to
        // 2.
        for (int i = 0; i < 3; i++)
        {
            maxCoolDownTimeComSkill[i] = DataControl.Instance._dataSkill.Skill[i + 17].CD;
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
    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);
        if (entry.Animation.Name == attack1 || entry.Animation.Name == attack2 || entry.Animation.Name == attack3 || entry.Animation.Name == attack4 || entry.Animation.Name == attack5)
        {
            // Every instance resets the counter here, but only when isPlayer is false does the
            // combo also end, with both attack flags cleared and the combo cooldown restarted at
            // its maximum.
            if (countAttack >= maxAttack)
            {
                countAttack = 0;
                if (!isPlayer)
                {
                    isAttack = false;
                    isAttacking = false;
                    coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
                }

            }
        }
    }
    public override void OnEvent(Spine.TrackEntry entry, Spine.Event e)
    {
        base.OnEvent(entry, e);
    }

    public override void PlayerAttack()
    {
        base.PlayerAttack();
    }
    public override void ComboAttack()
    {
        // Because of &&, CountDownTimeDelayAttack() is evaluated only while isAttack is true.
        // Steps 0 to 4 map to attack1 to attack5. Any other countAttack plays nothing but still
        // sets the 1 s attack cooldown.
        if (isAttack&&CountDownTimeDelayAttack())
        {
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


            }
            coolDownTimeIsPlayerAttack = 1f;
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
