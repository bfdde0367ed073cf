/*
 * Computes three points at the given length, spaced 120 degrees apart about the world up axis,
 * starting from the object's forward direction. Every frame it draws debug lines from the object's
 * local position to each point, and a yellow triangle joining the points.
 */
using UnityEngine;

public class CalCool : MonoBehaviour 
{
	[SerializeField]private float length;
	
	[SerializeField]private Vector3 pointA;
	[SerializeField]private Vector3 pointB;
	[SerializeField]private Vector3 pointC;
	
	void Start () 
	{
		Vector3 baseDirection = transform.forward * length;
		
		Vector3 b = Quaternion.AngleAxis( 120.0f, Vector3.up) * baseDirection;
		Vector3 c = Quaternion.AngleAxis(-120.0f, Vector3.up) * baseDirection;
		
		pointA = baseDirection;
		pointB = b;
		pointC = c;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Debug.DrawLine(transform.localPosition, pointA, Color.cyan);
		Debug.DrawLine(transform.localPosition, pointB, Color.red);
		Debug.DrawLine(transform.localPosition, pointC, Color.green);
		
		Debug.DrawLine(pointA, pointC, Color.yellow);
		Debug.DrawLine(pointA, pointB, Color.yellow);
		Debug.DrawLine(pointB, pointC, Color.yellow);
	}
}
