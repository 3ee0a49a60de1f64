// Stand-in helper shared by the ad and push plug-in agents' RetainGameObject: keeps one listener
// alive across scenes. A second one is destroyed while the first lives. The flag alone can't
// tell, because the engine may be started again in the same process.
using UnityEngine;


static class RetainedListener
{
	public static void Keep( ref GameObject retained, ref bool instanceFound, GameObject go )
	{
		if( retained != null && retained != go )
		{
			Object.Destroy( go );
			return;
		}
		retained = go;
		instanceFound = true;
		Object.DontDestroyOnLoad( go );
	}
}
