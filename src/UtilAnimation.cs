/*
 * Runs a small scripted animation on a UI Image, one comma-separated command from the command
 * array at a time. Update first waits out any pause set by none. It then runs the next command
 * whenever the interval has passed, steps a running fade every frame, and moves the parent between
 * two points over time. Commands set color, sprite and interval, start fades and moves, message a
 * named object, destroy the object, or hand control to another UtilAnimation on the same object by
 * animName. Turning isAnimating on starts from the first command; reaching the end stops unless
 * isLoop is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;

public class UtilAnimation : MonoBehaviour {
    public bool isLoop;

	public bool isInited;
	public bool isAnimating;
	public string animName = string.Empty;
    public bool isCommandLog = true;

    //アニメーションコマンド列
    public string[] command;
	private Image uiimage;

	private float changeIntervalTime;
	private float animTimer;
	private int animCnt;
	private float fadeinTimer;
	private float fadeinTime;
	private float fadeoutTimer;
	private float fadeoutTime;
	private float sx;
	private float sy;
	private float gx;
	private float gy;
	private float dt;
	private float moveTimer;
    private float noneTimer;

    // Use this for initialization
    void Start () {
		uiimage = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		// While stopped, isInited is cleared, so the next start resets the index and the interval.
		if (!isAnimating) {
			isInited = false;
			return;
		} 
		
		if(!isInited) {
			isInited = true;
			changeIntervalTime = 0f;
			animTimer = 0f;
			animCnt = 0;
		}

        // A none pause holds back commands but not a move already running.
        if (noneTimer > 0f) {
            noneTimer -= Time.deltaTime;
            if(noneTimer <= 0) {
                noneTimer = 0f;
            }
        } else {
            animTimer += Time.deltaTime;
            // During a fade this branch runs every frame, whatever the interval, so the fade
            // advances smoothly.
            if (animTimer >= changeIntervalTime || fadeinTimer > 0f || fadeoutTimer > 0f) {
                animTimer = 0f;
                ParseImgCommand();
            }
        }

		if (moveTimer > 0f) {
			moveTimer -= Time.deltaTime;
			if (moveTimer <= 0) {
				// On the last frame the parent snaps exactly onto the goal.
				transform.parent.localPosition = new Vector3 (gx, gy, 0);
				moveTimer = 0f;
			} else {
				// m falls from 1 to 0 to blend from start to goal. For example, dt 2 with 0.5 s
				// left gives m 0.25, a point 75% of the way to the goal.
				float m = moveTimer / dt;
				transform.parent.localPosition = new Vector3 (gx*(1f-m) + sx*m, gy*(1f-m) + sy*m, 0f);
			}
			
		}
	}

    private void ParseImgCommand() {
		// Fade-out is checked first. Alpha runs from 1 to 0 over fadeoutTime, with rgb forced to
		// white; fade-in runs the other way.
		if (fadeoutTimer > 0) {
			fadeoutTimer -= Time.deltaTime;
			uiimage.color = new Color (1f, 1f, 1f, fadeoutTimer / fadeoutTime);
		} else if (fadeinTimer > 0) {
			fadeinTimer -= Time.deltaTime;
			uiimage.color = new Color (1f, 1f, 1f, 1f - fadeinTimer / fadeinTime);
		} else {
			// Past the last command the index wraps to 0, and without isLoop the script stops
			// there.
			if (animCnt >= command.Length) {
				animCnt = 0;
				if (!isLoop) {
					isAnimating = false;
					return;
				}
			}

			// Field 0 names the command and the later fields are its arguments.
			string[] parse = command [animCnt].Split (',');
			if (parse [0] == "color") {
				CommandColor (parse);
			} else if (parse [0] == "move") {
				CommandMove (parse);
			} else if (parse [0] == "fadein") {
				// A failed parse sets fadeinTime to 0, so no fade runs.
				float.TryParse (parse [1], out fadeinTime);
				fadeinTimer = fadeinTime;
			} else if (parse [0] == "fadeout") {
				float.TryParse (parse [1], out fadeoutTime);
				fadeoutTimer = fadeoutTime;
			} else if (parse [0] == "sprite") {
				uiimage.sprite = Resources.Load<Sprite> (parse [1]);
            } else if (parse[0] == "msprite") {
                uiimage.sprite = Resources.LoadAll<Sprite>(parse[1])
                    .Where(s => s.name.Equals(parse[2]))
                    .FirstOrDefault();
            }else if (parse [0] == "interval") {
				float.TryParse (parse [1], out changeIntervalTime);
			} else if (parse [0] == "send") {
				// send finds the target by name and calls OnRecieve with field 2 as the function
				// name, the parent as sender and field 3 as the parameter.
				ExecuteEvents.Execute<IRecieverMessage>(GameObject.Find(parse[1]), null, (recieveTarget, y)=>recieveTarget.OnRecieve(parse[2], transform.parent.gameObject, parse[3]));
			}  else if (parse [0] == "none") {
				float.TryParse (parse [1], out noneTimer);
			} else if (parse [0] == "destroy") {
				Destroy (gameObject);
			}  
			
			// change starts the component whose animName matches field 1 and stops all the others.
			// The index is not advanced, and stopped components restart from their first command
			// when started again.
			if (parse [0] == "change") {
				UtilAnimation[] anims = GetComponents<UtilAnimation> ();
				for (int i = 0; i < anims.Length; i++) {
					if (anims [i].animName == parse [1]) {
						anims [i].isAnimating = true;
					} else {
						anims [i].isAnimating = false;
					}
				}
			} else {
				animCnt++;
			}
		}
	}

	private void CommandColor(string[] parse) {
		float r = 0f;
		float g = 0f;
		float b = 0f;
		float a = 0f;

		// Fields 1 to 4 are r, g, b and a in 0..1; a field that does not parse becomes 0.
		float.TryParse(parse[1], out r); 
		float.TryParse(parse[2], out g);
		float.TryParse(parse[3], out b);
		float.TryParse(parse[4], out a);

		uiimage.color = new Color(r,g,b,a);
	}

	private void CommandMove(string[] parse) {
		// A coordinate prefixed with r is relative to the parent's current position: r10 with
		// parent x 50 gives 60. Any other value that does not parse becomes 0.
		if (!float.TryParse(parse [1], out sx)) {
			if (parse [1] [0] == 'r') {
				float.TryParse (parse [1].Replace ("r", string.Empty), out sx);
				sx = sx + transform.parent.localPosition.x;
			}
		}

		if (!float.TryParse (parse [2], out sy)) {
			if (parse [2] [0] == 'r') {
				float.TryParse (parse [2].Replace ("r", string.Empty), out sy);
				sy = sy + transform.parent.localPosition.y;
			}
		}
		if (!float.TryParse (parse [3], out gx)) {
			if (parse [3] [0] == 'r') {
				float.TryParse (parse [3].Replace ("r", string.Empty), out gx);
				gx = gx + transform.parent.localPosition.x;
			}
		}
		if (!float.TryParse (parse [4], out gy)) {
			if (parse [4] [0] == 'r') {
				float.TryParse (parse [4].Replace ("r", string.Empty), out gy);
				gy = gy + transform.parent.localPosition.y;
			}
		}
		// Field 5 is the duration in seconds, which Update counts down.
		float.TryParse(parse[5], out dt);
		moveTimer = dt;
	}

}
