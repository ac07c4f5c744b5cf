/*
 * Implements the HandController contract with Play, Stop and Hide bodies that do nothing when
 * called.
 */
using UnityEngine;

public class AutoMove : HandController {
	
	public Vector2 posTarget;

	private bool running = false;

	public override void Play ()
	{
	}
	
	#region implemented abstract members of HandController
	
	public override void Stop ()
	{
		
	}
	
	public override void Hide()
	{
	}
	
	#endregion
	
	// Update is called once per frame
	void Update () {
	
	}
}
