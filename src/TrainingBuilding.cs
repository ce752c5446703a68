/*
 * Adds a training animation to the building element. It starts hidden, explicit calls show or hide
 * it, and it takes the same colour tint as the building.
 */
using UnityEngine;

public class TrainingBuilding :BuildingElement {
	public Transform trainAnimator;

	protected override void Awake(){
		base.Awake ();
		trainAnimator.gameObject.SetActive (false);
	}

	public override void UpdateColor(Color color){
		base.UpdateColor (color);
		setRendererColor (color, trainAnimator);
	}

	/// <summary>
	/// Walks the subtree recursively. Each node's Renderer material gets the colour, or its
	/// UISprite if it has no Renderer, and then every child is visited.
	/// </summary>
	private void setRendererColor(Color color,Transform trans){
				Renderer render = trans.GetComponent<Renderer>();
				if (render != null) {
						render.material.color = color;
				} else {
						UISprite sprite = trans.GetComponent<UISprite> ();
						if (sprite != null) {
								sprite.color = color;
						}
				}
		int len = trans.childCount;
		for (int i=0; i<len; i++) {
						setRendererColor (color,trans.GetChild (i));
				}
		}

	public void showTrainAnimator(){
		trainAnimator.gameObject.SetActive (true);
	}

	public void hideTrainAnimator(){
		trainAnimator.gameObject.SetActive (false);
	}
}
