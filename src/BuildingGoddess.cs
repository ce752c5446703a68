/*
 * Makes a clickable city object whose effect appears three seconds after Start. A click highlights
 * the Slot child and asks the framework to move the view there. The callback then opens the help
 * FAQs and removes the highlight. isHitted blocks repeat clicks until LateUpdate sees the fade
 * finish or the highlight is removed. The FadeInAndOut is static, so all instances share it.
 */
using UnityEngine;

public class BuildingGoddess : MonoBehaviour {

    public GameObject effect;
    private static FadeInAndOut hitEffect;
    private bool isHitted = false;

    public void Start() {
        Invoke("ShowEffect", 3.0f);
    }

    protected void ShowEffect() {
        effect.SetActive(true);
    }

    public void OnClick() {
        if (isHitted) {
            return;
        }
        AddHitEffect(transform.FindChild("Slot").gameObject);

        // Callback to help-shift dialog.
        SELSAVIO.MVC.Facade.Instance.SendNotification(new MovePosNotification(gameObject.transform.localPosition, 0.5f, true, () =>
        {
            HelpshiftProxy.Instance.showFAQs();
            RemoveHightLight(transform.FindChild("Slot").gameObject);
        }));
    }

	public void AddHitEffect(GameObject hitObj){
		if(hitEffect == null){
			hitEffect = new FadeInAndOut();
		}
		isHitted = true;
		hitEffect.AddHightLight(hitObj,true);
	}
	private void LateUpdate () {
		if (hitEffect != null && isHitted) {
			hitEffect.Update ();
            if (hitEffect.finished()) {
				isHitted = false;
			}
		}
	}

	public void RemoveHightLight(GameObject hitObj){
		if(hitEffect == null){
			hitEffect = new FadeInAndOut();
		}
		hitEffect.RemoveHightLight(hitObj);
		isHitted = false;
	}
}
