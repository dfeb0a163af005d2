/*
 * Keeps this object's children in order as track points and gives a point's position or the
 * height, at a given x, of the line between two neighbouring points.
 */
using UnityEngine;

public class WaterRoad : MonoBehaviour {

	GameObject[] track;

	// Use this for initialization
	void Start () {
		int childCount = gameObject.transform.childCount;
		track = new GameObject[childCount];
		for(int i=0;i<childCount;i++) {
			track[i] = gameObject.transform.GetChild(i).gameObject;
		}
	}
	
	public Vector3 getObjectVector(int index) {
		return track[index].transform.position;
	}

	public float getYPos(int index, float pos_x, bool left) {
		float width = 0;
		float heigh = 0;

		float result = 0;

		width = track[index-1].transform.position.x - 
			track[index].transform.position.x;
		heigh = track[index-1].transform.position.y -
			track[index].transform.position.y;
		
		// Straight-line interpolation from point index-1 to index: with (0,0) and (-2,1) the slope
		// is -0.5, so pos_x 1 gives -0.5; index must be at least 1 and the two x values must
		// differ.
		result = heigh/width * (pos_x - track[index-1].transform.position.x) + track[index-1].transform.position.y;

		return result;
	}
}
