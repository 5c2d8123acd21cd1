/*
 * Moves a single animated robot by key: D walks it to a, A walks it to b, each after turning to
 * face the target, and holding W plays the Yay animation.
 */
using UnityEngine;
using System.Collections;

public class Robot : MonoBehaviour {
	private Animator m_animation;
	private Transform m_transform;
	public Transform a;
	public Transform b;
	// Use this for initialization
	void Start () {
		m_transform = gameObject.GetComponent<Transform>();
		m_animation = gameObject.GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.D))
		{
			StartCoroutine("D");
		}
		if(Input.GetKeyDown(KeyCode.A))
		{
			StartCoroutine("A");
		}
		if(Input.GetKeyDown(KeyCode.W))
		{
			m_animation.SetBool("IdleToYay",true);	
		}
		if(Input.GetKeyUp(KeyCode.W))
		{
			m_animation.SetBool("IdleToYay",false);	
		}
	}
	/// <summary>
	/// The walk flag clears after 1 s while iTween keeps moving for 2.5 s, so the move goes on
	/// after the walk animation stops.
	/// </summary>
	IEnumerator D()
	{
		m_animation.SetBool("IdleToWalk",true);	
		gameObject.transform.LookAt(a.position);
		iTween.MoveTo(gameObject,a.position,2.5f);
		yield return new WaitForSeconds(1f);
		m_animation.SetBool("IdleToWalk",false);	
	}
	IEnumerator A()
	{
		m_animation.SetBool("IdleToWalk",true);	
		gameObject.transform.LookAt(b.position);
		iTween.MoveTo(gameObject,b.position,2.5f);
		yield return new WaitForSeconds(1f);
		m_animation.SetBool("IdleToWalk",false);	
	}
}
