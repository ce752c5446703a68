/*
 * Drives a monster's Animator. ShowState takes the same arguments as MarchLineContainer's
 * AttackMonsterHandler and triggers idle for state 0. For any other state it picks one of six
 * attack directions from where the attacker starts relative to the target, and mirrors the
 * left-facing ones.
 */
using UnityEngine;
using WelveLia;

public class Monster : MonoBehaviour
{
    public MonsterVO monsterVO;
    public Animator animator;
    public enum Direction
    {
        topleft = 0,
        top = 1,
        topright = 2,
        bottomleft = 3,
        bottom = 4,
        bottomright = 5,
    }

    public virtual void ShowState(int startX, int startY, int x, int y, int state)
    {
        // The scale is reset first so a mirror from an earlier attack does not carry over.
        transform.localScale = new Vector3(1, 1, 1);
        if (state == 0)//idle
        {
            animator.SetTrigger("idle");
        }
        else//attack
        {
            // The checks run in order, and a later match overwrites an earlier one. Equal start
            // and target match none of them and keep bottomright. Example: start (5,3) and target
            // (5,7) give topleft.
            Direction direction = Direction.bottomright;
            if (startX == x && startY < y)
            {
                direction = Direction.topleft;
            }
            if (startX > x && startY < y)
            {
                direction = Direction.top;
            }
            if (startX > x && startY == y)
            {
                direction = Direction.topright;
            }
            if ((startX > x && startY > y) || (startX == x && startY > y))
            {
                direction = Direction.bottomright;
            }
            if (startX < x && startY > y)
            {
                direction = Direction.bottom;
            }
            if ((startX < x && startY < y) || (startX < x && startY == y))
            {
                direction = Direction.bottomleft;
            }
            switch (direction)
            {
                case Direction.topleft:
                    // Left-facing directions reuse the right-facing clips with X scale -1: topleft
                    // mirrors attack_tr and bottomleft mirrors attack.
                    transform.localScale = new Vector3(-1, 1, 1);
                    animator.SetTrigger("attack_tr");
                    break;
                case Direction.top:
                    animator.SetTrigger("attack_t");
                    break;
                case Direction.topright:
                    animator.SetTrigger("attack_tr");
                    break;
                case Direction.bottomleft:
                    transform.localScale = new Vector3(-1, 1, 1);
                    animator.SetTrigger("attack");
                    break;
                case Direction.bottom:
                    animator.SetTrigger("attack_b");
                    break;
                case Direction.bottomright:
                    animator.SetTrigger("attack");
                    break;
            }
        }
    }
}
