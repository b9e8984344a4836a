/*
 * Animates a segment between a Start and a Destination position while fading a set of renderers in
 * or out. OnEnable snaps it back to Start and hides every listed object, either with zero alpha
 * and the transparent shader or by disabling the renderer. TurnOn starts two repeating calls, Move
 * every 0.02 s and Fade every 0.04 s, which ease position toward target and alpha toward
 * alpha_target. TurnOff cancels them. The static on_numb counts animating segments across all
 * instances.
 */
using UnityEngine;

public class SegmentIntroOutro : MonoBehaviour
{
	private const float fade_smooth = 10;
	public float Smooth = 3;

	public GameObject Start; //Position at the nomal scene
	public GameObject Destination; //Position at a set coordinate for outside the scenes

	public GameObject activate; //Trigger for the fading animation

	/// <summary>
	/// Shared by every instance: it is incremented only when TurnOn actually starts the
	/// invocations, and decremented on each TurnOff call.
	/// </summary>
	public static int on_numb = 0;

	public bool InPosition;
	public bool Finished;

	Vector3 target;
	float screen_pos;

	//Caching
	MeshRenderer renderer;

	public GameObject[] objects;
	/// <summary>
	/// Parallel to objects by index; true keeps that object on the transparent shader even at full
	/// alpha.
	/// </summary>
	public bool[] transparent_object;

	float alpha_target;
	bool force_fade;

	//for deb
	public int on_numb_pub;

	void Awake()
	{
		if (GetComponent<MeshRenderer> ()) 
		{
			renderer = GetComponent<MeshRenderer> ();
		}
		
		//Get Reference
		activate = GameObject.FindGameObjectWithTag ("Activator");
	}


	void OnEnable()
	{
		//Reset position and bools
		force_fade = false;
		transform.position = Start.transform.position;
		InPosition = true;

		for (int A = 0; A < objects.Length; A++) 
		{
			// Materials without _Color cannot be faded, so their renderer is disabled instead and
			// only re-enabled by Fade once alpha_target is above 0.
			if (objects [A].GetComponent<Renderer> ().material.HasProperty ("_Color")) 
			{
				Color col = objects [A].GetComponent<Renderer> ().material.color;
				col.a = 0;
				objects [A].GetComponent<Renderer> ().material.color = new Color (col.r, col.g, col.b, col.a);

				objects [A].GetComponent<Renderer> ().material.shader = GamePlayController.instance.transparent_shader;
			} 
			else 
			{
				objects [A].GetComponent<Renderer> ().enabled = false;
			}
		}
	}

	void Move()
	{
		//Only move if it's visible on screen
		if (renderer != null && renderer.isVisible == false)
			return;
		
		// The previous target is applied first and only then recomputed from InPosition, so a
		// change made by TurnOn or TurnOff takes effect on the following call.
		ChangePos(transform.localPosition, target, alpha_target);

		//Reset target when in position
		if (InPosition == false) 
		{
			target = Destination.transform.localPosition;

			// ForceFade still moves the segment toward Destination but fades it out instead of in.
			if (force_fade) 
			{
				alpha_target = 0;
			}
			else 
			{
				alpha_target = 1;
			}
		} 
		else 
		{
			target = Start.transform.localPosition;
			alpha_target = 0;
		}
	}

	void Fade()
	{
		//Only move if it's visible on screen
		if (renderer != null && renderer.isVisible == false)
			return;

		for (int A = 0; A < objects.Length; A++) 
		{
			if (objects [A].GetComponent<Renderer> ().material.HasProperty ("_Color")) 
			{
				Color col = objects [A].GetComponent<Renderer> ().material.color;

				float alpha = col.a;

				// With fade_smooth 10 at 60 fps the factor is about 0.17, so each call closes
				// roughly a sixth of the remaining alpha gap; deltaTime is the frame time, not the
				// 0.04 s invoke interval.
				col.a = Mathf.Lerp (alpha, alpha_target, Time.deltaTime * fade_smooth);

				objects [A].GetComponent<Renderer> ().material.color = new Color (col.r, col.g, col.b, col.a);

				//Change shader
				if (alpha > 0.98f) 
				{
					// The check uses the alpha from before this step's lerp, so the solid shader
					// appears only once alpha was already above 0.98.
					if (objects [A].GetComponent<Renderer> ().material.shader != GamePlayController.instance.solid_shader && transparent_object[A] == false)
					{
						objects [A].GetComponent<Renderer> ().material.shader = GamePlayController.instance.solid_shader;
					}
				} 
				else 
				{
					if (objects [A].GetComponent<Renderer> ().material.shader != GamePlayController.instance.transparent_shader) 
					{
						objects [A].GetComponent<Renderer> ().material.shader = GamePlayController.instance.transparent_shader;
					}
				}
			} 
			else 
			{
				if (alpha_target > 0.0f) 
				{
					objects [A].GetComponent<Renderer> ().enabled = true;
				}
			}
		}
	}

	public void TurnOn() //Called when the activating trigger area is reached
	{
		InPosition = false;
		// The guard stops repeated TurnOn calls from stacking invocations or counting this segment
		// twice in on_numb.
		if (!IsInvoking("Move")) 
		{
			InvokeRepeating("Move", 0f, 0.02f);
			InvokeRepeating ("Fade", 0f, 0.04f);


			on_numb++;
			on_numb_pub = on_numb;
		}
	}

	public void TurnOff() //Called when the player passes the Set position
	{
		InPosition = true;
		// Cancels every Invoke on this component, including both Move and Fade.
		CancelInvoke();

		on_numb--;
		on_numb_pub = on_numb;
	}

	void ChangePos(Vector3 A, Vector3 B, float alpha_target)
	{
		// Only y is eased, since x and z are held at their current values. Example: y 0 toward 10
		// with deltaTime 0.02 and Smooth 3 gives a factor of 0.06, so y becomes 0.6.
		B.x = transform.localPosition.x;
		B.z = transform.localPosition.z;
		float time = Time.deltaTime * Smooth;

		transform.localPosition = Vector3.Lerp(A,B,time);
	}

	public void ForceFade()
	{
		force_fade = true;
	}
}
