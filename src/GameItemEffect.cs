/*
 * Gives a dropped item an idle animation: it rotates only while its renderer is on screen, and it
 * bobs by tweening its local position between y offsets 0 and 0.3. Float flips direction on each
 * call, and Start triggers the first float for the two float effects. Play and Stop switch both
 * the rotation and the tween. Rotation is the rotation vector times deltaTime times rotateSpeed;
 * for example, (0,1,0) at speed 90 turns 90 degrees per second about Y.
 */
using UnityEngine;

public class GameItemEffect : MonoBehaviour
{
	private enum Effect
	{
		Rotate,
		Float,
		RotateAndFloat
	}

	private Transform myTransform;

	[SerializeField]
	private GameItemEffect.Effect effect;

	[SerializeField]
	private Vector3 rotation = Vector3.up;

	[SerializeField]
	private float rotateSpeed = 1f;

	[SerializeField]
	private float minFloatHeight;

	[SerializeField]
	private float maxFloatHeight = 1f;

	[SerializeField]
	private float floatSpeed = 1f;

	private float nowFloatHeight;

	/// <summary>
	/// 0 means the next Float goes up and 1 means it goes down.
	/// </summary>
	private int floatState;

	[SerializeField]
	private TweenPosition tweenPosition;

	private bool visible;

	private void Start()
	{
		this.myTransform = base.transform;
		this.nowFloatHeight = this.myTransform.localPosition.y;
		GameItemEffect.Effect effect = this.effect;
		switch (effect)
		{
		case GameItemEffect.Effect.Rotate:
			break;
		case GameItemEffect.Effect.Float:
			this.Float();
			break;
		default:
			if (effect == GameItemEffect.Effect.RotateAndFloat)
			{
				this.Float();
			}
			break;
		}
	}

	/// <summary>
	/// The Float effect does nothing here because its motion comes entirely from the tween.
	/// </summary>
	private void Update()
	{
		if (this.visible)
		{
			GameItemEffect.Effect effect = this.effect;
			switch (effect)
			{
			case GameItemEffect.Effect.Rotate:
				this.Rotate();
				break;
			default:
				if (effect == GameItemEffect.Effect.RotateAndFloat)
				{
					this.Rotate();
				}
				break;
			case GameItemEffect.Effect.Float:
				break;
			}
		}
	}

	/// <summary>
	/// Unity calls these only when a Renderer is on the same GameObject; without one, visible stays
	/// false and nothing rotates.
	/// </summary>
	private void OnBecameVisible()
	{
		this.visible = true;
	}

	private void OnBecameInvisible()
	{
		this.visible = false;
	}

	public void Play()
	{
		base.enabled = true;
		// The tween is optional here, but FloatUp and FloatDown require it.
		if (this.tweenPosition)
		{
			this.tweenPosition.enabled = true;
		}
	}

	public void Stop()
	{
		base.enabled = false;
		if (this.tweenPosition)
		{
			this.tweenPosition.enabled = false;
		}
	}

	private void Rotate()
	{
		this.myTransform.Rotate(this.rotation * Time.deltaTime * this.rotateSpeed);
	}

	public void Float()
	{
		if (this.floatState == 0)
		{
			this.FloatUp();
		}
		else
		{
			this.FloatDown();
		}
	}

	private void FloatUp()
	{
		this.floatState = 1;
		this.tweenPosition.from = new Vector3(0f, 0f, 0f);
		this.tweenPosition.to = new Vector3(0f, 0.3f, 0f);
		// ResetToBeginning makes the tween restart from the newly assigned start point instead of
		// continuing from where it stopped.
		this.tweenPosition.ResetToBeginning();
		this.tweenPosition.Play();
	}

	private void FloatDown()
	{
		this.floatState = 0;
		this.tweenPosition.from = new Vector3(0f, 0.3f, 0f);
		this.tweenPosition.to = new Vector3(0f, 0f, 0f);
		this.tweenPosition.ResetToBeginning();
		this.tweenPosition.Play();
	}
}
