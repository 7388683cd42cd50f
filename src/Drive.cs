/*
 * Drives a truck with Unity wheel colliders and also runs its engine sound, dust particles,
 * speedometer needle and career-mode wear. Update calls the steering input chosen by
 * Options.useController, which sets the angle field, then steers the wheels from it. The throttle
 * and brake methods set motor torque only while the RaceControl go flag for the active side allows
 * it, and otherwise fall back to Released. In career races, throttle use wears down engineDamage
 * and the tyre value in Options.careerModeDamage, and SaveDamage writes these values back and
 * stores them for the selected chassis.
 */
using UnityEngine;

using System.Collections;

using System.Collections.Generic;



[System.Serializable]
public class Drive : MonoBehaviour {
	/// <summary>
	/// Indexes 0 and 1 are steered by the angle; indexes 2 and 3 also feed Dust, so the array needs
	/// at least four slots.
	/// </summary>
	public WheelCollider[] wheels;

	public float torque = 0.0f;

	/// <summary>
	/// Current steering angle in degrees, usually kept within -20 to 20 by the input methods.
	/// </summary>
	private float angle;

	public AudioClip[] sounds;

	public RaceControl control;

	private float speed;

	public Transform look;

	public ParticleSystem[] dust;

	public Transform speedNeedle;

	private Moga_Input Input;

	private TruckBuilder pause;

	public CameraSwitch cam;



	public delegate void ControlMethod();

	/// <summary>
	/// Indexed by Options.useController: 0 is Tilt, 1 is TouchCtrl and 2 is Joy.
	/// </summary>
	private ControlMethod[] controlMethod;

	/// <summary>
	/// Set by Center while it recentres; Left and Right clear it, which stops that coroutine at its
	/// next loop check.
	/// </summary>
	private bool straighten;

	/// <summary>
	/// A value where lower means more wear: it drops while the throttle is used, stops at 0, and
	/// CheckEngine starts the smoke once it falls below 0.75.
	/// </summary>
	public float engineDamage;

	public float damageModifier;

	public float tireDamageModifier;

	public ParticleSystem engineSmoke;

	public float tireDamage;


	public Drive()
	{
		controlMethod = new ControlMethod[] {Tilt, TouchCtrl, Joy};
	}

	public void Start()
	{
		Engine();	
		pause = (TruckBuilder)GetComponent(typeof(TruckBuilder));
		// NeverSleep keeps the screen on during tilt play, when no touches happen.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Outside a race, career mode takes the engine value saved in Options.careerModeDamage[0].
		if (!Options.race && Options.careerRace)
			engineDamage = Options.careerModeDamage[0];
		if (Options.careerRace)
		{
			// The upgrade level (0 to 2) picks the wear rate per second, and higher levels wear
			// more slowly; any level above 2 throws.
			float[] dm = new float[] {0.0022f, 0.0016f, 0.0011f};
			damageModifier = dm[Options.careerModeUpgrades[0]];
			
			dm = new float[] {0.0028f, 0.002f, 0.00088f};
			tireDamageModifier = dm[Options.careerModeUpgrades[1]];
		}
	}

	public void Joy()
	{
		// A full axis gives ±20 degrees, and the triggers scale torque and pitch through the Grad
		// methods.
		angle = Moga_Input.GetAxis("Horizontal") * 20;
		if (Moga_Input.GetAxis("R2") > 0.01f)
			AccelerateGrad(Moga_Input.GetAxis("R2"));
		else if (Moga_Input.GetAxis("L2") > 0.01f)
			BrakeGrad(Moga_Input.GetAxis("L2"));
		else
			Released();
		if (Moga_Input.GetKeyDown(KeyCode.JoystickButton10))
			pause.Pause();
		if (Moga_Input.GetKeyDown(KeyCode.JoystickButton5))
			cam.OnClick();
	}

	public void Tilt()
	{
		// For example, a tilt of 0.5 at sensitivity 1 gives 10 degrees.
		angle = Mathf.Clamp(Moga_Input.acceleration.x * Options.sensitivity * 20, -20, 20);}


	public void TouchCtrl()
	{
		
	}

	public void Update()
	{
		// When useController is 1 (touch), Update runs none of this, including the career checks.
		if (Options.useController != 1)
		{
			controlMethod[Options.useController]();
			// The 0.5 degree dead zone keeps small tilts from steering. The cast drops the
			// fraction, so 7.9 steers at 7.
			if (angle < -0.5f || angle > 0.5f)
				Turn((int)angle);
			else
				Straight();
		
			if (Options.careerRace)
			{
				tireDamage = Options.careerModeDamage[1];
				CheckEngine();
			}
		}
	}

	public void FixedUpdate()
	{
		// Forward speed along the truck's own axis in m/s, times 2.24 to give roughly mph.
		float speed = Mathf.Abs(transform.InverseTransformDirection(rigidbody.velocity).z) * 2.24f;
		// This uses a local angle, so the steering field is not touched. For example, 50 mph gives
		// 270 - 150 = 120 degrees, and the needle stops at -30 from 100 mph on.
		float angle = 270 + Mathf.Clamp(-speed * 3, -300.0f, 0.0f);
		Vector3 needle = speedNeedle.localEulerAngles;
		needle.z = angle;
		speedNeedle.localEulerAngles = needle;
	}
	
	public void Turn(int angle)
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			if (wheels[i] == null)
				continue;
			// The rear wheels steer opposite to the front wheels except in race mode.
			if (i < 2)
				wheels[i].steerAngle = angle;
			else if (!Options.race)
				wheels[i].steerAngle = -angle;
		}
	}
	
	public void Left()
	{
		straighten = false;
		// Each call moves the angle 1 degree toward the -20 limit.
		angle = Mathf.MoveTowards(angle, -20.0f, 1.0f);
		for (int i = 0; i < wheels.Length; i++)
		{
			if (wheels[i] == null)
				continue;
			if (i < 2)
				wheels[i].steerAngle = angle;
			else if (!Options.race)
				wheels[i].steerAngle = -angle;
		}
	}
	
	public void Right()
	{
		straighten = false;
		angle = Mathf.MoveTowards(angle, 20.0f, 1.0f);
		for (int i = 0; i < wheels.Length; i++)
		{
			if (wheels[i] == null)
				continue;
			if (i < 2)
				wheels[i].steerAngle = angle;
			else if (!Options.race)
				wheels[i].steerAngle = -angle;
		}
	}
	
	public IEnumerator Center()
	{
		straighten = true;
		
		// Moves the angle 1 degree toward zero each frame until it is centred or Left or Right
		// takes over.
		while (angle != 0 && straighten)
		{
			angle = Mathf.MoveTowards(angle, 0.0f, 1.0f);
			for (int i = 0; i < wheels.Length; i++)
			{
				if (wheels[i] == null)
					continue;
				if (i < 2)
					wheels[i].steerAngle = angle;
				else if (!Options.race)
					wheels[i].steerAngle = -angle;
			}
			yield return null;
		}
		straighten = false;
	}
	
	public void Straight()
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			if (wheels[i] == null)
				continue;
			wheels[i].steerAngle = 0.0f;
		}
	}
	
	public void Accelerate()
	{
		// RaceControl.left chooses which go flag gates this truck; while it is false, no torque is
		// applied.
		if (RaceControl.left)
		{
			if (control.go[1] == false)
			{
				Released();
				return;
			}
		}
		else if (control.go[0] == false)
		{
			Released();
			return;
		}
		if (Options.careerRace)
			EngineDamage();
		
		for (int i = 0; i < wheels.Length; i++)
		{
			// Wheels that hold brake torque are skipped, so drive torque never fights a brake.
			if (wheels[i] == null || wheels[i].brakeTorque != 0)
				continue;
			wheels[i].motorTorque = torque;
		
		}
        Dust();
		// The clip is restarted only when it changed or stopped, so calling this every frame does
		// not retrigger it.
		if (audio.clip != sounds[1] || !audio.isPlaying)
		{
			audio.clip = sounds[1];
			audio.Play();
		}
		if (audio.pitch != 1.0f)
			audio.pitch = Mathf.MoveTowards(audio.pitch, 1.0f, 0.5f * Time.deltaTime);
	}
	
	public void AccelerateGrad(float amount)
	{
		if (RaceControl.left)
		{
			if (control.go[1] == false)
			{
				Released();
				return;
			}
		}
		else if (control.go[0] == false)
		{
			Released();
			return;
		}
		if (Options.careerRace)
			EngineDamage();
		
		
		for (int i = 0; i < wheels.Length; i++)
		{
			if (wheels[i] == null || wheels[i].brakeTorque != 0)
				continue;
			wheels[i].motorTorque = amount * torque;
		}
        Dust();
		if (audio.clip != sounds[1] || !audio.isPlaying)
		{
			audio.clip = sounds[1];
			audio.pitch = 0.7f;
			audio.Play();
		}
		// Pitch follows the trigger, so 0.5 gives 0.85.
		audio.pitch = 0.7f + amount * 0.3f;
	}

	
	public void Released()
	{
		for (int i = 0; i < wheels.Length; i++)
		{
			if (wheels[i] == null || wheels[i].brakeTorque != 0)
				continue;
			wheels[i].motorTorque = 0.0f;
		}
		// The look transform turns to 180 degrees yaw here, while a forward brake sets it back to
		// 0.
		look.localEulerAngles = new Vector3(0.0f, 180, 0.0f);
		if (audio.clip != sounds[0] || !audio.isPlaying)
		{
			audio.clip = sounds[0];
			audio.Play();
		}
		if (dust[0].enableEmission)
			dust[0].enableEmission = false;
		dust[1].enableEmission = false;

        // Before the start, the idle pitch is fixed just under 0.7; after the start, SlowEngine
        // lowers it gradually.
        if (RaceControl.left)
        {
            if (control.go[1] == false)
                audio.pitch = 0.69f;
            else
                StartCoroutine(SlowEngine());
        }
        else
        {
            if (control.go[0] == false)
                audio.pitch = 0.69f;
            else
                StartCoroutine(SlowEngine());
        }
	}
	
	public IEnumerator SlowEngine()
	{
		// Lowers the pitch by 0.2 per second and ends early if another clip replaces the idle one.
		while (audio.pitch > 0.7f && audio.clip == sounds[0])
		{
			audio.pitch = Mathf.MoveTowards(audio.pitch, 0.69f, 0.2f * Time.deltaTime);
			yield return null;
		}
	}
	
	public void Brake()
	{
		// Above 1 m/s forward, the reverse torque acts as a brake and runs the same gating, wear,
		// dust and sound as accelerating.
		if (transform.InverseTransformDirection(rigidbody.velocity).z > 1) //we're already going forward
		{
			if (RaceControl.left)
			{
				if (control.go[1] == false)
				{
					Released();
					return;
				}
			}
			else if (control.go[0] == false)
			{
				Released();
				return;
			}
			if (Options.careerRace)
				EngineDamage();
			
			look.localEulerAngles = new Vector3(0.0f,0.0f, 0.0f);
			for (int i = 0; i < wheels.Length; i++)
			{
				if (wheels[i] == null || wheels[i].brakeTorque != 0)
					continue;
				wheels[i].motorTorque = -torque;
		
			}
			Dust();
			if (audio.clip != sounds[1] || !audio.isPlaying)
			{
				audio.clip = sounds[1];
				audio.Play();
			}
			if (audio.pitch != 1.0f)
				audio.pitch = Mathf.MoveTowards(audio.pitch, 1.0f, 0.5f * Time.deltaTime);
		}
		else
		{
			// At low or backward speed, reverse torque is applied with no go check, wear or sound
			// change.
			for (int i = 0; i < wheels.Length; i++)
			{
				if (wheels[i] == null || wheels[i].brakeTorque != 0)
					continue;
				wheels[i].motorTorque = -torque;
		
			}
	
		}
	}
	
	public void BrakeGrad(float amount)
	{
		if (transform.InverseTransformDirection(rigidbody.velocity).z > 1) //we're already going forward
		{
			if (RaceControl.left)
			{
				if (control.go[1] == false)
				{
					Released();
					return;
				}
			}
			else if (control.go[0] == false)
			{
				Released();
				return;
			}
			if (Options.careerRace)
				EngineDamage();
			
			look.localEulerAngles = new Vector3(0.0f,0.0f, 0.0f);
			for (int i = 0; i < wheels.Length; i++)
			{
				if (wheels[i] == null || wheels[i].brakeTorque != 0)
					continue;
				wheels[i].motorTorque = -torque * amount;
		
			}
			Dust();
			if (audio.clip != sounds[1] || !audio.isPlaying)
			{
				audio.clip = sounds[1];
				audio.pitch = 0.7f;
				audio.Play();
			}
			audio.pitch = 0.7f + amount * 0.3f;
		}
		else
		{
			for (int i = 0; i < wheels.Length; i++)
			{
				if (wheels[i] == null || wheels[i].brakeTorque != 0)
					continue;
				wheels[i].motorTorque = -torque * amount;
				// In this branch, the idle clip plays at pitch 1.
				if (audio.clip != sounds[0] || !audio.isPlaying)
				{
					audio.clip = sounds[0];
					audio.pitch = 1.0f;
					audio.Play();
				}
			}
	
		}
	}

	public void Dust()
    {
        // Each dust system follows whether its rear wheel is grounded: dust[0] follows wheel 2 and
        // dust[1] follows wheel 3.
        if(wheels[2] == null && wheels[3] == null)
            return;
        else if(wheels[2] != null)
        {
            if(wheels[2].isGrounded && !dust[0].enableEmission)
                dust[0].enableEmission = true;
            else if(!wheels[2].isGrounded)
                dust[0].enableEmission = false;
        }

        if(wheels[3] != null)
        {
            if(wheels[3].isGrounded && !dust[1].enableEmission)
                dust[1].enableEmission = true;
            else if(!wheels[3].isGrounded)
                dust[1].enableEmission = false;
        }
    }

	public void CheckEngine()
	{
		if (engineDamage < 0.75f)
		{
			engineSmoke.enableEmission = true;
			// The factor reaches about 1 at 0.75, so the smoke runs from grey at that point to
			// white as the value nears 0.
			engineSmoke.startColor = Color.Lerp(Color.white, Color.gray, 1.33f * engineDamage);
		}
		else
		{
			if (engineSmoke.enableEmission)
				engineSmoke.enableEmission = false;
		}
	}

	
	public void Engine()
	{
		dust[0].enableEmission = false;
		dust[1].enableEmission = false;
		float n = 0.0f;
		// A quarter of the summed engine levels sets the torque, which reaches 14 when that
		// quarter is 25, because Lerp clamps its factor.
		foreach(int i in Options.engineLevel)
		{
			n += i;
		}
		n *= 0.25f;
		torque = Mathf.Lerp(10.8f, 14.0f, n / 25.0f);
		if (Options.careerRace)
		{
			// Saved engine wear takes back part of the upgrade gain: torque 14 with a value of 0.5
			// loses 1.6, giving 12.4, and at 0 the torque falls to the base 10.8.
			torque -= Mathf.Lerp(0, torque - 10.8f, (1 - Options.careerModeDamage[0]));
			
			if (Options.careerModeDamage[0] < 0.75f)
				engineSmoke.enableEmission = true;
		}
		else
			engineSmoke.enableEmission = false;
	}

	public void EngineDamage()
	{
		// The value may dip slightly below zero for one call and is then set to 0 on the next one.
		if (engineDamage > 0)
			engineDamage -= damageModifier * Time.deltaTime;
		else
			engineDamage = 0;
		if (Options.careerModeDamage[1] > 0)
			Options.careerModeDamage[1] = Options.careerModeDamage[1] - tireDamageModifier * Time.deltaTime;
		else
			Options.careerModeDamage[1] = 0;
	}


	
	public void SaveDamage()
	{
		WheelPos[] suspDmg = new WheelPos[4];
		CareerDamage dmg = new CareerDamage();
		float[] frac;
		frac = new float[4];
		// A wheel object that is not found counts as fully damaged (fraction 1).
		if (GameObject.Find("Truck 1/LF"))
		{
			suspDmg[0] = (WheelPos)GameObject.Find("Truck 1/LF").GetComponent(typeof(WheelPos));
			frac[0] = suspDmg[0].damage / suspDmg[0].maxDamage;
		}
		else
			frac[0] = 1;
		if (GameObject.Find("Truck 1/RF"))
		{
			suspDmg[1] = (WheelPos)GameObject.Find("Truck 1/RF").GetComponent(typeof(WheelPos));
			frac[1] = suspDmg[1].damage / suspDmg[1].maxDamage;
		}
		else
			frac[1] = 1;
		if (GameObject.Find("Truck 1/LR"))
		{
			suspDmg[2] = (WheelPos)GameObject.Find("Truck 1/LR").GetComponent(typeof(WheelPos));
			frac[2] = suspDmg[2].damage / suspDmg[2].maxDamage;
		}
		else
			frac[2] = 1;
		if (GameObject.Find("Truck 1/RR"))
		{
			suspDmg[3] = (WheelPos)GameObject.Find("Truck 1/RR").GetComponent(typeof(WheelPos));
			frac[3] = suspDmg[3].damage / suspDmg[3].maxDamage;
		}
		else
			frac[3] = 1;
		
		dmg.fSuspDamage = Mathf.Clamp01((frac[0] + frac[1]) / 2.0f);
		dmg.rSuspDamage = Mathf.Clamp01((frac[2] + frac[3]) / 2.0f);
		
		Options.careerModeDamage[0] = engineDamage;
		// Suspension is stored as 1 minus the averaged damage fraction, which matches the engine
		// and tyre values, where lower means more worn.
		Options.careerModeDamage[2] = 1 - dmg.fSuspDamage;
		Options.careerModeDamage[3] = 1 - dmg.rSuspDamage;
		// The damage array is stored only for chassis 0 to 2, each under its own key; any other
		// chassis is not stored.
		switch(Options.selectedChassis) {

		case 0:
			PlayerPrefsX.SetFloatArray("careerModeTiger", Options.careerModeDamage);
			break;
		case 1:
			PlayerPrefsX.SetFloatArray("careerModeLion", Options.careerModeDamage);
			break;
		case 2:
			PlayerPrefsX.SetFloatArray("careerModeCheetah", Options.careerModeDamage);
			break;
		}
	}


    
}
