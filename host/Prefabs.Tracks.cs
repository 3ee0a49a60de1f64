using UnityEngine;

namespace Host
{
	public static partial class Prefabs
	{
		/// <summary>How many tracks there are: Levels/Track_1 .. Levels/Track_TrackCount.</summary>
		public const int TrackCount = 24;

		/// <summary>How many checkpoints each track has; the last one is the finish.</summary>
		public const int CheckpointCount = 3;

		/// <summary>The track prefabs Levels/Track_1 .. Track_24.</summary>
		static void RegisterTracks ()
		{
			for (int i = 1; i <= TrackCount; i++) {
				int id = i;
				Resources.RegisterPrefab ("Levels/Track_" + id, () => Track (id));
			}
		}

		/// <summary>
		/// One track: the Spawn the car starts at, facing along the road (+z), and the checkpoint
		/// triggers along the road. MainScript counts them by their tag; CarController takes the
		/// one it drives through by its 13-letter name, Checkpoint_NN, and its number.
		/// </summary>
		static GameObject Track (int id)
		{
			GameObject track = Build.Obj ("Track_" + id);
			Build.Obj ("Spawn", track);
			for (int c = 1; c <= CheckpointCount; c++) {
				GameObject checkpoint = Build.Obj ("Checkpoint_" + c.ToString ("00"), track);
				checkpoint.tag = "CheckPointCount";
				checkpoint.transform.localPosition = new Vector3 (0, 0, 100 * c);
				BoxCollider box = checkpoint.AddComponent<BoxCollider> ();
				box.isTrigger = true;
				box.size = new Vector3 (20, 10, 1);
			}
			return track;
		}
	}
}
