// Stand-in for the MotionBlur image effect (Standard Assets): state only, nothing is drawn.
using UnityEngine;


public class MotionBlur : MonoBehaviour
{
	public float blurAmount = 0.8f;
	public bool extraBlur = false;
}
