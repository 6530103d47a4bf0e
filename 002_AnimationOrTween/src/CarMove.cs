using UnityEngine;
using System.Collections;

/// <summary>
/// Drives a car by applying torque to the wheel rigidbodies, shifts the centre of mass with
/// direction, and drives the engine pitch.
/// </summary>
public class CarMove : MonoBehaviour
{
    // переменные классов, что будут прицеплены
    public GameObject Car;
    public GameObject CarBody;


    public Rigidbody2D rigidbody;    
    /// <summary>
    /// центр масс для движения вперед
    /// </summary>
    public Transform CenterOfMassForward;
    public Transform CenterOfMassCenter;
    /// <summary>
    /// центр масс для движения назад
    /// </summary>
    public Transform CenterOfBackward;
    private Vector3 savedCOMPos; 
    /// <summary>
    /// префабб для эффекта пыли с машин
    /// </summary>
    public GameObject Smoke;
    /// <summary>
    /// наблюдаемый префаб
    /// </summary>
    public Transform followTarget;

    /// <summary>
    /// управляется ли игроком
    /// </summary>
    public bool UserControlled = false;

    /// <summary>
    /// текущая скорость: актуальная
    /// </summary>
    public int CurrentSpeedInKmph = 0;

    private float Velocity = 0; // скорость колес (линейная)
    private ParticleAnimator SmokeEmmiter; // аниматор частиц дыма
    private float CurrentVelocity = 0; // текущая скорость

    public static bool CarHandbrake = false;
    public static bool CarFlip = false;
    public static bool Reset = false;

    /// <summary>
    /// колеса
    /// </summary>
    public GameObject[] Wheels;
    /// <summary>
    /// радиусы колес
    /// </summary>
    public float[] WheelRadius;

    /// <summary>
    /// ось X
    /// </summary>
    public static float axisH = 0;
    /// <summary>
    /// ось Y
    /// </summary>
    public static float axisV = 0;
    int H = 0;

    public int MaxSpeed = 130;
    public float Acceleration = 15f;
    /// <summary>
    /// множитель максимальной скорости во время буста
    /// </summary>
    public float SpeedBoostMul = 1.5f;
    /// <summary>
    /// множитель ускорения во время буста
    /// </summary>
    public float AccelerationBoostMul = 1.5f;        
    /// <summary>
    /// коррекция изменения тона двигателя (зависит от скорости)
    /// </summary>
    public float pitchIncrKof = 0.5f;
    /// <summary>
    /// максимальный тон двигателя
    /// </summary>
    public float maxPitch = 1.8f;
    /// <summary>
    /// минимальный тон двигателя
    /// </summary>
    public float minPitch = 1.0f;
    public float rotationForce;
    private bool inAir;
    /// <summary>
    /// префаб азота
    /// </summary>
    public ParticleSystem nos;
    /// <summary>
    /// префаб звука двигателя
    /// </summary>
    public AudioSource engineSound;
    /// <summary>
    /// префаб звука азота
    /// </summary>
    public AudioSource nosSound;

    /// <summary>
    /// Awake runs before Start, so WheelRadius is allocated before Start fills it. This array must
    /// match Wheels in length.
    /// </summary>
    private void Awake()
    {
        // Если заглушен звук
        if (PlayerPrefs.GetInt("Sound", 1) != 1)
        {
            engineSound.Stop();
        }
        SmokeEmmiter = Smoke.GetComponent<ParticleAnimator>();
        // Создаем массив разреов колес
        WheelRadius = new float[Wheels.Length];
    }

    private void Start()
    {
        // Сброс настроек
        CarHandbrake = false;
        CarFlip = false;
        Reset = false;
        inAir = false;
        axisH = 0;
        // центр масс ставится в центр машины
        rigidbody.centerOfMass = CenterOfMassCenter.localPosition;

        // Определяется радиус коленс
        for (int i = 0; i <= Wheels.Length - 1; i++)
        {
            // Each wheel needs a CircleCollider2D. Its radius scales the torque applied to that
            // wheel.
            WheelRadius[i] = Wheels[i].GetComponent<CircleCollider2D>().radius;
        }

        // On the "Start" scene there is no input handling; the wheels spin on their own in
        // FixedUpdate.
        if (Application.loadedLevelName != "Start")
        {
            CalculateVelocity();
        }
    }

    private void FixedUpdate()
    {
        if (Application.loadedLevelName != "Start")
        {
            CalculateVelocity();
        }

        // обновление скорости
        GetCurrentspeed();

        // на стартовой сцене колёса крутятся сами
        if (Application.loadedLevelName == "Start")
        {
            for (int i = 0; i <= Wheels.Length - 1; i++)
            {
                // Fixed idle spin. For example, radius 0.5 gives -0.2 * 0.5 * 30 = -3 torque.
                Wheels[i].GetComponent<Rigidbody2D>().AddTorque(-0.2f * WheelRadius[i] * 30);
            }
        }

        // вращение колёс под управлением игрока
        if (UserControlled)
        {
            for (int i = 0; i <= Wheels.Length - 1; i++)
            {
                // Torque grows with Velocity and shrinks with wheel radius. For example, Velocity
                // 3 and radius 0.5 give -0.2 * (3 / 0.5 * 10) = -12.
                Wheels[i].GetComponent<Rigidbody2D>().AddTorque(-0.2f * ((Velocity / WheelRadius[i]) * 10));
            }
        }
    }

    private void Update()
    {
        Vector3 newForce = SmokeEmmiter.force;
        newForce.Set(SmokeEmmiter.force.x, Velocity * 20, SmokeEmmiter.force.z); // Изменения х не происходит
        SmokeEmmiter.force = newForce;
    }

    #region Public

    /// <summary>
    /// Получаем входные данные
    /// </summary>
    float InputGetAxis(string axis)
    {
        float axisValue = Input.GetAxis(axis);
        // Below a 0.005 dead zone the physical axis counts as idle. The static axisH / axisV
        // values set from code are used instead.
        if (Mathf.Abs(axisValue) > 0.005f)
        {
            return axisValue;
        }
        else
        {
            // если ось не отклонена, берём сохранённое значение оси
            if (axis == "Horizontal")
                return axisH;
            if (axis == "Vertical")
                return axisV;
        }
        return 0.0f;
    }

    void CalculateVelocity()
    {
        // Only the horizontal axis steers the car. A zero value leaves the movement state
        // untouched.
        float horizontal = InputGetAxis("Horizontal");

        if (horizontal != 0)
        {
            setMovement(horizontal);
        }
    }

    /// <summary>
    /// direction is -1..1. Zero starts lowering the engine pitch; any other value raises it.
    /// </summary>
    public void setMovement(float direction)
    {
        if (direction != 0)
        {
            if (engineSound.pitch < maxPitch)
            {
                engineSound.pitch += Time.deltaTime * pitchIncrKof;
            }
            // This stops a running reducePitch so it cannot pull the pitch down while the engine
            // is under load.
            StopAllCoroutines();
        }
        else
        {
            StartCoroutine(reducePitch());
        }

        // Ground driving only. In the air, input rotates the body instead.
        if (!inAir)
        {
            if (direction > 0)
            {
                rigidbody.centerOfMass = CenterOfMassForward.localPosition;
            }
            else if (direction < 0)
            {
                rigidbody.centerOfMass = CenterOfBackward.localPosition;
            }
            // When input opposes the current horizontal motion, the wheels are locked by
            // fixedAngle, which acts as a brake.
            if (CarBody.GetComponent<Rigidbody2D>().velocity.x > 0 && direction < 0 ||
                CarBody.GetComponent<Rigidbody2D>().velocity.x < 0 && direction > 0)
            {
                for (int i = 0; i <= Wheels.Length - 1; i++)
                {
                    Wheels[i].GetComponent<Rigidbody2D>().fixedAngle = true;
                }
            }
            else
            {
                for (int i = 0; i <= Wheels.Length - 1; i++)
                {
                    Wheels[i].GetComponent<Rigidbody2D>().fixedAngle = false;
                }

                // Above MaxSpeed (in km/h) Velocity drops to zero, so the wheels get no drive
                // torque until speed falls.
                if (CurrentSpeed > MaxSpeed)
                {
                    Velocity = 0;
                }
                else
                {
                    // For example, Acceleration 15, direction 1 and deltaTime 0.02 give 15 * 1 *
                    // 0.02 * 10 = 3.
                    CurrentVelocity = Acceleration * direction * Time.deltaTime * 10;
                    Velocity = Mathf.Clamp(CurrentVelocity, -MaxSpeed, MaxSpeed);
                }
            }
        }
        else
        {
            CarBody.GetComponent<Rigidbody2D>().AddTorque(-direction *
                rotationForce / 2);
        }
    }

    IEnumerator reducePitch()
    {
        // Lowers the pitch each frame down to 1.0, then sets it to exactly 1.0.
        while (engineSound.pitch > 1.0f)
        {
            engineSound.pitch -= Time.deltaTime * pitchIncrKof;
            yield return null;
        }
        engineSound.pitch = 1.0f;
    }
    
    /// <summary>
    /// поставить машину ровно в заданной точке
    /// </summary>
    /// <param name="position"></param>
    public void FlipCar(Vector3 position)
    {
        // Resets rotation and moves the body to position. BGWrap.Start is called again so the
        // backgrounds follow the new position.
        CarBody.transform.localEulerAngles = Vector3.zero;
        CarBody.transform.position = position;
        FindObjectOfType<BGWrap>().Start();
    }

    void GetCurrentspeed()
    {
        // Converts m/s to km/h. For example, 10 m/s gives 36.
        CurrentSpeed = (int)(CarBody.GetComponent<Rigidbody2D>().velocity.magnitude * 3.6f);
        CurrentSpeedInKmph = CurrentSpeed;
    }

    void ChangeAxisH(float par)
    {
        axisH = par;
    }

    public void Boost(bool activation)
    {
        if (activation)
        {
            if (PlayerPrefs.GetInt("Sound", 1) == 1) nosSound.Play(); 
            nos.Play();
            // Calls must be paired with Boost(false). With defaults, MaxSpeed 130 becomes 195 and
            // Acceleration 15 becomes 15 * 1.5 * 2 = 45.
            MaxSpeed = Mathf.RoundToInt(MaxSpeed * SpeedBoostMul);
            Acceleration = Acceleration * AccelerationBoostMul * 2;
        }
        else if (!activation)
        {
            nosSound.Stop();
            nos.Stop();
            // Undoes the boost. For example, 195 / 1.5 gives 130 and 45 / 1.5 / 2 gives 15.
            MaxSpeed = Mathf.RoundToInt(MaxSpeed / SpeedBoostMul);
            Acceleration = Acceleration / AccelerationBoostMul / 2;
        }
    }

    /// <summary>
    /// машина оторвалась от земли
    /// </summary>
    public void onEnterAir()
    {
        // The ground centre of mass is saved so onLeaveAir can restore it. Calling onLeaveAir
        // without a prior onEnterAir restores the default value.
        savedCOMPos = rigidbody.centerOfMass;
        rigidbody.centerOfMass = CenterOfMassCenter.localPosition;
        inAir = true;
        // Drive torque stops while airborne.
        Velocity = 0;
    }

    /// <summary>
    /// машина приземлилась
    /// </summary>
    public void onLeaveAir()
    {
        rigidbody.centerOfMass = savedCOMPos;
        inAir = false;
    }

    public void StopCar()
    {
        CurrentVelocity = 0;
        Velocity = 0;
        // With Acceleration at 0, every later setMovement yields zero Velocity until Acceleration
        // is set again.
        Acceleration = 0;
    }

    #endregion
    /// <summary>
    /// Static, so it holds the speed of whichever car updated last.
    /// </summary>
    public static int CurrentSpeed = 0;
}
