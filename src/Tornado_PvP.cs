/*
 * Implements a PvP hero on PvPPlayerControl with a four-hit combo. ComboAttack chooses attack1 to
 * attack4 from countAttack. After the base handling, AnimComplete ends the combo once countAttack
 * reaches maxAttack by resetting the counter and both attack flags and starting the combo
 * cooldown. Start sets this hero's move animation name before the base setup, and the remaining
 * overrides just call the base class.
 */
using UnityEngine;

public class Tornado_PvP : PvPPlayerControl
{
    private int maxAttack = 4;

    public override void Start()
    {
        // Assigned before base.Start, so any use of move during base setup sees this name.
        move = "yidong02";
        base.Start();
    }

    public override void Update()
    {
        base.Update();
    }

    public override void AnimComplete(Spine.TrackEntry entry)
    {
        base.AnimComplete(entry);

        if (entry.Animation.Name == attack1
            || entry.Animation.Name == attack2
            || entry.Animation.Name == attack3
            || entry.Animation.Name == attack4)
        {
            {
                // countAttack is not advanced in this class; after the base handling, reaching 4
                // closes the combo and restarts the cooldown.
                if (countAttack >= maxAttack)
                {
                    countAttack = 0;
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
        if (isAttack && CountDownTimeDelayAttack())
        {
            // A countAttack of 4 or more matches no case, so no animation starts, but the delay
            // below is still set.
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
            // Each hit that starts resets this delay to one second.
            coolDownTimeIsPlayerAttack = 1.0f;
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
