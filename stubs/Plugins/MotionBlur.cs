// Stand-in for the MotionBlur image effect (Standard Assets): a component the scripts switch on and
// off (enabled); nothing is drawn.
using UnityEngine;


public class MotionBlur : MonoBehaviour
{
}
