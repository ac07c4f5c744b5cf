using UnityEngine;
using System.Collections.Generic;

public class TableauController : MonoSingleton<TableauController> {
	public GameObject talkGO;
	public UITextMesh labelNpcTalk;
	public GameObject npc;
	public SpriteRenderer spriteNPCImg;
	public Sprite[] NPCs;
	public UIButtonColor _skip;
	public UIButtonColor _next;
	/// <summary>
	/// Each key is a level number. Each step array holds the step type at index 0, a local position
	/// at 1, a move target at 2 and a sprite index at 3, and every step must supply all four.
	/// </summary>
	public Dictionary<int,object[][]> Tableaus = new Dictionary<int, object[][]>(){
		{100,new object[][] {
				new object[]{StepType.MoveTo,new Vector2(2 , 2),TypeMoveTableau.MoveNPC,Skill.LUFFY},
				new object[]{StepType.MoveTo,new Vector2(2 , 2),TypeMoveTableau.MoveTalk,Skill.LUFFY},
				new object[]{StepType.FOCUS,"Pirates are stupid!\n\n Lure them into \n colliding with islands",Skill.LUFFY},
				new object[]{StepType.FOCUS,"They will move \n after we move!",Skill.LUFFY},
			}
		},
	};
	object[][] currentTableauConfig;
	int step = 0;
	public float speed = 5;
	[HideInInspector]
	public int currentLevelTableau = -1;
	void RegisterEvents () {
		_skip.SetOnClick (() => {
			StartGameAfterTableau();
		});
		_next.SetOnClick (() => {
			NextStep();
		});
	}
	
	public void PlayStep() {
		// Reading past the last step throws here, because NextStep increments the index with no
		// bounds check.
		object[] currentStep = currentTableauConfig[step];
		// The fourth element is unboxed straight to int, so it must be an enum or int value and a
		// valid index into NPCs.
		int npcType = (int)currentStep[3];
		spriteNPCImg.sprite = NPCs[npcType];
		StepType stepType = (StepType)currentStep[0];
		// The cast fails on a string, so every step must keep a Vector2 at index 1.
		Vector2 pos = (Vector2)currentStep[1];
		Debug.Log("Play step tableau " + npcType + " type = " + stepType);
		GameObject talk = null;
		switch (stepType) {
		case StepType.MoveTo:
			TypeMoveTableau typeMoveTableau = (TypeMoveTableau)currentStep[2];
			if (typeMoveTableau == TypeMoveTableau.MoveNPC) {
				talk = npc;
			} else
				talk = talkGO;
			Debug.Log("iTween.MoveTo = " + pos + " speed = " + speed);
			// The tween always moves npc, whichever target was chosen above. Its completion calls
			// NextStep, which chains MoveTo steps without input.
			iTween.MoveTo (npc, iTween.Hash ("x", pos.x, "y", pos.y, "islocal", true, "speed", speed, "oncomplete", "NextStep"));
			break;
		case StepType.FOCUS:
			// Focus steps stop the chain, so the next button has to advance them.
			break;
		}
	}
	public void NextStep() {
		step++;
		PlayStep();
	}
	// Use this for initialization
	void Start () {
		// Level 3 has no entry in Tableaus, so StartTableau(3) has no config to read from.
		StartTableau(3);
	}
	/// <summary>
	/// Show Tableau
	/// </summary>
	/// <param name="level">Level.</param>
	public void StartTableau(int level) {
		currentLevelTableau = level;
		Debug.Log("Show Tableau");
		step = 0;
		PlayStep();
	}
	public void StartGameAfterTableau() {
	}
	public bool HasTableau(int level) {
		Debug.Log("Check hasTableau");
		// Only levels listed in Tableaus return true.
		return Tableaus.ContainsKey(level);
	}
}
