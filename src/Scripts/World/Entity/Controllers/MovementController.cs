/*
 * Moves a Rigidbody2D entity by setting its velocity along a direction at currentSpeed, and turns
 * it at a capped rate. currentSpeed is baseSpeed plus "mSpeed" minus "mSlow", floored at minSpeed.
 * It is recomputed when those attributes change and on lock or unlock. Slowed or locked bodies get
 * five times their original mass. OnMove fires only after movement has lasted past a short buffer,
 * and registered movement operators can be switched on or off together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class MovementController : MonoBehaviour
{
    [SerializeField] private float baseSpeed = 2;
    [SerializeField] private float rotationSpeed = 270f;
    [SerializeField] private bool lookAtMoveDirection = true;

    private float currentSpeed;
    private bool isMovementLocked;
    private GraphicsContainer graphics;
    private AttributeController attributeController;

    public System.Action OnMove;
    /// <summary>
    /// Floor for currentSpeed; Awake sets it to 0 when baseSpeed is not positive, so a zero-speed
    /// entity is not pushed to 0.5.
    /// </summary>
    private float minSpeed = 0.5f;
    public float OriginalMass;
    public Rigidbody2D Body;
    private RigidbodyType2D bodyType;
    private bool isMoving;
    private bool isSlowed = false;
    /// <summary>
    /// Time before which OnMove is held back. LateUpdate pushes it 0.1 s ahead on every frame
    /// without movement.
    /// </summary>
    private float movementBufferTimer = 0;

    public bool CanMove() => !isMovementLocked;
    public float GetBaseSpeed() => baseSpeed;
    public float GetSpeed() => currentSpeed;
    public bool IsSlowed() => isSlowed;

    public void SetMinMovement(float newValue)
    {
        minSpeed = newValue;
    }

    void Awake()
    {
        Body = GetComponent<Rigidbody2D>();
        // Mass and body type are captured before any change. UpdateSpeed multiplies from this
        // mass, and UnlockMovement restores this body type.
        OriginalMass = Body.mass;
        bodyType = Body.bodyType;
        attributeController = gameObject.GetComponentPlugged<AttributeController>();
        graphics = gameObject.GetComponentPlugged<GraphicsContainer>();

        if (baseSpeed <= 0f) { minSpeed = 0f; }
    }

    IEnumerator Start()
    {
        // Until the first UpdateSpeed, currentSpeed stays 0 unless a lock or unlock has already
        // recomputed it.
        attributeController.OnAttributeChange += UpdateSpeed;

        yield return null; //Esperando a que los scripts pregunten por sus modificadores
        UpdateSpeed();
    }

    public void RegisterOperator(MovementOperator mOperator)
    {
        // Ignores duplicates, so an operator can register repeatedly.
        if (!movementOperators.Contains(mOperator))
        {
            movementOperators.Add(mOperator);
        }
    }

    public void RemoveOperator(MovementOperator mOperator)
    {
        movementOperators.Remove(mOperator);
    }

    public void SetOperators(bool newState)
    {
        // Toggles the active state of each registered operator's GameObject.
        foreach (var item in movementOperators)
        {
            item?.gameObject?.SetActive(newState);
        }
    }

    public void LockMovement(bool hardStop = false)
    {
        if (graphics)
        {
            graphics.StopMovement();
        }
        // Velocity is zeroed only for dynamic bodies. A hard stop also switches to Kinematic, and
        // UpdateSpeed then raises the mass to 5x.
        if (Body.bodyType == RigidbodyType2D.Dynamic)
        {
            Body.velocity = Vector2.zero;
        }
        isMovementLocked = true;

        if (hardStop)
        {
            Body.bodyType = RigidbodyType2D.Kinematic;
        }

        UpdateSpeed();
    }

    public void UnlockMovement()
    {
        if (graphics)
        {
            graphics.StartMovement();
        }

        // Restores the saved body type even when the lock was not a hard stop.
        if (Body)
        {
            Body.bodyType = bodyType;
        }

        isMovementLocked = false;
        UpdateSpeed();
    }

    public void Move(Vector2 direction, float moveBoost = 0)
    {
        if (isMovementLocked) { return; }

        // A zero direction stops the body at once instead of keeping its last velocity.
        if (direction == Vector2.zero)
        {
            Body.velocity = Vector2.zero;
            return;
        }

        //Direccion de movimiento
        float totalSpeed = currentSpeed + moveBoost;
        // Normalizing keeps speed independent of input length: speed 2 plus boost 1 gives a
        // velocity of magnitude 3 in any direction.
        Body.velocity = direction.normalized * totalSpeed;

        //Orientacion
        if (graphics && lookAtMoveDirection)
        {
            graphics.LookAt(transform.position + (Vector3)direction);
        }

        isMoving = true;

        // Fires only when movement has carried on for more than 0.1 s since the last idle frame,
        // so one-frame nudges do not raise OnMove.
        if (Time.time > movementBufferTimer)
        {
            OnMove?.Invoke();
        }
    }

    void LateUpdate()
    {
        if (!isMoving)
        {
            movementBufferTimer = Time.time + 0.1f;
        }
        
        // Cleared every frame, so Move must be called each frame to count as continuous movement.
        isMoving = false;
    }

    public void Rotate(Vector2 direction)
    {
        if (isMovementLocked) { return; }

        if (direction == Vector2.zero) { return; }

        //Direccion de movimiento
        var target = Helper.GetAngleFromVector(direction);
        // Turns at most rotationSpeed degrees per second: 270 at 60 fps is 4.5 degrees per frame.
        target = Mathf.MoveTowardsAngle(transform.eulerAngles.z, target, rotationSpeed * Time.deltaTime);

        var angle = new Vector3(0.0f, 0.0f, target);
        transform.eulerAngles = angle;
    }

    public void RotateAngle(float angle)
    {
        if (isMovementLocked) { return; }

        // An angle of exactly 0 is ignored, so this cannot rotate toward 0 degrees.
        if (angle == 0) { return; }

        var target = Mathf.MoveTowardsAngle(transform.eulerAngles.z, angle, rotationSpeed * Time.deltaTime);
        var angleV = new Vector3(0.0f, 0.0f, target);
        transform.eulerAngles = angleV;
    }

    void UpdateSpeed(string attKey)
    {
        // Ignores changes to any other attribute.
        if (attKey != "mSpeed" && attKey != "mSlow") { return; }

        UpdateSpeed();
    }

    public void UpdateSpeed()
    {
        // Acumula los atributos de movimiento
        var moveInjector = attributeController.GetAttribute("mSpeed");
        var slowInjector = attributeController.GetAttribute("mSlow");

        // Counts as slowed when "mSlow" has any positive flat or multiplier part.
        isSlowed = (slowInjector.Flat > 0 || slowInjector.Mult > 0);

        Body.mass = (isSlowed || isMovementLocked) ? OriginalMass * 5 : OriginalMass;

        var output = new AttributeValue(baseSpeed, 0) + moveInjector - slowInjector;
        // When the combined value drops below minSpeed, the floor wins: 0.2 becomes 0.5 with the
        // default floor.
        currentSpeed = Mathf.Max(output.Value, minSpeed);
    }

    /// <summary>
    /// Initialized at construction, so the operator methods can use it before Awake.
    /// </summary>
    private readonly List<MovementOperator> movementOperators = new List<MovementOperator>();
}
