using UnityEngine;

public class StarBombAnimation : MonoBehaviour
{
    public Animator animatorCircle;
    public StarBombAnimation(){}

    private float length;
    public void OnEnable()
    {
        // The clip length is read once, on the first enable, and reused after that; later enables
        // do not re-read the Animator.
        if (length == 0)
        {
            // Assumes layer 0 is playing at least one clip; an empty array throws at info[0].
            AnimatorClipInfo[] info = animatorCircle.GetCurrentAnimatorClipInfo(0);

            AnimationClip clip = info[0].clip;
            // The object stays visible for 1.75 clip lengths, e.g. 2.45 s for a 1.4 s clip.
            length = clip.length * 1.75f;
        }
        Invoke("onStarBombFinished", length);
    }

    public void onStarBombFinished()
    {
        gameObject.SetActive(false);
    }
}
