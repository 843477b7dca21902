/*
 * Draws one arm of a blast. Center spawns a single pooled effect where it stands. The other four
 * types stretch along their axis one cell per step and drop a pooled effect at the leading tip
 * each time. Awake turns the player's level into the maximum arm length. The Start coroutine calls
 * SetScale once per step until that length is reached. OnTriggerEnter2D clears _increase, which
 * ends the loop early when the arm touches a trigger collider.
 */
using UnityEngine;
using System.Collections;

public class DirectBoxEnemy : MonoBehaviour {
	/// <summary>
	/// Size of one growth step; it equals LevelManager's tileSize, so each step advances the arm by
	/// one map tile.
	/// </summary>
	public const float xSize = 0.72f;
	public const float ySize = 0.72f;
	/// <summary>
	/// Center spawns one effect in Start; every other value makes Start grow the arm in that
	/// direction.
	/// </summary>
	public BoxTypeEnemy type;
	bool isFinshBox;

	/// <summary>
	/// Seconds waited between growth steps in Start.
	/// </summary>
	public float TimeSpeed = 0.01f;
	private int BombLength = 2;
	private int _length = 1;
	private bool _increase = true;
	private string _Name = "BombEffect_enemy";

	public enum BoxTypeEnemy : int{
		Center = 0,Left,Right,Up,Down,
	}

	/// <summary>
	/// Level 10 gives length 2, level 15 gives 3 and level 25 or more gives 4. Level 5 or less
	/// stays at 1 because the first test needs a level above 5.
	/// </summary>
	void Awake(){
		int bombLength = 1;
		if(UserInfo._Level > 5 && UserInfo._Level < 15){
			bombLength = 2;
		}else if(UserInfo._Level >= 15 && UserInfo._Level < 25){
			bombLength = 3;
		}else if(UserInfo._Level >= 25){
			bombLength = 4;
		}
		BombLength = bombLength;
		_length = 1;
	}

	IEnumerator Start ()
	{	
		_length = 1;

		// Trace with BombLength 2: SetScale runs at length 1, then at length 2. The next increment
		// gives 3, which is clamped back to 2 and ends the loop after one more wait, so SetScale
		// runs BombLength times.
		if (type != BoxTypeEnemy.Center){
			while(_increase){
				SetScale();
				
				_length ++;

				if(_length > BombLength){
					_length = BombLength;
					_increase = false;
				}
				
				yield return new WaitForSeconds(TimeSpeed);
			}
		}else{
			SetScale();
		}
				
	}
	
	/// <summary>
	/// Scale counts cells along the axis, and position and effect are in parent-local space. For
	/// Left at length 2: scale x is 2, centre x is -0.72*3/2 = -1.08, and the effect sits at x
	/// -1.44 under the same parent.
	/// </summary>
	void SetScale(){
		
		switch (type) {
		case BoxTypeEnemy.Center: {
			GameObject boxEffectBomb = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_Name,true);
				boxEffectBomb.transform.parent = this.transform.parent;
				boxEffectBomb.transform.localPosition = this.transform.localPosition;
				break;
			}
		case BoxTypeEnemy.Left: {
				transform.localScale = new Vector2 (_length, transform.localScale.y);
				transform.localPosition = new Vector2(-xSize*(_length+1)/2, transform.localPosition.y);
				
				GameObject boxEffectBomb =  SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_Name,true);
				boxEffectBomb.transform.parent = this.transform.parent;
				boxEffectBomb.transform.localPosition = new Vector2 (-xSize*_length,transform.localPosition.y);
				break;
			}
		case BoxTypeEnemy.Right: {
				transform.localScale = new Vector2 (_length, transform.localScale.y);
				transform.localPosition = new Vector2(xSize*(_length+1)/2, transform.localPosition.y);
				
				GameObject boxEffectBomb =  SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_Name,true);
				boxEffectBomb.transform.parent = this.transform.parent;
				boxEffectBomb.transform.localPosition = new Vector2 (xSize*_length,transform.localPosition.y);
				
				break;
			}
		case BoxTypeEnemy.Up: {
				transform.localScale = new Vector2 (transform.localScale.x, _length);
				transform.localPosition = new Vector2(transform.localPosition.x, ySize*(_length+1)/2);
				
				GameObject boxEffectBomb =  SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_Name,true);
				boxEffectBomb.transform.parent = this.transform.parent;
				boxEffectBomb.transform.localPosition = new Vector2 (transform.localPosition.x, ySize*_length);
				
				break;
			}
		case BoxTypeEnemy.Down: {
				transform.localScale = new Vector2 (transform.localScale.x, _length);
				transform.localPosition = new Vector2(transform.localPosition.x, -ySize*(_length+1)/2);
				
				GameObject boxEffectBomb = SingletonBehaviour<ObjectPool>.Instance.GetObjectForType(_Name,true);
				boxEffectBomb.transform.parent = this.transform.parent;
				boxEffectBomb.transform.localPosition = new Vector2 (transform.localPosition.x,-ySize*_length);
				break;
			}
		}
	}

	/// <summary>
	/// The while loop reads the flag only after its pending wait, so once any trigger touches the
	/// arm, no further step is drawn.
	/// </summary>
	void OnTriggerEnter2D(Collider2D c){
		_increase = false;
	}

}
