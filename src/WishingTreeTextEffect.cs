/*
 * Floating reward text after a wish, played as a chain of Go tweens, each started from the
 * previous one's completion callback. Play scales the amount label to 3; if the multiplier exceeds
 * 1, the multiplier label then scales to 2 and moves. PlayOff fades the panel's alpha to 0, and
 * Dispose then destroys the object. Without a multiplier the text lasts about 0.9 s (0.4 + 0.5);
 * with one it lasts about 1.3 s.
 */
using UnityEngine;


/// <summary>
/// 愿望树的文字显示的效果。
/// </summary>
public class WishingTreeTextEffect : MonoBehaviour
{
    /// <summary>
    /// 集合当前的Pannel
    /// </summary>
    public UIPanel panel;

    /// <summary>
    /// 倍数显示label。
    /// </summary>
    public UILabel lblCrit;

    /// <summary>
    /// 获得数量显示label。
    /// </summary>
    public UILabel lblObtain;

    /// <summary>
    /// 获得数量缓动效果。
    /// </summary>
    GoTween TweenObtain;

    /// <summary>
    /// 收集倍数的缓动效果。
    /// </summary>
    GoTween TweenCrit;

    public void Play (int Obtain, int Crit)
    {
        lblObtain.text = Obtain.FormatWithComma();

		// go tween
		var config = new GoTweenConfig();
		config.scale( 3 );
		config.setIterations( 1 );
		config.setEaseType( GoEaseType.CircOut );
		config.onComplete(delegate ( AbstractGoTween tween ) {
            // A multiplier of 1 or less goes straight to the fade. For example, Crit 3 shows "x3",
            // which scales to 2 and moves to (450, 80).
            if (Crit > 1)
            {
                lblCrit.text = "x" + Crit.ToString();

                //go tween
                var config2 = new GoTweenConfig();
                config2.scale(2);
                config2.localPosition(new Vector3(450, 80, 0));
                config2.setIterations(1);
                config2.setEaseType(GoEaseType.CircOut);
                config2.onComplete(delegate ( AbstractGoTween tween2 ) {
                    PlayOff();                    
                } );
                Go.to(lblCrit.transform, 0.4f, config2);
                lblCrit.gameObject.SetActive(true);
            }
            else
            {
                PlayOff();
            }
		} );
		Go.to( lblObtain.transform, 0.4f, config );

		lblObtain.gameObject.SetActive(true);

    }

    public void PlayOff()
    {
        var config3 = new GoTweenConfig();
        config3.floatProp("alpha", 0);
        config3.setEaseType(GoEaseType.Linear);
        config3.setIterations(1);
        config3.onComplete(delegate ( AbstractGoTween tween3 ) {
            Dispose();
        } );
        Go.to(panel, 0.5f, config3);

    }

    public void Dispose ()
    {
        // Kills the tweens still running on the three targets before destroying the object, since
        // WishingTreeView may call Dispose before the fade ends.
        Go.killAllTweensWithTarget(lblCrit.transform);
        Go.killAllTweensWithTarget(lblObtain.transform);
        Go.killAllTweensWithTarget(panel);
        GameObject.Destroy(gameObject);
    }

}
