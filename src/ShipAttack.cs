/*
 * Fires two cannonballs from a tile at right angles to its movement and damages an enemy ship
 * where each lands. CalcTarget must run before Fire: it stores the start cell and both target
 * cells. Fire moves each cannon with iTween and schedules OnFireCompleted0 or OnFireCompleted1 by
 * name with Invoke to run when it arrives. OnCheckDamage counts the landings; after the last it
 * calls the stored callback and destroys this object.
 */
using System;
using UnityEngine;

public class ShipAttack : EffectAttack
{

    public Transform left;

    public Transform right;

    /// <summary>
    /// Grid cells per second; flight time is distance divided by this.
    /// </summary>
    private float CANNON_VELOCITY = 15;

    private Vector2 from = new Vector2(0, 0);

    private Vector2 to_right = new Vector2(0, 3);

    private Vector2 to_left = new Vector2(0, 3);
    /// <summary>
    /// fireCount is the number of cannons launched, fireCountCompleted the number that have landed;
    /// the attack ends when the two match.
    /// </summary>
    private int fireCount = 0;
    private int fireCountCompleted = 0;

    private  Action _OnFireCompleted;

    public override void CalcTarget(TileRenderer tileCtrl)
    {
        Direction moveDirection = tileCtrl.nextMoveDirection;

        this.from = new Vector2 (tileCtrl.x, tileCtrl.y);

        // Directions index the eight-step movement table, so +6 mod 8 is a quarter turn one way
        // and +2 mod 8 the other. For example, moving in direction 0 gives rightDirection = 6 and leftDirection = 2.
        int rightDirection = ((int) moveDirection + 6) % 8;
        this.to_right = GameBoard.Instance.CalcTarget(tileCtrl, rightDirection, 3);
        Debug.Log (this.to_right);

        int leftDirection = ((int) moveDirection + 2) % 8;
        this.to_left = GameBoard.Instance.CalcTarget (tileCtrl, leftDirection, 3);
        Debug.Log (this.to_left);
    }

    public override void Fire(Action callback)
    {

        // Both cannons start from the local position of the firing tile.
        Vector3 pos = GameBoard.Instance.GridPosToLocalWorldPos(this.from);
		
		this._OnFireCompleted = callback;

        transform.localPosition = Vector3.zero;
        fireCount = 0;
        fireCountCompleted = 0;
       
        float[] fireTime = new float[2];

        Transform[] cannons = new Transform[] {this.left, this.right};
        Vector2[] directions = new Vector2[]{this.to_left, this.to_right};

        // Index 0 is the left cannon and 1 the right one; a target with negative x marks a side
        // that cannot be hit, so that cannon is hidden instead.
        for (int i = 0; i < directions.Length; i ++) {
        	Vector2 d = directions [i];

        	if (d.x >= 0) { // bắn đc
        		this.fireCount++;

        		// Straight-line grid distance over speed: a target three cells straight away takes
        		// 3 / 15 = 0.2 s.
        		fireTime[i] = (float)Math.Sqrt((directions[i] - this.from).sqrMagnitude) 
                    / CANNON_VELOCITY;

				Vector3 target = GameBoard.Instance.GridPosToLocalWorldPos (directions[i]);

                target.z = 0; // set z = 0

                cannons[i].localPosition = pos;

				iTween.MoveTo(cannons[i].gameObject, iTween.Hash (
				    "time", fireTime [i], 
				    "easetype", iTween.EaseType.linear,
				    "islocal", true,
				    "position", target
				));

				// Invoke finds the method by name, so this string builds OnFireCompleted0 or
				// OnFireCompleted1 and must match those method names.
				Invoke ("OnFireCompleted" + i, fireTime[i]);
        	} else { // không bắn đc thì ẩn
        		cannons [i].gameObject.SetActive (false);
        	}
        }
        
        if (this.fireCount == 0) { // nếu không có đô đạn nào được bắn thì gọi callback xử lý ngay 
        	Invoke ("OnFireCompleted", 0.1f);
        }
    } 

   
	public void OnFireCompleted0() {this.OnCheckDamage(0);}
	public void OnFireCompleted1() {this.OnCheckDamage(1);}
    
    /// <summary>
    /// Builds the same arrays as Fire so that index i matches. Damage applies only when the landing
    /// tile has exactly one renderer, is flagged as an enemy and its state is not an end state.
    /// </summary>
    public void OnCheckDamage(int i) { // Tiếp tục xử lý hêt hại

        Transform[] cannons = new Transform[] {this.left, this.right};
        Vector2[] directions = new Vector2[]{this.to_left, this.to_right};

		cannons [i].gameObject.SetActive (false);
          
        Vector2 d = directions [i];
        if (d.x >= 0) {
        	TileInfo info = GameBoard.Instance.GetTile (d);

        	if (info.lstRenderers.Count == 1) {
        		TileRenderer tile = info.lstRenderers [0];
				if(!GameBoard.IsEndState (tile.state) && info.isEnemy)
					tile.GetComponent<ShipAIController> ().BeginDamage ();
			}
        }

        // Only launched cannons reach this, so the count equals fireCount once every one has
        // landed.
        this.fireCountCompleted++;
        if (this.fireCountCompleted >= this.fireCount) {
        	this.OnFireCompleted ();
        }
        
    }

    /// <summary>
    /// Runs the callback stored by Fire, if set, then destroys this attack object.
    /// </summary>
    public void OnFireCompleted ()
    {
        Debug.Log ("OnFireCompleted");
        
		
		if(_OnFireCompleted!=null){
			_OnFireCompleted();
		}

        GameObject.Destroy(this.gameObject);
    }
	// Use this for initialization
	void Start () {}
	
	// Update is called once per frame
	void Update () {}
}
