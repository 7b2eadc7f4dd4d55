/*
 * Plays a looping or one-shot script of comma-separated commands on a UI Text while isAnimating is
 * true. Update steps the script one command per interval; a "none" pause stops stepping and a
 * running fade takes over each frame until it ends. Movement started by "move" is interpolated by
 * Update on its own timer and keeps running during pauses and fades. Setting isAnimating to false
 * clears isInited, so the next start replays from the first command.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Util text animation.
/// </summary> 
[RequireComponent(typeof(Text))]
public class UtilTextAnimation : MonoBehaviour
{
	public bool isLoop = false;
	public bool isInited = false;
	public bool isAnimating = false;
	/// <summary>
	/// The command.
	/// color,r(0~1),g,b,a   色
	/// move,sx,sy,ex,ey,s   移動
	/// fadein,t        フェードイン
	/// fadeout,t       フェードアウト
	/// text,messege    テキスト
	/// interval,t      変更間隔
	/// send,target,msg 施設にメッセージを送信
	/// none,t    コマンド停止
	/// </summary>
	public string[] command;
	Text uiText;

	/// <summary>
	/// This starts at 0, so commands run one per frame until an "interval" command sets a delay.
	/// </summary>
	float changeIntervalTime = 0f;
	float animTimer = 0f;
	int animCnt = 0;
	float fadeinTimer = 0f;
	float fadeinTime = 0f;
	float fadeoutTimer = 0f;
	float fadeoutTime = 0f;
	float sx = 0f;
	float sy = 0f;
	float gx = 0f;
	float gy = 0f;
	float dt = 0f;
	float moveTimer = 0f;
	float noneTimer = 0f;

	/// <summary>
	/// Start() is called just after any of the Awake() methods is called.
	/// </summary>
	void Start()
	{
		uiText = GetComponent<Text>();
	}


	/// <summary>
	/// Update() is called every frame, if the MonoBehaviour is enabled.
	/// </summary>
	void Update()
	{
		if (isAnimating == false)
		{
			isInited = false;
			return;
		}

		//自分の初期化処理
		if (isInited == false)
		{
			isInited = true;
			changeIntervalTime = 0f;
			animTimer = 0f;
			animCnt = 0;
		}

		// A pause only stops command stepping; the movement below keeps going.
		if (noneTimer > 0f)
		{
			noneTimer -= Time.deltaTime;
			if (noneTimer <= 0f)
			{
				noneTimer = 0f;
			}
		}
		else
		{
			animTimer += Time.deltaTime;
			// While a fade is running, ParseTextCommand is called every frame so the alpha changes
			// smoothly.
			if (animTimer >= changeIntervalTime || fadeinTimer > 0f || fadeoutTimer > 0f)
			{
				animTimer = 0f;
				ParseTextCommand();
			}
		}

		//位置移動
		if (moveTimer > 0f)
		{
			moveTimer -= Time.deltaTime;
			if (moveTimer <= 0f)
			{
				transform.localPosition = new Vector3(gx, gy, 0f);
				moveTimer = 0f;
			}
			else
			{
				// t falls from 1 to 0, moving the position from start to goal. With dt 2 and 0.5 s
				// left, t is 0.25, so the text is 75% of the way.
				var t = moveTimer / dt;
				transform.localPosition = new Vector3(
					gx * (1f - t) + sx * t,
					gy * (1f - t) + sy * t,
					0f);
			}
		}
	}

	/// <summary>
	/// プロパティの変更コマンド
	/// </summary>
	private void ParseTextCommand()
	{
		if (fadeoutTimer > 0f)
		{
			fadeoutTimer -= Time.deltaTime;
			// Fades force the colour to white and change only alpha. No command is read until the
			// timer reaches zero.
			uiText.color = new Color(1f, 1f, 1f, fadeoutTimer / fadeoutTime);
			return;
		}
		if (fadeinTimer > 0f)
		{
			fadeinTimer -= Time.deltaTime;
			uiText.color = new Color(1f, 1f, 1f, 1f - (fadeinTimer / fadeinTime));
			return;
		}

		// When the script ends the index goes back to 0, so a looping script restarts from its
		// first command.
		if (animCnt >= command.Length)
		{
			animCnt = 0;

			//一度きりならそのまま止める
			if (isLoop == false)
			{
				isAnimating = false;
				return;
			}
		}

		// Each command runs through every matching if-block below. Unknown names do nothing but
		// still move to the next command.
		string[] parse = command[animCnt].Split(","[0]);

		if (parse[0] == "color")
		{
			//r,g,b,aの指定
			//color,r(0~1),g,b,a
			float r = 0f;
			float g = 0f;
			float b = 0f;
			float a = 0f;
			float.TryParse(parse[1], out r);
			float.TryParse(parse[2], out g);
			float.TryParse(parse[3], out b);
			float.TryParse(parse[4], out a);
			uiText.color = new Color(r, g, b, a);
		}

		if (parse[0] == "move")
		{
			//start x y goalx y 時間
			// move,sx,sy,gx,gy,s
			if (float.TryParse(parse[1], out sx) == false)
			{
				//現在位置を指定する
				if (parse[1][0] == 'p')
				{
					sx = this.transform.localPosition.x;
				}
				//現在位置からの相対値を指定する
				if (parse[1][0] == 'r')
				{
					float.TryParse(parse[1].Replace("r", string.Empty), out sx);
					sx = sx + this.transform.localPosition.x;
				}
			}
			if (float.TryParse(parse[2], out sy) == false)
			{
				//現在位置を指定する
				if (parse[2][0] == 'p')
				{
					sy = this.transform.localPosition.y;
				}
				//現在位置からの相対値を指定する
				if (parse[2][0] == 'r')
				{
					float.TryParse(parse[2].Replace("r", string.Empty), out sy);
					sy = sy + this.transform.localPosition.y;
				}
			}
			if (float.TryParse(parse[3], out gx) == false)
			{
				//現在位置を指定する
				if (parse[3][0] == 'p')
				{
					gx = this.transform.localPosition.x;
				}
				//現在位置からの相対値を指定する
				if (parse[3][0] == 'r')
				{
					float.TryParse(parse[3].Replace("r", string.Empty), out gx);
					gx = gx + this.transform.localPosition.x;
				}
			}
			if (float.TryParse(parse[4], out gy) == false)
			{
				//現在位置を指定する
				if (parse[4][0] == 'p')
				{
					gy = this.transform.localPosition.y;
				}
				//現在位置からの相対値を指定する
				if (parse[4][0] == 'r')
				{
					float.TryParse(parse[4].Replace("r", string.Empty), out gy);
					gy = gy + this.transform.localPosition.y;
				}
			}
			// The text jumps to the start point right away, and Update carries it to the goal over
			// parse[5] seconds.
			transform.localPosition = new Vector3(sx, sy, 0f);
			float.TryParse(parse[5], out dt);
			moveTimer = dt;
		}

		if (parse[0] == "fadein")
		{
			//フェードインしてコマンドを止める
			float.TryParse(parse[1], out fadeinTime);
			fadeinTimer = fadeinTime;
		}

		if (parse[0] == "fadeout")
		{
			//フェードアウトしてコマンドを止める
			float.TryParse(parse[1], out fadeoutTime);
			fadeoutTimer = fadeoutTime;
		}

		if (parse[0] == "text")
		{
			//文字列を変更する
			uiText.text = parse[1];
		}

		if (parse[0] == "interval")
		{
			//コマンドの更新間隔
			float.TryParse(parse[1], out changeIntervalTime);
		}

		if (parse[0] == "send")
		{
			//他のオブジェクトにメッセージを送る
			ExecuteEvents.Execute<IRecieverMessage>(
				GameObject.Find("BattleMainController"),
				null,
				(recieveTarget, y) =>
				{
					// The message name comes from the second field and its argument from the
					// third; the receiver is found by object name.
					recieveTarget.OnRecieve(
						parse[1],
						this.transform.gameObject,
						parse[2]);
				});
		}

		if (parse[0] == "none")
		{
			//少し処理を止める
			float.TryParse(parse[1], out noneTimer);
		}

		if (parse[0] == "destroy")
		{
			//自身を破棄する
			Destroy(this.gameObject);
		}

		animCnt++;
	}




}
