/*
 * Moves a textured sprite along a path of waypoints in GUI coordinates and advances it only when
 * MoveAlongWaypoints is called with a speed. SetWaypoints must come first, because it builds the
 * segment vectors that movement steps along. The drawn position is the current waypoint plus the
 * distance travelled on the current segment. The rotation eases toward the direction of the newest
 * segment. Reset returns to the first waypoint.
 */
using System;

using UnityEngine;

[System.Serializable]
public class PathSprite : MonoBehaviour {
	public bool enableMove = true;
	public Texture sprite;
	
	public bool isFinishedMoving = false;
	public Vector3 centerPosition;
	
	private Vector3[] waypoints;
	private Vector3[] vertices;
	private int waypointIndex;
	private Vector3 distanceFromLastWaypoint;
	
	private float targetRotateAngle;
	private float currentRotateAngle;
	
	private float currentSpeed = 0.0f;
	
	public void SetWaypoints(Vector3[] waypoints) {
		this.waypoints = waypoints;
		
		// N waypoints give N - 1 segment vectors, so movement needs at least two waypoints.
		vertices = new Vector3[waypoints.Length - 1];
		for(int i = 1; i < waypoints.Length; i++) {
			vertices[i-1] = (waypoints[i] - waypoints[i-1]);
		}
	}
	
	public void EnableMovement(bool enable) {
		enableMove = enable;
	}
	
	public void Reset() {
		waypointIndex = 0;
		distanceFromLastWaypoint = Vector3.zero;
		isFinishedMoving = false;
	}
	
	public void Update() {
		// Each frame closes 3 * deltaTime of the gap to the target angle, so the turn slows as it
		// nears the target.
		currentRotateAngle = Mathf.Lerp(currentRotateAngle, targetRotateAngle, Time.deltaTime * 3);
		
		if(isFinishedMoving) {
			currentSpeed = 0;
		}
	}
	
	public void MoveAlongWaypoints(float speed) {
		if(isFinishedMoving || !enableMove) return;
		currentSpeed = speed;
		
		Vector3 normalized = vertices[waypointIndex].normalized;
		// The step length is the square root of speed, e.g. speed 4 moves 2 units per call.
		Vector3 move = normalized * Mathf.Sqrt(speed);
		
		distanceFromLastWaypoint += move;
		float lastDistance = distanceFromLastWaypoint.magnitude;
		
		// if we already moved far enough between waypoints...
		if(lastDistance > vertices[waypointIndex].magnitude) {
			// switch between waypoints, or end
			if(++waypointIndex > vertices.Length - 1) {
				// On the last segment the index stays in range and the travelled distance is kept,
				// so the sprite rests at or just past the final waypoint.
				isFinishedMoving = true;
				waypointIndex = vertices.Length - 1;
			} else {
				// Vector3.Angle gives an unsigned angle of 0 to 180 degrees from straight down in
				// GUI space.
				targetRotateAngle = Vector3.Angle(-Vector3.up, vertices[waypointIndex]);
				distanceFromLastWaypoint = Vector3.zero;
			}
		}
	}
	
	public void OnGUI() {
		centerPosition = waypoints[waypointIndex] + distanceFromLastWaypoint;
		
		// rotate pivot around sprite center
		Matrix4x4 guiMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(currentRotateAngle, centerPosition);
		
		// DrawTexture along waypoint path
		GUI.DrawTexture(new Rect(centerPosition.x - sprite.width / 2, centerPosition.y - sprite.height / 2, sprite.width, sprite.height), sprite);
		
		// restore the previous GUI matrix
		GUI.matrix = guiMatrix;
	}
}
