/*
 * Moves the object each frame along a random normalized direction, scaled by axis and offset by
 * baseDir, at speed units per second, optionally adding gravity.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour {
	public float speed = 30f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	public bool gravity;

	private Vector3 dir;
	
	void Start () {
		dir = new Vector3 (Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
		dir.Scale(axis);
		dir += baseDir;
	}
	
	void Update () {
		this.transform.Translate (dir * speed * Time.deltaTime);
		if (gravity)
			this.transform.Translate (Physics.gravity * Time.deltaTime);
	}
}
