/*
 * Plays a sprite-sheet animation by stepping the material's texture offset through a picsPerX by
 * picsPerY grid of cells. Init restores its state when the restart list runs.
 */
using UnityEngine;

public class script_flipbookTexture : script_restartable {

	public int picsPerX;
	public int picsPerY;
	public float framesPerFlip;
	public bool flipLoop;

	public bool flipOn;
	bool initialFlipOn;			// because we can set flipOn true late in game

	float lastFlip;

	int rowCnt;
	int colCnt;

	Vector2 uvs;

	// Use this for initialization
	void Start () {
		AddToRestartList();
		initialFlipOn = flipOn;
		uvs = gameObject.GetComponent<Renderer>().material.mainTextureOffset;
	}

	override protected void Init() {
		flipOn = initialFlipOn;
		lastFlip = 0.0f;
		rowCnt = 0;
		colCnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// While off, lastFlip follows the clock, so turning flipOn on starts at cell 0 without a
		// burst of catch-up flips.
		if(!flipOn) {
			lastFlip = Time.timeSinceLevelLoad;
			colCnt = 0;
			rowCnt = 0;
		}

		// Catches up on every flip due, so a slow frame may step several cells, and framesPerFlip
		// must be positive for the loop to end. With picsPerX 4, column 2 gives x offset 0.5.
		while(Time.timeSinceLevelLoad > lastFlip + framesPerFlip && flipOn) {
			uvs.x = 1 / ((float)picsPerX) * colCnt;
			uvs.y = -(1 / ((float)picsPerY)) * rowCnt;

			gameObject.GetComponent<Renderer>().material.mainTextureOffset = uvs;

			colCnt++;
			if(colCnt >= picsPerX) {
				colCnt = 0;
				rowCnt++;
			}
			if(rowCnt >= picsPerY) {
				colCnt = 0;
				rowCnt = 0;
				if(!flipLoop) {
					flipOn = false;
				}
			}

			lastFlip += framesPerFlip;
		}
	}


}
