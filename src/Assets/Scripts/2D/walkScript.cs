using UnityEngine;

public class walkScript : MonoBehaviour {
	// 歩行画像 向きごとに2コマ (0=前 1=右 2=後ろ 3=左)
	public Sprite[] walkimage;
	// コマ送りの間隔(フレーム数)
	public int interval = 15;

	// 向き
	public int direction;
	// 歩く速さ 0=止まる(戦闘不能) 1=歩く
	public int speed = 1;

	/// <summary>
	/// count adds up speed each frame; frame is 0 or 1 and picks one of the two sprites per
	/// direction.
	/// </summary>
	int count;
	int frame;

	// Use this for initialization
	void Start () {
		showImage();
	}
	
	// Update is called once per frame
	void Update () {
		// At speed 0 count never grows, so the frame stays where it is.
		count += speed;
		if( count >= interval ) {
			count = 0;
			// Toggles 0 and 1, once every interval frames at speed 1.
			frame = 1 - frame;
			showImage();
		}
	}

	// **************************************************
	// 向きを変える
	// **************************************************
	public void turnWalk( int direction ) {
		this.direction = direction;
		showImage();
	}

	// **************************************************
	// 歩く速さを変える 0なら足踏みを止める
	// **************************************************
	public void setSpeed( int speed ) {
		this.speed = speed;
		// Stopping also rewinds to frame 0, so a stopped walker always shows the first sprite of
		// its direction.
		if( speed == 0 ) {
			count = 0;
			frame = 0;
		}
		showImage();
	}

	void showImage() {
		// Index is direction*2+frame: direction 3, frame 1 gives sprite 7, so walkimage needs 8
		// entries for directions 0 to 3.
		GetComponent<SpriteRenderer>().sprite = walkimage[direction * 2 + frame];
	}
}
