/*
 * Runs scripted tutorial sequences keyed by level. Each step shows an NPC line plus a swipe hint,
 * a press hint with focus, a focus highlight, or gives control back to the running game.
 * StartTutorial loads a level's steps and PlayStep shows the current one. The game reports each
 * player action to UserDoAction, which ends the step when type and target match and then schedules
 * the next step or, after the last one, StartGameAfterTutorial. FOCUS steps end on their own after
 * 2.5 s, and RUNNINGGAME steps resume through a GameBoard callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialController : MonoSingleton<TutorialController> {

	/// <summary>
	/// SWIPE steps drive autoWiper, PRESS steps drive autoPress and autoFocus together, and FOCUS
	/// steps drive autoFocus; EndStep stops and hides all three.
	/// </summary>
	public AutoSwiper autoWiper;
	public AutoPresser autoPress;
	public AutoFocus autoFocus;


	/// <summary>
	/// PlayStep shows this speech box and EndStep hides it; PreConfigMapForTutorial sets its
	/// height.
	/// </summary>
	public Transform talkGO;
	public UITextMesh labelNpcTalk;
	public SpriteRenderer spriteNPCImg;
	public Sprite[] NPCs;

	#region Tutorial steps 	
	/* tutorial config :
	 *  dictionary:
	 * 		- key: 	level id. what is tutorial will be showed when play this level 
	 * 		- value: array of step in this tutorial. Each step content:
	 *  		+ 0: type of step; ref from StepType
	 *  		+ 1: detail target. for SWIPE - direction. for other actions - the name of the target game object
	 * 		   +2: content speak
	 * 		   +3: who speaks
	 */
	public Dictionary<int, object[][]> TUTORIALS = new Dictionary<int, object[][]>(){
		{1,new object[][]{
				new object[]{StepType.SWIPE, Direction.LEFT, "Move Ship by swipe \n screen", Skill.LUFFY},
				new object[]{StepType.SWIPE, Direction.UP, "Pirates are stupid!\n\n Lure them into \n colliding with islands", Skill.LUFFY},
				new object[]{StepType.SWIPE, Direction.LEFT, "They will move \n after we move!", Skill.LUFFY},
				new object[]{StepType.FOCUS, string.Empty, "Congratulations!!\n  You have killed all enemy!!", Skill.LUFFY}

				}
		},
		{5,new object[][]{
				new object[]{StepType.RUNNINGGAME, string.Empty, string.Empty, Skill.LUFFY},

				new object[]{StepType.FOCUS, "whirl_10.10", "It’s whirlpool, \n Sail into whirlpool for \n teleport to a safe area.", Skill.LUFFY},
			}
		},
		{11,new object[][]{
				new object[]{StepType.FOCUS, string.Empty, "Too many enemy...\n I will help you!", Skill.LUFFY},
				new object[]{StepType.SWIPE, Direction.LEFT, "Let's move left now!", Skill.LUFFY},
				new object[]{StepType.PRESS, "1_board", "Let's attack!!!\n Touch screen to call me!!", Skill.LUFFY},
				new object[]{StepType.PRESS, "bgSkillLuffy", "and Touch again to attack", Skill.LUFFY},

				new object[]{StepType.SWIPE, Direction.LEFT_DOWN, "Yeah! two enemies destroyed! \n Continues!", Skill.LUFFY},

				new object[]{StepType.PRESS, "1_board", "Here, I can attack!!!\n Touch screen to call me!!", Skill.LUFFY},
				new object[]{StepType.PRESS, "bgSkillLuffy", "Come on!! Touch again to attack", Skill.LUFFY},

				new object[]{StepType.FOCUS, string.Empty, "Remember!\n I can attack in two sides:\n LEFT, RIGHT", Skill.LUFFY}

				}
		},	
		{15,new object[][]{

				new object[]{StepType.FOCUS, "red_10.09", "ALERT!!!\n It's intelligent ship.", Skill.LUFFY},
				new object[]{StepType.FOCUS, "red_10.09", "It can avoid collision!!", Skill.LUFFY},	
				new object[]{StepType.RUNNINGGAME, string.Empty, string.Empty, Skill.LUFFY}

			}
		},
		{21,new object[][]{
				new object[]{StepType.SWIPE, Direction.RIGHT, "it's so difficult.\n But I will kill all them!", Skill.LUFFY},

				new object[]{StepType.PRESS, "1_board", "Touch screen to call me!!", Skill.LUFFY},
				new object[]{StepType.PRESS, "bgSkillLuffy", "Attack", Skill.LUFFY},

				new object[]{StepType.FOCUS, string.Empty, "Let's escape!!\n Kill them later ^^!", Skill.LUFFY},

				new object[]{StepType.FOCUS, string.Empty, "Wait!!\n I will kill it, Captain.", Skill.ZORO},

				new object[]{StepType.PRESS, "2_zoro_attack_back", "Touch it to call me!!!\n ", Skill.ZORO},

				new object[]{StepType.SWIPE, Direction.RIGHT_DOWN, "Now, Move left - down!!", Skill.LUFFY},
				new object[]{StepType.FOCUS, string.Empty, "Zoro! Kill it, now!", Skill.LUFFY},

				new object[]{StepType.PRESS, "2_zoro_attack_back", "Yes, . \n Hey, Touch it, now!!!\n ", Skill.ZORO},
				new object[]{StepType.FOCUS, string.Empty, "Remember!\n I can attack in BackSide!", Skill.ZORO}
		
			}
		},
		{30,new object[][]{
				new object[]{StepType.FOCUS, "6_Robin_back", "ALERT!!!\n You can buy this Item \n to move back!", Skill.LUFFY}
			}
		},
		{36,new object[][]{
				new object[]{StepType.PRESS, "1_board", "Haha !!!\n Kill them!!", Skill.LUFFY},
				new object[]{StepType.PRESS, "bgSkillLuffy", "Come on!! Touch to attack!", Skill.LUFFY},

				new object[]{StepType.SWIPE, Direction.RIGHT, "Let's move right", Skill.LUFFY},

				new object[]{StepType.FOCUS, string.Empty, "Oh No!!\n\n Dangerous :(", Skill.LUFFY},
				new object[]{StepType.FOCUS, string.Empty, "Hihi , I'm here for you!", Skill.NAMI},
				new object[]{StepType.PRESS, "3_nami_shilft", "So, Touch it to call me!!!\n ", Skill.NAMI},
				new object[]{StepType.FOCUS, string.Empty, "Remember!! I can shift \n\n our ship to safe area", Skill.NAMI}
											
				}
		},
		{45,new object[][]{
				new object[]{StepType.FOCUS, "ghost_07.01", "ALERT!!!\n It's very intelligent ship.", Skill.LUFFY},
				new object[]{StepType.FOCUS, "ghost_07.01", "Not only avoid collision, \n it's can avoid my skill!!", Skill.LUFFY},	
				new object[]{StepType.RUNNINGGAME, string.Empty, string.Empty, Skill.LUFFY}

									  
			}
		},
		{95,new object[][]{
				new object[]{StepType.FOCUS, string.Empty, "Dangerous!!!\n Too much pirates!!", Skill.LUFFY},
				new object[]{StepType.SWIPE, Direction.LEFT_DOWN, "Let's move left - down", Skill.LUFFY},

				new object[]{StepType.FOCUS, string.Empty, "Too many pirates followers!!", Skill.LUFFY},
				new object[]{StepType.FOCUS, string.Empty, "Captain , I will destroy them!", Skill.SANJI},
				new object[]{StepType.PRESS, "5_sanji_move_nitro", "So, Touch it!!!\n ", Skill.SANJI},
				new object[]{StepType.FOCUS, string.Empty, "Remember!! I can destroy \n\n ships around your ship", Skill.SANJI}

			}
		},
		{101,new object[][]{
				new object[]{StepType.SWIPE, Direction.LEFT_DOWN, "Let's move left - down", Skill.LUFFY},

				new object[]{StepType.FOCUS, "attackShip_02.10", "ALERT!!!\n It's attack ship and very intelligent.", Skill.LUFFY},
				new object[]{StepType.FOCUS, "attackShip_02.10", "it's can attack in two sides:\n LEFT, RIGHT!!!", Skill.LUFFY}
			}
		}


	};
	#endregion

	/// <summary>
	/// Stays (-1,-1) unless level 5 reaches its running step, which sets it to (8,8).
	/// </summary>
	[HideInInspector]
	public Vector2 posMeConfig = new Vector2(-1,-1);
	/// <summary>
	/// Steps of the active tutorial, set by StartTutorial; each holds step type, target, speech
	/// text and speaker.
	/// </summary>
	private object[][] currentTutorialConfig;
	/// <summary>
	/// Last level whose tutorial finished; it starts at 0 and lives only in this field.
	/// </summary>
	private int wonTutorialLevel;
	/// <summary>
	/// Starts at (5,5); PreConfigMapForTutorial sets it to (7,1) for level 36.
	/// </summary>
	public Vector2 forceWhilf = new Vector2(5,5);

	[HideInInspector]
	public int currentLevelTutorial = -1;
	public float posYTop = 3.5f;
	public float posYBottom= -1;

	/// <summary>
	/// UserDoAction checks IsCompleteCurrentTutorial before advancing, which keeps this inside the
	/// step array.
	/// </summary>
	private int step;
	private HandController handController;
	/// <summary>
	/// True from PlayStep until EndStep. While it is false, UserDoAction rejects actions, which
	/// covers the wait before the next step.
	/// </summary>
	private bool isRunningStep = false;
	/// <summary>
	/// After level 11's tutorial ends, wonTutorialLevel is 11, so level 5 returns false and level
	/// 15 returns true.
	/// </summary>
	public bool HasTutorial(int level)
	{
		return TUTORIALS.ContainsKey(level) && wonTutorialLevel<level;
	}

	public bool IsRunningTutorial(){
		return currentLevelTutorial >=0;
	}
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// A level with no entry makes the dictionary lookup throw, so callers test HasTutorial first.
	/// </summary>
	public void StartTutorial(int level){
		currentLevelTutorial = level;
		currentTutorialConfig = TUTORIALS [level];
		step = 0;
		PlayStep ();
	}

	/// <summary>
	/// Levels 5 and 15 put the talk box at posYBottom and all others at posYTop. Levels 21, 36 and
	/// 95 also add supporters, save, and enable exactly one of the three skill flags.
	/// </summary>
	public void PreConfigMapForTutorial(int level){
		if (level == 5 || level == 15) {
			talkGO.localPosition = new Vector3(talkGO.localPosition.x, posYBottom, talkGO.localPosition.z);
		} else{
			talkGO.localPosition = new Vector3(talkGO.localPosition.x, posYTop, talkGO.localPosition.z);
		} 
		switch (level)
		{
		case 21:
			MonoSingleton<PlayerInfo>.Instance.mData.supporterZoro += 2;
			MonoSingleton<PlayerInfo>.Instance.mData.Save();
			MonoSingleton<GameBoard>.Instance.ActiveSkill (true, false, false);
			break;
		case 36:
			MonoSingleton<PlayerInfo>.Instance.mData.supporterNami += 2;
			MonoSingleton<PlayerInfo>.Instance.mData.Save();
			forceWhilf = new Vector2(7, 1);
			MonoSingleton<GameBoard>.Instance.ActiveSkill (false, true, false);
			break;
		case 95:
			MonoSingleton<PlayerInfo>.Instance.mData.supporterSanji += 10;
			MonoSingleton<PlayerInfo>.Instance.mData.Save();
			MonoSingleton<GameBoard>.Instance.ActiveSkill (false, false, true);
			break;
		}
	}

	public void PlayNextStep(){
		step ++;
		PlayStep ();
	}
	public void PlayStep(){
		this.isRunningStep = true;
		object[] config = currentTutorialConfig [step];
		StepType actionType = (StepType)config [0];
		// RUNNINGGAME returns before the talk box appears and leaves isRunningStep true, so
		// UserDoAction accepts every action while the board plays.
		if (actionType == StepType.RUNNINGGAME) {
			StartGameWhileTutorial ();
			return;
		}
		object stepDetail = config [1];
		string content = (string)config [2];
		Skill whoTalk = (Skill)config [3];

		talkGO.gameObject.SetActive (true);
		labelNpcTalk.SetText (content);
		// The speaker's Skill value indexes NPCs, so the order of NPCs must match Skill.
		spriteNPCImg.sprite = NPCs [(int)whoTalk];
		switch (actionType) {
			case StepType.SWIPE:
				this.autoWiper.gameObject.SetActive (true);
				this.autoWiper.direction = (Direction)stepDetail;
				this.autoWiper.Play ();
				break;
			case StepType.PRESS:
				// Find looks up an active object by name; if none is found, objTarget is null and
				// reading its transform throws.
				GameObject objTarget = GameObject.Find (stepDetail.ToString ());
				Debug.Log ("Target : " + stepDetail.ToString ());
				this.autoPress.gameObject.SetActive (true);
				this.autoPress.targetPress = objTarget.transform.position;
				this.autoPress.Play();

				this.autoFocus.gameObject.SetActive (true);
				this.autoFocus.targetFocus = objTarget.transform.position;
				this.autoFocus.Play ();
				break;
			case StepType.FOCUS:
				// An empty target only shows the text; the step still ends after 2.5 s.
				if (stepDetail.ToString () !=  string.Empty ){
					GameObject objTargetFocus = GameObject.Find (stepDetail.ToString ());
					this.autoFocus.gameObject.SetActive (true);
					this.autoFocus.targetFocus = objTargetFocus.transform.position;
					this.autoFocus.Play ();
				}
					
				// AutoEndFocus reports the current step's own target as a FOCUS action, so it
				// matches whenever that FOCUS step is still current.
				Invoke("AutoEndFocus", 2.5F);
				break;
		}
	}
	public void AutoEndFocus(){
		UserDoAction(StepType.FOCUS, this.currentTutorialConfig [this.step] [1]);
	}
	public void EndStep (){
		this.isRunningStep = false;
		// Only active hands are stopped, but all three are hidden.
		HandController[] hands = new HandController[]{autoWiper, autoPress, autoFocus};
		for (int i = 0; i < hands.Length; i++) {
			if (hands[i].gameObject.activeSelf){
				hands[i].Stop ();
			}			
			hands[i].Hide ();				
		}

		talkGO.gameObject.SetActive (false);
	}

	/// <summary>
	/// The net effect is two steps back: with step 5, it becomes 2 and PlayNextStep plays 3. Below
	/// step 2 the index would go negative.
	/// </summary>
	void TryTutorialAgain(){
		step-=3;
		PlayNextStep ();
	}

	/// <summary>
	/// True on the last index: with 4 steps, step 3 counts as complete, so the final action starts
	/// the game instead of advancing.
	/// </summary>
	bool IsCompleteCurrentTutorial(){
		if (this.step >= this.currentTutorialConfig.Length -1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns whether the game should accept the action: true with no tutorial or during a
	/// running-game step, false between steps or when the action doesn't match the step.
	/// </summary>
	public bool UserDoAction(StepType type, object target){
		if (IsRunningTutorial ()) {
			Debug.Log ("Dang chay Tutorial " + isRunningStep);
			if (!isRunningStep)
				return false;
			object[] config = this.currentTutorialConfig [this.step];
			Debug.Log ("config "+config[0].ToString()+ " "+ config[1].ToString());
			if ((StepType)config [0] == StepType.RUNNINGGAME) {
				return true;
			}
				
			bool isValidMove = false;
			// Both sides are compared as strings, so a swipe matches by Direction name and a press
			// or focus matches by object name.
			if (type.ToString () == ((StepType)config [0]).ToString () && target.ToString () == config [1].ToString ()){
					isValidMove = true; 
			}

			if (isValidMove){
				EndStep ();
				if (!IsCompleteCurrentTutorial ()) {
					// FOCUS steps move on after 0.5 s, other steps after 1 s.
					if (type == StepType.FOCUS){
						Invoke("PlayNextStep", 0.5f);
					} else{
						Invoke("PlayNextStep", 1);
					}			
				} else {
					StartGameAfterTutorial();
				}
					Debug.Log ("valid move / complete a step");

				return true;
			}else{
				Debug.LogWarning ("invlaid move when tutorial");
				return false;
			}			
		} else {
			return true;
		}
	}

	/// <summary>
	/// Records the level so HasTutorial skips it from then on, and clears currentLevelTutorial
	/// before the board takes over.
	/// </summary>
	public void StartGameAfterTutorial(){
		this.wonTutorialLevel = currentLevelTutorial;
		currentLevelTutorial = -1;
		MonoSingleton<GameBoard>.Instance.StartGameAfterTutorial ();
	}

	void StartGameWhileTutorial(){
		if (currentLevelTutorial == 5) {
			posMeConfig = new Vector2 (8, 8);
			Debug.Log ("Level 5 - tutorial" + posMeConfig);
		}
		Debug.Log ("StartGameWhileTutorial = "+ isRunningStep);
		// GameBoard runs this callback when the tutorial should continue; PlayNextStep then moves
		// past the RUNNINGGAME entry.
		MonoSingleton<GameBoard>.Instance.StartGameWhileTutorial (() => { // has next step
			PlayNextStep();
		});
	}
}
