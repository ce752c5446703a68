/*
 * Plays matching idle and attack triggers on a body Animator and its shadow, and turns off the
 * GameObject's own Animator during an attack. Awake destroys the GameObject.
 */
using UnityEngine;

public class CityDragon : MonoBehaviour
{
	public Animator body;
	public Animator shadow;
	private float attackLength;

	public void Awake()
	{
		Destroy(gameObject);
	}
	
	public void setIdleState()
	{	
		idleState(body);
		idleState(shadow);
	}
	
	public void setAttackState()
	{
		stopAnimator();
		playAttackState();
		// With a = attackLength, the attack trigger fires at 0 and at a, idle fires at 2a, and the
		// root Animator is turned back on at 4a.
		Invoke("playAttackState",attackLength);
		
		Invoke("setIdleState",attackLength * 2);
		Invoke("playAnimator",attackLength * 4);
	}
	
	protected void playAttackState()
	{
		attackState(body);
		attackState(shadow);
	}
	
	private void idleState(Animator animator)
	{
		animator.SetTrigger("idle");
	}
	
	private void attackState(Animator animator)
	{
		animator.SetTrigger("attack");
	}
	
	protected void playAnimator()
	{
		GetComponent<Animator>().enabled = true;
	}
	
	protected void stopAnimator()
	{
		GetComponent<Animator>().enabled = false;
	}
}
