/*
 * Moves an object along the Slope spline through a parameter _time between 0 and 1, which falls as
 * Velocity grows. Each FixedUpdate decides whether the object touches the slope. When grounded, it
 * follows the surface and gains velocity from the spline's vertical slope; when airborne, it drops
 * by a cut-off each step and loses speed on landing. Hits, blasts and MaxTime change velocity or
 * position from outside, and subclasses react through the OnHit, OnLand, OnReached and OnRotated
 * hooks. Each object destroys itself on game over.
 */
using UnityEngine;

public class RollableObject : MonoBehaviour
{
	/// <summary>
	/// Shared multiplier on sliding speed for every rollable object.
	/// </summary>
	public static float Scale = 1;
	
	private float _time;
	private bool _grounded;
    private float _fallTime;

    /// <summary>
    /// _time drops by this times Velocity each step, so Velocity 100 at unit scales moves it 0.005
    /// along the slope.
    /// </summary>
    private float _slideSpeed = 0.00005f;
    public float displacementFactor;
    private Vector2 _lastPos;
    private bool _wasGrounded;
    private Vector2 _lastDir;
    private float _lastRot;
    private float _cirumference;
    public float radius = 0.5f;
    public Transform rollObject;
    private bool _setmaxTime;
    public float Velocity { get; private set; }
    public float LastHitTime { get; private set; }
    protected virtual float CutOff { get { return 0.05f; } }
    void Start()
    {
        OnBegin();
    }
    protected virtual void OnBegin()
    {
        _time = Slope.DetermineOffset(transform.position.x,radius);
        _cirumference = 2 * Mathf.PI * radius;
        _lastPos = transform.position;
        // Destroy unsubscribes before removing the object. Unity then calls OnDestroy again, and
        // removing a C# event handler that is already gone does nothing.
        StateMachine.OnGameOver += Destroy;
    }
    protected void Destroy()
    {
        OnDestroy();
        Destroy(gameObject);
    }
    protected virtual void OnDestroy()
    {
        StateMachine.OnGameOver -= Destroy;
    }
    void FixedUpdate()
    {
        if (TimeKeeper.Paused)
            return;
        // While on the slope, or for the one step after MaxTime, the parameter slides with
        // velocity. In the air it is found again from x plus the last step's x movement.
        if (_wasGrounded || _setmaxTime)
        {
            _time -=  _slideSpeed * Velocity * TimeKeeper.Scale * Scale;
        }
        else
        {
			_time = Slope.DetermineOffset(transform.position.x + _lastDir.x, radius);
        }
        _time = Mathf.Clamp(_time, 0f, 1f);
        Vector3 posOnSlope = Slope.GetPos(_time, radius);
        // The cut-off grows with time in the air, capped at 0.3. After 0.4 s it is 0.075 + 0.1 =
        // 0.175, or 0.105 when moving backward.
        float offset = Mathf.Min(_fallTime / 4f, 0.3f);
        float cutOff = 0.075f + offset;
        bool goingUp = _lastDir.y > 0;
        var lastPosY = _lastPos.y + _lastDir.y;
        if (Velocity < 0)
        {
            cutOff *= 0.6f;
        }
		bool withinCutOff = transform.position.y - cutOff < posOnSlope.y;
		// A rising object stays airborne while its projected height is more than the cut-off above
		// the surface, so a bounce is not snapped back down.
		if (!withinCutOff || (goingUp && lastPosY - cutOff > posOnSlope.y))
        {
            _grounded = false;
		}
		else
        {
			_grounded = true;
		}
        Vector3 newPos = transform.position;
        newPos.x = posOnSlope.x;
        if (_grounded == false)
        {
            _fallTime += Time.fixedDeltaTime;
            // While rising, the object continues last step's rise and then drops by the cut-off.
            if (_lastDir.y > 0) newPos.y = lastPosY;
            newPos.y -= cutOff;
        }
        else
        {
			float slopeVy = Slope.GetVel(_time, radius).y;
            // Positive vertical spline velocity is scaled by Slope.VelocityScale; negative values
            // are added unchanged.
            if(slopeVy > 0) slopeVy *= Slope.VelocityScale;
            Velocity += slopeVy;
            newPos.y = posOnSlope.y;
			if(!_wasGrounded)
            {
                // OnLand receives a value from 0 to 1: the cut-off offset divided by its 0.3 cap.
                OnLand(offset / 0.3f);
                Vector2 normal = Slope.FindPerpendicular(Slope.GetDir(_time, radius)).normalized;
                Vector2 normalized = _lastDir.normalized;
                Vector2 reflected = Vector3.Reflect(normalized, normal);
                // The incoming direction is reflected about the surface normal, and normPower
                // falls as the angle between incoming and reflected grows. A head-on drop (180
                // degrees) keeps nothing, while a glancing touch keeps almost all. Before that,
                // fall time times FallVelScale is added in the sign of the current velocity.
                var normPower = (180 - Vector2.Angle(normalized, reflected)) / 180f;
                Velocity += (_fallTime * Slope.FallVelScale) * Mathf.Clamp(Velocity * 100f, -1f, 1f);
                Velocity *= normPower;
                
                _fallTime = 0f;
			}
		}
        transform.position = newPos;
        // Near 1 the object is back at the start of the slope; at or below CutOff it has reached
        // the end.
        if (_time >= 0.99f)
        {
            OnReachedStart();
        }
        else if (_time <= CutOff)
        {
            OnReachedEnd();
        }
		// In the air the last rotation carries on, limited to 15 degrees per step.
		float rotAmount = Mathf.Clamp(_lastRot, -15f, 15f);
		if(_grounded)
        {
			float distToLast = Vector3.Distance(transform.position, _lastPos);
			// The object rolls without slipping: with radius 0.5 the circumference is about 3.14,
			// so moving 0.314 turns 36 degrees, negated when moving right.
			rotAmount = distToLast/_cirumference * 360f;
			if(transform.position.x > _lastPos.x)
            {
				rotAmount *= -1;
			}
		}
		OnRotated(rotAmount);
		_lastDir = (Vector2)transform.position - _lastPos; 
		_lastRot = rotAmount;
		_lastPos = transform.position;
		_wasGrounded = _grounded;
		if(_setmaxTime)
			_setmaxTime = false;
	}
    public virtual void OnHit()
    {

    }
    protected virtual void OnReachedStart()
    {

    }
    protected virtual void OnReachedEnd()
    {

    }
    protected virtual void OnLand(float fallSpeed)
    {

    }
    protected virtual void OnRotated(float amount)
    {
        rollObject.Rotate(0, 0, amount);
    }
    public void ApplyVelocity(float addVel, float normPower)
    {
        addVel *= displacementFactor;
        // Lerp clamps its factor, so the subtracted amount is -20 at Velocity 20 or less, 0 at 70,
        // and 20 at 120 or more. With addVel 8 after scaling, Velocity becomes 28, 8 or -12,
        // replacing the previous value.
        float subVelocity = Mathf.Lerp(-20f, 20f, (Velocity - 20f) / 100f);
        Velocity = addVel - subVelocity;
        LastHitTime = Time.time;
        // With normPower 1 and displacementFactor 0.8, volume is 0.7 and pitch is 0.9 × 0.95 =
        // 0.855.
        var volume = Mathf.Lerp(0.2f, 0.7f, normPower);
        // adjust pitch based on range modifier
        var pitch = Mathf.Lerp(0.7f, 0.9f, normPower) *  (1f - (1f - displacementFactor) * 0.25f);
        AudioManager.PlaySound(HammerLogic.hammer.hitSound, volume, pitch);
        OnHit();
    }
    /// <summary>
    /// Reaction to a blast
    /// </summary>
    public void ApplyExplosiveForce(float addVel, Vector3 point, float dist)
    {
        if (_grounded)
        {
            addVel *= displacementFactor;
            float subVelocity = Mathf.Lerp(-20f, 20f, (Velocity - 20f) / 100f);
            Velocity = addVel - subVelocity;
        }
        else
        {
            // When airborne, a blast only sets a last step of (1, 2). The next FixedUpdate then
            // treats the object as rising and, unless the slope is higher, lifts it 2 minus the
            // cut-off above its last position.
            _lastDir = new Vector2(1,2);
        }
        LastHitTime = Time.time;
        OnExploded();
    }
    protected virtual void OnExploded()
    {
    }
    public void MaxTime(float xPos)
    {
        // Moves the object to the slope point at xPos plus its radius without ever lowering _time.
        // _setmaxTime makes the next step keep this _time instead of searching again from x.
        var newTime = Slope.DetermineOffset(xPos + radius, radius);
        _time = Mathf.Max(newTime, _time);
        transform.position = Slope.GetPos(_time, radius);
        _setmaxTime = true;
    }
}
