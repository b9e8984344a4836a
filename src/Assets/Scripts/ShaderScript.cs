/*
 * Cycles a gradient material and the fog colour through the palette of the selected model. Each
 * frame Update picks the bottom and top palettes from GamePlayController.model. It eases the
 * bottom colour toward a random target that is re-chosen every wait seconds, then writes it to
 * _ColorBot and the fog. While the state is GAMESTART, ChangeBackgroundColour runs every frame,
 * picking a random top colour and a random foreground sprite.
 */
using UnityEngine;

public class ShaderScript : MonoBehaviour
{

	public Color[] colours;
	public Color[] topcolours;
	public Color[] woodbotcolours;
	public Color[] woodtopcolours;

	public Color[] spacebotcolours;
	public Color[] spacetopcolours;

	public Color[] candybotcolours;
	public Color[] candytopcolours;

	public Color[] ghostbotcolours;
	public Color[] ghosttopcolours;

	public Color[] ballbbotcolours;
	public Color[] ballbtopcolours;

	Renderer rend;

	private Color currentColour;
	private Color newColour;
	public float wait;
	private float timer;

	private Color targetColour;
	private Color newtargetColour;

    public Sprite[] foreground;

	// Use this for initialization
	void Start ()
    {
		rend = GetComponent<Renderer>();

		// Start draws from colours as set in the inspector, before Update swaps palettes in, so an
		// empty array throws here.
		int rand1 = Random.Range (0, colours.Length);
		int rand2 = Random.Range (0, colours.Length);

		currentColour = colours [rand2];
		newColour = colours [rand1];
		targetColour = currentColour;
	}

	// Update is called once per frame
	void Update ()
    {
		switch (GamePlayController.model)
		{
		case GamePlayController.Model.DUCK:
			colours = spacebotcolours;
			topcolours = spacetopcolours;
			break;

		case GamePlayController.Model.SPACEHOPPER:
			colours = spacebotcolours;
			topcolours = spacetopcolours;
			break;

		case GamePlayController.Model.GHOST:
			colours = ghostbotcolours;
			topcolours = ghosttopcolours;
			break;

		case GamePlayController.Model.MUSHROOM:
			colours = woodbotcolours;
			topcolours = woodtopcolours;
			break;

		case GamePlayController.Model.PEARL:
			colours = woodbotcolours;
			topcolours = woodtopcolours;
			break;

		case GamePlayController.Model.JELLY:
			colours = candybotcolours;
			topcolours = candytopcolours;
			break;

		case GamePlayController.Model.SWEET:
			colours = candybotcolours;
			topcolours = candytopcolours;
			break;

		case GamePlayController.Model.CUBE:
			colours = candybotcolours;
			topcolours = candytopcolours;
			break;

		default:
			colours = candybotcolours;
			topcolours = candytopcolours;
			break;
		}


		// Once timer reaches wait, a new target is picked and timer resets to 0.
		if (timer < wait) 
		{
			timer += Time.deltaTime;
		} 
		else 
		{
			targetColour = colours[Random.Range (0, colours.Length)];
			timer = 0;
		}

		// The factor grows with the time since the last pick, so easing starts at zero right after
		// a new target and then speeds up; e.g. timer 1 with deltaTime 0.016 gives 0.016.
		currentColour = Color.Lerp(currentColour,targetColour,  timer * Time.deltaTime);
		
		
		rend.material.SetColor("_ColorBot", currentColour);
		RenderSettings.fogColor = currentColour;

		if (GamePlayController.current_state == GamePlayController.State.GAMESTART) 
		{
			ChangeBackgroundColour ();
		}

    }

	public void ChangeBackgroundColour()
	{
		newtargetColour = topcolours[Random.Range (0, topcolours.Length)];
		rend.material.SetColor("_ColorTop", newtargetColour);

		int rand = Random.Range (0, foreground.Length);
		// Needs a SpriteRenderer on the same GameObject, and a non-empty foreground array.
		gameObject.GetComponent<SpriteRenderer> ().sprite = foreground [rand];
	}
}
