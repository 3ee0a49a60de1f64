/*
 * Holds serializable inspector lists: TRAC entries of floats, and AIAC entries pairing a name,
 * points and a hidden AI flag with floats.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackAverages : MonoBehaviour {

	public List<TRAC> TRA = new List<TRAC>();

	[System.Serializable]
	public class TRAC {
		public List<float> TR = new List<float>();
	}

	public List<AIAC> AIA = new List<AIAC>();
	[System.Serializable]
	public class AIAC {
		public int Points;
		public string Name = "AI_";
		[HideInInspector]
		public bool IsAI = true;
		public List<float> AI = new List<float>();
	}
}
