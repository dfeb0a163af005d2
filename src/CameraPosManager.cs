/*
 * Maps a scene name to a fixed camera position. Each scene sits at its own offset in world space,
 * so switching scenes means moving the camera there.
 */
using UnityEngine;

public class CameraPosManager 
{
	Vector3 loading_camera_pos,location_camera_pos,penguin_camera_pos,fish_camera_pos,gotcha_camera_pos,game_phone_camera_pos;

	public CameraPosManager()
	{
		loading_camera_pos = new Vector3 (0,0,0);
		location_camera_pos = new Vector3 (10,0,0);
		penguin_camera_pos = new Vector3 (0,10,0);
		fish_camera_pos = new Vector3 (10,10,0);
		gotcha_camera_pos = new Vector3 (20,0,0);
		game_phone_camera_pos = new Vector3 (40,0,0);
	}

	public Vector3 GetCameraPos(string name)
	{
		switch(name)
		{
		// Names are matched case-sensitively, so "loading" in lower case hits the default.
		case "Loading":	return loading_camera_pos;
		case "Game": 	return game_phone_camera_pos;
		case "Penguin": return penguin_camera_pos;
		case "Location": return location_camera_pos;
		case "Fish": return fish_camera_pos;
		case "Gotcha": return gotcha_camera_pos;
		// Unknown names fall back to the loading position.
		default: 		return Vector3.zero;
		}
		
	}

}
