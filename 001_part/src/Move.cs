/*
 * Drives a 3D car by applying torque to each wheel's Rigidbody from horizontal input. It also
 * handles the handbrake, flip and reload keys, reports speed in km/h and scales the smoke particle
 * force. Static fields carry input and speed between this class, Gui and CarSoundController. Each
 * FixedUpdate calls CalculateVelocity (which sets Velocity and the direction flags), then
 * GetUserInput, then GetCurrentspeed, then applies the wheel torque. Every wheel needs both a
 * Rigidbody and a SphereCollider.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
public class Move : MonoBehaviour 
{
	public static float axisV;
	
	public GameObject Car;
	public GameObject CarBody;
	public GameObject CenterOfMass;
	public GameObject Smoke;
	public GameObject Ensemble; 
	
	public bool UserControlled = true;
	public int MaxSpeed = 130;
	public static int CurrentSpeed;
	public int CurrentSpeedInKmph;
	public float Acceleration = 15;
	private float Velocity;
	
	private ParticleAnimator SmokeEmmiter;
	private float CurrentVelocity;
	
	public static bool CarMoveLeft;
	public static bool CarMoveRight;
	public static bool CarHandbrake;
	public static bool CarFlip;
	public static bool Reset;
	
	public static float axisH;
	
	public GameObject[] Wheels;
	public float[] WheelRadius;
	public float[] WheelTorqueAmount;

	void Awake()
	{
		SmokeEmmiter = (ParticleAnimator)Smoke.GetComponent(typeof(ParticleAnimator));
		
		// Sized in Awake so Start can fill it; any values set in the inspector are replaced.
		WheelRadius = new float[Wheels.Length];
	}
	
	void Start()
	{
		CarMoveLeft = false;
		CarMoveRight = false;
		CarHandbrake = false;
		CarFlip = false;
		Reset = false;
		
		axisH = 0;

		CarBody.GetComponent<Rigidbody>().centerOfMass = CenterOfMass.transform.localPosition;
		
		for (int i=0; i <= Wheels.Length -1; i ++)
		{
			// The radius comes from each wheel's SphereCollider, and the torque below divides by
			// it.
			WheelRadius[i] = ((SphereCollider)Wheels[i].GetComponent(typeof(SphereCollider))).radius;
		}
		
		CalculateVelocity();
	}
	
	void FixedUpdate () 
	{	
		CalculateVelocity();
		GetUserInput();
		GetCurrentspeed();
		
		if (UserControlled == true)
		{	
			for (int i=0; i <= Wheels.Length -1; i ++)
			{
			// Torque is Velocity/radius times 10 about Vector3.back. For example, Acceleration 15,
			// axis 1 and a 0.02 s step give Velocity 3, and a 0.5 radius wheel then gets 60;
			// smaller wheels get more torque.
			Wheels[i].GetComponent<Rigidbody>().AddTorque(Vector3.back * (Velocity/WheelRadius[i]) * 10);
			}
		}
	}
	
	void Update () 
	{	
		// Upward smoke force is Velocity times 20, refreshed every frame from the last physics
		// value: a Velocity of 3 gives 60.
		float EmmitedSmoke  = (Velocity * 20);
		
		Vector3 force = SmokeEmmiter.force;
		force.y = EmmitedSmoke;
		SmokeEmmiter.force = force;
	}
	
	/// <summary>
	/// An axis reading whose magnitude is above 0.005 wins. Otherwise it falls back to the static
	/// values set by the touch UI, and any other axis name returns 0.
	/// </summary>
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
		if (Gui.TouchButtonsEnabledGlobal == true)
		{
			// Touch mode: Gui sets the direction flags, so they are left alone here. Velocity is
			// Acceleration × axis × deltaTime × 10, so the clamp at ±MaxSpeed only bites for large
			// Acceleration values.
			CurrentVelocity = Acceleration * InputGetAxis("Horizontal") * Time.deltaTime * 10;
            Velocity = Mathf.Clamp(CurrentVelocity, -MaxSpeed, MaxSpeed);
		}
		
		if (Gui.TouchButtonsEnabledGlobal == false)
		{
			CurrentVelocity = Acceleration * Input.GetAxis("Horizontal") * Time.deltaTime * 10;
        	Velocity = Mathf.Clamp(CurrentVelocity, -MaxSpeed, MaxSpeed);
			
			// Keyboard mode sets the direction flags from the raw axis sign, which
			// CarSoundController reads.
			if (Input.GetAxis("Horizontal") < 0)
			{
				CarMoveLeft = true;
				CarMoveRight = false;
			}	
			
			else if (Input.GetAxis("Horizontal") > 0)
			{
				CarMoveLeft = false;
				CarMoveRight = true;
			}	
			
			else
			{
				CarMoveLeft = false;
				CarMoveRight = false;
			}	
		}
	}
	
	public void GetUserInput()
	{
        // The wheels' rotation stays frozen while Space or the touch flag holds.
        if (Input.GetKey(KeyCode.Space) || CarHandbrake == true)
        {
            for (int i=0; i <= Wheels.Length -1; i ++)
			{
			Wheels[i].GetComponent<Rigidbody>().freezeRotation = true;
			}
        }
        else
        {
            CarHandbrake = false;
            for (int i=0; i <= Wheels.Length -1; i ++)
			{
			Wheels[i].GetComponent<Rigidbody>().freezeRotation = false;
			}
        }
        
        if (Input.GetKey(KeyCode.R))
            Application.LoadLevel(Application.loadedLevel);
		
        // Runs on every physics step while Z or the flip flag is held.
        if (Input.GetKey(KeyCode.Z) || CarFlip == true)
            FlipCar();	
    }
	
	public void FlipCar()
	{
		// LookRotation with the current forward and the default world up rights the car but keeps
		// its heading, and each call then lifts it 0.2 units.
		Ensemble.transform.rotation = Quaternion.LookRotation(Ensemble.transform.forward); 
		
		float y = Car.transform.position.y + 0.2f;
        Vector3 temp = Car.transform.position;
        temp.y = y;
        Car.transform.position = temp;
	}
	
	public void GetCurrentspeed()
	{
		// Multiplying m/s by 3.6 gives km/h, truncated to an int: 10 m/s shows as 36.
		CurrentSpeed = (int)(CarBody.GetComponent<Rigidbody>().velocity.magnitude * 3.6f);
		CurrentSpeedInKmph = CurrentSpeed;
	}
	
	/// <summary>
	/// Finds the parts by scene object name; Car and Wheels are not set here.
	/// </summary>
	public void Main()
	{
		CarBody = GameObject.Find("Body");
		CenterOfMass = GameObject.Find("CoM");
		Smoke = GameObject.Find("Smoke");
		Ensemble = GameObject.Find("Ensemble");
	}
}
