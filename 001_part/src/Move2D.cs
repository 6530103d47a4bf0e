/*
 * 2D car driver on Rigidbody2D wheels with CircleCollider2D radii. Input that opposes the body's
 * horizontal motion locks the wheels as a brake. Drive is cut while CurrentSpeed exceeds MaxSpeed.
 * Optional lift-off torque turns the body in the air, and Boost scales MaxSpeed and Acceleration.
 * Unlike Move, the keyboard never sets the direction flags; they come from Gui2D or the public
 * setters, and FixedUpdate zeroes axisH when they disagree or are both off. Each step runs
 * CalculateVelocity, then GetUserInput, then GetCurrentspeed, then the wheel and body torque.
 */
using UnityEngine;

public class Move2D : MonoBehaviour 
{
	public static float axisV;
	private int H;
	
	public GameObject Car;
	public GameObject CarBody;
	public GameObject CenterOfMass;
	public GameObject Smoke;
	public GameObject Ensemble; 
	
	public float rotationForce;
	/// <summary>
	/// Set by ValueChange; while true, FixedUpdate turns the body from the horizontal input.
	/// </summary>
	private bool liftOff;
	
	private bool leftPressed;
	private bool rightPressed;
	
	public bool UserControlled = true;
	public int MaxSpeed = 130;
	public static int CurrentSpeed;
	public int CurrentSpeedInKmph;
	public float Acceleration = 15;
	public int SpeedBoostMul = 2;
	public int AccelerationBoostMul = 3;
	private float Velocity;
	
	private ParticleAnimator SmokeEmmiter;
	private float CurrentVelocity;
	
	public static bool CarMoveLeft;
	public static bool CarMoveRight;
	public static bool CarHandbrake;
	public static bool CarFlip;
	public static bool Reset;
	
	public GameObject[] Wheels;
	public float[] WheelRadius;
	public float[] WheelTorqueAmount;
	
	public static float axisH;
	
	void Awake()
	{
		SmokeEmmiter = (ParticleAnimator)Smoke.GetComponent(typeof(ParticleAnimator));
		
		// Sized before Start fills it from each wheel's CircleCollider2D.
		WheelRadius = new float[Wheels.Length];
	}
	
	void Start()
	{
		CarMoveLeft = false;
		CarMoveRight = false;
		CarHandbrake = false;
		CarFlip = false;
		Reset = false;
		liftOff = false;
		
		axisH = 0;

		CarBody.GetComponent<Rigidbody2D>().centerOfMass = CenterOfMass.transform.localPosition;
		
		for (int i=0; i <= Wheels.Length -1; i ++)
		{
			WheelRadius[i] = ((CircleCollider2D)Wheels[i].GetComponent(typeof(CircleCollider2D))).radius;
		}
		
		CalculateVelocity();
	}
	
	void FixedUpdate () 
	{	
		// With neither or both flags set, the touch fallback yields 0, so no drive comes from a
		// stale axisH; this has to run before CalculateVelocity reads it.
		if((CarMoveLeft == false && CarMoveRight == false) || (CarMoveLeft == true && CarMoveRight == true))
			axisH = 0;
			
		CalculateVelocity();
		GetUserInput();
		
		GetCurrentspeed();
		
		if (UserControlled == true)
		{	
			for (int i=0; i <= Wheels.Length -1; i ++)
			{
				// Torque is -0.2 × Velocity/radius × 10. Velocity 3 on a 0.5 radius wheel gives
				// -12, and negative 2D torque spins clockwise, so positive input rolls the car
				// right.
				Wheels[i].GetComponent<Rigidbody2D>().AddTorque(-0.2f * (Velocity/WheelRadius[i]) * 10);
									
			}
		}
		
		// Air control: with input 1 and rotationForce 5, the body gets 5 torque on this step.
		if(liftOff)
			CarBody.GetComponent<Rigidbody2D>().AddTorque(InputGetAxis("Horizontal") * rotationForce);
			
		// Cleared at the end of every step.
		leftPressed = false;
		rightPressed = false;
	}
	
	void Update () 
	{	
		float EmmitedSmoke  = (Velocity * 20);
		
		Vector3 force = SmokeEmmiter.force;
		force.y = EmmitedSmoke;
		SmokeEmmiter.force = force;
	}
	
	public float InputGetAxis(string axis)
	{
		float val = Input.GetAxis(axis);
		if (Mathf.Abs(val) > 0.005f)
			return val;
		else
		{
			switch (axis)
			{
				case "Horizontal":
					return axisH;
				case "Vertical":
					return axisV;
				default:		
					return 0f;
			}
		}
	}
	
	public void CalculateVelocity()
	{		
			// Both modes drive: InputGetAxis reads the axis first, then the touch-set axisH.
			// If braking
			if((CarBody.GetComponent<Rigidbody2D>().velocity.x > 0 && InputGetAxis("Horizontal") < 0) || (CarBody.GetComponent<Rigidbody2D>().velocity.x < 0 && InputGetAxis("Horizontal") > 0))
			{
				for (int i=0; i <= Wheels.Length -1; i ++)
				{
					Wheels[i].GetComponent<Rigidbody2D>().fixedAngle = true;
				}
				return;
			}
			else
			{
				for (int i=0; i <= Wheels.Length -1; i ++)
				{
					Wheels[i].GetComponent<Rigidbody2D>().fixedAngle = false;
				}
			}
			
			// CurrentSpeed is from the previous step, because GetCurrentspeed runs after this
			// method. Over the cap, Velocity is 0 and the wheels get no torque.
			if(CurrentSpeed > MaxSpeed)
            {
                Velocity = 0;
            }
            else
            {
                CurrentVelocity = Acceleration * InputGetAxis("Horizontal") * Time.deltaTime * 10;
                Velocity = Mathf.Clamp(CurrentVelocity, -MaxSpeed, MaxSpeed);
            }
	}

	/// <summary>
	/// Handles Space or the touch handbrake, reload on R and flip on Z, once per physics step.
	/// </summary>
	public void GetUserInput()
	{
        // Locks the wheels as braking does; CalculateVelocity frees them on the next step unless
        // braking, so letting go of the handbrake never undoes a brake lock.
        if (Input.GetKey(KeyCode.Space) || CarHandbrake == true)
        {
            for (int i=0; i <= Wheels.Length -1; i ++)
			{
			Wheels[i].GetComponent<Rigidbody2D>().fixedAngle = true;
			}
        }
        else
            CarHandbrake = false;
        
        if (Input.GetKey(KeyCode.R))
            Application.LoadLevel(Application.loadedLevel);
		
        if (Input.GetKey(KeyCode.Z) || CarFlip == true)
            FlipCar();	
    }
	
	public void FlipCar()
	{
		Ensemble.transform.rotation = Quaternion.LookRotation(Ensemble.transform.forward); 
		
		float y = Car.transform.position.y + 0.2f;
        Vector3 temp = Car.transform.position;
        temp.y = y;
        Car.transform.position = temp;
	}
	
	public void GetCurrentspeed()
	{
		// Magnitude includes vertical motion, so falling also raises the reading: 10 m/s shows as
		// 36 km/h.
		CurrentSpeed = (int)(CarBody.GetComponent<Rigidbody2D>().velocity.magnitude * 3.6f);
		CurrentSpeedInKmph = CurrentSpeed;
	}
    
    /// <summary>
    /// Switches the air-rotation torque on or off.
    /// </summary>
    public void ValueChange(bool value)
    {
        liftOff = value;
    }
	
	/// <summary>
	/// These setters write the static fields that FixedUpdate, InputGetAxis and
	/// CarSoundController2D read.
	/// </summary>
	public void MoveLeft(bool par)
	{
		CarMoveLeft = par;
	}
	
	public void MoveRight(bool par)
	{
		CarMoveRight = par;
	}
	
	public void ChangeAxisH(float par)
	{
		axisH = par;
	}
	
	/// <summary>
	/// Calls have to be paired: true then false returns MaxSpeed from 260 to 130, but two true
	/// calls compound it to 520. MaxSpeed uses integer division, so an odd value such as 131
	/// becomes 65 when divided by 2 without a matching multiply.
	/// </summary>
	public void Boost(bool activation)
	{
		if(activation == true)
		{
			MaxSpeed *= SpeedBoostMul;
			Acceleration *= AccelerationBoostMul;
		}
		else if(activation == false)
		{
			MaxSpeed /= SpeedBoostMul;
			Acceleration /= AccelerationBoostMul;
		}
	}
	
	/// <summary>
	/// Finds the 2D parts by scene object name; Car and Wheels are left as they are.
	/// </summary>
	public void Main()
	{
		CarBody = GameObject.Find("Body2D");
		CenterOfMass = GameObject.Find("CoM2D");
		Smoke = GameObject.Find("Smoke");
		Ensemble = GameObject.Find("Ensemble2D");
	}
}
