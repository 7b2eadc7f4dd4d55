/*
 * Drives a pooled coin effect. On enable it resets to the local origin and gets a random upward
 * kick. For two seconds it falls under gravity and bounces at y -80. Then it homes in on GoalPos
 * with growing speed and deactivates itself once within goalDis, or four seconds after homing
 * began.
 */
using UnityEngine;

public class EffectGold : MonoBehaviour {
    public Vector3 firstForce;
    public Vector2 GoalPos;
    public float goalDis;
    public float rot;
    private float timer;
    private float speed;
    private float destroyTimer;
    private float gravity = -1.3f;
    private float destroyTime = 4f;

    void OnEnable() {
        timer = 2;
        speed = 0;
        destroyTimer = 0;

        transform.localPosition = new Vector3(0,0,-5);
        // Velocity is per frame, not scaled by deltaTime: x in [-5, 5], y in [5, 20].
        firstForce = new Vector3(Random.Range(-5.0f, 5.0f), Random.Range(5.0f, 20.0f), 0f);
        rot = Mathf.Atan2(GoalPos.y, GoalPos.x);
    }

    void Update() {

        // On the first homing frame destroyTimer is armed to destroyTime, and the object is
        // deactivated when that runs out, even if the goal was not reached.
        if(timer <= 0) {
            
            if (destroyTimer > 0) {
                destroyTimer -= Time.deltaTime;
                if (destroyTimer <= 0) {
                    this.gameObject.SetActive(false);
                }
            } else {
                destroyTimer = destroyTime;
            }


            // apply position
            Vector3 v = transform.localPosition;
            if (Vector2.Distance(new Vector2(v.x, v.y), GoalPos) <= goalDis) {
                this.gameObject.SetActive(false);
			} else {
                // Each frame moves speed units along the previous heading and then re-aims at the
                // goal. Speed is added after the move, so step lengths run 0, 0.9, 1.8...
                v += new Vector3(speed * Mathf.Cos(rot), speed * Mathf.Sin(rot), 0);
                rot = Mathf.Atan2(GoalPos.y - v.y, GoalPos.x - v.x);
                speed += 0.9f;
                transform.localPosition = v;
            }
        } else {
            timer -= Time.deltaTime;
            // apply gravity
            Vector3 v = transform.localPosition;
            // Below y -80 the coin bounces: vertical velocity flips and keeps 80%, and horizontal
            // velocity halves.
            if (v.y < -80) {
                firstForce.x = firstForce.x * 0.5f;
                firstForce.y = -firstForce.y * 0.8f;
			} else {
                firstForce.y += gravity;
            }
            v += firstForce;
            transform.localPosition = v;
        }
    }
}
