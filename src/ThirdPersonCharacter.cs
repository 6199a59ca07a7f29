/*
 * Drives the runner's Animator for PlayerControler, which moves and turns the runner itself: it
 * runs while it moves, its animation playing at the given speed.
 */
using UnityEngine;

public class ThirdPersonCharacter : MonoBehaviour
{
	Animator m_Animator;

	void Start()
	{
		m_Animator = GetComponent<Animator>();
	}

	public void Move(Vector3 move, float speed)
	{
		m_Animator.SetBool("Running", move.sqrMagnitude > 0f);
		m_Animator.speed = speed;
	}

	public void StopRunning()
	{
		m_Animator.SetBool("Running", false);
		m_Animator.speed = 1f;
	}
}
