/*
 * Moves a 2D sprite walker along the PathMoving3D path without rotating it, choosing a walk
 * animation value and a horizontal flip from each segment's heading instead.
 */
using UnityEngine;
using SELSAVIO;
public class PathMoving2D : PathMoving3D
{
    public Animator animator;
    private SpriteRenderer sprite;

    public new void Awake()
    {
        string objName = gameObject.name;
        // Walkers with these names are destroyed and skip path setup, which leaves pathNodes null.
        if(objName == "walker_red_female_moving" || objName == "walker_guard3_moving"
            || objName == "walker_soldier_moving1" || objName == "walker_soldier_group_moving3"
            || objName == "walker_soldier_group_moving4" || objName == "walker_general_moving1"){
            Destroy(gameObject);
            return;
        }
        base.Awake();
        sprite = animator.gameObject.GetComponent<SpriteRenderer>();
    }

    protected override object updateRotation()
	{
	    // Returning null keeps the object unrotated; setRotation here ignores the value.
	    return null;
	}

	protected override void setRotation(object tempRotate)
    {
        desRotate = Quaternion.LookRotation(desPosition - resPosition);
        setMovingRotation();
    }

    private void setMovingRotation() {
        // Euler y lies in [0, 360), so one branch always matches. Heading +Z gives y 0, city_walk
        // 2 and no flip; +X gives 90, value 1, flipped; -Z gives 180, value 1, no flip; -X gives
        // 270, value 2, flipped.
        float y = desRotate.eulerAngles.y;
        if (y >= 0 && y < 90) {
            animator.SetInteger("city_walk", 2);
            sprite.flipX = false;
        } else if (y >= 90 && y < 180) {
            animator.SetInteger("city_walk", 1);
            sprite.flipX = true;
        } else if (y >= 180 && y < 270) {
            animator.SetInteger("city_walk", 1);
            sprite.flipX = false;
        } else if (y >= 270 && y < 360) {
            animator.SetInteger("city_walk", 2);
            sprite.flipX = true;
        }
    }

    protected override void setRendererColor(Color color, Transform trans)
    {
        SpriteRenderer renderer = trans.GetComponent<SpriteRenderer>();
        if (renderer != null)
        {
            renderer.color = color;
        }
        int childCount = trans.childCount;
        for (int i = 0; i < childCount; i++)
        {
            setRendererColor(color, trans.GetChild(i));
        }
    }

    public new void OnEnable()
    {
        // This returns early when base.Awake never ran. Otherwise the facing is set from the first
        // segment's heading.
        if (pathNodes == null) {
            return;
        }
        base.OnEnable();
        if (pathNodes.Length > 0) {
            setMovingRotation();
        }
    }
}
