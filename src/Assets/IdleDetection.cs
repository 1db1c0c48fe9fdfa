/*
 * Tracks mouse movement and key presses, and after ten seconds without either, sleeps the main
 * thread each frame to slow the game while idle.
 */
using UnityEngine;
using System.Threading;

public class IdleDetection : MonoBehaviour {
	private float lastActivityTime;
	private const float IdleThreshold = 10f;
	private const float IdleSleepSeconds = 0.125f;
	private Vector3 lastMousePosition;

	// Use this for initialization
	void Start () {
lastMousePosition = Input.mousePosition;
}

	// Update is called once per frame
	void Update () {
if (Input.mousePosition != lastMousePosition){
			lastActivityTime = Time.time;
			lastMousePosition = Input.mousePosition;
		}
 
		if (Input.anyKeyDown){
			lastActivityTime = Time.time;
		}
 
		if (Time.time - lastActivityTime > IdleThreshold){
			// Blocking 125 ms per frame keeps idle updates below eight a second.
			Thread.Sleep((int)(IdleSleepSeconds * 1000));
		}
 
}
}
