/*
 * Adds a five-hit basic attack combo to one PvP hero built on PvPPlayerControl. ComboAttack plays
 * the attack animation selected by countAttack, and AnimComplete closes the combo when a finished
 * attack finds the counter at maxAttack or higher.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class Lava_PvP : PvPPlayerControl
{
    private int maxAttack = 5;

    public override void Start()
    {
        // Assigned before base.Start() so base start-up sees this move animation name.
        move = "yidong01";
        base.Start();
    }

    public override void Update()
    {
        base.Update();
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
            // With maxAttack 5 the combo closes only at countAttack 5 or more; this class reads
            // and resets the counter but never raises it.
            if (countAttack >= maxAttack)
            {
                countAttack = 0;

                isAttack = false;
                isAttacking = false;
                coolDownTimeIsComAttack = maxCoolDownTimeIsComAttack;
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
            // Counter 0 to 4 selects attack1 to attack5, e.g. 4 plays attack5; other values play
            // nothing yet still set the cooldown below.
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
