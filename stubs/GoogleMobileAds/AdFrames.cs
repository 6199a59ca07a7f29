// Not an SDK type: it plays the SDK's native side, raising the ad stand-ins' events on later frames.
// A hidden behaviour kept across scenes runs them; it is made again after an engine reset.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	internal class AdFrames : MonoBehaviour
	{
		private static AdFrames pump;
		private readonly List<KeyValuePair<int, Action>> queued = new List<KeyValuePair<int, Action>>();

		// Runs the steps one after the other, each on a frame later than the one before.
		internal static void Later(params Action[] steps)
		{
			if (!pump)
			{
				GameObject go = new GameObject("AdFrames");
				DontDestroyOnLoad(go);
				pump = go.AddComponent<AdFrames>();
			}
			pump.queued.Add(new KeyValuePair<int, Action>(Engine.FrameCount, () =>
			{
				steps[0]();
				if (steps.Length > 1)
				{
					Later(steps[1..]);
				}
			}));
		}

		private void Update()
		{
			List<KeyValuePair<int, Action>> due = queued.FindAll(q => q.Key < Engine.FrameCount);
			queued.RemoveAll(q => q.Key < Engine.FrameCount);
			foreach (KeyValuePair<int, Action> q in due)
			{
				q.Value();
			}
		}
	}
}
