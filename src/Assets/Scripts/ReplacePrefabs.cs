/*
 * Rebuilds a map's children from the assigned prefabs. Each child whose name contains a known
 * keyword gets a fresh instance at the same position and rotation, and these are gathered in objs
 * before any old child is destroyed. Along the way it rewires references the old objects held:
 * teleporter pairs, GetPath's gem array, and its start and end platforms. The keyword checks run
 * top to bottom, so a name containing both "Gem" and "Platform" is handled as a gem. At the end
 * the new instances are parented under this transform and the sibling GetPath rebuilds the path.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ReplacePrefabs : MonoBehaviour 
{


	public GameObject platform;
	public GameObject teleporter;
	public GameObject box_obstacle;
	public GameObject duck_obstacle;
	public GameObject grouper;
	public GameObject spikes;
	public GameObject splitter;
	public GameObject gem;
	public GameObject times_two;
	public GameObject island;

	/// <summary>
	/// Next free slot in GetPath.Gems, reset to 0 on each call so gems fill the array from the
	/// start.
	/// </summary>
	private int current_gem;
	private int score_pickup;

	private List <GameObject> objs = new List <GameObject>();


	public void ReplaceThePrefab()
	{
		objs.Clear ();
		current_gem = 0;
		score_pickup = 0;

		//Put all new prefabs in a list to be added after the scene is cleared of the old ones. This prevents old object references being lost
		for (int A = 0; A < transform.childCount; A++) 
		{
			GameObject go = transform.GetChild (A).gameObject;


			if (transform.GetChild (A).name.Contains ("Stargate")) 
			{
				// A stargate with no TeleportTo produces no replacement; it is still destroyed
				// below, so it disappears from the map.
				if (go.GetComponent<Teleportcode> ().TeleportTo != null) 
				{
					GameObject teleport_to = go.GetComponent<Teleportcode> ().TeleportTo.gameObject;

					//Replace the first teleport object
					GameObject go2 = (GameObject)Instantiate (teleporter, teleport_to.transform.position, teleport_to.transform.rotation);
					go2.GetComponent<Teleportcode> ().start_teleporter = false;
					objs.Add (go2);

					//Replace the second teleport object
					GameObject go3 = (GameObject)Instantiate (teleporter, go.transform.position, go.transform.rotation);
					// Points the new source at the new destination rather than the old target
					// component, which is about to be destroyed.
					go3.GetComponent<Teleportcode> ().TeleportTo = go2.GetComponent<Teleportcode> ();
					objs.Add (go3);
				} 


			} 
            else if (transform.GetChild (A).name.Contains ("Gem")) 
			{
				GameObject go2 = (GameObject)Instantiate (gem, go.transform.position, go.transform.rotation);
				// The suffix is the child index, so the fourth child becomes "Gem3".
				go2.name = "Gem" + A;
				objs.Add (go2);
				// Gems are written in child order, e.g. the third gem child fills Gems[2], so the
				// array must hold at least as many entries as there are gem children. The stored
				// object is three levels down the new gem's first-child chain.
				GetComponent<GetPath> ().Gems [current_gem] = go2.transform.GetChild (0).GetChild(0).GetChild(0).gameObject;
				current_gem++;
			}

            else if (transform.GetChild(A).name.Contains("ExtraScore"))
            {
                GameObject go2 = (GameObject)Instantiate(times_two, go.transform.position, go.transform.rotation);
                go2.name = "ExtraScore" + A;
                objs.Add(go2);

                
                score_pickup++;
            }

            else if (transform.GetChild(A).name.Contains("Island"))
            {
                GameObject go2 = (GameObject)Instantiate(island, go.transform.position, go.transform.rotation);
                go2.name = "Island" + A;
                objs.Add(go2);
            }

            else if (transform.GetChild (A).name.Contains ("Platform")) 
			{
				GameObject go2 = (GameObject)Instantiate (platform, go.transform.position, go.transform.rotation);
				go2.name = "Platform" + A;
				objs.Add (go2);

				// The old platform is compared with GetPath's start and end before it is
				// destroyed, so those endpoints move to the new instance instead of pointing at a
				// destroyed one.
				if (go.GetComponent<Platform> () == GetComponent<GetPath> ().start) {
					GetComponent<GetPath> ().start = go2.GetComponent<Platform> ();
				}

				if (go.GetComponent<Platform> () == GetComponent<GetPath> ().end) {
					GetComponent<GetPath> ().end = go2.GetComponent<Platform> ();
				}


			} 
			else if (transform.GetChild (A).name.Contains ("BoxObsticle")) 
			{
				GameObject go2 = (GameObject)Instantiate (box_obstacle, go.transform.position, go.transform.rotation);
				go2.name = "BoxObsticle" + A;
				objs.Add (go2);
			}
			else if (transform.GetChild (A).name.Contains ("DuckObsticle")) 
			{
				GameObject go2 = (GameObject)Instantiate (duck_obstacle, go.transform.position, go.transform.rotation);
				go2.name = "DuckObsticle" + A;
				objs.Add (go2);
			}
			else if (transform.GetChild (A).name.Contains ("Grouper")) 
			{
				GameObject go2 = (GameObject)Instantiate (grouper, go.transform.position, go.transform.rotation);
				go2.name = "Grouper" + A;
				objs.Add (go2);
			}
			else if (transform.GetChild (A).name.Contains ("Spikes")) 
			{
				GameObject go2 = (GameObject)Instantiate (spikes, go.transform.position, go.transform.rotation);
				go2.name = "Spikes" + A;
				objs.Add (go2);
			}
			else if (transform.GetChild (A).name.Contains ("Splitter")) 
			{
				GameObject go2 = (GameObject)Instantiate (splitter, go.transform.position, go.transform.rotation);
				go2.name = "Splitter" + A;
				objs.Add (go2);
			} 
			else 
			{
			}	

		}

		//Destroy every children of the map
		while (transform.childCount != 0) 
		{
			// Always takes index 0 because each removal shifts the rest down. DestroyImmediate
			// lowers childCount at once; a deferred Destroy would leave the count unchanged and
			// the loop would not end. Children that matched no keyword are removed here too,
			// without replacement.
			DestroyImmediate ( transform.GetChild (0).gameObject);
		}

		//Refresh the newly replaced prefabs to the map
		for (int B = 0; B < objs.Count; B++) 
		{
			// New instances are parented only after the clearing loop, so they are neither counted
			// in the scan nor destroyed with the old children.
			objs [B].transform.parent = transform;
		}


        //Rebuild the path of the map
        GetComponent <GetPath>().PopulatePath ();
	}
		
}
