/*
 * Alternates an animator between the chosen work state and idle by firing the state's name as a
 * trigger on timed invokes.
 */
using UnityEngine;
using System;

namespace SELSAVIO
{	public class FarmAnim : MonoBehaviour
	{
		public enum AnimState
		{
			idle,
			mining,
			cutting
		}
		
		public AnimState state;
		
		public Animator animator;
		
		public float walkTime = 30f;
		
		public float idleTime = 5f;
		
		private AnimState currentState;

		public void Start () {
			SetState();
		}
		
		public void OnEnable()
		{
			SetState();
		}
		
		public void OnDisable()
		{
			animator.enabled = false;
			if (IsInvoking("UpdateState"))
			{
				CancelInvoke("UpdateState");
			}
		}
		
		private void SetState()
		{
			animator.enabled = true;
			currentState = state;
			animator.SetTrigger(state.ToString());
			if (!IsInvoking("UpdateState"))
			{
				// The first switch to idle comes after exactly walkTime; later phases add random
				// seconds.
				Invoke("UpdateState", walkTime);
			}
		}
		
		private void UpdateState()
		{
			CancelInvoke("UpdateState");
			if (currentState == AnimState.idle) 
			{
				currentState = state;
                // Integer Range excludes the upper bound, so work lasts walkTime plus 1 to 9
                // seconds and idle lasts idleTime plus 1 to 4.
                Invoke("UpdateState", walkTime + UnityEngine.Random.Range(1,10));
			} else {
				currentState = AnimState.idle;
                Invoke("UpdateState", idleTime + UnityEngine.Random.Range(1, 5));
				
			}
			animator.SetTrigger(currentState.ToString());
		}
	}
}
