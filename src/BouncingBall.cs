/*
 * Moves a metaball around inside its parent box. Each frame, Update eases the local position from
 * the point last reached toward a random target. When the current leg's random duration has
 * passed, it picks a fresh target and duration. A separate updatePosition moves the ball in world
 * space along a direction vector and reflects that direction off the container's faces. It relies
 * on Start having found the parent Container.
 */
using UnityEngine;

public class BouncingBall : MetaBall
{
	public float speed;

	private Container container;
	private Vector3 direction;
	private Vector3 originalLocalPosition;
	private Vector3 targetLocalPosition;
	/// <summary>
	/// Starts above duration, so the first Update picks a new target at once.
	/// </summary>
	private float timer = 7.0f;
	private float duration = 1.0f;


	// Use this for initialization
	public override void Start()
	{
		base.Start();
		direction = Random.onUnitSphere;
		container = GetComponentInParent<Container>();
		// Origin and target start equal, so the first interpolation leaves the ball where it
		// already is.
		originalLocalPosition = targetLocalPosition = transform.localPosition;
	}

	// Update is called once per frame
	public void Update()
	{
        GoToRandomPositionInSideScaleOfParent();
	}

    public void GoToRandomPositionInSideScaleOfParent()
    {
		// Vector3.Lerp clamps t to [0,1], so an overshoot lands exactly on the target; timer 1.2
		// with duration 1 gives f 1.2, clamped to 1.
		float f = timer / duration;
	
		transform.localPosition = Vector3.Lerp(originalLocalPosition, targetLocalPosition, f);

		// The check runs after the Lerp, so the new leg's origin is the target just reached.
		if(duration < timer)
		{
			timer = 0.0f;
			duration = Random.Range(0.5337f, 2.337f);
			originalLocalPosition = transform.localPosition;
			// Each axis is drawn from the parent's half-scale, inset by 0.1 at the low end and 0.4
			// at the high end; a parent x-scale of 4 gives -1.9 to 1.6.
			targetLocalPosition = new Vector3(Random.Range(-transform.parent.localScale.x * 0.5f + 0.1f, transform.parent.localScale.x * 0.5f-0.4f),
			                                  Random.Range(-transform.parent.localScale.y * 0.5f + 0.1f, transform.parent.localScale.y * 0.5f - 0.4f),
			                                  Random.Range(-transform.parent.localScale.z * 0.5f + 0.1f, transform.parent.localScale.z * 0.5f - 0.4f));
		}
		// This runs after the reset, so a new leg begins with this frame's delta already counted.
		timer += Time.deltaTime;
    }

	/// <summary>
	/// The box is centred on the container's position, with half its localScale as extents, shrunk
	/// by radius plus safeZone. Crossing a face nudges the ball 0.01 inward and mirrors direction
	/// about that face's normal, so (1,0,0) becomes (-1,0,0) at the +x face. The ball then advances
	/// by direction * speed * dt.
	/// </summary>
	public void updatePosition(float dt)
	{
		float px = transform.position.x;
		float py = transform.position.y;
		float pz = transform.position.z;

		// Despite its name, this holds the box centre, not its minimum corner.
		Vector3 min = container.transform.position;
		Vector3 scl = container.transform.localScale;

		/// Basic way of keeping things inside the container box
		if (px + radius + container.safeZone > min.x + scl.x * 0.5f)
		{
			px -= 0.01f;
			direction = Vector3.Reflect(direction, Vector3.left);
		}
		else if (px - radius - container.safeZone < min.x - scl.x * 0.5f)
		{
			px += 0.01f;
			direction = Vector3.Reflect(direction, Vector3.right);
		}

		if (py + radius + container.safeZone > min.y + scl.y * 0.5f)
		{
			py -= 0.01f;
			direction = Vector3.Reflect(direction, Vector3.down);
		}
		else if (py - radius - container.safeZone < min.y - scl.y * 0.5f)
		{
			py += 0.01f;
			direction = Vector3.Reflect(direction, Vector3.up);
		}

		if (pz + radius + container.safeZone > min.z + scl.z * 0.5f)
		{
			pz -= 0.01f;
			direction = Vector3.Reflect(direction, Vector3.back);
		}
		else if (pz - radius - container.safeZone < min.z - scl.z * 0.5f)
		{
			pz += 0.01f;
			direction = Vector3.Reflect(direction, Vector3.forward);
		}

		transform.position = new Vector3(px, py, pz) + direction * speed * dt;
	}
}
