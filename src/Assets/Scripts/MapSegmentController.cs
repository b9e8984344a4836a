using UnityEngine;

public class MapSegmentController : MonoBehaviour
{
	public GameObject[] map_segments;

	public void Init()
	{
		for (int i = 0; i < map_segments.Length; i++)
		{
			//Re-enable so that gems, pickups, islands and fades reset
			map_segments[i].SetActive(false);
			map_segments[i].SetActive(true);

			map_segments[i].GetComponent<GetPath>().PopulatePath();

			SegmentIntroOutro intro = map_segments[i].GetComponent<SegmentIntroOutro>();
			if (intro != null)
			{
				intro.TurnOn();
			}
		}

		//Join the end of each segment to the start of the next
		for (int i = 0; i < map_segments.Length - 1; i++)
		{
			map_segments[i].GetComponent<GetPath>().end.connected_platform = map_segments[i + 1].GetComponent<GetPath>().start;
		}
	}

	public Platform GetFirstPlatformOfFirstSegment()
	{
		return map_segments[0].GetComponent<GetPath>().start;
	}
}
