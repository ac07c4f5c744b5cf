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
	/// Each key is a level number. A MoveTo step holds (type, local position, what moves, speaker);
	/// a FOCUS step holds (type, text, speaker).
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
		object[] currentStep = currentTableauConfig[step];
		// The speaker is the step's last element, an enum value that indexes NPCs.
		int npcType = (int)currentStep[currentStep.Length - 1];
		spriteNPCImg.sprite = NPCs[npcType];
		StepType stepType = (StepType)currentStep[0];
		Debug.Log("Play step tableau " + npcType + " type = " + stepType);
		GameObject talk = null;
		switch (stepType) {
		case StepType.MoveTo:
			Vector2 pos = (Vector2)currentStep[1];
			TypeMoveTableau typeMoveTableau = (TypeMoveTableau)currentStep[2];
			if (typeMoveTableau == TypeMoveTableau.MoveNPC) {
				talk = npc;
			} else
				talk = talkGO;
			Debug.Log("iTween.MoveTo = " + pos + " speed = " + speed);
			// Its completion calls NextStep, which chains MoveTo steps without input.
			iTween.MoveTo (talk, iTween.Hash ("x", pos.x, "y", pos.y, "islocal", true, "speed", speed, "oncomplete", "NextStep", "oncompletetarget", gameObject));
			break;
		case StepType.FOCUS:
			// Focus steps stop the chain, so the next button has to advance them.
			labelNpcTalk.SetText((string)currentStep[1]);
			break;
		}
	}
	public void NextStep() {
		step++;
		// After the last step the level starts.
		if (step >= currentTableauConfig.Length) {
			StartGameAfterTableau();
			return;
		}
		PlayStep();
	}
	// Use this for initialization
	void Start () {
		RegisterEvents();
	}
	/// <summary>
	/// Show Tableau
	/// </summary>
	/// <param name="level">Level.</param>
	public void StartTableau(int level) {
		currentLevelTableau = level;
		currentTableauConfig = Tableaus[level];
		Debug.Log("Show Tableau");
		step = 0;
		PlayStep();
	}
	/// <summary>
	/// Leaves the story for its level; currentLevelTableau keeps the level so it plays once.
	/// </summary>
	public void StartGameAfterTableau() {
		gameObject.SetActive(false);
		MonoSingleton<SceneManager>.Instance.Show(GameScreen.GamePlay, true);
		MonoSingleton<GameBoard>.Instance.StartGame(currentLevelTableau);
	}
	public bool HasTableau(int level) {
		Debug.Log("Check hasTableau");
		// Only levels listed in Tableaus return true.
		return Tableaus.ContainsKey(level);
	}
}
