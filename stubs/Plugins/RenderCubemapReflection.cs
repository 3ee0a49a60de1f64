// Stand-in for the car's reflection script that renders a cubemap for the body and wheel shaders:
// state only, Regenerate marks the cubemap as created.
using UnityEngine;


public class RenderCubemapReflection : MonoBehaviour
{
	public bool CubeMapCreated = false;

	public void Regenerate()
	{
		CubeMapCreated = true;
	}
}
