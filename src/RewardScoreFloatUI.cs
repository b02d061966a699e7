/*
 * A floating score label that destroys itself when its Animation clip ends. Until then it drifts
 * in a random horizontal direction through its Rigidbody velocity, slowing from floatSpeed to zero
 * over animationDuration.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardScoreFloatUI : MonoBehaviour {

	[Header("Texts")]
	public Text TextScore;

	private float timer = 0;
	private Rigidbody rgBody;
	private Vector3 originVelocity;

	[Header("Float animation")]
    public float floatSpeed = 3f;
    public float animationDuration = 1f;

	void Start () {
		Destroy(gameObject, gameObject.GetComponent<Animation>().clip.length);
		rgBody = gameObject.GetComponent<Rigidbody>();
		
		SetFloatAnimationSpeed();

	}

	void SetFloatAnimationSpeed()
    {
        Vector2 randomDirection = Random.insideUnitCircle.normalized;
        originVelocity = new Vector3(randomDirection.x, 0, randomDirection.y);
    }

    void Update()
    {
        if (timer < animationDuration)
        {
            // Example: with floatSpeed 3, the speed at half the duration is 1.5. Once timer
            // reaches animationDuration, the velocity is no longer written.
            float velocity = Mathf.Lerp(floatSpeed, 0, timer / animationDuration);
            rgBody.velocity = originVelocity * velocity;

            timer += Time.deltaTime;
        }
    }

	public void SetText(string text) {
		TextScore.text = text;		
	}
}
